/*
 * Describes one item of basic machine information: the WMI namespace, class and property to read,
 * with an optional unit and display format. Value and Count are set from outside after
 * construction. ToString renders the item for output. A Date item has its first eight characters
 * read as yyyyMMdd and shown as yyyy/MM/dd, a unit is appended after a space, and a count above
 * one adds a multiplier.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ReportCreater
{
    //マシン名称や搭載メモリなどの情報を出力するための情報を抱えるクラス
    class MachineBasicInfo
    {
        public enum FormatType
        {
            None,
            Date,
        }

        public string ItemName { get; private set; }
        public string NamespaceName { get; private set; }
        public string ClassName { get; private set; }
        public string PropertyName { get; private set; }
        public string UnitString { get; private set; }
        public FormatType KnownFormatType { get; private set; }
        public int Count { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Base constructor, through which the longer constructors chain. It sets no unit, no
        /// special format, a count of 0 and no value until the caller sets them.
        /// </summary>
        public MachineBasicInfo(string itemName, string namespacNamee, string className, string propertyName)
        {
            this.ItemName = itemName;
            this.NamespaceName = namespacNamee;
            this.ClassName = className;
            this.PropertyName = propertyName;

            this.UnitString = null;
            this.KnownFormatType = FormatType.None;  //(既知な)特別な形式

            this.Count = 0;
            this.Value = null;
        }

        public MachineBasicInfo(string itemName, string namespacNamee, string className, string propertyName, string unitString)
            : this(itemName, namespacNamee, className, propertyName)
        {
            this.UnitString = unitString;
        }

        public MachineBasicInfo(string itemName, string namespacNamee, string className, string propertyName, string unitString, FormatType formatType)
            : this(itemName, namespacNamee, className, propertyName, unitString)
        {
            this.KnownFormatType = formatType;
        }

        //適切に出力する文字列に変換
        //日付フォーマット、単位をそれらしく出力
        //複数の値があれば "文字列 × 2" のように出力

        public override string ToString()
        {
            StringBuilder strBldr = new StringBuilder();
            switch (KnownFormatType)
            {
                case FormatType.None:
                    strBldr.Append(Value);
                    break;
                case FormatType.Date:
                    string text = Value;
                    // Only the leading eight characters take part in parsing, so a longer string
                    // such as a 14-digit timestamp is cut to its date digits.
                    if (text != null && text.Length > 8) { text = text.Remove(8); }

                    DateTime date;
                    if (DateTime.TryParseExact(text, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out date))
                    {
                        strBldr.Append(date.ToString("yyyy/MM/dd"));
                    }
                    else
                    {
                        // When parsing fails, including for a null value, the raw value is output
                        // unchanged.
                        strBldr.Append(Value);
                    }
                    break;
            }

            // A null or empty unit adds nothing, not even the separating space.
            if (UnitString != null && UnitString.Length > 0)
            {
                strBldr.Append(" ");
                strBldr.Append(UnitString);
            }

            // A count of 0 or 1 adds nothing. For example, value 4096 with unit MB and count 2
            // gives "4096 MB × 2".
            if (Count > 1)
            {
                strBldr.Append(" × ");
                strBldr.Append(Count);
            }

            return strBldr.ToString();
        }
    }
}
