/*
 * Settings dialog that loads report and chart preferences from Properties.Settings.Default into
 * its controls, lets the user edit them, and writes them back only when the accept button passes
 * validation. The constructor first fills any unset setting (an empty string or a zero color) with
 * a default, so that the load step can parse every value. FormConfig_Load then copies plain values
 * with SetFromPropertyValue and colors with SetFromPropertyColor. From load until save, each color
 * lives only in a PictureBox BackColor and is edited through one shared ColorDialog. The reset
 * buttons change only the controls, so nothing is saved until buttonAccept_Click runs
 * CheckToAccept, both SetTo methods and Save.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using ReportCreater;

namespace ReportWizard
{
	/// <summary>
	/// Dialog form whose controls are the working copy of the settings; Properties.Settings.Default
	/// is read when the form loads and written only when the user accepts.
	/// </summary>
	internal class FormConfig : Form
	{
		#region コンポーネントの宣言
        /// <summary>
        /// Container for designer-registered components; Dispose releases it together with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked to the bottom of the form, so the tab control above it fills the rest of the
        /// client area. It holds the two version labels and both dialog buttons.
        /// </summary>
        private System.Windows.Forms.Panel panelButton;
        /// <summary>
        /// Marked with DialogResult.Cancel and registered as the form's CancelButton. Its click
        /// handler closes the form without copying any control value back into the settings.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Registered as the form's AcceptButton, so Enter runs buttonAccept_Click. Unlike the
        /// cancel button, the designer gives it no DialogResult, so it closes the form only after
        /// validation and save succeed.
        /// </summary>
        private System.Windows.Forms.Button buttonAccept;
        /// <summary>
        /// Shows the designer placeholder text until a caller passes the real string to
        /// SetVersionInfoString.
        /// </summary>
        private System.Windows.Forms.Label labelVersion;
        /// <summary>
        /// Also replaced through SetVersionInfoString. It is AutoSize, like labelVersion, so a
        /// longer string widens the label instead of being cut off.
        /// </summary>
        private System.Windows.Forms.Label labelExpirationDate;
        /// <summary>
        /// Holds the behavior page at index 0 and the color page at index 1. No code in this class
        /// reads or changes the selected page, so the dialog always opens on the behavior page.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlSetting;
        /// <summary>
        /// Every control on this page that stands for a setting is reset by
        /// SetInitializeDetailValue. The labels and the three buttons on it are not.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageSettingDetail;
        /// <summary>
        /// Maps directly to the bool setting OutputDetailDelimit in both directions with no
        /// conversion. The behavior reset checks it.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxDetailChartDelimit;
        /// <summary>
        /// Drop-down list whose four item indexes map to stored sampling intervals in
        /// SetFromPropertyValue and SetToPropertyValue, so reordering the items changes which value
        /// is saved.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxDetailChartSamplingInterval;
        /// <summary>
        /// Caption only; the stored interval comes from the combo's index, not from this text.
        /// </summary>
        private System.Windows.Forms.Label labelDetailChartSamplingInterval;
        /// <summary>
        /// Bound directly to the bool setting OutputFileOverWrite. The behavior reset clears it, so
        /// a reset followed by accept turns overwriting off.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxOutputFileOverWrite;
        /// <summary>
        /// Fixed list of numeric strings; SetToPropertyValue parses the selected text with
        /// int.Parse, so every item must stay a plain integer.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxCommandTimeOut;
        /// <summary>
        /// Same rule as the command timeout list: items must be plain integers because the selected
        /// text is parsed with int.Parse on accept.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxConnectTimeOut;
        /// <summary>
        /// Shows only the unit after the command timeout list; the setting itself stores the bare
        /// number from the combo text.
        /// </summary>
        private System.Windows.Forms.Label labelCommandTimeOutSufix;
        /// <summary>
        /// Unit label for the connect timeout list; the stored DbConnectTimeout is the plain
        /// integer, such as 5.
        /// </summary>
        private System.Windows.Forms.Label labelConnectTimeOutSufix;
        private System.Windows.Forms.Label labelCommandTimeOut;
        private System.Windows.Forms.Label labelConnectTimeOut;
        /// <summary>
        /// Each color setting edited here has one PictureBox swatch and one caption label. The
        /// swatch's BackColor is the only copy of the color while the form is open.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageSettingColor;
        private System.Windows.Forms.Label labelSettingColorChartBack1;
        /// <summary>
        /// Chart swatch: its value is ORed with 0xff000000 when painted and masked with 0x80FFFFFF
        /// when stored, unlike the text and table swatches.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorChartBack1;
        /// <summary>
        /// Display-only note about how colors change when exported to Excel; no code reads it.
        /// </summary>
        private System.Windows.Forms.Label labelSettingColorComment;
        /// <summary>
        /// Chart swatch for the ColorChartFore1 setting, painted opaque by SetFromPropertyColor and
        /// masked again on save.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorChartFore1;
        /// <summary>
        /// Holds ColorChartLine; it is handled by pictureBoxSettingColorChartLine_Click.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorChartLine;
        /// <summary>
        /// Wired to pictureBoxSettingColorTableHeaderBack_Click, whose name has an extra "Setting".
        /// A search by the control name alone will not find its handler.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableHeaderBack;
        /// <summary>
        /// Non-chart swatch: ColorTableBackOdd is stored with all 32 ARGB bits, so the alpha the
        /// swatch holds is saved as it is.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableBackOdd;
        /// <summary>
        /// Its click handler is pictureBoxSettingColorCaptionBack_Click, not a name built from this
        /// field.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorCaptionBack;
        /// <summary>
        /// Handled by pictureBoxSettingColorCaptionText_Click. The swatch holds ColorCaptionText in
        /// full ARGB form.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorCaptionText;
        /// <summary>
        /// Holds ColorText and is handled by pictureBoxSettingColorText_Click, the handler whose
        /// summary describes the pattern every swatch shares.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorText;
        private System.Windows.Forms.Label labelSettingColorChartFore1;
        private System.Windows.Forms.Label labelSettingColorChartLine;
        private System.Windows.Forms.Label labelColorTableHeaderBack;
        private System.Windows.Forms.Label labelColorTableBackOdd;
        private System.Windows.Forms.Label labelColorCaptionBackgrand;
        private System.Windows.Forms.Label labelColorCaptionText;
        private System.Windows.Forms.Label labelColorText;
        /// <summary>
        /// Runs SetInitializeColor, which repaints every swatch from the default resources. It
        /// writes nothing to the settings.
        /// </summary>
        private System.Windows.Forms.Button buttonColorReset;
        /// <summary>
        /// Runs SetInitializeDetailValue, which resets only the behavior page.
        /// </summary>
        private System.Windows.Forms.Button buttonDetailSettingReset;
        /// <summary>
        /// One dialog shared by every swatch handler; each handler loads its own swatch color into
        /// it before showing it.
        /// </summary>
        private System.Windows.Forms.ColorDialog colorDialog;
        /// <summary>
        /// Chart swatch for ColorChartFore2, with the same mask and OR rules as the other chart
        /// swatches.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorChartFore2;
        private System.Windows.Forms.Label labelSettingColorChartFore2;
        private System.Windows.Forms.Label labelSettingColorChartBack2;
        /// <summary>
        /// Chart swatch for ColorChartBack2.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorChartBack2;
        private System.Windows.Forms.Label labelSettingColorLineChartBack2;
        /// <summary>
        /// Chart swatch for ColorLineChartBack2, the lower background band according to its label.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorLineChartBack2;
        private System.Windows.Forms.PictureBox pictureBoxSettingColorLineChartFore2;
        private System.Windows.Forms.Label labelSettingColorLineChartFore2;
        private System.Windows.Forms.Label labelSettingColorLineChartBack1;
        private System.Windows.Forms.PictureBox pictureBoxSettingColorLineChartBack1;
        private System.Windows.Forms.PictureBox pictureBoxSettingColorLineChartFore1;
        /// <summary>
        /// Chart swatch for ColorLineChartLine; its handler and its lines in the four color methods
        /// follow the chart rules.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorLineChartLine;
        private System.Windows.Forms.Label labelSettingColorLineChartFore1;
        private System.Windows.Forms.Label labelSettingColorLineChartLine;
        private System.Windows.Forms.Label labelSettingColorBarChartBack2;
        private System.Windows.Forms.PictureBox pictureBoxSettingColorBarChartBack2;
        private System.Windows.Forms.Label labelSettingColorBarChartBack1;
        private System.Windows.Forms.PictureBox pictureBoxSettingColorBarChartBack1;
        /// <summary>
        /// Chart swatch for ColorBarChartLine; the mask on save keeps only the top alpha bit.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxSettingColorBarChartLine;
        private System.Windows.Forms.Label labelSettingColorBarChartLine;
        /// <summary>
        /// Wired to pictureBoxSettingColorTableHeaderText_Click, another handler whose name differs
        /// from its control.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableHeaderText;
        private System.Windows.Forms.Label labelColorTableHeaderText;
        private System.Windows.Forms.Label labelColorTableLine;
        /// <summary>
        /// Wired to pictureBoxSettingColorTableText_Click.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableText;
        private System.Windows.Forms.Label labelColorTableText;
        private System.Windows.Forms.Label labelFont;
        /// <summary>
        /// Opens fontDialog seeded from the text box and copies back only the chosen family name.
        /// </summary>
        private System.Windows.Forms.Button buttonFont;
        /// <summary>
        /// Free text. Any name can be typed, because SetToPropertyValue stores the name of the Font
        /// it builds from this text rather than the text itself.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxFont;
        /// <summary>
        /// Seeded by buttonFont_Click with a 10 point font built from the name in the text box.
        /// </summary>
        private System.Windows.Forms.FontDialog fontDialog;
        /// <summary>
        /// Non-chart swatch for ColorTableBackEven, the partner of the odd-row color.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableBackEven;
        private System.Windows.Forms.Label labelColorTableBackEven;
        /// <summary>
        /// Holds ColorTitleBack; its handler is pictureBoxColorTitleBack_Click, which matches the
        /// control name.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTitleBack;
        private System.Windows.Forms.PictureBox pictureBoxColorTitleText;
        private System.Windows.Forms.Label labelColorTitleBack;
        private System.Windows.Forms.Label labelColorTitleText;
        /// <summary>
        /// Holds ColorCommentBack, saved with full ARGB bits.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorCommentBack;
        private System.Windows.Forms.PictureBox pictureBoxColorCommentText;
        private System.Windows.Forms.Label labelColorCommentBack;
        private System.Windows.Forms.Label labelColorCommentText;
        /// <summary>
        /// Opens the shared openFileDialog, starting at the folder and name taken from textBoxLogo.
        /// </summary>
        private System.Windows.Forms.Button buttonBrowseLogo;
        /// <summary>
        /// Required path: CheckToAccept refuses to accept while this file does not exist, including
        /// when the box is empty.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxLogo;
        private System.Windows.Forms.Label labelLogo;
        /// <summary>
        /// Browses for the footer logo with the same dialog object as the main logo button.
        /// </summary>
        private System.Windows.Forms.Button buttonBrowseLogoFooter;
        /// <summary>
        /// Optional path: an empty box passes CheckToAccept and is stored as an empty string.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxLogoFooter;
        private System.Windows.Forms.Label labelLogoFooter;
        /// <summary>
        /// Shared by both logo browse buttons, so a folder chosen with one stays as the starting
        /// folder of the other when that one's text box is empty.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        /// <summary>
        /// Caption spanning two lines for the orientation radio buttons.
        /// </summary>
        private System.Windows.Forms.Label labelPrintDetailGraph;
        /// <summary>
        /// Both orientation buttons sit on the same tab page, so checking one clears the other;
        /// SetToPropertyValue reads only the landscape button.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonPrintPortrait;
        /// <summary>
        /// The only orientation control that SetToPropertyValue reads. Checked stores "Landscape",
        /// and anything else stores "Portrait".
        /// </summary>
        private System.Windows.Forms.RadioButton radioButtonPrintLandscape;
        /// <summary>
        /// Backed by a string setting holding "True" or "False", which SetFromPropertyValue turns
        /// into a bool with bool.Parse.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxDiffDeviceSoftware;
        private System.Windows.Forms.Label labelColorTableBackWarning;
        /// <summary>
        /// Holds ColorTableBackWarning. Its default comes from the resource named
        /// DEFAULT_COLOR_TABLE_BACK_WARING.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableBackWarning;
        /// <summary>
        /// Its handler is pictureBoxSettingColorTableLine_Click.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxColorTableLine;
        /// <summary>
        /// Backed by the string setting DisplayCommentInDetailChart, which the constructor fills
        /// when empty so that bool.Parse can read it.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxDisplayCommentInDetailChart;
        /// <summary>
        /// Its checked state is derived from two stored scale values rather than one flag; see
        /// SetFromPropertyValue and SetToPropertyValue.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxFixRaderChartScale;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Its index 0 or 1 is turned into an EventLogChartType string in SetToPropertyValue;
        /// label1 is its caption.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxChartType;
        #endregion
        #region コンポーネント破棄処理
        /// <summary>
        /// Releases the component container before the base form disposes its child controls;
        /// components is touched only when disposing is true, the managed-cleanup path of the
        /// standard dispose pattern.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// Disposes the designer container and whatever components the designer registered
				// in it.
				components.Dispose();
			}
			// Runs whether disposing is true or false, so the base form always gets its own
			// cleanup call.
			base.Dispose(disposing);
		}
		#endregion
        #region コンポーネント初期化
        /// <summary>
        /// Designer layout: a bottom panel with the version labels and the two buttons, and a tab
        /// control holding the behavior tab and the color tab. Each swatch PictureBox is wired to
        /// its own click handler, and some handler names differ from their control
        /// (pictureBoxColorTableLine uses pictureBoxSettingColorTableLine_Click). Load is wired to
        /// FormConfig_Load. The accept and cancel buttons are also the form's AcceptButton and
        /// CancelButton, so Enter and Esc trigger them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfig));
            this.panelButton = new System.Windows.Forms.Panel();
            this.labelExpirationDate = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.tabControlSetting = new System.Windows.Forms.TabControl();
            this.tabPageSettingDetail = new System.Windows.Forms.TabPage();
            this.comboBoxChartType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxFixRaderChartScale = new System.Windows.Forms.CheckBox();
            this.checkBoxDisplayCommentInDetailChart = new System.Windows.Forms.CheckBox();
            this.checkBoxDiffDeviceSoftware = new System.Windows.Forms.CheckBox();
            this.radioButtonPrintPortrait = new System.Windows.Forms.RadioButton();
            this.radioButtonPrintLandscape = new System.Windows.Forms.RadioButton();
            this.labelPrintDetailGraph = new System.Windows.Forms.Label();
            this.buttonBrowseLogoFooter = new System.Windows.Forms.Button();
            this.textBoxLogoFooter = new System.Windows.Forms.TextBox();
            this.labelLogoFooter = new System.Windows.Forms.Label();
            this.buttonBrowseLogo = new System.Windows.Forms.Button();
            this.textBoxLogo = new System.Windows.Forms.TextBox();
            this.labelLogo = new System.Windows.Forms.Label();
            this.buttonFont = new System.Windows.Forms.Button();
            this.textBoxFont = new System.Windows.Forms.TextBox();
            this.labelFont = new System.Windows.Forms.Label();
            this.buttonDetailSettingReset = new System.Windows.Forms.Button();
            this.checkBoxDetailChartDelimit = new System.Windows.Forms.CheckBox();
            this.comboBoxDetailChartSamplingInterval = new System.Windows.Forms.ComboBox();
            this.labelDetailChartSamplingInterval = new System.Windows.Forms.Label();
            this.checkBoxOutputFileOverWrite = new System.Windows.Forms.CheckBox();
            this.comboBoxCommandTimeOut = new System.Windows.Forms.ComboBox();
            this.comboBoxConnectTimeOut = new System.Windows.Forms.ComboBox();
            this.labelCommandTimeOutSufix = new System.Windows.Forms.Label();
            this.labelConnectTimeOutSufix = new System.Windows.Forms.Label();
            this.labelCommandTimeOut = new System.Windows.Forms.Label();
            this.labelConnectTimeOut = new System.Windows.Forms.Label();
            this.tabPageSettingColor = new System.Windows.Forms.TabPage();
            this.labelColorTableBackWarning = new System.Windows.Forms.Label();
            this.pictureBoxColorTableBackWarning = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorCommentBack = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorCommentText = new System.Windows.Forms.PictureBox();
            this.labelColorCommentBack = new System.Windows.Forms.Label();
            this.labelColorCommentText = new System.Windows.Forms.Label();
            this.pictureBoxColorTableBackEven = new System.Windows.Forms.PictureBox();
            this.labelColorTableBackEven = new System.Windows.Forms.Label();
            this.pictureBoxColorTitleBack = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorTitleText = new System.Windows.Forms.PictureBox();
            this.labelColorTitleBack = new System.Windows.Forms.Label();
            this.labelColorTitleText = new System.Windows.Forms.Label();
            this.pictureBoxColorTableLine = new System.Windows.Forms.PictureBox();
            this.labelColorTableLine = new System.Windows.Forms.Label();
            this.pictureBoxColorTableText = new System.Windows.Forms.PictureBox();
            this.labelColorTableText = new System.Windows.Forms.Label();
            this.pictureBoxColorTableHeaderText = new System.Windows.Forms.PictureBox();
            this.labelColorTableHeaderText = new System.Windows.Forms.Label();
            this.labelSettingColorBarChartBack2 = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorBarChartBack2 = new System.Windows.Forms.PictureBox();
            this.labelSettingColorBarChartBack1 = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorBarChartBack1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSettingColorBarChartLine = new System.Windows.Forms.PictureBox();
            this.labelSettingColorBarChartLine = new System.Windows.Forms.Label();
            this.labelSettingColorLineChartBack2 = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorLineChartBack2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSettingColorLineChartFore2 = new System.Windows.Forms.PictureBox();
            this.labelSettingColorLineChartFore2 = new System.Windows.Forms.Label();
            this.labelSettingColorLineChartBack1 = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorLineChartBack1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSettingColorLineChartFore1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSettingColorLineChartLine = new System.Windows.Forms.PictureBox();
            this.labelSettingColorLineChartFore1 = new System.Windows.Forms.Label();
            this.labelSettingColorLineChartLine = new System.Windows.Forms.Label();
            this.labelSettingColorChartBack2 = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorChartBack2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSettingColorChartFore2 = new System.Windows.Forms.PictureBox();
            this.labelSettingColorChartFore2 = new System.Windows.Forms.Label();
            this.buttonColorReset = new System.Windows.Forms.Button();
            this.labelSettingColorChartBack1 = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorChartBack1 = new System.Windows.Forms.PictureBox();
            this.labelSettingColorComment = new System.Windows.Forms.Label();
            this.pictureBoxSettingColorChartFore1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSettingColorChartLine = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorTableHeaderBack = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorTableBackOdd = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorCaptionBack = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorCaptionText = new System.Windows.Forms.PictureBox();
            this.pictureBoxColorText = new System.Windows.Forms.PictureBox();
            this.labelSettingColorChartFore1 = new System.Windows.Forms.Label();
            this.labelSettingColorChartLine = new System.Windows.Forms.Label();
            this.labelColorTableHeaderBack = new System.Windows.Forms.Label();
            this.labelColorTableBackOdd = new System.Windows.Forms.Label();
            this.labelColorCaptionBackgrand = new System.Windows.Forms.Label();
            this.labelColorCaptionText = new System.Windows.Forms.Label();
            this.labelColorText = new System.Windows.Forms.Label();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.panelButton.SuspendLayout();
            this.tabControlSetting.SuspendLayout();
            this.tabPageSettingDetail.SuspendLayout();
            this.tabPageSettingColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableBackWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCommentBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCommentText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableBackEven)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTitleBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTitleText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableHeaderText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorBarChartBack2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorBarChartBack1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorBarChartLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartBack2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartFore2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartBack1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartFore1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartBack2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartFore2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartBack1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartFore1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableHeaderBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableBackOdd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCaptionBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCaptionText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorText)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.labelExpirationDate);
            this.panelButton.Controls.Add(this.labelVersion);
            this.panelButton.Controls.Add(this.buttonCancel);
            this.panelButton.Controls.Add(this.buttonAccept);
            this.panelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButton.Location = new System.Drawing.Point(0, 387);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(592, 44);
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
            this.buttonCancel.TabIndex = 901;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(361, 10);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(100, 20);
            this.buttonAccept.TabIndex = 900;
            this.buttonAccept.Text = "適用(&A)";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // tabControlSetting
            // 
            this.tabControlSetting.Controls.Add(this.tabPageSettingDetail);
            this.tabControlSetting.Controls.Add(this.tabPageSettingColor);
            this.tabControlSetting.Location = new System.Drawing.Point(-1, 3);
            this.tabControlSetting.Name = "tabControlSetting";
            this.tabControlSetting.SelectedIndex = 0;
            this.tabControlSetting.Size = new System.Drawing.Size(593, 388);
            this.tabControlSetting.TabIndex = 2;
            // 
            // tabPageSettingDetail
            // 
            this.tabPageSettingDetail.Controls.Add(this.comboBoxChartType);
            this.tabPageSettingDetail.Controls.Add(this.label1);
            this.tabPageSettingDetail.Controls.Add(this.checkBoxFixRaderChartScale);
            this.tabPageSettingDetail.Controls.Add(this.checkBoxDisplayCommentInDetailChart);
            this.tabPageSettingDetail.Controls.Add(this.checkBoxDiffDeviceSoftware);
            this.tabPageSettingDetail.Controls.Add(this.radioButtonPrintPortrait);
            this.tabPageSettingDetail.Controls.Add(this.radioButtonPrintLandscape);
            this.tabPageSettingDetail.Controls.Add(this.labelPrintDetailGraph);
            this.tabPageSettingDetail.Controls.Add(this.buttonBrowseLogoFooter);
            this.tabPageSettingDetail.Controls.Add(this.textBoxLogoFooter);
            this.tabPageSettingDetail.Controls.Add(this.labelLogoFooter);
            this.tabPageSettingDetail.Controls.Add(this.buttonBrowseLogo);
            this.tabPageSettingDetail.Controls.Add(this.textBoxLogo);
            this.tabPageSettingDetail.Controls.Add(this.labelLogo);
            this.tabPageSettingDetail.Controls.Add(this.buttonFont);
            this.tabPageSettingDetail.Controls.Add(this.textBoxFont);
            this.tabPageSettingDetail.Controls.Add(this.labelFont);
            this.tabPageSettingDetail.Controls.Add(this.buttonDetailSettingReset);
            this.tabPageSettingDetail.Controls.Add(this.checkBoxDetailChartDelimit);
            this.tabPageSettingDetail.Controls.Add(this.comboBoxDetailChartSamplingInterval);
            this.tabPageSettingDetail.Controls.Add(this.labelDetailChartSamplingInterval);
            this.tabPageSettingDetail.Controls.Add(this.checkBoxOutputFileOverWrite);
            this.tabPageSettingDetail.Controls.Add(this.comboBoxCommandTimeOut);
            this.tabPageSettingDetail.Controls.Add(this.comboBoxConnectTimeOut);
            this.tabPageSettingDetail.Controls.Add(this.labelCommandTimeOutSufix);
            this.tabPageSettingDetail.Controls.Add(this.labelConnectTimeOutSufix);
            this.tabPageSettingDetail.Controls.Add(this.labelCommandTimeOut);
            this.tabPageSettingDetail.Controls.Add(this.labelConnectTimeOut);
            this.tabPageSettingDetail.Location = new System.Drawing.Point(4, 20);
            this.tabPageSettingDetail.Name = "tabPageSettingDetail";
            this.tabPageSettingDetail.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSettingDetail.Size = new System.Drawing.Size(585, 364);
            this.tabPageSettingDetail.TabIndex = 0;
            this.tabPageSettingDetail.Text = "動作設定";
            this.tabPageSettingDetail.UseVisualStyleBackColor = true;
            // 
            // comboBoxChartType
            // 
            this.comboBoxChartType.AutoCompleteCustomSource.AddRange(new string[] {
            "ガントチャート",
            "積み上げ棒グラフ"});
            this.comboBoxChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChartType.FormattingEnabled = true;
            this.comboBoxChartType.Items.AddRange(new object[] {
            "ガントチャート",
            "積み上げ棒グラフ"});
            this.comboBoxChartType.Location = new System.Drawing.Point(175, 305);
            this.comboBoxChartType.Name = "comboBoxChartType";
            this.comboBoxChartType.Size = new System.Drawing.Size(140, 19);
            this.comboBoxChartType.TabIndex = 121;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 308);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 11);
            this.label1.TabIndex = 120;
            this.label1.Text = "イベントログサマリーのグラフの種類";
            // 
            // checkBoxFixRaderChartScale
            // 
            this.checkBoxFixRaderChartScale.AutoSize = true;
            this.checkBoxFixRaderChartScale.Location = new System.Drawing.Point(8, 285);
            this.checkBoxFixRaderChartScale.Name = "checkBoxFixRaderChartScale";
            this.checkBoxFixRaderChartScale.Size = new System.Drawing.Size(279, 15);
            this.checkBoxFixRaderChartScale.TabIndex = 110;
            this.checkBoxFixRaderChartScale.Text = "サマリーレポートのレーダーチャートを固定スケールで出力する";
            this.checkBoxFixRaderChartScale.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisplayCommentInDetailChart
            // 
            this.checkBoxDisplayCommentInDetailChart.AutoSize = true;
            this.checkBoxDisplayCommentInDetailChart.Location = new System.Drawing.Point(8, 263);
            this.checkBoxDisplayCommentInDetailChart.Name = "checkBoxDisplayCommentInDetailChart";
            this.checkBoxDisplayCommentInDetailChart.Size = new System.Drawing.Size(179, 15);
            this.checkBoxDisplayCommentInDetailChart.TabIndex = 100;
            this.checkBoxDisplayCommentInDetailChart.Text = "詳細グラフに監視コメントを表示する";
            this.checkBoxDisplayCommentInDetailChart.UseVisualStyleBackColor = true;
            // 
            // checkBoxDiffDeviceSoftware
            // 
            this.checkBoxDiffDeviceSoftware.AutoSize = true;
            this.checkBoxDiffDeviceSoftware.Location = new System.Drawing.Point(8, 241);
            this.checkBoxDiffDeviceSoftware.Name = "checkBoxDiffDeviceSoftware";
            this.checkBoxDiffDeviceSoftware.Size = new System.Drawing.Size(258, 15);
            this.checkBoxDiffDeviceSoftware.TabIndex = 90;
            this.checkBoxDiffDeviceSoftware.Text = "ハードウェア情報・ソフトウェア情報に差分のみ表示する";
            this.checkBoxDiffDeviceSoftware.UseVisualStyleBackColor = true;
            // 
            // radioButtonPrintPortrait
            // 
            this.radioButtonPrintPortrait.AutoSize = true;
            this.radioButtonPrintPortrait.Location = new System.Drawing.Point(245, 167);
            this.radioButtonPrintPortrait.Name = "radioButtonPrintPortrait";
            this.radioButtonPrintPortrait.Size = new System.Drawing.Size(53, 15);
            this.radioButtonPrintPortrait.TabIndex = 66;
            this.radioButtonPrintPortrait.TabStop = true;
            this.radioButtonPrintPortrait.Text = "縦向き";
            this.radioButtonPrintPortrait.UseVisualStyleBackColor = true;
            // 
            // radioButtonPrintLandscape
            // 
            this.radioButtonPrintLandscape.AutoSize = true;
            this.radioButtonPrintLandscape.Location = new System.Drawing.Point(163, 167);
            this.radioButtonPrintLandscape.Name = "radioButtonPrintLandscape";
            this.radioButtonPrintLandscape.Size = new System.Drawing.Size(53, 15);
            this.radioButtonPrintLandscape.TabIndex = 65;
            this.radioButtonPrintLandscape.TabStop = true;
            this.radioButtonPrintLandscape.Text = "横向き";
            this.radioButtonPrintLandscape.UseVisualStyleBackColor = true;
            // 
            // labelPrintDetailGraph
            // 
            this.labelPrintDetailGraph.AutoSize = true;
            this.labelPrintDetailGraph.Location = new System.Drawing.Point(7, 163);
            this.labelPrintDetailGraph.Name = "labelPrintDetailGraph";
            this.labelPrintDetailGraph.Size = new System.Drawing.Size(103, 22);
            this.labelPrintDetailGraph.TabIndex = 203;
            this.labelPrintDetailGraph.Text = "詳細グラフの印刷方向\r\n(Excelレポートのみ)";
            // 
            // buttonBrowseLogoFooter
            // 
            this.buttonBrowseLogoFooter.Location = new System.Drawing.Point(499, 133);
            this.buttonBrowseLogoFooter.Name = "buttonBrowseLogoFooter";
            this.buttonBrowseLogoFooter.Size = new System.Drawing.Size(80, 20);
            this.buttonBrowseLogoFooter.TabIndex = 62;
            this.buttonBrowseLogoFooter.Text = "参照(&G)";
            this.buttonBrowseLogoFooter.UseVisualStyleBackColor = true;
            this.buttonBrowseLogoFooter.Click += new System.EventHandler(this.buttonBrowseLogoFooter_Click);
            // 
            // textBoxLogoFooter
            // 
            this.textBoxLogoFooter.Location = new System.Drawing.Point(163, 135);
            this.textBoxLogoFooter.Name = "textBoxLogoFooter";
            this.textBoxLogoFooter.Size = new System.Drawing.Size(330, 18);
            this.textBoxLogoFooter.TabIndex = 61;
            // 
            // labelLogoFooter
            // 
            this.labelLogoFooter.AutoSize = true;
            this.labelLogoFooter.Location = new System.Drawing.Point(6, 138);
            this.labelLogoFooter.Name = "labelLogoFooter";
            this.labelLogoFooter.Size = new System.Drawing.Size(135, 11);
            this.labelLogoFooter.TabIndex = 60;
            this.labelLogoFooter.Text = "フッターロゴ(Excelレポートのみ)";
            // 
            // buttonBrowseLogo
            // 
            this.buttonBrowseLogo.Location = new System.Drawing.Point(499, 109);
            this.buttonBrowseLogo.Name = "buttonBrowseLogo";
            this.buttonBrowseLogo.Size = new System.Drawing.Size(80, 20);
            this.buttonBrowseLogo.TabIndex = 52;
            this.buttonBrowseLogo.Text = "参照(&L)";
            this.buttonBrowseLogo.UseVisualStyleBackColor = true;
            this.buttonBrowseLogo.Click += new System.EventHandler(this.buttonBrowseLogo_Click);
            // 
            // textBoxLogo
            // 
            this.textBoxLogo.Location = new System.Drawing.Point(163, 111);
            this.textBoxLogo.Name = "textBoxLogo";
            this.textBoxLogo.Size = new System.Drawing.Size(330, 18);
            this.textBoxLogo.TabIndex = 51;
            // 
            // labelLogo
            // 
            this.labelLogo.AutoSize = true;
            this.labelLogo.Location = new System.Drawing.Point(6, 114);
            this.labelLogo.Name = "labelLogo";
            this.labelLogo.Size = new System.Drawing.Size(87, 11);
            this.labelLogo.TabIndex = 50;
            this.labelLogo.Text = "サマリーレポートロゴ";
            // 
            // buttonFont
            // 
            this.buttonFont.Location = new System.Drawing.Point(315, 85);
            this.buttonFont.Name = "buttonFont";
            this.buttonFont.Size = new System.Drawing.Size(80, 20);
            this.buttonFont.TabIndex = 42;
            this.buttonFont.Text = "参照(&F)";
            this.buttonFont.UseVisualStyleBackColor = true;
            this.buttonFont.Click += new System.EventHandler(this.buttonFont_Click);
            // 
            // textBoxFont
            // 
            this.textBoxFont.Location = new System.Drawing.Point(163, 87);
            this.textBoxFont.Name = "textBoxFont";
            this.textBoxFont.Size = new System.Drawing.Size(146, 18);
            this.textBoxFont.TabIndex = 41;
            // 
            // labelFont
            // 
            this.labelFont.AutoSize = true;
            this.labelFont.Location = new System.Drawing.Point(6, 90);
            this.labelFont.Name = "labelFont";
            this.labelFont.Size = new System.Drawing.Size(117, 11);
            this.labelFont.TabIndex = 40;
            this.labelFont.Text = "レポートに使用するフォント";
            // 
            // buttonDetailSettingReset
            // 
            this.buttonDetailSettingReset.Location = new System.Drawing.Point(6, 330);
            this.buttonDetailSettingReset.Name = "buttonDetailSettingReset";
            this.buttonDetailSettingReset.Size = new System.Drawing.Size(120, 20);
            this.buttonDetailSettingReset.TabIndex = 200;
            this.buttonDetailSettingReset.Text = "動作設定の初期化";
            this.buttonDetailSettingReset.UseVisualStyleBackColor = true;
            this.buttonDetailSettingReset.Click += new System.EventHandler(this.buttonDetailSettingReset_Click);
            // 
            // checkBoxDetailChartDelimit
            // 
            this.checkBoxDetailChartDelimit.AutoSize = true;
            this.checkBoxDetailChartDelimit.Location = new System.Drawing.Point(8, 218);
            this.checkBoxDetailChartDelimit.Name = "checkBoxDetailChartDelimit";
            this.checkBoxDetailChartDelimit.Size = new System.Drawing.Size(161, 15);
            this.checkBoxDetailChartDelimit.TabIndex = 80;
            this.checkBoxDetailChartDelimit.Text = "詳細グラフにしきい値を表示する";
            this.checkBoxDetailChartDelimit.UseVisualStyleBackColor = true;
            // 
            // comboBoxDetailChartSamplingInterval
            // 
            this.comboBoxDetailChartSamplingInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDetailChartSamplingInterval.FormattingEnabled = true;
            this.comboBoxDetailChartSamplingInterval.Items.AddRange(new object[] {
            "60秒",
            "10分",
            "60分",
            "24時間"});
            this.comboBoxDetailChartSamplingInterval.Location = new System.Drawing.Point(163, 62);
            this.comboBoxDetailChartSamplingInterval.Name = "comboBoxDetailChartSamplingInterval";
            this.comboBoxDetailChartSamplingInterval.Size = new System.Drawing.Size(77, 19);
            this.comboBoxDetailChartSamplingInterval.TabIndex = 31;
            // 
            // labelDetailChartSamplingInterval
            // 
            this.labelDetailChartSamplingInterval.AutoSize = true;
            this.labelDetailChartSamplingInterval.Location = new System.Drawing.Point(6, 65);
            this.labelDetailChartSamplingInterval.Name = "labelDetailChartSamplingInterval";
            this.labelDetailChartSamplingInterval.Size = new System.Drawing.Size(119, 11);
            this.labelDetailChartSamplingInterval.TabIndex = 30;
            this.labelDetailChartSamplingInterval.Text = "詳細グラフサンプリング間隔";
            // 
            // checkBoxOutputFileOverWrite
            // 
            this.checkBoxOutputFileOverWrite.AutoSize = true;
            this.checkBoxOutputFileOverWrite.Location = new System.Drawing.Point(8, 197);
            this.checkBoxOutputFileOverWrite.Name = "checkBoxOutputFileOverWrite";
            this.checkBoxOutputFileOverWrite.Size = new System.Drawing.Size(290, 15);
            this.checkBoxOutputFileOverWrite.TabIndex = 70;
            this.checkBoxOutputFileOverWrite.Text = "出力するレポートファイルが既に存在している場合は上書きする";
            this.checkBoxOutputFileOverWrite.UseVisualStyleBackColor = true;
            // 
            // comboBoxCommandTimeOut
            // 
            this.comboBoxCommandTimeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCommandTimeOut.FormattingEnabled = true;
            this.comboBoxCommandTimeOut.Items.AddRange(new object[] {
            "30",
            "60",
            "120",
            "300",
            "600",
            "3600"});
            this.comboBoxCommandTimeOut.Location = new System.Drawing.Point(163, 37);
            this.comboBoxCommandTimeOut.Name = "comboBoxCommandTimeOut";
            this.comboBoxCommandTimeOut.Size = new System.Drawing.Size(55, 19);
            this.comboBoxCommandTimeOut.TabIndex = 21;
            // 
            // comboBoxConnectTimeOut
            // 
            this.comboBoxConnectTimeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConnectTimeOut.FormattingEnabled = true;
            this.comboBoxConnectTimeOut.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "15",
            "30",
            "60",
            "120",
            "300"});
            this.comboBoxConnectTimeOut.Location = new System.Drawing.Point(163, 12);
            this.comboBoxConnectTimeOut.Name = "comboBoxConnectTimeOut";
            this.comboBoxConnectTimeOut.Size = new System.Drawing.Size(55, 19);
            this.comboBoxConnectTimeOut.TabIndex = 11;
            // 
            // labelCommandTimeOutSufix
            // 
            this.labelCommandTimeOutSufix.AutoSize = true;
            this.labelCommandTimeOutSufix.Location = new System.Drawing.Point(224, 41);
            this.labelCommandTimeOutSufix.Name = "labelCommandTimeOutSufix";
            this.labelCommandTimeOutSufix.Size = new System.Drawing.Size(16, 11);
            this.labelCommandTimeOutSufix.TabIndex = 5;
            this.labelCommandTimeOutSufix.Text = "秒";
            // 
            // labelConnectTimeOutSufix
            // 
            this.labelConnectTimeOutSufix.AutoSize = true;
            this.labelConnectTimeOutSufix.Location = new System.Drawing.Point(224, 15);
            this.labelConnectTimeOutSufix.Name = "labelConnectTimeOutSufix";
            this.labelConnectTimeOutSufix.Size = new System.Drawing.Size(16, 11);
            this.labelConnectTimeOutSufix.TabIndex = 4;
            this.labelConnectTimeOutSufix.Text = "秒";
            // 
            // labelCommandTimeOut
            // 
            this.labelCommandTimeOut.AutoSize = true;
            this.labelCommandTimeOut.Location = new System.Drawing.Point(6, 40);
            this.labelCommandTimeOut.Name = "labelCommandTimeOut";
            this.labelCommandTimeOut.Size = new System.Drawing.Size(120, 11);
            this.labelCommandTimeOut.TabIndex = 20;
            this.labelCommandTimeOut.Text = "処理実行タイムアウト時間";
            // 
            // labelConnectTimeOut
            // 
            this.labelConnectTimeOut.AutoSize = true;
            this.labelConnectTimeOut.Location = new System.Drawing.Point(6, 15);
            this.labelConnectTimeOut.Name = "labelConnectTimeOut";
            this.labelConnectTimeOut.Size = new System.Drawing.Size(98, 11);
            this.labelConnectTimeOut.TabIndex = 10;
            this.labelConnectTimeOut.Text = "接続タイムアウト時間";
            // 
            // tabPageSettingColor
            // 
            this.tabPageSettingColor.Controls.Add(this.labelColorTableBackWarning);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableBackWarning);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorCommentBack);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorCommentText);
            this.tabPageSettingColor.Controls.Add(this.labelColorCommentBack);
            this.tabPageSettingColor.Controls.Add(this.labelColorCommentText);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableBackEven);
            this.tabPageSettingColor.Controls.Add(this.labelColorTableBackEven);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTitleBack);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTitleText);
            this.tabPageSettingColor.Controls.Add(this.labelColorTitleBack);
            this.tabPageSettingColor.Controls.Add(this.labelColorTitleText);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableLine);
            this.tabPageSettingColor.Controls.Add(this.labelColorTableLine);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableText);
            this.tabPageSettingColor.Controls.Add(this.labelColorTableText);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableHeaderText);
            this.tabPageSettingColor.Controls.Add(this.labelColorTableHeaderText);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorBarChartBack2);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorBarChartBack2);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorBarChartBack1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorBarChartBack1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorBarChartLine);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorBarChartLine);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorLineChartBack2);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorLineChartBack2);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorLineChartFore2);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorLineChartFore2);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorLineChartBack1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorLineChartBack1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorLineChartFore1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorLineChartLine);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorLineChartFore1);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorLineChartLine);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorChartBack2);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorChartBack2);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorChartFore2);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorChartFore2);
            this.tabPageSettingColor.Controls.Add(this.buttonColorReset);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorChartBack1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorChartBack1);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorComment);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorChartFore1);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxSettingColorChartLine);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableHeaderBack);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorTableBackOdd);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorCaptionBack);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorCaptionText);
            this.tabPageSettingColor.Controls.Add(this.pictureBoxColorText);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorChartFore1);
            this.tabPageSettingColor.Controls.Add(this.labelSettingColorChartLine);
            this.tabPageSettingColor.Controls.Add(this.labelColorTableHeaderBack);
            this.tabPageSettingColor.Controls.Add(this.labelColorTableBackOdd);
            this.tabPageSettingColor.Controls.Add(this.labelColorCaptionBackgrand);
            this.tabPageSettingColor.Controls.Add(this.labelColorCaptionText);
            this.tabPageSettingColor.Controls.Add(this.labelColorText);
            this.tabPageSettingColor.Location = new System.Drawing.Point(4, 20);
            this.tabPageSettingColor.Name = "tabPageSettingColor";
            this.tabPageSettingColor.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSettingColor.Size = new System.Drawing.Size(585, 364);
            this.tabPageSettingColor.TabIndex = 1;
            this.tabPageSettingColor.Text = "配色設定";
            this.tabPageSettingColor.UseVisualStyleBackColor = true;
            // 
            // labelColorTableBackWarning
            // 
            this.labelColorTableBackWarning.AutoSize = true;
            this.labelColorTableBackWarning.Location = new System.Drawing.Point(33, 241);
            this.labelColorTableBackWarning.Name = "labelColorTableBackWarning";
            this.labelColorTableBackWarning.Size = new System.Drawing.Size(71, 11);
            this.labelColorTableBackWarning.TabIndex = 942;
            this.labelColorTableBackWarning.Text = "表背景警告色";
            // 
            // pictureBoxColorTableBackWarning
            // 
            this.pictureBoxColorTableBackWarning.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableBackWarning.Location = new System.Drawing.Point(6, 241);
            this.pictureBoxColorTableBackWarning.Name = "pictureBoxColorTableBackWarning";
            this.pictureBoxColorTableBackWarning.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableBackWarning.TabIndex = 941;
            this.pictureBoxColorTableBackWarning.TabStop = false;
            this.pictureBoxColorTableBackWarning.Click += new System.EventHandler(this.pictureBoxColorTableBackWarning_Click);
            // 
            // pictureBoxColorCommentBack
            // 
            this.pictureBoxColorCommentBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorCommentBack.Location = new System.Drawing.Point(200, 34);
            this.pictureBoxColorCommentBack.Name = "pictureBoxColorCommentBack";
            this.pictureBoxColorCommentBack.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorCommentBack.TabIndex = 940;
            this.pictureBoxColorCommentBack.TabStop = false;
            this.pictureBoxColorCommentBack.Click += new System.EventHandler(this.pictureBoxColorCommentBack_Click);
            // 
            // pictureBoxColorCommentText
            // 
            this.pictureBoxColorCommentText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorCommentText.Location = new System.Drawing.Point(200, 11);
            this.pictureBoxColorCommentText.Name = "pictureBoxColorCommentText";
            this.pictureBoxColorCommentText.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorCommentText.TabIndex = 939;
            this.pictureBoxColorCommentText.TabStop = false;
            this.pictureBoxColorCommentText.Click += new System.EventHandler(this.pictureBoxColorCommentText_Click);
            // 
            // labelColorCommentBack
            // 
            this.labelColorCommentBack.AutoSize = true;
            this.labelColorCommentBack.Location = new System.Drawing.Point(227, 34);
            this.labelColorCommentBack.Name = "labelColorCommentBack";
            this.labelColorCommentBack.Size = new System.Drawing.Size(70, 11);
            this.labelColorCommentBack.TabIndex = 938;
            this.labelColorCommentBack.Text = "コメント背景色";
            // 
            // labelColorCommentText
            // 
            this.labelColorCommentText.AutoSize = true;
            this.labelColorCommentText.Location = new System.Drawing.Point(227, 11);
            this.labelColorCommentText.Name = "labelColorCommentText";
            this.labelColorCommentText.Size = new System.Drawing.Size(70, 11);
            this.labelColorCommentText.TabIndex = 937;
            this.labelColorCommentText.Text = "コメント文字色";
            // 
            // pictureBoxColorTableBackEven
            // 
            this.pictureBoxColorTableBackEven.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableBackEven.Location = new System.Drawing.Point(6, 219);
            this.pictureBoxColorTableBackEven.Name = "pictureBoxColorTableBackEven";
            this.pictureBoxColorTableBackEven.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableBackEven.TabIndex = 936;
            this.pictureBoxColorTableBackEven.TabStop = false;
            this.pictureBoxColorTableBackEven.Click += new System.EventHandler(this.pictureBoxColorTableBackEven_Click);
            // 
            // labelColorTableBackEven
            // 
            this.labelColorTableBackEven.AutoSize = true;
            this.labelColorTableBackEven.Location = new System.Drawing.Point(33, 219);
            this.labelColorTableBackEven.Name = "labelColorTableBackEven";
            this.labelColorTableBackEven.Size = new System.Drawing.Size(88, 11);
            this.labelColorTableBackEven.TabIndex = 935;
            this.labelColorTableBackEven.Text = "表背景色(偶数行)";
            // 
            // pictureBoxColorTitleBack
            // 
            this.pictureBoxColorTitleBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTitleBack.Location = new System.Drawing.Point(6, 57);
            this.pictureBoxColorTitleBack.Name = "pictureBoxColorTitleBack";
            this.pictureBoxColorTitleBack.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTitleBack.TabIndex = 934;
            this.pictureBoxColorTitleBack.TabStop = false;
            this.pictureBoxColorTitleBack.Click += new System.EventHandler(this.pictureBoxColorTitleBack_Click);
            // 
            // pictureBoxColorTitleText
            // 
            this.pictureBoxColorTitleText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTitleText.Location = new System.Drawing.Point(6, 34);
            this.pictureBoxColorTitleText.Name = "pictureBoxColorTitleText";
            this.pictureBoxColorTitleText.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTitleText.TabIndex = 933;
            this.pictureBoxColorTitleText.TabStop = false;
            this.pictureBoxColorTitleText.Click += new System.EventHandler(this.pictureBoxColorTitleText_Click);
            // 
            // labelColorTitleBack
            // 
            this.labelColorTitleBack.AutoSize = true;
            this.labelColorTitleBack.Location = new System.Drawing.Point(33, 57);
            this.labelColorTitleBack.Name = "labelColorTitleBack";
            this.labelColorTitleBack.Size = new System.Drawing.Size(71, 11);
            this.labelColorTitleBack.TabIndex = 932;
            this.labelColorTitleBack.Text = "タイトル背景色";
            // 
            // labelColorTitleText
            // 
            this.labelColorTitleText.AutoSize = true;
            this.labelColorTitleText.Location = new System.Drawing.Point(33, 34);
            this.labelColorTitleText.Name = "labelColorTitleText";
            this.labelColorTitleText.Size = new System.Drawing.Size(71, 11);
            this.labelColorTitleText.TabIndex = 931;
            this.labelColorTitleText.Text = "タイトル文字色";
            // 
            // pictureBoxColorTableLine
            // 
            this.pictureBoxColorTableLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableLine.Location = new System.Drawing.Point(6, 264);
            this.pictureBoxColorTableLine.Name = "pictureBoxColorTableLine";
            this.pictureBoxColorTableLine.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableLine.TabIndex = 930;
            this.pictureBoxColorTableLine.TabStop = false;
            this.pictureBoxColorTableLine.Click += new System.EventHandler(this.pictureBoxSettingColorTableLine_Click);
            // 
            // labelColorTableLine
            // 
            this.labelColorTableLine.AutoSize = true;
            this.labelColorTableLine.Location = new System.Drawing.Point(33, 264);
            this.labelColorTableLine.Name = "labelColorTableLine";
            this.labelColorTableLine.Size = new System.Drawing.Size(49, 11);
            this.labelColorTableLine.TabIndex = 929;
            this.labelColorTableLine.Text = "表枠線色";
            // 
            // pictureBoxColorTableText
            // 
            this.pictureBoxColorTableText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableText.Location = new System.Drawing.Point(6, 173);
            this.pictureBoxColorTableText.Name = "pictureBoxColorTableText";
            this.pictureBoxColorTableText.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableText.TabIndex = 928;
            this.pictureBoxColorTableText.TabStop = false;
            this.pictureBoxColorTableText.Click += new System.EventHandler(this.pictureBoxSettingColorTableText_Click);
            // 
            // labelColorTableText
            // 
            this.labelColorTableText.AutoSize = true;
            this.labelColorTableText.Location = new System.Drawing.Point(33, 173);
            this.labelColorTableText.Name = "labelColorTableText";
            this.labelColorTableText.Size = new System.Drawing.Size(49, 11);
            this.labelColorTableText.TabIndex = 927;
            this.labelColorTableText.Text = "表文字色";
            // 
            // pictureBoxColorTableHeaderText
            // 
            this.pictureBoxColorTableHeaderText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableHeaderText.Location = new System.Drawing.Point(6, 127);
            this.pictureBoxColorTableHeaderText.Name = "pictureBoxColorTableHeaderText";
            this.pictureBoxColorTableHeaderText.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableHeaderText.TabIndex = 926;
            this.pictureBoxColorTableHeaderText.TabStop = false;
            this.pictureBoxColorTableHeaderText.Click += new System.EventHandler(this.pictureBoxSettingColorTableHeaderText_Click);
            // 
            // labelColorTableHeaderText
            // 
            this.labelColorTableHeaderText.AutoSize = true;
            this.labelColorTableHeaderText.Location = new System.Drawing.Point(33, 127);
            this.labelColorTableHeaderText.Name = "labelColorTableHeaderText";
            this.labelColorTableHeaderText.Size = new System.Drawing.Size(82, 11);
            this.labelColorTableHeaderText.TabIndex = 925;
            this.labelColorTableHeaderText.Text = "表タイトル文字色";
            // 
            // labelSettingColorBarChartBack2
            // 
            this.labelSettingColorBarChartBack2.AutoSize = true;
            this.labelSettingColorBarChartBack2.Location = new System.Drawing.Point(420, 57);
            this.labelSettingColorBarChartBack2.Name = "labelSettingColorBarChartBack2";
            this.labelSettingColorBarChartBack2.Size = new System.Drawing.Size(111, 11);
            this.labelSettingColorBarChartBack2.TabIndex = 924;
            this.labelSettingColorBarChartBack2.Text = "横棒グラフ背景色(右側)";
            // 
            // pictureBoxSettingColorBarChartBack2
            // 
            this.pictureBoxSettingColorBarChartBack2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorBarChartBack2.Location = new System.Drawing.Point(393, 57);
            this.pictureBoxSettingColorBarChartBack2.Name = "pictureBoxSettingColorBarChartBack2";
            this.pictureBoxSettingColorBarChartBack2.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorBarChartBack2.TabIndex = 923;
            this.pictureBoxSettingColorBarChartBack2.TabStop = false;
            this.pictureBoxSettingColorBarChartBack2.Click += new System.EventHandler(this.pictureBoxSettingColorBarChartBack2_Click);
            // 
            // labelSettingColorBarChartBack1
            // 
            this.labelSettingColorBarChartBack1.AutoSize = true;
            this.labelSettingColorBarChartBack1.Location = new System.Drawing.Point(420, 34);
            this.labelSettingColorBarChartBack1.Name = "labelSettingColorBarChartBack1";
            this.labelSettingColorBarChartBack1.Size = new System.Drawing.Size(111, 11);
            this.labelSettingColorBarChartBack1.TabIndex = 922;
            this.labelSettingColorBarChartBack1.Text = "横棒グラフ背景色(左側)";
            // 
            // pictureBoxSettingColorBarChartBack1
            // 
            this.pictureBoxSettingColorBarChartBack1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorBarChartBack1.Location = new System.Drawing.Point(393, 34);
            this.pictureBoxSettingColorBarChartBack1.Name = "pictureBoxSettingColorBarChartBack1";
            this.pictureBoxSettingColorBarChartBack1.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorBarChartBack1.TabIndex = 921;
            this.pictureBoxSettingColorBarChartBack1.TabStop = false;
            this.pictureBoxSettingColorBarChartBack1.Click += new System.EventHandler(this.pictureBoxSettingColorBarChartBack1_Click);
            // 
            // pictureBoxSettingColorBarChartLine
            // 
            this.pictureBoxSettingColorBarChartLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorBarChartLine.Location = new System.Drawing.Point(393, 11);
            this.pictureBoxSettingColorBarChartLine.Name = "pictureBoxSettingColorBarChartLine";
            this.pictureBoxSettingColorBarChartLine.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorBarChartLine.TabIndex = 920;
            this.pictureBoxSettingColorBarChartLine.TabStop = false;
            this.pictureBoxSettingColorBarChartLine.Click += new System.EventHandler(this.pictureBoxSettingColorBarChartLine_Click);
            // 
            // labelSettingColorBarChartLine
            // 
            this.labelSettingColorBarChartLine.AutoSize = true;
            this.labelSettingColorBarChartLine.Location = new System.Drawing.Point(420, 11);
            this.labelSettingColorBarChartLine.Name = "labelSettingColorBarChartLine";
            this.labelSettingColorBarChartLine.Size = new System.Drawing.Size(94, 11);
            this.labelSettingColorBarChartLine.TabIndex = 919;
            this.labelSettingColorBarChartLine.Text = "横棒グラフ補助線色";
            // 
            // labelSettingColorLineChartBack2
            // 
            this.labelSettingColorLineChartBack2.AutoSize = true;
            this.labelSettingColorLineChartBack2.Location = new System.Drawing.Point(227, 264);
            this.labelSettingColorLineChartBack2.Name = "labelSettingColorLineChartBack2";
            this.labelSettingColorLineChartBack2.Size = new System.Drawing.Size(111, 11);
            this.labelSettingColorLineChartBack2.TabIndex = 918;
            this.labelSettingColorLineChartBack2.Text = "詳細グラフ背景色(下側)";
            // 
            // pictureBoxSettingColorLineChartBack2
            // 
            this.pictureBoxSettingColorLineChartBack2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorLineChartBack2.Location = new System.Drawing.Point(200, 264);
            this.pictureBoxSettingColorLineChartBack2.Name = "pictureBoxSettingColorLineChartBack2";
            this.pictureBoxSettingColorLineChartBack2.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorLineChartBack2.TabIndex = 917;
            this.pictureBoxSettingColorLineChartBack2.TabStop = false;
            this.pictureBoxSettingColorLineChartBack2.Click += new System.EventHandler(this.pictureBoxSettingColorLineChartBack2_Click);
            // 
            // pictureBoxSettingColorLineChartFore2
            // 
            this.pictureBoxSettingColorLineChartFore2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorLineChartFore2.Location = new System.Drawing.Point(200, 218);
            this.pictureBoxSettingColorLineChartFore2.Name = "pictureBoxSettingColorLineChartFore2";
            this.pictureBoxSettingColorLineChartFore2.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorLineChartFore2.TabIndex = 916;
            this.pictureBoxSettingColorLineChartFore2.TabStop = false;
            this.pictureBoxSettingColorLineChartFore2.Click += new System.EventHandler(this.pictureBoxSettingColorLineChartFore2_Click);
            // 
            // labelSettingColorLineChartFore2
            // 
            this.labelSettingColorLineChartFore2.AutoSize = true;
            this.labelSettingColorLineChartFore2.Location = new System.Drawing.Point(227, 218);
            this.labelSettingColorLineChartFore2.Name = "labelSettingColorLineChartFore2";
            this.labelSettingColorLineChartFore2.Size = new System.Drawing.Size(111, 11);
            this.labelSettingColorLineChartFore2.TabIndex = 915;
            this.labelSettingColorLineChartFore2.Text = "詳細グラフ前面色(下側)";
            // 
            // labelSettingColorLineChartBack1
            // 
            this.labelSettingColorLineChartBack1.AutoSize = true;
            this.labelSettingColorLineChartBack1.Location = new System.Drawing.Point(227, 241);
            this.labelSettingColorLineChartBack1.Name = "labelSettingColorLineChartBack1";
            this.labelSettingColorLineChartBack1.Size = new System.Drawing.Size(111, 11);
            this.labelSettingColorLineChartBack1.TabIndex = 914;
            this.labelSettingColorLineChartBack1.Text = "詳細グラフ背景色(上側)";
            // 
            // pictureBoxSettingColorLineChartBack1
            // 
            this.pictureBoxSettingColorLineChartBack1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorLineChartBack1.Location = new System.Drawing.Point(200, 241);
            this.pictureBoxSettingColorLineChartBack1.Name = "pictureBoxSettingColorLineChartBack1";
            this.pictureBoxSettingColorLineChartBack1.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorLineChartBack1.TabIndex = 913;
            this.pictureBoxSettingColorLineChartBack1.TabStop = false;
            this.pictureBoxSettingColorLineChartBack1.Click += new System.EventHandler(this.pictureBoxSettingColorLineChartBack1_Click);
            // 
            // pictureBoxSettingColorLineChartFore1
            // 
            this.pictureBoxSettingColorLineChartFore1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorLineChartFore1.Location = new System.Drawing.Point(200, 195);
            this.pictureBoxSettingColorLineChartFore1.Name = "pictureBoxSettingColorLineChartFore1";
            this.pictureBoxSettingColorLineChartFore1.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorLineChartFore1.TabIndex = 912;
            this.pictureBoxSettingColorLineChartFore1.TabStop = false;
            this.pictureBoxSettingColorLineChartFore1.Click += new System.EventHandler(this.pictureBoxSettingColorLineChartFore1_Click);
            // 
            // pictureBoxSettingColorLineChartLine
            // 
            this.pictureBoxSettingColorLineChartLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorLineChartLine.Location = new System.Drawing.Point(200, 172);
            this.pictureBoxSettingColorLineChartLine.Name = "pictureBoxSettingColorLineChartLine";
            this.pictureBoxSettingColorLineChartLine.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorLineChartLine.TabIndex = 911;
            this.pictureBoxSettingColorLineChartLine.TabStop = false;
            this.pictureBoxSettingColorLineChartLine.Click += new System.EventHandler(this.pictureBoxSettingColorLineChartLine_Click);
            // 
            // labelSettingColorLineChartFore1
            // 
            this.labelSettingColorLineChartFore1.AutoSize = true;
            this.labelSettingColorLineChartFore1.Location = new System.Drawing.Point(227, 195);
            this.labelSettingColorLineChartFore1.Name = "labelSettingColorLineChartFore1";
            this.labelSettingColorLineChartFore1.Size = new System.Drawing.Size(111, 11);
            this.labelSettingColorLineChartFore1.TabIndex = 910;
            this.labelSettingColorLineChartFore1.Text = "詳細グラフ前面色(上側)";
            // 
            // labelSettingColorLineChartLine
            // 
            this.labelSettingColorLineChartLine.AutoSize = true;
            this.labelSettingColorLineChartLine.Location = new System.Drawing.Point(227, 172);
            this.labelSettingColorLineChartLine.Name = "labelSettingColorLineChartLine";
            this.labelSettingColorLineChartLine.Size = new System.Drawing.Size(94, 11);
            this.labelSettingColorLineChartLine.TabIndex = 909;
            this.labelSettingColorLineChartLine.Text = "詳細グラフ補助線色";
            // 
            // labelSettingColorChartBack2
            // 
            this.labelSettingColorChartBack2.AutoSize = true;
            this.labelSettingColorChartBack2.Location = new System.Drawing.Point(227, 149);
            this.labelSettingColorChartBack2.Name = "labelSettingColorChartBack2";
            this.labelSettingColorChartBack2.Size = new System.Drawing.Size(133, 11);
            this.labelSettingColorChartBack2.TabIndex = 908;
            this.labelSettingColorChartBack2.Text = "レーダーチャート背景色(内側)";
            // 
            // pictureBoxSettingColorChartBack2
            // 
            this.pictureBoxSettingColorChartBack2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorChartBack2.Location = new System.Drawing.Point(200, 149);
            this.pictureBoxSettingColorChartBack2.Name = "pictureBoxSettingColorChartBack2";
            this.pictureBoxSettingColorChartBack2.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorChartBack2.TabIndex = 907;
            this.pictureBoxSettingColorChartBack2.TabStop = false;
            this.pictureBoxSettingColorChartBack2.Click += new System.EventHandler(this.pictureBoxSettingColorChartBack2_Click);
            // 
            // pictureBoxSettingColorChartFore2
            // 
            this.pictureBoxSettingColorChartFore2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorChartFore2.Location = new System.Drawing.Point(200, 103);
            this.pictureBoxSettingColorChartFore2.Name = "pictureBoxSettingColorChartFore2";
            this.pictureBoxSettingColorChartFore2.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorChartFore2.TabIndex = 906;
            this.pictureBoxSettingColorChartFore2.TabStop = false;
            this.pictureBoxSettingColorChartFore2.Click += new System.EventHandler(this.pictureBoxSettingColorChartFore2_Click);
            // 
            // labelSettingColorChartFore2
            // 
            this.labelSettingColorChartFore2.AutoSize = true;
            this.labelSettingColorChartFore2.Location = new System.Drawing.Point(227, 103);
            this.labelSettingColorChartFore2.Name = "labelSettingColorChartFore2";
            this.labelSettingColorChartFore2.Size = new System.Drawing.Size(133, 11);
            this.labelSettingColorChartFore2.TabIndex = 905;
            this.labelSettingColorChartFore2.Text = "レーダーチャート前面色(内側)";
            // 
            // buttonColorReset
            // 
            this.buttonColorReset.Location = new System.Drawing.Point(459, 285);
            this.buttonColorReset.Name = "buttonColorReset";
            this.buttonColorReset.Size = new System.Drawing.Size(120, 20);
            this.buttonColorReset.TabIndex = 400;
            this.buttonColorReset.Text = "配色設定の初期化";
            this.buttonColorReset.UseVisualStyleBackColor = true;
            this.buttonColorReset.Click += new System.EventHandler(this.buttonColorReset_Click);
            // 
            // labelSettingColorChartBack1
            // 
            this.labelSettingColorChartBack1.AutoSize = true;
            this.labelSettingColorChartBack1.Location = new System.Drawing.Point(227, 126);
            this.labelSettingColorChartBack1.Name = "labelSettingColorChartBack1";
            this.labelSettingColorChartBack1.Size = new System.Drawing.Size(133, 11);
            this.labelSettingColorChartBack1.TabIndex = 903;
            this.labelSettingColorChartBack1.Text = "レーダーチャート背景色(外側)";
            // 
            // pictureBoxSettingColorChartBack1
            // 
            this.pictureBoxSettingColorChartBack1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorChartBack1.Location = new System.Drawing.Point(200, 126);
            this.pictureBoxSettingColorChartBack1.Name = "pictureBoxSettingColorChartBack1";
            this.pictureBoxSettingColorChartBack1.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorChartBack1.TabIndex = 902;
            this.pictureBoxSettingColorChartBack1.TabStop = false;
            this.pictureBoxSettingColorChartBack1.Click += new System.EventHandler(this.pictureBoxSettingColorChartBack1_Click);
            // 
            // labelSettingColorComment
            // 
            this.labelSettingColorComment.AutoSize = true;
            this.labelSettingColorComment.Location = new System.Drawing.Point(147, 288);
            this.labelSettingColorComment.Name = "labelSettingColorComment";
            this.labelSettingColorComment.Size = new System.Drawing.Size(244, 11);
            this.labelSettingColorComment.TabIndex = 14;
            this.labelSettingColorComment.Text = "＊Excelへ出力する場合、近似値の色に変換されます。";
            // 
            // pictureBoxSettingColorChartFore1
            // 
            this.pictureBoxSettingColorChartFore1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorChartFore1.Location = new System.Drawing.Point(200, 80);
            this.pictureBoxSettingColorChartFore1.Name = "pictureBoxSettingColorChartFore1";
            this.pictureBoxSettingColorChartFore1.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorChartFore1.TabIndex = 13;
            this.pictureBoxSettingColorChartFore1.TabStop = false;
            this.pictureBoxSettingColorChartFore1.Click += new System.EventHandler(this.pictureBoxSettingColorChartFore1_Click);
            // 
            // pictureBoxSettingColorChartLine
            // 
            this.pictureBoxSettingColorChartLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxSettingColorChartLine.Location = new System.Drawing.Point(200, 57);
            this.pictureBoxSettingColorChartLine.Name = "pictureBoxSettingColorChartLine";
            this.pictureBoxSettingColorChartLine.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxSettingColorChartLine.TabIndex = 12;
            this.pictureBoxSettingColorChartLine.TabStop = false;
            this.pictureBoxSettingColorChartLine.Click += new System.EventHandler(this.pictureBoxSettingColorChartLine_Click);
            // 
            // pictureBoxColorTableHeaderBack
            // 
            this.pictureBoxColorTableHeaderBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableHeaderBack.Location = new System.Drawing.Point(6, 150);
            this.pictureBoxColorTableHeaderBack.Name = "pictureBoxColorTableHeaderBack";
            this.pictureBoxColorTableHeaderBack.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableHeaderBack.TabIndex = 11;
            this.pictureBoxColorTableHeaderBack.TabStop = false;
            this.pictureBoxColorTableHeaderBack.Click += new System.EventHandler(this.pictureBoxSettingColorTableHeaderBack_Click);
            // 
            // pictureBoxColorTableBackOdd
            // 
            this.pictureBoxColorTableBackOdd.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorTableBackOdd.Location = new System.Drawing.Point(6, 196);
            this.pictureBoxColorTableBackOdd.Name = "pictureBoxColorTableBackOdd";
            this.pictureBoxColorTableBackOdd.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorTableBackOdd.TabIndex = 10;
            this.pictureBoxColorTableBackOdd.TabStop = false;
            this.pictureBoxColorTableBackOdd.Click += new System.EventHandler(this.pictureBoxColorTableBackOdd_Click);
            // 
            // pictureBoxColorCaptionBack
            // 
            this.pictureBoxColorCaptionBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorCaptionBack.Location = new System.Drawing.Point(6, 104);
            this.pictureBoxColorCaptionBack.Name = "pictureBoxColorCaptionBack";
            this.pictureBoxColorCaptionBack.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorCaptionBack.TabIndex = 9;
            this.pictureBoxColorCaptionBack.TabStop = false;
            this.pictureBoxColorCaptionBack.Click += new System.EventHandler(this.pictureBoxSettingColorCaptionBack_Click);
            // 
            // pictureBoxColorCaptionText
            // 
            this.pictureBoxColorCaptionText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorCaptionText.Location = new System.Drawing.Point(6, 81);
            this.pictureBoxColorCaptionText.Name = "pictureBoxColorCaptionText";
            this.pictureBoxColorCaptionText.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorCaptionText.TabIndex = 8;
            this.pictureBoxColorCaptionText.TabStop = false;
            this.pictureBoxColorCaptionText.Click += new System.EventHandler(this.pictureBoxSettingColorCaptionText_Click);
            // 
            // pictureBoxColorText
            // 
            this.pictureBoxColorText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxColorText.Location = new System.Drawing.Point(6, 11);
            this.pictureBoxColorText.Name = "pictureBoxColorText";
            this.pictureBoxColorText.Size = new System.Drawing.Size(21, 17);
            this.pictureBoxColorText.TabIndex = 7;
            this.pictureBoxColorText.TabStop = false;
            this.pictureBoxColorText.Click += new System.EventHandler(this.pictureBoxSettingColorText_Click);
            // 
            // labelSettingColorChartFore1
            // 
            this.labelSettingColorChartFore1.AutoSize = true;
            this.labelSettingColorChartFore1.Location = new System.Drawing.Point(227, 80);
            this.labelSettingColorChartFore1.Name = "labelSettingColorChartFore1";
            this.labelSettingColorChartFore1.Size = new System.Drawing.Size(133, 11);
            this.labelSettingColorChartFore1.TabIndex = 6;
            this.labelSettingColorChartFore1.Text = "レーダーチャート前面色(外側)";
            // 
            // labelSettingColorChartLine
            // 
            this.labelSettingColorChartLine.AutoSize = true;
            this.labelSettingColorChartLine.Location = new System.Drawing.Point(227, 57);
            this.labelSettingColorChartLine.Name = "labelSettingColorChartLine";
            this.labelSettingColorChartLine.Size = new System.Drawing.Size(116, 11);
            this.labelSettingColorChartLine.TabIndex = 5;
            this.labelSettingColorChartLine.Text = "レーダーチャート補助線色";
            // 
            // labelColorTableHeaderBack
            // 
            this.labelColorTableHeaderBack.AutoSize = true;
            this.labelColorTableHeaderBack.Location = new System.Drawing.Point(33, 150);
            this.labelColorTableHeaderBack.Name = "labelColorTableHeaderBack";
            this.labelColorTableHeaderBack.Size = new System.Drawing.Size(82, 11);
            this.labelColorTableHeaderBack.TabIndex = 4;
            this.labelColorTableHeaderBack.Text = "表タイトル背景色";
            // 
            // labelColorTableBackOdd
            // 
            this.labelColorTableBackOdd.AutoSize = true;
            this.labelColorTableBackOdd.Location = new System.Drawing.Point(33, 196);
            this.labelColorTableBackOdd.Name = "labelColorTableBackOdd";
            this.labelColorTableBackOdd.Size = new System.Drawing.Size(88, 11);
            this.labelColorTableBackOdd.TabIndex = 3;
            this.labelColorTableBackOdd.Text = "表背景色(奇数行)";
            // 
            // labelColorCaptionBackgrand
            // 
            this.labelColorCaptionBackgrand.AutoSize = true;
            this.labelColorCaptionBackgrand.Location = new System.Drawing.Point(33, 104);
            this.labelColorCaptionBackgrand.Name = "labelColorCaptionBackgrand";
            this.labelColorCaptionBackgrand.Size = new System.Drawing.Size(79, 11);
            this.labelColorCaptionBackgrand.TabIndex = 2;
            this.labelColorCaptionBackgrand.Text = "小見出し背景色";
            // 
            // labelColorCaptionText
            // 
            this.labelColorCaptionText.AutoSize = true;
            this.labelColorCaptionText.Location = new System.Drawing.Point(33, 81);
            this.labelColorCaptionText.Name = "labelColorCaptionText";
            this.labelColorCaptionText.Size = new System.Drawing.Size(79, 11);
            this.labelColorCaptionText.TabIndex = 1;
            this.labelColorCaptionText.Text = "小見出し文字色";
            // 
            // labelColorText
            // 
            this.labelColorText.AutoSize = true;
            this.labelColorText.Location = new System.Drawing.Point(33, 11);
            this.labelColorText.Name = "labelColorText";
            this.labelColorText.Size = new System.Drawing.Size(38, 11);
            this.labelColorText.TabIndex = 0;
            this.labelColorText.Text = "文字色";
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            this.openFileDialog.Filter = "PNGファイル|*.png";
            // 
            // FormConfig
            // 
            this.AcceptButton = this.buttonAccept;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(592, 431);
            this.Controls.Add(this.tabControlSetting);
            this.Controls.Add(this.panelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード - 詳細設定";
            this.Load += new System.EventHandler(this.FormConfig_Load);
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            this.tabControlSetting.ResumeLayout(false);
            this.tabPageSettingDetail.ResumeLayout(false);
            this.tabPageSettingDetail.PerformLayout();
            this.tabPageSettingColor.ResumeLayout(false);
            this.tabPageSettingColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableBackWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCommentBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCommentText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableBackEven)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTitleBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTitleText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableHeaderText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorBarChartBack2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorBarChartBack1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorBarChartLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartBack2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartFore2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartBack1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartFore1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorLineChartLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartBack2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartFore2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartBack1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartFore1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettingColorChartLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableHeaderBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorTableBackOdd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCaptionBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorCaptionText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorText)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region 初期化
        /// <summary>
        /// Builds the controls, then normalizes Properties.Settings.Default in memory so that later
        /// reads never meet an empty string or a zero color. Nothing here calls Save, so these
        /// defaults are persisted only if the user accepts the dialog.
        /// </summary>
        public FormConfig()
		{
			// Creates and lays out every control. The settings work that follows touches no
			// control; the controls are filled later by FormConfig_Load.
			InitializeComponent();

			// A bare default file name is resolved against the folder of the running assembly; an
			// assembly in C:\App gives C:\App\Logo.png. A path the user chose earlier is left as
			// it is.
			if (Properties.Settings.Default.LogoImageFile == "Logo.png")
			{
				// The test is an exact, case-sensitive string compare, so a stored "logo.png" or a
				// path that only ends in Logo.png is left unchanged.
				Properties.Settings.Default.LogoImageFile = Path.Combine(
					Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
					"Logo.png");
			}
			// Same resolution for the footer logo; unlike the main logo, an empty footer path
			// stays empty and CheckToAccept allows it.
			if (Properties.Settings.Default.LogoFooterImageFile == "LogoFooter.png")
			{
				// Only the exact bare name "LogoFooter.png" is rewritten; an empty footer path is
				// not.
				Properties.Settings.Default.LogoFooterImageFile = Path.Combine(
					Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
					"LogoFooter.png");
			}
			// An empty string means unset, and the default then depends on Property.OTS. The value
			// is stored as the text of a bool because the setting is a string that
			// SetFromPropertyValue reads with bool.Parse.
			if (Properties.Settings.Default.DisplayCommentInDetailChart.Length == 0)
			{
				if (Property.OTS)
				{
					// true.ToString() gives "True", which SetFromPropertyValue parses back into a
					// checked box.
					Properties.Settings.Default.DisplayCommentInDetailChart = true.ToString();
				}
				else
				{
					Properties.Settings.Default.DisplayCommentInDetailChart = false.ToString();
				}
			}
			// Same unset test as for DisplayCommentInDetailChart; the text written here is the
			// only input for checkBoxDiffDeviceSoftware on load.
			if (Properties.Settings.Default.DiffDeviceSoftware.Length == 0)
			{
				// Writes lowercase "true" or "false"; bool.Parse ignores case, so these load just
				// as well as the "True" or "False" that SetToPropertyValue writes.
				Properties.Settings.Default.DiffDeviceSoftware = Property.OTS ? "true" : "false";
			}
			// An empty orientation means unset. Either value written here is one that
			// SetFromPropertyValue maps to a radio button.
			if (Properties.Settings.Default.PrintDetailGraph.Length == 0)
			{
				// On load, only the exact string "Portrait" selects portrait; any other value,
				// including this "Landscape", selects landscape.
				Properties.Settings.Default.PrintDetailGraph = Property.OTS ? "Portrait" : "Landscape";
			}
			// A stored color of 0 is treated as unset, so a color saved as exactly 0 is also
			// replaced here. Each default is a hex resource string parsed by Convert.ToInt32 in
			// base 16, which reads eight digits as a two's complement int; the cast to uint keeps
			// the same 32 bits.
			if (Properties.Settings.Default.ColorText == 0)
			{
				// Example: a resource text of FF000000 parses to -16777216, and the cast stores it
				// as 0xFF000000. That is non-zero, so the next construction keeps it.
				Properties.Settings.Default.ColorText
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TEXT, 16);
			}
			// ColorBack gets a default here, but no swatch on this form edits it, so like
			// ColorTableBackError it passes through load and accept unchanged.
			if (Properties.Settings.Default.ColorBack == 0)
			{
				Properties.Settings.Default.ColorBack
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BACK, 16);
			}
			// Title colors follow the same rule: only a stored 0 is replaced, and the full 32
			// parsed bits are stored with no alpha mask.
			if (Properties.Settings.Default.ColorTitleText == 0)
			{
				Properties.Settings.Default.ColorTitleText
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TITLE_TEXT, 16);
			}
			if (Properties.Settings.Default.ColorTitleBack == 0)
			{
				Properties.Settings.Default.ColorTitleBack
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TITLE_BACK, 16);
			}
			if (Properties.Settings.Default.ColorCaptionText == 0)
			{
				Properties.Settings.Default.ColorCaptionText
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_CAPTION_TEXT, 16);
			}
			if (Properties.Settings.Default.ColorCaptionBack == 0)
			{
				Properties.Settings.Default.ColorCaptionBack
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_CAPTION_BACK, 16);
			}
			// Table header text and background colors are both filled here. Their swatches paint
			// the stored value without changing its alpha.
			if (Properties.Settings.Default.ColorTableHeaderText == 0)
			{
				Properties.Settings.Default.ColorTableHeaderText
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_HEADER_TEXT, 16);
			}
			if (Properties.Settings.Default.ColorTableHeaderBack == 0)
			{
				Properties.Settings.Default.ColorTableHeaderBack
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_HEADER_BACK, 16);
			}
			if (Properties.Settings.Default.ColorTableText == 0)
			{
				Properties.Settings.Default.ColorTableText
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_TEXT, 16);
			}
			// The odd-row and even-row table backgrounds are independent settings with separate
			// default resources.
			if (Properties.Settings.Default.ColorTableBackOdd == 0)
			{
				Properties.Settings.Default.ColorTableBackOdd
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_ODD, 16);
			}
			if (Properties.Settings.Default.ColorTableBackEven == 0)
			{
				Properties.Settings.Default.ColorTableBackEven
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_EVEN, 16);
			}
			if (Properties.Settings.Default.ColorTableBackWarning == 0)
			{
				Properties.Settings.Default.ColorTableBackWarning
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_WARING, 16);
			}
			// ColorTableBackError gets a default here, but no control on this form edits it, so it
			// keeps its value through load and save.
			if (Properties.Settings.Default.ColorTableBackError == 0)
			{
				Properties.Settings.Default.ColorTableBackError
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_ERROR, 16);
			}
			if (Properties.Settings.Default.ColorTableLine == 0)
			{
				Properties.Settings.Default.ColorTableLine
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_LINE, 16);
			}
			// Comment colors are non-chart colors, so no mask is applied, unlike the chart group
			// that starts below.
			if (Properties.Settings.Default.ColorCommentText == 0)
			{
				Properties.Settings.Default.ColorCommentText
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_COMMENT_TEXT, 16);
			}
			if (Properties.Settings.Default.ColorCommentBack == 0)
			{
				Properties.Settings.Default.ColorCommentBack
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_COMMENT_BACK, 16);
			}
			// Chart colors are stored masked with 0x80FFFFFF, which keeps the three color bytes
			// and only the top bit of the alpha byte; a parsed 0xFF336699 is stored as 0x80336699.
			// SetFromPropertyColor and SetToPropertyColor apply the matching OR and mask, so all
			// three places must stay in step.
			if (Properties.Settings.Default.ColorChartLine == 0)
			{
				// Example with a six-digit resource: 336699 parses to 0x00336699, and the mask
				// leaves it 0x00336699. SetFromPropertyColor later shows it opaque by ORing in
				// 0xFF000000.
				Properties.Settings.Default.ColorChartLine
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_LINE, 16) & 0x80FFFFFF;
			}
			// A user's opaque black chart color is saved as 0x80000000, not 0, so this unset test
			// does not replace it on the next construction.
			if (Properties.Settings.Default.ColorChartFore1 == 0)
			{
				Properties.Settings.Default.ColorChartFore1
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_FORE1, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorChartFore2 == 0)
			{
				Properties.Settings.Default.ColorChartFore2
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_FORE2, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorChartBack1 == 0)
			{
				Properties.Settings.Default.ColorChartBack1
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_BACK1, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorChartBack2 == 0)
			{
				Properties.Settings.Default.ColorChartBack2
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_BACK2, 16) & 0x80FFFFFF;
			}
			// The line chart colors begin here; each of their five settings is masked the same way
			// as the radar chart colors above.
			if (Properties.Settings.Default.ColorLineChartLine == 0)
			{
				Properties.Settings.Default.ColorLineChartLine
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_LINE, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorLineChartFore1 == 0)
			{
				Properties.Settings.Default.ColorLineChartFore1
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_FORE1, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorLineChartFore2 == 0)
			{
				Properties.Settings.Default.ColorLineChartFore2
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_FORE2, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorLineChartBack1 == 0)
			{
				Properties.Settings.Default.ColorLineChartBack1
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_BACK1, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorLineChartBack2 == 0)
			{
				Properties.Settings.Default.ColorLineChartBack2
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_BACK2, 16) & 0x80FFFFFF;
			}
			// The bar chart has three colors and no foreground entry, matching its three swatches.
			if (Properties.Settings.Default.ColorBarChartLine == 0)
			{
				Properties.Settings.Default.ColorBarChartLine
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_LINE, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorBarChartBack1 == 0)
			{
				Properties.Settings.Default.ColorBarChartBack1
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_BACK1, 16) & 0x80FFFFFF;
			}
			if (Properties.Settings.Default.ColorBarChartBack2 == 0)
			{
				// After this last default, every color that the form reads in SetFromPropertyColor
				// is non-zero in memory.
				Properties.Settings.Default.ColorBarChartBack2
					= (uint)Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_BACK2, 16) & 0x80FFFFFF;
			}
		}
		/// <summary>
		/// Replaces the designer placeholder text of the two labels in the bottom panel; the caller
		/// supplies both strings already formatted.
		/// </summary>
		public void SetVersionInfoString(string version, string expireDate)
		{
			// Both labels are AutoSize, so the strings passed in size their labels on the bottom
			// panel.
			labelVersion.Text = version;
			labelExpirationDate.Text = expireDate;
		}
		#endregion
		#region 初期処理
		/// <summary>
		/// Resets only the behavior-tab controls to fixed defaults; the settings change only if the
		/// user then accepts. The defaults mirror the constructor's choices: the orientation and
		/// two check boxes follow Property.OTS, and both logos point into the assembly folder.
		/// </summary>
		private void SetInitializeDetailValue()
		{
            // Setting Text on a drop-down list selects the item with that text, so these strings
            // must match items in the designer lists, as "5" and "300" do.
            comboBoxConnectTimeOut.Text = "5";
            // "300" must stay an exact item of the command timeout list, which runs from 30 to
            // 3600.
            comboBoxCommandTimeOut.Text = "300";
			// Index 2 is the 60 minute entry, which SetToPropertyValue saves as SamplingInterval
			// 60.
			comboBoxDetailChartSamplingInterval.SelectedIndex = 2;
            // Only the text is set; it is resolved to an installed family when SetToPropertyValue
            // builds a Font from it.
            textBoxFont.Text = "ＭＳ Ｐゴシック";
			// Unlike the constructor, this always writes the assembly-folder path and replaces any
			// path the user chose earlier.
			textBoxLogo.Text = Path.Combine(
				Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Logo.png");
			// Because the footer gets a path rather than an empty string, after a reset
			// CheckToAccept requires LogoFooter.png to exist in that folder.
			textBoxLogoFooter.Text = Path.Combine(
				Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LogoFooter.png");
			// With Property.OTS true, portrait is checked and SetToPropertyValue stores
			// "Portrait"; otherwise it stores "Landscape".
			if (Property.OTS)
			{
				radioButtonPrintPortrait.Checked = true;
			}
			else
			{
				radioButtonPrintLandscape.Checked = true;
			}
			// A reset turns off overwriting of existing report files, while threshold display (the
			// next line) is turned on.
			checkBoxOutputFileOverWrite.Checked = false;
			checkBoxDetailChartDelimit.Checked = true;
			// These two boxes take the same Property.OTS default that the constructor writes into
			// the string settings.
			checkBoxDiffDeviceSoftware.Checked = Property.OTS;
			checkBoxDisplayCommentInDetailChart.Checked = Property.OTS;
			// Unchecked makes SetToPropertyValue write 0 to both ServerChartScale and
			// NetworkChartScale.
			checkBoxFixRaderChartScale.Checked = false;
			// Index 0 is saved by SetToPropertyValue as the non-"Stacked" chart type string.
			comboBoxChartType.SelectedIndex = 0;
		}
		/// <summary>
		/// Repaints every swatch from the default resources without touching the settings.
		/// Non-chart colors use the parsed value as a full ARGB value, while chart colors have
		/// 0xff000000 ORed in so the swatch is opaque, the same way SetFromPropertyColor shows
		/// stored chart colors.
		/// </summary>
		private void SetInitializeColor()
		{
			// The alpha given by the resource's top two hex digits reaches the swatch as it is
			// here, while the chart rows below force it to FF.
			pictureBoxColorText.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TEXT, 16));
			pictureBoxColorTitleText.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TITLE_TEXT, 16));
			pictureBoxColorTitleBack.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TITLE_BACK, 16));
			pictureBoxColorCaptionText.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_CAPTION_TEXT, 16));
			pictureBoxColorCaptionBack.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_CAPTION_BACK, 16));
			pictureBoxColorTableHeaderText.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_HEADER_TEXT, 16));
			pictureBoxColorTableHeaderBack.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_HEADER_BACK, 16));
			pictureBoxColorTableText.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_TEXT, 16));
            // The odd, even and warning table backgrounds reset from three separate resources.
            pictureBoxColorTableBackOdd.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_ODD, 16));
            pictureBoxColorTableBackEven.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_EVEN, 16));
            pictureBoxColorTableBackWarning.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_WARING, 16));
			// The table line swatch resets from DEFAULT_COLOR_TABLE_LINE with its resource alpha
			// kept.
			pictureBoxColorTableLine.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_LINE, 16));
			pictureBoxColorCommentText.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_COMMENT_TEXT, 16));
			pictureBoxColorCommentBack.BackColor
					= Color.FromArgb(Convert.ToInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_COMMENT_BACK, 16));
			// The value is parsed as uint and then cast to int so that the OR works on the same 32
			// bits; unchecked is needed because the constant 0xff000000 is above int.MaxValue.
			pictureBoxSettingColorChartLine.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_LINE, 16));
			// Example: a resource of 336699 parses to 0x00336699, and ORing in 0xFF000000 gives
			// the opaque swatch 0xFF336699.
			pictureBoxSettingColorChartFore1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_FORE1, 16));
			pictureBoxSettingColorChartFore2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_FORE2, 16));
			pictureBoxSettingColorChartBack1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_BACK1, 16));
			pictureBoxSettingColorChartBack2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_BACK2, 16));
			// Line chart swatches reset the same way; SetToPropertyColor masks them on accept.
			pictureBoxSettingColorLineChartLine.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_LINE, 16));
			pictureBoxSettingColorLineChartFore1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_FORE1, 16));
			pictureBoxSettingColorLineChartFore2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_FORE2, 16));
			pictureBoxSettingColorLineChartBack1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_BACK1, 16));
			pictureBoxSettingColorLineChartBack2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_BACK2, 16));
			// Bar chart swatches are the last group reset; any stored bar chart colors stay
			// unchanged until accept.
			pictureBoxSettingColorBarChartLine.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_LINE, 16));
			pictureBoxSettingColorBarChartBack1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_BACK1, 16));
			pictureBoxSettingColorBarChartBack2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000)
						| (int)Convert.ToUInt32(ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_BACK2, 16));
		}
		#endregion
		#region 設定値反映・取得
		/// <summary>
		/// Copies the non-color settings into the controls. It must run after the constructor,
		/// because bool.Parse below throws on an empty string.
		/// </summary>
		private void SetFromPropertyValue()
		{
            // The selection changes only when this text matches one of the combo's numeric items.
            comboBoxConnectTimeOut.Text = Properties.Settings.Default.DbConnectTimeout.ToString();
            // An int such as 300 becomes the text "300", which selects the matching item. A value
            // not in the list leaves the selection unchanged.
            comboBoxCommandTimeOut.Text = Properties.Settings.Default.DbCommandTimeout.ToString();
			// SamplingInterval is in minutes (1, 10, 60 and 24 * 60 = 1440) and maps to the item
			// index. The default label shares the 60 branch, so an unknown value such as 30 shows
			// the 60 minute item and is saved back as 60.
			switch (Properties.Settings.Default.SamplingInterval)
			{
			case 1:
				// Only SelectedIndex is set, so the item texts can change as long as their order
				// stays 1, 10, 60, 1440 minutes.
				comboBoxDetailChartSamplingInterval.SelectedIndex = 0;	// 60秒
				break;
			default:
			case 60:
				comboBoxDetailChartSamplingInterval.SelectedIndex = 2;	// 60分 (デフォルト)
				break;
			case 10:
				comboBoxDetailChartSamplingInterval.SelectedIndex = 1;	// 10分
				break;
			// 24 * 60 is a constant expression equal to 1440, so it is a valid case label.
			case 24 * 60:
				comboBoxDetailChartSamplingInterval.SelectedIndex = 3;	// 24時間
				break;
			}
			// Values are shown as stored; the constructor has already made the logo paths absolute
			// if they held the bare default names.
			textBoxFont.Text = Properties.Settings.Default.ReportFontName;
			// The path is shown as stored; its existence is checked only when the user accepts.
			textBoxLogo.Text = Properties.Settings.Default.LogoImageFile;
			textBoxLogoFooter.Text = Properties.Settings.Default.LogoFooterImageFile;
			// An ordinal, case-sensitive compare: "portrait" in lowercase selects landscape.
			if (Properties.Settings.Default.PrintDetailGraph == "Portrait")
			{
				radioButtonPrintPortrait.Checked = true;
			}
			else
			{
				radioButtonPrintLandscape.Checked = true;
			}
			// Both of these settings are bools, so no parsing is involved and no value can fail
			// here.
			checkBoxOutputFileOverWrite.Checked = Properties.Settings.Default.OutputFileOverWrite;
			checkBoxDetailChartDelimit.Checked = Properties.Settings.Default.OutputDetailDelimit;
			// Both strings are non-empty here because the constructor filled them.
			checkBoxDiffDeviceSoftware.Checked = bool.Parse(Properties.Settings.Default.DiffDeviceSoftware);
			// bool.Parse accepts "True" or "False" in any letter case. Any other text throws a
			// FormatException, which escapes FormConfig_Load.
			checkBoxDisplayCommentInDetailChart.Checked = bool.Parse(Properties.Settings.Default.DisplayCommentInDetailChart);
			// The box is checked only when both scales are positive. Server 100 with Network 0
			// shows unchecked, and accepting then writes 0 to both.
			checkBoxFixRaderChartScale.Checked =
				(Properties.Settings.Default.ServerChartScale <= 0 || Properties.Settings.Default.NetworkChartScale <= 0)
				? false : true;
			// Only the exact string "Stacked" selects index 1; every other value, including an
			// empty one, selects index 0.
			comboBoxChartType.SelectedIndex = (Properties.Settings.Default.EventLogChartType == "Stacked") ? 1 : 0;
		}
		/// <summary>
		/// Writes the controls back into Properties.Settings.Default in memory, and
		/// buttonAccept_Click saves afterwards. It runs only after CheckToAccept, which checks the
		/// logo paths but not the combo texts.
		/// </summary>
		private void SetToPropertyValue()
		{
            // Relies on a selected item; every designer item is a plain integer, so int.Parse then
            // succeeds.
            Properties.Settings.Default.DbConnectTimeout = int.Parse(comboBoxConnectTimeOut.Text);
            // Like the connect timeout, this parses the selected item's text, so a changed item
            // label would change the stored number.
            Properties.Settings.Default.DbCommandTimeout = int.Parse(comboBoxCommandTimeOut.Text);
			// Inverse of the switch in SetFromPropertyValue; -1 (no selection) falls to the
			// default label and stores 60.
			switch (comboBoxDetailChartSamplingInterval.SelectedIndex)
			{
			case 0:
				// 1 minute matches the first item, "60秒".
				Properties.Settings.Default.SamplingInterval = 1;	// 60秒
				break;
			default:
			case 2:
				Properties.Settings.Default.SamplingInterval = 60;	// 60分 (デフォルト)
				break;
			case 1:
				Properties.Settings.Default.SamplingInterval = 10;	// 10分
				break;
			case 3:
				// 60 * 24 gives 1440, the same number the read switch matches with 24 * 60.
				Properties.Settings.Default.SamplingInterval = 60 * 24;	// 24時間
				break;
			}
			// Building a Font and reading its Name stores the family that the Font actually
			// resolved to, so a typed name the system lacks is saved as the substitute family
			// rather than as typed.
			using (Font font = new Font(textBoxFont.Text, 10))
			{
				// The using disposes the font as soon as its name is read; only the string is
				// kept.
				Properties.Settings.Default.ReportFontName = font.Name;
			}
			// CheckToAccept has already confirmed that this file exists, so the path is stored
			// exactly as typed or browsed, relative or absolute.
			Properties.Settings.Default.LogoImageFile = textBoxLogo.Text;
			// May be empty, which CheckToAccept allows for the footer.
			Properties.Settings.Default.LogoFooterImageFile = textBoxLogoFooter.Text;
			// Only the landscape button is read; if neither button is checked, the result is
			// Portrait.
			Properties.Settings.Default.PrintDetailGraph
				= radioButtonPrintLandscape.Checked ? "Landscape" : "Portrait";
			// Both check boxes map straight to bool settings, the inverse of SetFromPropertyValue.
			Properties.Settings.Default.OutputFileOverWrite = checkBoxOutputFileOverWrite.Checked;
			Properties.Settings.Default.OutputDetailDelimit = checkBoxDetailChartDelimit.Checked;
			// bool.ToString gives "True" or "False", which bool.Parse in SetFromPropertyValue
			// reads back.
			Properties.Settings.Default.DiffDeviceSoftware = checkBoxDiffDeviceSoftware.Checked.ToString();
			// Stored as "True" or "False", so the constructor's empty test no longer fires for
			// this setting.
			Properties.Settings.Default.DisplayCommentInDetailChart = checkBoxDisplayCommentInDetailChart.Checked.ToString();
			// Both scales get the same value, 100 when the box is checked and 0 when it is not;
			// SetFromPropertyValue reads 0 as unchecked.
			Properties.Settings.Default.ServerChartScale
				= Properties.Settings.Default.NetworkChartScale
				= checkBoxFixRaderChartScale.Checked ? 100 : 0;
			// Index 1 stores "Stacked", the only value SetFromPropertyValue maps back to index 1;
			// index 0 and any other index store the same other string.
			switch (comboBoxChartType.SelectedIndex)
			{
			case 0:
				Properties.Settings.Default.EventLogChartType = "Gannt";
				break;
			case 1:
				Properties.Settings.Default.EventLogChartType = "Stacked";
				break;
			default:
				Properties.Settings.Default.EventLogChartType = "Gannt";
				break;
			}
		}
		/// <summary>
		/// Paints each swatch from its stored uint. Text and table colors are cast straight to an
		/// ARGB int, so their stored alpha is shown as it is. Chart colors get 0xff000000 ORed in
		/// because they are stored with the alpha masked to 0x80, so a stored 0x80336699 shows as
		/// 0xFF336699.
		/// </summary>
		private void SetFromPropertyColor()
		{
			// The uint is cast to int in the default unchecked context: 0xFF000000 becomes
			// -16777216, which FromArgb reads as the same ARGB bits.
			pictureBoxColorText.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorText);
			pictureBoxColorTitleText.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTitleText);
			pictureBoxColorTitleBack.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTitleBack);
			pictureBoxColorCaptionText.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorCaptionText);
			pictureBoxColorCaptionBack.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorCaptionBack);
			pictureBoxColorTableHeaderText.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableHeaderText);
			pictureBoxColorTableHeaderBack.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableHeaderBack);
			pictureBoxColorTableText.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableText);
			pictureBoxColorTableBackOdd.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableBackOdd);
			pictureBoxColorTableBackEven.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableBackEven);
			// The warning background is a non-chart color, so its stored alpha is shown without
			// change.
			pictureBoxColorTableBackWarning.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableBackWarning);
			pictureBoxColorTableLine.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorTableLine);
			pictureBoxColorCommentText.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorCommentText);
			pictureBoxColorCommentBack.BackColor
					= Color.FromArgb((int)Properties.Settings.Default.ColorCommentBack);
			// Example: a stored 0x00336699, as written by a six-digit default, shows as
			// 0xFF336699, because the OR sets every alpha bit whatever was stored.
			pictureBoxSettingColorChartLine.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorChartLine);
			pictureBoxSettingColorChartFore1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorChartFore1);
			pictureBoxSettingColorChartFore2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorChartFore2);
			pictureBoxSettingColorChartBack1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorChartBack1);
			pictureBoxSettingColorChartBack2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorChartBack2);
			// The line chart swatches are painted with the same forced-opaque alpha.
			pictureBoxSettingColorLineChartLine.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorLineChartLine);
			pictureBoxSettingColorLineChartFore1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorLineChartFore1);
			pictureBoxSettingColorLineChartFore2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorLineChartFore2);
			pictureBoxSettingColorLineChartBack1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorLineChartBack1);
			pictureBoxSettingColorLineChartBack2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorLineChartBack2);
			// Bar chart swatches follow the same rule; the mask and the OR here must stay paired
			// with the bar chart lines in SetToPropertyColor.
			pictureBoxSettingColorBarChartLine.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorBarChartLine);
			pictureBoxSettingColorBarChartBack1.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorBarChartBack1);
			pictureBoxSettingColorBarChartBack2.BackColor
					= Color.FromArgb(unchecked((int)0xff000000) | (int)Properties.Settings.Default.ColorBarChartBack2);
		}
		/// <summary>
		/// Reads each swatch back with ToArgb. Non-chart colors keep all 32 bits, while chart
		/// colors are masked with 0x80FFFFFF, the inverse of the OR in SetFromPropertyColor. An
		/// opaque 0xFF336699 swatch is stored as 0x80336699, and any alpha bits below the top one
		/// are dropped.
		/// </summary>
		private void SetToPropertyColor()
		{
			// ToArgb returns an int, and the cast keeps its bits: opaque white, -1, is stored as
			// 0xFFFFFFFF.
			Properties.Settings.Default.ColorText
					= (uint)pictureBoxColorText.BackColor.ToArgb();
			Properties.Settings.Default.ColorTitleText
					= (uint)pictureBoxColorTitleText.BackColor.ToArgb();
			Properties.Settings.Default.ColorTitleBack
					= (uint)pictureBoxColorTitleBack.BackColor.ToArgb();
			Properties.Settings.Default.ColorCaptionText
					= (uint)pictureBoxColorCaptionText.BackColor.ToArgb();
			Properties.Settings.Default.ColorCaptionBack
					= (uint)pictureBoxColorCaptionBack.BackColor.ToArgb();
			Properties.Settings.Default.ColorTableHeaderText
					= (uint)pictureBoxColorTableHeaderText.BackColor.ToArgb();
			Properties.Settings.Default.ColorTableHeaderBack
					= (uint)pictureBoxColorTableHeaderBack.BackColor.ToArgb();
			Properties.Settings.Default.ColorTableText
					= (uint)pictureBoxColorTableText.BackColor.ToArgb();
			Properties.Settings.Default.ColorTableBackOdd
					= (uint)pictureBoxColorTableBackOdd.BackColor.ToArgb();
			Properties.Settings.Default.ColorTableBackEven
					= (uint)pictureBoxColorTableBackEven.BackColor.ToArgb();
			// Stored with all 32 bits, the exact inverse of the cast in SetFromPropertyColor.
			Properties.Settings.Default.ColorTableBackWarning
					= (uint)pictureBoxColorTableBackWarning.BackColor.ToArgb();
			Properties.Settings.Default.ColorTableLine
					= (uint)pictureBoxColorTableLine.BackColor.ToArgb();
			Properties.Settings.Default.ColorCommentText
					= (uint)pictureBoxColorCommentText.BackColor.ToArgb();
			Properties.Settings.Default.ColorCommentBack
					= (uint)pictureBoxColorCommentBack.BackColor.ToArgb();
			// Example: an opaque black swatch, 0xFF000000, is stored as 0x80000000. It is
			// non-zero, so the constructor's unset test keeps it next time.
			Properties.Settings.Default.ColorChartLine
					= (uint)pictureBoxSettingColorChartLine.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorChartFore1
					= (uint)pictureBoxSettingColorChartFore1.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorChartFore2
					= (uint)pictureBoxSettingColorChartFore2.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorChartBack1
					= (uint)pictureBoxSettingColorChartBack1.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorChartBack2
					= (uint)pictureBoxSettingColorChartBack2.BackColor.ToArgb() & 0x80FFFFFF;
			// The line chart values keep only bit 31 of the alpha, the same as the radar chart
			// values above.
			Properties.Settings.Default.ColorLineChartLine
					= (uint)pictureBoxSettingColorLineChartLine.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorLineChartFore1
					= (uint)pictureBoxSettingColorLineChartFore1.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorLineChartFore2
					= (uint)pictureBoxSettingColorLineChartFore2.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorLineChartBack1
					= (uint)pictureBoxSettingColorLineChartBack1.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorLineChartBack2
					= (uint)pictureBoxSettingColorLineChartBack2.BackColor.ToArgb() & 0x80FFFFFF;
			// Bar chart colors are masked the same way. A stored 0x80 alpha reads back as FF
			// because of the OR in SetFromPropertyColor.
			Properties.Settings.Default.ColorBarChartLine
					= (uint)pictureBoxSettingColorBarChartLine.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorBarChartBack1
					= (uint)pictureBoxSettingColorBarChartBack1.BackColor.ToArgb() & 0x80FFFFFF;
			Properties.Settings.Default.ColorBarChartBack2
					= (uint)pictureBoxSettingColorBarChartBack2.BackColor.ToArgb() & 0x80FFFFFF;
		}
		/// <summary>
		/// Returns false and shows an error naming the path when a logo file is missing; nothing
		/// has been written to the settings at that point. The main logo is always required, so an
		/// empty path fails File.Exists, while the footer logo is checked only when its text is
		/// non-empty.
		/// </summary>
		private bool CheckToAccept()
		{
			// File.Exists returns false for an empty path, an invalid path or a directory. A
			// relative path is resolved against the current working directory.
			if (File.Exists(textBoxLogo.Text) == false)
			{
				string text = string.Format(Properties.Resources.MsgErrNotFound, textBoxLogo.Text);
				// The same text, built from the MsgErrNotFound resource with the path as its
				// argument, is logged and then shown to the user.
				Logger.Warning("{0}", text);
				// Passing this as owner makes the message box modal to the settings form.
				MessageBox.Show(this, text, Properties.Resources.Error,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning false makes buttonAccept_Click return before any setting is written,
				// and the form stays open for correction.
				return false;
			}
			// An empty footer path skips the file check and is later saved as an empty string.
			if (textBoxLogoFooter.Text.Length > 0)
			{
				if (File.Exists(textBoxLogoFooter.Text) == false)
				{
					string text = string.Format(Properties.Resources.MsgErrNotFound, textBoxLogoFooter.Text);
					Logger.Warning("{0}", text);
					MessageBox.Show(this, text, Properties.Resources.Error,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			// Both paths passed, so accept may go on to write the settings.
			return true;
		}
		#endregion

		#region イベント
		/// <summary>
		/// Load runs after the constructor has filled the defaults, which both copy steps depend
		/// on; the value and color steps are independent of each other.
		/// </summary>
		private void FormConfig_Load(object sender, EventArgs e)
		{
			// Load fires once before the form is first shown, so the controls start from the
			// in-memory settings, including any defaults the constructor filled in.
			SetFromPropertyValue();
			// Paints every swatch; no color is read from the resources here, only from the
			// settings.
			SetFromPropertyColor();
		}

		/// <summary>
		/// Closes without copying anything back, so Settings.Default keeps what the constructor
		/// left in memory. The button also carries DialogResult.Cancel and is the form's
		/// CancelButton, so Esc does the same.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Any edits held in the controls are dropped when the form closes.
			this.Close();
		}

		/// <summary>
		/// The order matters: validation comes first so that a failed check writes nothing. Values
		/// and colors then go into Settings.Default, and Save persists them, along with any
		/// defaults the constructor filled in.
		/// </summary>
		private void buttonAccept_Click(object sender, EventArgs e)
		{
			// Validation runs first, so a missing logo file stops the accept before any setting is
			// written.
			if (CheckToAccept() == false)
			{
				return;
			}
			// Writes the values in memory first; if the font name or a timeout text cannot be
			// converted, the exception escapes before Save.
			SetToPropertyValue();
			SetToPropertyColor();
			// ApplicationSettingsBase.Save persists every current setting, including constructor
			// defaults that the user never saw change.
			Properties.Settings.Default.Save();
			// Reached only after a successful save.
			this.Close();
		}

		/// <summary>
		/// Seeds the dialog with a 10 point font of the current name so it opens on that family.
		/// Only the family name is kept; the size and style the user picks are ignored.
		/// </summary>
		private void buttonFont_Click(object sender, EventArgs e)
		{
			// Building the font from the current text lets the dialog open on that family. The
			// using disposes it after the dialog closes.
			using (Font font = new Font(textBoxFont.Text, 10))
			{
				fontDialog.Font = font;
				DialogResult result = fontDialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					// Only Name is copied, so the size and style chosen in the dialog are not
					// stored anywhere.
					textBoxFont.Text = fontDialog.Font.Name;
				}
			}
		}

		/// <summary>
		/// Path.GetDirectoryName and Path.GetFileName throw on a path with invalid characters. The
		/// empty catch then lets the dialog open with whatever folder and name it held before.
		/// </summary>
		private void buttonBrowseLogo_Click(object sender, EventArgs e)
		{
			try
			{
				// With an empty box, the dialog keeps whatever folder and file name it held from
				// its last use.
				if (textBoxLogo.Text.Length > 0)
				{
					openFileDialog.InitialDirectory = Path.GetDirectoryName(textBoxLogo.Text);
					// For a bare name such as Logo.png, GetDirectoryName returns an empty string,
					// so the dialog opens in its default folder with the name filled in.
					openFileDialog.FileName = Path.GetFileName(textBoxLogo.Text);
				}
			}
			catch
			{
			}
			// The designer filter offers only .png files; on cancel, the text box keeps its old
			// path.
			DialogResult result = openFileDialog.ShowDialog();
			// On OK, FileName holds the full path of the chosen file, which replaces the text.
			if (result == DialogResult.OK)
			{
				textBoxLogo.Text = openFileDialog.FileName;
			}
		}
		/// <summary>
		/// Same flow as the main logo, for the footer text box; the shared dialog keeps the folder
		/// last used by either button.
		/// </summary>
		private void buttonBrowseLogoFooter_Click(object sender, EventArgs e)
		{
			try
			{
				// Only a non-empty footer path seeds the dialog. Otherwise the folder last used by
				// either browse button stays.
				if (textBoxLogoFooter.Text.Length > 0)
				{
					openFileDialog.InitialDirectory = Path.GetDirectoryName(textBoxLogoFooter.Text);
					openFileDialog.FileName = Path.GetFileName(textBoxLogoFooter.Text);
				}
			}
			catch
			{
			}
			// Filtered to .png files by the designer, the same as for the main logo.
			DialogResult result = openFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The chosen footer path is stored only when the user accepts; CheckToAccept
				// checks that it exists.
				textBoxLogoFooter.Text = openFileDialog.FileName;
			}
		}

		/// <summary>
		/// Only repaints the controls; the user must still accept to save, and cancel keeps the old
		/// settings.
		/// </summary>
		private void buttonDetailSettingReset_Click(object sender, EventArgs e)
		{
			// Controls on the color page keep their current values.
			SetInitializeDetailValue();
		}

		/// <summary>
		/// Resets the swatches only; stored colors change when the dialog is accepted.
		/// </summary>
		private void buttonColorReset_Click(object sender, EventArgs e)
		{
			// Behavior-page controls are untouched; only the swatches change.
			SetInitializeColor();
		}

		/// <summary>
		/// Every swatch handler follows this pattern: seed the shared dialog with the swatch color,
		/// show it, and replace the swatch color only on OK. The swatch BackColor is the value
		/// SetToPropertyColor later saves, so no other state needs updating.
		/// </summary>
		private void pictureBoxSettingColorText_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorText.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorText.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Same seed, show and copy-on-OK steps; only the title text swatch changes.
		/// </summary>
		private void pictureBoxColorTitleText_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTitleText.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTitleText.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxColorTitleBack_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTitleBack.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTitleBack.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorCaptionText_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorCaptionText.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorCaptionText.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Wired in the designer to pictureBoxColorCaptionBack, although this handler's name
		/// includes "Setting".
		/// </summary>
		private void pictureBoxSettingColorCaptionBack_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorCaptionBack.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorCaptionBack.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorTableHeaderText_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableHeaderText.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableHeaderText.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Handles the table header background swatch through the same shared colorDialog.
		/// </summary>
		private void pictureBoxSettingColorTableHeaderBack_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableHeaderBack.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableHeaderBack.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorTableText_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableText.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableText.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxColorTableBackOdd_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableBackOdd.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableBackOdd.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxColorTableBackEven_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableBackEven.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableBackEven.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Changes only the warning swatch. No control here edits the error background color,
		/// ColorTableBackError.
		/// </summary>
		private void pictureBoxColorTableBackWarning_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableBackWarning.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableBackWarning.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Attached to pictureBoxColorTableLine in the designer.
		/// </summary>
		private void pictureBoxSettingColorTableLine_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorTableLine.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorTableLine.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxColorCommentText_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorCommentText.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorCommentText.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxColorCommentBack_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxColorCommentBack.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxColorCommentBack.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Chart swatches use the same pattern; the alpha mask is applied only when saving, so the
		/// swatch shows the dialog color unchanged.
		/// </summary>
		private void pictureBoxSettingColorChartLine_Click(object sender, EventArgs e)
		{
			// The dialog is seeded with the opaque color that SetFromPropertyColor or
			// SetInitializeColor painted, not with the masked stored value.
			colorDialog.Color = pictureBoxSettingColorChartLine.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorChartLine.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorChartFore1_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorChartFore1.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorChartFore1.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorChartFore2_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorChartFore2.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorChartFore2.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorChartBack1_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorChartBack1.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorChartBack1.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorChartBack2_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorChartBack2.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorChartBack2.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorLineChartLine_Click(object sender, EventArgs e)
		{
			// Line chart swatch; its chosen color is masked only in SetToPropertyColor.
			colorDialog.Color = pictureBoxSettingColorLineChartLine.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorLineChartLine.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorLineChartFore1_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorLineChartFore1.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorLineChartFore1.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorLineChartFore2_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorLineChartFore2.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorLineChartFore2.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorLineChartBack1_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorLineChartBack1.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorLineChartBack1.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorLineChartBack2_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorLineChartBack2.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorLineChartBack2.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorBarChartLine_Click(object sender, EventArgs e)
		{
			// Bar chart line swatch; a cancelled dialog leaves the swatch, and so the value saved
			// on accept, unchanged.
			colorDialog.Color = pictureBoxSettingColorBarChartLine.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorBarChartLine.BackColor = colorDialog.Color;
			}
		}

		private void pictureBoxSettingColorBarChartBack1_Click(object sender, EventArgs e)
		{
			// Same pattern for the left bar chart background, the first of the two bar background
			// swatches.
			colorDialog.Color = pictureBoxSettingColorBarChartBack1.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorBarChartBack1.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// To add a color, add a swatch and handler like this one, plus matching lines in the
		/// constructor, SetInitializeColor, SetFromPropertyColor and SetToPropertyColor.
		/// </summary>
		private void pictureBoxSettingColorBarChartBack2_Click(object sender, EventArgs e)
		{
			colorDialog.Color = pictureBoxSettingColorBarChartBack2.BackColor;
			DialogResult result = colorDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				pictureBoxSettingColorBarChartBack2.BackColor = colorDialog.Color;
			}
		}
		#endregion
	}
}
