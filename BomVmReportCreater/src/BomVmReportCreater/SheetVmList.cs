/*
 * Builds the VM list page of a report. Preprocessing reads the last inventory snapshot up to the
 * end time, turns each VM's properties into one record and sorts the records by name.
 * Mainprocessing then adds the VM count to the shared text map, fills a copy of the row template
 * for each VM and inserts a menu entry. Remove cuts the whole section out. Preprocessing must run
 * first, because the rows come from the list it fills.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace BomVmReportCreater
{
  internal class SheetVmList : Sheet
  {
    /// <summary>
    /// Holds one VM's display strings. Every field starts empty, so a VM that lacks a property gets
    /// a blank cell, while the two times stay null.
    /// </summary>
    private class VmInformation
    {
      public String Name;
      public String Status;
      public DateTime? PowerOnTime;
      public DateTime? SuspendedTime;
      public String Os;
      public String Cpu;
      public String Memory;
      public String Storage;
      public String Ip;

      public VmInformation()
      {
        Name = "";
        Status = "";
        PowerOnTime = null;
        SuspendedTime = null;
        Os = "";
        Cpu = "";
        Memory = "";
        Storage = "";
        Ip = "";
      }
    }

    MhtmlFile _MhtmlFile;
    BomVmCommon.ChartDataCreator _ChartDataCreator;
    Dictionary<String, String> _ObjectionMap;
    Dictionary<String, String> _StyleMap;
    
    List<VmInformation> _VmInformationList;
    
    public SheetVmList(MhtmlFile mhtmlFile, BomVmCommon.ChartDataCreator chartDataCreator, Dictionary<String, String> objectionMap, Dictionary<String, String> styleMap)
    {
      _MhtmlFile = mhtmlFile;
      _ChartDataCreator = chartDataCreator;
      _ObjectionMap = objectionMap;
      _StyleMap = styleMap;
      _VmInformationList = new List<VmInformation>();

      // The sheet title comes from the objection map, and a missing key gives an empty name.
      Name = (objectionMap.ContainsKey("Menu.VMList") ? objectionMap["Menu.VMList"] : "");
    }
    
    public override void Preprocessing(DateTime beginDateTime, DateTime endDateTime)
    {
      // 最終インベントリ情報の取得
      var vmInventoryDictionary = _ChartDataCreator.Archive.GetInventoryLastTime(null, endDateTime);
      // With no inventory the list stays empty, and Mainprocessing then writes a count of 0 and no
      // rows.
      if (vmInventoryDictionary == null)
        return;
        
      foreach (var elem in vmInventoryDictionary)
      {
        var key = elem.Key;
        // Entries with an empty key are skipped.
        if (key == "")
          continue;
        
        var vmInformation = new VmInformation();

        foreach (var elem2 in elem.Value.Values)
        {
          // A malformed number in a boot time, suspend time, memory or storage value makes the
          // matching Parse call throw. For example, a memory value of 2048 becomes "2048 MB".
          if (elem2.PropertyName == "config.name")
            vmInformation.Name = elem2.Value;
          else if (elem2.PropertyName == "runtime.powerState")
            vmInformation.Status = elem2.Value;
          else if (elem2.PropertyName == "runtime.bootTime")
            vmInformation.PowerOnTime = BomVmCommon.Utils.ToDateTimeFromTime_t(UInt64.Parse(elem2.Value));
          else if (elem2.PropertyName == "runtime.suspendTime")
            vmInformation.SuspendedTime = BomVmCommon.Utils.ToDateTimeFromTime_t(UInt64.Parse(elem2.Value));
          else if (elem2.PropertyName == "config.guestFullName")
          {
            // The configured OS name only fills an empty field, while the guest-reported name
            // always overwrites it, so the guest name wins whatever order the properties arrive
            // in.
            if (vmInformation.Os == null || vmInformation.Os.Length == 0)
              vmInformation.Os = elem2.Value;
          }
          else if (elem2.PropertyName == "guest.guestFullName")
            vmInformation.Os = elem2.Value;
          else if (elem2.PropertyName == "config.numCpu")
            vmInformation.Cpu = elem2.Value;
          else if (elem2.PropertyName == "config.memorySizeMB")
            vmInformation.Memory = Int32.Parse(elem2.Value) + " MB";
          else if (elem2.PropertyName == "storage.committed")
            vmInformation.Storage = BomVmCommon.Utils.ToStringWithSiPrefix(Double.Parse(elem2.Value), BomVmCommon.Utils.SiPrefix.SP_AUTO, "0.00") + "B";
          else if (Regex.IsMatch(elem2.PropertyName, @"guest\.net\.[0-9]+\.ipAddress\.[0-9]+"))
          {
            // Keys such as guest.net.0.ipAddress.1 match here. The first address starts the text
            // and later ones follow ", ", so two addresses become "a, b".
            if (vmInformation.Ip == null || vmInformation.Ip.Length == 0)
              vmInformation.Ip = "";
            else
              vmInformation.Ip += ", ";
            vmInformation.Ip += elem2.Value;
          }
        }
        
        _VmInformationList.Add(vmInformation);
      }

      // Names are compared with the culture-sensitive String.CompareTo.
      _VmInformationList.Sort(delegate(VmInformation obj1, VmInformation obj2) {
        return obj1.Name.CompareTo(obj2.Name);
      });
    }

    public override void Mainprocessing(ref String html)
    {
      // 集計テーブルの数字を置き換え
      _ObjectionMap.Add("VMList.VMCount", Convert.ToString(_VmInformationList.Count));
      
      // 集計テーブルの作成
      Match matchInventoryTable = Regex.Match(html, @"<!-- VMList.Table.Row.Format.Begin(.*)VMList.Table.Row.Format.End -->", RegexOptions.Singleline);
      // Without the row template block nothing is written, and the menu entry is skipped as well.
      if (!matchInventoryTable.Success)
        return;
      String strInventoryTableFormat = matchInventoryTable.Groups[1].Value;
      
      var builder = new StringBuilder();
      foreach (var vmInfo in _VmInformationList)
      {
        // Row
        var statusFormat = "";
        // Only codes 0, 1 and 2 pick a format. Any other code leaves the key empty, the lookup
        // misses and the status cell stays blank.
        switch (vmInfo.Status)
        {
          case "0": statusFormat = "VMList.Format.Status.PowerOff"; break;
          case "1": statusFormat = "VMList.Format.Status.PowerOn"; break;
          case "2": statusFormat = "VMList.Format.Status.Suspended"; break;
        }
        var status = "";
        // Placeholder {0} gets the boot time, or the suspend time when there is no boot time.
        if (_ObjectionMap.ContainsKey(statusFormat))
          status = String.Format(_ObjectionMap[statusFormat], vmInfo.PowerOnTime != null ? vmInfo.PowerOnTime : vmInfo.SuspendedTime);
        
        // The status is inserted as formatted, while the other values are HTML-escaped.
        var row
          = strInventoryTableFormat
            .Replace("<![CDATA[VMList.Table.Row.Name]]>", MhtmlFile.ToEscapeString(vmInfo.Name))
            .Replace("<![CDATA[VMList.Table.Row.Status]]>", status)
            .Replace("<![CDATA[VMList.Table.Row.OS]]>", MhtmlFile.ToEscapeString(vmInfo.Os))
            .Replace("<![CDATA[VMList.Table.Row.CPU]]>", MhtmlFile.ToEscapeString(vmInfo.Cpu))
            .Replace("<![CDATA[VMList.Table.Row.Memory]]>", MhtmlFile.ToEscapeString(vmInfo.Memory))
            .Replace("<![CDATA[VMList.Table.Row.Storage]]>", MhtmlFile.ToEscapeString(vmInfo.Storage))
            .Replace("<![CDATA[VMList.Table.Row.IP]]>", MhtmlFile.ToEscapeString(vmInfo.Ip));
        
        builder.Append(row);
      }
      // The greedy pattern spans from the first Begin marker to the last End marker, and the rows
      // go right after that End marker, so the template itself stays in the page.
      html = html.Insert(matchInventoryTable.Index + matchInventoryTable.Length, builder.ToString());
      
      // Menu
      {
        // Menu.Item
        var matchMenuItem = Regex.Match(html, @"<!-- Menu.Item.Begin(.*)Menu.Item.End -->", RegexOptions.Singleline);
        if (matchMenuItem.Success)
        {
          var menu
            = matchMenuItem.Groups[1].Value
              .Replace("<![CDATA[Menu.Item]]>", MhtmlFile.ToEscapeString("VMList"))
              .Replace("<![CDATA[Menu.Item.Label]]>", _ObjectionMap.ContainsKey("Menu.VMList") ? _ObjectionMap["Menu.VMList"] : "");
          // The entry goes just before the Begin marker, which keeps the template in place and
          // puts the entries in the order they were inserted.
          html = html.Insert(matchMenuItem.Index, menu);
        }
      }
    }

    public override void Postprocessing(ref String html)
    {
    }
    
    public override void Remove(ref String html)
    {
      // The greedy match removes everything from the first BEGIN marker to the last END marker.
      Match m = Regex.Match(html, @"<!-- VMLIST_BEGIN -->(.*)<!-- VMLIST_END -->", RegexOptions.Singleline);
      if (!m.Success)
        return;
      html = html.Remove(m.Index, m.Length);
    }
  }
}
