/*
 * Collects the report month, the period, the output type and the output folder for one wizard
 * step, and exposes them to the caller through read-only properties. The constructor sets the
 * month to the previous one and fills the output-type list from the installed Excel's version.
 * Load then restores the saved type and folder from Settings.Default. Changing the year or month
 * resets the period to that whole month, and the start and end pickers adjust each other so that
 * start never passes end. Next validates, stores the settings and closes with Yes; Back stores
 * without validating and closes with No.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Microsoft.Office.Interop.Excel;
using ReportCreater;
using ReportWizard.Properties;

namespace ReportWizard
{
    internal partial class FormPeriod : Form
    {
        #region プロパティ

        /// <summary>
        /// 出力年月の取得
        /// </summary>
        public DateTime OutputYearMonth
        {
            get
            {
                // The month handler keeps the year picker equal to the month picker, so taking
                // both year and month from the year picker gives the chosen month, always on day
                // 1.
                DateTime dt = dateTimePickerOutputYear.Value;
                return new DateTime(dt.Year, dateTimePickerOutputYear.Value.Month, 1);
            }
        }

        /// <summary>
        /// 開始日の取得
        /// </summary>
        public DateTime OutputStartDate { get { return dateTimePickerPeriodStart.Value; } }

        /// <summary>
        /// 終了日の取得
        /// </summary>
        public DateTime OutputEndDate { get { return dateTimePickerPeriodEnd.Value; } }

        /// <summary>
        /// 出力形態の取得
        /// </summary>
        public string OutputType { get { return comboBoxPeriodOutputType.Text; } }

        /// <summary>
        /// 出力フォルダの取得
        /// </summary>
        public string OutputFolder { get { return textBoxOutputFolder.Text; } }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// バージョン情報文字列の設定
        /// </summary>
        /// <param name="version">アプリケーションバージョン</param>
        /// <param name="expireDate">アプリケーション有効期限</param>
        public void SetVersionInfoString(string version, string expireDate)
        {
            labelVersion.Text = version;
            labelExpirationDate.Text = expireDate;
        }

        /// <summary>
        /// 出力形態のコンボボックスの表示を更新する 
        /// </summary>
        public void RefreshOutputTypeItems()
        {
            // Rebuilds the items from the current Excel version and reselects the saved type.
            SetOutputTypeItems();
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// プロパティからの設定
        /// </summary>
        private void SetFromProperty()
        {
            // On a DropDownList combo, setting Text selects only an existing item with that text;
            // otherwise SelectedIndex stays at -1.
            comboBoxPeriodOutputType.Text = Settings.Default.OutputType;
            textBoxOutputFolder.Text = Settings.Default.OutputFolderPath;

            // The list always holds at least the MHTML item, so Count - 1 is a valid index;
            // without Excel the fallback is MHTML, and with newer versions it is the last Excel
            // item.
            if (comboBoxPeriodOutputType.SelectedIndex < 0)
            {
                comboBoxPeriodOutputType.SelectedIndex = comboBoxPeriodOutputType.Items.Count - 1;   // 該当する項目がなければ最後の項目を選択する.
            }
        }

        /// <summary>
        /// プロパティへの設定
        /// </summary>
        private void SetToProperty()
        {
            // Only assigns the values to Settings.Default; nothing in this form calls Save.
            Settings.Default.OutputType = comboBoxPeriodOutputType.Text;
            Settings.Default.OutputFolderPath = textBoxOutputFolder.Text;
        }

        /// <summary>
        /// 出力形態コンボボックスの項目を設定する
        /// </summary>
        private void SetOutputTypeItems()
        {
            // Clearing the items also clears the selection, which is why the saved type is applied
            // again below.
            comboBoxPeriodOutputType.Items.Clear();

            // MHTML is always offered, whether or not Excel is found.
            comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.MHTML);

            LicenseInfo licenseInfo = LicenseInfo.GetActiveLicenseInfo();

            try
            {
                // Creating the Interop application throws when Excel cannot be started, and the
                // catch then leaves MHTML as the only item. An unparsable version string returns
                // 0, which matches no branch and has the same result.
                double version = GetExcelVersion();
                // Excel 2003
                if (11 <= version && version < 12)
                {
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.Excel);
                }
                // Excel 2007
                else if (12 <= version && version < 13)
                {
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.Excel);
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.ExcelXLSX);
                }
                else if (13 <= version && version < 14)
                {
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.Excel);
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.ExcelXLSX);
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.ExcelPDF);
                }
                // Excel 2010 以降. 
                else if (14 <= version)
                {
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.Excel);
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.ExcelXLSX);
                    comboBoxPeriodOutputType.Items.Add(ReportCreater.Properties.Resources.ExcelPDF);
                }
            }
            catch
            {
                // 例外の場合は Excel がインストールされていない.  
            }

            // Example: if the saved type is the PDF item but only the 11.x branch ran, no item
            // matches and the fallback below selects Excel.
            comboBoxPeriodOutputType.Text = Settings.Default.OutputType;

            if (comboBoxPeriodOutputType.SelectedIndex < 0)
            {
                comboBoxPeriodOutputType.SelectedIndex = comboBoxPeriodOutputType.Items.Count - 1;   // 該当する項目がなければ最後の項目を選択する.
            }
        }

        private double GetExcelVersion()
        {
            ApplicationClass application = new ApplicationClass();
            double version;
            // If TryParse fails, version is set to 0.
            double.TryParse(application.Version, out version);
            return version;
        }

        /// <summary>
        /// 「次へ」ボタンクリック時のチェック
        /// </summary>
        /// <returns>失敗したらfalse</returns>
        private bool CheckForNext()
        {
            // 出力期間は366日以内.
            if (dateTimePickerPeriodEnd.Value - dateTimePickerPeriodStart.Value > TimeSpan.FromDays(366))
            {
                // The whole TimeSpan is compared, so 2024-01-01 to 2025-01-01 (366 days) passes,
                // but one more day fails. Time-of-day parts of the picker values also count.
                Logger.Warning(Properties.Resources.MsgErrOutputPeriod);
                MessageBox.Show(this, Properties.Resources.MsgErrOutputPeriod, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // An empty path also fails Exists, so the user is offered to create it;
            // CreateDirectory then throws on the empty string, and the catch reports the error.
            if (!Directory.Exists(textBoxOutputFolder.Text))
            {
                Logger.Info(Properties.Resources.MsgErrNoExistsFolder);
                if (MessageBox.Show(this, Properties.Resources.MsgErrNoExistsFolder, Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    try
                    {
                        Directory.CreateDirectory(textBoxOutputFolder.Text);
                    }
                    catch
                    {
                        Logger.Error(Properties.Resources.MsgErrCreateFolder);
                        MessageBox.Show(this, Properties.Resources.MsgErrCreateFolder, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    // Declining to create the folder keeps the form open without a further
                    // message.
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region FormPeriodクラスのデフォルトコンストラクタ

        public FormPeriod()
        {
            InitializeComponent();

            // The first of the previous month; for example, a date of 2024-01-15 gives 2023-12-01.
            // Setting these values raises the ValueChanged handlers, which fill in the period
            // pickers.
            dateTimePickerOutputYear.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            dateTimePickerOutputMonth.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            // This runs before Load, so the combo already has its items when SetFromProperty
            // applies the saved folder.
            SetOutputTypeItems();
        }

        #endregion

        #region イベント

        /// <summary>
        /// 画面表示時イベント
        /// </summary>
        private void FormPeriod_Load(object sender, EventArgs e)
        {
            SetFromProperty();
        }

        /// <summary>
        /// 画面表示後イベント
        /// </summary>
        private void FormPeriod_Shown(object sender, EventArgs e)
        {
            dateTimePickerOutputYear.Focus();
        }

        /// <summary>
        /// 「キャンセル」ボタンクリックイベント
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The Escape key reaches here too, because buttonCancel is the form's CancelButton.
            if (MessageBox.Show(this, Properties.Resources.MsgWarningCancel, Properties.Resources.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else
            {
                // buttonCancel's DialogResult property is Cancel, so the click has already set the
                // form's result. Resetting it to None keeps the form open when the user answers
                // No.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// 「＜戻る」ボタンクリックイベント
        /// </summary>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            // Back keeps the current entries without validating them, so returning to this page
            // can restore them.
            SetToProperty();

            DialogResult = DialogResult.No;
            Close();
        }

        /// <summary>
        /// 「次へ＞」ボタンクリックイベント
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // A failed check has already shown its own message, so the form just stays open.
            if (CheckForNext())
            {
                SetToProperty();

                DialogResult = DialogResult.Yes;
                Close();
            }
        }

        /// <summary>
        /// 出力形態変更イベント
        /// </summary>
        private void comboBoxPeriodOutputType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The operation warning is hidden only for MHTML and shown for every Excel-based type.
            if (comboBoxPeriodOutputType.Text == ReportCreater.Properties.Resources.MHTML)
            {
                pictureBoxWarning.Visible = false;
                labelWarning.Visible = false;
            }
            else
            {
                pictureBoxWarning.Visible = true;
                labelWarning.Visible = true;
            }
        }

        /// <summary>
        /// 出力年月「年」変更イベント
        /// </summary>
        private void dateTimePickerOutputYear_ValueChanged(object sender, EventArgs e)
        {
            // Both pickers share one handler, so that a change to either one rebuilds the same
            // month.
            dateTimePickerOutputMonth_ValueChanged(sender, e);
        }

        /// <summary>
        /// 出力年月「月」変更イベント
        /// </summary>
        private void dateTimePickerOutputMonth_ValueChanged(object sender, EventArgs e)
        {
            // Takes the year from one picker and the month from the other; assigning the
            // normalized value back to both makes the handlers fire again, but with the same date
            // as before.
            DateTime value = new DateTime(dateTimePickerOutputYear.Value.Year, dateTimePickerOutputMonth.Value.Month, 1);
            dateTimePickerOutputYear.Value = value;
            dateTimePickerOutputMonth.Value = value;

            // Start is set before end. If the new start is later than the old end, the start
            // handler first moves end up to it, and the next line then sets the real end.
            dateTimePickerPeriodStart.Value = value;
            // Last day of the month, for example 2024-02-01 gives 2024-02-29.
            dateTimePickerPeriodEnd.Value = value.AddMonths(1).AddDays(-1);
        }

        /// <summary>
        /// 開始日変更イベント
        /// </summary>
        private void dateTimePickerPeriodStart_ValueChanged(object sender, EventArgs e)
        {
            // 開始日は終了日以降にしない. 
            if (dateTimePickerPeriodStart.Value > dateTimePickerPeriodEnd.Value)
            {
                // Setting end raises the end handler, which finds start equal to end and does
                // nothing, so the two handlers do not loop.
                dateTimePickerPeriodEnd.Value = dateTimePickerPeriodStart.Value;
            }
        }

        /// <summary>
        /// 終了日変更イベント
        /// </summary>
        private void dateTimePickerPeriodEnd_ValueChanged(object sender, EventArgs e)
        {
            // 終了日は開始日以前にしない.
            if (dateTimePickerPeriodStart.Value > dateTimePickerPeriodEnd.Value)
            {
                // Moves start back to end; the start handler then sees equal values and stops.
                dateTimePickerPeriodStart.Value = dateTimePickerPeriodEnd.Value;
            }
        }

        /// <summary>
        /// 出力フォルダ参照ボタンクリックイベント
        /// </summary>
        private void buttonBrowseFolder_Click(object sender, EventArgs e)
        {
            // Opens the dialog at the folder currently typed; the text changes only when the user
            // confirms with OK.
            folderBrowserDialog.SelectedPath = textBoxOutputFolder.Text;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxOutputFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }
        #endregion
    }
}
