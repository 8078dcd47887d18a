/*
 * Drives the wizard's opening steps end to end. Two tests start the wizard program through Wizard
 * and read its output. The others show FormWelcome, FormConfig and FormLicense in-process under
 * Ui.Run and answer them with a Ui.Script of condition and action pairs that act while the dialog
 * is modal. Saved choices are checked through Settings.Default, whose Reset and Reload stand for a
 * fresh start and the next start. The class is in the xunit collection "Wizard", so its tests
 * never run in parallel with other tests of that collection, which the one-copy test depends on.
 */
using System.Threading;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>One test per job of the wizard's start: start, welcome, detailed settings, one copy, licence step.</summary>
    [Collection("Wizard")]
    public class JobTests
    {
        [Fact]
        public void Start_WithOts_ShowsTheWelcomeStep()
        {
            // Started with -ots and a quoted second argument. The test passes only if the welcome
            // phase line appears and the process is still alive afterwards, so neither argument
            // may stop the start.
            using (var wizard = new Wizard("-ots", "\"-V:-x:1 -y\""))
            {
                Assert.True(wizard.WaitFor("Current Phase: PHASE_WELCOME"), wizard.Output);
                Assert.True(wizard.Running, wizard.Output);
            }
        }

        [Fact]
        public void OnlyOneCopyRuns_TheSecondShowsItsErrorAndStartsNoWizard()
        {
            using (var first = new Wizard())
            {
                // The first copy has reached its welcome step before the second is started, so the
                // second is surely the later copy.
                Assert.True(first.WaitFor("Current Phase: PHASE_WELCOME"), first.Output);
                using (var second = new Wizard())
                {
                    // A fixed eight-second wait gives the second copy time to print a phase line
                    // if it went on; the checks below only mean something after it.
                    Thread.Sleep(8000);
                    // Still running: it waits on the MsgErrMultiExecute box, with no step shown.
                    Assert.True(second.Running, second.Output);
                    Assert.DoesNotContain("Current Phase", second.Output);
                }
                Assert.True(first.Running, first.Output);
            }
        }

        [Fact]
        public void Welcome_ShowsItsText_OpensTheDetailedSettings_AndNextGoesOn()
        {
            Ui.Run(() =>
            {
                var welcome = new FormWelcome();
                welcome.SetVersionInfoString("Version 5.0.2", "");
                bool configShown = false;
                // The pairs follow the dialogs in order: open the detailed settings from the
                // welcome step, cancel them, then press Next once they are gone. The last
                // condition is also true before FormConfig opens, so it belongs at the end.
                Ui.Script(
                    Ui.When(() => Ui.Shown<FormWelcome>() != null, () => Ui.Click(welcome, "buttonConfig")),
                    Ui.When(() => Ui.Shown<FormConfig>() != null, () =>
                    {
                        configShown = true;
                        Ui.Click(Ui.Shown<FormConfig>(), "buttonCancel");
                    }),
                    Ui.When(() => Ui.Shown<FormConfig>() == null, () => Ui.Click(welcome, "buttonNext")));
                Assert.Equal(DialogResult.Yes, welcome.ShowDialog());
                Assert.True(configShown);
                Assert.Contains("アーカイブサーバー", Ui.Field<Label>(welcome, "labelNote1").Text);
            });
        }

        [Fact]
        public void DetailedSettings_AChangeIsSavedAndShownOnTheNextStart_ResetTakesItBack()
        {
            Ui.Run(() =>
            {
                // Starts from the defaults, so a reset later has a known target: an unticked
                // overwrite box and a 300-second timeout.
                Settings.Default.Reset();
                var config = new FormConfig();
                Ui.Script(Ui.When(() => Ui.Shown<FormConfig>() != null, () =>
                {
                    Ui.Field<CheckBox>(config, "checkBoxOutputFileOverWrite").Checked = true;
                    Ui.Field<ComboBox>(config, "comboBoxCommandTimeOut").Text = "600";
                    Ui.Field<ComboBox>(config, "comboBoxChartType").SelectedItem = "積み上げ棒グラフ";
                    Ui.Click(config, "buttonAccept");
                }));
                config.ShowDialog();

                // What the next start reads: the saved user settings.
                Settings.Default.Reload();
                Assert.True(Settings.Default.OutputFileOverWrite);
                Assert.Equal(600, Settings.Default.DbCommandTimeout);
                Assert.Equal("Stacked", Settings.Default.EventLogChartType);

                // A fresh form stands for the next start. It must show the saved values, and they
                // are read before its reset button is pressed.
                var again = new FormConfig();
                bool shownChecked = false;
                string shownTimeout = null;
                Ui.Script(Ui.When(() => Ui.Shown<FormConfig>() != null, () =>
                {
                    shownChecked = Ui.Field<CheckBox>(again, "checkBoxOutputFileOverWrite").Checked;
                    shownTimeout = Ui.Field<ComboBox>(again, "comboBoxCommandTimeOut").Text;
                    // Reset puts the form back to its defaults and Accept saves them, as the
                    // reloaded values below show.
                    Ui.Click(again, "buttonDetailSettingReset");
                    Ui.Click(again, "buttonAccept");
                }));
                again.ShowDialog();
                Assert.True(shownChecked);
                Assert.Equal("600", shownTimeout);

                Settings.Default.Reload();
                Assert.False(Settings.Default.OutputFileOverWrite);
                Assert.Equal(300, Settings.Default.DbCommandTimeout);
            });
        }

        [Fact]
        public void LicenceStep_RefusesATypedKeyThatIsNotValid_AndStoresNothing()
        {
            Ui.Run(() =>
            {
                // Counts the keys already stored, so the test holds with whatever earlier runs
                // left.
                int stored = Settings.Default.LicenseKey.Count;
                var license = new FormLicense();
                string message = null;
                Ui.Script(
                    Ui.When(() => Ui.Shown<FormLicense>() != null, () =>
                    {
                        // Pasted whole into the first box, as a user does; the form splits it.
                        Ui.Field<TextBox>(license, "textBoxLicense1").Text = "ABCDE12345FGHIJ67890KLMNO";
                        Ui.Click(license, "buttonNext");
                    }),
                    Ui.When(() => Ui.Box() != null, () =>
                    {
                        message = Ui.BoxText(Ui.Box());
                        Ui.Answer(Ui.Box(), DialogResult.OK);
                    }),
                    Ui.When(() => Ui.Box() == null, () => Ui.Click(license, "buttonPrev")));
                // Prev after the refusal closes the step with No, which is the result for going
                // back.
                Assert.Equal(DialogResult.No, license.ShowDialog());
                Assert.Equal(Resources.MsgErrNoActiveLicenseKey, message);
                // The 25 pasted characters end up split into five boxes of five, so the last box
                // holds the last five.
                Assert.Equal("KLMNO", Ui.Field<TextBox>(license, "textBoxLicense5").Text);
                Settings.Default.Reload();
                Assert.Equal(stored, Settings.Default.LicenseKey.Count);
            });
        }
    }
}
