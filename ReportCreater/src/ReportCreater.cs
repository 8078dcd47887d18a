/*
 * Builds one report file per selected archive instance, and optionally a combined outline report,
 * from the options held in Property. Create runs under SyncRoot: it checks the licence, connects
 * to the archive database, expands min-max entries into instance IDs, drops instances already
 * recorded in resume mode, and loads customer data from a user info workbook or from a database
 * described in an XML file. For each instance it fetches the selected sections through
 * ReportDataCreater, then writes them through MhtmlReport or ExcelReport in the order StartOutput,
 * each Output* method, FinishOutput. CancelFlag is polled between steps, and a cancel or hard
 * failure ends the whole run with false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;


namespace ReportCreater
{
    class ReportCreater
    {
        // 利用製品コード
        public const int      PRODUCT_CODE  = 20400;    // 製品版
        public const int      PRODUCT_CODE_EX = 20401;  // 評価版

        // 利用ライセンス状態
        enum LicenseStatus
        {
            /// <summary>
            /// NONE makes Create return false before it opens any database connection; the other
            /// two values differ only in the EvaluationVersion flag passed to each report.
            /// </summary>
            NONE,                 // 未使用
            PRODUCT_VERSION,      // 製品版
            EVALUATION_VERSION,   // 評価版
        }
        /// <summary>
        /// Declared volatile so a value set from another thread is seen by CheckCancel inside the
        /// locked Create loop. It is only polled between steps, so a running query or section
        /// output finishes before the cancel takes effect.
        /// </summary>
        public volatile bool CancelFlag;   // true:中止要求あり
        /// <summary>
        /// Create holds this lock for its whole run and WaitForEnd takes the same lock, so
        /// WaitForEnd blocks until a running Create returns.
        /// </summary>
        private Object SyncRoot;          // 排他制御用


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReportCreater()
        {
            CancelFlag = false; SyncRoot = new Object();
        }


        /// <summary>
        /// 作成処理
        /// </summary>
        public bool Create()
        {
            // Everything below runs inside the lock, including all database queries and file
            // writes, so WaitForEnd on another thread waits for the complete run.
            lock (SyncRoot)
            {
                // ライセンスチェック
                if (CheckLicense() == LicenseStatus.NONE)
                {
                    // CheckLicense has already logged why the licence was rejected.
                    return false;
                }

                // アーカイブサーバに接続
                Logger.Info(Properties.Resources.MsgInfoConnectArchiveServer);
                // Null means either the password could not be obtained or the ArchiveDb
                // constructor threw a SqlException; both cases are logged inside
                // ConnectArchiveServer.
                ArchiveDb arc_db = ConnectArchiveServer();
                if (arc_db == null)
                {
                    return false;
                }

                // SRS番号指定が存在するか調べておく
                bool is_instance_set = false;
                // An entry containing '-' is a setup-id range rather than an instance ID. Every
                // such entry is scanned, so with several ranges the non-empty parts of later
                // entries overwrite earlier bounds.
                foreach (string item in Property.SelectedInstance)
                {
                    if (item.IndexOf("-") >= 0)
                    {
                       // "100-200" sets both bounds, "100-" sets only MinSetupId and "-200" only
                       // MaxSetupId. A second '-' stays in the upper part because the split stops
                       // after two pieces.
                       is_instance_set = true; string[] wk = item.Split(new char[] { '-' }, 2);  // 最初の一つのみ分割
                        if (!string.IsNullOrEmpty(wk[0])) Property.MinSetupId = wk[0];
                        if (!string.IsNullOrEmpty(wk[1])) Property.MaxSetupId = wk[1];
                    }
                }

                // SRS番号指定がある場合、期間指定されているか調べ、リストを更新する
                if (is_instance_set)
                {
                    // Only a bare "-" reaches this error, since any other range entry sets at
                    // least one bound.
                    if (string.IsNullOrEmpty(Property.MinSetupId) && string.IsNullOrEmpty(Property.MaxSetupId))
                    {
                        Logger.Error("レポートの出力対象が指定されていません。"); return false;
                    }

                    // Once any range entry exists, the whole list, plain IDs included, is replaced
                    // by what the archive returns for the bounds and the report period. The
                    // customer name and honorific lists are cleared because they pair with the old
                    // list by position.
                    Property.SelectedInstance.Clear();
                    Property.SelectedCustomerName.Clear();
                    Property.SelectedCustomerHonorific.Clear();
                    Property.SelectedInstance = arc_db.getInstanceSetupId(Property.MinSetupId, Property.MaxSetupId,
                        Property.OutputPeriodStart, Property.OutputPeriodEnd);
                    // A null result ends the run without a message here, while an empty list logs
                    // that there is nothing to output.
                    if (Property.SelectedInstance == null) return false;
                    if (Property.SelectedInstance.Count < 1)
                    {
                        Logger.Error("レポートの出力対象がありません。"); return false;
                    }
                }

                // 成功記録ファイルを読み込む（再開モードの時のみ内容を使用）
                ResumeReport success_report = null;
                // The success file is opened whenever a path is given, not only in resume mode, so
                // a normal run still records finished instances for a later resume.
                if (Property.SuccessInstanceFile.Length > 0)
                {
                    try
                    {
                        success_report = new ResumeReport(Property.SuccessInstanceFile, Property.ResumeMode);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.Message); return false;
                    }

                    // 再開モードの時は作成済みの機器は対象にしない
                    if (Property.ResumeMode)
                    {
                        Logger.Info("Resumeモードで実行中。");
                        List<string> resumeIdList = success_report.GetResumeInfo();
                        if (resumeIdList != null)
                        {
                            // The loop walks backwards so RemoveAt does not shift entries that
                            // have not been visited yet. The name and honorific lists lose the
                            // same index only when they are long enough, which keeps the pairing
                            // by position intact.
                            for (int indexToBeDeleted = Property.SelectedInstance.Count - 1; indexToBeDeleted >= 0; indexToBeDeleted--)
                            {
                                if (resumeIdList.Contains(Property.SelectedInstance[indexToBeDeleted]))
                                {
                                    Logger.Info($"出力スキップ。ID：{Property.SelectedInstance[indexToBeDeleted]}");
                                    Property.SelectedInstance.RemoveAt(indexToBeDeleted);
                                    if (Property.SelectedCustomerName.Count > indexToBeDeleted) Property.SelectedCustomerName.RemoveAt(indexToBeDeleted);
                                    if (Property.SelectedCustomerHonorific.Count > indexToBeDeleted) Property.SelectedCustomerHonorific.RemoveAt(indexToBeDeleted);
                                }
                            }
                        }
                        // The run fails when resume has removed every instance, because all of
                        // them were already finished.
                        if (Property.SelectedInstance.Count < 1)
                        {
                            Logger.Error("レポートの出力対象がありません。"); return false;
                        }
                    }
                }

                // レポート作成クラスの初期化
                ReportDataCreater report_data = new ReportDataCreater(arc_db);

                // 統合レポートのためのデータの保持
                List<AllReportData> all_report_data = new List<AllReportData>();

                // ユーザ情報ファイルを読む
                UserInfoExcel user_info_db = null;
                BOMUpdateDb  bom_update_db = null;
                // A user info workbook takes precedence. The database configured by
                // BomUpdateDbFile is consulted only when no workbook is given, so at most one of
                // user_info_db and bom_update_db is non-null.
                if (!string.IsNullOrEmpty(Property.UserInfoFile))
                {
                    Logger.Info(Properties.Resources.MsgInfoLoadUserInfoFile);
                    user_info_db = new UserInfoExcel();
                    if (user_info_db.Parse(Property.UserInfoFile) == false)
                    {
                        Logger.Error(Properties.Resources.MsgErrOpenUserInfoFile); return false;
                    }
                }
                else if (!string.IsNullOrEmpty(Property.BomUpdateDbFile))
                {   // BOM Update Server の設定ファイルがあるときは、BOM Update Serverに接続
                    Logger.Info("BOM Update Server情報を読み込んでいます。");
                    // Reads the XML settings into the BomUpdate* fields and connects. Null means
                    // the file or the connection failed, and the reason has already been logged.
                    bom_update_db = ConnectBOMUpdateDb();
                    if (bom_update_db == null) return false;
                }

                // 納入先情報変換先のBOM Update Serverファイル
                BomRefFile bom_refFile = null;
                // Constructor errors for the reference file end the run before any report is
                // written.
                if (!string.IsNullOrEmpty(Property.BomUpdateRefFile))
                {
                    try
                    {
                        bom_refFile = new BomRefFile(Property.BomUpdateRefFile);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("BOM Update Server 参照ファイルエラー：{0}", ex.Message); return false;
                    }
                }

                // Starts at -1 and is incremented at the top of every iteration, including
                // instances skipped below. It therefore always equals the instance's position in
                // SelectedInstance, which the portal name lists rely on.
                int portalIndex = -1;   // ポータル項目指定用のインデックス

                // 帳票作成
                foreach (string instanceId in Property.SelectedInstance)
                {
                    ++portalIndex;
                    // インスタンスIDからインスタンス情報（ユーザ情報を含む）を取得する
                    MachineInfo machine_info = arc_db.GetMachineInfo(instanceId);
                    // An instance the archive does not know is skipped without a message. It gets
                    // no file and does not appear in the outline report.
                    if (machine_info == null) continue;

                    // ファイル名決定
                    string file_path;
                    Logger.Info(Properties.Resources.MsgInfoReportStart, machine_info.InstanceName);

                    // Entry n of the portal lists overrides the customer name and honorific of the
                    // n-th instance. Lists shorter than the instance list leave the archive values
                    // in place.
                    if (Property.SelectedCustomerName.Count > portalIndex) machine_info.CustomerName = Property.SelectedCustomerName[portalIndex];            // ポータル入力の顧客名
                    if (Property.SelectedCustomerHonorific.Count > portalIndex) machine_info.CustomerHonorific = Property.SelectedCustomerHonorific[portalIndex]; // ポータル入力の顧客敬称

                    // The machine name is preferred for the file name. The instance name is used
                    // when the machine name is null or empty.
                    if (machine_info.MachineName != null && machine_info.MachineName.Length > 0)
                    {
                        file_path = GetReportFilePath(machine_info.MachineName);
                    }
                    else
                    {
                        file_path = GetReportFilePath(machine_info.InstanceName);
                    }

                    // Null comes only from an unsupported OutputType, which would fail identically
                    // for every instance, so the whole run stops.
                    if (file_path == null)
                    {  // ファイルパスの作り方を失敗した場合
                        return false;
                    }

                    // 日付付きのファイル名出力時(機能向上期の誓約書用)
                    if (Property.NFormatFileName) file_path = ReplaceNewFileName(file_path, machine_info.InstanceName, Property.OutputMonth.ToString("yyyyMM"));

                    // ユーザー情報取得時の処理
                    UserInfo user_info = null;
                    CustomerInfo customerData = null;
                    // When the workbook has a row for this instance name, that row replaces the
                    // customer name, including any portal value, fixes the honorific, replaces the
                    // machine name and moves the file under a company subfolder. Without a row,
                    // the earlier path and values stay.
                    if (user_info_db != null)
                    {
                        user_info = user_info_db.GetUserInfo(machine_info.InstanceName);
                        if (user_info != null)
                        {
                            // 機器情報をユーザー情報で補完
                            machine_info.CustomerName = user_info.CompanyName;   // 会社名はユーザー情報からのみ
                            machine_info.CustomerHonorific = "様";
                            machine_info.MachineName = user_info.ComputerName; // 情報シートに合わせて変更（機器名の出力方法の変更）
                            file_path = GetReportFilePath(user_info);
                            if (file_path == null)
                            {  // ファイルパスの作り方を失敗した場合
                                return false;
                            }
                            // 日付付きのファイル名出力時
                            if (Property.NFormatFileName) file_path = ReplaceNewFileName(file_path, machine_info.InstanceName, Property.OutputMonth.ToString("yyyyMM"));
                        }
                    }
                    else if (bom_update_db != null)
                    {
                        // BOM Update Server から情報を取得、情報シートの代替機能
                        try
                        {
                            // Any exception from the lookup ends the whole run rather than
                            // skipping this instance.
                            customerData = bom_update_db.getCustomerInfo(machine_info.InstanceName);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("BOM Update Server エラー： {0}", ex.Message);
                            return false;
                        }
                        if (customerData != null)
                        {
                            // Builds the same UserInfo shape the workbook path produces, so the
                            // outline report and the seal number handling need no separate branch
                            // for this source.
                            user_info = new UserInfo(customerData.SrsId, customerData.HostName, customerData.CustomerContractName, customerData.CustomerContractNo, customerData.CustomerSealNo, null);
                            machine_info.CustomerName = user_info.CompanyName;   // 会社名はユーザー情報からのみ
                            machine_info.CustomerHonorific = "様";
                            machine_info.MachineName = user_info.ComputerName; // 情報シートに合わせて変更（機器名の出力方法の変更）
                        }
                        // In this branch the file name always comes from the instance name and the
                        // report month through GetNFormatBaseName, whether or not customer data
                        // was found and regardless of NFormatFileName.
                        file_path = GetReportFilePath(machine_info.InstanceName, Property.OutputMonth.ToString("yyyyMM"));
                        if (file_path == null)
                        {  // ファイルパスの作り方を失敗した場合
                            return false;
                        }
                    }
                    // 概要取得
                    ReportSummaryData summary_data = null;
                    // Each section is fetched only when its feature key is selected; an unselected
                    // section keeps null, and the output phase passes that null on.
                    if (Property.SelectedFeature.Contains("NodeInstanceSummary"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetSummary);
                        summary_data = report_data.CreateReportSummaryData(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd);
                    }
                    // Cancelling during the fetch phase returns before any writer is created, so
                    // no file is started for this instance.
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // 点検比較取得
                    ReportCheckuComparison checkup_comparison = null;
                    if (Property.SelectedFeature.Contains("NodeCheckupComparison"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetCheckupComparison);
                        checkup_comparison = report_data.CreateCheckupComparison(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd);
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // グラフ取得
                    WatchValueString watch_valuestring = null;
                    List<ReportDetailData> detail_data_list = null;
                    if (Property.SelectedFeature.Contains("NodeGraph"))
                    {
                        // The same WatchValueString is filled here by the data creator and later
                        // handed to OutputDetail for the chart section.
                        watch_valuestring = new WatchValueString();
                        Logger.Info(Properties.Resources.MsgInfoGetChart);
                        detail_data_list = report_data.CreateReportDetailData(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd,
                            watch_valuestring);
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // ハードウェア情報取得
                    List<MachineBasicInfo> machine_basic_info_list = null;
                    if (Property.SelectedFeature.Contains("NodeBasicInfo"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetBasicInfo);
                        machine_basic_info_list = report_data.CreateMachineBasicInfoList(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd);
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // デバイス・ソフト取得
                    List<DeviceInfo> device_list = null;
                    List<SoftwareInfo> software_list = null;
                    // In diff mode a single call fetches both lists when either feature is
                    // selected. The list of an unselected feature is then set to null so the
                    // writer only sees data that was asked for.
                    if (Property.DiffDeviceSoftware)
                    {
                        if (Property.SelectedFeature.Contains("NodeDevice") || Property.SelectedFeature.Contains("NodeSoftware"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoGetDiffDeviceSoftware);
                            report_data.CreateDeviceSoftwareDiff(machine_info.InstanceId,
                                Property.OutputPeriodStart, Property.OutputPeriodEnd,
                                out device_list, out software_list);
                        }
                        if (!Property.SelectedFeature.Contains("NodeDevice"))
                        {
                            device_list = null;
                        }
                        if (!Property.SelectedFeature.Contains("NodeSoftware"))
                        {
                            software_list = null;
                        }
                    }
                    else
                    {
                        // Without diff mode, device and software lists are fetched by separate
                        // queries, with a cancel check in between.
                        if (Property.SelectedFeature.Contains("NodeDevice"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoGetDevice);
                            device_list = report_data.CreateDeviceInfoList(machine_info,
                                Property.OutputPeriodStart, Property.OutputPeriodEnd);
                        }
                        if (CheckCancel())
                        {
                            return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeSoftware"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoGetSoftware);
                            software_list = report_data.CreateSoftwareInfoList(machine_info,
                                Property.OutputPeriodStart, Property.OutputPeriodEnd);
                        }
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // プロセス情報取得
                    LineChart process_detail_process_agent = null;
                    LineChart process_detail_system = null;
                    LineChart process_detail_memory = null;
                    LineChart process_detail_handle = null;
                    List<ProcessDetailInfoList> process_detail_info = null;
                    if (Property.SelectedFeature.Contains("NodeProcessDetail"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetProcessDetail);
                        // Fills four line charts and the per-process list through out parameters;
                        // all five stay null when the feature is not selected.
                        report_data.CreateProcessDetailDataList(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd,
                            out process_detail_process_agent, out process_detail_system,
                            out process_detail_memory, out process_detail_handle, out process_detail_info);
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // SQL Server情報取得
                    SQLServerInfoList sql_server_info = null;
                    if (Property.SelectedFeature.Contains("NodeSqlServer"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetSqlServer);
                        // Holds current and earlier-period service data and table details; the
                        // output phase pairs them by service name.
                        sql_server_info = report_data.CreateSqlServerReport(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd);
                    }
                    if (CheckCancel()) return false;

                    // ディスククォータ情報取得
                    List<DiskQuotaDomainInfo> disk_quota_instance_info = null;
                    List<DiskQuotaUserInfo> disk_quota_user_info = null;
                    List<DiskQuotaDomainInfo> disk_quota_instance_info_last = null;
                    List<DiskQuotaUserInfo> disk_quota_user_info_last = null;
                    if (Property.SelectedFeature.Contains("NodeDiskQuota"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetDiskQuota);

                        report_data.CreateDiskQuotaInfoList(machine_info,
                            Property.OutputPeriodStart, Property.OutputPeriodEnd,
                            out disk_quota_instance_info, out disk_quota_user_info);
                        // Only the current-period lists are sorted. The previous-period lists are
                        // fetched for the period that GetLastTimesPeriod derives from the report
                        // bounds, and are passed to the writer for comparison.
                        disk_quota_instance_info.Sort();
                        disk_quota_user_info.Sort();

                        report_data.GetLastTimesPeriod(Property.OutputPeriodStart,
                        Property.OutputPeriodEnd, out DateTime targetStart, out DateTime targetEnd);
                        report_data.CreateDiskQuotaInfoList(machine_info,
                            targetStart, targetEnd,
                            out disk_quota_instance_info_last, out disk_quota_user_info_last);
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // イベントログ情報取得
                    bool is_event_log = false;
                    // Event log data is wanted when NodeEventLogSummary or any key of the form
                    // "__Name__" is selected. The pattern needs at least one character between the
                    // double underscores, so "____" does not match.
                    foreach (string key in Property.SelectedFeature)
                    {
                        if (Regex.IsMatch(key, @"^__(.+)__$") || key == "NodeEventLogSummary")
                        {
                            is_event_log = true; break;
                        }
                    }

                    List<EventLogData> event_log_data_list = null;
                    if (is_event_log)
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetEventLogSummary);

                        // Only logs the archive lists for the period can be reported. A "__Name__"
                        // key for a log missing from this list yields nothing.
                        List<String> log_name_list = arc_db.GetEventLogNameList(
                            Property.OutputPeriodStart, Property.OutputPeriodEnd);

                        Dictionary<string, List<EventLogNum>> event_log_num_list_dic =
                            new Dictionary<string, List<EventLogNum>>();
                        Dictionary<string, List<EventErrorLogInfo>> event_error_log_info_list_dic =
                            new Dictionary<string, List<EventErrorLogInfo>>();
                        foreach (string log_name in log_name_list)
                        {
                            // NodeEventLogSummary selects every listed log; otherwise a log is
                            // taken only when its own "__Name__" key is selected.
                            if (Property.SelectedFeature.Contains("NodeEventLogSummary") ||
                                Property.SelectedFeature.Contains("__" + log_name + "__"))
                            {
                                // The same variable is passed by ref to both calls for this log,
                                // so whatever the count query leaves in it reaches the error-list
                                // query. It is reset to null for each log.
                                List<EventLogInfo> event_info_list = null;
                                event_log_num_list_dic.Add(log_name, report_data.GetEventLogNumList(
                                    machine_info,
                                    log_name,
                                    Property.OutputPeriodStart, Property.OutputPeriodEnd,
                                    ref event_info_list));
                                event_error_log_info_list_dic.Add(log_name, report_data.GetEventErrorLogList(
                                    machine_info,
                                    log_name,
                                    Property.OutputPeriodStart, Property.OutputPeriodEnd,
                                    ref event_info_list));
                            }
                        }
                        event_log_data_list = new List<EventLogData>();
                        foreach (KeyValuePair<string, List<EventLogNum>> kvp in event_log_num_list_dic)
                        {
                            string log_name = kvp.Key;
                            List<EventLogNum> event_num_info_list = kvp.Value;
                            List<EventErrorLogInfo> event_error_info_list = event_error_log_info_list_dic[log_name];
                            // Logs with no count entries are dropped. If every log is dropped the
                            // list is empty but not null, and OutputEventLog decides whether that
                            // counts as data.
                            if (event_num_info_list.Count > 0)
                            {
                                event_log_data_list.Add(new EventLogData(
                                    log_name, event_num_info_list, event_error_info_list));
                            }
                        }
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    List<EventLogDetail> event_log_detail = null;
                    if (Property.SelectedFeature.Contains("NodeEventLogDetail"))
                    {
                        Logger.Info(Properties.Resources.MsgInfoGetSecurityLogDetail);
                        // The detail section is always built from the Security log, whatever event
                        // log keys are selected.
                        event_log_detail = report_data.CreateEventLogDetail(machine_info, "Security",
                            Property.OutputPeriodStart, Property.OutputPeriodEnd);
                    }
                    if (CheckCancel())
                    {
                        return false;
                    }

                    // 全体レポート用のデータを保持
                    AllReportData all_report = new AllReportData();
                    all_report.UserInfo = user_info;
                    all_report.MachineInfo = machine_info;
                    all_report.SummaryData = summary_data;
                    all_report.DeviceInfoList = device_list;
                    all_report.SoftwareInfoList = software_list;
                    // Every instance that passed the machine info lookup is kept for the outline
                    // report, even when its own file ends up with no data.
                    all_report_data.Add(all_report);

                    // フォーマットデータ作成
                    ReportFormatData format_info = new ReportFormatData();
                    format_info.MachineName = machine_info.MachineName;
                    // Product codes 20100/20101 mark Windows, 21100/21101 Linux and 22100/22101
                    // VMware; every other code gives NONE.
                    format_info.MachineType = (machine_info.ProductCode == "20100" || machine_info.ProductCode == "20101") ?
                        ReportFormatData.InstanceType.Windows :
                        (machine_info.ProductCode == "21100" || machine_info.ProductCode == "21101") ?
                        ReportFormatData.InstanceType.Linux :
                        (machine_info.ProductCode == "22100" || machine_info.ProductCode == "22101") ?
                        ReportFormatData.InstanceType.VMware : ReportFormatData.InstanceType.NONE;
                    // A seal number exists only when customer data came from the workbook or the
                    // database lookup.
                    format_info.SealNumber = (user_info != null) ? user_info.SealNumber : null;
                    format_info.IssueMonth = Property.OutputMonth;
                    format_info.StartDate = Property.OutputPeriodStart;
                    format_info.EndDate = Property.OutputPeriodEnd;
                    format_info.MachineInfo = machine_info;
                    // CheckLicense runs again for each report. An evaluation licence, or one that
                    // is rejected at this point, marks the report as an evaluation version, and a
                    // rejection also logs an error.
                    format_info.EvaluationVersion = (CheckLicense() != LicenseStatus.PRODUCT_VERSION); // 評価版？
                    format_info.LogoFile = Property.LogoImageFile;
                    format_info.FontName = Property.FontName;
                    // Colours travel to the writer as ARGB integers taken from the parsed Property
                    // colours.
                    format_info.ColorText = Property.ColorText.ToArgb();
                    format_info.ColorBack = Property.ColorBack.ToArgb();
                    format_info.ColorTitleText = Property.ColorTitleText.ToArgb();
                    format_info.ColorTitleBack = Property.ColorTitleBack.ToArgb();
                    format_info.ColorCaptionText = Property.ColorCaptionText.ToArgb();
                    format_info.ColorCaptionBack = Property.ColorCaptionBack.ToArgb();
                    format_info.ColorTableHeaderText = Property.ColorTableHeaderText.ToArgb();
                    format_info.ColorTableHeaderBack = Property.ColorTableHeaderBack.ToArgb();
                    format_info.ColorTableText = Property.ColorTableText.ToArgb();
                    format_info.ColorTableBackOdd = Property.ColorTableBackOdd.ToArgb();
                    format_info.ColorTableBackEven = Property.ColorTableBackEven.ToArgb();
                    format_info.ColorTableLine = Property.ColorTableLine.ToArgb();
                    format_info.ColorTableBackWarning = Property.ColorTableBackWarning.ToArgb();
                    format_info.ColorCommentText = Property.ColorCommentText.ToArgb();
                    format_info.ColorCommentBack = Property.ColorCommentBack.ToArgb();
                    format_info.ColorChartLine = Property.ColorChartLine.ToArgb();
                    format_info.ColorChartFore1 = Property.ColorChartFore1.ToArgb();
                    format_info.ColorChartFore2 = Property.ColorChartFore2.ToArgb();
                    format_info.ColorChartBack1 = Property.ColorChartBack1.ToArgb();
                    format_info.ColorChartBack2 = Property.ColorChartBack2.ToArgb();
                    format_info.ColorLineChartLine = Property.ColorLineChartLine.ToArgb();
                    format_info.ColorLineChartFore1 = Property.ColorLineChartFore1.ToArgb();
                    format_info.ColorLineChartFore2 = Property.ColorLineChartFore2.ToArgb();
                    format_info.ColorLineChartBack1 = Property.ColorLineChartBack1.ToArgb();
                    format_info.ColorLineChartBack2 = Property.ColorLineChartBack2.ToArgb();
                    format_info.ColorBarChartLine = Property.ColorBarChartLine.ToArgb();
                    format_info.ColorBarChartBack1 = Property.ColorBarChartBack1.ToArgb();
                    format_info.ColorBarChartBack2 = Property.ColorBarChartBack2.ToArgb();

                    // 作成
                    try
                    {
                        // Becomes true when at least one selected section reports data. It decides
                        // whether the file is finished and recorded.
                        bool has_data = false;

                        // レポート出力クラスの初期化
                        ReportBase report = null;
                        // Any OutputType other than MHTML goes to ExcelReport. Unsupported types
                        // were already rejected when the file path was built, and ExcelReport
                        // receives the PDF, XLSX and XLS variants alike.
                        if (Property.OutputType == Properties.Resources.MHTML)
                        {
                            report = new MhtmlReport(Path.GetDirectoryName(file_path),
                                Path.GetFileName(file_path));
                        }
                        else
                        {
                            report = new ExcelReport(Path.GetDirectoryName(file_path),
                                Path.GetFileName(file_path));
                        }
                        report.StartOutput(format_info);

                        // Every cancel exit after StartOutput calls FinishOutput first, so the
                        // writer is finished before Create returns.
                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        // A selected section logs and warns when the writer reports no data. An
                        // unselected section is still written with its null data and the result is
                        // ignored, so the writer sees every section call in the same order every
                        // time.
                        if (Property.SelectedFeature.Contains("NodeInstanceSummary"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputSummary);
                            if (!report.OutputSummary(summary_data))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataSummary, machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputSummary(summary_data);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeCheckupComparison"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputCheckupComparison);
                            if (!report.OutputCheckupComparison(checkup_comparison))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataCheckupComparison, machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputCheckupComparison(checkup_comparison);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeGraph"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputChart);
                            // The delimit flag and the WatchValueString are passed whether or not
                            // charts were selected.
                            if (!report.OutputDetail(detail_data_list,
                                Property.OutputDetailDelimit,
                                watch_valuestring))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataChart,
                                    machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputDetail(detail_data_list,
                                Property.OutputDetailDelimit,
                                watch_valuestring);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeBasicInfo"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputBasicInfo);
                            if (!report.OutputMachineBasicInfo(machine_basic_info_list))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataBasicInfo,
                                    machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputMachineBasicInfo(machine_basic_info_list);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        // In diff mode one combined section replaces the separate device and
                        // software sections; the writer never gets both forms for one report.
                        if (Property.DiffDeviceSoftware)
                        {
                            if (Property.SelectedFeature.Contains("NodeDevice") ||
                                Property.SelectedFeature.Contains("NodeSoftware"))
                            {
                                Logger.Info(Properties.Resources.MsgInfoOutputDiffDeviceSoftware);
                                if (!report.OutputDiffDeviceSoftware(device_list, software_list))
                                {
                                    Logger.Warning(Properties.Resources.MsgWarningNodataDiffDeviceSoftware, machine_info.InstanceName);
                                }
                                else
                                {
                                    has_data = true;
                                }
                            }
                            else
                            {
                                report.OutputDiffDeviceSoftware(device_list, software_list);
                            }
                        }
                        else
                        {
                            if (Property.SelectedFeature.Contains("NodeDevice"))
                            {
                                Logger.Info(Properties.Resources.MsgInfoOutputDevice);
                                if (!report.OutputDevice(device_list))
                                {
                                    Logger.Warning(Properties.Resources.MsgWarningNodataDevice,
                                        machine_info.InstanceName);
                                }
                                else
                                {
                                    has_data = true;
                                }
                            }
                            else
                            {
                                report.OutputDevice(device_list);
                            }

                            if (CheckCancel())
                            {
                                report.FinishOutput(); return false;
                            }

                            if (Property.SelectedFeature.Contains("NodeSoftware"))
                            {
                                Logger.Info(Properties.Resources.MsgInfoOutputSoftware);
                                if (!report.OutputSoftware(software_list))
                                {
                                    Logger.Warning(Properties.Resources.MsgWarningNodataSoftware,
                                        machine_info.InstanceName);
                                }
                                else
                                {
                                    has_data = true;
                                }
                            }
                            else
                            {
                                report.OutputSoftware(software_list);
                            }
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeProcessDetail"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputProcessDetail);
                            if (!report.OutputProcessDetail(process_detail_process_agent,
                                                process_detail_system,
                                                process_detail_memory,
                                                process_detail_handle,
                                                process_detail_info))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataProcessDetail,
                                    machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputProcessDetail(process_detail_process_agent,
                                                process_detail_system,
                                                process_detail_memory,
                                                process_detail_handle,
                                                process_detail_info);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeSqlServer"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputSqlServer);
                            int sql_server_output_count = 0;
                            // Each service in the current data gets its own OutputSqlServer call.
                            // The section counts as having data when at least one call returns
                            // true.
                            if (sql_server_info != null && sql_server_info.DataList != null)
                            {
                                foreach (SqlServerInfo info in sql_server_info.DataList)
                                {
                                    string service_name = info.ServiceName;
                                    Logger.Debug("　　{0}の出力", service_name);
                                    // 過去データの取得
                                    SqlServerInfo info_last = null;
                                    // The earlier-period entry is matched by exact service name,
                                    // and the first match wins; with no match the writer gets null
                                    // for the previous values.
                                    foreach (SqlServerInfo last in sql_server_info.DataListLast)
                                    {
                                        if (last.ServiceName == service_name)
                                        {
                                            info_last = last; break;
                                        }
                                    }

                                    // サービス名をを最後の$記号の後ろに変更
                                    string last_service_name = service_name;
                                    // A named instance service such as "MSSQL$SALES" becomes
                                    // "SALES" so it matches the instance names in the table detail
                                    // lists. A service name without that prefix is compared
                                    // unchanged.
                                    Match match_service_name = Regex.Match(last_service_name, @"^MSSQL\$(.*)$");
                                    if (match_service_name.Success)
                                    {
                                        last_service_name = (match_service_name.Groups[1].Value);
                                    }

                                    // テーブルサイズの取得
                                    SqlServerTableDetails table_details = null, table_details_last = null, table_details_before_last = null;
                                    // Current, last and before-last table details are each looked
                                    // up by the stripped name. Any of them may stay null when that
                                    // period has no entry.
                                    foreach (SqlServerTableDetails details in sql_server_info.TableDetailsList)
                                    {
                                        if (details.InstanceName == last_service_name)
                                        {
                                            table_details = details; break;
                                        }
                                    }
                                    foreach (SqlServerTableDetails details in sql_server_info.TableDetailsListLast)
                                    {
                                        if (details.InstanceName == last_service_name)
                                        {
                                            table_details_last = details; break;
                                        }
                                    }
                                    foreach (SqlServerTableDetails details in sql_server_info.TableDetailsListBeforeLast)
                                    {
                                        if (details.InstanceName == last_service_name)
                                        {
                                            table_details_before_last = details; break;
                                        }
                                    }

                                    // 出力 テーブルサイズを直接参照する
                                    if (report.OutputSqlServer(
                                        info,
                                        info_last, table_details, table_details_last, table_details_before_last))
                                    {
                                        ++sql_server_output_count;
                                    }
                                }
                            }
                            // A zero count, including when no service data was fetched at all,
                            // logs the no-data warning.
                            if (sql_server_output_count == 0)
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataSqlServer,
                                    machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            // When the section is unselected it is called once with all nulls,
                            // keeping the fixed call sequence.
                            report.OutputSqlServer(null, null, null, null, null);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeDiskQuota"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputDiskQuota);
                            if (!report.OutputDiskQuota(disk_quota_instance_info,
                                 disk_quota_user_info,
                                 disk_quota_instance_info_last,
                                 disk_quota_user_info_last))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataDiskQuota,
                                    machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputDiskQuota(disk_quota_instance_info,
                                 disk_quota_user_info,
                                 disk_quota_instance_info_last,
                                 disk_quota_user_info_last);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        // Gated by is_event_log rather than one feature key, so a single
                        // "__Name__" selection enables the summary section.
                        if (is_event_log)
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputEventLogSummary);
                            if (!report.OutputEventLog(event_log_data_list))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataEventLogSummary,
                                    machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputEventLog(event_log_data_list);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }

                        if (Property.SelectedFeature.Contains("NodeEventLogDetail"))
                        {
                            Logger.Info(Properties.Resources.MsgInfoOutputSecurityLogDetail);
                            // Logs a warning only when the detail section is selected and the
                            // writer reports no Security log data.
                            if (!report.OutputEventLogDetail(event_log_detail))
                            {
                                Logger.Warning(Properties.Resources.MsgWarningNodataSecurityLogDetail,
                                machine_info.InstanceName);
                            }
                            else
                            {
                                has_data = true;
                            }
                        }
                        else
                        {
                            report.OutputEventLogDetail(event_log_detail);
                        }

                        if (CheckCancel())
                        {
                            report.FinishOutput(); return false;
                        }
                        // Only a report with data is finished and recorded. When no section had
                        // data, FinishOutput is not called and nothing goes to the success or
                        // reference files.
                        if (has_data)
                        {
                            report.FinishOutput();
                            // Resumeで使う成功記録ファイルの書き込み
                            Logger.Info(Properties.Resources.MsgInfoSaveFile);
                            // The success record is written only after FinishOutput. A failed
                            // write is a warning and does not stop the run.
                            if (success_report != null)
                            {
                                if (!success_report.WriteResumeInfo(instanceId))
                                {
                                    Logger.Warning("Resumeファイルの書き込みに失敗しました。(ID：{0})", instanceId);
                                }
                                else
                                {
                                    Logger.Info("Resumeファイルの書き込み終了。(ID：{0})", instanceId);
                                }
                            }
                            // BOM Update Server用の参照ファイル出力を行う場合
                            // レポートの完了までは処理しない
                            if (bom_refFile != null)
                            {
                                // The reference entry is written only for a finished report. A
                                // missing customer record is logged to the reference file's error
                                // log, while any exception here ends the whole run.
                                try
                                {
                                    if (customerData != null)
                                    {
                                        // 変換元に情報がある場合
                                        if (!bom_refFile.WriteCustomerInfo(customerData, file_path, out string errMess))
                                        {
                                            bom_refFile.WriteErrLog(errMess);
                                        }
                                        else
                                        {
                                            Logger.Info("参照ファイルの書き込み終了。(SRS：{0})", customerData.SrsId);
                                        }
                                    }
                                    else
                                    {
                                        bom_refFile.WriteErrLog(string.Format(
                                            "BOM Update Server から情報が取得できませんでした。SRS番号：{0}, レポートファイル：{1}",
                                            machine_info.InstanceName, file_path));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error("参照ファイルの書き込みに失敗しました。：{0}", ex.Message); return false;
                                }
                            }
                        }
                        else
                        {
                            Logger.Warning(Properties.Resources.MsgWarningNodata, machine_info.InstanceName);
                        }
                    }
                    catch (COMException ex)
                    {
                        // A COMException from any step in this try ends the whole run; other
                        // exception types are not caught here.
                        Logger.Fatal(Properties.Resources.MsgErrComException + "\n" + ex.Message);
                        return false;
                    }
                }

                // 全体レポートの作成
                if (Property.SelectedFeature.Contains("NodeInstanceOutline"))
                {
                    Logger.Info(Properties.Resources.MsgInfoOutputWholeReport);

                    // ファイルパス取得
                    string file_path = GetReportFilePath("InstanceOutline");
                    if (file_path == null)
                    {
                        return false;
                    }

                    // レポートの初期化
                    ReportFormatData format_info = new ReportFormatData();
                    // The outline has no single machine, so MachineName is empty, MachineInfo is
                    // null and MachineType keeps its default.
                    format_info.MachineName = "";
                    format_info.IssueMonth = Property.OutputMonth;
                    format_info.StartDate = Property.OutputPeriodStart;
                    format_info.EndDate = Property.OutputPeriodEnd;
                    format_info.MachineInfo = null;
                    format_info.EvaluationVersion = (CheckLicense() != LicenseStatus.PRODUCT_VERSION); // 評価版？
                    format_info.LogoFile = Property.LogoImageFile;
                    format_info.FontName = Property.FontName;
                    format_info.ColorText = Property.ColorText.ToArgb();
                    format_info.ColorBack = Property.ColorBack.ToArgb();
                    format_info.ColorTitleText = Property.ColorTitleText.ToArgb();
                    format_info.ColorTitleBack = Property.ColorTitleBack.ToArgb();
                    format_info.ColorCaptionText = Property.ColorCaptionText.ToArgb();
                    format_info.ColorCaptionBack = Property.ColorCaptionBack.ToArgb();
                    format_info.ColorTableHeaderText = Property.ColorTableHeaderText.ToArgb();
                    format_info.ColorTableHeaderBack = Property.ColorTableHeaderBack.ToArgb();
                    format_info.ColorTableText = Property.ColorTableText.ToArgb();
                    format_info.ColorTableBackOdd = Property.ColorTableBackOdd.ToArgb();
                    format_info.ColorTableBackEven = Property.ColorTableBackEven.ToArgb();
                    format_info.ColorTableLine = Property.ColorTableLine.ToArgb();
                    format_info.ColorTableBackWarning = Property.ColorTableBackWarning.ToArgb();
                    format_info.ColorCommentText = Property.ColorCommentText.ToArgb();
                    format_info.ColorCommentBack = Property.ColorCommentBack.ToArgb();
                    format_info.ColorChartLine = Property.ColorChartLine.ToArgb();
                    format_info.ColorChartFore1 = Property.ColorChartFore1.ToArgb();
                    format_info.ColorChartFore2 = Property.ColorChartFore2.ToArgb();
                    format_info.ColorChartBack1 = Property.ColorChartBack1.ToArgb();
                    format_info.ColorChartBack2 = Property.ColorChartBack2.ToArgb();
                    format_info.ColorLineChartLine = Property.ColorLineChartLine.ToArgb();
                    format_info.ColorLineChartFore1 = Property.ColorLineChartFore1.ToArgb();
                    format_info.ColorLineChartFore2 = Property.ColorLineChartFore2.ToArgb();
                    format_info.ColorLineChartBack1 = Property.ColorLineChartBack1.ToArgb();
                    format_info.ColorLineChartBack2 = Property.ColorLineChartBack2.ToArgb();
                    format_info.ColorBarChartLine = Property.ColorBarChartLine.ToArgb();
                    format_info.ColorBarChartBack1 = Property.ColorBarChartBack1.ToArgb();
                    format_info.ColorBarChartBack2 = Property.ColorBarChartBack2.ToArgb();

                    // レポートの作成
                    ReportBase report = null;
                    if (Property.OutputType == Properties.Resources.MHTML)
                    {
                        report = new MhtmlReport(Path.GetDirectoryName(file_path),
                            Path.GetFileName(file_path));
                    }
                    else
                    {
                        report = new ExcelReport(Path.GetDirectoryName(file_path),
                            Path.GetFileName(file_path));
                    }
                    report.StartOutput(format_info);
                    // The outline is written from every instance gathered in the loop; its result
                    // is ignored and the file is finished either way.
                    report.OutputWholeSummary(all_report_data);

                    // 保存
                    report.FinishOutput();
                }
                // Reached only when every instance either completed, had no data, or was skipped
                // for unknown machine info.
                Logger.Info(Properties.Resources.MsgInfoReportFinished);
                return true;
            }
        }


        /// <summary>
        /// 処理終了待ち合わせ
        /// </summary>
        public void WaitForEnd()
        {
            // Blocks while Create holds the lock, then warns if a cancel was requested during the
            // run.
            lock (SyncRoot)
            {
                if (CancelFlag)
                {
                    Logger.Warning(Properties.Resources.MsgCanceled);
                }
            }
        }


        /// <summary>
        /// ライセンスチェック
        /// </summary>
        private LicenseStatus CheckLicense()
        {
            int product_code, term_validity, mark, usercount;
            LicenseStatus ret = LicenseStatus.NONE;

            // Decodes product code, term validity, mark and user count from the licence key. A key
            // that fails to decode is rejected before any other check.
            if (License.GetLicenceKey(Property.LicenseKey, out product_code, out term_validity, out mark, out usercount) == false)
            {
                Logger.Error(Properties.Resources.MsgErrInvalidLicense);
                return LicenseStatus.NONE;
            }

            DateTime expire;
            // Data must decode into an expiry date. A term validity of 4095 skips the comparison
            // with the current time; any other value rejects an expiry in the past.
            if (License.GetTermValidity(Property.Data, out expire) == false ||
                (term_validity != 4095 && expire < DateTime.Now))
            {
                Logger.Error(Properties.Resources.MsgErrInvalidLicense);
                return LicenseStatus.NONE;    // ライセンス期限切れ
            }

            // The mark is read from the command line, not from the decoded key, and anything other
            // than "0" is rejected.
            if (Property.Mark != "0")  // ライセンスマーク
            {
                Logger.Error(Properties.Resources.MsgErrInvalidLicense);
                return LicenseStatus.NONE;
            }

            if (product_code == PRODUCT_CODE)
            {
                ret = LicenseStatus.PRODUCT_VERSION;
            }
            else if (product_code == PRODUCT_CODE_EX)
            {
                ret = LicenseStatus.EVALUATION_VERSION;
            }
            else
            {
                return LicenseStatus.NONE;
            }

            return ret;
        }


        /// <summary>
        /// アーカイブDBに接続
        /// パスワードは内部で復号し取得する。
        /// </summary>
        /// returns 接続結果：null=接続失敗
        private ArchiveDb ConnectArchiveServer()
        {
            ArchiveDb arc_db = null;

            // No connection is attempted when the password cannot be obtained, for example when
            // decryption fails.
            string password = GetArchiveServerPassword();
            if (password == null)
            {
                return null;
            }

            // Only SqlException is caught and turned into null; other exception types from the
            // constructor leave Create.
            try
            {
                arc_db = new ArchiveDb(Property.ArchiveServer, Property.ArchiveServerDbName,
                    Property.ArchiveServerUser, password,
                    Property.DbConnectTimeout, Property.DbCommandTimeout);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.Error("DB Error: {0}", ex.Message);
                return null;
            }

            return arc_db;
        }


        /// <summary>
        /// アーカイブDBのパスワードを取得する
        /// </summary>
        /// returns パスワード：null=取得失敗
        private string GetArchiveServerPassword()
        {
            string password = null;
            Crypt crypt = new Crypt();
            // The encrypted password takes precedence whenever it is non-empty. A null result from
            // Decrypt is turned into an exception so it shares the error path with a throwing
            // Decrypt.
            if (Property.ArchiveServerPassword != null && Property.ArchiveServerPassword.Length > 0)
            {
                try
                {
                    password = crypt.Decrypt(Property.ArchiveServerPassword);
                    if (password == null)
                        throw new Exception();
                }
                catch
                {
                    Logger.Error(Properties.Resources.MsgErrDecodePassword);
                    return null;
                }
            }
            else
            {
                // Parse guarantees that at least one of the two password options is non-empty, so
                // this value is non-empty when reached.
                password = Property.ArchiveServerPasswordPlane;
            }
            return password;
        }


        /// <summary>
        /// 成果物ファイルパスを作成して返す。
        /// サブフォルダは付けない
        /// </summary>
        /// <param name="machineName">機器名</param>
        /// returns ファイルパス：null=不正なフォーマット
        private string GetReportFilePath(string machineName)
        {
            string file_name = null;
            string file_path = null;

            // The extension is chosen by exact match against the resource strings; MHTML, PDF,
            // XLSX and XLS are the only accepted output types.
            string extension = "";
            if (Property.OutputType == Properties.Resources.MHTML)
            {
                extension = "mht";
            }
            else if (Property.OutputType == Properties.Resources.ExcelPDF)
            {
                extension = "pdf";
            }
            else if (Property.OutputType == Properties.Resources.ExcelXLSX)
            {
                extension = "xlsx";
            }
            else if (Property.OutputType == Properties.Resources.Excel)
            {
                extension = "xls";
            }
            else
            {
                Logger.Error(Properties.Resources.MsgErrUnsupportedFormat);
                return null;
            }

            // With overwrite on, an existing file at the final path is deleted now, before the
            // writer is created, so the report starts from a new file.
            if (Property.OutputFileOverWrite)
            {
                // 上書き保存する場合、重複しない番号にしない。
                file_name = String.Format("{0}_{1}.{2}",
                    machineName, Property.OutputMonth.ToString("yyyyMM"), extension);
                file_path = System.IO.Path.Combine(Property.OutputFolderPath,
                    file_name);
                if (File.Exists(file_path))
                {
                    File.Delete(file_path);
                }
            }
            else
            {
                // 上書き保存しない場合、ファイル名が重複しないように末尾に番号をつける。
                int index = 1;
                while (true)
                {
                    file_name = String.Format("{0}_{1}{2}.{3}",
                        machineName, Property.OutputMonth.ToString("yyyyMM"),
                        (index == 1) ? "" : "(" + index + ")", extension);
                    file_path = System.IO.Path.Combine(Property.OutputFolderPath,
                        file_name);
                    if (!File.Exists(file_path))
                    {
                        break;
                    }
                    ++index;
                }
            }
            return file_path;
        }

        /// <summary>
        /// ファイル名を日付付きの形式に置き換えたファイルパスを返す。(誓約書対応版)
        /// </summary>
        /// returns ファイルパス
        private string ReplaceNewFileName(string filePath, string srsId, string outputMonth)
        {
            // Keeps the directory and extension of the given path and replaces only the base name
            // with the one GetNFormatBaseName builds from the instance ID and month.
            string path_temp = Path.GetDirectoryName(filePath);
            string extension = Path.GetExtension(filePath);
            string file_path = null;
            string file_name = null;
            string base_name = BomRefFile.GetNFormatBaseName(srsId, outputMonth);


            file_name = String.Format("{0}{1}", base_name, extension);
            file_path = System.IO.Path.Combine(path_temp, file_name);
            if (Property.OutputFileOverWrite)
            {
                if (File.Exists(file_path))
                {
                    File.Delete(file_path);
                }
            }
            else
            {
                // 上書き保存しない場合、ファイル名が重複しないように末尾に番号をつける。
                int index = 2;
                while (File.Exists(file_path))
                {
                    file_name = String.Format("{0}{1}{2}",
                        base_name,
                        "(" + index + ")", extension);
                    file_path = System.IO.Path.Combine(path_temp, file_name);
                    index++;
                }
            }


            return file_path;
        }



        /// <summary>
        /// 成果物ファイルパスを作成して返す。(誓約書対応の日付付き専用SRSを含んだファイル名取得用)
        /// サブフォルダは付けない
        /// </summary>
        /// <param name="srsId">SRS番号</param>
        /// <param name="outputMonth">出力年月</param>
        /// returns ファイルパス：null=不正なフォーマット
        private string GetReportFilePath(string srsId, string outputMonth)
        {
            string file_path = null;
            string base_name = null;
            string extension = "";
            if (Property.OutputType == Properties.Resources.MHTML)
            {
                extension = "mht";
            }
            else if (Property.OutputType == Properties.Resources.ExcelPDF)
            {
                extension = "pdf";
            }
            else if (Property.OutputType == Properties.Resources.ExcelXLSX)
            {
                extension = "xlsx";
            }
            else if (Property.OutputType == Properties.Resources.Excel)
            {
                extension = "xls";
            }
            else
            {
                Logger.Error(Properties.Resources.MsgErrUnsupportedFormat);
                return null;
            }


            // The base name is built from the SRS number and month; it is combined with the output
            // folder, and the resulting folder is created if it does not yet exist.
            base_name = BomRefFile.GetNFormatBaseName(srsId, outputMonth);

            file_path = Path.Combine(Property.OutputFolderPath, String.Format("{0}.{1}", base_name, extension));

            string folderString = Path.GetDirectoryName(file_path);
            if (!Directory.Exists(folderString))
            {
                Directory.CreateDirectory(folderString);
            }

            if (Property.OutputFileOverWrite)
            {
                // 上書き保存する場合、重複しない番号にしない。
                if (File.Exists(file_path))
                {
                    File.Delete(file_path);
                }
            }
            else
            {
                // 上書き保存しない場合、ファイル名が重複しないように末尾に番号をつける。
                int index = 2;
                // As in ReplaceNewFileName, the suffix starts at (2) and grows until a free name
                // is found.
                while (File.Exists(file_path))
                {
                    file_path = Path.Combine(Property.OutputFolderPath, String.Format("{0}{1}.{2}",
                        base_name,
                        "(" + index + ")", extension));
                    index++;
                }
            }
            return file_path;
        }


        /// <summary>
        /// 成果物ファイルパスを作成して返す。
        /// 企業名の下フォルダに成果物をつくる
        /// </summary>
        /// <param name="userInfo">ユーザ情報</param>
        /// returns ファイルパス：null=不正なフォーマット
        private string GetReportFilePath(UserInfo userInfo)
        {
            string file_name = null;
            string file_path = null;

            string extension = "";
            if (Property.OutputType == Properties.Resources.MHTML)
            {
                extension = "mht";
            }
            else if (Property.OutputType == Properties.Resources.ExcelPDF)
            {
                extension = "pdf";
            }
            else if (Property.OutputType == Properties.Resources.ExcelXLSX)
            {
                extension = "xlsx";
            }
            else if (Property.OutputType == Properties.Resources.Excel)
            {
                extension = "xls";
            }
            else
            {
                Logger.Error(Properties.Resources.MsgErrUnsupportedFormat);
                return null;
            }

            // The company name forms a subfolder named from the contract number and company name,
            // which is created on demand before the existence check.
            if (Property.OutputFileOverWrite)
            {
                // 上書き保存する場合、重複しない番号にしない。

                // 契約番号_会社名\契約番号_シール番号_機器名_yyyyMM.拡張子で保存
                file_name = String.Format("{0}_{1}" + Path.DirectorySeparatorChar + "{0}_{2}_{3}_{4}.{5}", userInfo.ContractNumber, userInfo.CompanyName,
                    userInfo.SealNumber, userInfo.ComputerName, Property.OutputMonth.ToString("yyyyMM"), extension);
                file_path = System.IO.Path.Combine(Property.OutputFolderPath, file_name);
                string folderString = Path.GetDirectoryName(file_path);
                if (!Directory.Exists(folderString))
                {
                    Directory.CreateDirectory(folderString);
                }

                if (File.Exists(file_path))
                {
                    File.Delete(file_path);
                }
            }
            else
            {
                // 上書き保存しない場合、ファイル名が重複しないように末尾に番号をつける。
                int index = 1;
                while (true)
                {
                    // 契約番号_会社名\契約番号_シール番号_機器名_yyyyMM(番号).拡張子で保存
                    file_name = String.Format("{0}_{1}" + Path.DirectorySeparatorChar + "{0}_{2}_{3}_{4}{6}.{5}", userInfo.ContractNumber, userInfo.CompanyName,
                        userInfo.SealNumber, userInfo.ComputerName, Property.OutputMonth.ToString("yyyyMM"), extension,
                        (index == 1) ? "" : "(" + index + ")");
                    file_path = System.IO.Path.Combine(Property.OutputFolderPath, file_name);
                    string folderString = Path.GetDirectoryName(file_path);
                    if (!Directory.Exists(folderString))
                    {
                        Directory.CreateDirectory(folderString);
                    }
                    if (!File.Exists(file_path))
                    {
                        break;
                    }
                    ++index;
                }
            }
            return file_path;
        }

        /// <summary>
        /// 中止要求があるか確認する
        /// </summary>
        /// <returns></returns>
        private bool CheckCancel()
        {
            // Reads the volatile flag, so a cancel set from another thread is seen at the next
            // check.
            if (CancelFlag)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// BOM Update DBに接続
        /// パスワードは内部で復号し取得する。
        /// </summary>
        /// returns 接続結果：null=接続失敗
        private BOMUpdateDb ConnectBOMUpdateDb()
        {
            BOMUpdateDb bom_update_db = null;

            XmlElement xmlMachineServer = null, xmlSettingElement = null;

            try
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver, the loader does not fetch external resources referenced by the
                // settings file.
                xml.XmlResolver = null;
                xml.Load(Property.BomUpdateDbFile);
                // Looks for the first top-level element named BOMUpdateDb; other elements are
                // skipped.
                foreach (var xmlNode in xml)
                {
                    // 要素に変換する
                    xmlMachineServer = xmlNode as XmlElement;
                    if (xmlMachineServer != null)
                    {
                        if (xmlMachineServer.Name == "BOMUpdateDb")
                        {
                            break;
                        }
                        // Reset so that a non-matching element is not mistaken for the settings
                        // element when the loop ends without a match.
                        xmlMachineServer = null;
                    }
                }
                if (xmlMachineServer == null)
                {
                    Logger.Error("BOM Update Server 用設定ファイルの形式が正しくありません。");
                    return null;
                }
                // Each known child tag sets one static Property field. A tag missing from the file
                // leaves that field as it was, and an empty element gives an empty string.
                foreach (var xmlNode in xmlMachineServer)
                {
                    xmlSettingElement = xmlNode as XmlElement;
                    if (xmlSettingElement != null)
                    {
                        switch (xmlSettingElement.Name)
                        {
                            case "DBServer":
                                Property.BomUpdateDb = xmlSettingElement.FirstChild != null ? xmlSettingElement.FirstChild.Value : "";
                                break;
                            case "DBUser":
                                Property.BomUpdateUser = xmlSettingElement.FirstChild != null ? xmlSettingElement.FirstChild.Value : "";
                                break;
                            case "DBPass":
                                // The encrypt attribute is read as an integer. A non-zero value
                                // decrypts the text, while a missing or unparsable attribute
                                // leaves 0, so the text is used as the plain password.
                                int encrypt = 0;
                                Crypt crypt = new Crypt();
                                string encryptString = xmlSettingElement.GetAttribute("encrypt");
                                if (!string.IsNullOrEmpty(encryptString))
                                {
                                    int.TryParse(encryptString, out encrypt);
                                }
                                string value = xmlSettingElement.FirstChild != null ? xmlSettingElement.FirstChild.Value : "";
                                if (encrypt != 0)
                                {
                                    try
                                    {
                                        Property.BomUpdatePass = crypt.Decrypt(value);
                                        if (Property.BomUpdatePass == null)
                                            throw new Exception();
                                    }
                                    catch
                                    {
                                        Logger.Error(Properties.Resources.MsgErrDecodePassword);
                                        return null;
                                    }
                                }
                                else
                                {
                                    Property.BomUpdatePass = value;
                                }
                                break;
                            case "DBName":
                                Property.BomUpdateDbName = xmlSettingElement.FirstChild != null ? xmlSettingElement.FirstChild.Value : "";
                                break;
                            // Unknown tags are logged but do not stop the settings from loading.
                            default:
                                Logger.Error(xmlSettingElement.Name + "タグを認識できませんでした。");
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("BOM Update Server 用設定ファイルの読み取りエラー： {0}", ex.Message);
                return null;
            }
            // Only SqlException is converted to null here; read errors in the XML were already
            // handled above.
            try
            {
                bom_update_db = new BOMUpdateDb(Property.BomUpdateDb, Property.BomUpdateDbName,
                    Property.BomUpdateUser, Property.BomUpdatePass,
                    Property.DbConnectTimeout, Property.DbCommandTimeout);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                Logger.Error("Update DB Error: {0}", ex.Message);
                return null;
            }

            return bom_update_db;
        }
    }
}
