/*
 * Drives the settings wizard's SMTP and SNMP pages through the Ui helpers, as a user would. The
 * tests fill fields, answer detail dialogs through Answers handlers and press the host's buttons
 * until Finish closes it with DialogResult.OK. Each test then reads the exported XML under
 * Environment/Config and checks the stored values and option strings, and that passwords are kept
 * encrypted yet decrypt back to the typed text. A second WizardForm, given a new folder plus the
 * first folder as its third argument, must show the same values again.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LibPluginInterface;
using SettingWizard;
using TestHelpers;
using Xunit;

namespace LibEnvironmentControl.Tests
{
    /// <summary>
    /// Each page job as a user runs it in the example host: fill the page, Finish (IsValid, Save,
    /// ExportFile), then a fresh host importing that folder shows the values again.
    /// </summary>
    public class PageJobTests
    {
        /// <summary>
        /// Button captions exactly as the host shows them, passed to Ui.Click.
        /// </summary>
        const string Next = "次へ(&N) >";
        const string Finish = "完了(&F)";

        static string NewFolder()
        {
            // A random name gives each test and each import round its own empty folder.
            string path = Path.Combine(Path.GetTempPath(), "p6env-" + Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void SmtpPage_TwoServersWithAuthentication_ExportsAndImports()
        {
            string root = NewFolder();
            // an installer tree made by hand with one instance, which the instances page needs
            string tree = NewFolder();
            Ui.AddInstance(tree, "srv01", "-d srv01.example.com -t 1", "auto");
            Ui.Run(() => {
                // the host's own pages (Program.CreatePages): 完了 is reached through all of them
                var pages = (List<IWizardPage>)typeof(WizardForm).Assembly.GetType("SettingWizard.Program", true)
                    .GetMethod("CreatePages", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                var page = (SMTPControl)pages[0];
                using (var host = new WizardForm(pages, root, tree))
                {
                    host.Show();
                    Ui.Find<TextBox>(page, "textServer1").Text = "mail1.example.com";
                    Ui.Find<TextBox>(page, "textFrom1").Text = "alert@example.com";
                    Ui.Find<TextBox>(page, "textServer2").Text = "[::1]";
                    Ui.Find<TextBox>(page, "textPort2").Text = "587";
                    Ui.Find<TextBox>(page, "textFrom2").Text = "ops@example.com";
                    // The handler fills the dialog that btnDetailSetting1 opens. Answers.Left is
                    // expected to be 0 once the click returns.
                    using (var answers = new Answers(dialog => {
                        Ui.Find<CheckBox>(dialog, "chkAuth").Checked = true;
                        Ui.Find<TextBox>(dialog, "textUser").Text = "user1";
                        Ui.Find<TextBox>(dialog, "textPassword").Text = "pass \"word\" 1";
                        // POP before SMTP tried and its server and port cleared, then SMTP authentication taken after all
                        Ui.Find<RadioButton>(dialog, "radioPOPAuth").Checked = true;
                        Ui.Find<TextBox>(dialog, "textPopServer").Text = "";
                        Ui.Find<TextBox>(dialog, "textPopPort").Text = "";
                        Ui.Find<RadioButton>(dialog, "radioSMTPAuth").Checked = true;
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                    }))
                    {
                        Ui.Find<Button>(page, "btnDetailSetting1").PerformClick();
                        Assert.Equal(0, answers.Left);
                    }
                    using (var answers = new Answers(dialog => {
                        Ui.Find<CheckBox>(dialog, "chkAuth").Checked = true;
                        Ui.Find<TextBox>(dialog, "textUser").Text = "user2";
                        Ui.Find<TextBox>(dialog, "textPassword").Text = "secret2";
                        Ui.Find<RadioButton>(dialog, "radioPOPAuth").Checked = true;
                        Ui.Find<TextBox>(dialog, "textPopServer").Text = "pop.example.com";
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                    }))
                    {
                        Ui.Find<Button>(page, "btnDetailSetting2").PerformClick();
                    }
                    // Next leaves the SMTP page. textManager on the second page gets ::1 before
                    // the next Next, and only then is Finish pressed.
                    Ui.Click(host, Next);
                    Ui.Find<TextBox>(pages[1].Content, "textManager").Text = "::1";
                    Ui.Click(host, Next);
                    Ui.Click(host, Finish);
                    Assert.Equal(DialogResult.OK, host.DialogResult);
                }
            });
            // Finish exports every page of the host, so SNMP.xml and the instance file from the
            // hand-made tree are written too, although this test edits only SMTP.
            Assert.True(File.Exists(Path.Combine(root, "Environment", "Config", "SNMP.xml")));
            Assert.True(File.Exists(Path.Combine(root, "Environment", "Instance", "srv01", "Instance.ini")));

            var smtp = Ui.ReadConfig(Path.Combine(root, "Environment", "Config", "SMTP.xml")).Config;
            Assert.Equal("mail1.example.com", smtp["SmtpServer1"]);
            // Port 1 was left untouched and is saved as 25.
            Assert.Equal("25", smtp["SmtpPort1"]);
            Assert.Equal("alert@example.com", smtp["SmtpFrom1"]);
            // SMTP authentication is stored as the list PLAIN:MD5:LOGIN, while POP before SMTP on
            // server 2 is stored as PBS with a wait time and the POP3 server.
            Assert.Equal("PLAIN:MD5:LOGIN", smtp["AuthType1"]);
            Assert.Equal("user1", smtp["AuthID1"]);
            // The password is stored encrypted: the value is non-empty, lacks the plain word, and
            // Ui.Helper Decrypt returns the text with its quotes.
            Assert.NotEqual("", smtp["_AuthPW1"]);
            Assert.DoesNotContain("word", smtp["_AuthPW1"]);
            Assert.Equal("pass \"word\" 1", Ui.Helper("Decrypt", smtp["_AuthPW1"], 4096));
            // The bracketed [::1] typed for server 2 is saved without brackets.
            Assert.Equal("::1", smtp["SmtpServer2"]);
            Assert.Equal("587", smtp["SmtpPort2"]);
            Assert.Equal("PBS", smtp["AuthType2"]);
            Assert.Equal("30", smtp["PBSWait2"]);  // Pop3TimeOut of LibEnvironmentControl.dll.config
            Assert.Equal("pop.example.com", smtp["Pop3Server2"]);
            // Option strings refer to other keys through $(Name). Server 1 on port 25 gets a
            // bracketed host with no port part, while server 2 on 587 gets :$(SmtpPort2) appended.
            var options1 = Ui.ParseOptions(smtp["SmtpOptions1"]);
            Assert.Equal("[$(SmtpServer1)]", options1["h"]);
            Assert.Equal("$(_AuthPW1)", options1["pw"]);
            // Server 1 has no pop option, since its POP fields were cleared and SMTP
            // authentication was chosen in the end.
            Assert.False(options1.ContainsKey("pop"));
            var options2 = Ui.ParseOptions(smtp["SmtpOptions2"]);
            Assert.Equal("[$(SmtpServer2)]:$(SmtpPort2)", options2["h"]);
            Assert.Equal("[$(Pop3Server2)]", options2["pop"]);
            Assert.Equal("$(AuthType2)", options2["auth"]);

            Ui.Run(() => {
                // The import round uses a lone SMTP page over a new output folder, reading from
                // root.
                var page = new SMTPControl();
                using (var host = new WizardForm(new List<IWizardPage> { page }, NewFolder(), root))
                {
                    host.Show();
                    Assert.Equal("mail1.example.com", Ui.Find<TextBox>(page, "textServer1").Text);
                    Assert.Equal("::1", Ui.Find<TextBox>(page, "textServer2").Text);
                    Assert.Equal("587", Ui.Find<TextBox>(page, "textPort2").Text);
                    Assert.Equal("ops@example.com", Ui.Find<TextBox>(page, "textFrom2").Text);
                    string password = null, popServer = null;
                    bool popChecked = false;
                    // Two handlers for the two detail dialogs opened in order below. Each reads
                    // the restored fields and cancels, so nothing is changed.
                    using (new Answers(dialog => {
                        password = Ui.Find<TextBox>(dialog, "textPassword").Text;
                        Ui.Find<Button>(dialog, "btnCancel").PerformClick();
                    }, dialog => {
                        popChecked = Ui.Find<RadioButton>(dialog, "radioPOPAuth").Checked;
                        popServer = Ui.Find<TextBox>(dialog, "textPopServer").Text;
                        Ui.Find<Button>(dialog, "btnCancel").PerformClick();
                    }))
                    {
                        Ui.Find<Button>(page, "btnDetailSetting1").PerformClick();
                        Ui.Find<Button>(page, "btnDetailSetting2").PerformClick();
                    }
                    // The decrypted password returns to the dialog with its quotes intact.
                    Assert.Equal("pass \"word\" 1", password);
                    Assert.True(popChecked);
                    Assert.Equal("pop.example.com", popServer);
                }
            });
        }

        [Fact]
        public void SnmpPage_V3_ExportsAndImports()
        {
            string root = NewFolder();
            Ui.Run(() => {
                var page = new SNMPControl();
                using (var host = new WizardForm(new List<IWizardPage> { page }, root, null))
                {
                    host.Show();
                    Ui.Find<TextBox>(page, "textManager").Text = "::1";
                    Ui.Find<TextBox>(page, "textPort").Text = "10162";
                    Ui.Find<RadioButton>(page, "radioVersion3").Checked = true;
                    Ui.Find<TextBox>(page, "textUser").Text = "trap user";
                    Ui.Find<TextBox>(page, "textEngineID").Text = "80001F8880AABBCCDD";
                    // Index 2 of both combo boxes is saved as SHA and AES, as the option string
                    // and the reimport both show.
                    Ui.Find<ComboBox>(page, "comboAuth").SelectedIndex = 2;
                    Ui.Find<TextBox>(page, "textAuthKey").Text = "auth pass 1";
                    Ui.Find<ComboBox>(page, "comboPriv").SelectedIndex = 2;
                    Ui.Find<TextBox>(page, "textPrivKey").Text = "privpass1";
                    Ui.Click(host, Finish);
                    Assert.Equal(DialogResult.OK, host.DialogResult);
                }
            });

            var snmp = Ui.ReadConfig(Path.Combine(root, "Environment", "Config", "SNMP.xml")).Config;
            // The manager typed as ::1 is saved in brackets, the reverse of the SMTP server field,
            // and HOST joins it to the trap port by reference.
            Assert.Equal("[::1]", snmp["SnmpManager"]);
            Assert.Equal("10162", snmp["SnmpTrapPort"]);
            Assert.Equal("3", snmp["SnmpProtocolVersion"]);
            var options = Ui.ParseOptions(snmp["SnmpOptions"]);
            Assert.Equal("$(SnmpManager):$(SnmpTrapPort)", options["HOST"]);
            // With both authentication and privacy chosen the level is authPriv, and the v3
            // options carry no c option.
            Assert.Equal("authPriv", options["l"]);
            Assert.Equal("trap user", options["u"]);
            Assert.Equal("80001F8880AABBCCDD", options["e"]);
            Assert.Equal("SHA", options["a"]);
            Assert.Equal("AES", options["x"]);
            // The authentication key in option A is encrypted and decrypts back to the typed text.
            Assert.NotEqual("auth pass 1", options["A"]);
            Assert.Equal("auth pass 1", Ui.Helper("Decrypt", options["A"], 4096));
            Assert.False(options.ContainsKey("c"));

            Ui.Run(() => {
                var page = new SNMPControl();
                using (var host = new WizardForm(new List<IWizardPage> { page }, NewFolder(), root))
                {
                    host.Show();
                    Assert.Equal("[::1]", Ui.Find<TextBox>(page, "textManager").Text);
                    Assert.Equal("10162", Ui.Find<TextBox>(page, "textPort").Text);
                    Assert.True(Ui.Find<RadioButton>(page, "radioVersion3").Checked);
                    Assert.Equal("trap user", Ui.Find<TextBox>(page, "textUser").Text);
                    Assert.Equal("80001F8880AABBCCDD", Ui.Find<TextBox>(page, "textEngineID").Text);
                    Assert.Equal("SHA", Ui.Find<ComboBox>(page, "comboAuth").Text);
                    // Both keys come back decrypted into their text boxes after the import.
                    Assert.Equal("auth pass 1", Ui.Find<TextBox>(page, "textAuthKey").Text);
                    Assert.Equal("AES", Ui.Find<ComboBox>(page, "comboPriv").Text);
                    Assert.Equal("privpass1", Ui.Find<TextBox>(page, "textPrivKey").Text);
                }
            });
        }
    }
}
