namespace ReportCreater
{
    /// <summary>
    /// 評価定義
    /// </summary>
    public enum CommentTemplateState
    {
        /// <summary>
        /// なし
        /// </summary>
        NONE = 0,

        /// <summary>
        /// すばらしい
        /// </summary>
        Excellent = 1,

        /// <summary>
        /// 普通
        /// </summary>
        Good = 2,

        /// <summary>
        /// 注意
        /// </summary>
        Warning = 3,

        /// <summary>
        /// 危険
        /// </summary>
        Bad = 4
    }

    /// <summary>
    /// セキュリティログ
    /// </summary>
    enum SecurityLogType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        NONE = 0,

        /// <summary>
        /// ファイルアクセスログ
        /// </summary>
        FILE_ACCESS_LOG,

        /// <summary>
        /// ログオンログ
        /// </summary>
        LOGON_LOG,

        /// <summary>
        /// ログオフログ
        /// </summary>
        LOGOFF_LOG,

        /// <summary>
        /// 管理者コントロールログ
        /// </summary>
        ADMIN_OPERATION_LOG,

        /// <summary>
        /// プリントログ
        /// </summary>
        PRINT_LOG,

        /// <summary>
        /// プロセスログ
        /// </summary>
        PROCESS_LOG,

        /// <summary>
        /// その他のログ
        /// </summary>
        OTHER_LOG,
    }
}
