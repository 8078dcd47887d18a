/*
 * Runs the license step of a report wizard as a modal form: the user enters a key across five
 * boxes, and the result is reported back through DialogResult. Yes means the license step
 * succeeded, No means go back, and Cancel means abort. On Next, CheckLicense joins the five boxes
 * into one key. It then either registers that key as a product license, or, when the key is empty,
 * falls back to an evaluation key. Every registration appends one entry to each of the three
 * parallel lists LicenseKey, Data and Mark in Settings.Default, then saves them. The TextChanged
 * handlers move focus from box to box and split a pasted full key across the five boxes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace ReportWizard
{
    /// <summary>
    /// The caller tells the three outcomes apart by DialogResult: Yes after a successful check, No
    /// for back, and Cancel for abort.
    /// </summary>
    internal class FormLicense : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only through the write-only refFormMain property, and may stay null. CheckLicense
        /// then skips refreshing the period form.
        /// </summary>
        private FormMain formMain = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonPrev;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelExpirationDate;
        private System.Windows.Forms.Label labelNote1;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.TextBox textBoxLicense5;
        private System.Windows.Forms.TextBox textBoxLicense4;
        private System.Windows.Forms.TextBox textBoxLicense3;
        private System.Windows.Forms.TextBox textBoxLicense2;
        private System.Windows.Forms.TextBox textBoxLicense1;
        private System.Windows.Forms.Label labelLicenseKey;
        private System.Windows.Forms.PictureBox pictureBoxMainIcon;

        public FormMain refFormMain
        {
            set
            {
                this.formMain = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormLicense()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overwrites the placeholder texts set in InitializeComponent; the caller supplies both
        /// strings already formatted.
        /// </summary>
        public void SetVersionInfoString(string version, string expireDate)
        {
            this.labelVersion.Text = version;
            this.labelExpirationDate.Text = expireDate;
        }

        /// <summary>
        /// Returns false only after logging and showing an error, so the form stays open for
        /// another try. Every path that registers a key ends at the single Save call at the bottom.
        /// </summary>
        private bool CheckLicense()
        {
            // Boxes are joined without separators, so a partly filled set such as "ABCDE" plus
            // four empty boxes yields a 5-character key. That key still goes down the product-key
            // path, and LicenseInfo decides whether it is valid.
            string licenceKey = textBoxLicense1.Text
                + textBoxLicense2.Text + textBoxLicense3.Text
                + textBoxLicense4.Text + textBoxLicense5.Text;

            // Read up front but consulted only on the empty-key path, to decide whether an
            // evaluation key is needed at all.
            LicenseInfo activeLicenseInfo = LicenseInfo.GetActiveLicenseInfo();

            if (licenceKey.Length > 0)
            {
                // ライセンスキー(空でない）にて認証する

                LicenseInfo licenseInfo = new LicenseInfo(licenceKey);
                // ライセンスキーが有効かチェック
                if (!licenseInfo.Enable)
                {
                    // Each rejection logs a warning and shows a modal error with the same resource
                    // text before returning false.
                    ReportCreater.Logger.Warning(ReportWizard.Properties.Resources.MsgErrNoActiveLicenseKey);
                    MessageBox.Show(this, ReportWizard.Properties.Resources.MsgErrNoActiveLicenseKey, ReportWizard.Properties.Resources.ErrorLicense, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // ライセンスキーの品目コードは決められているか
                if (!(licenseInfo.ProductCode == 12500 || licenseInfo.ProductCode == 12501))
                {
                    ReportCreater.Logger.Warning(ReportWizard.Properties.Resources.MsgErrNoReportLicenseKey);
                    MessageBox.Show(this, ReportWizard.Properties.Resources.MsgErrNoReportLicenseKey, ReportWizard.Properties.Resources.ErrorLicense, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // 入力したライセンスキーはリストにあるか？
                List<LicenseInfo> licenseList = LicenseInfo.GetLicenseList();
                // Rejects a key already present in the stored list, so the same key cannot be
                // appended to the settings lists twice.
                foreach (LicenseInfo info in licenseList)
                {
                    if (info.LicenseKey == licenseInfo.LicenseKey)
                    {
                        ReportCreater.Logger.Warning(ReportWizard.Properties.Resources.MsgErrAllreadyExistsKey);
                        MessageBox.Show(this, ReportWizard.Properties.Resources.MsgErrAllreadyExistsKey, ReportWizard.Properties.Resources.ErrorLicense, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                //製品版ライセンスキー登録
                string data;
                // SetTermValidity fills data for this key with 0 as its second argument. The three
                // Add calls below must stay together and in this order, because entries in
                // LicenseKey, Data and Mark correspond by index.
                ReportCreater.License.SetTermValidity(licenceKey, 0, out data);
                ReportWizard.Properties.Settings.Default.LicenseKey.Add(licenceKey);
                ReportWizard.Properties.Settings.Default.Data.Add(data);
                ReportWizard.Properties.Settings.Default.Mark.Add("0");

                // Lets the period step rebuild its output-type choices from the newly registered
                // key. This runs only when the main form and its period form are both set.
                if (formMain != null && formMain.refFormPeriod != null)
                {
                    formMain.refFormPeriod.RefreshOutputTypeItems();
                }
            }
            else
            {
                // An empty key while an unexpired license is active registers nothing; it falls
                // through to Save and returns true.
                if (activeLicenseInfo == null ||
                    activeLicenseInfo.GetExpirationDate() <= DateTime.Now)
                {

                    // 評価版として登録するライセンス情報を求める
                    LicenseInfo evaluationLicenseInfo = null;
                    // The evaluation key is a fixed resource string, so at most one evaluation
                    // entry is ever stored and it is found by plain equality.
                    licenceKey = ReportWizard.Properties.Resources.LicenseKeyEvaluation;
                    List<LicenseInfo> licenseList = LicenseInfo.GetLicenseList();
                    foreach (LicenseInfo info in licenseList)
                    {
                        if (info.LicenseKey == licenceKey)
                        {
                            evaluationLicenseInfo = info;
                            break;
                        }
                    }

                    if (evaluationLicenseInfo != null)
                    {
                        // An existing evaluation entry that has expired blocks the wizard until a
                        // product key is entered. An unexpired one returns true right away,
                        // without saving, since nothing changed.
                        if (evaluationLicenseInfo.GetExpirationDate() <= DateTime.Now)
                        {
                            ReportCreater.Logger.Warning(ReportWizard.Properties.Resources.MsgErrAllreadyExistsKey);
                            MessageBox.Show(this, ReportWizard.Properties.Resources.MsgErrAllreadyExistsKey, ReportWizard.Properties.Resources.ErrorLicense, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        else
                        {
                            //評価版キーがすでにある、かつ期限が切れていない アクティブな評価版キー
                            return true;
                        }
                    }

                    //評価版キーがまだ無ければ登録
                    string data;
                    // Registers the evaluation key the same way as a product key, keeping the
                    // three settings lists aligned.
                    ReportCreater.License.SetTermValidity(licenceKey, 0, out data);
                    ReportWizard.Properties.Settings.Default.LicenseKey.Add(licenceKey);
                    ReportWizard.Properties.Settings.Default.Data.Add(data);
                    ReportWizard.Properties.Settings.Default.Mark.Add("0");
                }
            }
            // Writes Settings.Default once, covering whatever was appended above.
            ReportWizard.Properties.Settings.Default.Save();
            return true;
        }

        /// <summary>
        /// フォーム Load イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void FormLicense_Load(Object eventSender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// フォーム Shown イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void FormLicense_Shown(Object eventSender, EventArgs eventArgs)
        {
            // Focus is set on Shown rather than Load because the controls must be visible to take
            // focus.
            this.textBoxLicense1.Focus();
        }

        #region "ボタンクリックイベント"

        /// <summary>
        /// 中止ボタンクリックイベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void buttonCancel_Click(Object eventSender, System.EventArgs eventArgs)
        {
            // Esc also reaches this handler because the form's CancelButton is buttonCancel.
            if (MessageBox.Show(this, ReportWizard.Properties.Resources.MsgWarningCancel, ReportWizard.Properties.Resources.Warning, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            else
            {
                // buttonCancel carries DialogResult.Cancel from the designer, so without this
                // reset a No answer would still close the modal form.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// 戻るボタンクリックイベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void buttonPrev_Click(Object eventSender, EventArgs eventArgs)
        {
            // No tells the caller to return to the previous step; no settings are touched.
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// 次へボタンクリックイベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void buttonNext_Click(Object eventSender, EventArgs eventArgs)
        {
            // Next is also the form's AcceptButton, so Enter runs the same check. The form closes
            // only when CheckLicense returns true.
            if (this.CheckLicense())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                this.Close();
            }
        }

        /// <summary>
        /// クリアーボタンクリックイベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void buttonClear_Click(Object eventSender, EventArgs eventArgs)
        {
            // Only clears the boxes; keys already saved to settings are unaffected.
            this.textBoxLicense1.Text = "";
            this.textBoxLicense2.Text = "";
            this.textBoxLicense3.Text = "";
            this.textBoxLicense4.Text = "";
            this.textBoxLicense5.Text = "";
        }

        #endregion

        #region "テキストチェンジイベント"

        /// <summary>
        /// テキストボックス TextChanged イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void textBoxLicense1_TextChanged(Object eventSender, EventArgs eventArgs)
        {
            // Box 1 accepts up to 25 characters so a full key can be pasted into it and split into
            // five groups. For example, "ABCDE12345FGHIJ67890KLMNO" becomes "ABCDE", "12345",
            // "FGHIJ", "67890" and "KLMNO". Each assignment raises that box's TextChanged and
            // moves focus along, and focus ends on Next.
            if (this.textBoxLicense1.Text.Length >= 25)
            {
                string license = this.textBoxLicense1.Text;
                this.textBoxLicense1.Text = license.Substring(0, 5);
                this.textBoxLicense2.Text = license.Substring(5, 5);
                this.textBoxLicense3.Text = license.Substring(10, 5);
                this.textBoxLicense4.Text = license.Substring(15, 5);
                this.textBoxLicense5.Text = license.Substring(20, 5);
                this.buttonNext.Focus();
            }
            else if (this.textBoxLicense1.Text.Length >= 5)
            {
                //ライセンスキ－
                this.textBoxLicense2.Focus();
                // Text of 6 to 24 characters keeps only its first 5; pasting "ABCDEFGH" leaves
                // "ABCDE" and drops "FGH".
                this.textBoxLicense1.Text = this.textBoxLicense1.Text.Substring(0, 5);
            }
        }
        /// <summary>
        /// テキストボックス TextChanged イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void textBoxLicense2_TextChanged(Object eventSender, EventArgs eventArgs)
        {
            // Boxes 2 to 4 have MaxLength 5, so reaching 5 characters means the group is full and
            // focus advances.
            if (this.textBoxLicense2.Text.Length >= 5)
            {
                //ライセンスキ－
                this.textBoxLicense3.Focus();
            }
        }
        /// <summary>
        /// テキストボックス TextChanged イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void textBoxLicense3_TextChanged(Object eventSender, EventArgs eventArgs)
        {
            if (this.textBoxLicense3.Text.Length >= 5)
            {
                //ライセンスキ－
                this.textBoxLicense4.Focus();
            }
        }
        /// <summary>
        /// テキストボックス TextChanged イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void textBoxLicense4_TextChanged(Object eventSender, EventArgs eventArgs)
        {
            if (this.textBoxLicense4.Text.Length >= 5)
            {
                //ライセンスキ－
                this.textBoxLicense5.Focus();
            }
        }
        /// <summary>
        /// テキストボックス TextChanged イベント
        /// </summary>
        /// <param name="eventSender">イベント発生元</param>
        /// <param name="eventArgs">イベント情報</param>
        private void textBoxLicense5_TextChanged(Object eventSender, EventArgs eventArgs)
        {
            // A full last group moves focus to Next, so Enter submits the key.
            if (this.textBoxLicense5.Text.Length >= 5)
            {
                this.buttonNext.Focus();
            }
        }
        #endregion

        #region "フォーム破棄イベント"

        /// <summary>
        /// フォームを破棄します。
        /// </summary>
        /// <param name="disposing">マネージド メモリ リソースとアンマネージド メモリ リソースの両方とも破棄するばあいはTrue</param>        
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and the container was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region "Windows フォーム デザイナ で生成されたコード"

        /// <summary>
        /// フォームを初期化する
        /// </summary>    
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicense));
            this.panelMain = new System.Windows.Forms.Panel();
            this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
            this.labelNote1 = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelButton = new System.Windows.Forms.Panel();
            this.labelExpirationDate = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrev = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.textBoxLicense5 = new System.Windows.Forms.TextBox();
            this.textBoxLicense4 = new System.Windows.Forms.TextBox();
            this.textBoxLicense3 = new System.Windows.Forms.TextBox();
            this.textBoxLicense2 = new System.Windows.Forms.TextBox();
            this.textBoxLicense1 = new System.Windows.Forms.TextBox();
            this.labelLicenseKey = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelMain.Controls.Add(this.pictureBoxMainIcon);
            this.panelMain.Controls.Add(this.labelNote1);
            this.panelMain.Controls.Add(this.labelTitle);
            this.panelMain.Location = new System.Drawing.Point(-1, -1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(596, 80);
            this.panelMain.TabIndex = 2;
            // 
            // pictureBoxMainIcon
            // 
            this.pictureBoxMainIcon.BackColor = System.Drawing.Color.White;
            this.pictureBoxMainIcon.Image = global::ReportWizard.Properties.Resources.ImageMain;
            this.pictureBoxMainIcon.Location = new System.Drawing.Point(515, 3);
            this.pictureBoxMainIcon.Name = "pictureBoxMainIcon";
            this.pictureBoxMainIcon.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxMainIcon.TabIndex = 122;
            this.pictureBoxMainIcon.TabStop = false;
            // 
            // labelNote1
            // 
            this.labelNote1.Location = new System.Drawing.Point(29, 31);
            this.labelNote1.Name = "labelNote1";
            this.labelNote1.Size = new System.Drawing.Size(480, 36);
            this.labelNote1.TabIndex = 4;
            this.labelNote1.Text = "レポートオプションの正規ライセンスキーを入力してください。\r\nライセンスキーの入力を省略して[次へ]をクリックした場合、評価版(30日間有効)として動作します。\r\nこの画面は製" +
                "品版ライセンスキーを入力すると表示されなくなります。";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTitle.Location = new System.Drawing.Point(11, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(126, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "ライセンス認証";
            // 
            // panelButton
            // 
            this.panelButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelButton.Controls.Add(this.labelExpirationDate);
            this.panelButton.Controls.Add(this.labelVersion);
            this.panelButton.Controls.Add(this.buttonCancel);
            this.panelButton.Controls.Add(this.buttonNext);
            this.panelButton.Controls.Add(this.buttonPrev);
            this.panelButton.Location = new System.Drawing.Point(-2, 334);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(596, 44);
            this.panelButton.TabIndex = 3;
            // 
            // labelExpirationDate
            // 
            this.labelExpirationDate.AutoSize = true;

            this.labelExpirationDate.Location = new System.Drawing.Point(13, 21);

            this.labelExpirationDate.Name = "labelExpirationDate";
            this.labelExpirationDate.Size = new System.Drawing.Size(110, 11);

            this.labelExpirationDate.TabIndex = 101;
            this.labelExpirationDate.Text = "有効期限 yyyy/MM/dd";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;

            this.labelVersion.Location = new System.Drawing.Point(13, 10);

            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(116, 11);

            this.labelVersion.TabIndex = 3;
            this.labelVersion.Text = "Version 5.0.2.0 (評価版)";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(481, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 20);
            this.buttonCancel.TabIndex = 100;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += this.buttonCancel_Click;
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(361, 10);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(100, 20);
            this.buttonNext.TabIndex = 90;
            this.buttonNext.Text = "次へ(&N) >";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += this.buttonNext_Click;
            // 
            // buttonPrev
            // 
            this.buttonPrev.Location = new System.Drawing.Point(261, 10);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(100, 20);
            this.buttonPrev.TabIndex = 80;
            this.buttonPrev.Text = "< 戻る(&B)";
            this.buttonPrev.UseVisualStyleBackColor = true;
            this.buttonPrev.Click += this.buttonPrev_Click;
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(424, 128);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(64, 20);
            this.buttonClear.TabIndex = 50;
            this.buttonClear.Text = "クリアー(&C)";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += this.buttonClear_Click;
            // 
            // textBoxLicense5
            // 
            this.textBoxLicense5.Location = new System.Drawing.Point(354, 128);
            this.textBoxLicense5.MaxLength = 5;
            this.textBoxLicense5.Name = "textBoxLicense5";
            this.textBoxLicense5.Size = new System.Drawing.Size(64, 18);
            this.textBoxLicense5.TabIndex = 14;
            this.textBoxLicense5.TextChanged += this.textBoxLicense5_TextChanged;
            // 
            // textBoxLicense4
            // 
            this.textBoxLicense4.Location = new System.Drawing.Point(284, 128);
            this.textBoxLicense4.MaxLength = 5;
            this.textBoxLicense4.Name = "textBoxLicense4";
            this.textBoxLicense4.Size = new System.Drawing.Size(64, 18);
            this.textBoxLicense4.TabIndex = 13;
            this.textBoxLicense4.TextChanged += this.textBoxLicense4_TextChanged;
            // 
            // textBoxLicense3
            // 
            this.textBoxLicense3.Location = new System.Drawing.Point(214, 128);
            this.textBoxLicense3.MaxLength = 5;
            this.textBoxLicense3.Name = "textBoxLicense3";
            this.textBoxLicense3.Size = new System.Drawing.Size(64, 18);
            this.textBoxLicense3.TabIndex = 12;
            this.textBoxLicense3.TextChanged += this.textBoxLicense3_TextChanged;
            // 
            // textBoxLicense2
            // 
            this.textBoxLicense2.Location = new System.Drawing.Point(144, 128);
            this.textBoxLicense2.MaxLength = 5;
            this.textBoxLicense2.Name = "textBoxLicense2";
            this.textBoxLicense2.Size = new System.Drawing.Size(64, 18);
            this.textBoxLicense2.TabIndex = 11;
            this.textBoxLicense2.TextChanged += this.textBoxLicense2_TextChanged;
            // 
            // textBoxLicense1
            // 
            this.textBoxLicense1.Location = new System.Drawing.Point(74, 128);
            this.textBoxLicense1.MaxLength = 25;
            this.textBoxLicense1.Name = "textBoxLicense1";
            this.textBoxLicense1.Size = new System.Drawing.Size(64, 18);
            this.textBoxLicense1.TabIndex = 10;
            this.textBoxLicense1.TextChanged += this.textBoxLicense1_TextChanged;
            // 
            // labelLicenseKey
            // 
            this.labelLicenseKey.AutoSize = true;
            this.labelLicenseKey.Location = new System.Drawing.Point(74, 114);
            this.labelLicenseKey.Name = "labelLicenseKey";
            this.labelLicenseKey.Size = new System.Drawing.Size(76, 11);
            this.labelLicenseKey.TabIndex = 7;
            this.labelLicenseKey.Text = "ライセンスキー(&L)";
            // 
            // FormLicense
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.textBoxLicense5);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.textBoxLicense4);
            this.Controls.Add(this.textBoxLicense3);
            this.Controls.Add(this.labelLicenseKey);
            this.Controls.Add(this.textBoxLicense2);
            this.Controls.Add(this.textBoxLicense1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード";
            this.Load += this.FormLicense_Load;
            this.Shown += this.FormLicense_Shown;
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
