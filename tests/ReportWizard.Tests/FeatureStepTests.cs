/*
 * Plays FormFeature, the sheet tree reached through the Archive fixture, by scripted steps on the
 * UI thread. The tests check which nodes it offers, how checks spread between a group and its
 * sheets, what it saves in Settings.Default.SelectedFeature, and when it refuses to go on. Node,
 * Tick and Keys_ read and drive the TreeView as a user would. Show queues the script and opens the
 * dialog modally, so every step runs inside ShowDialog and first waits for LogsArrived, because
 * the event logs come from the archive after the form appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>The feature step (FormFeature): the sheet tree, its event logs from the archive, shown as MainLoop shows it after the instance step.</summary>
    public class FeatureStepTests
    {
        static TreeNode Node(TreeView tree, string key)
        {
            // Find searches the whole tree by node name, and Single throws when the key is missing
            // or found twice, so an unexpected tree fails the test at once.
            return tree.Nodes.Find(key, true).Single();
        }

        /// <summary>The node's check box turned as a user does it (the node selected, then Space).</summary>
        static void Tick(TreeView tree, string key)
        {
            tree.SelectedNode = Node(tree, key);
            // OnKeyDown is protected, so it is invoked by reflection; Space on the selected node
            // toggles its check the way the keyboard does.
            typeof(TreeView).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new KeyEventArgs(Keys.Space) });
        }

        /// <summary>The keys of the checked nodes (or of all nodes) in tree order.</summary>
        static string[] Keys_(TreeNodeCollection nodes, bool checkedOnly)
        {
            // Depth-first with the parent before its children: for a tree A(B, C) with only C
            // checked, checkedOnly gives [C], and otherwise [A, B, C].
            return nodes.Cast<TreeNode>().SelectMany(n => (!checkedOnly || n.Checked ? new[] { n.Name } : new string[0]).Concat(Keys_(n.Nodes, checkedOnly))).ToArray();
        }

        static bool LogsArrived(TreeView tree)
        {
            // While the archive query runs, the event log summary holds a NodeSearching child;
            // once no such child is left, the logs have taken its place.
            return Node(tree, "NodeEventLogSummary").Nodes.Cast<TreeNode>().All(n => n.Name != "NodeSearching");
        }

        /// <summary>The feature step as MainLoop shows it, played by the script.</summary>
        static FormFeature Show(Archive archive, DialogResult expected, Func<TreeView, (Func<bool>, Action)[]> steps)
        {
            var step = archive.Step<FormFeature>("formFeature");
            step.SetVersionInfoString("Version 5.0.2", "");
            Ui.Script(steps(Ui.Field<TreeView>(step, "treeViewFeature")));
            Assert.Equal(expected, step.ShowDialog());
            return step;
        }

        [Fact]
        public void Sheets_TheEventLogsComeFromTheArchive_TheTickedSheetsGoOnAndAreSaved()
        {
            Ui.Run(() =>
            {
                Settings.Default.Reset();
                using (var archive = new Archive())
                {
                    string[] after = null;
                    var step = Show(archive, DialogResult.Yes, tree => new[]
                    {
                        Ui.When(() => Ui.Shown<FormFeature>() != null && LogsArrived(tree), () =>
                        {
                            after = Keys_(tree.Nodes, false);
                            Tick(tree, "NodeInstanceSummary");
                            Tick(tree, "NodeEventLogSummary");
                            Tick(tree, "NodeWholeReport");
                            Ui.Click(Ui.Shown<FormFeature>(), "buttonNext");
                        }),
                    });
                    // The expected order is the tree's own: the group, its sheets down to the
                    // event log summary, that summary's two logs from the archive as its children,
                    // then the remaining nodes.
                    string[] instance = { "NodeInstanceReport", "NodeInstanceSummary", "NodeCheckupComparison", "NodeGraph", "NodeBasicInfo", "NodeDevice", "NodeSoftware", "NodeProcessDetail", "NodeDiskQuota", "NodeEventLogSummary" };
                    string[] rest = { "NodeEventLogDetail", "NodeWholeReport", "NodeInstanceOutline" };
                    // The placeholder 検索中... (NodeSearching) gives way to the archive's event logs; no SQL Server sheet without -ots.
                    Assert.Equal(instance.Concat(new[] { "__Security__", "__System__" }).Concat(rest), after);
                    // Ticking NodeEventLogSummary also ticks its two logs, and ticking
                    // NodeWholeReport also ticks NodeInstanceOutline, so three ticks yield six
                    // names in tree order.
                    var chosen = new[] { "NodeInstanceSummary", "NodeEventLogSummary", "__Security__", "__System__", "NodeWholeReport", "NodeInstanceOutline" };
                    Assert.Equal(chosen, step.SelectedFeatureNameList);
                    Assert.Equal(new[] { "　サマリー情報", "　イベントログ・サマリー", "　　Security", "　　System", "全体レポート", "　インスタンス概要情報" }, step.SelectedFeatureTextList);
                    // Going on saves the same names, in the same order, to the settings.
                    Assert.Equal(chosen, Settings.Default.SelectedFeature.Cast<string>());
                }
            });
        }

        [Fact]
        public void Checks_AGroupTicksItsSheets_AGroupFollowsItsSheets()
        {
            Ui.Run(() =>
            {
                Settings.Default.Reset();
                using (var archive = new Archive())
                {
                    var seen = new List<string[]>();
                    Show(archive, DialogResult.Yes, tree => new[]
                    {
                        Ui.When(() => Ui.Shown<FormFeature>() != null && LogsArrived(tree), () =>
                        {
                            // __System__ is ticked twice: the first tick clears it and the second
                            // sets it again.
                            foreach (string key in new[] { "NodeInstanceReport", "__System__", "__System__", "NodeInstanceOutline" })
                            {
                                Tick(tree, key);
                                seen.Add(Keys_(tree.Nodes, true));
                            }
                            Ui.Click(Ui.Shown<FormFeature>(), "buttonNext");
                        }),
                    });
                    string[] sheets = { "NodeInstanceSummary", "NodeCheckupComparison", "NodeGraph", "NodeBasicInfo", "NodeDevice", "NodeSoftware", "NodeProcessDetail", "NodeDiskQuota" };
                    string[] all = new[] { "NodeInstanceReport" }.Concat(sheets).Concat(new[] { "NodeEventLogSummary", "__Security__", "__System__", "NodeEventLogDetail" }).ToArray();
                    Assert.Equal(all, seen[0]);
                    // Clearing __System__ also clears its parent NodeEventLogSummary and the group
                    // NodeInstanceReport, while the other sheets and __Security__ stay checked.
                    Assert.Equal(sheets.Concat(new[] { "__Security__", "NodeEventLogDetail" }), seen[1]);
                    // With all their children checked again, NodeEventLogSummary and
                    // NodeInstanceReport come back checked too.
                    Assert.Equal(all, seen[2]);
                    // Ticking NodeInstanceOutline alone also checks its parent NodeWholeReport.
                    Assert.Equal(all.Concat(new[] { "NodeWholeReport", "NodeInstanceOutline" }), seen[3]);
                }
            });
        }

        [Fact]
        public void InOts_TheSqlServerSheetIsOffered_SavedChecksComeBack_NothingTickedIsRefused()
        {
            Ui.Run(() =>
            {
                // -ots offers the SQL Server sheet; the finally block parses a bare command line
                // again, so later tests see the default properties.
                Property.Parse(new[] { "ReportWizard.exe", "-ots" });
                try
                {
                    Settings.Default.Reset();
                    // Saved names come back as checks. The parent of __System__ stays unchecked
                    // because __Security__ is not saved, and NodeInstanceOutline comes back with
                    // NodeWholeReport.
                    Settings.Default.SelectedFeature = new System.Collections.Specialized.StringCollection { "NodeSqlServer", "NodeWholeReport", "__System__" };
                    using (var archive = new Archive())
                    {
                        string[] restored = null;
                        string message = null;
                        Show(archive, DialogResult.No, tree => new[]
                        {
                            Ui.When(() => Ui.Shown<FormFeature>() != null && LogsArrived(tree), () =>
                            {
                                restored = Keys_(tree.Nodes, true);
                                // Each tick clears one restored check, and clearing
                                // NodeWholeReport also clears NodeInstanceOutline, so nothing is
                                // left checked.
                                foreach (string key in new[] { "NodeSqlServer", "__System__", "NodeWholeReport" })
                                    Tick(tree, key);
                                // Next with nothing checked brings up the MsgErrSelectFeature box;
                                // the next two steps answer it and then press buttonPrev, so the
                                // dialog ends with No.
                                Ui.Click(Ui.Shown<FormFeature>(), "buttonNext");
                            }),
                            Ui.When(() => Ui.Box() != null, () => { message = Ui.BoxText(Ui.Box()); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                            Ui.When(() => Ui.Box() == null, () => Ui.Click(Ui.Shown<FormFeature>(), "buttonPrev")),
                        });
                        Assert.Equal(new[] { "NodeSqlServer", "__System__", "NodeWholeReport", "NodeInstanceOutline" }, restored);
                        Assert.Equal(Resources.MsgErrSelectFeature, message);
                        // Back saves the checks too: none.
                        Assert.Empty(Settings.Default.SelectedFeature);
                    }
                }
                finally { Property.Parse(new[] { "ReportWizard.exe" }); }
            });
        }
    }
}
