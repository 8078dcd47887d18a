/*
 * Shows FormPeriod in-process and answers it through Ui.Script. The tests check the output types
 * offered, the default month and period, the limits on the period, and what happens to a missing
 * output folder. Results are read from the form's properties and from Settings.Default after the
 * dialog closes. Each test starts from Settings.Default.Reset and uses a fresh folder name under
 * Ui.Home, so creating or not creating the folder can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;
using Creater = ReportCreater.Properties.Resources;

namespace ReportWizard.Tests
{
    /// <summary>The period step (FormPeriod), shown as FormMain's MainLoop shows it after the archive step.</summary>
    public class PeriodStepTests
    {
        [Fact]
        public void Period_OffersTheExcelStandInsTypes_LastMonth_AndCreatesAMissingFolder()
        {
            Ui.Run(() =>
            {
                Settings.Default.Reset();
                // Two missing levels; both must exist after the folder offer is accepted.
                string folder = Path.Combine(Ui.Home, "period-" + Guid.NewGuid().ToString("N"), "out");
                Settings.Default.OutputFolderPath = folder;
                using (var period = new FormPeriod())
                {
                    period.SetVersionInfoString("Version 5.0.2", "");
                    string[] types = null;
                    bool warning = false;
                    string message = null;
                    Ui.Script(
                        Ui.When(() => Ui.Shown<FormPeriod>() != null, () =>
                        {
                            types = Ui.Field<ComboBox>(period, "comboBoxPeriodOutputType").Items.Cast<string>().ToArray();
                            warning = Ui.Field<Label>(period, "labelWarning").Visible;
                            Ui.Click(period, "buttonNext");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { message = Ui.BoxText(Ui.Box()); Ui.Answer(Ui.Box(), DialogResult.Yes); }));
                    // Answering Yes to the missing-folder box creates the folder and lets the step
                    // close with Yes.
                    Assert.Equal(DialogResult.Yes, period.ShowDialog());

                    // The Excel stand-in gives version 16.0: every type; with nothing saved the last one is chosen.
                    Assert.Equal(new[] { Creater.MHTML, Creater.Excel, Creater.ExcelXLSX, Creater.ExcelPDF }, types);
                    Assert.Equal(Creater.ExcelPDF, period.OutputType);
                    Assert.True(warning);
                    // The first day of last month: a run in March gives the first of February, and
                    // the end date is then the last day of February.
                    var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    Assert.Equal(month, period.OutputYearMonth);
                    Assert.Equal(month, period.OutputStartDate);
                    Assert.Equal(month.AddMonths(1).AddDays(-1), period.OutputEndDate);
                    Assert.Equal(Resources.MsgErrNoExistsFolder, message);
                    Assert.True(Directory.Exists(folder));
                    Assert.Equal(folder, Settings.Default.OutputFolderPath);
                    Assert.Equal(Creater.ExcelPDF, Settings.Default.OutputType);
                }
            });
        }

        [Fact]
        public void PeriodChecks_AMonthIsTakenWhole_OverThreeHundredSixtySixDaysIsRefused_StartNeverPassesEnd_AFolderNotCreatedStays()
        {
            Ui.Run(() =>
            {
                Settings.Default.Reset();
                string missing = Path.Combine(Ui.Home, "period-" + Guid.NewGuid().ToString("N"));
                using (var period = new FormPeriod())
                {
                    var seen = new List<string>();
                    DateTimePicker Picker(string name) => Ui.Field<DateTimePicker>(period, name);
                    Ui.Script(
                        Ui.When(() => Ui.Shown<FormPeriod>() != null, () =>
                        {
                            // February 2024 chosen month first, then year, as a user turns the two pickers.
                            Picker("dateTimePickerOutputMonth").Value = new DateTime(2024, 2, 1);
                            Picker("dateTimePickerOutputYear").Value = new DateTime(2024, 2, 1);
                            // A leap-year February taken whole: start on the 1st, end on the 29th.
                            seen.Add(period.OutputStartDate.ToString("yyyyMMdd") + "-" + period.OutputEndDate.ToString("yyyyMMdd"));
                            Picker("dateTimePickerPeriodStart").Value = new DateTime(2024, 1, 1);
                            // End minus start is 367 days, over the limit, so Next shows the
                            // period error.
                            Picker("dateTimePickerPeriodEnd").Value = new DateTime(2025, 1, 2);
                            Ui.Field<TextBox>(period, "textBoxOutputFolder").Text = missing;
                            Ui.Click(period, "buttonNext");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // 366 days pass; the folder is then offered and declined.
                            Picker("dateTimePickerPeriodEnd").Value = new DateTime(2025, 1, 1);
                            // End minus start is now 366 days, which passes, so the folder check
                            // runs next.
                            Ui.Click(period, "buttonNext");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.No); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // A start after the end pulls the end to the same day, so the period
                            // never runs backwards.
                            Picker("dateTimePickerPeriodStart").Value = new DateTime(2025, 3, 1);
                            seen.Add(period.OutputStartDate.ToString("yyyyMMdd") + "-" + period.OutputEndDate.ToString("yyyyMMdd"));
                            Ui.Click(period, "buttonPrev");
                        }));
                    Assert.Equal(DialogResult.No, period.ShowDialog());
                    Assert.Equal(new[] { "20240201-20240229", Resources.MsgErrOutputPeriod, Resources.MsgErrNoExistsFolder, "20250301-20250301" }, seen);
                    // The folder offer was declined with No, so nothing was created.
                    Assert.False(Directory.Exists(missing));
                    // 戻る keeps what was entered, unchecked.
                    Assert.Equal(missing, Settings.Default.OutputFolderPath);
                }
            });
        }
    }
}
