using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Resources = ReportCreater.Properties.Resources;

namespace ReportWizard.Tests
{
    /// <summary>
    /// The run step (FormProgress), filled and shown as FormMain's MainLoop does after the confirm step: it runs
    /// ReportCreater.exe from the wizard's folder with the command line the confirm step shows.
    /// </summary>
    public class ProgressStepTests
    {
        /// <summary>
        /// A command line in the form and order FormMain.GetCommandLineText gives it (the quoted ReportCreater.exe of
        /// the wizard's folder, then the options). No licence is stored here, so the key is one no check accepts:
        /// ReportCreater refuses it before it connects to any archive.
        /// </summary>
        internal static string CommandLine(string outputFolder)
        {
            string folder = Ui.WizardFolder;
            return "\"" + Path.Combine(folder, "ReportCreater.exe") + "\" -l:ABCDE12345FGHIJ67890KLMNO -m:0 -d:AAAAAAAAAAAAAAAAAAAAAA==" +
                " \"-template:" + Path.Combine(folder, "CommentTemplate.xml") + "\" \"-logo:" + Path.Combine(folder, "Logo.png") + "\" \"-logoFooter:\"" +
                " -sampling_interval:60 \"-font:IPAGothic\" -chart_delimit -orientation:Landscape -server_chart_scale:0 -network_chart_scale:0" +
                " -eventlog_chart_type:Gannt \"-server:127.0.0.1,1\" -password:AAAA -connect_to:5 -command_to:300" +
                " \"-output_type:" + Resources.MHTML + "\" \"-output_folder:" + outputFolder + "\" -i:101 \"-icn:\" \"-ich:様\"" +
                " \"-f:NodeInstanceReport\" \"-f:NodeInstanceSummary\" -output_month:202401 -output_period_s:20240101 -output_period_e:20240131";
        }

        [Fact]
        public void Run_ShowsReportCreatersLines_AndTheLicenceRefusalEndsAsAbnormal()
        {
            string output = Path.Combine(Ui.Home, "progress-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(output);
            Ui.Run(() =>
            {
                using (var progress = new FormProgress())
                {
                    progress.SetVersionInfoString("Version 5.0.2", "");
                    progress.OutputType = Resources.MHTML;
                    progress.InstanceList = new List<string> { "SRV01_BOM" };
                    progress.FeatureList = new List<string> { "NodeInstanceReport", "NodeInstanceSummary" };
                    progress.CommandLineString = CommandLine(output);
                    string detail = null, log = null;
                    bool abortEnabled = true;
                    Ui.Script(Ui.When(() => Ui.Field<Button>(progress, "buttonEnd").Enabled, () =>
                    {
                        detail = Ui.Field<Label>(progress, "labelProgressDetails").Text;
                        log = Ui.Field<RichTextBox>(progress, "richTextBoxProgressLog").Text;
                        abortEnabled = Ui.Field<Button>(progress, "buttonAbort").Enabled;
                        // 出力フォルダーを開く stays ticked though hidden: 終了 hands the folder to the desktop's
                        // opener, here a script that notes what it was given.
                        Assert.True(Ui.Field<CheckBox>(progress, "checkBoxProgressOpenExplorer").Checked);
                        Ui.Click(progress, "buttonEnd");
                    }));
                    string bin = Path.Combine(output, "bin"), opened = Path.Combine(output, "opened.txt");
                    Directory.CreateDirectory(bin);
                    File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
                    Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
                    string path = Environment.GetEnvironmentVariable("PATH"), saved = Properties.Settings.Default.OutputFolderPath;
                    Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                    Properties.Settings.Default.OutputFolderPath = output;
                    try
                    {
                        Assert.Equal(DialogResult.OK, progress.ShowDialog());
                    }
                    finally
                    {
                        Environment.SetEnvironmentVariable("PATH", path);
                        Properties.Settings.Default.OutputFolderPath = saved;
                    }
                    for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                    Assert.Equal(output, File.ReadAllText(opened).Trim());

                    Assert.Contains(Resources.MsgErrInvalidLicense, log);
                    // ReportCreater ends with -2 after the refusal (254 where exit codes have 8 bits).
                    Assert.Equal("異常終了しました。", detail);
                    Assert.False(abortEnabled);
                    // The path heading the command line is the program started, not one of its arguments.
                    var child = Ui.Field<Process>(progress, "progressProcess");
                    Assert.DoesNotContain("ReportCreater.exe", child.StartInfo.Arguments);
                    Assert.StartsWith(" -l:", child.StartInfo.Arguments);
                }
            });
        }

        [Fact]
        public void Progress_TheBarCountsReportCreatersStepLines_UpToItsEnd()
        {
            Ui.Run(() =>
            {
                using (var progress = new FormProgress())
                {
                    progress.InstanceList = new List<string> { "SRV01_BOM" };
                    progress.FeatureList = new List<string> { "NodeInstanceReport", "NodeInstanceSummary", "NodeWholeReport", "NodeInstanceOutline" };
                    var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                    typeof(FormProgress).GetMethod("FormProgress_Load", flags).Invoke(progress, new object[] { null, EventArgs.Empty });
                    var bar = Ui.Field<ProgressBar>(progress, "progressBarProgress");
                    var label = Ui.Field<Label>(progress, "labelProgress");
                    Action<string> line = text => typeof(FormProgress).GetMethod("ParseLog", flags).Invoke(progress, new object[] { text });

                    // The lines ReportCreater writes for one instance with the summary sheet, then the whole report.
                    line(string.Format(Resources.MsgInfoReportStart, "SRV01_BOM"));
                    Assert.Equal(string.Format(Properties.Resources.MsgInfoProgress, "SRV01_BOM"), label.Text);
                    line(Resources.MsgInfoGetSummary);
                    Assert.Equal(Resources.MsgInfoGetSummary, Ui.Field<Label>(progress, "labelProgressDetails").Text);
                    line(Resources.MsgInfoOutputSummary);
                    line(Resources.MsgInfoSaveFile);
                    line(Resources.MsgInfoConnectArchiveServer);
                    Assert.Equal(4, bar.Value);
                    line(Resources.MsgInfoOutputWholeReport);
                    line(Resources.MsgInfoReportFinished);
                    Assert.Equal(Resources.MsgInfoReportFinished, label.Text);
                    Assert.Equal(bar.Maximum, bar.Value);
                }
            });
        }
    }
}
