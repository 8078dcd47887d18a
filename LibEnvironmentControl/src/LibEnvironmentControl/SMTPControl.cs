/*
 * Provides a two-server SMTP settings page for a setup wizard and stores those settings in XML.
 * Two SMTPConf objects in _SMTPConfs are the shared state. ResetSetting fills them from defaults
 * and the default settings file, ImportFile and the detail dialog overwrite them, and UpdateView
 * copies them into the text boxes. IsValid checks the text boxes and Save copies them back, so the
 * wizard should call IsValid before Save. ExportFile writes every field as a 1-based numbered key
 * and adds a command line that MakeCommandLine builds from placeholders rather than from literal
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using BomEasySettingWizard;
using BomEasySettingWizard.Common;
using LibPluginInterface;
using LibEnvironmentControl.Properties;
using NLog;

namespace LibEnvironmentControl {
    public partial class SMTPControl : UserControl, IWizardPage, IFileImportExport {

        /// <summary>
        /// Each pattern gets the 1-based server index in {0}. CommonUtil.VariableFormat turns it
        /// into an XML key, and CommonUtil.VarQuoteFormat turns it into a command-line placeholder,
        /// so the file and the options string always use the same names.
        /// </summary>
        private static readonly string SMTPVAR_SERVER      = "SmtpServer{0}";
        private static readonly string SMTPVAR_PORT        = "SmtpPort{0}";
        private static readonly string SMTPVAR_FROM        = "SmtpFrom{0}";
        private static readonly string SMTPVAR_AUTH_TYPE   = "AuthType{0}";
        private static readonly string SMTPVAR_AUTH_ID     = "AuthID{0}";
        private static readonly string SMTPVAR_AUTH_PW     = "_AuthPW{0}";
        private static readonly string SMTPVAR_POP3_SERVER = "Pop3Server{0}";
        private static readonly string SMTPVAR_POP3_PORT   = "Pop3Port{0}";
        private static readonly string SMTPVAR_PBS_WAIT    = "PBSWait{0}";
        private static readonly string SMTPVAR_LIMIT_FILESIZE = "LimitFileSize{0}";
        private static readonly string SMTPVAR_OPTIONS     = "SmtpOptions{0}";

        /// <summary>
        /// Both values are read from AppConfig once, when the type is initialised. MakeCommandLine
        /// omits an option whose value equals these defaults, so changing the config changes which
        /// options get written.
        /// </summary>
        private static readonly int    DEFAULT_PBS_WAIT    = AppConfig.Instance.GetInt("Pop3TimeOut");
        private static readonly int    DEFAULT_LIMIT_FILESIZE = AppConfig.Instance.GetInt("LimitFileSize");

        /// <summary>
        /// The AuthString setter always pairs NOTHING with IsAuth false and every other member with
        /// IsAuth true.
        /// </summary>
        public enum AuthenticationType {
            /// <summary>
            /// SMTP認証
            /// </summary>
            SMTP,
            /// <summary>
            /// POP before SMTP認証
            /// </summary>
            PoPBeforeSMTP,
            /// <summary>
            /// SMTP over SSL/TLS認証
            /// </summary>
            SMTPOverSSL_TLS,
            /// <summary>
            /// STARTTLS認証
            /// </summary>
            STARTTLS,
            /// <summary>
            /// オプション指定なし
            /// </summary>
            NOTHING
        }
#region 設定
        /// <summary>
        /// These are the option keys that MakeCommandLine owns. It removes them from the parsed
        /// options and writes them again, so they never appear twice.
        /// </summary>
        private static readonly string PARAM_MXMAIL_SMTPHOST  = "h";
        private static readonly string PARAM_MXMAIL_FROM      = "f";
        private static readonly string PARAM_MXMAIL_AUTH      = "auth";
        private static readonly string PARAM_MXMAIL_USERID    = "u";
        private static readonly string PARAM_MXMAIL_PASSWORD  = "pw";
        private static readonly string PARAM_MXMAIL_POP3HOST  = "pop";
        private static readonly string PARAM_MXMAIL_PBSW      = "pbsw";
        private static readonly string PARAM_MXMAIL_FILELIMIT = "flimit";

        /// <summary>
        /// 設定データ
        /// ・mxmail
        /// </summary>
        public class SMTPConf {
            public string SMTPServer { get; set; }
            public int SMTPPort { get; set; }
            public string FromAddress { get; set; }
            /// <summary>
            /// AuthString's setter keeps this flag in step with AuthType. When IsAuth is false, the
            /// AuthString getter returns "" and MakeCommandLine emits no auth, user, password or
            /// POP options.
            /// </summary>
            public bool IsAuth { get; set; }
            public string User { get; set; }
            public string Password { get; set; }
            public AuthenticationType AuthType { get; set; }
            public string PopServer { get; set; }
            public int PopPort { get; set; }
            public int LimitFileSize { get; set; }
            public int Pop3TimeOut { get; set; }
                
            /// <summary>
            /// This holds extra command-line text. MakeCommandLine parses it and keeps every option
            /// whose key is not in the PARAM_MXMAIL_ set.
            /// </summary>
            public string options { get; set; }

            // 認証方式表現文字(デフォルト含む)
            // enum <=> 表現文字列
            private static readonly string DEF_MXMAIL_AUTH_MD5     = "MD5";
            private static readonly string DEF_MXMAIL_AUTH_PLAIN   = "PLAIN";
            private static readonly string DEF_MXMAIL_AUTH_LOGIN   = "LOGIN";
            private static readonly string DEF_MXMAIL_AUTH_PBS     = "PBS";
            private static readonly string DEF_MXMAIL_AUTH_SOST    = "SOST";
            private static readonly string DEF_MXMAIL_AUTH_STARTTLS = "STARTTLS";

            /// <summary>
            /// The file-size limit and POP wait start at the configured defaults. The ports start
            /// at CommonUtil's standard SMTP and POP3 ports, which MakeCommandLine then leaves out
            /// of the host option.
            /// </summary>
            public SMTPConf() {
                SMTPServer = "";
                SMTPPort = CommonUtil.SMTP_PORT;
                FromAddress = "";
                IsAuth = false;
                User = "";
                Password = "";
                AuthType = AuthenticationType.NOTHING;
                PopServer = "";
                PopPort = CommonUtil.POP3_PORT;
                options = "";
                LimitFileSize = DEFAULT_LIMIT_FILESIZE;
                Pop3TimeOut = DEFAULT_PBS_WAIT;
            }
            /// <summary>
            /// Copies every property one by one. SMTPDetailFormShow uses this to build a fresh
            /// object from the dialog's result instead of keeping the dialog's instance.
            /// </summary>
            public SMTPConf(SMTPConf conf) {
                this.SMTPServer = conf.SMTPServer;
                this.SMTPPort = conf.SMTPPort;
                this.FromAddress = conf.FromAddress;
                this.IsAuth = conf.IsAuth;
                this.User = conf.User;
                this.Password = conf.Password;
                this.AuthType = conf.AuthType;
                this.PopServer = conf.PopServer;
                this.PopPort = conf.PopPort;
                this.options = conf.options;
                this.LimitFileSize = conf.LimitFileSize;
                this.Pop3TimeOut = conf.Pop3TimeOut;
            }

            /// <summary>
            /// Builds the multi-line text that Save writes to the log. The password passes through
            /// BomHelperWrap.Encrypt before it is added.
            /// </summary>
            public override string ToString() {
                string logResult;

                logResult =  "SMTPServer:" + SMTPServer + Environment.NewLine;
                logResult += "SMTPPort:"   + SMTPPort.ToString() + Environment.NewLine;
                logResult += "FromAddress:"   + FromAddress + Environment.NewLine;
                logResult += "IsAuth:"     + IsAuth + Environment.NewLine;
                logResult += "User:"       + User + Environment.NewLine;
                logResult += "Password:"   + BomHelperWrap.Encrypt(Password, 4096) + Environment.NewLine;
                logResult += "AuthType:"   + AuthType + Environment.NewLine;
                logResult += "Pop3Server:" + PopServer + Environment.NewLine;
                logResult += "Pop3Port:"   + PopPort + Environment.NewLine;
                logResult += "LimitFileSize:" + LimitFileSize + Environment.NewLine;
                logResult += "Pop3TimeOut:" + Pop3TimeOut + Environment.NewLine;
                logResult += "options:"    + options;

                return logResult;
            }

            /// <summary>
            /// 認証方式
            /// ・set
            /// </summary>
            public string AuthString {
                // Returns "" when IsAuth is false, even if AuthType holds another value. This
                // empty string is what SetConf2Items writes as the AuthType key.
                get {
                    string strAuthType;
                    if (!IsAuth) {
                        strAuthType = "";
                    } else {
                        strAuthType = AuthenticationTypeString(AuthType);
                    }
                    return strAuthType;
                }
                set {
                    // The value must not be null because Length is read first. An empty string
                    // means no authentication, and the following branches need an exact match with
                    // AuthenticationTypeString.
                    if (value.Length <= 0) {
                        AuthType = AuthenticationType.NOTHING;
                        IsAuth = false;
                    } else if (value == AuthenticationTypeString(AuthenticationType.SMTP)) {
                        AuthType = AuthenticationType.SMTP;
                        IsAuth = true;
                    } else if (value == AuthenticationTypeString(AuthenticationType.PoPBeforeSMTP)) {
                        AuthType = AuthenticationType.PoPBeforeSMTP;
                        IsAuth = true;
                    } else if (value == AuthenticationTypeString(AuthenticationType.SMTPOverSSL_TLS)) {
                        AuthType = AuthenticationType.SMTPOverSSL_TLS;
                        IsAuth = true;
                    } else if (value == AuthenticationTypeString(AuthenticationType.STARTTLS)) {
                        AuthType = AuthenticationType.STARTTLS;
                        IsAuth = true;
                    } else {
                        // その他のレアケースは、オプション指定なしとする
                        AuthType = AuthenticationType.NOTHING;
                        IsAuth = false;
                    }
                }
            }

            /// <summary>
            /// 認証方式
            /// ・enum => string
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            private string AuthenticationTypeString(AuthenticationType type) {
                // This mapping is the reverse of the AuthString setter. Each enum member has
                // exactly one string, so an exported AuthType value reads back as the same member.
                string type2string;

                switch (type) {
                    case AuthenticationType.SMTP:
                        // For SMTP this formats the three constants into "PLAIN:MD5:LOGIN". The
                        // setter accepts only that exact text, so "PLAIN" on its own or
                        // "LOGIN:MD5:PLAIN" falls through to NOTHING.
                        type2string = string.Format("{0}:{1}:{2}", DEF_MXMAIL_AUTH_PLAIN, 
                            DEF_MXMAIL_AUTH_MD5, DEF_MXMAIL_AUTH_LOGIN);
                        break;
                    case AuthenticationType.PoPBeforeSMTP:
                        type2string= DEF_MXMAIL_AUTH_PBS;
                        break;
                    case AuthenticationType.SMTPOverSSL_TLS:
                        type2string = DEF_MXMAIL_AUTH_SOST;
                        break;
                    case AuthenticationType.STARTTLS:
                        type2string = DEF_MXMAIL_AUTH_STARTTLS;
                        break;
                    default:
                        type2string = "";
                        break;
                }


                return type2string;
            }

            /// <summary>
            /// idx is the 1-based server number that is put into every placeholder. The result is
            /// the user's extra options merged with the options this class controls, turned back
            /// into one string by BomHelperWrap.MakeCommandLine.
            /// </summary>
            public string MakeCommandLine(int idx) {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // Fills dict from the free-form options text. The remaining steps change only the
                // keys listed in the PARAM_MXMAIL_ constants.
                BomHelperWrap.CommandLine2Array(options, dict, 256, 4096);
                // Dictionary.Add below throws on a key that already exists. Removing every owned
                // key first lets options that already contain these options be rebuilt without
                // error.
                dict.Remove(PARAM_MXMAIL_SMTPHOST);
                dict.Remove(PARAM_MXMAIL_FROM);
                dict.Remove(PARAM_MXMAIL_AUTH);
                dict.Remove(PARAM_MXMAIL_USERID);
                dict.Remove(PARAM_MXMAIL_PASSWORD);
                dict.Remove(PARAM_MXMAIL_POP3HOST);
                dict.Remove(PARAM_MXMAIL_PBSW);
                dict.Remove(PARAM_MXMAIL_FILELIMIT);

                // Wraps the server placeholder in square brackets. SetConf2Items strips brackets
                // from the stored host, so this is the only place where brackets are added.
                string value = "[" + CommonUtil.VarQuoteFormat(SMTPVAR_SERVER, idx, false) + "]";
                // The port is appended only when it is not the standard SMTP port. For example,
                // with idx 1 and port 587 the value becomes the bracketed SmtpServer1 placeholder
                // followed by ":" and the SmtpPort1 placeholder.
                if (SMTPPort != CommonUtil.SMTP_PORT) {
                    value += ":" + CommonUtil.VarQuoteFormat(SMTPVAR_PORT, idx, false);
                }
                dict.Add(PARAM_MXMAIL_SMTPHOST, value);
                dict.Add(PARAM_MXMAIL_FROM, CommonUtil.VarQuoteFormat(SMTPVAR_FROM, idx, false));

                // Authentication type, user ID and password placeholders are written only when
                // IsAuth is true. Otherwise the keys removed above stay absent.
                if (IsAuth) {
                    dict.Add(PARAM_MXMAIL_AUTH, CommonUtil.VarQuoteFormat(SMTPVAR_AUTH_TYPE, idx, false));
                    dict.Add(PARAM_MXMAIL_USERID, CommonUtil.VarQuoteFormat(SMTPVAR_AUTH_ID, idx, false));
                    dict.Add(PARAM_MXMAIL_PASSWORD, CommonUtil.VarQuoteFormat(SMTPVAR_AUTH_PW, idx, false));
                    // The POP host option follows the same bracket and non-default-port rule as
                    // the SMTP host. It is written only when a POP server is set.
                    if (!string.IsNullOrEmpty(PopServer)) {
                        string pop3host = "[" + CommonUtil.VarQuoteFormat(SMTPVAR_POP3_SERVER, idx, false) + "]";
                        if (PopPort != CommonUtil.POP3_PORT) {
                            pop3host += ":" + CommonUtil.VarQuoteFormat(SMTPVAR_POP3_PORT, idx, false);
                        }
                        dict.Add(PARAM_MXMAIL_POP3HOST, pop3host);
                    }
                    // The POP wait is written only when it differs from the configured Pop3TimeOut
                    // default, and only inside the auth branch.
                    if (Pop3TimeOut != DEFAULT_PBS_WAIT) {
                        dict.Add(PARAM_MXMAIL_PBSW, CommonUtil.VarQuoteFormat(SMTPVAR_PBS_WAIT, idx, false));
                    }
                }
                
                // The file-size limit does not depend on IsAuth. It is left out only when it
                // equals the configured default.
                if (LimitFileSize != DEFAULT_LIMIT_FILESIZE) {
                    dict.Add(PARAM_MXMAIL_FILELIMIT, CommonUtil.VarQuoteFormat(SMTPVAR_LIMIT_FILESIZE, idx, false));
                }
                // The 4096 matches the second size argument of CommandLine2Array above.
                return BomHelperWrap.MakeCommandLine(dict, 4096);


            }
        }
#endregion

        /// <summary>
        /// A static LoggerEx shared by every instance. The constructor attaches it to the controls,
        /// and validation reports its messages through it.
        /// </summary>
        private static readonly LoggerEx _logger = (LoggerEx) LogManager.GetCurrentClassLogger(typeof(LoggerEx));

        // smtpサーバ設定
        private SMTPConf[] _SMTPConfs;

        public SMTPControl() {
            // InitializeComponent must run before ResetSetting, because UpdateView writes into the
            // text boxes it creates.
            InitializeComponent();
            ResetSetting();
            _logger.AttachLogging(this.Controls);
        }

        /// <summary>
        /// Loads only the values that have no text box on this page: file-size limit, POP wait and
        /// extra options. Every key is checked with ContainsKey first, so an empty dictionary
        /// leaves the defaults in place.
        /// </summary>
        protected void LoadHiddenSMTPConf(int idx, SMTPConf conf, ConfigDictionary smtpXml) {
            string name = CommonUtil.VariableFormat(SMTPVAR_LIMIT_FILESIZE, idx);
            int num;
            // If the key is missing or its value is not an integer, the configured default is
            // restored rather than the previous value being kept.
            if (smtpXml.Config.ContainsKey(name) && int.TryParse(smtpXml.Config[name], out num)) {
                conf.LimitFileSize = num;
            } else {
                conf.LimitFileSize = DEFAULT_LIMIT_FILESIZE;
            }
            name = CommonUtil.VariableFormat(SMTPVAR_PBS_WAIT, idx);
            if (smtpXml.Config.ContainsKey(name) && int.TryParse(smtpXml.Config[name], out num)) {
                conf.Pop3TimeOut = num;
            } else {
                conf.Pop3TimeOut = DEFAULT_PBS_WAIT;
            }
            name = CommonUtil.VariableFormat(SMTPVAR_OPTIONS, idx);
            if (smtpXml.Config.ContainsKey(name)) {
                string value = smtpXml.Config[name];
                // An empty value is ignored, so options keeps its earlier content. For a freshly
                // built conf that is "".
                if (!string.IsNullOrEmpty(value)) {
                    conf.options = value;
                }
            }
        }

        /// <summary>
        /// Loads every field for server idx, which is 1-based, and ends with the hidden fields.
        /// Keys are read by direct index, unlike in LoadHiddenSMTPConf. The password is decrypted
        /// with BomHelperWrap.Decrypt, the counterpart of the encryption in SetConf2Items.
        /// </summary>
        protected void LoadSMTPConf(int idx, SMTPConf conf, ConfigDictionary smtpXml) {
            // SMTPサーバー
            conf.SMTPServer = smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_SERVER, idx)];

            // ポート
            int num;
            // A port that does not parse falls back to the standard SMTP port. A stored "-1",
            // which Save writes for an empty box, parses and stays -1.
            if (int.TryParse(smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_PORT, idx)], out num)) {
                conf.SMTPPort = num;
            } else {
                conf.SMTPPort = CommonUtil.SMTP_PORT;
            }

            // 送信元
            conf.FromAddress = smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_FROM, idx)];

            // ID
            conf.User = smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_AUTH_ID, idx)];

            // 認証方式
            conf.AuthString = smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_AUTH_TYPE, idx)];

            // パスワード
            conf.Password = BomHelperWrap.Decrypt(smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_AUTH_PW, idx)], 4096);

            // pop before smtp
            conf.PopServer = smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_POP3_SERVER, idx)];

            // The POP port falls back to the standard POP3 port in the same way.
            if (int.TryParse(smtpXml.Config[CommonUtil.VariableFormat(SMTPVAR_POP3_PORT, idx)], out num)) {
                conf.PopPort = num;
            } else {
                conf.PopPort = CommonUtil.POP3_PORT;
            }
            // Runs after the visible fields so that the hidden values come from the same
            // dictionary and index.
            LoadHiddenSMTPConf(idx, conf, smtpXml);
        }

        /// <summary>
        /// Fills only server, port and sender. The other fields stay in _SMTPConfs and change only
        /// through the detail dialog or an import.
        /// </summary>
        protected void UpdateView() {
            // SMTP1
            textServer1.Text = _SMTPConfs[0].SMTPServer;
            // -1 is the marker Save uses for a port that does not parse, so it is shown as an
            // empty box instead of "-1".
            if (_SMTPConfs[0].SMTPPort == -1) {
                textPort1.Text = "";
            } else {
                textPort1.Text = _SMTPConfs[0].SMTPPort.ToString();
            }
            textFrom1.Text   = _SMTPConfs[0].FromAddress;

            // SMTP2
            textServer2.Text = _SMTPConfs[1].SMTPServer;
            if (_SMTPConfs[1].SMTPPort == -1) {
                textPort2.Text = "";
            } else {
                textPort2.Text = _SMTPConfs[1].SMTPPort.ToString();
            }
            textFrom2.Text   = _SMTPConfs[1].FromAddress;
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }

        /// <summary>
        /// Only the server text is copied before the dialog opens. Port and sender in the conf keep
        /// their last saved or imported values until Save runs.
        /// </summary>
        private void btnDetailSetting1_Click(object sender, EventArgs e) {
            // テキストボックスにある値をconfに上書きした後、
            // SMTP詳細設定画面へ切り替える
            _SMTPConfs[0].SMTPServer = textServer1.Text;
            // Passing the array element by ref lets SMTPDetailFormShow replace the object stored
            // in _SMTPConfs[0].
            SMTPDetailFormShow(ref _SMTPConfs[0]);
        }

        private void btnDetailSetting2_Click(object sender, EventArgs e) {
            _SMTPConfs[1].SMTPServer = textServer2.Text;
            SMTPDetailFormShow(ref _SMTPConfs[1]);
        }

        /// <summary>
        /// Replaces conf only when the dialog returns OK. After any other result the object and its
        /// fields stay unchanged.
        /// </summary>
        private void SMTPDetailFormShow(ref SMTPConf conf) {
            using (SMTPDetailForm newdlg = new SMTPDetailForm()) {
                newdlg.SetData(conf);
                newdlg.ShowDialog();
                if (newdlg.DialogResult == DialogResult.OK) {
                    // Stores a copy of the dialog's data, so later changes to the dialog's object
                    // do not reach _SMTPConfs.
                    conf = new SMTPControl.SMTPConf(newdlg.GetSMTPDetailConf);
                }
            }
        }
        #region IWizardPage メンバ

        public void Cancel() {
        }

        public UserControl Content {
            get { return this; }
        }

        /// <summary>
        /// データ（既定値以外）が入力されていること。
        /// ポート番号が妥当であること
        /// メールアドレスの書式であること
        /// </summary>
        public bool IsValid {
            // Checks run in this order: both blocks at defaults stops the wizard, then each block
            // that is not at defaults must be valid, then both ports get the well-known-port
            // check. Each failure reports its message and returns false at once.
            get {
                // 初期データではないかをチェック
                bool bGetDefaultData1 = IsDefaultData(textServer1, textPort1, textFrom1);
                bool bGetDefaultData2 = IsDefaultData(textServer2, textPort2, textFrom2);

                // bGetDefaultData1,  bGetDefaultData2 両方とも初期値であれば、何かしらの変更をさせる。
                if (bGetDefaultData1 == true && bGetDefaultData2 == true) {
                    // 初期値で値が変更されていません。
                    _logger.ValidateLoggingMessageBox(PubResource.NotChangeError);
                    return false;
                }

                // bGetDefaultData1が初期値でないなら妥当なデータかをチェックする。
                if (bGetDefaultData1 == false) {
                    // SMTP１の検証
                    if (IsValidData(textServer1, textPort1, textFrom1) == false) {
                        // 不正であるならfalse
                        return false;
                    }
                }

                // bGetDefaultData2が初期値でないなら妥当なデータかをチェックする。
                if (bGetDefaultData2 == false) {
                    // SMTP2の検証
                    if (IsValidData(textServer2, textPort2, textFrom2) == false) {
                        return false;
                    }
                }

                // ダイアログ出しチェック
                if (IsValidDataQuestion(textPort1) == false || IsValidDataQuestion(textPort2) == false) {
                    // Because || short-circuits, port 2 is not checked when port 1 already fails.
                    // The port check runs for both blocks, including a block left at defaults.
                    return false;
                }

                return true;
            }
        }

        public void Load() {
            textServer1.Focus();
        }

        /// <summary>
        /// Copies the text boxes into _SMTPConfs and leaves the dialog-only fields as they are. Any
        /// port text that does not parse is stored as -1, which UpdateView later shows as empty.
        /// </summary>
        public void Save() {
            _SMTPConfs[0].SMTPServer = textServer1.Text;
            int num;
            if (int.TryParse(textPort1.Text, out num)) {
                _SMTPConfs[0].SMTPPort = num;
            } else {
                _SMTPConfs[0].SMTPPort = -1;
            }
            _SMTPConfs[0].FromAddress = textFrom1.Text;

            _SMTPConfs[1].SMTPServer = textServer2.Text;
            if (int.TryParse(textPort2.Text, out num)) {
                _SMTPConfs[1].SMTPPort = num;
            } else {
                _SMTPConfs[1].SMTPPort = -1;
            }
            _SMTPConfs[1].FromAddress = textFrom2.Text;

            // Logs each server with ToString, numbered from 1.
            for (int i = 0; i < _SMTPConfs.Length; i++) {
                _logger.Info("SMTP" + (i + 1) + _SMTPConfs[i].ToString());
            }
        }

        public string SubTitle {
            get { return Resources.SmtpSubTitle; }
        }

        public string Title {
            get { return Resources.SmtpTitle; }
        }

        #endregion

        /// <summary>
        /// ResetSetting
        /// </summary>
        public void ResetSetting() {
            // Replaces both confs with new default objects, so the server, port and sender shown
            // afterwards are always the defaults.
            _SMTPConfs = new SMTPConf[] { new SMTPConf(), new SMTPConf() };

            ConfigDictionary smtpXml = new ConfigDictionary();
            // If the default file is missing, only a warning is logged. The empty dictionary then
            // gives configured defaults for all hidden fields.
            if (File.Exists(BOMUtil.Instance.SMTPFile)) {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                using (XmlReader reader = XmlReader.Create(BOMUtil.Instance.SMTPFile, settings)) {
                    smtpXml.ReadXml(reader);
                }
            } else {
                _logger.Warn(string.Format(Resources.NothingDefaultFile, BOMUtil.Instance.SMTPFile));
            }
            // Only the hidden fields are read from the default file. The visible fields keep the
            // defaults set by the SMTPConf constructor.
            for (int i = 0; i < _SMTPConfs.Length; i++) {
                LoadHiddenSMTPConf(i + 1, _SMTPConfs[i], smtpXml);
            }
            UpdateView();
        }

        #region インポートエクスポート

        public bool ImportFile(string importRootPath) {
            // Returns false and leaves _SMTPConfs untouched when the file is absent. Otherwise it
            // overwrites every field of both confs and refreshes the view.
            string smtpFile = InstallerFileSettings.MakeEnvironmentSMTPConfigPath(importRootPath);
            if (!File.Exists(smtpFile)) {
                _logger.Info(string.Format(PubResource.NotFoundExistFile, smtpFile));
                return false;
            }

            ConfigDictionary smtpXml = new ConfigDictionary();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(smtpFile, settings)) {
                smtpXml.ReadXml(reader);
            }
            // Index i + 1 turns the array position into the 1-based number used in the keys, so
            // _SMTPConfs[0] reads keys such as SmtpServer1.
            for (int i = 0; i < _SMTPConfs.Length; i++) {
                LoadSMTPConf(i + 1, _SMTPConfs[i], smtpXml);
            }
            UpdateView();
            return true;
        }

        public bool ExportFile(string exportRootPath) {
            // A new dictionary is built on every call, so each key is added exactly once across
            // the two SetConf2Items calls.
            ConfigDictionary items = new ConfigDictionary();

            for (int i = 0; i < _SMTPConfs.Length; i++) {
                SetConf2Items(i + 1, _SMTPConfs[i], items);
            }

            // Creates the environment config folder, which may already exist, before the file path
            // inside it is written.
            Directory.CreateDirectory(InstallerFileSettings.MakeEnvironmentConfigPath(exportRootPath));
            _logger.Info(string.Format(PubResource.SaveData, items.ToString()));
            string smtpFile = InstallerFileSettings.MakeEnvironmentSMTPConfigPath(exportRootPath);
            // The file is written with BomXml.Write. Its numbered keys are the ones ImportFile
            // reads back through LoadSMTPConf.
            BomXml.Write(items, smtpFile);
            _logger.Info(string.Format(PubResource.SaveFileLog, smtpFile));

            return true;
        }

        /// <summary>
        /// Adds every field of one server under keys numbered idx. Numbers use format "D", so a -1
        /// port is written as "-1". Brackets are removed from both hosts because MakeCommandLine
        /// adds its own brackets around the host placeholders.
        /// </summary>
        private void SetConf2Items(int idx, SMTPConf conf, ConfigDictionary items) {
            // AuthID
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_AUTH_ID, idx), conf.User);
            // AuthType
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_AUTH_TYPE, idx), conf.AuthString);
            // LimitFileSize
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_LIMIT_FILESIZE, idx), conf.LimitFileSize.ToString("D"));
            // PBSWait
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_PBS_WAIT, idx), conf.Pop3TimeOut.ToString("D"));
            // Pop3Port
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_POP3_PORT, idx), conf.PopPort.ToString("D"));
            // Pop3Server
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_POP3_SERVER, idx), conf.PopServer.Replace("[", string.Empty).Replace("]", string.Empty));
            // SmtpFrom
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_FROM, idx), conf.FromAddress);
            // SmtpOptions
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_OPTIONS, idx), conf.MakeCommandLine(idx));
            // SmtpPort
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_PORT, idx), conf.SMTPPort.ToString("D"));
            // SmtpServer
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_SERVER, idx), conf.SMTPServer.Replace("[", string.Empty).Replace("]", string.Empty));
            // AuthPW
            string encPassword = BomHelperWrap.Encrypt(conf.Password, conf.Password.Length * 12);
            // The value comes from BomHelperWrap.Encrypt with a size argument of Password.Length ×
            // 12, so an 8-character password passes 96. LoadSMTPConf reverses it with
            // BomHelperWrap.Decrypt.
            items.Config.Add(CommonUtil.VariableFormat(SMTPVAR_AUTH_PW, idx), encPassword);
        }
#endregion
#region データチェック
        ///<summary>
        ///　　各データがすべて初期状態状態かをチェック
        /// テキスト1	（サーバ）	：	文字列	:	空欄
        /// テキスト2	（ポート）	:	数字	:   "25"
        /// テキスト3	（送信元）	：	文字列	：	空欄
        /// </summary>
        private bool IsDefaultData(TextBox server, TextBox port, TextBox from) {
            // サーバが存在する。
            if (0 < server.TextLength) {
                // Any server text is enough to mark the block as changed, so the remaining fields
                // are not checked.
                return false;            //　初期データではないので最優先でFalseを返す。
            }

            // ポートが可変
            if (0 >= port.TextLength || port.Text != Convert.ToString(CommonUtil.SMTP_PORT)) {
                // An empty port box also counts as changed. Only the exact text of
                // CommonUtil.SMTP_PORT counts as default, so "025" is treated as changed.
                return false;            //　初期データではないので最優先でFalseを返す。
            }
            
            // 送信元が存在する。
            if (0 < from.TextLength) {
                return false;            //　初期データではないので最優先でFalseを返す。
            } 
            
            // Reached only when the server is empty, the port text is exactly the default and the
            // sender is empty.
            return true;
        }

        /// <summary>
        /// server, port, from が妥当なデータになっているか
        /// </summary>
        private bool IsValidData(TextBox server, TextBox port, TextBox from) {
            // サーバが入力されていない
            if (string.IsNullOrEmpty(server.Text)) {
                // Server, format, port and address are checked in that order, and the first
                // failure ends the method. So one call shows at most one message.
                _logger.ValidateLoggingMessageBox(PubResource.ServerEmptyError);
                return false;       //　妥当でないので最優先でFalseを返す。
            }
            // サーバの形式がFQDMになっていない
            if (!CommonUtil.IsValidateServerNoBracket(server)) {
                _logger.ValidateLoggingMessageBox(PubResource.ServerFormatError);
                return false;       //　妥当でないので最優先でFalseを返す。
            }
            // ポート番号が不正
            if (!CommonUtil.IsPortRangeForBom(port)) {
                _logger.ValidateLoggingMessageBox(PubResource.PortFormatErrorForBom);
                return false;       //　妥当でないので最優先でFalseを返す。
            }
            // メールアドレスの形式不正
            if (!CommonUtil.IsEmail(from)) {
                _logger.ValidateLoggingMessageBox(PubResource.MailAddressFormatError);
                return false;       //　妥当でないので最優先でFalseを返す。
            }

            // Reached only when all four checks pass.
            return true;
        }

        /// <summary>
        /// ダイアログ出しチェック
        /// ポート番号の確認
        /// 返り値＝		falseの場合、次ページへ行くのを止める　（択一の戻り値の為、ここをFalseをすると、パターンが崩れる）
        /// </summary>
        private bool IsValidDataQuestion(TextBox port) {
            // メッセージ
            string ports = string.Format("{0},{1},{2}"
                                       , CommonUtil.SMTP_PORT
                                       , CommonUtil.SMTP_STARTTLS_PORT
                                       , CommonUtil.SMTP_OVER_SSL_PORT);
            // The same three ports are listed in the message and passed as the allowed set, so the
            // text always matches what CommonUtil.IsWellKnownPort checks.
            string message = string.Format(Resources.SMTPWellKnownPortError, ports);
            // 値チェック
            if (!CommonUtil.IsWellKnownPort(port
                                          , new int[] { CommonUtil.SMTP_PORT
                                                      , CommonUtil.SMTP_STARTTLS_PORT
                                                      , CommonUtil.SMTP_OVER_SSL_PORT}
                                          , message
                                          , PubResource.Confirm
                                          )) {
                // メッセージのてやり直し
                _logger.ValidateLoggingMessage(message);
                // A false result here stops the wizard from moving to the next page. The message
                // is logged before returning.
                return false;
            }
            
            return true;
        }
#endregion
    }
}
