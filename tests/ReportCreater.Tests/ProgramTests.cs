/*
 * Tests Property.Parse against the option list the wizard builds, with required options removed
 * and single values replaced by bad ones. It also runs the executable under mono as a child
 * process to check Main's exit codes, its standard output and its log file when it stops before
 * reaching the database. Parse writes the static Property, so each test's asserts read the values
 * of its own Parse call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ReportCreater.Tests
{
    /// <summary>
    /// The command line as Main meets it (the executable path first, then the options the wizard emits),
    /// and the exit paths of Main before any database access.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Exe is both the first argument Parse expects and the program mono runs.
        /// </summary>
        private static readonly string Exe = typeof(Property).Assembly.Location;

        /// <summary>The options ReportWizard's FormMain.GetCommandLineText puts after the executable path.</summary>
        private static List<string> WizardArgs(string outputFolder)
        {
            // Tests remove or replace entries from this list by their prefix.
            return new List<string>
            {
                "-l:AAAAA-BBBBB-CCCCC-DDDDD-E", "-m:0", "-d:bm90IGEgZGF0YQ==",
                "-template:" + Path.Combine(Path.GetDirectoryName(Exe), "CommentTemplate.xml"),
                "-logo:", "-logoFooter:", "-sampling_interval:10", "-font:IPAGothic",
                "-file_overwrite", "-chart_delimit", "-orientation:Portrait", "-diff_device_software",
                "-server_chart_scale:100", "-network_chart_scale:0", "-eventlog_chart_type:Stacked",
                "-color_text:4278190335", "-color_chart_fore1:2164228351",
                "-server:127.0.0.1,14330", "-password:cGFzcw==", "-connect_to:5", "-command_to:300",
                "-output_type:MHTML", "-output_folder:" + outputFolder,
                "-i:101", "-icn:顧客 A", "-ich:様", "-i:102", "-icn:顧客 B", "-ich:御中",
                "-f:NodeInstanceSummary", "-f:__System__",
                "-output_month:202401", "-output_period_s:20240101", "-output_period_e:20240131",
            };
        }

        private static bool Parse(IEnumerable<string> options)
        {
            // Parse expects the executable path first, as Main receives it.
            return Property.Parse(new[] { Exe }.Concat(options).ToArray());
        }

        [Fact]
        public void WizardCommandLineFillsProperty()
        {
            Assert.True(Parse(WizardArgs("/tmp/out")));

            // Repeated -i, -icn and -ich options keep their order, so entries at the same index
            // belong together.
            Assert.Equal(new[] { "101", "102" }, Property.SelectedInstance);
            Assert.Equal(new[] { "顧客 A", "顧客 B" }, Property.SelectedCustomerName);
            Assert.Equal(new[] { "様", "御中" }, Property.SelectedCustomerHonorific);
            Assert.Equal(new[] { "NodeInstanceSummary", "__System__" }, Property.SelectedFeature);
            // The yyyyMM month maps to the first day of that month.
            Assert.Equal(new DateTime(2024, 1, 1), Property.OutputMonth);
            Assert.Equal(new DateTime(2024, 1, 31), Property.OutputPeriodEnd);
            Assert.Equal(10, Property.SamplingInterval);
            Assert.True(Property.OutputFileOverWrite && Property.OutputDetailDelimit && Property.DiffDeviceSoftware);
            // -display_comment is absent from the list, so this stays false.
            Assert.False(Property.DisplayCommentInDetailChart);
            Assert.Equal("Portrait", Property.DetailGraphOrientation);
            Assert.Equal(100, Property.ServerChartScale);
            Assert.Equal("127.0.0.1,14330", Property.ArchiveServer);
            Assert.Equal("/tmp/out", Property.OutputFolderPath);
            Assert.Equal(Properties.Resources.MHTML, Property.OutputType);
            // Colours come as decimal ARGB, also above int.MaxValue; absent ones take the hex default.
            Assert.Equal(Color.FromArgb(unchecked((int)0xFF0000FF)), Property.ColorText);
            // 2164228351 is 0x80FF80FF, which is above int.MaxValue (2147483647). Hence the
            // unchecked cast to build the expected colour.
            Assert.Equal(Color.FromArgb(unchecked((int)0x80FF80FF)), Property.ColorChartFore1);
            // No -color_back option is given, so the default resource string is read as hex.
            Assert.Equal(Color.FromArgb(Convert.ToInt32(Properties.Resources.DEFAULT_COLOR_BACK, 16)), Property.ColorBack);
            // User and database name are passed only when they differ from the defaults.
            Assert.Equal(Properties.Resources.DEFAULT_ARCHIVE_USER, Property.ArchiveServerUser);
            Assert.Equal(Properties.Resources.DEFAULT_ARCHIVE_DB_NAME, Property.ArchiveServerDbName);
            // With no resume file given, the value is the empty string.
            Assert.Equal("", Property.SuccessInstanceFile);
            Assert.False(Property.OTS);
        }

        [Theory]
        [InlineData("-l:")]
        [InlineData("-password:")]
        [InlineData("-f:")]
        public void MissingRequiredOptionFails(string option)
        {
            // The prefix removes every matching entry; for "-f:" that means both features.
            List<string> args = WizardArgs("/tmp/out").Where(a => !a.StartsWith(option)).ToList();
            Assert.False(Parse(args));
        }

        [Theory]
        [InlineData("-output_month:2024-01")]
        [InlineData("-sampling_interval:0")]
        [InlineData("-connect_to:five")]
        [InlineData("-color_back:#FFFFFF")]
        public void BadValueFails(string option)
        {
            List<string> args = WizardArgs("/tmp/out");
            // The name keeps its colon, e.g. "-connect_to:". The old entry is removed so that only
            // the bad value remains.
            string name = option.Substring(0, option.IndexOf(':') + 1);
            args.RemoveAll(a => a.StartsWith(name));
            args.Add(option);
            Assert.False(Parse(args));
        }

        [Fact]
        public void PlainPasswordReplacesCryptogram()
        {
            List<string> args = WizardArgs("/tmp/out").Where(a => !a.StartsWith("-password:")).ToList();
            // The plain password stands in for the -password option.
            args.Add("-password_plane:secret");
            Assert.True(Parse(args));
            Assert.Equal("secret", Property.ArchiveServerPasswordPlane);
        }

        private static int Run(IEnumerable<string> args, out string stdout)
        {
            // Each argument is quoted, so values with spaces such as "顧客 A" stay one argument.
            var info = new ProcessStartInfo("mono")
            {
                Arguments = "\"" + Exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            using (Process process = Process.Start(info))
            {
                // Standard output is read to its end before waiting, so the child cannot stall on
                // a full pipe.
                stdout = process.StandardOutput.ReadToEnd();
                // The wait is 120000 ms, two minutes.
                Assert.True(process.WaitForExit(120000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void NoOptionsPrintsUsageAndExitsMinusOne()
        {
            string stdout;
            // Main's -1 arrives as 255, because a POSIX exit status keeps only the low 8 bits.
            Assert.Equal(255, Run(new string[0], out stdout));
            Assert.Contains(Properties.Resources.MsgErrArgument, stdout);
            // The usage text lists the options down to the last one, -output_period_e:.
            Assert.Contains("-output_period_e:", stdout);
        }

        [Fact]
        public void RunWithoutValidLicenceIsRefusedWithMinusTwo()
        {
            // A unique folder keeps the log file from other runs out of the check.
            string folder = Path.Combine(Path.GetTempPath(), "ReportCreaterTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string stdout;
                // Main's -2 arrives as 254.
                Assert.Equal(254, Run(WizardArgs(folder), out stdout));
                Assert.Contains(Properties.Resources.MsgErrInvalidLicense, stdout);
                // The check comes first: nothing was connected and no report was written.
                Assert.DoesNotContain(Properties.Resources.MsgInfoConnectArchiveServer, stdout);
                // Single requires exactly one .txt log in the folder.
                string log = File.ReadAllText(Directory.GetFiles(folder, "*.txt").Single());
                Assert.Contains(Properties.Resources.MsgErrInvalidLicense, log);
                // The log is the only file, so no report was written.
                Assert.Single(Directory.GetFiles(folder));
            }
            finally
            {
                // The folder is removed recursively even when an assert has failed.
                Directory.Delete(folder, true);
            }
        }
    }
}
