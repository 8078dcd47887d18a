/*
 * Wraps a native call, EnumVmLogRecord, that runs SQL text against a VM log archive chosen by
 * connection settings and an instance ID, and turns its CSV output into inventory, hardware,
 * datastore and performance-counter objects. Both constructors allocate one large unmanaged result
 * buffer and a small error buffer. ExecuteSql reuses these buffers under a lock and doubles the
 * result buffer whenever the native call reports too little memory. Each public query method
 * builds its SQL text and passes it to ExecuteSql. When that fails it returns null, and
 * LastErrorMessage holds the error text; otherwise it maps the CSV columns by position into result
 * objects. Dispose frees the buffers, so it must come after the last query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace BomVmCommon
{

  /// <summary>
  /// BomHelperWrap.dll のラッパー
  /// </summary>
  public class ArchiveDbHelper : ArchiveDb, IDisposable
  {
    #region プライベート メンバ

    /// <summary>
    /// Connection settings passed unchanged to every EnumVmLogRecord call; the one-argument
    /// constructor leaves them empty or zero.
    /// </summary>
    private string _ComputerName;
    private int _HelperPort;
    private int _LoginUserMode;
    private string _CryptedPassword;

    /// <summary>
    /// Starting size passed to each native call. When ExecuteSql doubles _Buffer, this field keeps
    /// its first value, so every later call starts from it again.
    /// </summary>
    private UInt32 _BufferSize;
    /// <summary>
    /// Unmanaged block that receives the query result as a null-terminated UTF-16 CSV string. It is
    /// shared by all queries, which is why ExecuteSql holds a lock around its use.
    /// </summary>
    private IntPtr _Buffer;

    /// <summary>
    /// Read as a UTF-16 string into LastErrorMessage whenever the native call returns anything but
    /// ERROR_SUCCESS.
    /// </summary>
    private int _ErrorBufferSize;
    private IntPtr _ErrorBuffer;

    #endregion


    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="instanceId"></param>
    public ArchiveDbHelper(string instanceId)
      : base()
    {
      // _InstanceId belongs to the base class and is passed to every native call to choose the
      // archive instance queried.
      _InstanceId = instanceId;

      _ComputerName = "";
      _HelperPort = 0;
      _LoginUserMode = 0;
      _CryptedPassword = "";

      // 128 * 1024 * 1024 = 134,217,728 bytes are allocated up front; ExecuteSql replaces this
      // block with a doubled one on demand, e.g. 268,435,456 bytes after one retry.
      _BufferSize = 128 * 1024 * 1024;
      _Buffer = Marshal.AllocHGlobal((int)_BufferSize);

      // 4 * 1024 = 4,096 bytes for the native error text.
      _ErrorBufferSize = 4 * 1024;
      _ErrorBuffer = Marshal.AllocHGlobal(_ErrorBufferSize);
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="instanceId"></param>
    /// <param name="serverName"></param>
    /// <param name="helperPort"></param>
    /// <param name="userMode"></param>
    /// <param name="cryptedPassword"></param>
    public ArchiveDbHelper(string instanceId, string serverName, Int32 helperPort, Int32 userMode, string cryptedPassword)
      : this(instanceId)
    {
      // Runs after this(instanceId) has allocated both buffers, replacing the empty defaults with
      // the given connection settings.
      _ComputerName = serverName;
      _HelperPort = helperPort;
      _LoginUserMode = userMode;

      _CryptedPassword = cryptedPassword;
    }

    /// <summary>
    /// デストラクタ
    /// </summary>
    ~ArchiveDbHelper()
    {
    }

    /// <summary>
    /// アンマネージ リソース 開放
    /// </summary>
    public void Dispose()
    {
      // Frees both unmanaged blocks. No query may run after this, because ExecuteSql would hand
      // the native call zeroed pointers.
      Marshal.FreeHGlobal(_Buffer);
      Marshal.FreeHGlobal(_ErrorBuffer);
      // Zeroing the pointers makes a second Dispose harmless, since Marshal.FreeHGlobal does
      // nothing with IntPtr.Zero.
      _Buffer = IntPtr.Zero;
      _ErrorBuffer = IntPtr.Zero;
    }

    #endregion


    #region パブリック メソッド

    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれます
    /// </summary>
    /// <returns></returns>
    public override List<Target> GetTargets()
    {
      // Lists each VM in the newest VmInventory snapshot. The subquery finds the latest DateTime,
      // the join keeps only rows of that snapshot, and the config.name property supplies the
      // second value.
      List<Target> targets = new List<Target>();

      // 指定した日時。
      DateTime? selectedDateTime = null;

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("DISTINCT ");
      builder.Append("t2.Target, ");
      builder.Append("Value ");
      builder.Append("FROM ");
      builder.Append("( ");
      builder.Append("SELECT ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmInventory ");
      if (selectedDateTime != null)
      {
        builder.Append("WHERE ");
        builder.Append("DateTime <= ");
        builder.Append(Utils.ToTime_t((DateTime)selectedDateTime));
        builder.Append(" ");
      }
      builder.Append(") t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmInventory t2 ");
      builder.Append("ON (t1.DateTime = t2.DateTime) ");
      builder.Append("WHERE ");
      builder.Append("PropertyName = 'config.name' ");
      builder.Append("ORDER BY ");
      builder.Append("Target ");
      // DISTINCT and ORDER BY Target give one row per target and value pair, in target order. Rows
      // are mapped without a try/catch, so a conversion error propagates to the caller.
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        targets.Add(new Target(row[0], row[1]));
      }

      return targets;
    }

    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれます
    /// </summary>
    /// <returns></returns>
    public override DateTime? GetInventoryUpdatedDateTime()
    {
      // Returns the time of the newest VmInventory snapshot, converting the stored number with
      // Utils.ToDateTimeFromTime_t.
      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmInventory ");
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      // Only the first row is read; an aggregate without GROUP BY yields a single row.
      foreach (List<string> row in csvTable)
      {
        // An empty or missing value yields null instead of reaching UInt64.Parse, which would
        // throw on it.
        if (string.IsNullOrEmpty(row[0]))
        {
          return null;
        }
        DateTime retVal = Utils.ToDateTimeFromTime_t(UInt64.Parse(row[0]));
        return retVal;
      }

      // Reached only when the result has no rows.
      return null;
    }

    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれます
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <returns></returns>
    public override Dictionary<string, Dictionary<string, Inventory>> GetInventoryLastTime(List<string> targetNameList = null, DateTime? endDateTime = null)
    {
      // Result maps target to property name to Inventory for the newest snapshot at or before
      // endDateTime, or the newest overall when endDateTime is null.
      Dictionary<string, Dictionary<string, Inventory>> retVal = new Dictionary<string, Dictionary<string, Inventory>>();

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("t2.Target, ");
      builder.Append("t2.DateTime, ");
      builder.Append("PropertyName, ");
      builder.Append("Value ");
      builder.Append("FROM ");
      builder.Append("( ");
      builder.Append("SELECT ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmInventory ");
      if (endDateTime != null)
      {
        builder.Append("WHERE ");
        builder.Append("DateTime <= ");
        builder.Append(Utils.ToTime_t((DateTime)endDateTime));
        builder.Append(" ");
      }
      builder.Append(") t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmInventory t2 ");
      builder.Append("ON (t1.DateTime = t2.DateTime) ");
      // The target filter is appended only for a non-empty list; null or empty means every target
      // of that snapshot.
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("WHERE ");
        builder.Append(ToExpression("t2.Target", targetNameList));
        builder.Append(" ");
      }
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        // Rows whose conversion throws are dropped silently. For a repeated target and property
        // pair the first row wins, because the ContainsKey test skips later ones.
        try
        {
          Inventory info = new Inventory(row[0], row[1], row[2], row[3]);

          if (retVal.ContainsKey(info.Target) == false)
          {
            retVal.Add(info.Target, new Dictionary<string, Inventory>());
          }
          if (retVal[info.Target].ContainsKey(info.PropertyName) == false)
          {
            retVal[info.Target].Add(info.PropertyName, info);
          }
        }
        catch
        {
        }
      }

      return retVal;
    }

    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれます
    /// </summary>
    /// <returns></returns>
    public override Dictionary<DateTime, Dictionary<string, Dictionary<string, Inventory>>> GetInventoryTimelines(
      List<string> targetNameList = null, DateTime? beginDateTime = null, DateTime? endDateTime = null)
    {
      // Result maps snapshot time to target to property name to Inventory, for every snapshot
      // whose DateTime lies in the inclusive BETWEEN range.
      Dictionary<DateTime, Dictionary<string, Dictionary<string, Inventory>>> retVal = new Dictionary<DateTime, Dictionary<string, Dictionary<string, Inventory>>>();

      // Null bounds widen to the full UInt64 range. For example, giving only beginDateTime yields
      // BETWEEN <begin> AND 18446744073709551615.
      UInt64 begin = 0;  // 取得範囲 FROM 指定日時
      UInt64 end = UInt64.MaxValue;  // 取得範囲 TO 指定日時

      if (beginDateTime != null)
      {
        begin = Utils.ToTime_t((DateTime)beginDateTime);
      }
      if (endDateTime != null)
      {
        end = Utils.ToTime_t((DateTime)endDateTime);
      }
      StringBuilder builder = new StringBuilder(string.Format(
        "SELECT Target, DateTime, PropertyName, Value FROM VmInventory WHERE DateTime BETWEEN {0} AND {1} ", begin, end));
      // Joined with AND because the BETWEEN clause has already opened the WHERE.
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("Target", targetNameList));
        builder.Append(" ");
      }

      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          // A duplicate property for the same time and target makes Dictionary.Add throw, and the
          // empty catch drops that row, so the first occurrence stays.
          Inventory info = new Inventory(row[0], row[1], row[2], row[3]);

          if (retVal.ContainsKey(info.Time) == false)
          {
            retVal.Add(info.Time, new Dictionary<string, Dictionary<string, Inventory>>());
          }
          if (retVal[info.Time].ContainsKey(info.Target) == false)
          {
            retVal[info.Time].Add(info.Target, new Dictionary<string, Inventory>());
          }

          // 既存に同じ時間、ターゲット、プロパティ名の値がなければプロパティは追加
          retVal[info.Time][info.Target].Add(info.PropertyName, info);
        }
        catch
        {
        }
      }

      return retVal;
    }


    /// <summary>
    /// ハードウェア情報を時刻ごとに返します。
    /// </summary>
    /// <param name="beginDateTime"></param>
    /// <param name="endDateTime"></param>
    /// <returns></returns>
    public override Dictionary<DateTime, List<Hardware>> GetHardwareTimelines(
      DateTime? beginDateTime = null, DateTime? endDateTime = null)
    {
      // Groups hardware sensor rows by sample time. The LEFT OUTER JOIN with VmHardwareMaster adds
      // GroupString and Sensor for each HardwareID, and it keeps the row even when the master has
      // no match.
      Dictionary<DateTime, List<Hardware>> retVal = new Dictionary<DateTime, List<Hardware>>();

      UInt64 begin = 0;  // 取得範囲 FROM 指定日時
      UInt64 end = UInt64.MaxValue;  // 取得範囲 TO 指定日時

      if (beginDateTime != null)
      {
        begin = Utils.ToTime_t((DateTime)beginDateTime);
      }
      if (endDateTime != null)
      {
        end = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("DateTime, ");
      builder.Append("GroupString, ");
      builder.Append("Sensor, ");
      builder.Append("Status, ");
      builder.Append("CurrentReading ");
      builder.Append("FROM ");
      builder.Append("VmHardware t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmHardwareMaster t2 ");
      builder.Append("ON (t1.HardwareID = t2.HardwareID) ");
      builder.Append("WHERE ");
      builder.Append("DateTime BETWEEN ");
      // begin+"" turns the UInt64 into decimal text; with no bounds the clause reads BETWEEN 0 AND
      // 18446744073709551615.
      builder.Append(begin+"");
      builder.Append(" AND ");
      builder.Append(end+"");
      builder.Append(" ");
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          // Column order matches the constructor order: time, group, sensor, status, reading.
          Hardware data = new Hardware(row[0], row[1], row[2], row[3], row[4]);

          if (retVal.ContainsKey(data.Time) == false)
          {
            retVal.Add(data.Time, new List<Hardware>());
          }

          // List.Contains relies on Hardware's equality, so rows that are equal under it appear
          // once per time.
          if (retVal[data.Time].Contains(data) == false)
          {
            retVal[data.Time].Add(data);
          }
        }
        catch
        {
        }
      }

      return retVal;
    }


    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれて仮想ディスク格納ストレージを返します。
    /// </summary>
    /// <param name="endDateTime"></param>
    /// <returns></returns>
    public override List<Storage> GetHostStorageLastTime(DateTime? endDateTime = null)
    {
      // Returns the rows of the newest VmDatastore snapshot at or before endDateTime whose Target
      // column is the empty string.
      List<Storage> retVal = new List<Storage>();

      UInt64 time = 0;  // 取得基準日時

      if (endDateTime != null)
      {
        time = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("t2.DateTime, ");
      builder.Append("Target, ");
      builder.Append("Name, ");
      builder.Append("Type, ");
      builder.Append("Capacity, ");
      builder.Append("FreeSpace ");
      builder.Append("FROM ");
      builder.Append("( ");
      builder.Append("SELECT ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmDatastore ");
      if (endDateTime != null)
      {
        builder.Append("WHERE ");
        builder.Append("DateTime <= ");
        builder.Append(Utils.ToTime_t((DateTime)endDateTime));
        builder.Append(" ");
      }
      builder.Append(") t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmDatastore t2 ");
      builder.Append("ON (t1.DateTime = t2.DateTime) ");
      builder.Append("WHERE ");
      builder.Append("Target = '' ");
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          // Storage takes its arguments in a different order from the SELECT list: Target (1),
          // DateTime (0), Name (2), FreeSpace (5), Capacity (4), Type (3).
          Storage data = new Storage(row[1], row[0], row[2], row[5], row[4], row[3]);
          // Entries equal under Storage's own equality are added only once.
          if (retVal.Contains(data) == false)
          {
            retVal.Add(data);
          }
        }
        catch
        {
        }
      }

      return retVal;
    }


    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれて仮想ディスク格納ストレージを返します。
    /// </summary>
    /// <param name="beginDateTime"></param>
    /// <param name="endDateTime"></param>
    /// <returns></returns>
    public override List<Storage> GetHostStorageTimelines(DateTime? beginDateTime = null, DateTime? endDateTime = null)
    {
      // Returns every empty-Target datastore row in the inclusive range, one Storage per snapshot
      // row, sorted by time.
      List<Storage> retVal = new List<Storage>();

      UInt64 begin = 0;  // 取得範囲 FROM 指定日時
      UInt64 end = UInt64.MaxValue;  // 取得範囲 TO 指定日時

      if (beginDateTime != null)
      {
        begin = Utils.ToTime_t((DateTime)beginDateTime);
      }
      if (endDateTime != null)
      {
        end = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("DateTime, ");
      builder.Append("Target, ");
      builder.Append("Name, ");
      builder.Append("Type, ");
      builder.Append("Capacity, ");
      builder.Append("FreeSpace ");
      builder.Append("FROM ");
      builder.Append("VmDatastore ");
      builder.Append("WHERE ");
      builder.Append("Target = '' ");
      builder.Append("AND ");
      builder.Append("DateTime BETWEEN ");
      builder.Append(begin);
      builder.Append(" AND ");
      builder.Append(end);
      builder.Append(" ");
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          // Same column-to-argument mapping as GetHostStorageLastTime, but without de-duplication.
          Storage userData = new Storage(row[1], row[0], row[2], row[5], row[4], row[3]);
          retVal.Add(userData);
        }
        catch
        {
        }
      }
      // List.Sort is not stable, so rows with equal Time may come out in any order among
      // themselves.
      retVal.Sort(delegate(Storage obj1, Storage obj2)
      {
        return obj1.Time.CompareTo(obj2.Time);
      });

      return retVal;
    }


    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれて仮想ディスクのみ返します。
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <param name="endDateTime"></param>
    /// <returns></returns>
    public override List<Storage> GetGuestStorageLastTime(List<string> targetNameList = null, DateTime? endDateTime = null)
    {
      // Picks the snapshot the same way as GetHostStorageLastTime but drops the empty-Target
      // condition. With no target list, rows of every Target are returned, the empty one included.
      List<Storage> retVal = new List<Storage>();

      UInt64 time = 0;  // 取得基準日時
      if (endDateTime != null)
      {
        time = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("t2.DateTime, ");
      builder.Append("Target, ");
      builder.Append("Name, ");
      builder.Append("Type, ");
      builder.Append("Capacity, ");
      builder.Append("FreeSpace ");
      builder.Append("FROM ");
      builder.Append("( ");
      builder.Append("SELECT ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmDatastore ");
      if (endDateTime != null)
      {
        builder.Append("WHERE ");
        builder.Append("DateTime <= ");
        builder.Append(Utils.ToTime_t((DateTime)endDateTime));
        builder.Append(" ");
      }
      builder.Append(") t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmDatastore t2 ");
      builder.Append("ON (t1.DateTime = t2.DateTime) ");
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("WHERE ");
        builder.Append(ToExpression("Target", targetNameList));
        builder.Append(" ");
      }
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          Storage data = new Storage(row[1], row[0], row[2], row[5], row[4], row[3]);
          if (retVal.Contains(data) == false)
          {
            retVal.Add(data);
          }
        }
        catch
        {
        }
      }

      return retVal;
    }


    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれて仮想ディスクのみ返します。
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <param name="beginDateTime"></param>
    /// <param name="endDateTime"></param>
    /// <returns></returns>
    public override List<Storage> GetGuestStorageTimelines(List<string> targetNameList,
      DateTime? beginDateTime = null, DateTime? endDateTime = null)
    {
      // Time-range form of GetGuestStorageLastTime: every matching row of every snapshot in the
      // range is kept, then the list is sorted by time.
      List<Storage> retVal = new List<Storage>();

      UInt64 begin = 0;  // 取得範囲 FROM 指定日時
      UInt64 end = UInt64.MaxValue;  // 取得範囲 TO 指定日時

      if (beginDateTime != null)
      {
        begin = Utils.ToTime_t((DateTime)beginDateTime);
      }
      if (endDateTime != null)
      {
        end = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("DateTime, ");
      builder.Append("Target, ");
      builder.Append("Name, ");
      builder.Append("Type, ");
      builder.Append("Capacity, ");
      builder.Append("FreeSpace ");
      builder.Append("FROM ");
      builder.Append("VmDatastore ");
      builder.Append("WHERE ");
      builder.Append("DateTime BETWEEN ");
      builder.Append(begin);
      builder.Append(" AND ");
      builder.Append(end);
      builder.Append(" ");
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("Target", targetNameList));
        builder.Append(" ");
      }
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          Storage userData = new Storage(row[1], row[0], row[2], row[5], row[4], row[3]);
          retVal.Add(userData);
        }
        catch
        {
        }
      }
      retVal.Sort(delegate(Storage obj1, Storage obj2)
      {
        return obj1.Time.CompareTo(obj2.Time);
      });

      return retVal;
    }



    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれる
    /// </summary>
    /// <returns></returns>
    public override List<CounterData> GetPerformanceCounterInfo()
    {
      // Reads the counter catalogue from VmPerfMaster in CounterID order. Each entry gets an empty
      // target and a null instance, because these columns are not selected.
      List<CounterData> retVal = new List<CounterData>();

      List<List<string>> csvTable = ExecuteSql(
        "SELECT CounterID, CounterName, GroupString, UnitsString, Summary " +
        "FROM VmPerfMaster ORDER BY CounterID ");
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          CounterData data = new CounterData("", row[0], row[1], row[2], row[3], row[4], null);
          retVal.Add(data);
        }
        catch
        {
        }
      }

      return retVal;
    }


    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれる
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <returns></returns>
    public override Dictionary<CounterData, CounterValue> GetPerformanceLastTime(
      List<string> targetNameList = null, List<UInt64> counterIdList = null, List<string> instanceIdList = null,
      DateTime? endDateTime = null)
    {
      // Uses a single newest DateTime across all of VmPerfDetail, bounded by endDateTime, so only
      // counters sampled at exactly that moment appear. GetPerformanceLastTimeEachVm finds the
      // latest time per target and counter instead.
      Dictionary<CounterData, CounterValue> retVal = new Dictionary<CounterData, CounterValue>();

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("t2.CounterID, ");
      builder.Append("CounterName, ");
      builder.Append("GroupString, ");
      builder.Append("UnitsString, ");
      builder.Append("Summary, ");
      builder.Append("t2.Target, ");
      builder.Append("t2.DateTime, ");
      builder.Append("Instance, ");
      builder.Append("Value ");
      builder.Append("FROM ");
      builder.Append("( ");
      builder.Append("SELECT ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmPerfDetail ");
      if (endDateTime != null)
      {
        builder.Append("WHERE ");
        builder.Append("DateTime <= ");
        builder.Append(Utils.ToTime_t((DateTime)endDateTime));
        builder.Append(" ");
      }
      builder.Append(") t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmPerfDetail t2 ");
      builder.Append("ON (t1.DateTime = t2.DateTime) ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmPerfMaster t3 ");
      builder.Append("ON (t2.CounterID = t3.CounterID) ");
      builder.Append("WHERE ");
      // WHERE 1 is always true, so each optional filter below can start with AND whether or not
      // another filter came before it.
      builder.Append("1 ");
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("t2.Target", targetNameList));
        builder.Append(" ");
      }
      if (counterIdList != null && counterIdList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("t2.CounterID", counterIdList));
        builder.Append(" ");
      }
      if (instanceIdList != null && instanceIdList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("t2.Instance", instanceIdList));
        builder.Append(" ");
      }
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          // Row columns are 0 CounterID, 1 name, 2 group, 3 units, 4 summary, 5 target, 6 time, 7
          // instance, 8 value. The key takes the target, master fields and instance; the value
          // takes the time and value.
          CounterData data = new CounterData(row[5], row[0], row[1], row[2], row[3], row[4], row[7]);
          CounterValue value = new CounterValue(row[6], row[8]);

          // Dictionary.Add throws for a key already present, and the catch drops that row, so a
          // repeated counter key keeps its first value.
          retVal.Add(data, value);
        }
        catch
        {
        }
      }

      return retVal;
    }

    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれる
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <returns></returns>
    public override Dictionary<CounterData, CounterValue> GetPerformanceLastTimeEachVm(
      List<string> targetNameList = null, List<UInt64> counterIdList = null, List<string> instanceIdList = null,
      DateTime? endDateTime = null)
    {
      // Unlike GetPerformanceLastTime, the subquery takes MAX(DateTime) per Target and CounterID.
      // Example: if VM A's counter 1 was last sampled at 100 and VM B's at 90, both come back; a
      // single global maximum would keep only time 100.
      Dictionary<CounterData, CounterValue> retVal = new Dictionary<CounterData, CounterValue>();

      StringBuilder builder = new StringBuilder();
      builder.Append("SELECT ");
      builder.Append("t2.CounterID, ");
      builder.Append("CounterName, ");
      builder.Append("GroupString, ");
      builder.Append("UnitsString, ");
      builder.Append("Summary, ");
      builder.Append("t2.Target, ");
      builder.Append("t2.DateTime, ");
      builder.Append("Instance, ");
      builder.Append("Value ");
      builder.Append("FROM ");
      builder.Append("( ");
      builder.Append("SELECT ");
      builder.Append("Target, ");
      builder.Append("CounterID, ");
      builder.Append("MAX(DateTime) AS DateTime ");
      builder.Append("FROM ");
      builder.Append("VmPerfDetail ");
      builder.Append("WHERE ");
      builder.Append("1 ");
      if (endDateTime != null)
      {
        builder.Append("AND ");
        builder.Append("DateTime <= ");
        builder.Append(Utils.ToTime_t((DateTime)endDateTime));
        builder.Append(" ");
      }
      // The target and counter filters are applied inside the subquery, so only the wanted groups
      // get a maximum, and again outside on t2.
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("Target", targetNameList));
        builder.Append(" ");
      }
      if (counterIdList != null && counterIdList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("CounterID", counterIdList));
        builder.Append(" ");
      }
      builder.Append("GROUP BY ");
      builder.Append("Target ");
      builder.Append(",CounterID ");
      builder.Append(") t1 ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmPerfDetail t2 ");
      builder.Append("ON (t1.Target = t2.Target AND t1.CounterID = t2.CounterID AND t1.DateTime = t2.DateTime) ");
      builder.Append("LEFT OUTER JOIN ");
      builder.Append("VmPerfMaster t3 ");
      builder.Append("ON (t2.CounterID = t3.CounterID) ");
      builder.Append("WHERE ");
      builder.Append("1 ");
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("t2.Target", targetNameList));
        builder.Append(" ");
      }
      if (counterIdList != null && counterIdList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("t2.CounterID", counterIdList));
        builder.Append(" ");
      }
      // The instance filter is applied only outside, since the subquery does not group by
      // Instance. The newest time per target and counter is found over all instances, then
      // narrowed.
      if (instanceIdList != null && instanceIdList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("t2.Instance", instanceIdList));
        builder.Append(" ");
      }
      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          // Same column mapping and first-wins duplicate handling as GetPerformanceLastTime.
          CounterData data = new CounterData(row[5], row[0], row[1], row[2], row[3], row[4], row[7]);
          CounterValue value = new CounterValue(row[6], row[8]);

          retVal.Add(data, value);
        }
        catch
        {
        }
      }

      return retVal;
    }


    /// <summary>
    /// 仮想マシン(仮想ディスク付き)から呼ばれる
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <param name="counterIdList"></param>
    /// <param name="instanceIdList"></param>
    /// <param name="beginDateTime"></param>
    /// <param name="endDateTime"></param>
    /// <returns></returns>
    public override Dictionary<CounterData, List<CounterValue>> GetPerformanceDetailsTimelines(
      List<string> targetNameList = null, List<UInt64> counterIdList = null, List<string> instanceIdList = null,
      DateTime? beginDateTime = null, DateTime? endDateTime = null)
    {
      // Returns every raw sample in the inclusive range, grouped by CounterData (target, counter,
      // master fields, instance), with each value list sorted by time.
      Dictionary<CounterData, List<CounterValue>> retVal = new Dictionary<CounterData, List<CounterValue>>();

      UInt64 begin = 0;  // 取得範囲 FROM 指定日時
      UInt64 end = UInt64.MaxValue;  // 取得範囲 TO 指定日時

      if (beginDateTime != null)
      {
        begin = Utils.ToTime_t((DateTime)beginDateTime);
      }
      if (endDateTime != null)
      {
        end = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder(string.Format(
        "SELECT VmPerfMaster.CounterID, CounterName, " +
        "GroupString, UnitsString, Summary, Target, DateTime, Instance, Value " +
        "FROM VmPerfDetail LEFT OUTER JOIN VmPerfMaster ON (VmPerfDetail.CounterID = VmPerfMaster.CounterID) " +
        "WHERE DateTime BETWEEN {0} AND {1} ", begin, end));
      if (targetNameList != null && targetNameList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("Target", targetNameList));
        builder.Append(" ");
      }
      if (counterIdList != null && counterIdList.Count > 0)
      {
        builder.Append("AND ");
        // The filter names VmPerfMaster.CounterID explicitly because both joined tables have a
        // CounterID column.
        builder.Append(ToExpression("VmPerfMaster.CounterID", counterIdList));
        builder.Append(" ");
      }
      if (instanceIdList != null && instanceIdList.Count > 0)
      {
        builder.Append("AND ");
        builder.Append(ToExpression("Instance", instanceIdList));
        builder.Append(" ");
      }

      List<List<string>> csvTable = ExecuteSql(builder.ToString());
      if (csvTable == null)
      {
        return null;
      }

      foreach (List<string> row in csvTable)
      {
        try
        {
          CounterData data = new CounterData(row[5], row[0], row[1], row[2], row[3], row[4], row[7]);
          CounterValue value = new CounterValue(row[6], row[8]);

          // CounterData is a dictionary key with the default comparer, so grouping depends on its
          // Equals and GetHashCode.
          if (retVal.ContainsKey(data) == false)
          {
            retVal.Add(data, new List<CounterValue>());
          }
          retVal[data].Add(value);
        }
        catch
        {
        }
      }
      foreach (var entry in retVal)
      {
        // ダウンロードした csv がソートされてない。
        entry.Value.Sort(delegate(CounterValue data1, CounterValue data2) { return data1.Time.CompareTo(data2.Time); });
      }

      return retVal;
    }


    /// <summary>
    /// パフォーマンスの値取得1 サンプリングこみ。
    /// </summary>
    /// <param name="targetNameList"></param>
    /// <param name="counterIdList"></param>
    /// <param name="instanceIdList"></param>
    /// <param name="beginDateTime"></param>
    /// <param name="endDateTime"></param>
    /// <param name="samplingInterval"></param>
    /// <returns></returns>
    public override Dictionary<CounterKey, List<CounterValue>> GetPerformanceTimelines(List<string> targetNameList = null, List<UInt64> counterIdList = null,
      List<string> instanceIdList = null, DateTime? beginDateTime = null, DateTime? endDateTime = null, int samplingInterval = -1)
    {
      // Result maps CounterKey (target, counter ID, instance) to its time-sorted values;
      // samplingInterval decides which of three query shapes is built.
      Dictionary<CounterKey, List<CounterValue>> retVal = new Dictionary<CounterKey, List<CounterValue>>();

      UInt64 begin = 0;        // 取得範囲 FROM 指定日時
      UInt64 end = UInt64.MaxValue;  // 取得範囲 TO 指定日時

      if (beginDateTime != null)
      {
        begin = Utils.ToTime_t((DateTime)beginDateTime);
      }
      if (endDateTime != null)
      {
        end = Utils.ToTime_t((DateTime)endDateTime);
      }

      StringBuilder builder = new StringBuilder();

      // An interval of zero or less, including the default -1, selects raw samples with no
      // averaging.
      if (samplingInterval <= 0)
      {
        builder.Append("SELECT ");
        builder.Append("Target, ");
        builder.Append("CounterID, ");
        builder.Append("Instance, ");
        builder.Append("DateTime, ");
        builder.Append("Value ");
        builder.Append("FROM ");
        builder.Append("VmPerfDetail ");
        builder.Append("WHERE ");
        builder.Append("DateTime BETWEEN ");
        // In raw mode the upper bound is end as is, inclusive through BETWEEN.
        builder.Append(begin);
        builder.Append(" AND ");
        builder.Append(end);
        builder.Append(" ");
        if (targetNameList != null && targetNameList.Count > 0)
        {
          builder.Append("AND ");
          builder.Append(ToExpression("Target", targetNameList));
          builder.Append(" ");
        }
        if (counterIdList != null && counterIdList.Count > 0)
        {
          builder.Append("AND ");
          builder.Append(ToExpression("CounterID", counterIdList));
          builder.Append(" ");
        }
        if (instanceIdList != null && instanceIdList.Count > 0)
        {
          builder.Append("AND ");
          builder.Append(ToExpression("Instance", instanceIdList));
          builder.Append(" ");
        }
      }
      else if (counterIdList != null && counterIdList.Count >= 2)
      {
        // カウンタごとに集計して UNION ALL で結合する
        for (int i = 0; i < counterIdList.Count; i++)
        {
          // A positive interval with two or more counter IDs builds one grouped SELECT per counter
          // joined by UNION ALL. The builder is empty only before the first part, so the text
          // never starts with UNION ALL.
          if (builder.Length > 0)
          {
            builder.Append("UNION ALL ");
          }
          builder.Append("SELECT ");
          builder.Append("Target, ");
          builder.Append("CounterID, ");
          builder.Append("Instance, ");
          // Bucket start: DateTime is divided by the interval, truncated to an integer and
          // multiplied back. For interval 300 and DateTime 1000 this gives 1000 / 300 = 3, then
          // 900, and AVG(Value) averages every sample in that bucket.
          builder.Append("CAST( CAST(DateTime / ");
          builder.Append(samplingInterval);
          builder.Append(" AS INTEGER) * ");
          builder.Append(samplingInterval);
          builder.Append(" AS INTEGER ),");
          builder.Append("AVG(Value) ");
          builder.Append("FROM ");
          builder.Append("VmPerfDetail ");
          builder.Append("WHERE ");
          builder.Append("DateTime BETWEEN ");
          builder.Append(begin);
          builder.Append(" AND ");
          // オーバーフローの関係で少し面倒。
          if (end == UInt64.MaxValue)
          {
            // The unbounded maximum is written unchanged.
            builder.Append(end);
          }
          else
          {
            // A finite end is raised by 0.5 through double arithmetic: end 1000 becomes 1001.0 -
            // 0.5 = 1000.5, so the clause reads BETWEEN begin AND 1000.5 and still includes
            // samples at exactly 1000.
            double dtmp = end + 1.0;
            builder.Append(dtmp - 0.5);
          }
          builder.Append(" ");
          builder.Append("AND ");
          builder.Append("CounterID = ");
          // Each part is restricted to its own counter ID, so the list-wide counter filter is not
          // used in this branch.
          builder.Append(counterIdList[i]);
          builder.Append(" ");
          if (targetNameList != null && targetNameList.Count > 0)
          {
            builder.Append("AND ");
            builder.Append(ToExpression("Target", targetNameList));
            builder.Append(" ");
          }
          if (instanceIdList != null && instanceIdList.Count > 0)
          {
            builder.Append("AND ");
            builder.Append(ToExpression("Instance", instanceIdList));
            builder.Append(" ");
          }
          // Grouping by the truncated quotient makes each bucket one output row per target,
          // counter and instance.
          builder.Append("GROUP BY ");
          builder.Append("Target, ");
          builder.Append("CounterID, ");
          builder.Append("Instance, ");
          builder.Append("CAST(DateTime / ");
          builder.Append(samplingInterval);
          builder.Append(" AS INTEGER) ");
        }
      }
      else
      {
        // A positive interval with a null list or fewer than two counter IDs uses one grouped
        // query. The counter filter is added only when the list has an entry.
        builder.Append("SELECT ");
        builder.Append("Target, ");
        builder.Append("CounterID, ");
        builder.Append("Instance, ");
        builder.Append("CAST( CAST(DateTime / ");
        builder.Append(samplingInterval);
        builder.Append(" AS INTEGER) * ");
        builder.Append(samplingInterval);
        builder.Append(" AS INTEGER ),");
        builder.Append("AVG(Value) ");
        builder.Append("FROM ");
        builder.Append("VmPerfDetail ");
        builder.Append("WHERE ");
        builder.Append("DateTime BETWEEN ");
        builder.Append(begin);
        builder.Append(" AND ");
        // オーバーフローの関係で少し面倒。
        if (end == UInt64.MaxValue)
        {
          builder.Append(end);
        }
        else
        {
          double dtmp = end + 1.0;
          builder.Append(dtmp - 0.5);
        }
        builder.Append(" ");
        if (targetNameList != null && targetNameList.Count > 0)
        {
          builder.Append("AND ");
          builder.Append(ToExpression("Target", targetNameList));
          builder.Append(" ");
        }
        if (counterIdList != null && counterIdList.Count > 0)
        {
          builder.Append("AND ");
          builder.Append(ToExpression("CounterID", counterIdList));
          builder.Append(" ");
        }
        if (instanceIdList != null && instanceIdList.Count > 0)
        {
          builder.Append("AND ");
          builder.Append(ToExpression("Instance", instanceIdList));
          builder.Append(" ");
        }
        builder.Append("GROUP BY ");
        builder.Append("Target, ");
        builder.Append("CounterID, ");
        builder.Append("Instance, ");
        builder.Append("CAST(DateTime / ");
        builder.Append(samplingInterval);
        builder.Append(" AS INTEGER) ");
      }

      // All three query shapes return target, counter ID, instance, time and value, which the
      // delegate below reads as positions 0 to 4.
      List<List<string>> csvTable = ExecuteSql(builder.ToString());

      if (csvTable == null)
      {
        return null;
      }

      // Turns one row into a CounterKey and a CounterValue, where the time is the bucket start in
      // averaged mode, and appends it. Rows that fail to convert are skipped.
      Action<List<string>> toCounterDataFromRow = delegate(List<string> row)
      {
        try
        {
          CounterKey data = new CounterKey(row[0], row[1], row[2]);
          CounterValue value = new CounterValue(row[3], row[4]);

          // The lock on retVal serialises updates; the delegate is called only from the sequential
          // loop below.
          lock (retVal)
          {
            if (retVal.ContainsKey(data) == false)
            {
              retVal.Add(data, new List<CounterValue>());
            }
            retVal[data].Add(value);
          }
        }
        catch
        {
        }
      };


      foreach (List<string> row in csvTable)
      {
        toCounterDataFromRow(row);
      }

      // Each series is sorted by time after grouping, since none of the query shapes has an ORDER
      // BY.
      foreach (var entry in retVal)
      {
        // ダウンロードした csv がソートされてない。
        entry.Value.Sort(delegate(CounterValue data1, CounterValue data2) { return data1.Time.CompareTo(data2.Time); });
      }

      return retVal;
    }

    #endregion


    #region プライベート メソッド

    /// <summary>
    /// SQL を実執行する
    /// 仮想マシン(仮想ディスク付き)から呼ばれます。
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    private List<List<string>> ExecuteSql(string sql)
    {
      // _lock comes from the base class. Holding it stops concurrent callers from using _Buffer,
      // _ErrorBuffer and LastErrorMessage at the same time.
      lock (_lock)
      {
        List<List<string>> retVal;

        // size is passed by ref, so the native call may change it; each call starts from a fresh
        // copy of _BufferSize.
        UInt32 size = _BufferSize;

        int retConnect;
        // Retries while the native call returns ERROR_NOT_ENOUGH_MEMORY, freeing the buffer each
        // time and allocating twice the value size holds after the failed call. For example,
        // 134,217,728 becomes 268,435,456 bytes. Any other code ends the loop.
        while ((retConnect = EnumVmLogRecord(_ComputerName, _HelperPort, _LoginUserMode, _CryptedPassword, _InstanceId, sql,
          ref size, _Buffer, _ErrorBuffer, _ErrorBufferSize)) == ERROR_NOT_ENOUGH_MEMORY)
        {
          // サイズが足りなくて結果を受け取れなかった時
          // バッファを倍増して再取得する。
          Marshal.FreeHGlobal(_Buffer);
          size *= 2;
          _Buffer = Marshal.AllocHGlobal((Int32)size);
        }
        // Any code other than ERROR_SUCCESS is a failure. The error text becomes LastErrorMessage
        // and null is returned, which every public method passes on as null.
        if (retConnect != ERROR_SUCCESS)
        {
          LastErrorMessage = Marshal.PtrToStringUni(_ErrorBuffer);
          retVal = null;
        }
        else
        {
          // Cleared on success so an earlier error message does not linger.
          LastErrorMessage = "";

          CsvParser parser = new CsvParser(',');
          // A size of zero after the call skips parsing, and the parser's TableData is returned as
          // constructed.
          if (size > 0)
          {
            // The buffer is read as a null-terminated UTF-16 string.
            string rawStr = Marshal.PtrToStringUni(_Buffer);
            retConnect = parser.Parse(rawStr);
            // A nonzero result from CsvParser.Parse means the text could not be parsed; the method
            // then returns null with a fixed message in LastErrorMessage.
            if (retConnect != 0)
            {
              LastErrorMessage = "CSVフォーマットを解析できません。";
              return null;
            }
          }
          // Rows are lists of column strings in SELECT order, which is how the callers index them
          // by position.
          retVal = parser.TableData;
        }
        return retVal;
      }
    }

    #endregion
  }
}
