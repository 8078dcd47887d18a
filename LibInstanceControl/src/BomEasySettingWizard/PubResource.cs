/*
 * Holds the fixed message texts and display names that the setting-wizard pages show in message
 * boxes and write to logs. For example, AccountControl.IsValid uses UserEmptyError and
 * PasswordEmptyError, and InstanceServiceControl.IsValid uses ComputerFormatError. All members are
 * static read-only strings, so every page reads the same text. The entries that contain {0} or {1}
 * are templates that the caller must pass through string.Format.
 */
namespace BomEasySettingWizard
{
    /// <summary>
    /// Messages and names shared by the setting-wizard pages.
    /// </summary>
    internal static class PubResource
    {
        public static readonly string Confirm = "確認";
        public static readonly string NotChangeError = "初期値から値が変更されていません。設定を入力してください。";
        public static readonly string ServerEmptyError = "サーバーを入力してください。";
        public static readonly string ServerFormatError = "サーバーの形式が正しくありません。ホスト名またはIPアドレスを入力してください。";
        /// <summary>
        /// Only the message states the 1 to 65535 range; the range check itself is done by whatever
        /// code shows this text.
        /// </summary>
        public static readonly string PortFormatErrorForBom = "ポートには1～65535の数値を入力してください。";
        public static readonly string MailAddressFormatError = "メールアドレスの形式が正しくありません。";
        public static readonly string UserEmptyError = "ユーザーIDを入力してください。";
        public static readonly string PasswordEmptyError = "パスワードを入力してください。";
        public static readonly string ComputerFormatError = "コンピューター名の形式が正しくありません。";
        public static readonly string NetworkComputerSelectDialogError = "コンピューターの選択画面を表示できませんでした。コンピューター名を直接入力してください。";
        /// <summary>
        /// Template: the caller fills {0} with the path of the missing file.
        /// </summary>
        public static readonly string NotFoundExistFile = "ファイルが見つかりません。: {0}";
        public static readonly string NotFoundExistFolder = "フォルダーが見つかりません。: {0}";
        public static readonly string SaveData = "保存データ: {0}";
        public static readonly string SaveFileLog = "ファイルに保存しました。: {0}";
        /// <summary>
        /// Two-argument template: {0} is the source and {1} is the destination of the copy.
        /// </summary>
        public static readonly string CopyInfo = "コピーしました。: {0} -> {1}";
        public static readonly string DownCastInterface = "インターフェイス {0} に変換できません。";
        /// <summary>
        /// Display names for the kinds of instance; InstanceUnknown is the fallback entry for a
        /// kind that is not one of the four before it.
        /// </summary>
        public static readonly string InstanceLocalComputer = "ローカルコンピューター";
        public static readonly string InstanceRemoteComputer = "リモートコンピューター";
        public static readonly string InstanceLinuxComputer = "Linuxコンピューター";
        public static readonly string InstanceVmwareComputer = "VMwareホスト";
        public static readonly string InstanceUnknown = "不明";
    }
}
