/*
 * Tests the two steps the wizard adds in -ots mode: reading a user-information workbook, then
 * listing archive instances joined with that workbook's columns so they can be ticked and
 * filtered. Each test runs inside Ots, which switches Property into -ots mode and always switches
 * it back. Steps are fetched from an Archive by field name and prepared as MainLoop would prepare
 * them. UserInfoStep copies the period step's month and shows the user step. OtsInstanceStep runs
 * that step with a generated workbook, then hands its UserInfoData to FormInstanceOts.
 * RightClickHeader and Click feed the instance form raw header and menu mouse input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;
using Creater = ReportCreater.Properties.Resources;

namespace ReportWizard.Tests
{
    /// <summary>
    /// The -ots steps: the user-information workbook (FormUserInfo) and the OTS instance step
    /// (FormInstanceOts), shown as MainLoop shows them after the period step of a wizard started with -ots.
    /// </summary>
    public class OtsStepTests
    {
        /// <summary>A user-information workbook: first sheet, a header row, then ユーザーID … 出力月 per row.</summary>
        static string Workbook()
        {
            // A fresh name for each call, so tests never read each other's workbook.
            string file = Path.Combine(Ui.Home, "users-" + Guid.NewGuid().ToString("N") + ".xlsx");
            // EPPlus writes the workbook; the file exists only after Save.
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets.Add("情報シート");
                string[][] rows =
                {
                    new[] { "ユーザーID", "契約書番号", "会社名", "コンピューター名", "シール番号", "出力月" },
                    new[] { "SRV01_BOM", "C-001", "株式会社A", "PC-A", "S-123", "1" },
                    new[] { "SRV02_BOM", "C-002", "有限会社B", "PC-B", "S-456", "1" },
                };
                // EPPlus cells are 1-based, hence r + 1 and c + 1; the header array becomes row 1.
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++) sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.Save();
            }
            return file;
        }

        /// <summary>Runs the body with the wizard in its -ots mode, as the start sets it from its arguments.</summary>
        static void Ots(Action body)
        {
            Ui.Run(() =>
            {
                // Property takes the whole argument list with the program name first, as the start
                // passes it.
                Property.Parse(new[] { "ReportWizard.exe", "-ots" });
                // The finally restores the plain argument list, so a failing body cannot leave
                // later tests in -ots mode.
                try { body(); }
                finally { Property.Parse(new[] { "ReportWizard.exe" }); }
            });
        }

        /// <summary>The user-information step as MainLoop shows it, the workbook typed in and Next pressed.</summary>
        static FormUserInfo UserInfoStep(Archive archive, params (Func<bool>, Action)[] steps)
        {
            var step = archive.Step<FormUserInfo>("formUserInfo");
            step.SetVersionInfoString("Version 5.0.2", "");
            // MainLoop gives this step the month held by the period step; here that is whatever
            // the archive's period step holds.
            step.OutputYearMonth = archive.Step<FormPeriod>("formPeriod").OutputYearMonth;
            Ui.Script(steps);
            // The script must end with Next on an accepted workbook, or the dialog does not return
            // Yes.
            Assert.Equal(DialogResult.Yes, step.ShowDialog());
            return step;
        }

        /// <summary>
        /// The OTS instance step as MainLoop shows it after a user-information step that took a good
        /// workbook: the step's UserInfoData handed on from that step.
        /// </summary>
        static FormInstanceOts OtsInstanceStep(Archive archive)
        {
            string good = Workbook();
            FormUserInfo users = archive.Step<FormUserInfo>("formUserInfo");
            UserInfoStep(archive, Ui.When(() => Ui.Shown<FormUserInfo>() != null, () =>
            {
                Ui.Field<TextBox>(users, "textBoxUserInfoFile").Text = good;
                Ui.Click(users, "buttonNext");
            }));
            var step = archive.Step<FormInstanceOts>("formInstancceOts");
            step.SetVersionInfoString("Version 5.0.2", "");
            // The instance step works from the parsed workbook of the user step, not from the file
            // path.
            step.UserInfoData = users.UserInfoData;
            return step;
        }

        [Fact]
        public void UserInfo_TheWorkbookIsReadAndItsPathStored_AMissingFileOrOneThatIsNoWorkbookIsRefused()
        {
            Ots(() =>
            {
                Settings.Default.Reset();
                string good = Workbook();
                string missing = Path.Combine(Ui.Home, "none", "users.xlsx");
                // A real file with an .xlsx name but plain text inside, so it is refused as a
                // workbook rather than as missing.
                string foreign = Path.Combine(Ui.Home, "users-" + Guid.NewGuid().ToString("N") + ".xlsx");
                File.WriteAllText(foreign, "not a workbook");
                using (var archive = new Archive())
                {
                    var messages = new List<string>();
                    var before = new List<object>();
                    FormUserInfo step = archive.Step<FormUserInfo>("formUserInfo");
                    TextBox File() => Ui.Field<TextBox>(step, "textBoxUserInfoFile");
                    // The missing path comes first, then the foreign file. Each box is answered
                    // with OK, and the box closing is what lets the next pair act.
                    UserInfoStep(archive,
                        Ui.When(() => Ui.Shown<FormUserInfo>() != null, () => { File().Text = missing; Ui.Click(step, "buttonNext"); }),
                        Ui.When(() => Ui.Box() != null, () => { messages.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () => { File().Text = foreign; Ui.Click(step, "buttonNext"); }),
                        Ui.When(() => Ui.Box() != null, () => { messages.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // Recorded before the good file is tried, to show that two refusals
                            // neither held data nor stored a path.
                            before.Add(step.UserInfoData);
                            before.Add(Settings.Default.UserInfoFile);
                            File().Text = good;
                            Ui.Click(step, "buttonNext");
                        }));

                    Assert.Equal(new[] { string.Format(Resources.MsgErrNotFound, missing), Creater.MsgErrOpenUserInfoFile }, messages);
                    Assert.Equal(new object[] { null, "" }, before);
                    // A row is looked up by its user ID, the first column. The other five fields
                    // come back as the sheet holds them.
                    var user = step.UserInfoData.GetUserInfo("SRV01_BOM");
                    Assert.Equal(new[] { "C-001", "株式会社A", "PC-A", "S-123", "1" },
                        new[] { user.ContractNumber, user.CompanyName, user.ComputerName, user.SealNumber, user.OutputMonth });
                    Assert.Equal(good, Settings.Default.UserInfoFile);
                }
            });
        }

        [Fact]
        public void OtsInstances_ComeFromTheArchiveWithTheWorkbooksColumns_TheTickedOneGoesOn()
        {
            Ots(() =>
            {
                Settings.Default.Reset();
                using (var archive = new Archive())
                {
                    FormInstanceOts step = OtsInstanceStep(archive);
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    string[] shown = null;
                    string count = null;
                    // Besides all three rows, the condition waits for the first row's seventh
                    // column to be non-empty, so the rows are read only once that column is
                    // filled.
                    Ui.Script(
                        Ui.When(() => Ui.Shown<FormInstanceOts>() != null && list.Items.Count == 3 && list.Items[0].SubItems[6].Text != "", () =>
                        {
                            shown = Ui.Rows(list);
                            list.Items.Cast<ListViewItem>().Single(i => i.Text == "SRV01_BOM").Checked = true;
                            count = Ui.Field<Label>(step, "labelNote3").Text;
                            Ui.Click(step, "buttonNext");
                        }));
                    Assert.Equal(DialogResult.Yes, step.ShowDialog());
                    // Workbook users carry their five columns. VC01_BOM has no workbook row, so
                    // only its computer name and a count of 0 show.
                    Assert.Equal(new[]
                    {
                        "SRV01_BOM|C-001|株式会社A|PC-A|S-123|1|3720",
                        "SRV02_BOM|C-002|有限会社B|PC-B|S-456|1|3720",
                        "VC01_BOM|||VC01|||0",
                    }, shown);
                    Assert.Equal(Resources.SelectedCount + " 1 / 3", count);
                    Assert.Equal(new[] { "SRV01_BOM" }, step.SelectedInstanceNameList);
                }
            });
        }

        /// <summary>
        /// A right click on a header as the form's message filter gets it (for the header handle the
        /// form holds): the filter menu of that column opens with the column's filter; whether a menu opened.
        /// </summary>
        static bool RightClickHeader(FormInstanceOts step, int column)
        {
            var list = Ui.Field<ListView>(step, "listViewSelectInstance");
            // Puts x 5 pixels inside the wanted column by adding the widths of all columns to its
            // left; for example, widths 100 and 80 give x = 185 for column 2.
            int x = list.Columns.Cast<ColumnHeader>().Take(column).Sum(c => c.Width) + 5;
            // lParam packs x into the low 16 bits and y = 5 into the high 16 bits. The handle is
            // read from the form, so the form's filter treats the message as coming from its
            // header.
            var m = Message.Create(Ui.Field<IntPtr>(step, "_listViewColumnHeaderHandle"), 0x0204, IntPtr.Zero, (IntPtr)(x | (5 << 16)));
            return ((IMessageFilter)step).PreFilterMessage(ref m);
        }

        /// <summary>
        /// A left click on a menu item as the mouse gives it (Mono's PerformClick raises no ItemClicked on the menu).
        /// </summary>
        static void Click(ContextMenuStrip menu, ToolStripItem item)
        {
            // Aims at the centre of the item's bounds, so the menu's own hit test lands on that
            // item.
            var at = new MouseEventArgs(MouseButtons.Left, 1, item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height / 2, 0);
            // Calls Control's non-public handlers through reflection in the order move, down, up,
            // as a real click arrives.
            foreach (string name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { at });
        }

        [Fact]
        public void OtsInstanceFilters_TextColumnsFilterTogether_SelectAllOnlyOnTheUserIdAndOnlyTheRowsShown_NoneTickedIsRefused()
        {
            Ots(() =>
            {
                Settings.Default.Reset();
                using (var archive = new Archive())
                {
                    FormInstanceOts step = OtsInstanceStep(archive);
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    var menu = Ui.Field<ContextMenuStrip>(step, "contextMenuStripListViewHeader");
                    var filter = Ui.Field<ToolStripTextBox>(step, "toolStripTextBoxFilter");
                    var selectAll = Ui.Field<ToolStripMenuItem>(step, "toolStripMenuItemSelectAll");
                    var seen = new List<string>();
                    void Filter(int column, string text)
                    {
                        // Every filter edit starts by opening that column's header menu, and the
                        // menu must open.
                        Assert.True(RightClickHeader(step, column));
                        // Before any click the box shows either the placeholder or the column's
                        // current filter.
                        string shownText = filter.Text;
                        // A click into the box clears the placeholder only.
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(filter.TextBox, new object[] { EventArgs.Empty });
                        // Recorded as column, text before the click, whether 全選択 is enabled, and
                        // text after the click.
                        seen.Add(column + ":" + shownText + ":" + selectAll.Enabled + ":" + filter.Text);
                        filter.Text = text;
                        menu.Close();
                    }
                    // The first Next has nothing ticked, which draws the selection error.
                    Ui.Script(
                        Ui.When(() => Ui.Shown<FormInstanceOts>() != null && list.Items.Count == 3, () => Ui.Click(step, "buttonNext")),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // SRV02_BOM is ticked before any filter, so later rows show whether a
                            // hidden row keeps its tick.
                            list.Items.Cast<ListViewItem>().Single(i => i.Text == "SRV02_BOM").Checked = true;
                            // Both workbook company names contain this text and VC01_BOM's blank
                            // one does not, so two rows remain.
                            Filter(2, "会社");
                            seen.AddRange(Ui.Rows(list));
                            // Applies on top of the company filter, so only SRV01_BOM matches
                            // both.
                            Filter(0, "SRV01");
                            seen.AddRange(Ui.Rows(list));
                            // 全選択 on the user ID column ticks the one row shown.
                            Assert.True(RightClickHeader(step, 0));
                            Click(menu, selectAll);
                            seen.Add(Ui.Field<Label>(step, "labelNote3").Text);
                            // The company column offers no 全選択, the log count column no menu.
                            Filter(2, Resources.DetaultTextFilter);
                            Filter(0, "");
                            seen.Add(RightClickHeader(step, 6).ToString());
                            seen.AddRange(Ui.Rows(list));
                            Ui.Click(step, "buttonNext");
                        }));
                    Assert.Equal(DialogResult.Yes, step.ShowDialog());
                    // Rows ending in |x are ticked. "2 / 3" counts SRV02_BOM, ticked while hidden,
                    // plus SRV01_BOM from 全選択. VC01_BOM was filtered out at that point and stays
                    // unticked.
                    Assert.Equal(new[]
                    {
                        Resources.MsgErrSelectInstance,
                        "2:" + Resources.DetaultTextFilter + ":False:",
                        "SRV01_BOM|C-001|株式会社A|PC-A|S-123|1|3720",
                        "SRV02_BOM|C-002|有限会社B|PC-B|S-456|1|3720|x",
                        "0:" + Resources.DetaultTextFilter + ":True:",
                        "SRV01_BOM|C-001|株式会社A|PC-A|S-123|1|3720",
                        Resources.SelectedCount + " 2 / 3",
                        "2:会社:False:会社",
                        "0:SRV01:True:SRV01",
                        "False",
                        "SRV01_BOM|C-001|株式会社A|PC-A|S-123|1|3720|x",
                        "SRV02_BOM|C-002|有限会社B|PC-B|S-456|1|3720|x",
                        "VC01_BOM|||VC01|||0",
                    }, seen);
                    // Sorted, because the test does not rely on the order of the selected names.
                    Assert.Equal(new[] { "SRV01_BOM", "SRV02_BOM" }, step.SelectedInstanceNameList.OrderBy(n => n));
                }
            });
        }
    }
}
