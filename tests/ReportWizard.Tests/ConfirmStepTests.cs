/*
 * Drives FormConfirm and FormMain on the UI thread through Ui.Run. One test fills every property
 * the confirm dialog reads, plays a script against the shown dialog, and compares the summary, the
 * command-line box and the clipboard with what was set. The other resets the stored settings and
 * calls FormMain's private GetCommandLineText by reflection, expecting null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;
using Creater = ReportCreater.Properties.Resources;

namespace ReportWizard.Tests
{
    /// <summary>The confirm step (FormConfirm), filled and shown as FormMain's MainLoop does after the feature step.</summary>
    public class ConfirmStepTests
    {
        [Fact]
        public void Confirm_ShowsTheSummaryAndTheWholeCommandLine_AndCopiesItToTheClipboard()
        {
            Ui.Run(() =>
            {
                using (var confirm = new FormConfirm())
                {
                    confirm.SetVersionInfoString("Version 5.0.2", "");
                    confirm.ArchiveDb = "127.0.0.1,14330";
                    confirm.OutputYearMonth = new DateTime(2024, 1, 1);
                    confirm.OutputStartDate = new DateTime(2024, 1, 1);
                    confirm.OutputEndDate = new DateTime(2024, 1, 31);
                    confirm.OutputType = Creater.MHTML;
                    confirm.OutputFolder = "/tmp/レポート";
                    confirm.InstanceList = new List<string> { "SRV01_BOM", "SRV02_BOM" };
                    confirm.FeatureList = new List<string> { "インスタンスレポート", "　サマリー" };
                    confirm.CommandLineText = ProgressStepTests.CommandLine("/tmp/レポート");
                    string summary = null, shown = null, copied = null;
                    // The script runs inside ShowDialog's modal loop, so the texts are read from
                    // the shown form before buttonPrev closes it; buttonPrev ends the dialog with
                    // No, which the next line checks.
                    Ui.Script(Ui.When(() => Ui.Shown<FormConfirm>() != null, () =>
                    {
                        summary = Ui.Field<RichTextBox>(confirm, "richTextBoxConfirm").Text;
                        shown = Ui.Field<TextBox>(confirm, "textBoxConfirmCommandLine").Text;
                        Ui.Click(confirm, "buttonComfirmClipbordCopy");
                        copied = Clipboard.GetText();
                        Ui.Click(confirm, "buttonPrev");
                    }));
                    Assert.Equal(DialogResult.No, confirm.ShowDialog());

                    Assert.Equal(
                        Resources.ArchiveServer + ": 127.0.0.1,14330\n" +
                        Resources.OutputMonth + ": 2024/01\n" +
                        Resources.OutputPeriod + ": 2024/01/01 - 2024/01/31\n" +
                        Resources.OutputType + ": " + Creater.MHTML + "\n" +
                        Resources.OutputFolder + ": /tmp/レポート\n" +
                        Resources.OutputInstanceList + ":\n　SRV01_BOM\n　SRV02_BOM\n" +
                        Resources.OutputSheetList + ":\n　インスタンスレポート\n　　サマリー\n", summary);
                    Assert.Equal(confirm.CommandLineText, shown);
                    Assert.Equal(confirm.CommandLineText, copied);
                }
            });
        }

        [Fact]
        public void CommandLine_IsBuiltOnlyBehindALicence()
        {
            Ui.Run(() =>
            {
                // Reset puts the user settings back to their defaults, so nothing an earlier test
                // stored reaches this FormMain.
                Settings.Default.Reset();
                using (var main = new FormMain())
                {
                    // No licence is stored (none can be made here): there is no command line to show or run.
                    Assert.Null(typeof(FormMain).GetMethod("GetCommandLineText", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null));
                }
            });
        }
    }
}
