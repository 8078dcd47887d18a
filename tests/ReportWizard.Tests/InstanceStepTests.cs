using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>The instance step (FormInstance), filled by FormMain from the archive and shown as MainLoop shows it after the period step.</summary>
    public class InstanceStepTests
    {
        static string[] Rows(ListView list)
        {
            return list.Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + (i.Checked ? "|x" : ""))
                .ToArray();
        }

        [Fact]
        public void Instances_AndTheirJanuaryLogCountsComeFromTheArchive_TheTickedOneGoesOn()
        {
            Ui.Run(() =>
            {
                using (var archive = new Archive())
                {
                    var step = archive.Step<FormInstance>("formInstancce");
                    var list = Ui.Field<ListView>(step, "listViewSelectInstance");
                    string[] shown = null;
                    string count = null;
                    Ui.Script(
                        Ui.When(() => Ui.Shown<FormInstance>() != null && list.Items.Count == 3 && list.Items[0].SubItems[3].Text != "", () =>
                        {
                            shown = Rows(list);
                            list.Items.Cast<ListViewItem>().Single(i => i.Text == "SRV01_BOM").Checked = true;
                            count = Ui.Field<Label>(step, "labelNote3").Text;
                            Ui.Click(step, "buttonNext");
                        }));
                    Assert.Equal(DialogResult.Yes, step.ShowDialog());
                    Assert.Equal(new[]
                    {
                        "SRV01_BOM|SRV01|BOM 5.0 SP2 Windows レポートオプション対応|3720",
                        "SRV02_BOM|SRV02|BOM 5.0 SP2 Windows レポートオプション対応|3720",
                        "VC01_BOM|VC01|BOM 5.0 SP2 VMware|0",
                    }, shown);
                    Assert.EndsWith(" 1 / 3", count);
                    Assert.Equal(new[] { "SRV01_BOM" }, step.SelectedInstanceNameList);
                }
            });
        }
    }
}
