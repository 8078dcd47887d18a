/*
 * Runs the instances page's jobs as a user would: importing a tree made by HandMadeTree, deleting,
 * validating the remote archive setting, exporting and importing the result again, and adding or
 * editing an instance through the InstanceWizard that Add and Edit open. Each test builds its page
 * inside Ui.Run and Ui.Host, answers windows through Answers, and copies what it saw into outer
 * variables, asserting much of it after Ui.Run returns. Rows maps each list item's Tag to its
 * cells, so instances are compared by ID whatever the list order. Behind, or the bare page actions
 * in the edit test, step past the licence page to reach the service, account and import pages.
 * Exported files are read back with Ui.Ini, IniValue, Ui.Params and the helper's Decrypt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using LibPluginInterface;
using TestHelpers;
using Xunit;
using static LibInstanceControl.InstancesControl;

namespace LibInstanceControl.Tests
{
    /// <summary>
    /// The jobs of the instances page as a user runs them: the licence page that Add opens, import
    /// of an installer tree, delete, the archive setting, export, and (behind the licence page, whose
    /// decoder refuses every key) the sub-wizard's pages making and editing an instance.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// An installer tree made by hand: a remote instance with an account, the local one with a
        /// template, a Linux one with a port and a template, a folder without Instance.ini, the
        /// instances settings and a remote archive.
        /// </summary>
        internal static string HandMadeTree()
        {
            // Each call makes a new folder, so each test gets its own tree.
            string root = Ui.NewFolder();
            // The password is stored encrypted; Decrypt with the same 4096 gives it back in the
            // export test.
            string password = (string)Ui.Helper("Encrypt", "p@ss w0rd", 4096);
            // srv01 is type 1 with a domain account and demand start. LOCAL is type 0 with auto
            // start and basic.cab. lin01 is type 2 with port 2222 on its host, delayed-auto start
            // and linux.cab.
            Ui.AddInstance(root, "srv01", "-d srv01.example.com -t 1 -du CORP\\admin -dw " + password, "demand");
            Ui.AddInstance(root, "LOCAL", "-t 0", "auto", "basic.cab");
            Ui.AddInstance(root, "lin01", "-d lin01.example.com:2222 -t 2", "delayed-auto", "linux.cab");
            // A folder without Instance.ini, which import skips: only three rows come back.
            Directory.CreateDirectory(Path.Combine(root, "Environment", "Instance", "noini"));
            // The import test reads these back as the two checkbox states.
            File.WriteAllText(Path.Combine(root, "Environment", "Instance", "Instances.ini"),
                "[Instances]\r\nMonitorAutoMake=0\r\nNoServiceStart=1\r\n");
            // Read back as ARCHIVESELECT.Remote, the server text and ArchiveInterval.InterVal120.
            File.WriteAllText(Path.Combine(root, "Environment", "Instance", "ARC.ini"),
                "[ARC_XML]\r\nServerName=ARCSRV\\BOM\r\nInterval=120\r\n");
            return root;
        }

        internal static Dictionary<string, string[]> Rows(Control page)
        {
            // ToDictionary throws on a repeated Tag, so two rows for one ID fail any test that
            // calls Rows.
            return Ui.List(page).Items.Cast<ListViewItem>().ToDictionary(i => (string)i.Tag, Ui.Row);
        }

        /// <summary>
        /// Leaves the licence page with the licence the refusing decoder gives for a typed text
        /// and opens page 2 directly.
        /// </summary>
        internal static void Behind(InstanceWizard wizard, BomLicense license)
        {
            ((LicenseControl)wizard.WizardPages[1]).License = license;
            // Index 1 is the licence page and index 2 the service page; the edit test makes the
            // same two calls without setting a License.
            wizard.PreviousPageAction(1);
            wizard.NextPageAction(2);
        }

        internal static void SelectType(Form wizard, string typeName)
        {
            ComboBox types = Ui.Find<ComboBox>(wizard, "cmbInstanceType");
            // Matched on the text Ui.Pub gives for the name; Single throws when no item, or more
            // than one, shows that text.
            types.SelectedItem = types.Items.Cast<object>().Single(i => i.ToString() == Ui.Pub(typeName));
        }

        static string IniValue(string path, string key)
        {
            // Multiline lets ^ and $ match at every line, so the first key=value line in the file
            // is taken; with no match the group's Value is empty.
            return Regex.Match(Ui.Ini(path), "^" + key + "=(.*)$", RegexOptions.Multiline).Groups[1].Value;
        }

        [Fact]
        public void Add_OpensTheLicencePage_WhichRefusesATypedKey()
        {
            string keyInfo = null, pageAfterNext = null, box5 = null;
            List<string> texts = null;
            int rows = -1;
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    using (var answers = new Answers(form => {
                        // The 25 characters spread over the five boxes in groups of five, so box 5
                        // holds the last group, KLMNP.
                        Ui.Find<TextBox>(form, "textLicense1").Text = "ABCDE12345FGHIJ67890KLMNP";
                        box5 = Ui.Find<TextBox>(form, "textLicense5").Text;
                        // Check reports the key as disabled. Next then shows the licence error,
                        // which takes the queued OK, and the licence title stays.
                        Ui.Click(form, "btnCheck");
                        keyInfo = Ui.Find<TextBox>(form, "textKeyInfo").Text;
                        Ui.Click(form, "btnNext");
                        pageAfterNext = Ui.Find<Label>(form, "labelTitle").Text;
                        Ui.Click(form, "btnCancel");
                    }, Answers.Press("OK")))
                    {
                        Ui.Click(page, "btnAdd");
                        texts = answers.Texts;
                    }
                    rows = Ui.List(page).Items.Count;
                }
            });
            // The wizard's own title comes first, then the one message box.
            Assert.Equal(new[] { Ui.Res("InstanceWizardTitle"), Ui.Res("InstanceLicenseError") }, texts);
            Assert.Equal("KLMNP", box5);
            Assert.Equal(Ui.Res("LicenseDisabledKey"), keyInfo);
            Assert.Equal(Ui.Res("LicenseTitle"), pageAfterNext);
            // Cancel after a refused key leaves the list empty.
            Assert.Equal(0, rows);
        }

        [Fact]
        public void Import_HandMadeTree_ListsItsInstancesAndSettings()
        {
            string root = HandMadeTree();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    page.ResetSetting();
                    Assert.True(page.ImportFile(root));
                    Dictionary<string, string[]> rows = Rows(page);
                    // Three IDs are listed, because the noini folder adds no row.
                    Assert.Equal(new[] { "LOCAL", "lin01", "srv01" }, rows.Keys.OrderBy(k => k, StringComparer.Ordinal));
                    string local = Ui.Pub("InstanceLocalComputer");
                    // LOCAL shows the local-computer text in its first two cells, and lin01's port
                    // moves from the host into the last cell. srv01 shows its account without the
                    // CORP domain.
                    Assert.Equal(new[] { local, local, "", "", "" }, rows["LOCAL"]);
                    Assert.Equal(new[] { "lin01", "lin01.example.com", "", "", "2222" }, rows["lin01"]);
                    Assert.Equal(new[] { "srv01", "srv01.example.com", "admin", "", "" }, rows["srv01"]);
                    Assert.Equal(ARCHIVESELECT.Remote, page.ArchiveSelect);
                    Assert.Equal("ARCSRV\\BOM", Ui.Find<TextBox>(page, "textRemote").Text);
                    Assert.Equal(ArchiveInterval.InterVal120, page.ArchiveIntervalTime);
                    // MonitorAutoMake=0 leaves its box clear, while NoServiceStart=1 shows as
                    // checkServiceStart checked.
                    Assert.False(Ui.Find<CheckBox>(page, "checkMonAutoMake").Checked);
                    Assert.True(Ui.Find<CheckBox>(page, "checkServiceStart").Checked);
                }
            });
        }

        [Fact]
        public void Delete_AsksForEachRow_AndRemovesOnlyOnYes()
        {
            string root = HandMadeTree();
            string exported = Ui.NewFolder();
            List<string> texts = new List<string>();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    page.ImportFile(root);
                    ListView list = Ui.List(page);
                    // Only srv01 is selected, so both clicks ask about it alone.
                    list.Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "srv01").Selected = true;
                    using (var answers = new Answers(Answers.Press("No")))
                    {
                        Ui.Click(page, "btnDel");
                        texts.AddRange(answers.Texts);
                    }
                    // No kept all three rows; the next click answers Yes.
                    Assert.Equal(3, list.Items.Count);
                    using (var answers = new Answers(Answers.Press("Yes")))
                    {
                        Ui.Click(page, "btnDel");
                        texts.AddRange(answers.Texts);
                    }
                    Assert.Equal(new[] { "LOCAL", "lin01" }, Rows(page).Keys.OrderBy(k => k, StringComparer.Ordinal));
                    // Exporting after the delete writes no srv01 folder but still writes lin01's
                    // Instance.ini.
                    page.ExportFile(exported);
                }
            });
            string question = string.Format(Ui.Res("SelectInstanceDeleteAreYouSure"), "srv01");
            // Each click asked once, with the ID put into the resource question.
            Assert.Equal(new[] { question, question }, texts);
            Assert.False(Directory.Exists(Path.Combine(exported, "Environment", "Instance", "srv01")));
            Assert.True(File.Exists(Path.Combine(exported, "Environment", "Instance", "lin01", "Instance.ini")));
        }

        [Fact]
        public void ArchiveRemote_IsValidated_AndAnInstanceIsRequired()
        {
            var texts = new List<string>();
            var valid = new List<bool>();
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    // Remote enables the server box that IsValid then checks.
                    Ui.Find<RadioButton>(page, "radioRemote").Checked = true;
                    TextBox remote = Ui.Find<TextBox>(page, "textRemote");
                    Assert.True(remote.Enabled);
                    // Tries an empty name, one with a space and !, one ending in a backslash, and
                    // a well-formed server\instance name. The last passes the format check but
                    // still fails because no instance is listed, and each failing call shows one
                    // box.
                    foreach (string name in new[] { "", "bad name!", "ARCSRV\\", "ARCSRV\\BOM" })
                    {
                        remote.Text = name;
                        using (var answers = new Answers(Answers.Press("OK")))
                        {
                            valid.Add(page.IsValid);
                            texts.AddRange(answers.Texts);
                        }
                    }
                    // With instances imported, the same name now passes.
                    page.ImportInstances(HandMadeTree());
                    valid.Add(page.IsValid);
                }
            });
            Assert.Equal(new[] { false, false, false, false, true }, valid);
            Assert.Equal(new[] { Ui.Res("RemoteComputerEmptyError"), Ui.Pub("ComputerFormatError"),
                Ui.Pub("ComputerFormatError"), Ui.Res("InstanceNoRegistration") }, texts);
        }

        [Fact]
        public void Export_WritesTheInstallerTree_ThatImportsAgain()
        {
            string root = HandMadeTree();
            string exported = Ui.NewFolder();
            Dictionary<string, string[]> before = null, after = null;
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    // before and after must be equal maps, so export followed by import keeps
                    // every ID and cell.
                    page.ImportFile(root);
                    before = Rows(page);
                    Assert.True(page.ExportFile(exported));
                }
                var again = new InstancesControl();
                using (Ui.Host(again))
                {
                    Assert.True(again.ImportFile(exported));
                    after = Rows(again);
                    Assert.Equal("ARCSRV\\BOM", Ui.Find<TextBox>(again, "textRemote").Text);
                }
            });
            Assert.Equal(before, after);

            string instance = Path.Combine(exported, "Environment", "Instance");
            // HandMadeTree wrote these files with CR LF line ends; the exported keys and values
            // come back the same, compared as Ui.Ini returns them.
            Assert.Equal("[Instances]\nMonitorAutoMake=0\nNoServiceStart=1\n", Ui.Ini(Path.Combine(instance, "Instances.ini")));
            Assert.Equal("[ARC_XML]\nServerName=ARCSRV\\BOM\nInterval=120\n", Ui.Ini(Path.Combine(instance, "ARC.ini")));
            // Export also writes Config/ARCHIVE.xml, with the server in ARC_00 and ARC_COUNT at
            // 10.
            var archive = new ConfigDictionary();
            using (var reader = XmlReader.Create(Path.Combine(exported, "Environment", "Config", "ARCHIVE.xml")))
            {
                archive.ReadXml(reader);
            }
            Assert.Equal("ARCSRV\\BOM", archive.Config["ARC_00"]);
            Assert.Equal("10", archive.Config["ARC_COUNT"]);

            string srv = Path.Combine(instance, "srv01", "Instance.ini");
            Dictionary<string, string> param = Ui.Params(IniValue(srv, "Parameter"));
            // srv01's parameters come back as exactly d, du, dw and t, and dw still decrypts to
            // the original password.
            Assert.Equal(new[] { "d", "du", "dw", "t" }, param.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("srv01.example.com", param["d"]);
            Assert.Equal("1", param["t"]);
            Assert.Equal("CORP\\admin", param["du"]);
            Assert.Equal("p@ss w0rd", Ui.Helper("Decrypt", param["dw"], 4096));
            Assert.Equal("demand", IniValue(srv, "startup"));

            string local = Path.Combine(instance, "LOCAL", "Instance.ini");
            Assert.Equal(new Dictionary<string, string> { { "t", "0" } }, Ui.Params(IniValue(local, "Parameter")));
            Assert.Equal("auto", IniValue(local, "startup"));
            // Templates are copied with their content into each instance folder.
            Assert.Equal("template basic.cab", File.ReadAllText(Path.Combine(instance, "LOCAL", "basic.cab")));
            Assert.Equal("delayed-auto", IniValue(Path.Combine(instance, "lin01", "Instance.ini"), "startup"));
            Assert.True(File.Exists(Path.Combine(instance, "lin01", "linux.cab")));
            // A licence file is written for srv01 although the tree had none, with an empty key
            // and a count of 0.
            Assert.Equal("[licence]\nkey=\nnum=0\n", Ui.Ini(Path.Combine(exported, "License", "srv01")));
        }

        [Fact]
        public void Add_BehindTheLicence_ThePagesMakeAnInstanceThatExportWrites()
        {
            string templates = Ui.NewFolder();
            string cab = Path.Combine(templates, "remote.cab");
            File.WriteAllText(cab, "remote template");
            string exported = Ui.NewFolder();
            bool localSystemOffered = true;
            Dictionary<string, string[]> rows = null;
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    using (var answers = new Answers(form => {
                        var wizard = (InstanceWizard)form;
                        // A licence made from typed text is set directly, so the refusing decoder
                        // is never asked.
                        Behind(wizard, new BomLicense("TYPED-TEXT"));
                        SelectType(wizard, "InstanceRemoteComputer");
                        Ui.Find<TextBox>(wizard, "textComputer").Text = "srv02.example.com";
                        Ui.Find<TextBox>(wizard, "textInstanceId").Text = "srv02";
                        // Index 1 is written to Instance.ini as startup=demand.
                        Ui.Find<ComboBox>(wizard, "cmbStartType").SelectedIndex = 1;
                        Ui.Click(wizard, "btnNext");
                        // Read on the account page: a remote instance does not offer Local System,
                        // so an account and password are typed.
                        localSystemOffered = Ui.Find<RadioButton>(wizard, "radioLocalSystem").Enabled;
                        Ui.Find<TextBox>(wizard, "textAccount").Text = "CORP\\mon";
                        Ui.Find<TextBox>(wizard, "textPassword").Text = "secret";
                        Ui.Click(wizard, "btnNext");
                        ((ImportControl)wizard.WizardPages[4]).ImportFiles = new[] { cab };
                        Ui.Click(wizard, "btnNext");
                        Ui.Click(wizard, "btnFinish");
                    }))
                    {
                        Ui.Click(page, "btnAdd");
                        // Only the wizard was shown; no page showed a message box.
                        Assert.Equal(new[] { Ui.Res("InstanceWizardTitle") }, answers.Texts);
                    }
                    rows = Rows(page);
                    Assert.True(page.ExportFile(exported));
                }
            });
            Assert.False(localSystemOffered);
            // The row shows the account as mon, without its domain, while Instance.ini keeps
            // CORP\mon and type 1.
            Assert.Equal(new[] { "srv02", "srv02.example.com", "mon", "", "" }, rows["srv02"]);
            string ini = Path.Combine(exported, "Environment", "Instance", "srv02", "Instance.ini");
            Dictionary<string, string> param = Ui.Params(IniValue(ini, "Parameter"));
            Assert.Equal("srv02.example.com", param["d"]);
            Assert.Equal("1", param["t"]);
            Assert.Equal("CORP\\mon", param["du"]);
            Assert.Equal("secret", Ui.Helper("Decrypt", param["dw"], 4096));
            Assert.Equal("demand", IniValue(ini, "startup"));
            Assert.Equal("remote template", File.ReadAllText(Path.Combine(exported, "Environment", "Instance", "srv02", "remote.cab")));
            Assert.True(File.Exists(Path.Combine(exported, "License", "srv02")));
        }

        [Fact]
        public void Edit_FillsThePages_StopsAtTheLicence_AndBehindItChangesTheInstance()
        {
            string root = HandMadeTree();
            string exported = Ui.NewFolder();
            var seen = new List<string>();
            List<string> texts = null;
            Dictionary<string, string[]> rows = null;
            Ui.Run(() => {
                var page = new InstancesControl();
                using (Ui.Host(page))
                {
                    page.ImportFile(root);
                    Ui.List(page).Items.Cast<ListViewItem>().Single(i => (string)i.Tag == "lin01").Selected = true;
                    using (var answers = new Answers(form => {
                        var wizard = (InstanceWizard)form;
                        // Pages 2 and 4 are already filled from lin01: the host keeps :2222,
                        // delayed-auto reads as AUTOMATIC_DELAYED_START and linux.cab is listed.
                        var service = (InstanceServiceControl)wizard.WizardPages[2];
                        seen.Add(service.InstanceType + " " + service.ComputerName + " " + service.InstanceID + " " + service.ServiceStartType);
                        seen.Add(string.Join(",", ((ImportControl)wizard.WizardPages[4]).ImportFiles.Select(Path.GetFileName)));
                        // This Next shows the licence error and the licence title stays, so
                        // editing is also stopped at the licence.
                        Ui.Click(wizard, "btnNext");
                        seen.Add(Ui.Find<Label>(wizard, "labelTitle").Text);
                        // No License is set here; the page actions alone reach the service page.
                        wizard.PreviousPageAction(1);
                        wizard.NextPageAction(2);
                        // The new ID replaces lin01's row, and start type index 1 becomes demand.
                        Ui.Find<TextBox>(wizard, "textInstanceId").Text = "lin02";
                        Ui.Find<ComboBox>(wizard, "cmbStartType").SelectedIndex = 1;
                        Ui.Click(wizard, "btnNext");
                        Ui.Find<TextBox>(wizard, "textAccount").Text = "root";
                        Ui.Find<TextBox>(wizard, "textPassword").Text = "pw";
                        Ui.Click(wizard, "btnNext");
                        // The import page is passed unchanged, so linux.cab stays with the renamed
                        // instance.
                        Ui.Click(wizard, "btnNext");
                        Ui.Click(wizard, "btnFinish");
                    }, Answers.Press("OK")))
                    {
                        Ui.Click(page, "btnEdit");
                        texts = answers.Texts;
                    }
                    rows = Rows(page);
                    page.ExportFile(exported);
                }
            });
            Assert.Equal(new[] { "LINUX lin01.example.com:2222 lin01 AUTOMATIC_DELAYED_START", "linux.cab", Ui.Res("LicenseTitle") }, seen);
            Assert.Equal(new[] { Ui.Res("InstanceWizardTitle"), Ui.Res("InstanceLicenseError") }, texts);
            Assert.Equal(new[] { "LOCAL", "lin02", "srv01" }, rows.Keys.OrderBy(k => k, StringComparer.Ordinal));
            // lin02 keeps lin01's host and port 2222 and shows the new account, root.
            Assert.Equal(new[] { "lin02", "lin01.example.com", "root", "", "2222" }, rows["lin02"]);
            string ini = Path.Combine(exported, "Environment", "Instance", "lin02", "Instance.ini");
            Assert.Equal("demand", IniValue(ini, "startup"));
            Assert.Equal("root", Ui.Params(IniValue(ini, "Parameter"))["du"]);
            Assert.True(File.Exists(Path.Combine(exported, "Environment", "Instance", "lin02", "linux.cab")));
        }
    }
}
