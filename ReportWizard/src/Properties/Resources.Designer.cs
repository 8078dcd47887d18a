namespace ReportWizard.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ReportWizard.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   TO ARchive Server のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string ArchiveServer {
            get {
                return ResourceManager.GetString("ArchiveServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;お客様&gt; 様 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string DefaultHonorific {
            get {
                return ResourceManager.GetString("DefaultHonorific", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Text files (*.txt)|*.txt のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string DetaultTextFilter {
            get {
                return ResourceManager.GetString("DetaultTextFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アーカイブサーバーと通信できません。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string ErrorConectServer {
            get {
                return ResourceManager.GetString("ErrorConectServer", resourceCulture);
            }
        }
        
        internal static string ErrorLicense {
            get {
                return ResourceManager.GetString("ErrorLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基本情報 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureBasicInfo {
            get {
                return ResourceManager.GetString("FeatureBasicInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   チェック結果のまとめ のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureCheckupComparison {
            get {
                return ResourceManager.GetString("FeatureCheckupComparison", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グラフの詳細情報[XXXX] のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureDetailChart {
            get {
                return ResourceManager.GetString("FeatureDetailChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバイス情報 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureDevice {
            get {
                return ResourceManager.GetString("FeatureDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ディスク使用容量 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureDiskQuota {
            get {
                return ResourceManager.GetString("FeatureDiskQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   イベントログ情報[XXXX•YYYY] のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureEventLog {
            get {
                return ResourceManager.GetString("FeatureEventLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプライアンス概要 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureInstanceOutline {
            get {
                return ResourceManager.GetString("FeatureInstanceOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インストールインスタンス一覧 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureInstanceReport {
            get {
                return ResourceManager.GetString("FeatureInstanceReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロセス情報 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureProcessDetail {
            get {
                return ResourceManager.GetString("FeatureProcessDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ログオンログ情報 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureSecurityLogDetail {
            get {
                return ResourceManager.GetString("FeatureSecurityLogDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プリインストールライセンス情報 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureSoftware {
            get {
                return ResourceManager.GetString("FeatureSoftware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SQL Server情報 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureSqlServer {
            get {
                return ResourceManager.GetString("FeatureSqlServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   イベントログ情報[XXXX集計] のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureSummary {
            get {
                return ResourceManager.GetString("FeatureSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプライアンス全体レポート のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string FeatureWholeReport {
            get {
                return ResourceManager.GetString("FeatureWholeReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ImageMain {
            get {
                object obj = ResourceManager.GetObject("ImageMain", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ImageSide {
            get {
                object obj = ResourceManager.GetObject("ImageSide", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ImageWarning {
            get {
                object obj = ResourceManager.GetObject("ImageWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LicenseKeyEvaluation {
            get {
                return ResourceManager.GetString("LicenseKeyEvaluation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon MainIcon {
            get {
                object obj = ResourceManager.GetObject("MainIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   ライセンスキー用フォルダ上に指定されたライセンスキーが存在しています。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrAllreadyExistsKey {
            get {
                return ResourceManager.GetString("MsgErrAllreadyExistsKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在選択されているアーカイブサーバ上に見つかりませんでした
        ///
        ///{0}\{1} のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrConectServer {
            get {
                return ResourceManager.GetString("MsgErrConectServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定したフォルダの作成に失敗しました。
        ///
        ///{0} のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrCreateFolder {
            get {
                return ResourceManager.GetString("MsgErrCreateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   顧客情報またはライセンスキー一覧ファイルが正しく設定されていません。
        ///「オプションの設定」を確認してください。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrCustomerInfo {
            get {
                return ResourceManager.GetString("MsgErrCustomerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エクスポートに失敗しました。 
        ///
        ///{0}
        /// のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrExport {
            get {
                return ResourceManager.GetString("MsgErrExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インポートに失敗しました。
        ///
        ///{0} のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrImport {
            get {
                return ResourceManager.GetString("MsgErrImport", resourceCulture);
            }
        }
        
        internal static string MsgErrInstanceNotFound {
            get {
                return ResourceManager.GetString("MsgErrInstanceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レポートウィザードは既に起動されています。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrMultiExecute {
            get {
                return ResourceManager.GetString("MsgErrMultiExecute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レポート文書に利用できるライセンスキーが指定されていません。
        ///アーカイブデータベースに登録されているライセンスキーを確認してください。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrNoActiveLicenseKey {
            get {
                return ResourceManager.GetString("MsgErrNoActiveLicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定されたフォルダが存在しません。
        ///
        ///{0} のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrNoExistsFolder {
            get {
                return ResourceManager.GetString("MsgErrNoExistsFolder", resourceCulture);
            }
        }
        
        internal static string MsgErrNoLicenseInfo {
            get {
                return ResourceManager.GetString("MsgErrNoLicenseInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レポートに出力するアーカイブの利用が指定されていません。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrNoReportArchiveServer {
            get {
                return ResourceManager.GetString("MsgErrNoReportArchiveServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レポートに出力するライセンスキーが指定されていません。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrNoReportLicenseKey {
            get {
                return ResourceManager.GetString("MsgErrNoReportLicenseKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///    が見つかりませんでした。
        ///ファイルに記述されているパス、もしくはファイル名が正しいか確認してください のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrNotFound {
            get {
                return ResourceManager.GetString("MsgErrNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力期間の終了月が開始月より前です。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrOutputPeriod {
            get {
                return ResourceManager.GetString("MsgErrOutputPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   レポートに出力するレポートが選択されていません。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrSelectFeature {
            get {
                return ResourceManager.GetString("MsgErrSelectFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプライアンスの一覧で、レポートに出力するアプライアンスが１つも選択されていません。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgErrSelectInstance {
            get {
                return ResourceManager.GetString("MsgErrSelectInstance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データの取得中です。
        ///
        ///{0:N0}% 完了
        /// のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgInfoProgress {
            get {
                return ResourceManager.GetString("MsgInfoProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザー によりレポート生成が中断されました。
        ///
        ///取得途中の情報は結果に出力されません。
        /// のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgWarningAbort {
            get {
                return ResourceManager.GetString("MsgWarningAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   中止しますか。 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgWarningCancel {
            get {
                return ResourceManager.GetString("MsgWarningCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (最初に、接続先のアーカイブサーバの確認を実施します。
        ///
        ///使用するデータベースを決定し、出力するアプライアンスを選択するタイミングで、
        ///レポート出力対象となっているアーカイブサーバにアクセスし、
        ///アプライアンスの一覧を取得します。
        ///
        ///接続先のアーカイブサーバは、右上の表示を確認してください。) のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string MsgWarningInitialize {
            get {
                return ResourceManager.GetString("MsgWarningInitialize", resourceCulture);
            }
        }
        
        internal static string MsgWarningVMware {
            get {
                return ResourceManager.GetString("MsgWarningVMware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力先フォルダ のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string OutputFolder {
            get {
                return ResourceManager.GetString("OutputFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力アプライアンス一覧 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string OutputInstanceList {
            get {
                return ResourceManager.GetString("OutputInstanceList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対象月 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string OutputMonth {
            get {
                return ResourceManager.GetString("OutputMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力期間 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string OutputPeriod {
            get {
                return ResourceManager.GetString("OutputPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力シート一覧 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string OutputSheetList {
            get {
                return ResourceManager.GetString("OutputSheetList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力形式 のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string OutputType {
            get {
                return ResourceManager.GetString("OutputType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ProgressAnimation {
            get {
                object obj = ResourceManager.GetObject("ProgressAnimation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ProgressAnimation2 {
            get {
                object obj = ResourceManager.GetObject("ProgressAnimation2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   選択数 {{0}}/{{1}} のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string SelectedCount {
            get {
                return ResourceManager.GetString("SelectedCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleBasicInfo {
            get {
                object obj = ResourceManager.GetObject("SheetSampleBasicInfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleCheckupComparison {
            get {
                object obj = ResourceManager.GetObject("SheetSampleCheckupComparison", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleDevice {
            get {
                object obj = ResourceManager.GetObject("SheetSampleDevice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleDiskQuota {
            get {
                object obj = ResourceManager.GetObject("SheetSampleDiskQuota", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleEventLogSummary {
            get {
                object obj = ResourceManager.GetObject("SheetSampleEventLogSummary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleGraph {
            get {
                object obj = ResourceManager.GetObject("SheetSampleGraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleInstanceSummary {
            get {
                object obj = ResourceManager.GetObject("SheetSampleInstanceSummary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleProcessDetail {
            get {
                object obj = ResourceManager.GetObject("SheetSampleProcessDetail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleSecurityLogDetail {
            get {
                object obj = ResourceManager.GetObject("SheetSampleSecurityLogDetail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleSoftware {
            get {
                object obj = ResourceManager.GetObject("SheetSampleSoftware", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SheetSampleWholeReport {
            get {
                object obj = ResourceManager.GetObject("SheetSampleWholeReport", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Warning のような型に一致するローカライズされた文字列を検索します。
        /// </summary>
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
