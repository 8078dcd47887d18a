/*
 * Drives the instance wizard's pages and the instances page through their checks. Wizard builds an
 * InstanceWizard tied to a hosted InstancesControl, with pages keyed 1 to 5. Check reads a page's
 * IsValid while answering its message box. Each test does its UI work inside Ui.Run and gathers
 * outcomes into lists there; most compare those lists with the expected values after Ui.Run
 * returns, so one assertion shows every case. Hosts and wizards are disposed by using blocks,
 * innermost first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TestHelpers;
using Xunit;
using static LibInstanceControl.InstancesControl;

namespace LibInstanceControl.Tests
{
    /// <summary>
    /// The rules the sub-wizard's pages and the instances page keep: instance ID, computer and
    /// port, account, template match, at most 32 instances, a licence already used.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The sub-wizard's pages joined to the page as InstancesControl joins them, page 2 open
        /// behind the licence page.
        /// </summary>
        static InstanceWizard Wizard(InstancesControl page)
        {
            // The wizard is attached to the page first and then given its pages; the keys 1 to 5
            // are the ones the tests read back through WizardPages and pass to NextPageAction.
            var wizard = new InstanceWizard();
            wizard.AttachInstancesControl(page);
            wizard.WizardPages.Add(1, new LicenseControl());
            wizard.WizardPages.Add(2, new InstanceServiceControl());
            wizard.WizardPages.Add(3, new AccountControl());
            wizard.WizardPages.Add(4, new ImportControl());
            wizard.WizardPages.Add(5, new CompleteControl());
            // Only pages that implement IAttachInstanceWizard receive the back reference to the
            // wizard; OfType skips the others.
            foreach (IAttachInstanceWizard attach in wizard.WizardPages.Values.OfType<IAttachInstanceWizard>())
            {
                attach.AttachInstanceWizard(wizard);
            }
            wizard.Show();
            // Behind gets the shown wizard and a licence built from a typed text, which per the
            // summary leaves page 2, the service page, open behind the licence page.
            JobTests.Behind(wizard, new BomLicense("TYPED-TEXT"));
            return wizard;
        }

        /// <summary>IsValid of the page with the message it shows ("" when it passes).</summary>
        static string Check(LibPluginInterface.IWizardPage page)
        {
            // Any message box raised while IsValid runs is closed by pressing OK, and its text is
            // kept in answers.Texts.
            using (var answers = new Answers(Answers.Press("OK")))
            {
                bool valid = page.IsValid;
                // A page must fail exactly when it shows a message: a pass with a message or a
                // failure without one breaks this assertion, and a failure with two messages makes
                // Single throw.
                Assert.Equal(valid, answers.Texts.Count == 0);
                return valid ? "" : answers.Texts.Single();
            }
        }

        [Fact]
        public void ServicePage_ComputerPortAndInstanceIdRules()
        {
            var results = new List<string>();
            var expected = new List<string>();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                using (InstanceWizard wizard = Wizard(page))
                {
                    // Importing the hand-made tree fills the list with existing instances, which
                    // the srv01 case and the local-ID case below need for their used-ID errors.
                    page.ImportInstances(JobTests.HandMadeTree());
                    var service = (InstanceServiceControl)wizard.WizardPages[2];
                    TextBox computer = Ui.Find<TextBox>(wizard, "textComputer");
                    TextBox id = Ui.Find<TextBox>(wizard, "textInstanceId");
                    // Reading the table: a port is refused on a remote computer (srv09:135) but
                    // accepted on Linux (lin09:22) and VMware, and a bare IPv6 address fails while
                    // its bracketed form passes. Port 70000 is out of range. An ID with a space,
                    // the reserved word local or an imported ID fails, while vm_09-a passes.
                    var cases = new[] {
                        // type, computer, instance ID, message
                        new[] { "InstanceRemoteComputer", "", "srv09", Ui.Res("ComputerEmptyError") },
                        new[] { "InstanceRemoteComputer", "srv09:135", "srv09", Ui.Pub("ComputerFormatError") },
                        new[] { "InstanceRemoteComputer", "fe80::1", "srv09", Ui.Pub("ComputerFormatError") },
                        new[] { "InstanceRemoteComputer", "[fe80::1]", "srv09", "" },
                        new[] { "InstanceLinuxComputer", "lin09:70000", "lin09", Ui.Pub("ComputerFormatError") },
                        new[] { "InstanceLinuxComputer", "lin09:22", "", Ui.Res("InstanceIdEmptyError") },
                        new[] { "InstanceVmwareComputer", "192.0.2.10:443", "vm 09", Ui.Res("InstanceIdFormatError") },
                        new[] { "InstanceVmwareComputer", "192.0.2.10:443", "local", string.Format(Ui.Res("InstanceIdReservedError"), "local") },
                        new[] { "InstanceVmwareComputer", "192.0.2.10", "srv01", string.Format(Ui.Res("InstanceIdUsedError"), "srv01") },
                        new[] { "InstanceVmwareComputer", "192.0.2.10", "vm_09-a", "" },
                    };
                    foreach (string[] c in cases)
                    {
                        // The type is chosen before the texts are set, so each check sees the
                        // case's own computer and ID under that type's rules.
                        JobTests.SelectType(wizard, c[0]);
                        computer.Text = c[1];
                        id.Text = c[2];
                        results.Add(Check(service));
                        expected.Add(c[3]);
                    }

                    // the local computer's own ID is taken by the imported LOCAL instance
                    JobTests.SelectType(wizard, "InstanceLocalComputer");
                    // For the local type the computer box is disabled, and choosing radioComputer
                    // fills InstanceID with the library's local ID text, which the imported LOCAL
                    // instance already holds.
                    Assert.False(computer.Enabled);
                    Ui.Find<RadioButton>(wizard, "radioComputer").Checked = true;
                    Assert.Equal(Ui.Res("InstanceIdLocal"), service.InstanceID);
                    results.Add(Check(service));
                    expected.Add(string.Format(Ui.Res("InstanceIdUsedError"), Ui.Res("InstanceIdLocal")));

                    // another type than local takes no reserved ID
                    JobTests.SelectType(wizard, "InstanceRemoteComputer");
                    // Leaving the local type sets the ID choice back to Select, as the reserved ID
                    // belongs only to local.
                    Assert.Equal(INSTANCEIDSELECT.Select, service.InstanceIDSelect);
                }
            });
            // Comparing whole lists reports every failing case at once, each at its position in
            // the table.
            Assert.Equal(expected, results);
        }

        [Fact]
        public void ServicePage_OffersTheTypesOfTheLicenceCategory()
        {
            var offered = new List<string>();
            Ui.Run(() => {
                var service = new InstanceServiceControl();
                // With REMOTE saved, InstanceType stays REMOTE when the category's list offers the
                // remote type; otherwise it takes the single type offered, as the expected values
                // below show.
                service.SaveInstanceType = INSTANCE_TYPE.REMOTE;
                foreach (INSTANCECONTENT content in new[] { INSTANCECONTENT.BASIC, INSTANCECONTENT.LINUX, INSTANCECONTENT.VMWARE, INSTANCECONTENT.VL })
                {
                    // Each call rebuilds the type list for one licence category on the same
                    // control.
                    service.InitLicenseType(content);
                    ComboBox types = Ui.Find<ComboBox>(service, "cmbInstanceType");
                    // Records the offered items joined by commas, then the chosen type after " >
                    // "; for example, a Linux licence gives the Linux text followed by " > LINUX".
                    offered.Add(string.Join(",", types.Items.Cast<object>()) + " > " + service.InstanceType);
                }
            });
            string local = Ui.Pub("InstanceLocalComputer"), remote = Ui.Pub("InstanceRemoteComputer"),
                linux = Ui.Pub("InstanceLinuxComputer"), vm = Ui.Pub("InstanceVmwareComputer");
            // BASIC offers local and remote, LINUX and VMWARE one type each, and VL all four; only
            // BASIC and VL keep the saved REMOTE.
            Assert.Equal(new[] {
                local + "," + remote + " > REMOTE",
                linux + " > LINUX",
                vm + " > VM",
                string.Join(",", local, remote, linux, vm) + " > REMOTE" }, offered);
        }

        [Fact]
        public void AccountPage_AccountNeedsNameAndPassword_AndOnlyLocalMayRunAsLocalSystem()
        {
            var results = new List<string>();
            var states = new List<string>();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                using (InstanceWizard wizard = Wizard(page))
                {
                    var account = (AccountControl)wizard.WizardPages[3];
                    RadioButton localSystem = Ui.Find<RadioButton>(account, "radioLocalSystem");
                    RadioButton named = Ui.Find<RadioButton>(account, "radioAccount");
                    JobTests.SelectType(wizard, "InstanceLocalComputer");
                    // NextPageAction(3) opens the account page for the chosen type. The four
                    // checks then record a pass with LocalSystem, the user-name error and the
                    // password error as a named account is filled step by step, and a pass once
                    // both fields are typed.
                    wizard.NextPageAction(3);
                    results.Add(Check(account));
                    named.PerformClick();
                    results.Add(Check(account));
                    Ui.Find<TextBox>(account, "textAccount").Text = "CORP\\mon";
                    results.Add(Check(account));
                    Ui.Find<TextBox>(account, "textPassword").Text = "pw";
                    results.Add(Check(account));
                    // Switching back to LocalSystem empties AccountName even though the text box
                    // was filled.
                    localSystem.PerformClick();
                    Assert.Equal("", account.AccountName);

                    // a remote computer needs an account; back on local the user's choice returns
                    wizard.NextPageAction(2);
                    // The type is changed while page 2 is open and page 3 is reopened, so the
                    // account page re-applies its rules for the new type.
                    JobTests.SelectType(wizard, "InstanceRemoteComputer");
                    wizard.NextPageAction(3);
                    // For a remote computer LocalSystem is disabled and Account is forced; back on
                    // local it is enabled again and the selection returns to LocalSystem, the last
                    // choice made on this page.
                    states.Add(localSystem.Enabled + " " + account.AccountSelect);
                    wizard.NextPageAction(2);
                    JobTests.SelectType(wizard, "InstanceLocalComputer");
                    wizard.NextPageAction(3);
                    states.Add(localSystem.Enabled + " " + account.AccountSelect);
                }
            });
            Assert.Equal(new[] { "", Ui.Pub("UserEmptyError"), Ui.Pub("PasswordEmptyError"), "" }, results);
            Assert.Equal(new[] { "False Account", "True LocalSystem" }, states);
        }

        [Fact]
        public void ImportPage_TemplatesMustMatch()
        {
            // The template file exists with arbitrary content, while missing.cab is never created,
            // so only the second check meets a file that is not there.
            string folder = Ui.NewFolder();
            string cab = Path.Combine(folder, "linux.cab");
            File.WriteAllText(cab, "template");
            string missing = Path.Combine(folder, "missing.cab");
            var results = new List<string>();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                using (InstanceWizard wizard = Wizard(page))
                {
                    var import = (ImportControl)wizard.WizardPages[4];
                    JobTests.SelectType(wizard, "InstanceLinuxComputer");
                    // The Linux type is chosen before the import page opens, so the templates are
                    // checked under that type.
                    wizard.NextPageAction(4);
                    import.ImportFiles = new[] { cab };
                    results.Add(Check(import));
                    import.ImportFiles = new[] { cab, missing };
                    results.Add(Check(import));
                }
            });
            Assert.Equal("", results[0]);
            // The error is formatted with the missing path; StartsWith leaves any text after that
            // part unchecked.
            Assert.StartsWith(string.Format(Ui.Res("ImportMonitorTemplateError"), missing), results[1]);
        }

        [Fact]
        public void Add_AtMost32Instances()
        {
            var texts = new Dictionary<int, List<string>>();
            // Two rounds on fresh folders: 31 instances, one below the limit, and 32, at it.
            foreach (int count in new[] { 31, 32 })
            {
                string root = Ui.NewFolder();
                for (int i = 0; i < count; i++)
                {
                    // Each instance gets its own name and a matching -d argument, so the import
                    // yields one row each.
                    Ui.AddInstance(root, "srv" + i, "-d srv" + i + " -t 1", "auto");
                }
                Ui.Run(() => {
                    var page = new InstancesControl();
                    using (Ui.Host(page))
                    {
                        page.ImportFile(root);
                        Assert.Equal(count, Ui.List(page).Items.Count);
                        // Whatever form the add button opens is closed unanswered and its text is
                        // recorded, so no instance is added in either round.
                        using (var answers = new Answers(form => form.Close()))
                        {
                            // With 31 rows the click opens the wizard, recorded by its title; with
                            // 32 it shows the limit message formatted with 32 instead.
                            Ui.Click(page, "btnAdd");
                            texts[count] = answers.Texts;
                        }
                        // The row count is unchanged after the click, confirming that the closed
                        // wizard added nothing.
                        Assert.Equal(count, Ui.List(page).Items.Count);
                    }
                });
            }
            Assert.Equal(new[] { Ui.Res("InstanceWizardTitle") }, texts[31]);
            Assert.Equal(new[] { string.Format(Ui.Res("AddInstanceMaxError"), 32) }, texts[32]);
        }

        [Fact]
        public void Licence_AlreadyUsedByAnotherInstance_ExceptTheOneEdited()
        {
            var used = new List<bool>();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    // an instance holding a licence text, made behind the licence page
                    using (new Answers(form => {
                        // When btnAdd opens the wizard, this handler sets a licence, types ID one,
                        // picks radioSelect, clicks Next three times and then Finish, so the page
                        // gains one instance holding that licence.
                        var wizard = (InstanceWizard)form;
                        JobTests.Behind(wizard, new BomLicense("LICENCE-TEXT-1", 0, 0, 0, 0, ""));
                        Ui.Find<TextBox>(wizard, "textInstanceId").Text = "one";
                        Ui.Find<RadioButton>(wizard, "radioSelect").Checked = true;
                        Ui.Click(wizard, "btnNext");
                        Ui.Click(wizard, "btnNext");
                        Ui.Click(wizard, "btnNext");
                        Ui.Click(wizard, "btnFinish");
                    }))
                    {
                        Ui.Click(page, "btnAdd");
                    }
                    Assert.Equal(1, Ui.List(page).Items.Count);
                    // A new wizard edits nothing, so the stored licence counts as used and an
                    // unknown one does not.
                    using (InstanceWizard other = Wizard(page))
                    {
                        used.Add(other.IsUsedLicense("LICENCE-TEXT-1"));
                        used.Add(other.IsUsedLicense("LICENCE-TEXT-2"));
                    }
                    // Editing the selected instance opens a wizard in which that instance's own
                    // licence is not counted as used.
                    Ui.List(page).Items[0].Selected = true;
                    using (new Answers(form => {
                        used.Add(((InstanceWizard)form).IsUsedLicense("LICENCE-TEXT-1"));
                        form.Close();
                    }))
                    {
                        Ui.Click(page, "btnEdit");
                    }
                }
            });
            // Results in order: new wizard with the stored licence, new wizard with another
            // licence, edit wizard with the stored licence.
            Assert.Equal(new[] { true, false, false }, used);
        }
    }
}
