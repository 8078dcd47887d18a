/*
 * Plays FormInstance, which FormMain's callbacks fill from the Archive fixture's database, in
 * scripted steps on the UI thread. ShowFilled holds back the first step until the list shows all
 * three instances and the first row's count column is filled, because both arrive asynchronously
 * after the form appears. The tests read rows, tick items, and call the list view's protected
 * handlers and the form's message filter by reflection to sort, filter and select as a user would.
 * They then check the rows, the selected-count label, the message boxes and
 * SelectedInstanceNameList.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>The instance step (FormInstance), filled by FormMain from the archive and shown as MainLoop shows it after the period step.</summary>
    public class InstanceStepTests
    {
        [Fact]
        public void Instances_AndTheirJanuaryLogCountsComeFromTheArchive_TheTickedOneGoesOn()
        {
            Ui.Run(() =>
            {
                using (var archive = new Archive())
                {
                    // The step is read from FormMain's private field, so it is the same dialog
                    // that FormMain's archive callbacks fill.
                    var step = archive.Step<FormInstance>("formInstancce");
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    string[] shown = null;
                    string count = null;
                    // The condition waits for three rows and a non-empty fourth column in the
                    // first row, because the rows and their log counts come from the archive
                    // separately.
                    Ui.Script(
                        Ui.When(() => Ui.Shown<FormInstance>() != null && list.Items.Count == 3 && list.Items[0].SubItems[3].Text != "", () =>
                        {
                            shown = Ui.Rows(list);
                            list.Items.Cast<ListViewItem>().Single(i => i.Text == "SRV01_BOM").Checked = true;
                            count = Ui.Field<Label>(step, "labelNote3").Text;
                            Ui.Click(step, "buttonNext");
                        }));
                    Assert.Equal(DialogResult.Yes, step.ShowDialog());
                    // Each row reads name|computer|product|count: the two Windows instances have
                    // 3720 January logs each, and the VMware instance has none.
                    Assert.Equal(new[]
                    {
                        "SRV01_BOM|SRV01|BOM 5.0 SP2 Windows レポートオプション対応|3720",
                        "SRV02_BOM|SRV02|BOM 5.0 SP2 Windows レポートオプション対応|3720",
                        "VC01_BOM|VC01|BOM 5.0 SP2 VMware|0",
                    }, shown);
                    // The label ends with checked / all, so one tick out of three rows gives " 1 /
                    // 3".
                    Assert.EndsWith(" 1 / 3", count);
                    Assert.Equal(new[] { "SRV01_BOM" }, step.SelectedInstanceNameList);
                }
            });
        }

        /// <summary>Shows the archive's instance step and plays the steps once its three rows with their counts have arrived.</summary>
        static DialogResult ShowFilled(Archive archive, params (Func<bool>, Action)[] steps)
        {
            var step = archive.Step<FormInstance>("formInstancce");
            var list = Ui.Field<ListView>(step, "listViewSelectInstance");
            step.SetVersionInfoString("Version 5.0.2", "");
            // The caller's own first condition is kept and combined with the fill check, so a
            // caller can pass Ui.When(() => true, ...) and still start only on a full list.
            var first = steps[0];
            steps[0] = Ui.When(() => Ui.Shown<FormInstance>() != null && list.Items.Count == 3 && list.Items[0].SubItems[3].Text != "" && first.Item1(), first.Item2);
            Ui.Script(steps);
            return step.ShowDialog();
        }

        static void Tick(ListView list, string name)
        {
            // Single fails the test when no row, or more than one, has that name.
            list.Items.Cast<ListViewItem>().Single(i => i.Text == name).Checked = true;
        }

        [Fact]
        public void AColumnClickSortsTheList_AgainTurnsItAround_NumbersAsNumbers_ChecksStay()
        {
            Ui.Run(() =>
            {
                using (var archive = new Archive())
                {
                    var step = archive.Step<FormInstance>("formInstancce");
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    var orders = new System.Collections.Generic.List<string>();
                    // rows limits how many leading rows are recorded, for a sort whose later rows
                    // tie.
                    void ColumnClick(int column, int rows = 3)
                    {
                        // OnColumnClick is protected; invoking it raises ColumnClick, which drives
                        // the form's sorting as a header click would.
                        typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { new ColumnClickEventArgs(column) });
                        orders.Add(string.Join(",", list.Items.Cast<ListViewItem>().Take(rows).Select(i => i.Text + (i.Checked ? "+" : ""))));
                    }
                    ShowFilled(archive, Ui.When(() => true, () =>
                    {
                        Tick(list, "SRV02_BOM");
                        // The first click sorts names ascending and the second on the same column
                        // turns them descending; SRV02_BOM keeps its check through both.
                        ColumnClick(0);
                        ColumnClick(0);
                        // 0 before 3720 (the two 3720 rows in either order).
                        ColumnClick(3, 1);
                        // A click on another column, the computer name, sorts ascending again:
                        // SRV01, SRV02, VC01.
                        ColumnClick(1);
                        // After all the sorts the label still counts one checked row out of three.
                        orders.Add(Ui.Field<Label>(step, "labelNote3").Text);
                        Ui.Click(step, "buttonPrev");
                    }));
                    Assert.Equal(new[]
                    {
                        "SRV01_BOM,SRV02_BOM+,VC01_BOM",
                        "VC01_BOM,SRV02_BOM+,SRV01_BOM",
                        "VC01_BOM",
                        "SRV01_BOM,SRV02_BOM+,VC01_BOM",
                        Resources.SelectedCount + " 1 / 3",
                    }, orders);
                    Assert.Equal(new[] { "SRV02_BOM" }, step.SelectedInstanceNameList);
                }
            });
        }

        [Fact]
        public void TheHeadersRightClickMenu_FiltersItsColumn_SelectsAllOrClearsTheVisibleRowsFromTheNameColumn_CountsAllRows()
        {
            Ui.Run(() =>
            {
                using (var archive = new Archive())
                {
                    var step = archive.Step<FormInstance>("formInstancce");
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    var menu = Ui.Field<ContextMenuStrip>(step, "contextMenuStripListViewHeader");
                    var filter = Ui.Field<ToolStripTextBox>(step, "toolStripTextBoxFilter");
                    var seen = new System.Collections.Generic.List<string>();
                    IntPtr header = IntPtr.Zero, headerControl = IntPtr.Zero;
                    // A right-click on the header at x (header client coordinates), handed to the form's own filter as the loop hands it.
                    bool RightClick(IntPtr hWnd, int x)
                    {
                        // The lParam carries y = 5 in its high word and x in its low word, the
                        // client coordinates of a mouse message.
                        var msg = Message.Create(hWnd, 0x0204, IntPtr.Zero, (IntPtr)((5 << 16) | x));
                        // The form is itself an IMessageFilter; PreFilterMessage returns true when
                        // it takes the click and opens the header menu.
                        return ((IMessageFilter)step).PreFilterMessage(ref msg);
                    }
                    string State()
                    {
                        // Rows in list order with "+" for checked ones, then the count label, for
                        // example "SRV01_BOM+,VC01_BOM+ … 2 / 3".
                        return string.Join(",", list.Items.Cast<ListViewItem>().Select(i => i.Text + (i.Checked ? "+" : ""))) + " " + Ui.Field<Label>(step, "labelNote3").Text;
                    }
                    // A click on a menu item as Mono's mouse-up gives it: ItemClicked on the open menu, then closing (PerformClick alone raises no ItemClicked).
                    void ClickItem(string item)
                    {
                        var clicked = Ui.Field<ToolStripMenuItem>(step, item);
                        typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { new ToolStripItemClickedEventArgs(clicked) });
                        clicked.PerformClick();
                    }
                    string Menu()
                    {
                        // Whether the menu is open, the filter box's text, and " all" when Select
                        // All is enabled.
                        return (menu.Visible ? "menu " : "no menu ") + filter.Text + (Ui.Field<ToolStripMenuItem>(step, "toolStripMenuItemSelectAll").Enabled ? " all" : "");
                    }
                    ShowFilled(archive,
                        Ui.When(() => true, () =>
                        {
                            // Read once the form is shown, when the list view and its header have
                            // handles.
                            header = (IntPtr)typeof(FormInstance).GetField("_listViewColumnHeaderHandle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(step);
                            // header_control is the ListView's private header control, read only
                            // to compare its handle with the one the form stored.
                            headerControl = Ui.Field<Control>(list, "header_control").Handle;
                            // Only the header's clicks, in a text column, open the menu.
                            seen.Add(RightClick(list.Handle, 200) + " " + RightClick(header, 540) + " " + RightClick(header, 590) + " " + menu.Visible);
                            // 監視元コンピューター名 (140–280) filtered by "01".
                            seen.Add(RightClick(header, 200) + " " + Menu());
                            // A click into the box clears the placeholder (Mono raises the click on the hosted text box only), "01" typed, Enter.
                            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(filter.TextBox, new object[] { EventArgs.Empty });
                            // The click has already emptied the box, so after AppendText its text
                            // is exactly "01".
                            filter.TextBox.AppendText("01");
                            // Enter in the box applies the filter and closes the menu, which the
                            // next step's condition waits for.
                            typeof(ToolStripControlHost).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(filter, new object[] { new KeyPressEventArgs('\r') });
                        }),
                        Ui.When(() => !menu.Visible, () =>
                        {
                            seen.Add(State());
                            // At x = 10, in the name column, the box shows no filter and Select
                            // All is enabled; at x = 200 it was not.
                            seen.Add(RightClick(header, 10) + " " + Menu());
                            // Select All checks only the rows the filter left visible, SRV01_BOM
                            // and VC01_BOM.
                            ClickItem("toolStripMenuItemSelectAll");
                        }),
                        Ui.When(() => !menu.Visible, () =>
                        {
                            seen.Add(State());
                            // The placeholder left in the box clears the column's filter.
                            seen.Add(RightClick(header, 200) + " " + Menu());
                            // With the placeholder put back, closing the menu removes the filter:
                            // SRV02_BOM returns unchecked and the other two keep their checks.
                            filter.Text = Resources.DetaultTextFilter;
                            menu.Close();
                        }),
                        Ui.When(() => !menu.Visible, () =>
                        {
                            seen.Add(State());
                            // Clear from the name column unchecks every visible row, which is now
                            // all three.
                            RightClick(header, 10);
                            ClickItem("toolStripMenuItemSelectClear");
                        }),
                        Ui.When(() => !menu.Visible, () =>
                        {
                            seen.Add(State());
                            Ui.Click(step, "buttonPrev");
                        }));
                    // A zero handle would mean the form never took the header's handle.
                    Assert.NotEqual(IntPtr.Zero, header);
                    // The handle the form got is the one Mono's header control takes its messages under.
                    Assert.Equal(headerControl, header);
                    string placeholder = Resources.DetaultTextFilter, count = Resources.SelectedCount;
                    // The count is always taken over all three rows, even when the filter shows
                    // two: "0 / 3", then "2 / 3".
                    Assert.Equal(new[]
                    {
                        "False False False False",
                        "True menu " + placeholder,
                        "SRV01_BOM,VC01_BOM " + count + " 0 / 3",
                        "True menu " + placeholder + " all",
                        "SRV01_BOM+,VC01_BOM+ " + count + " 2 / 3",
                        "True menu 01",
                        "SRV01_BOM+,SRV02_BOM,VC01_BOM+ " + count + " 2 / 3",
                        "SRV01_BOM,SRV02_BOM,VC01_BOM " + count + " 0 / 3",
                    }, seen);
                }
            });
        }

        [Fact]
        public void NoneTicked_IsRefusedAndStays_AVMwareInstanceWarns_NoStays_YesGoesOn()
        {
            Ui.Run(() =>
            {
                using (var archive = new Archive())
                {
                    var step = archive.Step<FormInstance>("formInstancce");
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    var seen = new System.Collections.Generic.List<string>();
                    // The chain is: Next with nothing ticked and the refusal box, then Next twice
                    // with a VMware instance ticked, its warning answered No and then Yes.
                    var result = ShowFilled(archive,
                        Ui.When(() => true, () => Ui.Click(step, "buttonNext")),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // After the refusal is answered, the dialog is still shown.
                            seen.Add(step.Visible.ToString());
                            Tick(list, "SRV01_BOM");
                            // VC01_BOM carries the VMware product, so ticking it makes Next ask
                            // with MsgWarningVMware.
                            Tick(list, "VC01_BOM");
                            Ui.Click(step, "buttonNext");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.No); }),
                        Ui.When(() => Ui.Box() == null, () =>
                        {
                            // No keeps the dialog open; only Yes lets ShowDialog end with Yes.
                            seen.Add(step.Visible.ToString());
                            Ui.Click(step, "buttonNext");
                        }),
                        Ui.When(() => Ui.Box() != null, () => { seen.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.Yes); }));
                    Assert.Equal(DialogResult.Yes, result);
                    Assert.Equal(new[] { Resources.MsgErrSelectInstance, "True", Resources.MsgWarningVMware, "True", Resources.MsgWarningVMware }, seen);
                    // OrderBy makes the comparison independent of the order in which the list
                    // returns the names.
                    Assert.Equal(new[] { "SRV01_BOM", "VC01_BOM" }, step.SelectedInstanceNameList.OrderBy(n => n));
                }
            });
        }
    }
}
