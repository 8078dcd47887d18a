/*
 * Runs ReportRun.Instance against the ArchiveServer fixture database for each output type, then
 * opens the written file and checks its sections and values. MHTML parts are read through Mht, and
 * workbooks through EPPlus. Each job test first parses its own options into the static Property
 * and writes into a new folder under the fixture's folder. Further tests cover instance selection
 * by id range, the resume file, the user-info workbook and the reference line built from the
 * update server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ReportCreater.Tests
{
    /// <summary>
    /// The report jobs behind the licence check, on the small archive database of ArchiveServer.
    /// </summary>
    public class ReportJobTests : IClassFixture<ArchiveServer>
    {
        /// <summary>
        /// Every Node* feature except NodeInstanceOutline. NodeEventLogSummary selects all event
        /// logs.
        /// </summary>
        private static readonly string[] AllFeatures =
        {
            "NodeInstanceSummary", "NodeCheckupComparison", "NodeGraph", "NodeBasicInfo", "NodeDevice", "NodeSoftware",
            "NodeProcessDetail", "NodeSqlServer", "NodeDiskQuota", "NodeEventLogSummary", "NodeEventLogDetail",
        };

        private readonly ArchiveServer server;

        public ReportJobTests(ArchiveServer server)
        {
            this.server = server;
        }

        private string NewFolder()
        {
            // A fresh subfolder per test keeps the fixed file names, such as SRV01_202401.mht,
            // from colliding.
            string folder = Path.Combine(server.Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void MhtmlReportHasEverySectionWithData()
        {
            string folder = NewFolder();
            List<string> args = ReportRun.Args(server.Server, folder, Properties.Resources.MHTML, AllFeatures);
            // 4294901760 is 0xFFFF0000, opaque red, which reappears as #FF0000 in the style sheet
            // below.
            args.AddRange(new[] { "-display_comment", "-color_title_back:4294901760", "-server_chart_scale:100" });
            Assert.True(Property.Parse(args.ToArray()));
            AllReportData all;
            string file = Path.Combine(folder, "SRV01_202401.mht");
            HashSet<string> had = ReportRun.Instance(server.Connect(), "101", file, out all);

            // These ten names come out sorted. OutputSqlServer is missing for SRV01, and
            // OutputDiffDeviceSoftware is missing because Args has no -diff_device_software.
            Assert.Equal(new[] { "OutputCheckupComparison", "OutputDetail", "OutputDevice", "OutputDiskQuota", "OutputEventLog", "OutputEventLogDetail",
                "OutputMachineBasicInfo", "OutputProcessDetail", "OutputSoftware", "OutputSummary" }, had.OrderBy(x => x));
            // MIME lines end in CRLF (a browser reads no part of an LF-only file).
            Assert.DoesNotMatch("[^\r]\n", File.ReadAllText(file));
            string html = Mht.Part(file, "main.html");
            // Every marker outside the commented-out row templates is filled.
            string live = System.Text.RegularExpressions.Regex.Replace(html, "<!--.*?-->", "", System.Text.RegularExpressions.RegexOptions.Singleline);
            // The machine name [SRV01] fits the marker pattern, so it is removed first.
            // Match.Value is "" when nothing is left, and the first leftover marker shows on
            // failure.
            Assert.Equal("", System.Text.RegularExpressions.Regex.Match(live.Replace("[SRV01]", ""), @"\[[A-Z_0-9]{4,}\]").Value);
            // Values computed from the archive: CPU average of January, the disk, the devices and software, the System errors.
            Assert.Contains("平均 34.15%", live);
            // The disk summary line carries its capacity and its average usage.
            Assert.Contains("容量 100GB 平均 62.50%", live);
            Assert.Contains("<td>USB0</td>", live);
            Assert.Contains("<td>Backup Agent</td>", live);
            Assert.Contains("The driver detected a controller error.", live);
            // The table of contents links to the System event-log section.
            Assert.Contains("<li><a href=\"#System\">", live);
            // The watch's own comment under its detail chart, the colour option in the style sheet
            Assert.Contains("CPU使用率の監視", live);
            // The title colours appear in the style sheet part: white text by default and red from
            // the option.
            Assert.Contains("h1 { font-size: 16pt; color: #FFFFFF; background-color: #FF0000;", Mht.Part(file, "style.css"));
        }

        [Fact]
        public void ExcelReportHasEverySectionWithData()
        {
            string folder = NewFolder();
            // The same features are used, written as an XLSX workbook.
            Assert.True(Property.Parse(ReportRun.Args(server.Server, folder, Properties.Resources.ExcelXLSX, AllFeatures).ToArray()));
            AllReportData all;
            string file = Path.Combine(folder, "SRV01_202401.xlsx");
            HashSet<string> had = ReportRun.Instance(server.Connect(), "101", file, out all);
            Assert.Equal(new[] { "OutputCheckupComparison", "OutputDetail", "OutputDevice", "OutputDiskQuota", "OutputEventLog", "OutputEventLogDetail",
                "OutputMachineBasicInfo", "OutputProcessDetail", "OutputSoftware", "OutputSummary" }, had.OrderBy(x => x));
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var sheets = package.Workbook.Worksheets;
                // Eleven sheets appear in section order. SRV01 has no SQL Server sheet.
                Assert.Equal(new[] { "診断結果", "健診比較", "詳細グラフ", "システム基本情報", "デバイス", "ソフトウェア", "プロセス詳細", "ディスククォータ",
                    "イベントログ(セキュリティ)", "イベントログ(システム)", "PC操作ログ" }, sheets.Select(w => w.Name));
                // EPPlus cells are 1-based, so [4, 2] is row 4, column B.
                Assert.Equal("SRV01", sheets["システム基本情報"].Cells[4, 2].Text);
                Assert.Equal("The driver detected a controller error.", sheets["イベントログ(システム)"].Cells[40, 6].Text);
                // The detail sheet carries at least five charts.
                Assert.True(sheets["詳細グラフ"].Drawings.Count >= 5);
            }

            // SRV02 runs SQL Server.
            file = Path.Combine(folder, "SRV02_202401.xlsx");
            // Only the SQL Server section is filtered out, so the other sections of SRV02 do not
            // matter here.
            Assert.Equal(new[] { "OutputSqlServer" }, ReportRun.Instance(server.Connect(), "102", file, out all).Where(x => x == "OutputSqlServer"));
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                // Rows of sales.orders on 20 November, 20 December and 20 January
                var sql = package.Workbook.Worksheets["SQL Server(MSSQLSERVER)"];
                // Rows 1 to 200 of column B are searched for the table name. Single throws if it
                // appears in none or in several rows.
                var orders = Enumerable.Range(1, 200).Single(r => sql.Cells[r, 2].Text == "orders");
                // Columns C, D and E hold the three months, oldest first. Text gives the formatted
                // value with thousands separators.
                Assert.Equal(new[] { "120,000", "10,000", "20,000" }, new[] { sql.Cells[orders, 3].Text, sql.Cells[orders, 4].Text, sql.Cells[orders, 5].Text });
            }
        }

        [Theory]
        [InlineData("ExcelPDF", "pdf", "%PDF")]
        [InlineData("Excel", "xls", "\xD0\xCF\x11\xE0")]
        public void ExcelPdfAndXlsAreConvertedFromTheWorkbook(string outputType, string extension, string magic)
        {
            string folder = NewFolder();
            // Only two features are given, so exactly two sections have data.
            Assert.True(Property.Parse(ReportRun.Args(server.Server, folder, outputType, "NodeBasicInfo", "NodeDevice").ToArray()));
            AllReportData all;
            string file = Path.Combine(folder, "SRV01_202401." + extension);
            Assert.Equal(2, ReportRun.Instance(server.Connect(), "101", file, out all).Count);
            byte[] head = new byte[4];
            // Only the first four bytes, the file's signature, are read.
            using (FileStream stream = File.OpenRead(file)) stream.Read(head, 0, 4);
            // Code page 28591 (Latin-1) maps each byte to the character of the same value, so
            // "%PDF" and the compound-file signature of .xls compare byte for byte.
            Assert.Equal(magic, Encoding.GetEncoding(28591).GetString(head));
        }

        [Fact]
        public void MhtmlDifferenceReportMarksAddedAndDeleted()
        {
            string folder = NewFolder();
            List<string> args = ReportRun.Args(server.Server, folder, Properties.Resources.MHTML, "NodeDevice", "NodeSoftware");
            // The start moves one month back, so the difference spans two months.
            args.RemoveAll(a => a.StartsWith("-output_period_s:"));
            args.AddRange(new[] { "-output_period_s:20231201", "-diff_device_software" });
            Assert.True(Property.Parse(args.ToArray()));
            AllReportData all;
            string file = Path.Combine(folder, "SRV01_202401.mht");
            // With -diff_device_software, devices and software share one section.
            Assert.Equal(new[] { "OutputDiffDeviceSoftware" }, ReportRun.Instance(server.Connect(), "101", file, out all));

            // Decoding turns entities into plain characters before matching.
            string html = System.Net.WebUtility.HtmlDecode(Mht.Part(file, "main.html"));
            // Without Singleline, "." does not cross a newline, so the name and its mark must sit
            // on one line.
            Assert.Matches("<td>USB0</td>.*<td>01/15 追加</td>", html);
            Assert.Matches("<td>KBD0</td>.*<td>01/15 削除</td>", html);
            Assert.Matches("<td>Backup Agent</td>.*<td>01/15 追加</td>", html);
            // An unchanged device is not listed.
            Assert.DoesNotContain("<td>DISK0</td>", html);
        }

        [Fact]
        public void WholeSummaryListsEveryInstance()
        {
            string folder = NewFolder();
            List<string> args = ReportRun.Args(server.Server, folder, Properties.Resources.MHTML, "NodeInstanceSummary", "NodeDevice", "NodeSoftware", "NodeInstanceOutline");
            // A second -i option adds 102, so SelectedInstance holds 101 and 102.
            args.Add("-i:102");
            Assert.True(Property.Parse(args.ToArray()));
            var all = new List<AllReportData>();
            ArchiveDb db = server.Connect();
            // Each instance gets its own report file, and the AllReportData of each is collected
            // for the outline.
            foreach (string id in Property.SelectedInstance)
            {
                AllReportData one;
                ReportRun.Instance(db, id, Path.Combine(folder, id + ".mht"), out one);
                all.Add(one);
            }
            // The outline goes into a separate file. Format(null) gives it an empty machine name.
            ReportBase report = new MhtmlReport(folder, "InstanceOutline_202401.mht");
            report.StartOutput(ReportRun.Format(null));
            Assert.True(report.OutputWholeSummary(all));
            // The order is StartOutput, then OutputWholeSummary, then FinishOutput.
            report.FinishOutput();

            string html = Mht.Part(Path.Combine(folder, "InstanceOutline_202401.mht"), "main.html");
            Assert.Contains("SRV01", html);
            Assert.Contains("SRV02", html);
        }

        [Fact]
        public void RangePicksInstancesWithDataInPeriod()
        {
            ArchiveDb db = server.Connect();
            // SRV02 (102) has data in January only.
            Assert.Equal(new[] { "101" }, db.getInstanceSetupId("100", "200", new DateTime(2023, 12, 1), new DateTime(2023, 12, 31)));
            Assert.Equal(new[] { "102" }, db.getInstanceSetupId("102", "", new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)));
            // An id without an instance is skipped.
            Assert.Null(db.GetMachineInfo("999"));
        }

        [Fact]
        public void ResumeFileSkipsDoneInstancesOfTheSameMonth()
        {
            string file = Path.Combine(NewFolder(), "success.txt");
            // ResumeReport reads Property.OutputMonth, so options must be parsed first.
            Assert.True(Property.Parse(ReportRun.Args(server.Server, "/tmp", Properties.Resources.MHTML, "NodeInstanceSummary").ToArray()));
            // false starts a new batch; true reads the existing file to resume.
            var first = new ResumeReport(file, false);
            Assert.True(first.WriteResumeInfo("101"));
            Assert.Equal(new[] { "101" }, new ResumeReport(file, true).GetResumeInfo());
            // A new batch (no resume) starts the file again.
            Assert.Empty(new ResumeReport(file, false).GetResumeInfo());

            // The file now holds 101 for January. Moving OutputMonth to February makes resuming
            // throw, of whatever exception type.
            new ResumeReport(file, false).WriteResumeInfo("101");
            Property.OutputMonth = new DateTime(2024, 2, 1);
            Assert.ThrowsAny<Exception>(() => new ResumeReport(file, true));
        }

        [Fact]
        public void UserInfoWorkbookGivesRowsByUserId()
        {
            string file = Path.Combine(NewFolder(), "users.xlsx");
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Add("情報シート");
                // A header row comes first, then one row per user, in column order.
                string[][] rows =
                {
                    new[] { "ユーザーID", "契約書番号", "会社名", "コンピューター名", "シール番号", "出力月" },
                    new[] { "SRV01_BOM", "C-001", "株式会社A", "PC-A", "S-123", "2024/01" },
                    new[] { "SRV02_BOM", "C-002", "株式会社B", "PC-B", "S-456", "2024/01" },
                };
                // Values go to 1-based EPPlus cells, starting at A1.
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++) sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.Save();
            }
            var users = new UserInfoExcel();
            Assert.True(users.Parse(file));
            UserInfo user = users.GetUserInfo("SRV02_BOM");
            Assert.Equal(new[] { "SRV02_BOM", "C-002", "株式会社B", "PC-B", "S-456", "2024/01" },
                new[] { user.UserId, user.ContractNumber, user.CompanyName, user.ComputerName, user.SealNumber, user.OutputMonth });
            // The header's text in the user-id column is not returned as a user, and an unknown id
            // gives null.
            Assert.Null(users.GetUserInfo("ユーザーID"));
            Assert.Null(users.GetUserInfo("SRV09_BOM"));

            // A file that is not a workbook makes Parse return false rather than throw.
            File.WriteAllText(file, "not a workbook");
            Assert.False(new UserInfoExcel().Parse(file));
        }

        [Fact]
        public void UpdateServerLookupWritesReferenceLine()
        {
            string folder = NewFolder();
            Assert.True(Property.Parse(ReportRun.Args(server.Server, folder, Properties.Resources.MHTML, "NodeInstanceSummary").ToArray()));
            var update = new BOMUpdateDb(server.Server, "BOMUpdate", ArchiveServer.User, ArchiveServer.Password, 15, 300);
            // SRV02_BOM has no customer record, so null is returned.
            Assert.Null(update.getCustomerInfo("SRV02_BOM"));
            CustomerInfo customer = update.getCustomerInfo("SRV01_BOM");
            Assert.Equal("契約A", customer.CustomerContractName);
            Assert.Equal("SRV01", customer.HostName);

            // A small report file is written first, under the name the reference line records.
            string report = Path.Combine(folder, "REP0101_SRV01_BOM202401.mht");
            File.WriteAllText(report, "report");
            var refFile = new BomRefFile(Path.Combine(folder, "ref.tsv"));
            string message;
            Assert.True(refFile.WriteCustomerInfo(customer, report, out message), message);
            // The file is read as Shift_JIS. It holds two lines, and the record checked is the
            // second.
            string[] lines = File.ReadAllLines(refFile.RefFilePath, System.Text.Encoding.GetEncoding("shift_jis"));
            Assert.Equal(2, lines.Length);
            string[] items = lines[1].Split('\t');
            // Every record has MAX_ITEM tab-separated fields.
            Assert.Equal(BomRefFile.MAX_ITEM, items.Length);
            // Fields are quoted, so the quotes are trimmed before comparing the chosen columns.
            Assert.Equal(new[] { "ALPHA01", "202401", "SRV01_BOM202401", "REP0101_SRV01_BOM202401.mht", "SRV01", "20231201" },
                new[] { items[2], items[5], items[6], items[9], items[12], items[17] }.Select(x => x.Trim('"')));
        }
    }
}
