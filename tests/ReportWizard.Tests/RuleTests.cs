/*
 * Tests the rules that starting the wizard depends on: option parsing, the detailed settings' logo
 * checks, the licence checks in the welcome and confirm steps, and the archive connection step.
 * Each UI test shows one form with ShowDialog, and a Ui.Script answers its buttons and message
 * boxes and collects their texts. The Collection attribute places these tests in the "Wizard"
 * xUnit collection, so they do not run in parallel with the other tests in that collection.
 */
using System.IO;
using System.Windows.Forms;
using ReportWizard.Properties;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>The rules the start rests on: options, the detailed settings' checks, the licence in force, the archive connection.</summary>
    [Collection("Wizard")]
    public class RuleTests
    {
        [Fact]
        public void Options_OtsAndTheTextForReportCreaterAreTaken()
        {
            // The arguments start with the exe name, and the text after "-V:" is taken whole as
            // the value passed on to the report creator.
            Property.Parse(new[] { "ReportWizard.exe", "-ots", "-V:-x:1 -y" });
            Assert.True(Property.OTS);
            Assert.Equal("-x:1 -y", Property.OptionValueToCreater);
            // Parsing again without -ots sets OTS back to false, so the static state does not
            // carry over to other tests.
            Property.Parse(new[] { "ReportWizard.exe" });
            Assert.False(Property.OTS);
        }

        [Fact]
        public void DetailedSettings_AMissingLogoIsRefusedWithItsPathAndNothingIsSaved_AnEmptyFooterLogoIsAllowed()
        {
            Ui.Run(() =>
            {
                // Reset makes OutputFileOverWrite start false, which lets a save show up as true.
                Settings.Default.Reset();
                string missing = Path.Combine(Ui.Home, "none", "Logo.png");
                var config = new FormConfig();
                var messages = new System.Collections.Generic.List<string>();
                Ui.Script(
                    Ui.When(() => Ui.Shown<FormConfig>() != null, () =>
                    {
                        Ui.Field<CheckBox>(config, "checkBoxOutputFileOverWrite").Checked = true;
                        Ui.Field<TextBox>(config, "textBoxLogo").Text = missing;
                        // A main logo path that does not exist is refused with MsgErrNotFound.
                        Ui.Click(config, "buttonAccept");
                    }),
                    Ui.When(() => Ui.Box() != null, () => { messages.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                    Ui.When(() => Ui.Box() == null, () =>
                    {
                        // The main logo is back; a footer logo that is named but missing is refused too.
                        Ui.Field<TextBox>(config, "textBoxLogo").Text = Path.Combine(Ui.WizardFolder, "Logo.png");
                        Ui.Field<TextBox>(config, "textBoxLogoFooter").Text = missing;
                        Ui.Click(config, "buttonAccept");
                    }),
                    Ui.When(() => Ui.Box() != null, () => { messages.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                    Ui.When(() => Ui.Box() == null, () =>
                    {
                        // After two refusals the reloaded flag is still false, which shows that
                        // nothing was saved.
                        Settings.Default.Reload();
                        messages.Add("saved before: " + Settings.Default.OutputFileOverWrite);
                        // An empty footer logo is allowed, so this accept saves the settings and
                        // closes the form.
                        Ui.Field<TextBox>(config, "textBoxLogoFooter").Text = "";
                        Ui.Click(config, "buttonAccept");
                    }));
                config.ShowDialog();
                // Both refusals are expected to name the same missing path.
                string expected = string.Format(Resources.MsgErrNotFound, missing);
                Assert.Equal(new[] { expected, expected, "saved before: False" }, messages);
                Settings.Default.Reload();
                Assert.True(Settings.Default.OutputFileOverWrite);
                Assert.Equal("", Settings.Default.LogoFooterImageFile);
            });
        }

        [Fact]
        public void Licence_WithoutOneTheWizardGoesFromWelcomeToTheLicenceStep_NotToTheArchive()
        {
            Ui.Run(() =>
            {
                var main = new FormMain();
                bool licenceShown = false;
                Ui.Script(
                    Ui.When(() => Ui.Shown<FormWelcome>() != null, () => Ui.Click(Ui.Shown<FormWelcome>(), "buttonNext")),
                    // Whichever step comes next is left with its cancel; only the licence step passes the test.
                    Ui.When(() => Ui.Shown<FormLicense>() != null || Ui.Shown<FormDbConnect>() != null, () =>
                    {
                        // The test records whether the licence step came next and then cancels
                        // whichever form is shown, and the confirmation is answered Yes so the
                        // wizard ends.
                        licenceShown = Ui.Shown<FormLicense>() != null;
                        Ui.Click((Form)Ui.Shown<FormLicense>() ?? Ui.Shown<FormDbConnect>(), "buttonCancel");
                    }),
                    Ui.When(() => Ui.Box() != null, () => Ui.Answer(Ui.Box(), DialogResult.Yes)));
                main.ShowDialog();
                Assert.True(licenceShown);
            });
        }

        [Fact]
        public void Licence_TheConfirmStepRefusesToStartWithoutOne()
        {
            Ui.Run(() =>
            {
                // Reset leaves no licence information, so the confirm step must refuse to start.
                Settings.Default.Reset();
                var confirm = new FormConfirm();
                string message = null;
                Ui.Script(
                    Ui.When(() => Ui.Shown<FormConfirm>() != null, () => Ui.Click(confirm, "buttonNext")),
                    Ui.When(() => Ui.Box() != null, () => { message = Ui.BoxText(Ui.Box()); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                    Ui.When(() => Ui.Box() == null, () => Ui.Click(confirm, "buttonPrev")));
                // After the refusal, buttonPrev closes the step with No.
                Assert.Equal(DialogResult.No, confirm.ShowDialog());
                Assert.Equal(Resources.MsgErrNoLicenseInfo, message);
            });
        }

        [Fact]
        public void ArchiveStep_GoesOnOnlyWithAConnection_AServerIsRequiredAndAFailureIsShown()
        {
            Ui.Run(() =>
            {
                // The first Next is clicked with no server typed, which must give
                // MsgErrNoReportArchiveServer.
                var db = new FormDbConnect();
                var messages = new System.Collections.Generic.List<string>();
                Ui.Script(
                    Ui.When(() => Ui.Shown<FormDbConnect>() != null, () => Ui.Click(db, "buttonNext")),
                    Ui.When(() => Ui.Box() != null, () => { messages.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                    Ui.When(() => Ui.Box() == null, () =>
                    {
                        // Nothing listens on port 1 of this machine.
                        Ui.Field<TextBox>(db, "textBoxServer").Text = "127.0.0.1,1";
                        Ui.Click(db, "buttonNext");
                    }),
                    Ui.When(() => Ui.Box() != null, () => { messages.Add(Ui.BoxText(Ui.Box())); Ui.Answer(Ui.Box(), DialogResult.OK); }),
                    Ui.When(() => Ui.Box() == null, () => Ui.Click(db, "buttonPrev")));
                Assert.Equal(DialogResult.No, db.ShowDialog());
                Assert.Equal(2, messages.Count);
                Assert.Equal(Resources.MsgErrNoReportArchiveServer, messages[0]);
                // The failure message starts with ErrorConectServer, followed by further text.
                Assert.StartsWith(Resources.ErrorConectServer, messages[1]);
                // Neither attempt leaves a database object behind.
                Assert.Null(db.archiveDb);
                // The database name box still holds the default name.
                Assert.Equal(ReportCreater.Properties.Resources.DEFAULT_ARCHIVE_DB_NAME, Ui.Field<TextBox>(db, "textBoxDbName").Text);
            });
        }
    }
}
