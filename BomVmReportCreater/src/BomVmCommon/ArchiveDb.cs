/*
 * Declares an abstract archive database reader. Subclasses supply the inventory, storage and
 * performance queries, while the base holds the shared record structs, the native interop and the
 * hardware extraction. The hardware methods call the subclass's inventory queries and rebuild
 * sensor records from indexed property names such as cpuStatusInfo.0.name. The ToExpression
 * helpers turn value lists into quoted comma lists or parenthesised OR conditions for subclasses
 * to put into query text. Native calls into BomHelperWrap.dll enumerate records and encrypt or
 * decrypt strings, and the two string helpers allocate and free their own unmanaged buffers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace BomVmCommon
{
    public abstract class ArchiveDb
    {
        #region const and/or static, structs and delegates
        /// <summary>
        /// These match the Win32 error codes of the same names and give subclasses named integer
        /// status values to compare against.
        /// </summary>
        protected const int    ERROR_SUCCESS            = 0;
        protected const int    ERROR_NOT_ENOUGH_MEMORY  = 8;
        #endregion

        #region members
        /// <summary>
        /// Created once per instance in the constructor and never reassigned in this class, so
        /// subclasses can lock on it.
        /// </summary>
        protected object       _lock;
        /// <summary>
        /// The base class assigns it only in the constructor, where it starts as null.
        /// </summary>
        protected string       _InstanceId;

        /// <summary>
        /// Readable by anyone but settable only from subclasses, which record error text here.
        /// </summary>
        public string          LastErrorMessage        { get; protected set; }
        #endregion

        #region abstract methods
        public abstract List<Target> GetTargets();
        public abstract DateTime? GetInventoryUpdatedDateTime();
        /// <summary>
        /// Returns a map from target to property name to the latest Inventory entry.
        /// GetHardwareLastTime reads its indexed property names and passes a null result straight
        /// back to its own caller.
        /// </summary>
        public abstract Dictionary<string /*Target*/, Dictionary<string /*PropertyName*/, Inventory>> GetInventoryLastTime(List<string> targetNameList = null, DateTime? endDateTime = default(DateTime?));
        /// <summary>
        /// Wraps the same target-to-property shape in an outer DateTime key. GetHardwareTimelines
        /// uses that key as the time of every Hardware record it builds for that entry.
        /// </summary>
        public abstract Dictionary<DateTime, Dictionary<string /*Target*/, Dictionary<string /*PropertyName*/, Inventory>>> GetInventoryTimelines(List<string> targetNameList = null, DateTime? beginDateTime = default(DateTime?), DateTime? endDateTime = default(DateTime?));
        public abstract List<Storage> GetHostStorageLastTime(DateTime? endDateTime = default(DateTime?));
        public abstract List<Storage> GetHostStorageTimelines(DateTime? beginDateTime = default(DateTime?), DateTime? endDateTime = default(DateTime?));
        public abstract List<Storage> GetGuestStorageLastTime(List<string> targetNameList = null, DateTime? endDateTime = default(DateTime?));
        public abstract List<Storage> GetGuestStorageTimelines(List<string> targetNameList = null, DateTime? beginDateTime = default(DateTime?), DateTime? endDateTime = default(DateTime?));

        public abstract List<CounterData> GetPerformanceCounterInfo();
        public abstract Dictionary<CounterData, CounterValue> GetPerformanceLastTime(List<string> targetNameList = null, List<ulong> counterIdList = null, List<string> instanceIdList = null, DateTime? endDateTime = default(DateTime?));
        public abstract Dictionary<CounterData, CounterValue> GetPerformanceLastTimeEachVm(List<string> targetNameList = null, List<ulong> counterIdList = null, List<string> instanceIdList = null, DateTime? endDateTime = default(DateTime?));
        public abstract Dictionary<CounterData, List<CounterValue>> GetPerformanceDetailsTimelines(List<string> targetNameList = null, List<ulong> counterIdList = null, List<string> instanceIdList = null, DateTime? beginDateTime = default(DateTime?), DateTime? endDateTime = default(DateTime?));
        public abstract Dictionary<CounterKey, List<CounterValue>> GetPerformanceTimelines(List<string> targetNames = null, List<ulong> counterIdList = null, List<string> instanceIdList = null, DateTime? beginDateTime = default(DateTime?), DateTime? endDateTime = default(DateTime?), int samplingInterval = -1);
        #endregion

        #region DLL import
        /// <summary>
        /// Strings are marshalled as UTF-16. szResult is passed by reference, so the native side
        /// can both read and overwrite it. sResult and sErrMsg are caller-owned unmanaged pointers,
        /// and sErrMsg is paired with the length nLengthMsg.
        /// </summary>
        [DllImport("BomHelperWrap.dll", EntryPoint = "fnEnumVmLogRecord", CharSet=CharSet.Unicode)]
        protected extern static int EnumVmLogRecord(string sComputer, int nPortNo, int nLoginUserMode, string sCryptedPW, string sInstanceID, 
            string sql_context, 
            ref uint szResult, IntPtr sResult, IntPtr sErrMsg, int nLengthMsg);

        [DllImport("BomHelperWrap.dll", EntryPoint = "fnDecrypt", CharSet = CharSet.Unicode)]
        protected extern static bool Decrypt(string pwdEncode, IntPtr pwdDecode, int nLength);
        /// <summary>
        /// Allocates 8 bytes of unmanaged memory per cryptogram character, which is room for 4
        /// UTF-16 characters each: a 10-character cryptogram gets 80 bytes, enough for 40
        /// characters. The native call fills the buffer, and the result is copied into a managed
        /// string up to the first null character. The bool returned is the native result, and
        /// plaintext is read whether or not that result is true. A null cryptogram throws at Length
        /// before anything is allocated.
        /// </summary>
        public static bool DecryptString(string cryptogram, out string plaintext)
        {
            int nLength = cryptogram.Length * 8;
            IntPtr pwdDecode = Marshal.AllocHGlobal(nLength);
            bool b = Decrypt(cryptogram, pwdDecode, nLength);
            plaintext = Marshal.PtrToStringUni(pwdDecode);
            // Freed only after PtrToStringUni has copied the text, because the managed string must
            // not depend on the buffer.
            Marshal.FreeHGlobal(pwdDecode);
            return b;
        }

        [DllImport("BomHelperWrap.dll", EntryPoint = "fnEncrypt", CharSet = CharSet.Unicode)]
        protected extern static bool Encrypt(string pwdDecode, IntPtr pwdEncode, int nLength);
        /// <summary>
        /// Allocates 12 bytes per plaintext character, which is room for 6 UTF-16 characters each:
        /// 5 characters get 60 bytes, enough for 30. The buffer is then copied to a managed string
        /// up to the first null and freed, as in DecryptString.
        /// </summary>
        public static bool EncryptString(string plaintext, out string cryptogram)
        {
            int nLength = plaintext.Length * 12;
            IntPtr pwdEncode = Marshal.AllocHGlobal(nLength);
            bool b = Encrypt(plaintext, pwdEncode, nLength);
            cryptogram = Marshal.PtrToStringUni(pwdEncode);
            Marshal.FreeHGlobal(pwdEncode);
            return b;
        }
        #endregion

        #region public methods
        public ArchiveDb()
        {
            _lock = new object();
            _InstanceId = null;
        }

        #region structs
        /// <summary>
        /// Both fields are stored with trailing whitespace removed, so padded and unpadded inputs
        /// give equal values. A null argument throws NullReferenceException.
        /// </summary>
        public struct Target
        {
            public string           Name;
            public string           DisplayName;
            public Target(string name, string displayName)
            {
                Name = name.TrimEnd();
                DisplayName = displayName.TrimEnd();
            }
        }

        /// <summary>
        /// The string-time constructor parses the text as UInt64 and converts it with
        /// Utils.ToDateTimeFromTime_t. Non-numeric, negative or oversized text throws
        /// FormatException or OverflowException. The DateTime constructor stores the time
        /// unchanged. Both constructors trim the text fields.
        /// </summary>
        public struct Inventory
        {
            public string          Target;
            public DateTime        Time;
            public string          PropertyName;
            public string          Value;
            public Inventory(string target, string time, string propertyName, string value)
            {
                Target = target.TrimEnd();
                Time = Utils.ToDateTimeFromTime_t(UInt64.Parse(time));
                PropertyName = propertyName.TrimEnd();
                Value = value.TrimEnd();
            }
            public Inventory(string target, DateTime time, string propertyName, string value)
            {
                Target = target.TrimEnd();
                Time = time;
                PropertyName = propertyName.TrimEnd();
                Value = value.TrimEnd();
            }
        }

        /// <summary>
        /// FreeSpace and Capacity are parsed as UInt64, so text with a decimal point or a minus
        /// sign throws. They are not trimmed, but UInt64.Parse with default styles already accepts
        /// leading and trailing whitespace.
        /// </summary>
        public struct Storage
        {
            public string Target;
            public DateTime Time;
            public string Name;
            public UInt64 FreeSpace;
            public UInt64 Capacity;
            public string Type;
            public Storage(string target, string time, string name, string freeSpace, string capacity, string type)
            {
                Target = target.TrimEnd();
                Time = Utils.ToDateTimeFromTime_t(UInt64.Parse(time));
                Name = name.TrimEnd();
                FreeSpace = UInt64.Parse(freeSpace);
                Capacity = UInt64.Parse(capacity);
                Type = type.TrimEnd();
            }
            public Storage(string target, DateTime time, string name, string freeSpace, string capacity, string type)
            {
                Target = target.TrimEnd();
                Time = time;
                Name = name.TrimEnd();
                FreeSpace = UInt64.Parse(freeSpace);
                Capacity = UInt64.Parse(capacity);
                Type = type.TrimEnd();
            }
        }

        /// <summary>
        /// State takes the displayHealthState argument. List.Contains uses the default
        /// field-by-field struct equality, so two records count as duplicates only when the time,
        /// group, name, state and reading all match.
        /// </summary>
        public struct Hardware
        {
            public DateTime Time;
            public string GroupName;
            public string Name;
            public string State;
            public string CurrentReading;
            public Hardware(string time, string groupName, string name, string displayHealthState, string currentReading)
            {
                Time = Utils.ToDateTimeFromTime_t(UInt64.Parse(time));
                GroupName = groupName.TrimEnd();
                Name = name.TrimEnd();
                State = displayHealthState.TrimEnd();
                CurrentReading = currentReading.TrimEnd();
            }
            public Hardware(DateTime time, string groupName, string name, string displayHealthState, string currentReading)
            {
                Time = time;
                GroupName = groupName.TrimEnd();
                Name = name.TrimEnd();
                State = displayHealthState.TrimEnd();
                CurrentReading = currentReading.TrimEnd();
            }
        }

        /// <summary>
        /// Instance is the only field allowed to be null: a null instance stays null, while a null
        /// in any other string argument throws when trimmed.
        /// </summary>
        public struct CounterData
        {
            public string Target;
            public UInt64 CounterId;
            public string CounterName;
            public string GroupName;
            public string UnitsString;
            public string Summary;
            public string Instance;
            public CounterData(string target, string counterID, string counterName, string groupName, string unitsString, string summary, string instance)
            {
                Target = target.TrimEnd();
                CounterId = UInt64.Parse(counterID);
                CounterName = counterName.TrimEnd();
                GroupName = groupName.TrimEnd();
                UnitsString = unitsString.TrimEnd();
                Summary = summary.TrimEnd();
                Instance = (instance != null) ? instance.TrimEnd() : null;
            }

            public CounterData(string target, UInt64 counterID, string counterName, string groupName, string unitsString, string summary, string instance)
            {
                Target = target.TrimEnd();
                CounterId = counterID;
                CounterName = counterName.TrimEnd();
                GroupName = groupName.TrimEnd();
                UnitsString = unitsString.TrimEnd();
                Summary = summary.TrimEnd();
                Instance = (instance != null) ? instance.TrimEnd() : null;
            }
        }

        /// <summary>
        /// Unlike CounterData, Instance must not be null here, because it is always trimmed. As a
        /// dictionary key in GetPerformanceTimelines, it compares by default struct equality over
        /// all three fields.
        /// </summary>
        public struct CounterKey
        {
            public string Target;
            public UInt64 CounterId;
            public string Instance;
            public CounterKey(string target, string counterID, string instance)
            {
                Target = target.TrimEnd();
                CounterId = UInt64.Parse(counterID);
                Instance = instance.TrimEnd();
            }
            public CounterKey(string target, UInt64 counterID, string instance)
            {
                Target = target.TrimEnd();
                CounterId = counterID;
                Instance = instance.TrimEnd();
            }
        }

        /// <summary>
        /// The Int64 constructor adds the seconds to the Unix epoch directly rather than calling
        /// Utils, so 90 gives the epoch plus one and a half minutes. Decimal inputs are converted
        /// to double and can lose digits beyond double precision.
        /// </summary>
        public struct CounterValue
        {
            public DateTime Time;
            public double Value;
            public CounterValue(string time, string value)
            {
                Time = Utils.ToDateTimeFromTime_t(UInt64.Parse(time));
                Value = double.Parse(value);
            }
            public CounterValue(Int64 time, decimal value)
            {
                Time = new DateTime(1970, 1, 1).AddSeconds(time);
                Value = Convert.ToDouble(value);
            }
            public CounterValue(DateTime time, decimal value)
            {
                Time = time;
                Value = Convert.ToDouble(value);
            }
            public CounterValue(DateTime time, double value)
            {
                Time = time;
                Value = value;
            }
        }
        #endregion
        #endregion

        #region virtual methods
        /// <summary>
        /// Reads the latest inventory and rebuilds sensor records from numbered property groups. It
        /// returns null, not an empty list, when the inventory query returns null.
        /// </summary>
        public virtual List<Hardware> GetHardwareLastTime(DateTime? endDateTime = default(DateTime?))
        {
            List<Hardware> list = new List<Hardware>();

            var inventories = GetInventoryLastTime(new List<string>() { "" }, endDateTime);
            if (inventories == null)
                return null;
            foreach (var byTarget in inventories)
            {
                var dict = byTarget.Value;

                // These prefixes are combined with an index and a field suffix to form property
                // names, for example cpuStatusInfo.0.sensorType.
                string[] groups = new string[] { "cpuStatusInfo", "memoryStatusInfo", "storageStatusInfo", "numericSensorInfo" };
                foreach (var groupName in groups)
                {
                    int index = 0;
                    while (true) 
                    {
                        string key1 = string.Format(groupName + ".{0}.sensorType", index);
                        string key2 = string.Format(groupName + ".{0}.name", index);
                        string key3 = string.Format(groupName + ".{0}.status", index);
                        string key4 = string.Format(groupName + ".{0}.currentReading", index);
                        // Scanning a group stops at the first index missing sensorType, name or
                        // status. If indexes 0, 1 and 3 exist, only 0 and 1 are read, because the
                        // gap at 2 ends the loop. currentReading is optional.
                        if (!dict.ContainsKey(key1) || !dict.ContainsKey(key2) || !dict.ContainsKey(key3))
                            break;
                        // The record time is taken from the sensorType entry's own Time.
                        DateTime time = dict[key1].Time;
                        // The Hardware GroupName is the sensorType value, not the prefix being
                        // scanned.
                        string groupName2 = dict[key1].Value;
                        string name = dict[key2].Value;
                        string displayHealthState = dict[key3].Value;
                        string currentReading = dict.ContainsKey(key4) ? dict[key4].Value : "";
                        Hardware value = new Hardware(time, groupName2, name, displayHealthState, currentReading);
                        // Linear deduplication across all targets and groups, so identical
                        // readings from different targets collapse into one record.
                        if (!list.Contains(value))
                            list.Add(value);
                        index++;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Does the same extraction for each snapshot time and returns a list per time. It returns
        /// null when the timeline query does.
        /// </summary>
        public virtual Dictionary<DateTime, List<Hardware>> GetHardwareTimelines(DateTime? beginDateTime = default(DateTime?), DateTime? endDateTime = default(DateTime?))
        {
            Dictionary<DateTime, List<Hardware>> dict1 = new Dictionary<DateTime, List<Hardware>>();

            var inventories = GetInventoryTimelines(new List<string>() { "" }, beginDateTime, endDateTime);
            if (inventories == null)
                return null;
            foreach (var byTime in inventories)
            {
                DateTime time = byTime.Key;
                // Keys come from a dictionary, so they are unique and this Add cannot throw for a
                // duplicate key.
                dict1.Add(time, new List<Hardware>());

                foreach (var byTarget in byTime.Value)
                {
                    var dict = byTarget.Value;

                    string[] groups = new string[] { "cpuStatusInfo", "memoryStatusInfo", "storageStatusInfo", "numericSensorInfo" };
                    foreach (var groupName in groups)
                    {
                        int index = 0;
                        while (true)
                        {
                            string key1 = string.Format(groupName + ".{0}.sensorType", index);
                            string key2 = string.Format(groupName + ".{0}.name", index);
                            string key3 = string.Format(groupName + ".{0}.status", index);
                            string key4 = string.Format(groupName + ".{0}.currentReading", index);
                            if (!dict.ContainsKey(key1) || !dict.ContainsKey(key2) || !dict.ContainsKey(key3))
                                break;
                            string groupName2 = dict[key1].Value;
                            string name = dict[key2].Value;
                            string displayHealthState = dict[key3].Value;
                            string currentReading = dict.ContainsKey(key4) ? dict[key4].Value : "";
                            // Uses the snapshot key as the time, not the Time stored in each
                            // Inventory entry.
                            Hardware value = new Hardware(time, groupName2, name, displayHealthState, currentReading);
                            // Deduplication is per snapshot, so the same reading at two times
                            // appears in both lists.
                            if (!dict1[time].Contains(value))
                                dict1[time].Add(value);
                            index++;
                        }
                    }
                }
            }
            return dict1;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Builds a comma-separated list of single-quoted values with embedded quotes doubled,
        /// following SQL literal quoting. For example, [a, O'Neil] gives 'a','O''Neil', and an
        /// empty list gives an empty string.
        /// </summary>
        protected string ToExpression(List<string> lists)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in lists)
            {
                if (sb.Length > 0)
                    sb.Append(',');
                sb.Append('\'');
                sb.Append(item.Replace("'", "''"));
                sb.Append('\'');
            }
            return sb.ToString();
        }
        /// <summary>
        /// Joins numbers with commas and no quotes, so [1, 2, 3] gives 1,2,3, and an empty list
        /// gives an empty string.
        /// </summary>
        protected string ToExpression(List<ulong> lists)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in lists)
            {
                if (sb.Length > 0)
                    sb.Append(',');
                sb.Append(item);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Builds column='value' terms joined by OR inside parentheses, doubling embedded quotes.
        /// For example, ("Name", [a, b]) gives (Name='a' OR Name='b'). The opening parenthesis is
        /// added only on the first item, so an empty list yields just ")".
        /// </summary>
        protected string ToExpression(string column, List<string> lists)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in lists)
            {
                if (sb.Length == 0)
                    sb.Append('(');
                else
                    sb.Append(" OR ");
                sb.Append(column);
                sb.Append('=');
                sb.Append('\'');
                sb.Append(item.Replace("'", "''"));
                sb.Append('\'');
            }
            sb.Append(')');
            return sb.ToString();
        }
        /// <summary>
        /// Same shape as the string version but with unquoted numbers, so ("Id", [1, 2]) gives
        /// (Id=1 OR Id=2). An empty list yields just ")".
        /// </summary>
        protected string ToExpression(string column, List<ulong> lists)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in lists)
            {
                if (sb.Length == 0)
                    sb.Append('(');
                else
                    sb.Append(" OR ");
                sb.Append(column);
                sb.Append('=');
                sb.Append(item);
            }
            sb.Append(')');
            return sb.ToString();
        }
        #endregion
    }
}
