/*
 * Tests the recipient editor that opens from the instance step. Each test resets the settings,
 * opens an Archive and passes Edit a list of scripted steps, which Ui.Script plays while the
 * step's ShowDialog blocks. Rows reads the editor's grid, SetRecipient writes one instance's name
 * and honorific into it, and Saved reads back what reached the user settings. The tests check what
 * the grid shows, which messages appear, and what Apply, Cancel and the grid's context menu leave
 * in the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>
    /// The recipient editor (FormCustomerInfo), opened with 宛先情報編集 from the instance step that
    /// FormMain filled from the archive, as a user opens it.
    /// </summary>
    public class RecipientStepTests
    {
        /// <summary>Shows the instance step, opens the recipient editor once the archive's list is in its grid, plays the steps, then leaves the instance step.</summary>
        static void Edit(Archive archive, params (Func<bool>, Action)[] steps)
        {
            // The step, its list, the editor and its grid are private fields that are read by
            // reflection, so the scripted steps can act on the controls directly.
            var step = archive.Step<FormInstance>("formInstancce");
            var list = Ui.Field<ListView>(step, "listViewSelectInstance");
            var editor = Ui.Field<FormCustomerInfo>(step, "_formCustomerInfo");
            var grid = Ui.Field<DataGridView>(editor, "dataGridViewEditCustomerInfo");
            var all = new List<(Func<bool>, Action)>
            {
                // The list is expected to hold the archive's three instances (SRV01_BOM, SRV02_BOM
                // and VC01_BOM) before the editor's button is clicked.
                Ui.When(() => Ui.Shown<FormInstance>() != null && list.Items.Count == 3, () => Ui.Click(step, "buttonCustomer")),
            };
            // Edit needs at least one step, because an empty steps array throws
            // IndexOutOfRangeException here.
            var first = steps[0];
            // The first step's own condition is joined to a check that the editor is shown with
            // its three rows, so a caller's `() => true` still waits for a filled grid.
            all.Add(Ui.When(() => Ui.Shown<FormCustomerInfo>() != null && grid.Rows.Count == 3 && first.Item1(), first.Item2));
            all.AddRange(steps.Skip(1));
            // The closing step waits until both the editor and every message box are gone, so it
            // cannot click buttonPrev in the middle of a caller's step.
            all.Add(Ui.When(() => Ui.Shown<FormCustomerInfo>() == null && Ui.Box() == null, () => Ui.Click(step, "buttonPrev")));
            step.SetVersionInfoString("Version 5.0.2", "");
            // Ui.Script only starts the player thread, and its steps then run from inside the
            // modal loop that ShowDialog opens next.
            Ui.Script(all.ToArray());
            // ShowDialog returns only when buttonPrev closes the step, and No is the result that
            // back gives.
            Assert.Equal(DialogResult.No, step.ShowDialog());
        }

        static string[] Rows(DataGridView grid)
        {
            // string.Join writes a null cell Value as empty text, so a row with no name reads like
            // "SRV01_BOM|SRV01||" followed by the honorific.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
        }

        static void SetRecipient(DataGridView grid, string instance, string name, string honorific)
        {
            // Single throws unless exactly one row holds the instance in column 0, and the name
            // and honorific live in columns 2 and 3.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == instance);
            row.Cells[2].Value = name;
            row.Cells[3].Value = honorific;
        }

        static string[] Saved()
        {
            // Reload discards the in-memory values, so the result reflects what the editor wrote
            // to user.config.
            Settings.Default.Reload();
            var names = Settings.Default.InstanceNameList;
            // After Reset the list is null until the editor saves something, and an empty array
            // keeps Assert.Empty usable.
            if (names == null) return new string[0];
            // The three lists are parallel and are paired by index i, so a stored entry reads like
            // "SRV02\SRV02_BOM|name|honorific", with the machine name before the instance.
            return names.Cast<string>().Select((n, i) => n + "|" + Settings.Default.InstanceCustomerList[i] + "|" + Settings.Default.InstanceHonorificList[i]).ToArray();
        }

        [Fact]
        public void TheArchivesInstancesAreListed_AnEditedRecipientIsSavedOnApply_AndANewInstanceInfoReadsItBack()
        {
            Ui.Run(() =>
            {
                // Resetting keeps recipients saved by an earlier test out of both the grid and
                // Saved.
                Settings.Default.Reset();
                using (var archive = new Archive())
                {
                    var editor = Ui.Field<FormCustomerInfo>(archive.Step<FormInstance>("formInstancce"), "_formCustomerInfo");
                    var grid = Ui.Field<DataGridView>(editor, "dataGridViewEditCustomerInfo");
                    string[] shown = null;
                    Edit(archive, Ui.When(() => true, () =>
                    {
                        // The grid is captured before the edit and compared only after the dialog
                        // has returned.
                        shown = Rows(grid);
                        SetRecipient(grid, "SRV02_BOM", "株式会社テスト", "御中");
                        Ui.Click(editor, "buttonAccept");
                    }));
                    string honorific = Resources.DefaultHonorific;
                    // Before any edit, every row holds its instance, its machine, an empty name
                    // and the default honorific.
                    Assert.Equal(new[] { "SRV01_BOM|SRV01||" + honorific, "SRV02_BOM|SRV02||" + honorific, "VC01_BOM|VC01||" + honorific }, shown);
                    // Only the edited instance is stored (an empty name with the default honorific is not).
                    Assert.Equal(new[] { "SRV02\\SRV02_BOM|株式会社テスト|御中" }, Saved());
                    // A new InstanceInfo for SRV02 reads the applied recipient back from the
                    // settings, while the one for SRV01 gets the default honorific because nothing
                    // was stored for it.
                    var read = new InstanceInfo(102, "SRV02_BOM", "20100", "00", "", "SRV02");
                    Assert.Equal("株式会社テスト", read.CustomerName);
                    Assert.Equal("御中", read.CustomerHonorific);
                    Assert.Equal(honorific, new InstanceInfo(101, "SRV01_BOM", "20100", "00", "", "SRV01").CustomerHonorific);
                }
            });
        }

        [Fact]
        public void ABackslashInANameOrAQuoteInAnHonorificIsRefused_TheEditorStays_NothingIsSaved()
        {
            Ui.Run(() =>
            {
                Settings.Default.Reset();
                using (var archive = new Archive())
                {
                    var editor = Ui.Field<FormCustomerInfo>(archive.Step<FormInstance>("formInstancce"), "_formCustomerInfo");
                    var grid = Ui.Field<DataGridView>(editor, "dataGridViewEditCustomerInfo");
                    var seen = new List<string>();
                    Edit(archive,
                        Ui.When(() => true, () =>
                        {
                            // A backslash in the name must be refused when accepted.
                            SetRecipient(grid, "SRV01_BOM", "A\\B", "様");
                            Ui.Click(editor, "buttonAccept");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // The editor's visibility is recorded after the refusal box is
                            // answered, which shows that it did not close.
                            seen.Add(editor.Visible.ToString());
                            // This time the name is valid, and a quote in the honorific must be
                            // refused instead.
                            SetRecipient(grid, "SRV01_BOM", "AB", "\"様\"");
                            Ui.Click(editor, "buttonAccept");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            seen.Add(editor.Visible.ToString());
                            Ui.Click(editor, "buttonCancel");
                        }));
                    // The expected sequence is two refusals, each followed by an editor that is
                    // still open.
                    Assert.Equal(new[] { Resources.MsgErrCustomerInfo, "True", Resources.MsgErrCustomerInfo, "True" }, seen);
                    // Neither refused values nor the final Cancel put anything into the settings.
                    Assert.Empty(Saved());
                }
            });
        }

        /// <summary>Mono's own file dialog form (Open/SaveFileDialog), when it is open.</summary>
        static Form FileDialogForm()
        {
            // The form is matched by its type name, and the last visible one is the most recently
            // opened dialog.
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
        }

        /// <summary>Types a file name (null: keeps the proposed one) into Mono's file dialog and presses its open/save button.</summary>
        static void AnswerFileDialog(FileDialog dialog, string fileName)
        {
            const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            // The private combo box holds the typed name, and a null fileName leaves the proposed
            // one in place.
            if (fileName != null) ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", own).GetValue(dialog)).Text = fileName;
            // Invoking the button's handler with a null sender submits the dialog as a click
            // would.
            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", own).Invoke(dialog, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void TheGridsMenu_ExportWritesTheRecipients_ResetClearsThem_ImportRestoresThem_AFileOfAnotherKindIsRefused()
        {
            Ui.Run(() =>
            {
                Settings.Default.Reset();
                // A fresh folder under Ui.Home means the later GetFiles call finds only this run's
                // export.
                string folder = Path.Combine(Ui.Home, "recipients-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                string other = Path.Combine(folder, "other.xml");
                // This is well-formed XML with a CustomerInfo element, but its root is Other,
                // which the import must refuse.
                File.WriteAllText(other, "<?xml version=\"1.0\"?><Other><CustomerInfo InstanceName=\"SRV01_BOM\" MachineName=\"SRV01\" CustomerName=\"X\" Honorific=\"Y\"/></Other>");
                // The save dialog proposes its file name in this folder.
                Settings.Default.OutputFolderPath = folder;
                using (var archive = new Archive())
                {
                    var editor = Ui.Field<FormCustomerInfo>(archive.Step<FormInstance>("formInstancce"), "_formCustomerInfo");
                    var grid = Ui.Field<DataGridView>(editor, "dataGridViewEditCustomerInfo");
                    var menu = Ui.Field<ContextMenuStrip>(editor, "contextMenuStrip");
                    var seen = new List<string>();
                    // A right-click on a cell opens the menu; an item is then clicked as Mono's mouse-up gives it (ItemClicked, then closing).
                    void Choose(string item)
                    {
                        var down = new MouseEventArgs(MouseButtons.Right, 1, 30, 30, 0);
                        // A right-button mouse-down followed by a cell click on column 2, row 0
                        // opens the grid's context menu, which the next line asserts.
                        typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { down });
                        typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(2, 0, 30, 10, down) });
                        Assert.True(menu.Visible);
                        var clicked = Ui.Field<ToolStripMenuItem>(editor, item);
                        // ItemClicked is raised first, and PerformClick then runs the item's own
                        // Click handler.
                        typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(clicked) });
                        clicked.PerformClick();
                    }
                    string exported = null;
                    Edit(archive,
                        Ui.When(() => true, () =>
                        {
                            SetRecipient(grid, "SRV01_BOM", "株式会社テスト", "御中");
                            // The export runs on the edited grid before anything is applied, so
                            // the file holds the edited recipient.
                            Choose("toolStripMenuItemExport");
                        }),
                        // The proposed name in the output folder, saved as it stands.
                        Ui.When(() => FileDialogForm() != null, () => AnswerFileDialog(Ui.Field<SaveFileDialog>(editor, "saveFileDialog"), null)),
                        Ui.When(() => FileDialogForm() == null, () =>
                        {
                            // SingleOrDefault gives null when no export was written and throws
                            // when more than one was, and the null case fails at Assert.NotNull
                            // below.
                            exported = Directory.GetFiles(folder, "ReportCustomerInfo_*.xml").SingleOrDefault();
                            // Clearing asks for confirmation first, and the next step answers Yes.
                            Choose("toolStripMenuItemClear");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.Yes); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            seen.Add(Rows(grid)[0]);
                            Choose("toolStripMenuItemImport");
                        }),
                        Ui.When(() => FileDialogForm() != null, () => AnswerFileDialog(Ui.Field<OpenFileDialog>(editor, "openFileDialog"), exported)),
                        Ui.When(() => FileDialogForm() == null, () =>
                        {
                            seen.Add(Rows(grid)[0]);
                            // The second import picks the file of another kind, which shows an
                            // error box.
                            Choose("toolStripMenuItemImport");
                        }),
                        Ui.When(() => FileDialogForm() != null, () => AnswerFileDialog(Ui.Field<OpenFileDialog>(editor, "openFileDialog"), other)),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            seen.Add(Rows(grid)[0]);
                            Ui.Click(editor, "buttonCancel");
                        }));
                    Assert.NotNull(exported);
                    // The five entries are the clear warning, the cleared row, the imported row,
                    // the import error, and the row left unchanged by the refused import.
                    Assert.Equal(5, seen.Count);
                    Assert.Equal(Resources.MsgWarningInitialize, seen[0]);
                    Assert.Equal("SRV01_BOM|SRV01||" + Resources.DefaultHonorific, seen[1]);
                    Assert.Equal("SRV01_BOM|SRV01|株式会社テスト|御中", seen[2]);
                    // The error box shows MsgErrImport, a newline and then further text.
                    Assert.StartsWith(Resources.MsgErrImport + "\n", seen[3]);
                    Assert.Equal("SRV01_BOM|SRV01|株式会社テスト|御中", seen[4]);
                    // The menu changes only the grid: nothing is saved without 適用.
                    Assert.Empty(Saved());
                }
            });
        }
    }
}
