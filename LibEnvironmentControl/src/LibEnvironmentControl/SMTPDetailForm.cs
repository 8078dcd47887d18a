/*
 * Shows the SMTP settings passed to SetData and lets the user edit the sign-in part, then writes
 * the edits back when GetSMTPDetailConf is read after an OK close. SetData fills the controls, and
 * UpdateView runs on load, on the auth check box and on every radio change to enable or disable
 * the user, password, method and POP3 controls. Each radio button carries its AuthenticationType
 * in Tag, which the AuthenticationType property reads to find the chosen method. On an OK close
 * with sign-in on, FormClosing checks the inputs in order and keeps the dialog open at the first
 * failure. Call SetData before showing the form and read GetSMTPDetailConf after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using NLog;
using static LibEnvironmentControl.SMTPControl;
using BomEasySettingWizard;
using BomEasySettingWizard.Common;
using LibEnvironmentControl.Properties;

namespace LibEnvironmentControl
{
    /// <summary>
    /// SMTPダイアログクラス
    /// </summary>
    public class SMTPDetailForm : Form
    {
        private static readonly LoggerEx _logger = (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));
        /// <summary>
        /// Holds the object given to SetData; GetSMTPDetailConf writes the edited values into this
        /// field and returns it.
        /// </summary>
        private SMTPConf _orgSMTPConf;

        private IContainer components = null;
        private Label label1;
        private TextBox textServer;
        private GroupBox groupBoxAuth;
        private CheckBox chkAuth;
        private RadioButton radioStartTLSAuth;
        private RadioButton radioSSLTLSAuth;
        private RadioButton radioPOPAuth;
        private RadioButton radioSMTPAuth;
        private Label labelPassword;
        private Label labelUser;
        private GroupBox groupBoxPOP;
        private Label labelPopDefault;
        private Label labelPOPPort;
        private Label labelPOPserver;
        private NumericTextBox textPopPort;
        private TextBox textPopServer;
        private TextBox textPassword;
        private TextBox textUser;
        private Button btnOK;
        private Button btnCancel;
        private Panel panelAuth;

        public SMTPDetailForm()
        {
            InitializeComponent();

            // Auth type mapped to radiobuttons to avoid relying on positional .Controls indexing.
            radioSMTPAuth.Tag = AuthenticationType.SMTP;
            radioPOPAuth.Tag = AuthenticationType.PoPBeforeSMTP;
            radioSSLTLSAuth.Tag = AuthenticationType.SMTPOverSSL_TLS;
            radioStartTLSAuth.Tag = AuthenticationType.STARTTLS;

            _logger.AttachLogging(Controls);
        }

        #region "表示モード"
        /// <summary>
        /// ロード時イベント
        /// </summary>
        private void SMTPDetailForm_Load(Object sender, System.EventArgs e)
        {
            // Runs on load so the enabled state matches the check box even when SetData was never
            // called.
            UpdateView();
        }

        /// <summary>
        /// SMTP詳細情報を設定
        /// </summary>
        /// <param name="data">SMTP詳細情報</param>
        public void SetData(SMTPConf data)
        {
            _orgSMTPConf = data;
            textServer.Text = _orgSMTPConf.SMTPServer;
            chkAuth.Checked = _orgSMTPConf.IsAuth;
            textUser.Text = _orgSMTPConf.User;
            textPassword.Text = _orgSMTPConf.Password;

            // Only the POP-first case loads PopServer and PopPort; for other types the POP fields
            // keep their designer values (empty server, port "110"), and a type outside the four
            // leaves the designer default radioSMTPAuth checked.
            switch (_orgSMTPConf.AuthType)
            {
                case AuthenticationType.SMTP:
                    radioSMTPAuth.Checked = true;
                    break;

                case AuthenticationType.PoPBeforeSMTP:
                    radioPOPAuth.Checked = true;
                    textPopServer.Text = _orgSMTPConf.PopServer;
                    textPopPort.Text = Convert.ToString(_orgSMTPConf.PopPort);
                    break;

                case AuthenticationType.SMTPOverSSL_TLS:
                    radioSSLTLSAuth.Checked = true;
                    break;

                case AuthenticationType.STARTTLS:
                    radioStartTLSAuth.Checked = true;
                    break;

                default:
                    break;
            }

            // Setting chkAuth.Checked above already fires UpdateView before the radio button is
            // chosen, so it runs again here to match the final state.
            UpdateView();
        }

        /// <summary>
        /// 認証設定の活性化
        /// </summary>
        protected void UpdateView()
        {
            //一括描画モード（高速化）
            this.SuspendLayout();

            if (chkAuth.Checked)
            {
                EnableControl(true);
            }
            else
            {
                EnableControl(false);
            }

            //レイアウト再描画
            this.ResumeLayout();
        }

        /// <summary>
        /// POP3 controls are enabled only when sign-in is on and POP-first is checked; for example,
        /// sign-in on with STARTTLS enables user, password and all four radio buttons but keeps the
        /// POP3 group disabled.
        /// </summary>
        private void EnableControl(bool isEnable)
        {
            labelUser.Enabled = isEnable;
            textUser.Enabled = isEnable;
            labelPassword.Enabled = isEnable;
            textPassword.Enabled = isEnable;
            radioSMTPAuth.Enabled = isEnable;
            radioPOPAuth.Enabled = isEnable;

            if (radioPOPAuth.Checked && isEnable)
            {
                labelPOPserver.Enabled = true;
                textPopServer.Enabled = true;
                //詳細設定から見ると、SMTPサーバーと同じPOP３サーバーを前提にしているので、初期設定ではSMTPサーバーを引き継ぐ
                if (textPopServer.Text == "") { textPopServer.Text = textServer.Text; }
                labelPOPPort.Enabled = true;
                textPopPort.Enabled = true;
                labelPopDefault.Enabled = true;
            }
            else
            {
                labelPOPserver.Enabled = false;
                textPopServer.Enabled = false;
                labelPOPPort.Enabled = false;
                textPopPort.Enabled = false;
                labelPopDefault.Enabled = false;
            }

            radioSSLTLSAuth.Enabled = isEnable;
            radioStartTLSAuth.Enabled = isEnable;
        }

        /// <summary>
        /// "認証使用チェック"
        /// </summary>
        private void chkAuth_CheckStateChanged(System.Object sender, System.EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// 認証タイプ変更
        /// </summary>
        private void radioAuthType_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            UpdateView();
        }
        #endregion

        /// <summary>
        /// SMTP詳細情報を取得
        /// </summary>
        /// <returns>SMTP詳細情報</returns>
        public SMTPConf GetSMTPDetailConf
        {
            get
            {
                //DialogResult.OKでなければ、入力不正とみなす
                if (DialogResult != DialogResult.OK)
                {
                    // Any close other than OK, such as Cancel or the window's close button,
                    // returns the stored object untouched, so the dialog's edits are dropped.
                    return _orgSMTPConf;
                }

                // These values are written even when sign-in is off, so user and password text
                // persist with IsAuth false.
                _orgSMTPConf.IsAuth = chkAuth.Checked;
                _orgSMTPConf.User = textUser.Text;
                _orgSMTPConf.Password = textPassword.Text;

                // POP before SMTP判定し、パラメータ格納
                _orgSMTPConf.AuthType = AuthenticationType;
                // PopServer and PopPort are stored for every method, not only POP-first; the port
                // text is parsed as a whole number, so "110" becomes 110, and text that is not a
                // number leaves the stored port as it was.
                _orgSMTPConf.PopServer = textPopServer.Text;

                int popPort;
                if (int.TryParse(textPopPort.Text, out popPort))
                {
                    _orgSMTPConf.PopPort = popPort;
                }
                return _orgSMTPConf;
            }
        }

        /// <summary>
        /// 認証タイプ
        /// </summary>
        private AuthenticationType AuthenticationType
        {
            get
            {
                // Looks only at panelAuth's direct children; OfType skips groupBoxPOP, and radio
                // buttons sharing one container allow at most one checked at a time.
                RadioButton checkedRadio = panelAuth.Controls.OfType<RadioButton>().FirstOrDefault(x => x.Checked);
                return (AuthenticationType)checkedRadio.Tag;
            }
        }

        /// <summary>
        /// ＯＫボタン押下時
        /// </summary>
        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            // DialogResult そのものはダイアログ終了処理に任せる
        }

        /// <summary>
        /// フォームクローズ時
        /// </summary>
        private void SMTPDetailForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Checks run only on an OK close with sign-in on, in this order: user, password, then
            // for POP-first the POP3 server being filled, its format, the port range and the
            // well-known port. Each failure shows its message, sets e.Cancel to keep the dialog
            // open and returns, so only the first error is reported.
            if (DialogResult == System.Windows.Forms.DialogResult.OK && chkAuth.Checked)
            {
                //入力チェック
                if (!CommonUtil.IsTextBoxNotEmpty(textUser))
                {
                    _logger.ValidateLoggingMessageBox(PubResource.UserEmptyError);
                    e.Cancel = true;
                    return;
                }
                if (!CommonUtil.IsTextBoxNotEmpty(textPassword))
                {
                    _logger.ValidateLoggingMessageBox(PubResource.PasswordEmptyError);
                    e.Cancel = true;
                    return;
                }
                if (AuthenticationType == AuthenticationType.PoPBeforeSMTP)
                {
                    if (!CommonUtil.IsTextBoxNotEmpty(textPopServer))
                    {
                        _logger.ValidateLoggingMessageBox(PubResource.ServerEmptyError);
                        e.Cancel = true;
                        return;
                    }
                    if (!CommonUtil.IsValidateServerNoBracket(textPopServer))
                    {
                        _logger.ValidateLoggingMessageBox(PubResource.ServerFormatError);
                        e.Cancel = true;
                        return;
                    }
                    // ポート番号入力チェック
                    if (!CommonUtil.IsPortRangeForBom(textPopPort))
                    {
                        _logger.ValidateLoggingMessageBox(PubResource.PortFormatErrorForBom);
                        e.Cancel = true;
                        return;
                    }
                    // ポート番号のWell-knownポートチェック
                    string popWellKnownMessage = string.Format(Resources.POP3WellKnownPortError, CommonUtil.POP3_PORT);
                    // The message is formatted with CommonUtil.POP3_PORT, passed to
                    // IsWellKnownPort together with PubResource.Confirm, and logged when the check
                    // returns false.
                    if (!CommonUtil.IsWellKnownPort(textPopPort, CommonUtil.POP3_PORT, popWellKnownMessage, PubResource.Confirm))
                    {
                        _logger.ValidateLoggingMessage(popWellKnownMessage);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposal runs whether or not the components container exists.
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// Places the four radio buttons and groupBoxPOP inside panelAuth, which the
        /// AuthenticationType property relies on. textServer is read-only, so the SMTP server is
        /// shown but never edited here. textPopPort starts at "110" with at most five characters.
        /// btnOK carries DialogResult.OK, so clicking it closes the form with OK and triggers the
        /// FormClosing checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textServer = new TextBox();
            this.groupBoxAuth = new GroupBox();
            this.radioPOPAuth = new RadioButton();
            this.groupBoxPOP = new GroupBox();
            this.labelPopDefault = new Label();
            this.labelPOPPort = new Label();
            this.labelPOPserver = new Label();
            this.textPopServer = new TextBox();
            this.radioStartTLSAuth = new RadioButton();
            this.textPassword = new TextBox();
            this.textUser = new TextBox();
            this.radioSSLTLSAuth = new RadioButton();
            this.radioSMTPAuth = new RadioButton();
            this.labelPassword = new Label();
            this.labelUser = new Label();
            this.chkAuth = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.panelAuth = new Panel();
            this.textPopPort = new NumericTextBox();
            this.groupBoxAuth.SuspendLayout();
            this.groupBoxPOP.SuspendLayout();
            this.panelAuth.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(81, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "SMTPサーバー：";
            // 
            // textServer
            // 
            this.textServer.Location = new Point(106, 9);
            this.textServer.MaxLength = 128;
            this.textServer.Name = "textServer";
            this.textServer.ReadOnly = true;
            this.textServer.Size = new Size(251, 19);
            this.textServer.TabIndex = 1;
            // 
            // groupBoxAuth
            // 
            this.groupBoxAuth.Controls.Add(this.textPassword);
            this.groupBoxAuth.Controls.Add(this.textUser);
            this.groupBoxAuth.Controls.Add(this.labelPassword);
            this.groupBoxAuth.Controls.Add(this.labelUser);
            this.groupBoxAuth.Controls.Add(this.chkAuth);
            this.groupBoxAuth.Controls.Add(this.panelAuth);
            this.groupBoxAuth.Location = new Point(10, 34);
            this.groupBoxAuth.Name = "groupBoxAuth";
            this.groupBoxAuth.Size = new Size(351, 267);
            this.groupBoxAuth.TabIndex = 2;
            this.groupBoxAuth.TabStop = false;
            // 
            // radioPOPAuth
            // 
            this.radioPOPAuth.AutoSize = true;
            this.radioPOPAuth.Location = new Point(5, 25);
            this.radioPOPAuth.Name = "radioPOPAuth";
            this.radioPOPAuth.Size = new Size(131, 16);
            this.radioPOPAuth.TabIndex = 1;
            this.radioPOPAuth.Text = "POP before SMTP(&B)";
            this.radioPOPAuth.UseVisualStyleBackColor = true;
            this.radioPOPAuth.CheckedChanged += new EventHandler(this.chkAuth_CheckStateChanged);
            // 
            // groupBoxPOP
            // 
            this.groupBoxPOP.Controls.Add(this.labelPopDefault);
            this.groupBoxPOP.Controls.Add(this.labelPOPPort);
            this.groupBoxPOP.Controls.Add(this.labelPOPserver);
            this.groupBoxPOP.Controls.Add(this.textPopPort);
            this.groupBoxPOP.Controls.Add(this.textPopServer);
            this.groupBoxPOP.Location = new Point(3, 26);
            this.groupBoxPOP.Name = "groupBoxPOP";
            this.groupBoxPOP.Size = new Size(335, 82);
            this.groupBoxPOP.TabIndex = 2;
            this.groupBoxPOP.TabStop = false;
            // 
            // labelPopDefault
            // 
            this.labelPopDefault.AutoSize = true;
            this.labelPopDefault.Location = new Point(216, 53);
            this.labelPopDefault.Name = "labelPopDefault";
            this.labelPopDefault.Size = new Size(81, 12);
            this.labelPopDefault.TabIndex = 4;
            this.labelPopDefault.Text = "(デフォルト：110)";
            // 
            // labelPOPPort
            // 
            this.labelPOPPort.AutoSize = true;
            this.labelPOPPort.Location = new Point(10, 53);
            this.labelPOPPort.Name = "labelPOPPort";
            this.labelPOPPort.Size = new Size(86, 12);
            this.labelPOPPort.TabIndex = 2;
            this.labelPOPPort.Text = "POP3 ポート(&T)：";
            // 
            // labelPOPserver
            // 
            this.labelPOPserver.AutoSize = true;
            this.labelPOPserver.Location = new Point(10, 23);
            this.labelPOPserver.Name = "labelPOPserver";
            this.labelPOPserver.Size = new Size(99, 12);
            this.labelPOPserver.TabIndex = 0;
            this.labelPOPserver.Text = "POP3 サーバー(&O)：";
            // 
            // textPopServer
            // 
            this.textPopServer.ImeMode = ImeMode.Alpha;
            this.textPopServer.Location = new Point(115, 20);
            this.textPopServer.MaxLength = 128;
            this.textPopServer.Name = "textPopServer";
            this.textPopServer.Size = new Size(214, 19);
            this.textPopServer.TabIndex = 1;
            // 
            // radioStartTLSAuth
            // 
            this.radioStartTLSAuth.AutoSize = true;
            this.radioStartTLSAuth.Location = new Point(5, 136);
            this.radioStartTLSAuth.Name = "radioStartTLSAuth";
            this.radioStartTLSAuth.Size = new Size(96, 16);
            this.radioStartTLSAuth.TabIndex = 4;
            this.radioStartTLSAuth.Text = "STARTTLS(&R)";
            this.radioStartTLSAuth.UseVisualStyleBackColor = true;
            this.radioStartTLSAuth.CheckedChanged += new EventHandler(this.chkAuth_CheckStateChanged);
            // 
            // textPassword
            // 
            this.textPassword.ImeMode = ImeMode.Alpha;
            this.textPassword.Location = new Point(96, 57);
            this.textPassword.MaxLength = 128;
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new Size(251, 19);
            this.textPassword.TabIndex = 4;
            // 
            // textUser
            // 
            this.textUser.ImeMode = ImeMode.Alpha;
            this.textUser.Location = new Point(96, 28);
            this.textUser.MaxLength = 128;
            this.textUser.Name = "textUser";
            this.textUser.Size = new Size(251, 19);
            this.textUser.TabIndex = 2;
            // 
            // radioSSLTLSAuth
            // 
            this.radioSSLTLSAuth.AutoSize = true;
            this.radioSSLTLSAuth.Location = new Point(5, 114);
            this.radioSSLTLSAuth.Name = "radioSSLTLSAuth";
            this.radioSSLTLSAuth.Size = new Size(147, 16);
            this.radioSSLTLSAuth.TabIndex = 3;
            this.radioSSLTLSAuth.Text = "SMTP Over SSL/TLS(&V)";
            this.radioSSLTLSAuth.UseVisualStyleBackColor = true;
            this.radioSSLTLSAuth.CheckedChanged += new EventHandler(this.chkAuth_CheckStateChanged);
            // 
            // radioSMTPAuth
            // 
            this.radioSMTPAuth.AutoSize = true;
            this.radioSMTPAuth.Checked = true;
            this.radioSMTPAuth.Location = new Point(5, 6);
            this.radioSMTPAuth.Name = "radioSMTPAuth";
            this.radioSMTPAuth.Size = new Size(92, 16);
            this.radioSMTPAuth.TabIndex = 0;
            this.radioSMTPAuth.TabStop = true;
            this.radioSMTPAuth.Text = "SMTP認証(&S)";
            this.radioSMTPAuth.UseVisualStyleBackColor = true;
            this.radioSMTPAuth.CheckedChanged += new EventHandler(this.chkAuth_CheckStateChanged);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 60);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(73, 12);
            this.labelPassword.TabIndex = 3;
            this.labelPassword.Text = "パスワード(&P)：";
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new Point(12, 31);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new Size(78, 12);
            this.labelUser.TabIndex = 1;
            this.labelUser.Text = "ユーザーID(&U)：";
            // 
            // chkAuth
            // 
            this.chkAuth.AutoSize = true;
            this.chkAuth.Location = new Point(9, 0);
            this.chkAuth.Name = "chkAuth";
            this.chkAuth.Size = new Size(97, 16);
            this.chkAuth.TabIndex = 0;
            this.chkAuth.Text = "認証を使用(&A)";
            this.chkAuth.UseVisualStyleBackColor = true;
            this.chkAuth.CheckStateChanged += new EventHandler(this.chkAuth_CheckStateChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(205, 319);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(286, 319);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panelAuth
            // 
            this.panelAuth.Controls.Add(this.radioStartTLSAuth);
            this.panelAuth.Controls.Add(this.radioPOPAuth);
            this.panelAuth.Controls.Add(this.groupBoxPOP);
            this.panelAuth.Controls.Add(this.radioSMTPAuth);
            this.panelAuth.Controls.Add(this.radioSSLTLSAuth);
            this.panelAuth.Location = new Point(9, 104);
            this.panelAuth.Name = "panelAuth";
            this.panelAuth.Size = new Size(338, 156);
            this.panelAuth.TabIndex = 5;
            // 
            // textPopPort
            // 
            this.textPopPort.ImeMode = ImeMode.Disable;
            this.textPopPort.Location = new Point(115, 50);
            this.textPopPort.MaxLength = 5;
            this.textPopPort.Name = "textPopPort";
            this.textPopPort.Size = new Size(82, 19);
            this.textPopPort.TabIndex = 3;
            this.textPopPort.Text = "110";
            this.textPopPort.TextAlign = HorizontalAlignment.Right;
            // 
            // SMTPDetailForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(373, 343);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBoxAuth);
            this.Controls.Add(this.textServer);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "SMTPDetailForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SMTP 詳細設定";
            this.FormClosing += new FormClosingEventHandler(this.SMTPDetailForm_FormClosing);
            this.Load += new EventHandler(this.SMTPDetailForm_Load);
            this.groupBoxAuth.ResumeLayout(false);
            this.groupBoxAuth.PerformLayout();
            this.groupBoxPOP.ResumeLayout(false);
            this.groupBoxPOP.PerformLayout();
            this.panelAuth.ResumeLayout(false);
            this.panelAuth.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
