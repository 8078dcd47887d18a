/*
 * Reads archived monitoring data from a SQL Server database and turns it into report objects:
 * instance lists, machine, network adapter and disk details, watch items and their logged values,
 * event logs, software and device lists, and agent history messages. Each method builds one SQL
 * text with string.Format or concatenation, runs it through the inherited dbAccessor.ExecuteQuery,
 * reads the SqlDataReader row by row and copies columns into result objects. Much of the data sits
 * in bom_archive_sysinfo as one row per property value, joined to bom_archive_sysinfo_id for its
 * namespace, class and property name. The queries pivot those rows back into one row per object
 * with a "(SELECT value WHERE ...)" column per property followed by MAX and GROUP BY. The methods
 * share no state beyond the inherited accessor, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace ReportCreater
{
	/// <summary>
	/// Data access layer over the archive schema; it adds no fields and relies on ArchiveDbBase for
	/// the connection (dbAccessor) and for ToEscapeString, which is applied to every
	/// caller-supplied string placed inside quotes in the SQL text.
	/// </summary>
	class ArchiveDb : ArchiveDbBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="serverName">サーバ名</param>
		/// <param name="dbName">データベース名</param>
		/// <param name="userId">ユーザID</param>
		/// <param name="password">パスワード</param>
		/// <param name="connectTimeout">コネクション・タイムアウト</param>
		/// <param name="commandTimeout">コマンド・タイムアウト</param>
		public ArchiveDb(string serverName, string dbName, string userId, string password, int connectTimeout, int commandTimeout):
			base(serverName, dbName, userId, password, connectTimeout, commandTimeout) { }

		/// <summary>
		/// 指定したインスタンス名のインスタンスのIDのマップを作成します。
		/// </summary>
		/// <param name="instanceName">インスタンス名</param>
		/// <returns>インスタンスのIDのマップ</returns>
		public Dictionary<string, string> GetInstanceIdMap(params string[] instanceName)
		{
			// The map is keyed by instance_setup_id and holds instance_name as the value, the
			// reverse of the lookup direction the parameter suggests.
			Dictionary<string, string> instanceIdMap = new Dictionary<string, string>();
			// A null or empty argument returns an empty map without querying, because "IN ()"
			// would not be valid SQL.
			if (instanceName == null || instanceName.Length == 0)
			{
				return instanceIdMap;
			}
			// Builds the IN list as quoted, escaped names separated by commas; for the names A and
			// B the list reads 'A','B'.
			StringBuilder inStatement = new StringBuilder();
			for (int instanceNameCount = 0; instanceNameCount < instanceName.Length; instanceNameCount++)
			{
				inStatement.Append('\'');
				inStatement.Append(this.ToEscapeString(instanceName[instanceNameCount]));
				inStatement.Append('\'');
				// A comma goes only between items, so the last name gets no trailing comma.
				if (instanceNameCount + 1 < instanceName.Length)
				{
					inStatement.Append(',');
				}
			}
			// select Sqlstatement
			string instanceSqlCommand = string.Format(
@"SELECT
	instance_setup_id
	,instance_name
FROM
	bom_instance
WHERE
	instance_name IN ({0})", inStatement.ToString());

			// The using block disposes the reader even when reading or adding to the map throws.
			using (SqlDataReader resultReader = this.dbAccessor.ExecuteQuery(instanceSqlCommand))
			{
				while (resultReader.Read())
				{
					string instanceId = resultReader["instance_setup_id"].ToString();
					string instanceName1 = resultReader["instance_name"].ToString();
					// Dictionary.Add throws if the same instance_setup_id comes back twice, so
					// this relies on the id being unique in bom_archive_instance rows returned.
					instanceIdMap.Add(instanceId, instanceName1);
				}
			}

			return instanceIdMap;
		}

		/// <summary>
		/// 指定したインスタンスIDのマシン情報を取得します。
		/// </summary>
		/// <param name="instanceId">インスタンスID</param>
		/// <returns>マシン情報</returns>
		public MachineInfo GetMachineInfo(string instanceId)
		{
			// select Sqlstatement
			string machineInfoSqlCommand = string.Format(
@"SELECT
	bom_instance.instance_name
	,bom_instance.instance_setup_id
	,bom_instance.instance_num
	,bom_instance.product_code
	,bom_instance.service_release_code
	,sysinfo.CSName AS machine_name
	,sysinfo.Caption AS os_name
	,sysinfo.CSDVersion AS sp_name
	,sysinfo.TotalVisibleMemorySize AS VisibleMemorySize
	,sysinfo.TotalVirtualMemorySize AS VirtualMemorySize
	,sysinfo.CpuName AS CpuName
FROM
	bom_machine
	LEFT OUTER JOIN
	bom_instance
	ON (bom_machine.machine_id = bom_instance.machine_id)
	LEFT OUTER JOIN
	(
		SELECT
			instance_setup_id
			,MAX(CSName) AS CSName
			,MAX(Caption) AS Caption
			,MAX(CSDVersion) AS CSDVersion
			,MAX(TotalVisibleMemorySize) AS TotalVisibleMemorySize
			,MAX(TotalVirtualMemorySize) AS TotalVirtualMemorySize
			,MAX(CpuName) AS CpuName
		FROM
			(
				SELECT
					instance_setup_id
					,(SELECT value where class_name = 'Win32_OperatingSystem' AND property_name = 'CSName') AS CSName
					,(SELECT value where class_name = 'Win32_OperatingSystem' AND property_name = 'Caption') AS Caption
					,(SELECT value where class_name = 'Win32_OperatingSystem' AND property_name = 'CSDVersion') AS CSDVersion
					,(SELECT value where class_name = 'Win32_OperatingSystem' AND property_name = 'TotalVisibleMemorySize') AS TotalVisibleMemorySize
					,(SELECT value where class_name = 'Win32_OperatingSystem' AND property_name = 'TotalVirtualMemorySize') AS TotalVirtualMemorySize
					,(SELECT value where class_name = 'Win32_Processor' AND property_name = 'Name') AS CpuName
				FROM
					(
						SELECT
							archive_sysinfo.instance_setup_id
							,archive_sysinfo_id.class_name
							,archive_sysinfo_id.property_name
							,archive_sysinfo.value
						FROM
							bom_archive_sysinfo archive_sysinfo
							LEFT OUTER JOIN
							bom_archive_sysinfo_id archive_sysinfo_id
							ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
						WHERE
							archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id)
						AND archive_sysinfo_id.name_space = 'root\cimv2'
						AND archive_sysinfo.set_num = (SELECT MIN(set_num) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id AND archive_sysinfo_id.name_space = name_space AND archive_sysinfo_id.class_name = class_name)
					) AS sysinfo_table
				) AS sysinfo_sum
		GROUP BY
			instance_setup_id
	) AS sysinfo
	ON(bom_instance.instance_setup_id = sysinfo.instance_setup_id)
WHERE
	bom_instance.instance_setup_id = '{0}'", this.ToEscapeString(instanceId));
			// The query starts from bom_machine, joins the instance, and joins a per-instance
			// summary of Win32_OperatingSystem and Win32_Processor properties taken from the
			// latest archive_time and, per class, the lowest set_num, so one object of each class
			// is used. Each "(SELECT value WHERE ...)" yields the value only on the row for its
			// property and NULL elsewhere, and MAX per instance collapses them into one row. The
			// id is quoted as a string literal; null is returned when no row matches.
			MachineInfo ret=null;

			SqlDataReader resultReader = this.dbAccessor.ExecuteQuery(machineInfoSqlCommand);
			// Only the first row is read; later rows, if any, are ignored.
			if (resultReader.Read())
			{
				ret = new MachineInfo();
				ret.InstanceName = resultReader["instance_name"].ToString().Trim();
				// A missing or non-numeric id leaves InstanceId at 0, since TryParse writes 0 on
				// failure.
				int.TryParse(resultReader["instance_setup_id"].ToString(), out ret.InstanceId);
				// SupportReport is true only when instance_num trims to exactly "1"; NULL (read as
				// an empty string) or any other value gives false.
				ret.SupportReport = resultReader["instance_num"].ToString().Trim() == "1" ? true : false;

				ret.ProductCode = resultReader["product_code"].ToString().Trim();
				ret.ReleaseCode = resultReader["service_release_code"].ToString().Trim();

				ret.MachineName = resultReader["machine_name"].ToString().Trim();
				ret.OsName = resultReader["os_name"].ToString().Trim();
				ret.SpName = resultReader["sp_name"].ToString().Trim();
				// Columns that are NULL through the outer joins read as empty strings, so TryParse
				// fails and the memory sizes stay 0 instead of throwing.
				long.TryParse(resultReader["VisibleMemorySize"].ToString().Trim(), out ret.VisibleMemorySize);
				long.TryParse(resultReader["VirtualMemorySize"].ToString().Trim(), out ret.VirtualMemorySize);
				ret.CpuName = resultReader["CpuName"].ToString().Trim();

			}
			resultReader.Close();

			return ret;
		}

		/// <summary>
		/// 指定したインスタンスIDのネットワークアダプター情報を取得します。
		/// </summary>
		/// <param name="instanceId">インスタンスID</param>
		/// <returns>ネットワークアダプター情報</returns>
		public List<NicInfo> GetNicInfoList(int instanceId)
		{
			// One NicInfo per adapter configuration row; the variable is reused each pass and
			// captured by the Find delegates below, which run immediately, so they always see the
			// current adapter.
			NicInfo nicInfo;
			List<NicInfo> nicInfoList = new List<NicInfo>();
			// select Sqlstatement
			string networkAdapterConfigurationCommand = string.Format(
@"SELECT
	NetworkAdapterConfiguration.instance_setup_id
	,NetworkAdapterConfiguration.Description
	,NetworkAdapterConfiguration.IPAddress
	,NetworkAdapterConfiguration.IPSubnet
	,NetworkAdapter.Speed AS SpeedNetworkAdapter
	,LinkSpeed.Speed AS SpeedLinkSpeed
	,NetworkAdapter.ConfigManagerErrorCode AS ConfigManagerErrorCode
FROM
	(
		SELECT
			instance_setup_id
			,MAX(DeviceID) AS DeviceID
			,MAX(Description) AS Description
			,MAX(IPAddress) AS IPAddress
			,MAX(IPSubnet) AS IPSubnet
		FROM
			(
				SELECT
					instance_setup_id
					,set_num
					,(SELECT value where property_name = 'Index') AS DeviceID
					,(SELECT value where property_name = 'Description') AS Description
					,(SELECT value where property_name = 'IPAddress') AS IPAddress
					,(SELECT value where property_name = 'IPSubnet') AS IPSubnet
				FROM
					(
						SELECT
							archive_sysinfo.instance_setup_id
							,archive_sysinfo.set_num
							,archive_sysinfo_id.property_name
							,archive_sysinfo.value
						FROM
							bom_archive_sysinfo archive_sysinfo
							LEFT OUTER JOIN
							bom_archive_sysinfo_id archive_sysinfo_id
							ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
						WHERE
							archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id)
						AND archive_sysinfo_id.name_space = 'root\cimv2'
						AND archive_sysinfo_id.class_name = 'Win32_NetworkAdapterConfiguration'
					) AS sysinfo_table
				) AS sysinfo_sum
		GROUP BY
			instance_setup_id, set_num
	) AS NetworkAdapterConfiguration
	LEFT OUTER JOIN
	(
		SELECT
			instance_setup_id
			,MAX(DeviceID) AS DeviceID
			,MAX(Speed) AS Speed
			,MAX(ConfigManagerErrorCode) AS ConfigManagerErrorCode
		FROM
			(
				SELECT
					instance_setup_id
					,set_num
					,(SELECT value where property_name = 'DeviceID') AS DeviceID
					,(SELECT value where property_name = 'Speed') AS Speed
					,(SELECT value where property_name = 'ConfigManagerErrorCode') AS ConfigManagerErrorCode
				FROM
					(
						SELECT
							archive_sysinfo.instance_setup_id
							,archive_sysinfo.set_num
							,archive_sysinfo_id.property_name
							,archive_sysinfo.value
						FROM
							bom_archive_sysinfo archive_sysinfo
							LEFT OUTER JOIN
							bom_archive_sysinfo_id archive_sysinfo_id
							ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
						WHERE
							archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id)
						AND archive_sysinfo_id.name_space = 'root\cimv2'
						AND archive_sysinfo_id.class_name = 'Win32_NetworkAdapter'
					) AS sysinfo_table
				) AS sysinfo_sum
		GROUP BY
			instance_setup_id, set_num
	) AS NetworkAdapter
	ON (NetworkAdapter.instance_setup_id = NetworkAdapterConfiguration.instance_setup_id AND NetworkAdapter.DeviceID = NetworkAdapterConfiguration.DeviceID)
	LEFT OUTER JOIN
	(
		SELECT
			instance_setup_id
			,MAX(Description) AS Description
			,MAX(Speed) + '00' AS Speed
		FROM
			(
				SELECT
					instance_setup_id
					,set_num
					,(SELECT value where property_name = 'InstanceName') AS Description
					,(SELECT value where property_name = 'NdisLinkSpeed') AS Speed
				FROM
					(
						SELECT
							archive_sysinfo.instance_setup_id
							,archive_sysinfo.set_num
							,archive_sysinfo_id.property_name
							,archive_sysinfo.value
						FROM
							bom_archive_sysinfo archive_sysinfo
							LEFT OUTER JOIN
							bom_archive_sysinfo_id archive_sysinfo_id
							ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
						WHERE
							archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id)
						AND archive_sysinfo_id.name_space = 'root\WMI'
						AND archive_sysinfo_id.class_name = 'MSNdis_LinkSpeed'
					) AS sysinfo_table
				) AS sysinfo_sum
		GROUP BY
			instance_setup_id, set_num
	) AS LinkSpeed
	ON (LinkSpeed.instance_setup_id = NetworkAdapterConfiguration.instance_setup_id AND LinkSpeed.Description = NetworkAdapterConfiguration.Description)
WHERE
	NetworkAdapterConfiguration.instance_setup_id = {0}", instanceId);

			// Each result row is one Win32_NetworkAdapterConfiguration object (grouped by set_num)
			// from the latest archive, joined to the Win32_NetworkAdapter object with the same
			// index/DeviceID and to the MSNdis_LinkSpeed object whose InstanceName equals the
			// description. Either join can miss, leaving its columns empty.
			SqlDataReader networkAdapterReader = this.dbAccessor.ExecuteQuery(networkAdapterConfigurationCommand);
			while (networkAdapterReader.Read())
			{
				nicInfo = new NicInfo();
				int.TryParse(networkAdapterReader["instance_setup_id"].ToString(), out nicInfo.InstanceId);
				// Characters #, / and parentheses in the description are rewritten, so "Adapter
				// (A) #2" becomes "Adapter [A] _2" before trimming; this normalized text is also
				// what the duplicate check compares.
				nicInfo.NicName = networkAdapterReader["Description"].ToString().Replace('#', '_').Replace('/', '_').Replace('(', '[').Replace(')', ']').Trim();
				nicInfo.IPAddress = networkAdapterReader["IPAddress"].ToString().Trim();
				nicInfo.IPSubnet = networkAdapterReader["IPSubnet"].ToString().Trim();
				long.TryParse(networkAdapterReader["SpeedNetworkAdapter"].ToString(), out nicInfo.Speed);
				// The Win32_NetworkAdapter speed is kept only when it lies in
				// 1..NicInfo.NIC_SPEED_MAX; zero, negative, unparsable (0) or too large values
				// fall back to the link speed column.
				if (nicInfo.Speed <= 0 || nicInfo.Speed > NicInfo.NIC_SPEED_MAX)
				{
					// If the link speed is also empty or unparsable, Speed ends at 0.
					long.TryParse(networkAdapterReader["SpeedLinkSpeed"].ToString(), out nicInfo.Speed);
				}
				// An empty or non-numeric error code parses to 0, so adapters missing from the
				// Win32_NetworkAdapter join are kept by the check below; only code 22 drops an
				// adapter before it reaches the list or the renaming.
				uint.TryParse(networkAdapterReader["ConfigManagerErrorCode"].ToString(), out nicInfo.ConfigManagerErrorCode);
				//ネットワークアダプタが使用可能だったら、もしくはネットワークアダプタの開始に血痕が発生して開始できなかった場合
				//「ネットワーク アダプターの構成」に記載したネットワーク アダプターの構成がある時、ネットワークの情報を考慮する。
				if (nicInfo.ConfigManagerErrorCode != 22)
				{
					//NcInfoが持つプロパティ：NcidName が同じでな場合
					//nicInfoList.Contains(nicInfo)でできなかった。
					//NIC NAME(カード名)をリネームする
					if (nicInfoList.Find(delegate(NicInfo nicInfoTemp) { return nicInfoTemp.NicName == nicInfo.NicName; }) != null)
					{
						// Runs only when the name is already taken and stops at the first free
						// suffix; it ends because the list is finite.
						for (int index = 1; ; index++)
						{
							// Candidates start at " _2" since index starts at 1: adapters all
							// named "Eth" become "Eth", "Eth _2", "Eth _3" in read order, each
							// search using the unsuffixed name.
							NicInfo nicInfo1 = nicInfoList.Find(delegate(NicInfo nicInfoTemp) { return nicInfoTemp.NicName == string.Format("{0} _{1}", nicInfo.NicName, index + 1); });
							if (nicInfo1 == null)
							{
								// The new name is set only after the free suffix is found, so the
								// searches above keep using the original name.
								nicInfo.NicName = string.Format("{0} _{1}", nicInfo.NicName, index + 1);
								break;
							}
						}
					}
					// Adapters are added in reader order; the query has no ORDER BY, so that order
					// is the one SQL Server returns.
					nicInfoList.Add(nicInfo);
				}	
			}
			// Closed explicitly because this reader is not in a using block.
			networkAdapterReader.Close();

			return nicInfoList;
		}

		/// <summary>
		/// 指定したインスタンスIDのディスク情報を取得します。
		/// </summary>
		/// <param name="instanceId">インスタンスID</param>
		/// <returns>ディスク情報</returns>
		public List<DiskInfo> GetDiskInfoList(int instanceId)
		{
			// One row per Win32_LogicalDisk object (set_num) from the instance's latest archive,
			// pivoted with MAX per property; DISTINCT drops identical rows after grouping.
			List<DiskInfo> diskInfoList = new List<DiskInfo>();
			// select Sqlstatement
			string diskInfoCommand = string.Format(
@"SELECT distinct
	instance_setup_id
	,MAX(DeviceID) AS DeviceID
	,MAX(DriveType) AS DriveType
	,MAX(Size) AS Size
FROM
	(
		SELECT
			instance_setup_id
			,set_num
			,(SELECT value where property_name = 'DeviceID') AS DeviceID
			,(SELECT value where property_name = 'DriveType') AS DriveType
			,(SELECT value where property_name = 'Size') AS Size
		FROM
			(
				SELECT
					archive_sysinfo.instance_setup_id
					,archive_sysinfo.set_num
					,archive_sysinfo_id.property_name
					,archive_sysinfo.value
				FROM
					bom_archive_sysinfo archive_sysinfo
					LEFT OUTER JOIN
					bom_archive_sysinfo_id archive_sysinfo_id
					ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
				WHERE
					archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id)
				AND archive_sysinfo_id.name_space = 'root\cimv2'
				AND archive_sysinfo_id.class_name = 'Win32_LogicalDisk'
			) AS sysinfo_table
		) AS sysinfo_sum
WHERE
	instance_setup_id = {0}
GROUP BY
	instance_setup_id, set_num", instanceId);

			// The id is an int, so it is formatted into the SQL unquoted.
			SqlDataReader diskInfoReader = this.dbAccessor.ExecuteQuery(diskInfoCommand);
			while (diskInfoReader.Read())
			{
				DiskInfo diskInfo = new DiskInfo();
				int.TryParse(diskInfoReader["instance_setup_id"].ToString(), out diskInfo.InstanceId);
				diskInfo.DeviceID = diskInfoReader["DeviceID"].ToString().Trim();
				diskInfo.DriveType = diskInfoReader["DriveType"].ToString().Trim();
				// A NULL or non-numeric size leaves Size at 0; DeviceID and DriveType are kept as
				// trimmed text.
				long.TryParse(diskInfoReader["Size"].ToString(), out diskInfo.Size);
				diskInfoList.Add(diskInfo);
			}
			diskInfoReader.Close();

			return diskInfoList;
		}

		/// <summary>
		/// ESMonitorで定義されている監視結果文字列を取得します。
		/// </summary>
		/// <returns>監視結果文字列のマップ</returns>
		public Dictionary<String, Dictionary<UInt64, String>> GetWatchValueString()
		{
			// Builds watch_kind -> (numeric archived value -> display string) from
			// bom_watch_value_string, the table used to turn raw watch values into text.
			Dictionary<String, Dictionary<UInt64, String>> ret = new Dictionary<String, Dictionary<UInt64, String>>();
			try
			{
				// select Sqlstatement
				string selectSqlCommand =
@"SELECT
	watch_kind
	,archive_watch_value
	,watch_value_string
FROM
	bom_watch_value_string";

				// Only the reader sits in the using; the try around it turns any failure into a
				// null return.
				using (SqlDataReader resultReader = this.dbAccessor.ExecuteQuery(selectSqlCommand))
				{

				//読込む
				String watchKind = String.Empty;
				// An unparsable archive_watch_value is stored under key 0, because TryParse writes
				// 0 on failure.
				UInt64 archiveWatchValue = 0;
				String watchValueString = String.Empty;
				while (resultReader.Read())
				{
					Dictionary<UInt64, String> stringValueMap = null;
					
					//監視種類取得
					watchKind = resultReader["watch_kind"].ToString().Trim();

					//監視値取得
					UInt64.TryParse(resultReader["archive_watch_value"].ToString(), out archiveWatchValue);

					//監視結果文字列取得
					watchValueString = resultReader["watch_value_string"].ToString().Trim();

					// 見つからない場合
					if (!ret.ContainsKey(watchKind))
					{
						ret.Add(watchKind, new Dictionary<UInt64, String>());
					}
					// The inner map is created the first time a kind is seen and reused for later
					// rows of that kind.
					stringValueMap = ret[watchKind];
					// For duplicate (kind, value) pairs the first row read wins; later strings are
					// silently skipped.
					if (!stringValueMap.ContainsKey(archiveWatchValue))
					{
						stringValueMap.Add(archiveWatchValue, watchValueString);
					}
				}
				}
			}
			catch
			{
				// Any exception yields null rather than an empty map, so callers must check for
				// null to tell failure from no data.
				return null;
			}
			return ret;
		}

		/// <summary>
		/// 指定したインスタンスIDの監視項目情報を取得します。
		/// </summary>
		/// <param name="instanceId">インスタンスID</param>
		/// <returns>監視項目情報</returns>
		public List<WatchInfo> GetWatchInfoList(int instanceId)
		{
			// Joins instance -> appl -> watch -> watch_condition and keeps rows where watch_delete
			// is 0, ordered by application number then watch number; watch_scale defaults to 1 in
			// SQL when NULL.
			List<WatchInfo> watchInfoList = new List<WatchInfo>();
			// select Sqlstatement
			string selectSqlCommand = string.Format(
@"SELECT
	bom_instance.instance_setup_id
	,bom_watch.watch_setup_id
	,bom_appl.appl_num
	,bom_watch.watch_num
    ,bom_watch.watch_on
    ,bom_watch.watch_name
    ,bom_watch.watch_kind
    ,bom_watch.watch_int_y
    ,bom_watch.watch_int_y_chktype
    ,bom_watch.watch_int_r
    ,bom_watch.watch_int_r_chktype
    ,bom_watch.watch_comment
    ,bom_watch_condition.watch_object_name
    ,bom_watch_condition.watch_value_name
    ,bom_watch_condition.watch_option
    ,ISNULL(bom_watch_condition.watch_scale, 1) AS watch_scale
    ,bom_watch_condition.watch_unit_symol
FROM
	bom_instance
	LEFT OUTER JOIN
	bom_appl
	ON(bom_instance.instance_setup_id = bom_appl.instance_setup_id)
	LEFT OUTER JOIN
	bom_watch
	ON(bom_appl.appl_setup_id = bom_watch.appl_setup_id)
	LEFT OUTER JOIN
	bom_watch_condition
	ON(bom_watch.watch_setup_id = bom_watch_condition.watch_setup_id)
WHERE
	bom_instance.instance_setup_id = {0}
AND watch_delete = 0
ORDER BY
	bom_instance.instance_setup_id
	,bom_appl.appl_num
	,bom_watch.watch_num", instanceId);

			// One WatchInfo per row; a watch with several condition rows would produce several
			// entries.
			SqlDataReader watchInfoReader = this.dbAccessor.ExecuteQuery(selectSqlCommand);
			while (watchInfoReader.Read())
			{
				WatchInfo watchInfo = new WatchInfo();
				int.TryParse(watchInfoReader["instance_setup_id"].ToString(), out watchInfo.InstanceId);
				int.TryParse(watchInfoReader["watch_setup_id"].ToString(), out watchInfo.WatchSetupId);
				int.TryParse(watchInfoReader["appl_num"].ToString(), out watchInfo.ApplNum);
				int.TryParse(watchInfoReader["watch_num"].ToString(), out watchInfo.WatchNum);
				// Direct cast: watch_on must come back as a non-null bit, since a DBNull value
				// makes the cast throw and abort the whole read.
				watchInfo.WatchOn = (bool)watchInfoReader["watch_on"];
				watchInfo.WatchName = watchInfoReader["watch_name"].ToString().Trim();
				watchInfo.WatchKind = watchInfoReader["watch_kind"].ToString().Trim();
				// Thresholds are kept both as UInt64 and as raw text: a non-numeric or negative
				// threshold leaves WatchIntY at 0 while WatchStringY still holds the text;
				// WatchIntR/WatchStringR work the same way.
				UInt64.TryParse(watchInfoReader["watch_int_y"].ToString(), out watchInfo.WatchIntY);
				watchInfo.WatchStringY = watchInfoReader["watch_int_y"].ToString().Trim();
				Int32.TryParse(watchInfoReader["watch_int_y_chktype"].ToString(), out watchInfo.WatchTypeY);
				UInt64.TryParse(watchInfoReader["watch_int_r"].ToString(), out watchInfo.WatchIntR);
				watchInfo.WatchStringR = watchInfoReader["watch_int_r"].ToString().Trim();
				Int32.TryParse(watchInfoReader["watch_int_r_chktype"].ToString(), out watchInfo.WatchTypeR);
				watchInfo.WatchComment = watchInfoReader["watch_comment"].ToString().Trim();
				watchInfo.WatchObjectName = watchInfoReader["watch_object_name"].ToString().Trim();
				watchInfo.WatchValueName = watchInfoReader["watch_value_name"].ToString().Trim();
				watchInfo.WatchOptionValue = watchInfoReader["watch_option"].ToString().Trim();
				// Fractional or non-numeric scales fail UInt64.TryParse and give 0, which the line
				// below replaces.
				UInt64.TryParse(watchInfoReader["watch_scale"].ToString(), out watchInfo.WatchScale);
				watchInfo.WatchUnitSymbol = watchInfoReader["watch_unit_symol"].ToString().Trim();
				// Together with the ISNULL in the query this guarantees WatchScale is at least 1,
				// so callers never see a zero scale.
				watchInfo.WatchScale = watchInfo.WatchScale == 0 ? 1 : watchInfo.WatchScale;
				watchInfoList.Add(watchInfo);
			}
			watchInfoReader.Close();

			return watchInfoList;
		}

		/// <summary>
		/// 指定した監視項目情報の監視ログ情報のリストを取得します。
		/// </summary>
		/// <param name="watchInfo">監視項目情報</param>
		/// <returns>監視ログ情報のリスト</returns>
		public List<WatchLogRec> GetWatchLogRecList(WatchInfo watchInfo, DateTime startDate, DateTime endDate, long UbnormalThreshold)
		{
			// select Sqlstatement
			string selectSqlCommand = string.Format(
@"SELECT
    archive_watch_time
    ,archive_watch_value
  FROM
    bom_archive_watch
  WHERE
    instance_setup_id = {0}
  AND watch_setup_id = {1}
  AND archive_watch_time >= '{2:yyyy/MM/dd}'
  AND archive_watch_time < '{3:yyyy/MM/dd}'
  AND archive_watch_status != 4 " + (UbnormalThreshold < Int64.MaxValue ? " AND CAST(archive_watch_value AS DECIMAL) <= {4}" : "") + @"
  ORDER BY
    archive_watch_time
", watchInfo.InstanceId, watchInfo.WatchSetupId, startDate, endDate.AddDays(1d), UbnormalThreshold);

			// The query takes rows for the watch whose time is from midnight of startDate up to
			// but not including midnight after endDate (dates formatted yyyy/MM/dd, time of day
			// dropped), excludes archive_watch_status 4, and orders by time. The value cap "<=
			// UbnormalThreshold" is appended only when the threshold is below Int64.MaxValue, so
			// passing Int64.MaxValue turns it off; string.Format ignores the unused {4} then.
			var watchLogList = new List<WatchLogRec>();

			SqlDataReader watchLogReader = this.dbAccessor.ExecuteQuery(selectSqlCommand);
			while (watchLogReader.Read())
			{
				WatchLogRec watchLog = new WatchLogRec();
				// An unparsable time leaves ArchiveWatchTime at DateTime.MinValue instead of
				// throwing.
				DateTime.TryParse(watchLogReader["archive_watch_time"].ToString(), out watchLog.ArchiveWatchTime);
				watchLog.ArchiveWatchValueString = watchLogReader["archive_watch_value"].ToString();
				// The raw text is kept; when it is not a number, ArchiveWatchValue is 0 while
				// ArchiveWatchValueString still shows the original.
				Double.TryParse(watchLog.ArchiveWatchValueString, out watchLog.ArchiveWatchValue);

				watchLogList.Add(watchLog);
			}
			watchLogReader.Close();
			return watchLogList;
		}
		
		/// <summary>
		/// 指定したインスタンスIDのエージェント詳細データを取得します。
		/// </summary>
		/// <param name="instanceId">インスタンスID</param>
		/// <param name="startDate">開始日</param>
		/// <param name="endDate">終了日</param>
		/// <returns>エージェント詳細データのリスト</returns>
		public List<ProcessDataMap> GetProcessDetailDataList(int instanceId, DateTime startDate, DateTime endDate)
		{
			// Reads history rows of category 20 for the instance; the dates are inserted with
			// DateTime's default ToString, and the upper bound is endDate plus one day, exclusive.
			var ret = new List<ProcessDataMap>();

			// select Sqlstatement
			string selectSqlCommand = string.Format(
	@"SELECT [archive_status_time]
      ,[archive_status_message]
  FROM [bom_archive_history]
  WHERE [instance_setup_id] = {0}
    AND [archive_status_category_num] = 20
    AND [archive_status_time] >= '{1}'
    AND [archive_status_time] < '{2}'",
	instanceId, startDate, endDate.AddDays(1d));

			// The reader is disposed by using; the Close call inside it closes the same reader
			// once more.
			using (var resultReader = this.dbAccessor.ExecuteQuery(selectSqlCommand))
			{
				while (resultReader.Read())
				{
					// DateTime.Parse throws on an unparsable time, unlike the TryParse calls
					// elsewhere, so one bad row aborts the method.
					var time = DateTime.Parse(resultReader["archive_status_time"].ToString());
					var message = resultReader["archive_status_message"].ToString();
					// Only messages whose text begins with "ProcessDetailInfo" followed by CR LF
					// are parsed; other category-20 messages are skipped.
					if (message.StartsWith("ProcessDetailInfo\r\n"))
					{
						var detail = new ProcessDataMap(time);
						// Entries whose Parse returns false are dropped, so the list holds only
						// messages that parsed.
						if (detail.Parse(message))
						{
							ret.Add(detail);
						}
					}
				}

				resultReader.Close();
			}

			// The query has no ORDER BY; order comes from this Sort, which uses ProcessDataMap's
			// own comparison.
			ret.Sort();
			return ret;
		}

		/// <summary>
		/// SQL Server テーブル情報を取得します。
		/// </summary>
		/// <param name="sqlServerInstanceName">SQLインスタンス名</param>
		/// <param name="startDate">開始日</param>
		/// <param name="endDate">終了日</param>
		/// <returns></returns>
		public SqlServerTableDetails GetSqlServerTableDetails(int instanceId, string sqlServerInstanceName, DateTime startDate, DateTime endDate)
		{
			// select Sqlstatement
			string selectSqlCommand = string.Format(
@"SELECT
  HISTORY_MESSAGE.[archive_status_time]
  ,HISTORY_MESSAGE.[archive_status_applname]
  ,HISTORY_MESSAGE.[archive_status_message]
FROM
  (
    SELECT
      [instance_setup_id]
      ,[archive_status_category_num]
      ,[archive_status_applname]
      ,MAX([archive_status_time]) AS archive_status_time
    FROM
      [bom_archive_history]
    WHERE   [instance_setup_id] = {0}
    AND     [archive_status_category_num] = 21
    AND     [archive_status_time] >= '{1}'
    AND     [archive_status_time] < '{2}'
    AND     [archive_status_applname] = '{3}'
    GROUP BY
      [instance_setup_id]
      ,[archive_status_category_num]
      ,[archive_status_applname]
  ) HISTORY_MIN_DATE
  LEFT OUTER JOIN
  [bom_archive_history] HISTORY_MESSAGE
  ON  (
        HISTORY_MIN_DATE.[instance_setup_id] = HISTORY_MESSAGE.[instance_setup_id]
    AND HISTORY_MIN_DATE.[archive_status_category_num] = HISTORY_MESSAGE.[archive_status_category_num]
    AND HISTORY_MIN_DATE.[archive_status_time] = HISTORY_MESSAGE.[archive_status_time]
    AND HISTORY_MIN_DATE.[archive_status_applname] = HISTORY_MESSAGE.[archive_status_applname]
  )",
	instanceId, startDate, endDate.AddDays(1d), this.ToEscapeString(sqlServerInstanceName));

			// The inner query finds the latest category-21 time in the range for the instance and
			// SQL Server application name (MAX, despite the HISTORY_MIN_DATE alias), and the join
			// pulls the message stored at exactly that time.
			using (var resultReader = this.dbAccessor.ExecuteQuery(selectSqlCommand))
			{
				// Only the first row is used; if several messages share that latest time, the
				// others are ignored. No row gives null.
				if (resultReader.Read())
				{
					var time = DateTime.Parse(resultReader["archive_status_time"].ToString());
					var message = resultReader["archive_status_message"].ToString();
					var tableDetails = new SqlServerTableDetails(time);
					// Parse's result, if any, is not checked; the object is returned whatever the
					// message contained.
					tableDetails.Parse(message);

					return tableDetails;
				}
				else
				{
					return null;
				}
			}
		}



		/// <summary>
		/// WMI情報を取得します。
		/// </summary>
		/// <returns></returns>
		public WmiValueSetListList GetGeneralWmiData(int instanceId, string nameSpace, string className, DateTime startDate, DateTime endDate)
		{
			// GROUP BYなどを発行すると、LIKEなどが成立しなくなり、setNumを含む複数のインスタンス通知になる場合がある。
			// （同じインスタンスでも、値によっては通知されてしまう可能性がある）

			var ret = new WmiValueSetListList(instanceId);

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@"SELECT
    archive_sysinfo.instance_setup_id
    ,archive_sysinfo.archive_time
    ,archive_sysinfo.set_num
    ,archive_sysinfo_id.property_name
    ,archive_sysinfo.value
FROM
    bom_archive_sysinfo archive_sysinfo
    LEFT OUTER JOIN
    bom_archive_sysinfo_id archive_sysinfo_id
    ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
WHERE
    instance_setup_id = {0}
    AND name_space = '{1}'
    AND class_name = '{2}'
    AND archive_time >= '{3}'
    AND archive_time < '{4}'", instanceId, this.ToEscapeString(nameSpace), this.ToEscapeString(className), startDate, endDate.AddDays(1d) );

			// Unlike the pivot queries, every matching property row in the date range is read,
			// across all archive times and set numbers, and each is handed to
			// WmiValueSetListList.Add, which owns the grouping.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			while (resultReader.Read())
			{
				//instance_setup_id取得
				string instanceSetupId = resultReader["instance_setup_id"].ToString().Trim();

				//archive_time取得
				string archiveTime = resultReader["archive_time"].ToString().Trim();

				//set_num取得
				string setNum = resultReader["set_num"].ToString().Trim();

				//プロパティ名取得
				string propertyName = resultReader["property_name"].ToString().Trim();

				//値取得
				string value =  resultReader["value"].ToString().Trim();

				// Archive time and set number are passed as trimmed text, exactly as ToString
				// printed them.
				ret.Add(archiveTime, nameSpace, className, setNum, propertyName, value);
			}
			resultReader.Close();

			return ret;
		}

		/// <summary>
		/// WMI情報の値を取得します。
		/// </summary>
		/// <returns></returns>
		public string GetWmiValue(int instanceId, string nameSpace, string className, string propertyName, DateTime startDate, DateTime endDate)
		{
			// GROUP BYなどを発行すると、LIKEなどが成立しなくなり、setNumを含む複数のインスタンス通知になる場合がある。
			// （同じインスタンスでも、値によっては通知されてしまう可能性がある）

			string ret = null;

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@" SELECT
    instance_setup_id
    ,set_num
    ,value
FROM
    (
        SELECT
            instance_setup_id
            ,set_num
            ,(SELECT value WHERE name_space = '{1}' AND class_name = '{2}' AND property_name = '{3}') AS value
        FROM
            (
                SELECT
                    archive_sysinfo.instance_setup_id
                    ,archive_sysinfo_id.name_space
                    ,archive_sysinfo_id.class_name
                    ,archive_sysinfo_id.property_name
                    ,archive_sysinfo.value
                    ,archive_sysinfo.set_num
                FROM
                    bom_archive_sysinfo archive_sysinfo
                    LEFT OUTER JOIN
                    bom_archive_sysinfo_id archive_sysinfo_id
                    ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
                WHERE
                    archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id AND archive_time >= '{4}' AND archive_time < '{5}')
                AND instance_setup_id = {0}
            ) AS sysinfo_table
    ) AS sysinfo_sum
WHERE
    value IS NOT NULL", instanceId, this.ToEscapeString(nameSpace), this.ToEscapeString(className), this.ToEscapeString(propertyName), startDate, endDate.AddDays(1d));

			// The subquery keeps only the latest archive_time in the range for the instance; the
			// inner "(SELECT value WHERE ...)" yields the value only on rows for the requested
			// namespace, class and property and NULL otherwise, and the outer WHERE drops those
			// NULLs.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			if (resultReader.Read())
			{
				//値取得
				ret = resultReader["value"].ToString().Trim();
			}
			resultReader.Close();

			return ret;
		}

		/// <summary>
		/// WMI情報の件数を取得します。
		/// </summary>
		/// <returns></returns>
		public int GetWmiCount(int instanceId, string nameSpace, string className, string propertyName, DateTime startDate, DateTime endDate)
		{
			// Stays 0 when no row matches, because the grouped query then returns no rows at all.
			int ret = 0;

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@" SELECT
    count(*) AS Count
FROM
    (
        SELECT
            archive_sysinfo.instance_setup_id
            ,archive_sysinfo_id.name_space
            ,archive_sysinfo_id.class_name
            ,archive_sysinfo_id.property_name
            ,archive_sysinfo.value
        FROM
            bom_archive_sysinfo archive_sysinfo
            LEFT OUTER JOIN
            bom_archive_sysinfo_id archive_sysinfo_id
            ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
        WHERE
            archive_sysinfo.archive_time = (SELECT MAX(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id AND archive_time >= '{4}' AND archive_time < '{5}')
    ) AS sysinfo_table
WHERE
    instance_setup_id = {0} AND RTRIM(name_space) = '{1}' AND RTRIM(class_name) = '{2}' AND RTRIM(property_name) = '{3}'
GROUP BY
    instance_setup_id
    ,RTRIM(name_space)
    ,RTRIM(class_name)
    ,RTRIM(property_name)", instanceId, this.ToEscapeString(nameSpace), this.ToEscapeString(className), this.ToEscapeString(propertyName), startDate, endDate.AddDays(1d));

			// The query counts rows at the instance's latest archive time in range whose
			// namespace, class and property equal the arguments after RTRIM; grouping by instance
			// and those names yields at most one row.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			if (resultReader.Read())
			{
				//値取得
				int.TryParse(resultReader["Count"].ToString(), out ret);
			}
			resultReader.Close();

			return ret;
		}

		/// <summary>
		/// デバイス情報を取得
		/// </summary>
		/// <returns></returns>
		public List<DeviceInfo> GetDeviceInfoList(int instanceId, DateTime startDate, DateTime endDate, bool oldestData)
		{
			// GROUP BYなどを発行すると、LIKEなどが成立しなくなり、setNumを含む複数のインスタンス通知になる場合がある。
			// （同じインスタンスでも、値によっては通知されてしまう可能性がある）

			var ret = new List<DeviceInfo>();

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@" SELECT
    instance_setup_id
    ,set_num
    ,MAX(CreationClassname) AS CreationClassname
    ,MAX(Name) AS Name
    ,MAX(Description) AS Description
    ,MAX(Status) AS Status
FROM
    (
        SELECT
            instance_setup_id
            ,set_num
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'CIM_LogicalDevice' AND property_name = 'CreationClassname') AS CreationClassname
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'CIM_LogicalDevice' AND property_name = 'Name') AS Name
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'CIM_LogicalDevice' AND property_name = 'Description') AS Description
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'CIM_LogicalDevice' AND property_name = 'Status') AS Status
        FROM
            (
                SELECT
                    archive_sysinfo.instance_setup_id
                    ,archive_sysinfo.set_num
                    ,archive_sysinfo_id.name_space
                    ,archive_sysinfo_id.class_name
                    ,archive_sysinfo_id.property_name
                    ,archive_sysinfo.value
                FROM
                    bom_archive_sysinfo archive_sysinfo
                    LEFT OUTER JOIN
                    bom_archive_sysinfo_id archive_sysinfo_id
                    ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
                WHERE
                    archive_sysinfo.archive_time = (SELECT {3}(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id AND archive_time >= '{1}' AND archive_time < '{2}')
            ) AS sysinfo_table
        WHERE
            instance_setup_id = {0}
    ) AS sysinfo_sum
GROUP BY
    instance_setup_id
    ,set_num", instanceId, startDate, endDate.AddDays(1d), oldestData ? "MIN" : "MAX");

			// oldestData picks MIN, the earliest archive time in the range, otherwise MAX, the
			// latest; each set_num of CIM_LogicalDevice at that time becomes one pivoted row.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			while (resultReader.Read())
			{
				//値取得
				var creationClassname = resultReader["CreationClassname"].ToString().Trim();
				var name = resultReader["Name"].ToString().Trim();
				var description = resultReader["Description"].ToString().Trim();
				var status = resultReader["Status"].ToString().Trim();


				// Rows with no CreationClassname, including set numbers that carry only other
				// classes' properties and so pivot to NULL here, are skipped.
				if (creationClassname == null || creationClassname.Length == 0)
				{
					continue;
				}
				var item = new DeviceInfo(creationClassname, name, description, status);
				// Duplicates are judged by DeviceInfo's equality; the first one read is kept.
				if (!ret.Contains(item))
				{
					ret.Add(item);
				}
			}
			resultReader.Close();

			// Output order is set by DeviceInfo's comparison, not by the query.
			ret.Sort();

			return ret;
		}

		/// <summary>
		/// ソフトウェア情報を取得
		/// </summary>
		/// <returns></returns>
		public List<SoftwareInfo> GetSoftwareInfoList(int instanceId, DateTime startDate, DateTime endDate, bool oldestData)
		{
			// GROUP BYなどを発行すると、LIKEなどが成立しなくなり、setNumを含む複数のインスタンス通知になる場合がある。
			// （同じインスタンスでも、値によっては通知されてしまう可能性がある）

			var ret = new List<SoftwareInfo>();

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@" SELECT
    instance_setup_id
    ,set_num
    ,MAX(Name) AS Name
    ,MAX(Vendor) AS Vendor
    ,MAX(Version) AS Version
    ,MAX(InstallDate) AS InstallDate
FROM
    (
        SELECT
            instance_setup_id
            ,set_num
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'Win32_Product' AND property_name = 'Name') AS Name
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'Win32_Product' AND property_name = 'Vendor') AS Vendor
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'Win32_Product' AND property_name = 'Version') AS Version
            ,(SELECT value where name_space = 'root\cimv2' AND class_name = 'Win32_Product' AND property_name = 'InstallDate') AS InstallDate
        FROM
            (
                SELECT
                    archive_sysinfo.instance_setup_id
                    ,archive_sysinfo.set_num
                    ,archive_sysinfo_id.name_space
                    ,archive_sysinfo_id.class_name
                    ,archive_sysinfo_id.property_name
                    ,archive_sysinfo.value
                FROM
                    bom_archive_sysinfo archive_sysinfo
                    LEFT OUTER JOIN
                    bom_archive_sysinfo_id archive_sysinfo_id
                    ON(archive_sysinfo.sysinfo_id = archive_sysinfo_id.sysinfo_id)
                WHERE
                    archive_sysinfo.archive_time = (SELECT {3}(archive_time) FROM bom_archive_sysinfo WHERE archive_sysinfo.instance_setup_id = instance_setup_id AND archive_time >= '{1}' AND archive_time < '{2}')
            ) AS sysinfo_table
        WHERE
            instance_setup_id = {0}
    ) AS sysinfo_sum
GROUP BY
    instance_setup_id
    ,set_num", instanceId, startDate, endDate.AddDays(1d), oldestData ? "MIN" : "MAX");

			// Same snapshot choice as the device list: MIN archive time in range when oldestData
			// is true, MAX otherwise, with one pivoted row per Win32_Product set_num.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			while (resultReader.Read())
			{
				//値取得
				var name = resultReader["Name"].ToString().Trim();
				var vendor = resultReader["Vendor"].ToString().Trim();
				var version = resultReader["Version"].ToString().Trim();
				var installDate = resultReader["InstallDate"].ToString().Trim();


				// Products without a name, including set numbers that belong to other classes, are
				// skipped.
				if (name == null || name.Length == 0)
				{
					continue;
				}
				var item = new SoftwareInfo(name, vendor, version, installDate);
				// Duplicates by SoftwareInfo's equality are kept once, first occurrence wins, and
				// the list is sorted afterwards.
				if (!ret.Contains(item))
				{
					ret.Add(item);
				}
			}
			resultReader.Close();

			ret.Sort();

			return ret;
		}

		/// <summary>
		/// イベント情報のログタイプを取得
		/// </summary>
		/// <returns></returns>
		public List<string> GetEventLogNameList(DateTime startDate, DateTime endDate)
		{
			// Lists each distinct event log name in the date range over all instances, since the
			// query has no instance filter, ordered by name.
			var ret = new List<string>();

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@" SELECT 	DISTINCT archive_ntevent_log_name
 FROM 	bom_archive_ntevent
 WHERE    	archive_ntevent_generate_time >= '{0}' AND
	archive_ntevent_generate_time <  '{1}'
ORDER BY 	archive_ntevent_log_name
", startDate, endDate.AddDays(1d));

			// Names are trimmed after reading, so two names differing only in trailing spaces
			// could both appear.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			while (resultReader.Read())
			{
				var logName = resultReader["archive_ntevent_log_name"].ToString().Trim();

				ret.Add(logName);
			}
			resultReader.Close();

			return ret;
		}

		/// <summary>
		/// イベント情報を取得
		/// </summary>
		/// <returns></returns>
		public List<EventLogInfo> GetEventLogList(int instanceId, string logName, DateTime startDate, DateTime endDate)
		{
			// Rows for one instance and log name in the date range, in whatever order SQL Server
			// returns, since there is no ORDER BY.
			var ret = new List<EventLogInfo>();

			// select Sqlstatement

			string selectSqlCommand = string.Format(
@" SELECT 	instance_setup_id 	,archive_ntevent_log_name 	,CONVERT(CHAR(23), archive_ntevent_generate_time, 121) as archive_ntevent_generate_time 	,archive_ntevent_source 	,archive_ntevent_event_type 	,archive_ntevent_event_id 	,archive_ntevent_category  	,archive_ntevent_comp 	,archive_ntevent_user  	,archive_ntevent_message FROM 	bom_archive_ntevent WHERE 	instance_setup_id = {0} AND	archive_ntevent_log_name = '{1}' AND	archive_ntevent_generate_time >= '{2}' AND	archive_ntevent_generate_time <  '{3}'", instanceId, this.ToEscapeString(logName), startDate, endDate.AddDays(1d));

			// The generate time is converted with style 121 into 23 characters, date, time and
			// milliseconds, so the text keeps millisecond precision.
			SqlDataReader resultReader = dbAccessor.ExecuteQuery(selectSqlCommand);
			//読込む
			while (resultReader.Read())
			{
				var entryInstanceId = resultReader["instance_setup_id"].ToString().Trim();
				var entryName = resultReader["archive_ntevent_log_name"].ToString().Trim();
				// The time stays a string and is passed to EventLogInfo unparsed.
				var entryTime = resultReader["archive_ntevent_generate_time"].ToString().Trim();
				var entrySource = resultReader["archive_ntevent_source"].ToString().Trim();
				var entryType = resultReader["archive_ntevent_event_type"].ToString().Trim();
				var entryId = resultReader["archive_ntevent_event_id"].ToString().Trim();
				var entryCategory = resultReader["archive_ntevent_category"].ToString().Trim();
				var entryComp = resultReader["archive_ntevent_comp"].ToString().Trim();
				var entryUser = resultReader["archive_ntevent_user"].ToString().Trim();
				var entryMessage = resultReader["archive_ntevent_message"].ToString().Trim();

				// The instance id read above is not passed; EventLogInfo gets the log name first.
				ret.Add(new EventLogInfo(entryName, entryTime, entrySource, entryType, entryId, entryCategory, entryComp, entryUser, entryMessage));
			}
			resultReader.Close();

			return ret;
		}

		/// <summary>
		/// 指定するインスタンスのIDのリストを取得します。
		/// </summary>
		/// <returns>インスタンスのIDのリスト</returns>
		public List<string> getInstanceSetupIdAll(string stID, string edId, DateTime stDay, DateTime edDay)
		{
			// Returns the ids of all instances, optionally bounded by stID and edId inclusive,
			// ordered by id; null signals invalid input or a query error, an empty list means no
			// match.
			var ret = new List<string>();
			// Tracks whether the next condition must start with WHERE; the first appended bound
			// clears it so a second one uses AND.
			bool mustWhereFlg = true;

			try
			{
				string selectSqlCommand =
					 " SELECT DISTINCT " +
					 "	instance_name," +
					 "	instance_setup_id " +
					 " FROM" +
					 "	bom_instance";

				// An empty or null bound is simply not applied.
				if (!String.IsNullOrEmpty(stID))
				{
					// Only all-digit bounds are appended, as unquoted numbers; stID "5" with edId
					// empty yields " WHERE instance_setup_id >= 5" before the ORDER BY.
					if (Regex.IsMatch(stID, @"^\d+$"))
					{
						selectSqlCommand += mustWhereFlg ? " WHERE " : " AND ";
						mustWhereFlg = false;
						selectSqlCommand += " instance_setup_id >= " + stID;
					}
					else
					{
						// Any non-digit bound aborts with null instead of ignoring the bound.
						Logger.Error("レポートの出力対象がありません。");
						return null;
					}
				}

				if (!String.IsNullOrEmpty(edId))
				{
					if (Regex.IsMatch(edId, @"^\d+$"))
					{
						selectSqlCommand += mustWhereFlg ? " WHERE " : " AND ";
						mustWhereFlg = false;
						selectSqlCommand += " instance_setup_id <= " + edId;
					}
					else
					{
						Logger.Error("レポートの出力対象がありません。");
						return null;
					}
				}

				// Appended last so it follows any WHERE clause.
				selectSqlCommand += " ORDER BY" +
					" instance_setup_id";
				using (var result = dbAccessor.ExecuteQuery(selectSqlCommand))
				{
					while (result.Read())
					{
						// Both columns are logged per row; only the id goes into the result.
						Logger.Debug("ID[{0}]...SRS[{1}]", result["instance_setup_id"].ToString().Trim(), result["instance_name"].ToString().Trim());
						ret.Add(result["instance_setup_id"].ToString().Trim());
					}
				}
			}
			catch (Exception e)
			{
				// Errors are logged with the exception message and reported as null, the same
				// value as invalid input.
				Logger.Error("出力対象の検索でエラーが発生しました。「{0}」", e.Message);
				return null;
			}
			return ret;
		}

		/// <summary>
		/// 指定するインスタンスのIDのリストを取得します。
		/// </summary>
		/// <returns>インスタンスのIDのリスト</returns>
		public List<string> getInstanceSetupId(string stID, string edId, DateTime stDay, DateTime edDay)
		{
			// Like the method above, but only instances that have archived watch rows with status
			// other than 4; all conditions go inside the IN subquery.
			var ret = new List<string>();

			try
			{
				// The subquery's WHERE already has one condition, so every later condition starts
				// with AND, and the parenthesis stays open until the end.
				string selectSqlCommand =
	 " SELECT DISTINCT " +
	 "	instance_name," +
	 "	instance_setup_id " +
	 " FROM" +
	 "	bom_instance" +
	 " WHERE" +
	 "    instance_setup_id IN (SELECT" +
	 "     instance_setup_id" +
	 " FROM" +
	 "    bom_archive_watch" +
	 " WHERE" +
	 "     archive_watch_status != 4";

				if (!String.IsNullOrEmpty(stID))
				{
					if (Regex.IsMatch(stID, @"^\d+$"))
					{
						// These id bounds apply to bom_archive_watch rows inside the subquery;
						// all-digit text only, anything else returns null.
						selectSqlCommand += " AND ";
						selectSqlCommand += " instance_setup_id >= " + stID;
					}
					else
					{
						Logger.Error("レポートの出力対象がありません。");
						return null;
					}
				}

				if (!String.IsNullOrEmpty(edId))
				{
					if (Regex.IsMatch(edId, @"^\d+$"))
					{
						selectSqlCommand += " AND ";
						selectSqlCommand += " instance_setup_id <= " + edId;
					}
					else
					{
						Logger.Error("レポートの出力対象がありません。");
						return null;
					}
				}

				// DateTime.MinValue means no lower date bound.
				if (stDay != DateTime.MinValue)
				{
					// The bound is "later than midnight starting the day before stDay", written as
					// a yyyy/MM/dd literal cast to DATETIME.
					var stDayMinus1 = stDay.AddDays(-1);
					selectSqlCommand += " AND ";
					selectSqlCommand += "	archive_watch_time > CAST('" + stDayMinus1.ToString("yyyy/MM/dd") + "' AS DATETIME)";
		}
				if (edDay != DateTime.MinValue)
	{
					// The upper bound is "earlier than midnight after edDay", so all of edDay is
					// included; MinValue skips it.
					var edDayPlus1 = edDay.AddDays(1);
					selectSqlCommand += " AND ";
					selectSqlCommand += "	archive_watch_time < CAST('" + edDayPlus1.ToString("yyyy/MM/dd") + "' AS DATETIME)";
	}
				// Closes the IN subquery after all optional conditions; conditions must be added
				// before this line to land inside it.
				selectSqlCommand += @")
ORDER BY
	instance_setup_id";
				using (var result = dbAccessor.ExecuteQuery(selectSqlCommand))
				{
					while (result.Read())
					{
						Logger.Debug("ID[{0}]...SRS[{1}]", result["instance_setup_id"].ToString().Trim(), result["instance_name"].ToString().Trim());
						ret.Add(result["instance_setup_id"].ToString().Trim());
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("出力対象の検索でエラーが発生しました。「{0}」", e.Message);
				// Errors are logged and reported as null, the same as invalid input.
				return null;
			}
			return ret;
		}

	}
}
