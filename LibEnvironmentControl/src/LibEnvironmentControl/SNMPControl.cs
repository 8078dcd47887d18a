/*
 * Presents an SNMP trap destination form and converts its contents to and from an XML
 * configuration dictionary. On construction and on reset, the fields get defaults, and only the
 * options string and MIB folder are read from the default SNMP file. ImportFile fills every field
 * from an exported file. ExportFile writes the plain values under their own keys and rebuilds the
 * options command line so that it refers to those keys by variable reference. The _options string
 * is shared state: each load replaces it, and MakeCommandLine keeps any of its entries that the
 * form does not manage. After any load or selection change, UpdateView enables the fields that
 * suit the chosen version, authentication and privacy.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using LibPluginInterface;
using LibEnvironmentControl.Properties;
using BomEasySettingWizard;
using BomEasySettingWizard.Common;

namespace LibEnvironmentControl
{
    public partial class SNMPControl : UserControl, IWizardPage, IFileImportExport
    {
        /// <summary>
        /// The cast gives access to the LoggerEx helpers used below: AttachLogging in the
        /// constructor and the validation logging calls in IsValid.
        /// </summary>
        private static readonly LoggerEx _logger =
            (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));

        // Below is setting each element StringBuilder for delimiter use in application.xml.
        private static readonly string SNMPVAR_MANAGER = "SnmpManager";
        /// <summary>
        /// These are the keys of the XML configuration dictionary. ExportFile writes the values
        /// under them, and MakeCommandLine refers to them through VarQuote, so the options string
        /// points at these entries instead of repeating their values.
        /// </summary>
        private static readonly string SNMPVAR_TRAP_PORT = "SnmpTrapPort";
        private static readonly string SNMPVAR_TRAP_COMMUNITY = "SnmpTrapCommunity";
        private static readonly string SNMPVAR_PROTOCOL_VERSION = "SnmpProtocolVersion";
        private static readonly string SNMPVAR_MIBDIR = "SnmpMibDir";
        private static readonly string SNMPVAR_OPTIONS = "SnmpOptions";

        // Below is variable for save to .conf.
        private static readonly string PARAM_HOST = "HOST";                 // Host コントロール名
        /// <summary>
        /// These are the option keys of the command line. MakeCommandLine removes each one from the
        /// parsed options before adding it again, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private static readonly string PARAM_VERSION = "v";                 // Version
        private static readonly string PARAM_MIBDIR = "M";                  // MIB directory
        private static readonly string PARAM_COMMUNITY = "c";               // Community
        private static readonly string PARAM_AUTH_PROTOCOL = "a";           // Authentication
        private static readonly string PARAM_AUTH_PASSPHRASE = "A";         // Authentication password
        private static readonly string PARAM_PRIVACY_PROTOCOL = "x";        // Privacy
        private static readonly string PARAM_PRIVACY_PASSPHRASE = "X";      // Privacy password
        private static readonly string PARAM_SECURITY_LEVEL = "l";          // Security level
        private static readonly string PARAM_USER_NAME = "u";               // User
        private static readonly string PARAM_ENGINEID = "e";                // EngineID

        /// <summary>
        /// This holds the raw options command line read from the XML. It is replaced only by a
        /// non-empty value, and it is parsed again on every load and export, so entries under keys
        /// the form does not manage carry through unchanged.
        /// </summary>
        private string _options;

        /// <summary>
        /// The members double as radio button tags. SNMPConfVersion maps them to the strings "1",
        /// "2c" and "3" written to the file.
        /// </summary>
        public enum SNMPVERSION : int
        {
            v1 = 0,
            v2c,
            v3,
        }

        /// <summary>
        /// Its member name, such as "authPriv", is written through ToString as the value of the "l"
        /// option.
        /// </summary>
        private enum SECURITYLEVEL : int
        {
            noAuthNoPriv = 0,
            authNoPriv,
            authPriv,
        }

        /// <summary>
        /// Each member name equals the text of its combo item. An exported "SHA" therefore finds
        /// the "SHA" item again when LoadSNMPConf matches on item text. NONE is never written.
        /// </summary>
        public enum AUTHTYPE : int
        {
            NONE = 0,
            MD5,
            SHA,
        }

        /// <summary>
        /// The same round trip as AUTHTYPE applies here, through the "x" option.
        /// </summary>
        public enum PRIVTYPE : int
        {
            NONE = 0,
            DES,
            AES,
        }

        public SNMPControl()
        {
            InitializeComponent();

            // The SNMPVersion getter and setter look radios up by Tag, so the tags must be set
            // before ResetSetting assigns a version.
            radioVersion1.Tag = SNMPVERSION.v1;
            radioVersion2c.Tag = SNMPVERSION.v2c;
            radioVersion3.Tag = SNMPVERSION.v3;

            // Index 0 must stay "(None)". ResetSetting and both property setters fall back to
            // SelectedIndex 0 to mean no protocol.
            this.comboAuth.Items.Clear();
            this.comboAuth.Items.Add(new ComboBoxItem<AUTHTYPE>() { text = "(None)", type = SNMPControl.AUTHTYPE.NONE });
            this.comboAuth.Items.Add(new ComboBoxItem<AUTHTYPE>() { text = "MD5", type = SNMPControl.AUTHTYPE.MD5 });
            this.comboAuth.Items.Add(new ComboBoxItem<AUTHTYPE>() { text = "SHA", type = SNMPControl.AUTHTYPE.SHA });

            this.comboPriv.Items.Clear();
            this.comboPriv.Items.Add(new ComboBoxItem<PRIVTYPE>() { text = "(None)", type = SNMPControl.PRIVTYPE.NONE });
            this.comboPriv.Items.Add(new ComboBoxItem<PRIVTYPE>() { text = "DES", type = SNMPControl.PRIVTYPE.DES });
            this.comboPriv.Items.Add(new ComboBoxItem<PRIVTYPE>() { text = "AES", type = SNMPControl.PRIVTYPE.AES });

            // Set attributes for the logger.
            _logger.AttachLogging(this.Controls);

            // This runs last so that the tags and combo items it depends on already exist.
            ResetSetting();
        }

        /// <summary>
        /// Read application.snmp.xml and set value.
        /// </summary>
        /// <param name="snmpXml">xml readed ConfigDictionary</param>
        protected void LoadHiddenSNMPConf(ConfigDictionary snmpXml)
        {
            // オプション情報
            if (snmpXml.Config.ContainsKey(SNMPVAR_OPTIONS))
            {
                string options = snmpXml.Config[SNMPVAR_OPTIONS];
                // An empty options value keeps whatever _options already held, for example the
                // value read during ResetSetting.
                if (!string.IsNullOrEmpty(options))
                {
                    _options = options;
                }
            }

            // MIBフォルダ
            if (snmpXml.Config.ContainsKey(SNMPVAR_MIBDIR))
            {
                string textMibDir = snmpXml.Config[SNMPVAR_MIBDIR];
                if (!string.IsNullOrEmpty(textMibDir))
                {
                    // The box is read-only, so loading is the only way its value changes. An empty
                    // entry keeps the current text.
                    this.textMibFolder.Text = textMibDir;
                }
            }
        }

        /// <summary>
        /// Read application.snmp.xml and set value.
        /// </summary>
        /// <param name="snmpXml">xml readed ConfigDictionary</param>
        protected void LoadSNMPConf(ConfigDictionary snmpXml)
        {
            // SNMPマネージャーホスト名/IPアドレス
            textManager.Text = snmpXml.Config[SNMPVAR_MANAGER];

            // バージョン
            SNMPVersion = SNMPVersionFromString(snmpXml.Config[SNMPVAR_PROTOCOL_VERSION]);        // Enum型に変換して呼出し

            // コミュニティ
            textCommunity.Text = snmpXml.Config[SNMPVAR_TRAP_COMMUNITY];

            // Trap送信先ポート
            int snmpTrapPort;
            // A missing or non-numeric port falls back to the default. For example, "abc" shows
            // CommonUtil.SNMP_MANAGER_PORT, while "10162" shows 10162.
            if (int.TryParse(snmpXml.Config[SNMPVAR_TRAP_PORT], out snmpTrapPort))
            {
                textPort.Text = snmpTrapPort.ToString();
            }
            else
            {
                textPort.Text = CommonUtil.SNMP_MANAGER_PORT.ToString();
            }

            // オプション情報
            LoadHiddenSNMPConf(snmpXml);

            // オプション情報を辞書へ取り込む
            var options = new Dictionary<string, string>();
            // LoadHiddenSNMPConf has just refreshed _options, so this parses the imported options.
            // The call and its arguments are the same as in MakeCommandLine, so loading and
            // exporting split the string the same way.
            BomHelperWrap.CommandLine2Array(_options, options, 256, 4096);

            // キーに該当する値が存在しない場合は「CommonUtil.DictionaryValueString」が""を返す

            // ユーザー名
            textUser.Text = CommonUtil.DictionaryValueString(options, PARAM_USER_NAME);

            // エンジンID
            textEngineID.Text = CommonUtil.DictionaryValueString(options, PARAM_ENGINEID);

            // 認証方式
            var authType = CommonUtil.DictionaryValueString(options, PARAM_AUTH_PROTOCOL);
            if (!string.IsNullOrEmpty(authType))
            {
                // The stored value is an AUTHTYPE name written by MakeCommandLine, such as "MD5",
                // and it is matched against the item text.
                AuthType = comboAuth.Items.Cast<ComboBoxItem<AUTHTYPE>>().Where(a => a.text == authType).FirstOrDefault().type;
            }
            else
            {
                AuthType = AUTHTYPE.NONE;
            }

            // 認証キー
            var sAuth = CommonUtil.DictionaryValueString(options, PARAM_AUTH_PASSPHRASE);
            if (!string.IsNullOrEmpty(sAuth))
            {
                // This reverses the BomHelperWrap.Encrypt call that MakeCommandLine applies when
                // exporting.
                textAuthKey.Text = BomHelperWrap.Decrypt(sAuth, 4096);
            }
            else
            {
                // Clearing the box keeps a key from an earlier load from surviving when this file
                // has none.
                textAuthKey.Text = "";
            }

            // 暗号化方式
            var privType = CommonUtil.DictionaryValueString(options, PARAM_PRIVACY_PROTOCOL);
            if (!string.IsNullOrEmpty(privType))
            {
                // The stored value is a PRIVTYPE name such as "AES", matched against the item text
                // in the same way as for authentication.
                PrivType = comboPriv.Items.Cast<ComboBoxItem<PRIVTYPE>>().Where(a => a.text == privType).FirstOrDefault().type;
            }
            else
            {
                PrivType = PRIVTYPE.NONE;
            }

            // 暗号キー
            var sPriv = CommonUtil.DictionaryValueString(options, PARAM_PRIVACY_PASSPHRASE);
            if (!string.IsNullOrEmpty(sPriv))
            {
                // This decrypts the privacy passphrase with the same call and size argument as the
                // authentication key.
                textPrivKey.Text = BomHelperWrap.Decrypt(sPriv, 4096);
            }
            else
            {
                // The box is cleared so that no earlier privacy key remains.
                textPrivKey.Text = "";
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #region IWizardPage members

        /// <summary>
        /// kick the cancel process.
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// return the instance of this user control.
        /// </summary>
        public UserControl Content
        {
            // The wizard host receives the control itself as the page content.
            get { return this; }
        }

        /// <summary>
        /// check the page input.
        /// </summary>
        public bool IsValid
        {
            // Checks run in a fixed order and stop at the first failure, so the user sees one
            // message at a time. Where a check calls SelectAllFocus, it also selects the offending
            // text.
            get
            {
                // マネージャー
                if (!CommonUtil.IsTextBoxNotEmpty(textManager))
                {
                    _logger.ValidateLoggingMessageBox(Resources.ManagerEmptyError);
                    return false;
                }

                // マネージャーホスト名チェック
                if (!CommonUtil.IsValidateServerNoBracket(textManager))
                {
                    _logger.ValidateLoggingMessageBox(PubResource.ServerFormatError);
                    return false;
                }

                // The port is checked before the version-specific fields. MakeCommandLine later
                // relies on textPort holding an integer for int.Parse.
                if (!CommonUtil.IsPortRangeForBom(textPort))
                {
                    _logger.ValidateLoggingMessageBox(PubResource.PortFormatErrorForBom);
                    return false;
                }

                // Only v1 and v2c need a community. The v3 branch checks the user, the engine ID
                // and the keys instead.
                if (SNMPVersion != SNMPControl.SNMPVERSION.v3)
                {
                    // SNMPマネージャーの入力チェック  SNMPバージョンがV1またはV2cの場合
                    if (!CommonUtil.IsTextBoxNotEmpty(textCommunity))
                    {
                        _logger.ValidateLoggingMessageBox(Resources.CommunityEmptyError);
                        return false;
                    }
                }
                else
                {
                    if (!CommonUtil.IsTextBoxNotEmpty(textUser))
                    {
                        _logger.ValidateLoggingMessageBox(Resources.UserEmptyError);
                        return false;
                    }

                    // The engine ID needs an even number of hex digits from 10 to 64. For example,
                    // 10 characters (5 bytes) pass, 11 fail the parity test and 66 fail the upper
                    // bound.
                    if (textEngineID.TextLength < 10 || 64 < textEngineID.TextLength ||
                        (textEngineID.TextLength % 2) != 0)
                    {
                        _logger.ValidateLoggingMessageBox(Resources.EngineIDLengthError);
                        CommonUtil.SelectAllFocus(textEngineID);
                        return false;
                    }

                    // An ID made only of zeros or only of F digits is rejected. "0000000000"
                    // becomes empty once "0" is removed, and "ffffffffff" becomes empty after
                    // ToUpper once "F" is removed. "80000000ff" passes.
                    if (textEngineID.Text.Replace("0", "").Length == 0 ||
                        textEngineID.Text.ToUpper().Replace("F", "").Length == 0)
                    {
                        _logger.ValidateLoggingMessageBox(Resources.EngineIDFormatError);
                        CommonUtil.SelectAllFocus(textEngineID);
                        return false;
                    }

                    // Character checking comes after the length and pattern checks. "800000000G"
                    // passes both of those and fails only here.
                    if (false == Regex.IsMatch(textEngineID.Text, "^[0-9a-fA-F]+$"))
                    {
                        _logger.ValidateLoggingMessageBox(Resources.EngineIDCharTypeError);
                        CommonUtil.SelectAllFocus(textEngineID);
                        return false;
                    }

                    // Each chosen protocol needs a key of at least 8 characters. The privacy key
                    // is checked only when authentication is on, which matches UpdateControl
                    // enabling privacy only in that case.
                    if (this.AuthType != SNMPControl.AUTHTYPE.NONE)
                    {
                        if (textAuthKey.TextLength < 8)
                        {
                            _logger.ValidateLoggingMessageBox(Resources.AuthKeyLengthError);
                            CommonUtil.SelectAllFocus(textAuthKey);
                            return false;
                        }

                        if (this.PrivType != SNMPControl.PRIVTYPE.NONE)
                        {
                            if (textPrivKey.TextLength < 8)
                            {
                                _logger.ValidateLoggingMessageBox(Resources.PrivKeyLengthError);
                                CommonUtil.SelectAllFocus(textPrivKey);
                                return false;
                            }
                        }
                    }
                }

                var message = string.Format(Resources.SNMPWellKnownPortError, CommonUtil.SNMP_MANAGER_PORT);
                // The well-known port check comes last and receives a formatted message and a
                // confirmation caption. Unlike the checks above, a failure here is logged with
                // ValidateLoggingMessage rather than the message box variant.
                if (!CommonUtil.IsWellKnownPort(textPort, CommonUtil.SNMP_MANAGER_PORT, message, PubResource.Confirm))
                {
                    _logger.ValidateLoggingMessage(message);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// setup invoked.
        /// </summary>
        public void Load()
        {
            // Load only moves focus to the manager box. Values come from the constructor,
            // ResetSetting or ImportFile.
            this.textManager.Focus();
        }

        /// <summary>
        /// save invoked.
        /// </summary>
        public void Save()
        {
            // Save writes nothing to disk; writing happens in ExportFile. Non-empty keys are
            // logged as a fixed mask, and the raw _options string is logged as it stands.
            _logger.Info("SNMPManager:" + this.textManager.Text + Environment.NewLine
                + "Port:" + this.textPort.Text + Environment.NewLine
                + "SNMP Version:" + SNMPVersion.ToString() + Environment.NewLine
                + "Community:" + this.textCommunity.Text + Environment.NewLine
                + "User:" + this.textUser.Text + Environment.NewLine
                + "EngineID:0x" + this.textEngineID.Text + Environment.NewLine
                + "AuthType:" + AuthType.ToString() + Environment.NewLine
                + "AuthKey:" + (string.IsNullOrEmpty(this.textAuthKey.Text) ? "" : "********") + Environment.NewLine
                + "PrivType:" + PrivType.ToString() + Environment.NewLine
                + "PrivKey:" + (string.IsNullOrEmpty(this.textPrivKey.Text) ? "" : "********") + Environment.NewLine
                + "Options:" + this._options
            );
        }

        /// <summary>
        /// the title shown on the page's top label.
        /// </summary>
        public string SubTitle
        {
            get { return Resources.SnmpSubTitle; }
        }

        /// <summary>
        /// the tab page title.
        /// </summary>
        public string Title
        {
            get { return Resources.SnmpTitle; }
        }

        #endregion

        #region IFileImportExport members

        /// <summary>
        /// reset the items on control.
        /// </summary>
        public void ResetSetting()
        {
            // These are the screen defaults. Assigning SNMPVersion checks a radio, which can raise
            // CheckedChanged and run UpdateView early, but the UpdateView at the end settles the
            // final state.
            textManager.Text = "";
            textPort.Text = CommonUtil.SNMP_MANAGER_PORT.ToString();
            SNMPVersion = SNMPControl.SNMPVERSION.v1;
            textCommunity.Text = "public";
            textUser.Text = "";
            textEngineID.Text = "";
            comboAuth.SelectedIndex = 0;
            textAuthKey.Text = "";
            comboPriv.SelectedIndex = 0;
            textPrivKey.Text = "";

            // When the default file is missing, the dictionary stays empty, a warning is logged,
            // and LoadHiddenSNMPConf changes nothing.
            var snmpXml = new ConfigDictionary();
            if (File.Exists(BOMUtil.Instance.SNMPFile))
            {
                var settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;
                using (var reader = XmlReader.Create(BOMUtil.Instance.SNMPFile, settings))
                {
                    snmpXml.ReadXml(reader);
                }
            }
            else
            {
                // This is logged at Warn level only; a missing default file never stops the reset.
                _logger.Warn(string.Format(Resources.NothingDefaultFile, BOMUtil.Instance.SNMPFile));
            }

            // 以降のロジックが非表示オプションも画面へ出力するように変更する為に
            // ここでsnmpXmlを事前にコントロールの値へ代入しています(2014/6/27)
            LoadHiddenSNMPConf(snmpXml);

            // This runs after the hidden values are loaded, so the enabled state matches the
            // default v1 selection.
            UpdateView();
        }

        /// <summary>
        /// file loader
        /// </summary>
        /// <param name="importRootPath">Import root path</param>
        public bool ImportFile(string importRootPath)
        {
            // A missing file returns false with an Info log and leaves every control as it was.
            var snmpXmlFilePath = InstallerFileSettings.MakeEnvironmentSNMPConfigPath(importRootPath);
            if (!File.Exists(snmpXmlFilePath))
            {
                _logger.Info(string.Format(PubResource.NotFoundExistFile, snmpXmlFilePath));
                return false;
            }

            var snmpXml = new ConfigDictionary();
            var settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            using (var reader = XmlReader.Create(snmpXmlFilePath, settings))
            {
                snmpXml.ReadXml(reader);
            }

            // Read acquired information and display.
            LoadSNMPConf(snmpXml);
            // 入力可能状態を同期して更新
            UpdateView();
            // Success means the file was read and its values shown. Validation is left to IsValid.
            return true;
        }

        /// <summary>
        /// file saver
        /// </summary>
        /// <param name="exportRootPath">Export root path</param>
        public bool ExportFile(string exportRootPath)
        {

            // application.snmp.xmlへ保存

            var snmpXml = new ConfigDictionary();

            // When CheckHostNameForBom does not report IPv6 but CheckHostName does, the address is
            // exported wrapped in square brackets. Any other host is exported as typed.
            var host = textManager.Text;
            if (BomEasySettingWizard.Common.Validate.CheckHostNameForBom(host) != UriHostNameType.IPv6 && BomEasySettingWizard.Common.Validate.CheckHostName(host) == UriHostNameType.IPv6)
            {
                host = "[" + host + "]";
            }
            // The dictionary is new for each export, so Add never meets a duplicate key.
            snmpXml.Config.Add(SNMPVAR_MANAGER, host);
            snmpXml.Config.Add(SNMPVAR_TRAP_PORT, this.textPort.Text);
            snmpXml.Config.Add(SNMPVAR_PROTOCOL_VERSION, SNMPConfVersion(SNMPVersion));
            snmpXml.Config.Add(SNMPVAR_MIBDIR, this.textMibFolder.Text);
            snmpXml.Config.Add(SNMPVAR_TRAP_COMMUNITY, textCommunity.Text);
            // The options value is built from the current screen state merged with the parsed
            // _options.
            snmpXml.Config.Add(SNMPVAR_OPTIONS, MakeCommandLine());

            // The environment directory is created before writing, because BomXml.Write is given a
            // file path inside it.
            Directory.CreateDirectory(InstallerFileSettings.MakeEnvironmentConfigPath(exportRootPath));

            _logger.Info(string.Format(PubResource.SaveData, snmpXml.ToString()));

            var snmpFilepath = InstallerFileSettings.MakeEnvironmentSNMPConfigPath(exportRootPath);
            BomXml.Write(snmpXml, snmpFilepath);

            _logger.Info(string.Format(PubResource.SaveFileLog, snmpFilepath));

            return true;
        }

        /// <summary>
        /// コマンドラインへ変換
        /// </summary>
        /// <returns></returns>
        private string MakeCommandLine()
        {
            // The options start from the parsed _options, so unmanaged entries survive. The
            // removals below clear every key that is set again from the screen.
            var snmpOptions = new Dictionary<string, string>();
            BomHelperWrap.CommandLine2Array(_options, snmpOptions, 256, 4096);

            // 画面入力項目として利用するものをここで削除しておく
            snmpOptions.Remove(PARAM_HOST);
            snmpOptions.Remove(PARAM_VERSION);
            snmpOptions.Remove(PARAM_MIBDIR);
            snmpOptions.Remove(PARAM_COMMUNITY);
            snmpOptions.Remove(PARAM_AUTH_PROTOCOL);
            snmpOptions.Remove(PARAM_AUTH_PASSPHRASE);
            snmpOptions.Remove(PARAM_PRIVACY_PROTOCOL);
            snmpOptions.Remove(PARAM_PRIVACY_PASSPHRASE);
            snmpOptions.Remove(PARAM_SECURITY_LEVEL);
            snmpOptions.Remove(PARAM_USER_NAME);
            snmpOptions.Remove(PARAM_ENGINEID);

            // -------------------
            // アプリケーション定義ファイルに対して出力するセクション
            // -------------------

            // HOSTパラメータの生成処理として、マネージャーとポートの変数参照をオプションに追加
            var managerHost = CommonUtil.VarQuote(SNMPVAR_MANAGER, false);
            // The port is added to HOST only when it differs from CommonUtil.SNMP_MANAGER_PORT.
            // The default port produces just the quoted manager variable. Any other port produces
            // the quoted manager variable, a colon, and the quoted port variable.
            if (CommonUtil.SNMP_MANAGER_PORT != int.Parse(textPort.Text))
            {
                managerHost += (":" + CommonUtil.VarQuote(SNMPVAR_TRAP_PORT, false));
            }
            snmpOptions.Add(PARAM_HOST, managerHost);

            // バージョン
            snmpOptions.Add(PARAM_VERSION, CommonUtil.VarQuote(SNMPVAR_PROTOCOL_VERSION, false));

            // MIB導入先ディレクトリ
            snmpOptions.Add(PARAM_MIBDIR, CommonUtil.VarQuote(SNMPVAR_MIBDIR, false));

            // コマンドラインとして付与
            // V1/V2cの場合
            if (SNMPVersion == SNMPVERSION.v1 || SNMPVersion == SNMPVERSION.v2c)
            {
                // For v1 and v2c, only the community is written, and no v3 options are added.
                snmpOptions.Add(PARAM_COMMUNITY, CommonUtil.VarQuote(SNMPVAR_TRAP_COMMUNITY, false));
            }
            else
            {
                // The level follows the combos. With authentication NONE it stays noAuthNoPriv
                // whatever the privacy combo shows; with SHA and privacy NONE it is authNoPriv;
                // with SHA and AES it is authPriv.
                SECURITYLEVEL securityLevel = SECURITYLEVEL.noAuthNoPriv;
                if (AuthType != AUTHTYPE.NONE)
                {
                    securityLevel = SECURITYLEVEL.authNoPriv;
                    snmpOptions.Add(PARAM_AUTH_PROTOCOL, AuthType.ToString());
                    // The passphrase is stored encrypted; LoadSNMPConf decrypts it with the
                    // matching call.
                    snmpOptions.Add(PARAM_AUTH_PASSPHRASE, BomHelperWrap.Encrypt(textAuthKey.Text, 4096));
                    if (PrivType != PRIVTYPE.NONE)
                    {
                        securityLevel = SECURITYLEVEL.authPriv;
                        snmpOptions.Add(PARAM_PRIVACY_PROTOCOL, PrivType.ToString());
                        snmpOptions.Add(PARAM_PRIVACY_PASSPHRASE, BomHelperWrap.Encrypt(textPrivKey.Text, 4096));
                    }
                }
                // The level, user and engine ID are always written for v3, even when
                // authentication is NONE.
                snmpOptions.Add(PARAM_SECURITY_LEVEL, securityLevel.ToString());
                snmpOptions.Add(PARAM_USER_NAME, textUser.Text);
                snmpOptions.Add(PARAM_ENGINEID, textEngineID.Text);
            }

            // The merged dictionary is turned back into one command line string for the
            // SNMPVAR_OPTIONS entry.
            return BomHelperWrap.MakeCommandLine(snmpOptions, 4096);
        }

        /// <summary>
        /// SNMPバージョン
        /// </summary>
        public SNMPControl.SNMPVERSION SNMPVersion
        {
            get
            {
                // The first checked radio button in panelVersion gives the version. OfType skips
                // labelVersion, which shares the panel.
                var checkedRadio = this.panelVersion
                        .Controls.OfType<RadioButton>().FirstOrDefault(x => x.Checked);
                return (SNMPControl.SNMPVERSION)checkedRadio.Tag;
            }
            set
            {
                // The setter finds the radio whose Tag equals the value. It depends on the
                // constructor having set the tags.
                var checkRadio = this.panelVersion
                        .Controls.OfType<RadioButton>().FirstOrDefault(x => (SNMPControl.SNMPVERSION)x.Tag == value);
                checkRadio.Checked = true;
            }
        }

        /// <summary>
        /// 認証方式
        /// </summary>
        public SNMPControl.AUTHTYPE AuthType
        {
            get
            {
                // When called from another thread, the combo is read through Invoke on the UI
                // thread. A null combo or no selection both mean NONE.
                Func<SNMPControl.AUTHTYPE> work = () =>
                {
                    if (this.comboAuth == null)
                    {
                        return SNMPControl.AUTHTYPE.NONE;
                    }
                    var selectedItem = (ComboBoxItem<AUTHTYPE>)(this.comboAuth.SelectedItem);
                    if (selectedItem != null)
                    {
                        return selectedItem.type;
                    }
                    return SNMPControl.AUTHTYPE.NONE;
                };
                if (InvokeRequired)
                {
                    return (SNMPControl.AUTHTYPE)Invoke(work);
                }
                else
                {
                    return work();
                }
            }
            set
            {
                // A value with no matching item selects index 0, "(None)".
                var tmp = comboAuth.Items.Cast<ComboBoxItem<SNMPControl.AUTHTYPE>>().Where(a => a.type == value).FirstOrDefault();
                if (tmp != null)
                {
                    comboAuth.SelectedItem = tmp;
                }
                else
                {
                    comboAuth.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 暗号化方式
        /// </summary>
        public SNMPControl.PRIVTYPE PrivType
        {
            get
            {
                // This follows the same thread marshalling and NONE fallback as AuthType.
                Func<SNMPControl.PRIVTYPE> work = () =>
                {
                    if (this.comboPriv == null)
                    {
                        return SNMPControl.PRIVTYPE.NONE;
                    }
                    var selectedItem = (ComboBoxItem<PRIVTYPE>)(this.comboPriv.SelectedItem);
                    if (selectedItem != null)
                    {
                        return selectedItem.type;
                    }
                    return SNMPControl.PRIVTYPE.NONE;
                };
                if (InvokeRequired)
                {
                    return (SNMPControl.PRIVTYPE)Invoke(work);
                }
                else
                {
                    return work();
                }
            }
            set
            {
                // A value with no matching item selects index 0, "(None)".
                var selectItem = comboPriv.Items.Cast<ComboBoxItem<SNMPControl.PRIVTYPE>>().Where(a => a.type == value).FirstOrDefault();
                if (selectItem != null)
                {
                    comboPriv.SelectedItem = selectItem;
                }
                else
                {
                    comboPriv.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// バージョンを変更したらUI制御
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioVersion_CheckedChanged(object sender, EventArgs e)
        {
            // Each version radio raises this, so the enabled fields follow the selection.
            UpdateView();
        }

        /// <summary>
        /// バージョンによるUIの切り替え
        /// </summary>
        private void UpdateView()
        {
            // Layout is suspended while many Enabled flags change and resumed once at the end.
            this.SuspendLayout();

            switch (SNMPVersion)
            {
                case SNMPVERSION.v1:
                case SNMPVERSION.v2c:
                    UpdateControl(false);
                    break;
                case SNMPVERSION.v3:
                    UpdateControl(true);
                    break;
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// コントロールの有効無効化を実施
        /// </summary>
        /// <param name="isV3"></param>
        private void UpdateControl(bool isV3)
        {
            // The community fields and the v3 fields are always in opposite states.
            labelCommunity.Enabled = !isV3;
            textCommunity.Enabled = !isV3;
            labelCommunityDefault.Enabled = !isV3;

            labelUser.Enabled = isV3;
            textUser.Enabled = isV3;

            labelEngineID.Enabled = isV3;
            labelEngineID0x.Enabled = isV3;
            textEngineID.Enabled = isV3;

            labelAuth.Enabled = isV3;
            comboAuth.Enabled = isV3;

            // ここから先は、まずは控えめに判定
            labelAuthKey.Enabled = false;
            textAuthKey.Enabled = false;

            labelPriv.Enabled = false;
            comboPriv.Enabled = false;

            labelPrivKey.Enabled = false;
            textPrivKey.Enabled = false;

            if (isV3)
            {

                // 認証方式によって制御は分岐
                if (this.AuthType != SNMPControl.AUTHTYPE.NONE)
                {
                    labelAuthKey.Enabled = true;
                    textAuthKey.Enabled = true;

                    labelPriv.Enabled = true;
                    comboPriv.Enabled = true;

                    // 暗号化方式によっても制御は分岐
                    if (this.PrivType != SNMPControl.PRIVTYPE.NONE)
                    {
                        labelPrivKey.Enabled = true;
                        textPrivKey.Enabled = true;

                        // Focus moves to the privacy key whenever this runs with v3,
                        // authentication and privacy all set, including after an import.
                        textPrivKey.Focus();
                    }
                }
            }

        }
        /// <summary>
        /// A change of authentication can enable or disable the key and privacy fields, so the view
        /// is rebuilt.
        /// </summary>
        private void comboAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// A change of privacy can enable or disable the privacy key, so the view is rebuilt.
        /// </summary>
        private void comboPriv_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// This maps the version to the string stored in the file. Any value outside the enum is
        /// written as "1".
        /// </summary>
        private string SNMPConfVersion(SNMPControl.SNMPVERSION version)
        {
            var retVersion = "";
            switch (version)
            {
                case SNMPControl.SNMPVERSION.v1:
                    retVersion = "1";
                    break;
                case SNMPControl.SNMPVERSION.v2c:
                    retVersion = "2c";
                    break;
                case SNMPControl.SNMPVERSION.v3:
                    retVersion = "3";
                    break;
                default:
                    retVersion = "1";
                    break;
            }
            return retVersion;
        }

        /// <summary>
        /// Parses a stored string into the enum by comparing it with SNMPConfVersion's output. For
        /// example, "2c" gives v2c, while "2", an empty string or null gives v1.
        /// </summary>
        private SNMPControl.SNMPVERSION SNMPVersionFromString(string versionString)
        {
            SNMPControl.SNMPVERSION snmpVersion = SNMPControl.SNMPVERSION.v1;

            if (versionString == SNMPConfVersion(SNMPControl.SNMPVERSION.v1))
            {
                snmpVersion = SNMPControl.SNMPVERSION.v1;
            }
            else if (versionString == SNMPConfVersion(SNMPControl.SNMPVERSION.v2c))
            {
                snmpVersion = SNMPControl.SNMPVERSION.v2c;
            }
            else if (versionString == SNMPConfVersion(SNMPControl.SNMPVERSION.v3))
            {
                snmpVersion = SNMPControl.SNMPVERSION.v3;
            }
            return snmpVersion;
        }


        #endregion
    }
}
