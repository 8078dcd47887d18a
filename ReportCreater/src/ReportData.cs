/*
 * Defines the data model for a monitoring report. It covers machine and instance details, network
 * and disk details, watch settings with their summaries and diagnoses, historical WMI values, and
 * per-process usage samples. AllReportData and ReportSummaryData gather the pieces; some members
 * start null and others empty. WmiValueSetListList builds a tree as rows arrive through Add: class
 * key, then archive time, then set number, then property name. Sort or the getters order that tree
 * by time. ProcessDataMap parses a text block of process rows and links every row to the _Total
 * row, so CPU use can be shown as a share.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
namespace ReportCreater
{  
    //運用状態モニター情報
    class AllReportData
    {
        /// <summary>
        /// A plain container whose fields start null until the caller fills them.
        /// </summary>
        public UserInfo UserInfo;
        public ReportSummaryData SummaryData;
        public MachineInfo MachineInfo;
        public List<DeviceInfo> DeviceInfoList;
        public List<SoftwareInfo> SoftwareInfoList;
    }

    //製品タイプ
    public class Products
    {
        public const string PRODUCT_WINDOWS = "20100";
        public const string PRODUCT_WINDOWS_EX = "20101";
        public const string PRODUCT_LINUX = "21100";
        public const string PRODUCT_LINUX_EX = "21101";
        public const string PRODUCT_VMWARE = "22100";
        public const string PRODUCT_VMWARE_EX = "22101";
    }

    //インスタンス情報
    class MachineInfo : Products
    {
        /// <summary>
        /// Every field starts at an empty string, zero or false, so a partly filled instance never
        /// holds null strings.
        /// </summary>
        public int InstanceId = 0;
        public string InstanceName = "";
        public string ProductCode = "";
        public string ReleaseCode = "";
        public string InstanceType = "";
        public bool SupportReport = false;
        public string MachineName = "";
        public string OsName = "";
        public string SpName = "";
        public string CpuName = "";
        public long VisibleMemorySize = 0;
        public long VirtualMemorySize = 0;
        public string CustomerName = "";
        public string CustomerHonorific = "";
    }

    //KeyValuePairが使えないので自分で作る
    class KeyValue<TKey, TValue>
    {
        public KeyValue(TKey key, TValue value)
        {
            // Key and value are set once here and cannot be changed afterwards.
            this.Key = key;
            this.Value = value;
        }

        public TKey Key { get; private set; }
        public TValue Value { get; private set; }
    }

    //設定値の日時
    //リストのリスト
    class WmiValueSetListList : IComparable<WmiValueSetListList>
    {
        public int InstanceId;
        /// <summary>
        /// Keys join namespace and class with a backslash. For example, root\cimv2 and
        /// Win32_Processor give root\cimv2\Win32_Processor. Each value holds one entry per distinct
        /// archive time.
        /// </summary>
        public Dictionary<string, List<WmiValueSetList>> ListMap;

        public WmiValueSetListList(int instanceId)
        {
            InstanceId = instanceId;
            ListMap = new Dictionary<string, List<WmiValueSetList>>();
        }
        public void Add(string dateTimeStr, string nameSpace, string className, string setNumStr, string propertyName, string propertyValue)
        {
            // Both strings are parsed with the current culture, and a malformed one throws instead
            // of being skipped.
            DateTime archiveTime = DateTime.Parse(dateTimeStr);
            int setNumber = int.Parse(setNumStr);

            string key = nameSpace + @"\" + className;
            if (!ListMap.ContainsKey(key))
            {
                ListMap.Add(key, new List<WmiValueSetList>());
            }
            bool isFind = false;
            // A row joins the entry whose archive time is equal, or starts a new entry at the end.
            // The list stays in arrival order until Sort runs.
            foreach (WmiValueSetList wmiValueSetList in ListMap[key])
            {
                if (wmiValueSetList.ArchiveTime == archiveTime)
                {
                    isFind = true;
                    wmiValueSetList.Add(setNumber, propertyName, propertyValue);
                    break;
                }
            }
            if (!isFind)
            {
                WmiValueSetList wmiValueSetList = new WmiValueSetList(archiveTime);
                wmiValueSetList.Add(setNumber, propertyName, propertyValue);
                ListMap[key].Add(wmiValueSetList);
            }
        }
        /// <summary>
        /// For every key, sorts each time entry's sets by set number, then sorts the time entries
        /// themselves by archive time.
        /// </summary>
        public void Sort()
        {
            foreach(KeyValuePair<string, List<WmiValueSetList>>  pair in ListMap)
            {
                List<WmiValueSetList> list = pair.Value;
                foreach(WmiValueSetList wmiValueSetList in list)
                {
                    wmiValueSetList.List.Sort();
                }
                list.Sort();
            }
        }

        //時間順にソート済みのリストを返す
        public List<WmiValueSetList> GetList(string nameSpace, string className)
        {
            // Returns the stored list itself rather than a copy, or null for an unknown key. The
            // list is in time order only if Sort ran after the last Add.
            string key = nameSpace + @"\" + className;
            if (!ListMap.ContainsKey(key))
            {
                return null;
            }
            return ListMap[key];
        }
        //最新のWMI値セットリストを返す
        public WmiValueSetList GetLastWmiValueSet(string nameSpace, string className)
        {
            string key = nameSpace + @"\" + className;
            if (!ListMap.ContainsKey(key))
            {
                return null;
            }
            List<WmiValueSetList> list = ListMap[key];
            if (list.Count <= 0)
            {
                return null;
            }
            // Sorts the stored list in place, then takes the last entry, which is the newest. An
            // unknown key or an empty list gives null.
            list.Sort();
            return list[list.Count - 1];
        }
        //一番古いWMI値セットリストを返す
        public WmiValueSetList GetOldestWmiValueSet(string nameSpace, string className)
        {
            string key = nameSpace + @"\" + className;
            if (!ListMap.ContainsKey(key))
            {
                return null;
            }
            List<WmiValueSetList> list = ListMap[key];
            if (list.Count <= 0)
            {
                return null;
            }
            // Same in-place sort as above; the first element is the oldest.
            list.Sort();
            return list[0];
        }
        int IComparable<WmiValueSetListList>.CompareTo(WmiValueSetListList other)
        {
            // Orders by instance id, lowest first.
            return InstanceId - other.InstanceId;
        }
        //同一時間の値のリスト
        public class WmiValueSetList : IComparable<WmiValueSetList>
        {
            public DateTime ArchiveTime;
            /// <summary>
            /// One WmiValueSet per set number recorded at this archive time.
            /// </summary>
            public List<WmiValueSet> List;

            public WmiValueSetList(DateTime archiveTime)
            {
                ArchiveTime = archiveTime;
                List = new List<WmiValueSet>();
            }
            /// <summary>
            /// Finds the set with this number or appends a new one, so all properties of one set
            /// number at one time end up in a single map.
            /// </summary>
            public void Add(int setNumStr, string propertyName, string propertyValue)
            {
                bool isFind = false;
                foreach(WmiValueSet wmiValueSet in List)
                {
                    if(wmiValueSet.SetNumber == setNumStr)
                    {
                        isFind = true;
                        wmiValueSet.Add(propertyName, propertyValue);
                        break;
                    }
                }
                if(!isFind)
                {
                    WmiValueSet wmiValueSet = new WmiValueSet(setNumStr);
                    wmiValueSet.Add(propertyName, propertyValue);
                    List.Add(wmiValueSet);
                }
            }
            int IComparable<WmiValueSetList>.CompareTo(WmiValueSetList other)
            {
                // Ticks are compared by sign rather than returned as a difference, because a long
                // difference would not fit in the int result.
                if (ArchiveTime.Ticks - other.ArchiveTime.Ticks > 0)
                {
                    return 1;
                }
                if (ArchiveTime.Ticks - other.ArchiveTime.Ticks < 0)
                {
                    return -1;
                }
                return 0;
            }

            //セット番号ごとの値マップ
            public class WmiValueSet : IComparable<WmiValueSet>
            {
                public int SetNumber;
                /// <summary>
                /// Property name to its value as text, for one set number at one archive time.
                /// </summary>
                public Dictionary<string, string> Map;

                public WmiValueSet(int setNumber)
                {
                    SetNumber = setNumber;
                    Map = new Dictionary<string, string>();
                }
                public void Add(string propertyName, string propertyValue)
                {
                    // Dictionary.Add throws when the property name is already present in this set.
                    // A repeated row for the same time, set and property therefore throws rather
                    // than overwriting.
                    Map.Add(propertyName, propertyValue);
                }
                int IComparable<WmiValueSet>.CompareTo(WmiValueSet other)
                {
                    // Orders sets by number, ascending.
                    return SetNumber - other.SetNumber;
                }
            }
        }
    }

    //ネットワークインタフェースの情報
    class NicInfo : IEquatable<NicInfo>
    {
        public const long NIC_SPEED_MAX = 1000000000000000L;
        public int InstanceId = 0;
        public string NicName = "";
        public string IPAddress = "";
        public string IPSubnet = "";
        public long Speed = 0;
        public uint ConfigManagerErrorCode = 0;

        /// <summary>
        /// An explicit interface implementation, reached through an IEquatable&lt;NicInfo&gt;
        /// reference such as the default comparer used by List.Contains. ConfigManagerErrorCode is
        /// not compared.
        /// </summary>
        bool IEquatable<NicInfo>.Equals(NicInfo other)
        {
            if(InstanceId != other.InstanceId)  return false;
            if(NicName != other.NicName) return false;
            if (IPAddress != other.IPAddress) return false;
            if (IPSubnet != other.IPSubnet) return false;
            if (Speed != other.Speed) return false;
            return true;
        }
    }

    //HDDの情報
    class DiskInfo
    {
        public int InstanceId = 0;
        public string DeviceID = "";
        public string DriveType = "";
        public long Size = 0;
    }

    //診断必要な情報
    //Dtm_Watch_Setup
    class WatchInfo : IEquatable<WatchInfo>
    {
        public int InstanceId = 0;
        public int WatchSetupId = 0;
        public int ApplNum = 0;
        public int WatchNum = 0;
        public bool WatchOn = false;
        public string WatchName = "";
        public string WatchKind = "";
        public ulong WatchIntY = 0;
        public string WatchStringY = "";
        public int WatchTypeY = 0;
        public ulong WatchIntR = 0;
        public string WatchStringR = "";
        public int WatchTypeR = 0;
        public string WatchObjectName = "";
        public string WatchValueName = "";
        public string WatchOptionValue = "";
        public ulong WatchScale = 0;
        public string WatchUnitSymbol = "";
        public string WatchComment = "";
        /// <summary>
        /// Compares every setting field except WatchComment, so two settings that differ only in
        /// comment count as equal.
        /// </summary>
        public bool Equals(WatchInfo other)
        {
            if (InstanceId != other.InstanceId) { return false; }
            if (WatchSetupId != other.WatchSetupId) { return false; }
            if (ApplNum != other.ApplNum) { return false; }
            if (WatchNum != other.WatchNum) { return false; }
            if (WatchOn != other.WatchOn) { return false; }
            if (WatchName != other.WatchName) { return false; }
            if (WatchKind != other.WatchKind) { return false; }
            if (WatchIntY != other.WatchIntY) { return false; }
            if (WatchStringY != other.WatchStringY) { return false; }
            if (WatchTypeY != other.WatchTypeY) { return false; }
            if (WatchIntR != other.WatchIntR) { return false; }
            if (WatchStringR != other.WatchStringR) { return false; }
            if (WatchTypeR != other.WatchTypeR) { return false; }
            if (WatchObjectName != other.WatchObjectName) { return false; }
            if (WatchValueName != other.WatchValueName) { return false; }
            if (WatchOptionValue != other.WatchOptionValue) { return false; }
            if (WatchScale != other.WatchScale) { return false; }
            if (WatchUnitSymbol != other.WatchUnitSymbol) { return false; }
            return true;
        }
    }

    //データ集計を保持するクラス
    class WatchSummary
    {
        public int ValueCount = 0;
        public double ValueAvarage = 0;
        public double ValueMax = 0;
        /// <summary>
        /// The time fields start at DateTime.MinValue until a caller records a time.
        /// </summary>
        public DateTime ValueMaxTime = DateTime.MinValue;
        public double ValueMin = 0;
        public DateTime ValueMinTime = DateTime.MinValue;
        public long ValueLimit = 0;
        public double DifferenceTotal = 0;
        /// <summary>
        /// Keyed by DateTime, so two values recorded for the same time cannot both be held.
        /// </summary>
        public Dictionary<DateTime, double> DifferenceList = new Dictionary<DateTime, double>();
        public int SkipDataCount = 0;
    }

    class DiagnosisData
    {
        public WatchInfo Information;
        public WatchSummary SummaryData;
        public string DisplayString;
        public double DisplayValue;

        /// <summary>
        /// The parameterless form leaves every reference null and the value at 0.
        /// </summary>
        public DiagnosisData():this(null, null, null, 0){}
        public DiagnosisData(
            WatchInfo Information,
            WatchSummary SummaryData,
            string DisplayString,
            double DisplayValue
            )
        {
            this.Information = Information;
            this.SummaryData = SummaryData;
            this.DisplayString = DisplayString;
            this.DisplayValue = DisplayValue;
        }
    }

    // *************************************
    // * レポート集計情報のクラス
    // *************************************
    //レポートを作成する過程での情報
    class ReportSummaryData
    {
        public MachineInfo MachineInfo;
        public DateTime StartDate, EndDate;
        public List<string> NicNameList;
        public List<NicInfo> nicInfoList;
        public List<DiskInfo> diskInfoList;
        public List<WatchInfo> watchInfoList;
        public List<WatchSummary> watchSummaryList;
        public DiagnosisData CpuDiagnosis;
        public DiagnosisData MemoryDiagnosis;
        public DiagnosisData VMemoryDiagnosis;
        public DiagnosisData HddStressDiagnosis;
        public Dictionary<string, DiagnosisData> HddUsedDiagnosisList;
        public Dictionary<string, DiagnosisData> NicUsedInMap;
        public Dictionary<string, DiagnosisData> NicUsedOutMap;
        public Dictionary<string, DiagnosisData> NicUsedTotalMap;
        public Dictionary<string, DiagnosisData> NicErrsInMap;
        public Dictionary<string, DiagnosisData> NicErrsOutMap;

        /// <summary>
        /// The NIC and disk lists and the four single diagnoses start null. The name list, the
        /// watch lists and all per-name diagnosis maps start empty, so only the former need null
        /// checks.
        /// </summary>
        public ReportSummaryData(MachineInfo machineInfo, DateTime startDate, DateTime endDate)
        {
            MachineInfo = machineInfo;
            StartDate = startDate; EndDate = endDate;
            NicNameList = new List<string>();
            nicInfoList = null;
            diskInfoList = null;
            watchInfoList = new List<WatchInfo>();
            watchSummaryList = new List<WatchSummary>();
            CpuDiagnosis = null;
            MemoryDiagnosis = null;
            VMemoryDiagnosis = null;
            HddStressDiagnosis = null;

            HddUsedDiagnosisList = new Dictionary<string, DiagnosisData>();
            NicUsedInMap = new Dictionary<string, DiagnosisData>();
            NicUsedOutMap = new Dictionary<string, DiagnosisData>();
            NicUsedTotalMap = new Dictionary<string, DiagnosisData>();
            NicErrsInMap = new Dictionary<string, DiagnosisData>();
            NicErrsOutMap = new Dictionary<string, DiagnosisData>();

        }
    }
    

    //**************************************************
    //* Dtm_Watch_Logから読取った情報を保持するクラス
    //**************************************************
    class WatchValueString {

        /// <summary>
        /// Keyed by watch kind, then by numeric threshold, and yields the display text. The
        /// setter-only property below replaces the whole table at once.
        /// </summary>
        public Dictionary<string, Dictionary<ulong, string>> _reportWatchValueStringDic;
        public Dictionary<string, Dictionary<ulong, string>> reportWatchValueStringDic { set { _reportWatchValueStringDic = value; } }

        /// <summary>
        /// Requires the table to have been assigned through reportWatchValueStringDic beforehand.
        /// </summary>
        public bool IsContaintsWatchKind(string WatchKind)
        {
            return (_reportWatchValueStringDic.ContainsKey(WatchKind));
        }

        protected string GetWatchValueString(string WatchKind, ulong Threshold)
        {
            try
            {
                // A missing kind or threshold throws inside the try, and the catch turns that into
                // an empty string.
                return (_reportWatchValueStringDic[WatchKind][Threshold]);
            }
            catch
            {
                return (string.Empty);
            }
        }

        /// <summary>
        /// Parses each comma-separated item as a number, using 0 when an item does not parse, looks
        /// each one up, and joins the texts again with commas. For example, "1, 4" looks up
        /// thresholds 1 and 4 and joins their two texts.
        /// </summary>
        protected string GetWatchValueString(string WatchKind, string Threshold)
        {
            StringBuilder strbuf = new StringBuilder();
            string[] thresholdItems;
            ulong thresholdValue;

            try {
                // ","で区切って返されるため、Splitでいったん分解する
                thresholdItems = Threshold.Split(',');
                foreach (string item in thresholdItems)
                {
                    thresholdValue = 0;
                    ulong.TryParse(item.Trim(), out thresholdValue);
                    strbuf.Append(GetWatchValueString(WatchKind, thresholdValue)  + ",");
                }
                // Trim(',') removes the trailing comma added by the loop. It also removes commas
                // left at either end by empty lookups.
                return (strbuf.ToString().Trim(','));
            }
            catch
            {
                return (string.Empty);
            }
        }



        /// <summary>
        /// Builds the display text for the yellow threshold of a watch setting when Yellow is true,
        /// and for the red threshold otherwise.
        /// </summary>
        public string GetThresholdString(WatchInfo watchInfo, bool Yellow)
        {


            ulong threshold = (Yellow) ? watchInfo.WatchIntY : watchInfo.WatchIntR;
            int thresholdType = (Yellow) ? watchInfo.WatchTypeY : watchInfo.WatchTypeR;

            string strThreshold = string.Empty;
            // The lookup table is used only when it has an entry for the watch kind and the type
            // is not 11; otherwise the raw number is printed with a type suffix.
            if (IsContaintsWatchKind(watchInfo.WatchKind) && thresholdType != 11)
            {
                if (thresholdType == 9)
                {
                    //文字列(BIT OR)
                    string strWatchString = (Yellow) ? watchInfo.WatchStringY : watchInfo.WatchStringR;
                    // An empty or null string threshold shows the resource text at index 0 instead
                    // of doing a lookup.
                    if (string.IsNullOrEmpty(strWatchString))
                    {
                        strThreshold = BomResource.StringResource.GetThresholdString(0);
                    }
                    else
                    {
                        strThreshold = GetWatchValueString(watchInfo.WatchKind, strWatchString);
                    }
                }
                else if (thresholdType == 10)
                {
                    //文字列(完全一致) (10)
                    string strWatchString = (Yellow) ? watchInfo.WatchStringY : watchInfo.WatchStringR;
                    if (string.IsNullOrEmpty(strWatchString))
                    {
                        strThreshold = BomResource.StringResource.GetThresholdString(0);
                    }
                    else
                    {
                        strThreshold = GetWatchValueString(watchInfo.WatchKind, strWatchString);
                    }
                }
                else {
                    // All other types look up the numeric threshold; a miss gives an empty string.
                    strThreshold = GetWatchValueString(watchInfo.WatchKind, threshold);
                }

                // Type 2 appends its resource suffix after the looked-up text.
                if(thresholdType == 2)
                {
                    //変化率 (2)
                    strThreshold += BomResource.StringResource.GetThresholdString(thresholdType);
                }


            }
            else
            {
                // The number comes first, then that type's resource text. For example, threshold
                // 80 becomes "80" followed by the suffix for its type.
                strThreshold = threshold.ToString() + BomResource.StringResource.GetThresholdString(thresholdType);
                // Type 5 with threshold 0 replaces the whole text with the index-0 resource text.
                if (threshold == 0 && thresholdType == 5)
                {
                    //その他メモリプールタグ(5)
                    strThreshold = BomResource.StringResource.GetThresholdString(0);
                }
            }

            return (strThreshold);
        }
    }

    //診断に使用した情報
    class WatchLogRec
    {
        public DateTime ArchiveWatchTime = DateTime.MinValue;
        public double ArchiveWatchValue = 0.0;
        public string ArchiveWatchValueString = "";
    }

    //「2.収集情報の一覧」に表示するデータ一つ分
    class ReportDetailData
    {
        public WatchInfo watchInfo;
        public WatchSummary watchSummary;
        public List<LineChartData> lineChartDataList;
    }

    //インスタンスが本当にケアレポートを作成できる機能構成かどうか調べるのに使う情報
    class ReportCheckuComparison
    {
        public ReportSummaryData ReportSummaryDataCurrent;
        public ReportSummaryData ReportSummaryDataLast;
        public ReportSummaryData ReportSummaryDataBeforeLast;
        public string RepresentativeDateCurrent;
        public string RepresentativeDateLast;
        public string RepresentativeDateBeforeLast;

        /// <summary>
        /// Holds the report summaries and representative date strings for the current period, the
        /// previous one and the one before that; all start null.
        /// </summary>
        public ReportCheckuComparison()
        {
            ReportSummaryDataCurrent = null;
            ReportSummaryDataLast = null;
            ReportSummaryDataBeforeLast = null;

            RepresentativeDateCurrent = null;
            RepresentativeDateLast = null;
            RepresentativeDateBeforeLast = null;
        }
    }
    //プロセス情報
    class ProcessDataMap : IComparable<ProcessDataMap>
    {
        public class ProcessData
        {
            public string Name;
            public long PID;
            public string ServiceName;
            public double CpuUsed;
            public long MemoryUsed;
            public long IODataBytes;

            /// <summary>
            /// Set by ProcessDataList.SetTotalData to the _Total row of the same sample, which
            /// switches GetCpuUsed from raw CPU to a percentage.
            /// </summary>
            public ProcessData TotalData;
            public ProcessData(string Name,
                                long PID,
                                string ServiceName,
                                double CpuUsed,
                                long MemoryUsed,
                                long IODataBytes)
            {
                this.Name = Name;
                this.PID = PID;
                this.ServiceName = ServiceName;
                this.CpuUsed = CpuUsed;
                this.MemoryUsed = MemoryUsed;
                this.IODataBytes = IODataBytes;
                TotalData = null;
            }
            /// <summary>
            /// Without a total, returns the raw CPU value. With a total, returns this row's share
            /// in percent: 0 when the total is 0, and capped at 100. For example, 25 against a
            /// total of 200 gives 12.5.
            /// </summary>
            public double GetCpuUsed()
            {
                if (TotalData != null)
                {
                    if (TotalData.CpuUsed == 0) { return 0.0; }
                    if (TotalData.CpuUsed >= CpuUsed)
                    {
                        return (100.0 * CpuUsed / TotalData.CpuUsed);
                    }
                    return 100.0;
                }
                return CpuUsed;
            }
        }

        public class ProcessDataList
        {
            public List<ProcessData> List;
            private ProcessData TotalData;
            public ProcessDataList()
            {
                List = new List<ProcessData>();
            }
            /// <summary>
            /// Links only the rows already in the list, so rows added afterwards keep a null total.
            /// </summary>
            public void SetTotalData(ProcessData TotalData)
            {
                this.TotalData = TotalData;
                foreach (ProcessData data in List)
                {
                    data.TotalData = TotalData;
                }
            }
            /// <summary>
            /// Sums the per-row results, so after SetTotalData it adds percentages rather than raw
            /// CPU values.
            /// </summary>
            public double GetTotalCpuUsed()
            {
                double totalCpuUsed = 0;
                foreach (ProcessData data in List)
                {
                    totalCpuUsed += data.GetCpuUsed();
                }
                return (totalCpuUsed);
            }
            /// <summary>
            /// The sum is in the units Parse stores, which are the parsed memory value divided by
            /// 1024.
            /// </summary>
            public long GetTotalMemoryUsed()
            {
                long totalMemoryUsed = 0;
                foreach (ProcessData data in List)
                {
                    totalMemoryUsed += data.MemoryUsed;
                }
                return (totalMemoryUsed);
            }
            public long GetTotalIODataBytes()
            {
                long totalIODataBytes = 0;
                foreach (ProcessData data in List)
                {
                    totalIODataBytes += data.IODataBytes;
                }
                return (totalIODataBytes);
            }
        }
        public DateTime Date;
        public Dictionary<string, ProcessDataList> Map;

        //デバッグ用
        private string Message;

        public ProcessDataMap(DateTime date)
        {
            Date = date;
            Message = null;
            Map = new Dictionary<string, ProcessDataList>();
        }

        /// <summary>
        /// Accepts only text whose first line is exactly ProcessDetailInfo. It then reads every
        /// CRLF-terminated row of six pipe-separated fields: name, PID, service name, CPU, memory
        /// and I/O bytes. Rows are grouped by process name, so several processes sharing a name
        /// land in one list.
        /// </summary>
        public bool Parse(string message)
        {
            Message = message;
            Regex regexTitle = new Regex(@"^ProcessDetailInfo\r\n.*");
            Match matchTitle = regexTitle.Match(message);
            if (!matchTitle.Success)
            {
                return false;
            }
            // CPU and I/O may be empty and then count as 0; name, PID and memory must be present.
            // For example, "svc|412|Svc|1.5|2048000|300" stores PID 412, CPU 1.5, memory 2000 and
            // I/O 300.
            Regex regex = new Regex(@"([^|\r\n]+)\|([0-9]+)\|([^|]*)\|([0-9\.]*)\|([0-9]+)\|([0-9]*)\r\n");
            MatchCollection matches = regex.Matches(message);
            if (matches.Count == 0)
            {
                return false;
            }
            foreach (Match match in matches)
            {
                // A row whose number fails to parse or overflows is skipped, and the other rows
                // are kept.
                try
                {
                    string Name = match.Groups[1].Value;
                    long PID = long.Parse(match.Groups[2].Value);
                    string ServiceName = match.Groups[3].Value;
                    double CpuUsed = double.Parse(match.Groups[4].Value.Length > 0 ? match.Groups[4].Value : "0");
                    // Integer division, so any remainder below 1024 is dropped.
                    long MemoryUsed = long.Parse(match.Groups[5].Value) / 1024;
                    long IODataBytes = long.Parse(match.Groups[6].Value.Length > 0 ? match.Groups[6].Value : "0");
                    if (!Map.ContainsKey(Name))
                    {
                        Map.Add(Name, new ProcessDataList());
                    }
                    Map[Name].List.Add(new ProcessData(Name, PID, ServiceName, CpuUsed, MemoryUsed, IODataBytes));
                }
                catch
                {
                }
            }
            // Without a _Total row the result is false, although the rows parsed so far stay in
            // Map.
            if (!Map.ContainsKey("_Total"))
            {
                return false;
            }
            foreach (KeyValuePair<string, ProcessDataList> data in Map)
            {
                // Every list gets the first _Total row as its total, including the _Total list
                // itself. The _Total row therefore reports 100 percent unless its CPU is 0.
                data.Value.SetTotalData(Map["_Total"].List[0]);
            }
            return true;
        }
        int IComparable<ProcessDataMap>.CompareTo(ProcessDataMap other)
        {
            // Orders samples by date, using the sign of the difference.
            TimeSpan span = (Date - other.Date);
            if (span.TotalSeconds > 0)
            {
                return 1;
            }
            else if ((Date - other.Date).TotalSeconds < 0)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// One named list of per-process figures for one date. Sorting orders lists by date, then by
    /// name.
    /// </summary>
    class ProcessDetailInfoList : IComparable<ProcessDetailInfoList>
    {
        public String Name;
        public DateTime Date;
        public List<ProcessDetailInfo> List;

        public ProcessDetailInfoList(String Name, DateTime Date)
        {
            this.Date = Date;
            this.Name = Name;
            List = new List<ProcessDetailInfo>();
        }
        public void Add(string ProcessName, double CpuUsed, double Memory, double IOBytes)
        {
            List.Add(new ProcessDetailInfo(ProcessName, CpuUsed, Memory, IOBytes));
        }
        int IComparable<ProcessDetailInfoList>.CompareTo(ProcessDetailInfoList other)
        {
            if (Date > other.Date)
            {
                return 1;
            }
            else if (Date < other.Date)
            {
                return -1;
            }
            return (Name.CompareTo(other.Name));
        }
        public class ProcessDetailInfo : IComparable<ProcessDetailInfo>
        {
            public string ProcessName;
            public double CpuUsed;
            public double Memory;
            public double IOBytes;
            public ProcessDetailInfo(string ProcessName, double CpuUsed, double Memory, double IOBytes)
            {
                this.ProcessName = ProcessName;
                this.CpuUsed = CpuUsed;
                this.Memory = Memory;
                this.IOBytes = IOBytes;
            }
            /// <summary>
            /// Puts _Total last, Idle before it, and all other processes by ascending CPU use. A
            /// sorted list therefore ends with the busiest process, followed by Idle and then
            /// _Total.
            /// </summary>
            int IComparable<ProcessDetailInfo>.CompareTo(ProcessDetailInfo other)
            {
                if (ProcessName == "_Total")
                {
                    return 1;
                }
                else if (other.ProcessName == "_Total")
                {
                    return -1;
                }
                else if (ProcessName == "Idle")
                {
                    return 1;
                }
                else if (other.ProcessName == "Idle")
                {
                    return -1;
                }
                else if (CpuUsed > other.CpuUsed)
                {
                    return 1;
                }
                else if (CpuUsed < other.CpuUsed)
                {
                    return -1;
                }
                return 0;
            }
        }
    }
}
