/*
 * Queries the archive database for instance and event-log data through the inherited dbAccessor,
 * which the base constructor sets up from the server, credentials and timeouts. GetInstanceIdMap
 * runs synchronously and returns its map. Each Async method builds SQL and hands it to
 * ExecuteQuery with a private callback plus extra arguments. That private callback unpacks the
 * arguments by position, reads every row, closes the reader and passes the result to the caller's
 * ArchiveAsyncCallback. GetInstanceInfoListCountAsync fills in log counts on a list that
 * GetInstanceInfoListAsync would produce.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

using ReportCreater;


namespace ReportWizard {
    /// <summary>
    /// BOMシステムアーカイブＤＢアクセッサクラス
    /// </summary>
    class ArchiveDb : ArchiveDbBase {
        #region メソッド


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="serverName">サーバ名</param>
        /// <param name="dbName">ＤＢ名</param>
        /// <param name="userId">ユーザＩＤ</param>
        /// <param name="password">パスワード</param>
        /// <param name="connectTimeout">接続タイムアウト（秒）</param>
        /// <param name="commandTimeout">コマンドタイムアウト（秒</param>
        public ArchiveDb(string serverName, string dbName, string userId, string password, int connectTimeout, int commandTimeout) :
            base(serverName, dbName, userId, password, connectTimeout, commandTimeout) {
        }
        #region public メソッド

        /// <summary>
        /// インスタンスＩＤリストを生成する
        /// </summary>
        /// <param name="instanceName">検索対象インスタンス名称のリスト</param>
        public Dictionary<string, string> GetInstanceIdMap(params string[] instanceName) {
            // A null or empty name array returns an empty map at once, without querying.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            if (instanceName == null || instanceName.Length == 0) {
                return ret;
            }

            // Builds the IN list with each name escaped by ToEscapeString and wrapped in single
            // quotes, so ["A","B"] becomes 'A','B'.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < instanceName.Length; i++) {
                sb.Append('\'');
                sb.Append(ToEscapeString(instanceName[i]));
                sb.Append('\'');
                if (i + 1 < instanceName.Length) {
                    sb.Append(',');
                }
            }

            string sql = string.Format(
            "SELECT " +
            "     instance_setup_id " +
            "    ,instance_name " +
            "FROM " +
            "   bom_instance " +
            "WHERE " +
            "   instance_name IN ({0})", sb.ToString());

            using (SqlDataReader reader = dbAccessor.ExecuteQuery(sql)) {
                while (reader.Read()) {
                    string instanceId = reader["instance_setup_id"].ToString();
                    string instanceName1 = reader["instance_name"].ToString();
                    // The map is keyed by instance_setup_id, so Add throws if the same id comes
                    // back twice.
                    ret.Add(instanceId, instanceName1);
                }
            }
            return ret;
        }


        /// <summary>
        /// 非同期で指定した条件のインスタンス情報を取得する
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void GetInstanceInfoListAsync(ArchiveAsyncCallback callback) {
            // The left outer joins keep instances that have no matching product or machine row,
            // and ORDER BY fixes the list order by instance name.
            string sql = string.Format(
             "SELECT " +
             "    bom_instance.instance_setup_id " +
             "    ,bom_instance.instance_name " +
             "    ,bom_instance.instance_num " +
             "    ,bom_instance.product_code " +
             "    ,bom_instance.service_release_code " +
             "    ,bom_product_info.product_name " +
             "    ,bom_product_info.service_release_name " +
             "    ,bom_product_info.product_type " +
             "    ,bom_machine.machine_name " +
             "FROM " +
             "    bom_instance " +
             "    LEFT OUTER JOIN " +
             "    bom_product_info " +
             "    ON(bom_instance.product_code = bom_product_info.product_code AND bom_instance.service_release_code = bom_product_info.service_release_code)" +
             "    LEFT OUTER JOIN " +
             "    bom_machine " +
             "    ON (bom_machine.machine_id = bom_instance.machine_id)" +
             "ORDER BY " +
             "    bom_instance.instance_name");

            // The caller's callback is the only extra argument, so CallbackInstanceInfoList
            // expects it at index 0.
            dbAccessor.ExecuteQuery(sql, new DbAccessor.SqlCallback(CallbackInstanceInfoList), callback);
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// GetInstanceInfoListAsyncのコールバック関数
        /// </summary>
        /// <param name="sqlDataReader">SqlDataReader</param>
        /// <param name="sqlCallbackArgs">コールバック関数</param>
        private void CallbackInstanceInfoList(SqlDataReader sqlDataReader, params object[] sqlCallbackArgs) {
            // If the arguments are missing or of the wrong type, this logs a fatal error and
            // returns without ever invoking the caller's callback.
            if (sqlCallbackArgs.Length < 1) {
                Logger.Fatal("Fatal Error CallbackInstanceInfoList");
                return;
            }
            ArchiveAsyncCallback callback = sqlCallbackArgs[0] as ArchiveAsyncCallback;
            if (callback == null) {
                Logger.Fatal("Fatal Error CallbackInstanceInfoList param");
                return;
            }

            List<InstanceInfo> instanceInfoList = new List<InstanceInfo>();
            while (sqlDataReader.Read()) {
                // Columns are trimmed, and values missing because of the outer joins come through
                // as empty text. The display label is a fixed prefix, then the release name, then
                // the product type. The suffix is appended only when the lowest bit of
                // instance_num is set and the product code is neither 15100 nor 15101. For
                // example, instance_num 3 gets the suffix, while instance_num 2 does not.
                InstanceInfo rec = new InstanceInfo(
                    int.Parse(sqlDataReader["instance_setup_id"].ToString())
                    , sqlDataReader["instance_name"].ToString().Trim()
                    , sqlDataReader["product_code"].ToString().Trim()
                    , sqlDataReader["service_release_code"].ToString().Trim()
                    , "BOM 5.0 " + sqlDataReader["service_release_name"].ToString().Trim() + " " + sqlDataReader["product_type"].ToString().Trim() +
                            (((int.Parse(sqlDataReader["instance_num"].ToString()) & 1) == 0 || 
                            sqlDataReader["product_code"].ToString().Trim() == "15100" ||
                            sqlDataReader["product_code"].ToString().Trim() == "15101") ? "" : " レポートオプション対応")
                    , sqlDataReader["machine_name"].ToString().Trim()
                );
                instanceInfoList.Add(rec);
            }
            // The whole list is built and the reader closed before the caller's callback runs.
            sqlDataReader.Close();
            callback(instanceInfoList);
        }


        /// <summary>
        /// インスタンス情報取得関数（監視アーカイブのログ件数も取る）
        /// </summary>
        /// <param name="instanceInfoList">インスタンス情報リスト</param>
        /// <param name="callback">コールバック関数</param>
        /// <param name="startDate">ログ件数取得対象の検索日時（Start）</param>
        /// <param name="endDate">ログ件数取得対象の検索日時（End）</param>
        public void GetInstanceInfoListCountAsync(List<InstanceInfo> instanceInfoList, ArchiveAsyncCallback callback, DateTime startDate, DateTime endDate) {
            // The range is half-open. archive_watch_time must be at or after startDate and before
            // endDate plus one day, so an endDate of day D counts everything up to midnight ending
            // D. Only rows with watch_delete = 0 are counted, and the ISNULL yields 0 for
            // instances with no matching rows.
            string sql = string.Format(
             "SELECT " +
             "    bom_instance.instance_setup_id " +
             "    ,ISNULL(watch_count.count_row, 0) AS count_row " +
             "FROM " +
             "    bom_instance " +
             "    LEFT OUTER JOIN " +
             "    (" +
             "        SELECT " +
             "            instance_setup_id " +
             "            ,COUNT(*) AS count_row " +
             "        FROM " +
             "            bom_archive_watch " +
             "            LEFT OUTER JOIN " +
             "            bom_watch " +
             "            ON (bom_watch.watch_setup_id = bom_archive_watch.watch_setup_id) " +
             "        WHERE " +
             "            archive_watch_time >= '{0}' " +
             "        AND archive_watch_time < '{1}' " +
             "        AND watch_delete = 0 " +
             "        GROUP BY " +
             "            instance_setup_id" +
             "    ) AS watch_count " +
             "    ON(bom_instance.instance_setup_id = watch_count.instance_setup_id)",
             startDate,
             endDate.AddDays(1));


            // The argument order here (list, callback, start, end) must match the indices
            // CallbackInstanceLogCountList reads.
            dbAccessor.ExecuteQuery(sql, new DbAccessor.SqlCallback(CallbackInstanceLogCountList), instanceInfoList, callback, startDate, endDate);
        }


        /// <summary>
        /// GetInstanceInfoListCountAsyncのコールバック関数
        /// </summary>
        /// <param name="sqlDataReader">SqlDataReader</param>
        /// <param name="sqlCallbackArgs">インスタンス情報リスト、コールバック関数、検索開始日時、検索終了日時</param>
        private void CallbackInstanceLogCountList(SqlDataReader sqlDataReader, params object[] sqlCallbackArgs) {
            // All four positional arguments are required, and each is type-checked before use.
            if (sqlCallbackArgs.Length < 4) {
                Logger.Fatal("Fatal Error CallbackInstanceLogCountList");
                return;
            }
            List<InstanceInfo> InstanceInfoList = sqlCallbackArgs[0] as List<InstanceInfo>;
            if (InstanceInfoList == null) {
                Logger.Fatal("Fatal Error CallbackInstanceLogCountList param1");
                return;
            }
            ArchiveAsyncCallback callback = sqlCallbackArgs[1] as ArchiveAsyncCallback;
            if (callback == null) {
                Logger.Fatal("Fatal Error CallbackInstanceLogCountList param2");
                return;
            }
            // These are unboxing casts, so anything other than a DateTime in these positions
            // throws.
            DateTime startDate = (DateTime)sqlCallbackArgs[2];
            DateTime endDate = (DateTime)sqlCallbackArgs[3];

            // Each row is matched to the list by a linear scan. Rows whose id is not in the list
            // are ignored, and list entries with no row keep their current NumOfLog.
            while (sqlDataReader.Read()) {
                foreach (InstanceInfo record in InstanceInfoList) {
                    if (int.Parse(sqlDataReader["instance_setup_id"].ToString()) == record.InstanceId) {
                        // count_row comes from COUNT and ISNULL, so it is normally an int. The as
                        // int? conversion gives null for any other column type.
                        record.NumOfLog = sqlDataReader["count_row"] as int?;
                        break;
                    }
                }
            }
            sqlDataReader.Close();
            // The caller receives the same list object, updated in place, together with the
            // original dates rather than the day-shifted end bound.
            callback(InstanceInfoList, startDate, endDate);
        }


        /// <summary>
        /// 非同期でイベントログ名リストを取得する
        /// </summary>
        /// <param name="callback">コールバック関数</param>
        public void GetEventLogNameListAsync(ArchiveAsyncCallback callback) {
            // Returns each distinct event log name once, sorted by name.
            string sql = string.Format(
                " SELECT DISTINCT " + 
				"	archive_ntevent_log_name " + 
				"FROM " + 
				"	bom_archive_ntevent " + 
				"ORDER BY " + 
				"	archive_ntevent_log_name");

            // As with the instance list, the caller's callback is the sole extra argument and is
            // read at index 0.
            dbAccessor.ExecuteQuery(sql, new DbAccessor.SqlCallback(CallbackEventLogNameListt), callback);
        }


        /// <summary>
        /// GetEventLogNameListAsyncのコールバック関数
        /// </summary>
        /// <param name="sqlDataReader">SqlDataReader</param>
        /// <param name="sqlCallbackArgs">コールバック関数</param>
        private void CallbackEventLogNameListt(SqlDataReader sqlDataReader, params object[] sqlCallbackArgs) {
            // A bad argument is logged as fatal, and the caller's callback is then skipped.
            if (sqlCallbackArgs.Length < 1) {
                Logger.Fatal("Fatal Error CallbackEventLogNameListt");
                return;
            }
            ArchiveAsyncCallback callback = sqlCallbackArgs[0] as ArchiveAsyncCallback;
            if (callback == null) {
                Logger.Fatal("Fatal Error CallbackEventLogNameListt param");
                return;
            }

            List<string> eventLogNameList = new List<string>();
            while (sqlDataReader.Read()) {
                // Names are trimmed, so the list holds the database's distinct values with
                // surrounding spaces removed.
                string eventLogName = sqlDataReader["archive_ntevent_log_name"].ToString().Trim();
                eventLogNameList.Add(eventLogName);
            }
            sqlDataReader.Close();
            callback(eventLogNameList);
        }
        #endregion

        #endregion

    }
}
