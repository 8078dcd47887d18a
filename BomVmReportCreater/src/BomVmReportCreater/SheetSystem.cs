/*
 * Renders a host system summary as HTML table rows and a menu entry into a report template.
 * Preprocessing fetches an inventory snapshot from the archive. Mainprocessing then walks the
 * fixed ITEMS list. Each Item takes a label from the objection map and a value from inventory
 * keys, and grouped items such as NICs and datastores expand into one block of rows per numbered
 * entry. Preprocessing must run before Mainprocessing, because without a stored inventory map
 * Mainprocessing leaves the HTML untouched; Remove cuts the system section out instead.
 */
using BomVmCommon;
using static BomVmCommon.ArchiveDb;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using static BomVmCommon.Utils;

namespace BomVmReportCreater
{
    using Inventory = BomVmCommon.ArchiveDb.Inventory;

    class SheetSystem : Sheet
    {
        /// <summary>
        /// One table entry: a label key looked up in the objection map, zero or more inventory keys
        /// whose values feed a converter, and optional child entries that turn it into a grouped
        /// block of rows.
        /// </summary>
        class Item
        {
            /// <summary>
            /// Receives the escaped inventory values in the same order as the value keys; returning
            /// null tells the caller the entry has no value.
            /// </summary>
            public delegate string ValueConverter(List<string> values, Dictionary<string, Inventory> inventoryMap);
            private string _NameKey;
            private List<string> _ValueKeys;
            private ValueConverter _ValueConverter;
            private List<Item> _Children;
            public bool MultiItems { get; private set; }

            //
            // constructor
            //
            public Item(string nameKey, string valueKey, List<Item> children = null, bool multiItem = false)
            {
                _NameKey = nameKey;
                // A null key leaves _ValueKeys null, so GetValue returns null; the parents of
                // child groups rely on this. The default converter prints only the first value.
                _ValueKeys = valueKey != null ? new List<string>() { valueKey } : null;
                _ValueConverter = ((List<string> values, Dictionary<string, Inventory> inventoryMap) =>
                {
                    return string.Format("{0}", values.ToArray());
                });
                _Children = children;
                MultiItems = multiItem;
            }
            /// <summary>
            /// valueFormat gets the escaped values as positional arguments, e.g. "{0} {1}" with "A"
            /// and "7" gives "A 7".
            /// </summary>
            public Item(string nameKey, List<string> valueKeys, string valueFormat, List<Item> children = null, bool multiItem = false)
            {
                _NameKey = nameKey;
                _ValueKeys = valueKeys;
                _ValueConverter = ((List<string> values, Dictionary<string, Inventory> inventoryMap) =>
                {
                    return string.Format(valueFormat, values.ToArray());
                });
                _Children = children;
                MultiItems = multiItem;
            }
            public Item(string nameKey, List<string> valueKeys, ValueConverter valueConverter, List<Item> children = null, bool multiItem = false)
            {
                _NameKey = nameKey;
                _ValueKeys = valueKeys;
                _ValueConverter = valueConverter;
                _Children = children;
                MultiItems = multiItem;
            }

            //
            // member functions
            //
            public string GetName(Dictionary<string, string> objectionMap, int index)
            {
                // The label text is itself a format string filled with index; callers pass a
                // 1-based number for parent rows and 0 for child labels. A missing key yields an
                // empty label rather than an exception.
                if (objectionMap.ContainsKey(_NameKey))
                {
                    var format = objectionMap[_NameKey];
                    return string.Format(format, index);
                }
                return "";
            }
            /// <summary>
            /// index is substituted into each value key, e.g. "network.pnic.{0}.mac" with 2 reads
            /// "network.pnic.2.mac".
            /// </summary>
            public string GetValue(Dictionary<string, Inventory> inventoryMap, Dictionary<string, string> objectionMap, int index)
            {
                if (_ValueKeys == null || _ValueKeys.Count == 0)
                {
                    return null;
                }

                var values = new List<string>();
                foreach (var valueKey in _ValueKeys)
                {
                    var key = string.Format(valueKey, index);
                    if (inventoryMap.ContainsKey(key))
                    {
                        // Values are escaped before formatting, so markup written in a format
                        // string, such as the CPU entry's "<br/>", stays literal HTML while
                        // inventory text is escaped.
                        values.Add(MhtmlFile.ToEscapeString(inventoryMap[key].Value));
                    }
                    else
                    {
                        // A missing key contributes "" so converters always see one value per key
                        // and can index values[0] and values[1] safely.
                        values.Add("");
                    }
                }
                return _ValueConverter(values, inventoryMap);
            }
            /// <summary>
            /// Null for plain entries; Mainprocessing uses this to choose between a single row and
            /// a child block.
            /// </summary>
            public List<Item> GetChildren()
            {
                return _Children;
            }
        }


        //
        // member variables
        //
        private List<Item> ITEMS = new List<Item>() {
            new Item("System.Table.Row.HostName.Label", "config.name"),
            new Item("System.Table.Row.Version.Label", new List<string>() { "config.product.name", "config.product.version" }, "{0} {1}"),
            new Item("System.Table.Row.Vendor.Label", "hardware.vendor"),
            new Item("System.Table.Row.Model.Label", "hardware.model"),
            new Item("System.Table.Row.CPU.Label", new List<string>() { "hardware.cpuModel", "hardware.numCpuPkgs", "hardware.numCpuCores", "hardware.numCpuThreads" }, "{0}<br/>({1}/{2}/{3})"),
            new Item("System.Table.Row.Memory.Label", new List<string>() { "hardware.memorySize" }, (values, inventoryMap) =>
            {
                // Unparseable or missing sizes (missing keys arrive as "") give an empty cell
                // instead of an SI-prefixed byte count.
                double size;
                if ((values.Count > 0) && double.TryParse(values[0], out size))
                {
                    return Utils.ToStringWithSiPrefix(size, Utils.SiPrefix.SP_AUTO, "0") + "B";
                }
                return "";
            }),
            new Item("System.Table.Row.Network.PNIC.Label", null,
                new List<Item>()
                {
                    new Item("System.Table.Row.Network.Name.Label", new List<string>() { "network.pnic.{0}.device" }, (values, inventoryMap) =>
                    {
                        // An empty device name means entry {0} does not exist; because this is the
                        // group's first child, the null returned here ends the numbered loop in
                        // Mainprocessing.
                        if (values[0].Length == 0)
                        {
                            return null;
                        }
                        return values[0];
                    }),
                    new Item("System.Table.Row.Network.Speed.Label", new List<string>() { "network.pnic.{0}.linkSpeed.speedMb", "network.pnic.{0}.linkSpeed.duplex" }, (values, inventoryMap) =>
                    {
                        // Any duplex value other than "0", including a missing one, is shown as
                        // full, e.g. "1000" and "1" give "1000 MB full duplex".
                        return string.Format("{0} MB {1} duplex", values[0], values[1] == "0" ? "half" : "full");
                    }),
                    new Item("System.Table.Row.Network.MAC.Label", "network.pnic.{0}.mac")
                },
                multiItem: true
            ),
            new Item("System.Table.Row.Network.ConsoleNIC.Label", null,
                new List<Item>()
                {
                    new Item("System.Table.Row.Network.Name.Label", new List<string>() { "network.consoleVnic.{0}.device" }, (values, inventoryMap) =>
                    {
                        if (values[0].Length == 0)
                        {
                            return null;
                        }
                        return values[0];
                    }),
                    new Item("System.Table.Row.Network.MAC.Label", "network.consoleVnic.{0}.spec.mac"),
                    new Item("System.Table.Row.Network.IP.Label", "network.consoleVnic.{0}.spec.ip.ipAddress"),
                    new Item("System.Table.Row.Network.Subnet.Label", "network.consoleVnic.{0}.spec.ip.subnetMask")
                },
                multiItem: true
            ),
            new Item("System.Table.Row.Network.VNIC.Label", null,
                new List<Item>()
                {
                    new Item("System.Table.Row.Network.Name.Label", new List<string>() { "network.vnic.{0}.device" }, (values, inventoryMap) =>
                    {
                        if (values[0].Length == 0)
                        {
                            return null;
                        }
                        return values[0];
                    }),
                    new Item("System.Table.Row.Network.MAC.Label", "network.vnic.{0}.spec.mac"),
                    new Item("System.Table.Row.Network.IP.Label", "network.vnic.{0}.spec.ip.ipAddress"),
                    new Item("System.Table.Row.Network.Subnet.Label", "network.vnic.{0}.spec.ip.subnetMask")
                },
                multiItem: true
            ),
            new Item("System.Table.Row.Datastore.Label", null,
                new List<Item>()
                {
                    new Item("System.Table.Row.Datastore.Name.Label", new List<string>() { "datastore.{0}.summary.name" }, (values, inventoryMap) =>
                    {
                        // First child of the datastore group, so an empty name stops datastore
                        // numbering the same way as for NICs.
                        if (values[0].Length == 0)
                        {
                            return null;
                        }
                        return values[0];
                    }),
                    new Item("System.Table.Row.Datastore.Capacity.Label", new List<string>() { "datastore.{0}.summary.capacity" }, (values, inventoryMap) =>
                    {
                        // Same parse-or-empty rule as the memory entry.
                        double capacity;
                        if ((values.Count > 0) && double.TryParse(values[0], out capacity))
                        {
                            return Utils.ToStringWithSiPrefix(capacity, Utils.SiPrefix.SP_AUTO, "0") + "B";
                        }
                        return "";
                    }),
                    new Item("System.Table.Row.Datastore.Type.Label", "datastore.{0}.summary.type")
                },
                multiItem: true
            ),
        };

        private MhtmlFile _MhtmlFile;
        private ChartDataCreator _ChartDataCreator;
        private Dictionary<string, string> _ObjectionMap;
        private Dictionary<string, string> _StyleMap;
        /// <summary>
        /// Stays null until Preprocessing finds a snapshot.
        /// </summary>
        private Dictionary<string, Inventory> _InventoryMap;


        //
        // constructor
        //
        public SheetSystem(MhtmlFile mhtmlFile, ChartDataCreator chartDataCreator, Dictionary<string, string> objectionMap, Dictionary<string, string> styleMap)
        {
            _MhtmlFile = mhtmlFile;
            _ChartDataCreator = chartDataCreator;
            _ObjectionMap = objectionMap;
            _StyleMap = styleMap;
            _InventoryMap = null;

            // Sheet name is the "Menu.System" text, or empty if the map lacks it.
            Name = objectionMap.ContainsKey("Menu.System") ? objectionMap["Menu.System"] : "";
        }


        //
        // override Sheet
        //
        public override void Preprocessing(DateTime beginDateTime, DateTime endDateTime)
        {
            // Requests inventory for the single empty-string key, passing endDateTime; the result
            // is looked up by that same key.
            var inventoryMap = _ChartDataCreator.Archive.GetInventoryLastTime(new List<string>() { "" }, endDateTime);
            if (inventoryMap.ContainsKey(""))
            {
                // If the key is absent, _InventoryMap stays null and Mainprocessing skips the
                // sheet.
                _InventoryMap = inventoryMap[""];
            }
        }

        public override void Mainprocessing(ref string html)
        {
            if (_InventoryMap == null)
            {
                return;
            }

            // Singleline lets . cross line breaks, and the greedy group captures everything from
            // the first Begin marker to the last End marker; that text is the row template.
            var match = Regex.Match(html, @"<!-- System.Table.Row.Format.Begin(.*)System.Table.Row.Format.End -->", RegexOptions.Singleline);
            if (!match.Success)
            {
                return;
            }

            // table row
            var format = match.Groups[1].Value;
            // Collects all generated rows so they are inserted into html in one step.
            var sb = new StringBuilder();
            foreach (var item in ITEMS)
            {
                // No loop bound: it ends when an entry has neither value nor children, after the
                // first row of a non-multi entry, or when a grouped entry's first child has no
                // value for index i.
                for (int i = 0; ; i++)
                {
                    // Labels are numbered from 1 while inventory keys use i from 0, e.g. i=0 fills
                    // the label with 1 and reads "datastore.0.summary.name".
                    var name = item.GetName(_ObjectionMap, i + 1);
                    var value = item.GetValue(_InventoryMap, _ObjectionMap, i);
                    var itemChildren = item.GetChildren();
                    // Only true for an Item with no value keys and no children; the plain entries
                    // in ITEMS always yield a string, and grouped parents have children.
                    if (value == null && itemChildren == null)
                    {
                        break;
                    }

                    string row = null;
                    if (itemChildren == null)
                    {
                        // A plain entry is one row: the label cell spans two columns, the child
                        // cell gets style "none" and empty text, and rowspan is 1.
                        row = format
                            .Replace("<![CDATA[System.Table.Row.Item.Style]]>", MhtmlFile.ToEscapeString(""))
                            .Replace("<![CDATA[System.Table.Row.Item.Colspan]]>", MhtmlFile.ToEscapeString("2"))
                            .Replace("<![CDATA[System.Table.Row.Item.Rowspan]]>", MhtmlFile.ToEscapeString("1"))
                            .Replace("<![CDATA[System.Table.Row.Item]]>", name)
                            .Replace("<![CDATA[System.Table.Row.Item.Child.Style]]>", MhtmlFile.ToEscapeString("none"))
                            .Replace("<![CDATA[System.Table.Row.Item.Child]]>", MhtmlFile.ToEscapeString(""))
                            .Replace("<![CDATA[System.Table.Row.Value]]>", value);
                    }
                    else
                    {
                        // k counts child segments emitted; exist records whether the first child,
                        // which acts as the presence check, had a value.
                        int k = 0;
                        bool exist = false;
                        foreach (var itemChild in itemChildren)
                        {
                            var nameChild = itemChild.GetName(_ObjectionMap, 0);
                            var valueChild = itemChild.GetValue(_InventoryMap, _ObjectionMap, i);
                            // The first segment keeps the label cell style empty; later segments
                            // set it to "none", so one label cell, with the rowspan set below,
                            // heads the whole block.
                            if (k == 0)
                            {
                                row = format
                                    .Replace("<![CDATA[System.Table.Row.Item.Style]]>", MhtmlFile.ToEscapeString(""))
                                    .Replace("<![CDATA[System.Table.Row.Item.Colspan]]>", MhtmlFile.ToEscapeString("1"));
                                if (valueChild != null)
                                {
                                    exist = true;
                                }
                                else
                                {
                                    // Stopping at a null first child leaves row unused, since
                                    // exist stays false and the outer loop breaks below.
                                    break;
                                }
                            }
                            else
                            {
                                // Each later child appends a fresh copy of the template, so the
                                // group becomes one segment per child.
                                row += format
                                    .Replace("<![CDATA[System.Table.Row.Item.Style]]>", MhtmlFile.ToEscapeString("none"))
                                    .Replace("<![CDATA[System.Table.Row.Item.Colspan]]>", MhtmlFile.ToEscapeString("1"));
                            }

                            // Earlier segments already had these placeholders substituted, so
                            // these replacements only fill the segment just added; the parent
                            // label numbered i+1 goes into every segment.
                            row = row.Replace("<![CDATA[System.Table.Row.Item]]>", name)
                                .Replace("<![CDATA[System.Table.Row.Item.Child.Style]]>", MhtmlFile.ToEscapeString(""))
                                .Replace("<![CDATA[System.Table.Row.Item.Child]]>", nameChild)
                                .Replace("<![CDATA[System.Table.Row.Value]]>", valueChild);
                            k++;
                        }
                        // Rowspan is left open in every segment until now and filled with the
                        // child count, e.g. 4 for the console NIC block, which has four children.
                        row = row.Replace("<![CDATA[System.Table.Row.Item.Rowspan]]>", MhtmlFile.ToEscapeString(Convert.ToString(itemChildren.Count)));

                        // Index i had no entry, so the expansion of this grouped item ends without
                        // emitting a row.
                        if (!exist)
                        {
                            break;
                        }
                    }

                    sb.Append(row);

                    // Grouped items set MultiItems and go on to i+1; plain ones stop after their
                    // single row.
                    if (!item.MultiItems)
                    {
                        break;
                    }
                }
            }
            // Rows go right after the template block, which stays in the html.
            html = html.Insert(match.Index + match.Length, sb.ToString());

            // The menu template is filled with "System" as the item id and the "Menu.System"
            // label, then inserted in front of the template, leaving the template in place.
            var matchMenu = Regex.Match(html, @"<!-- Menu.Item.Begin(.*)Menu.Item.End -->", RegexOptions.Singleline);
            if (matchMenu.Success)
            {
                var menu = matchMenu.Groups[1].Value
                    .Replace("<![CDATA[Menu.Item]]>", MhtmlFile.ToEscapeString("System"))
                    .Replace("<![CDATA[Menu.Item.Label]]>", _ObjectionMap.ContainsKey("Menu.System") ? _ObjectionMap["Menu.System"] : "");
                html = html.Insert(matchMenu.Index, menu);
            }
        }

        /// <summary>
        /// Nothing needs doing after the main pass.
        /// </summary>
        public override void Postprocessing(ref string html)
        {
        }

        public override void Remove(ref string html)
        {
            // The greedy Singleline match spans from the first SYSTEM_BEGIN to the last
            // SYSTEM_END, markers included; without both markers html is unchanged.
            var match = Regex.Match(html, @"<!-- SYSTEM_BEGIN -->(.*)<!-- SYSTEM_END -->", RegexOptions.Singleline);
            if (!match.Success)
            {
                return;
            }
            html = html.Remove(match.Index, match.Length);
        }
    }
}
