/*
 * Checks the rules behind the SMTP and SNMP pages' IsValid and the SMTP detail dialog's OK button.
 * Each test fills named controls through Ui.Find inside Ui.Run and answers each modal box through
 * an Answers object that holds the presses in order. Check pairs the result with the last logged
 * message, so each refusal row names the exact rule that fired. Fill turns one compact engineKeys
 * string into the SNMP engine, authentication and privacy fields.
 */
using System.Linq;
using System.Windows.Forms;
using TestHelpers;
using Xunit;

namespace LibEnvironmentControl.Tests
{
    /// <summary>
    /// The rules the pages' IsValid rest on: a refused page shows (and logs) its message and keeps
    /// the wizard on the page; a well-known port is asked about and the answer decides.
    /// </summary>
    public class ValidationTests
    {
        /// <summary>Runs IsValid, pressing OK on the message box it shows; returns (result, message).</summary>
        static (bool, string) Check(UserControl page, bool expectBox)
        {
            // Cleared so that LastOrDefault reads only this call's message; with nothing logged it
            // gives null.
            Ui.Log.Logs.Clear();
            bool valid;
            // One OK is queued, so Left is 0 when a box took it and 1 when IsValid showed no box.
            using (var answers = new Answers(Answers.Press("OK")))
            {
                valid = ((LibPluginInterface.IWizardPage)page).IsValid;
                Assert.Equal(expectBox ? 0 : 1, answers.Left);
            }
            return (valid, Ui.Log.Logs.LastOrDefault());
        }

        /// <summary>
        /// The rows trace the check order. With server and sender both empty, the page reports
        /// unchanged initial values, while an empty server alone gets its own message. A doubled
        /// dot or a trailing :25 fails the host format, and 0 and 65536 lie just outside 1–65535.
        /// </summary>
        [Theory]
        [InlineData("", "25", "", "初期値から値が変更されていません。設定を入力してください。")]
        [InlineData("", "25", "a@example.com", "サーバーを入力してください。")]
        [InlineData("mail..example.com", "25", "a@example.com", "サーバーの形式が正しくありません。ホスト名またはIPアドレスを入力してください。")]
        [InlineData("mail.example.com:25", "25", "a@example.com", "サーバーの形式が正しくありません。ホスト名またはIPアドレスを入力してください。")]
        [InlineData("mail.example.com", "0", "a@example.com", "ポートには1～65535の数値を入力してください。")]
        [InlineData("mail.example.com", "65536", "a@example.com", "ポートには1～65535の数値を入力してください。")]
        [InlineData("mail.example.com", "25", "not an address", "メールアドレスの形式が正しくありません。")]
        public void SmtpPage_RefusesWithItsMessage(string server, string port, string from, string message)
        {
            Ui.Run(() => {
                var page = new SMTPControl();
                Ui.Find<TextBox>(page, "textServer1").Text = server;
                Ui.Find<TextBox>(page, "textPort1").Text = port;
                Ui.Find<TextBox>(page, "textFrom1").Text = from;
                Assert.Equal((false, message), Check(page, true));
            });
        }

        /// <summary>
        /// IPv4, bracketed and bare IPv6, and a hyphenated name all pass; the sender address
        /// carries a display name, and the port box is left as the page starts.
        /// </summary>
        [Theory]
        [InlineData("192.0.2.10")]
        [InlineData("[2001:db8::1]")]
        [InlineData("2001:db8::1")]
        [InlineData("mail-1.example.com")]
        public void SmtpPage_TakesHostsWithoutPort(string server)
        {
            Ui.Run(() => {
                var page = new SMTPControl();
                Ui.Find<TextBox>(page, "textServer1").Text = server;
                Ui.Find<TextBox>(page, "textFrom1").Text = "Ops <ops@example.com>";
                // Passing false makes Check also demand that no box showed.
                Assert.True(Check(page, false).Item1);
            });
        }

        /// <summary>
        /// 587 and 2525 pass without a question, while 110 raises one box captioned 確認 whose answer
        /// decides the result: 110 with No gives false.
        /// </summary>
        [Theory]
        [InlineData("587", false, true)]
        [InlineData("2525", false, true)]
        [InlineData("110", true, true)]
        [InlineData("110", true, false)]
        public void SmtpPage_AsksAboutOtherWellKnownPorts(string port, bool asked, bool yes)
        {
            Ui.Run(() => {
                var page = new SMTPControl();
                // These rows use the second set of server, port and sender boxes.
                Ui.Find<TextBox>(page, "textServer2").Text = "mail.example.com";
                Ui.Find<TextBox>(page, "textPort2").Text = port;
                Ui.Find<TextBox>(page, "textFrom2").Text = "ops@example.com";
                using (var answers = new Answers(Answers.Press(yes ? "Yes" : "No")))
                {
                    Assert.Equal(!asked || yes, ((LibPluginInterface.IWizardPage)page).IsValid);
                    Assert.Equal(asked ? new[] { "確認" } : new string[0], answers.Captions.ToArray());
                }
            });
        }

        const string EngineLength = "エンジンIDは10～64桁(偶数桁)の16進数で入力してください。";
        const string EngineFormat = "エンジンIDに、すべて0またはすべてFの値は指定できません。";

        /// <summary>
        /// A v3 row needs a user before the engine ID is checked. The ID must be an even count of
        /// 10 to 64 hex digits, so the 8-digit, 11-digit and over-long rows fail on length. All-0
        /// and all-F IDs are refused, the latter even in lowercase, a G fails the hex check, and
        /// each key needs 8 characters.
        /// </summary>
        [Theory]
        [InlineData("", "162", 1, "", "", "マネージャーを入力してください。")]
        [InlineData("trap host", "162", 1, "", "", "サーバーの形式が正しくありません。ホスト名またはIPアドレスを入力してください。")]
        [InlineData("trap.example.com", "70000", 1, "", "", "ポートには1～65535の数値を入力してください。")]
        [InlineData("trap.example.com", "162", 2, "", "", "コミュニティ名を入力してください。")]
        [InlineData("trap.example.com", "162", 3, "", "800000000A", "ユーザーを入力してください。")]
        [InlineData("trap.example.com", "162", 3, "u", "80000000", EngineLength)]
        [InlineData("trap.example.com", "162", 3, "u", "800000000AB", EngineLength)]
        [InlineData("trap.example.com", "162", 3, "u", "8000000000000000000000000000000000000000000000000000000000000000AB", EngineLength)]
        [InlineData("trap.example.com", "162", 3, "u", "0000000000", EngineFormat)]
        [InlineData("trap.example.com", "162", 3, "u", "ffffffffff", EngineFormat)]
        [InlineData("trap.example.com", "162", 3, "u", "800000000G", "エンジンIDには16進数(0～9、A～F)を入力してください。")]
        [InlineData("trap.example.com", "162", 3, "u", "800000000A:1234567", "認証キーは8文字以上で入力してください。")]
        [InlineData("trap.example.com", "162", 3, "u", "800000000A:12345678:1234567", "暗号キーは8文字以上で入力してください。")]
        public void SnmpPage_RefusesWithItsMessage(string manager, string port, int version, string user, string engineKeys, string message)
        {
            Ui.Run(() => {
                var page = new SNMPControl();
                Fill(page, manager, port, version, user, engineKeys);
                Assert.Equal((false, message), Check(page, true));
            });
        }

        /// <summary>engineKeys = engine ID[:auth key (SHA)[:privacy key (AES)]]; version 2 = v2c with no community</summary>
        static void Fill(SNMPControl page, string manager, string port, int version, string user, string engineKeys)
        {
            Ui.Find<TextBox>(page, "textManager").Text = manager;
            Ui.Find<TextBox>(page, "textPort").Text = port;
            Ui.Find<RadioButton>(page, version == 3 ? "radioVersion3" : version == 2 ? "radioVersion2c" : "radioVersion1").Checked = true;
            // Version 2 empties the community, so a v2c row fails on it unless the caller refills
            // it.
            if (version == 2) Ui.Find<TextBox>(page, "textCommunity").Text = "";
            Ui.Find<TextBox>(page, "textUser").Text = user;
            // An empty engineKeys splits into one empty part, which leaves the engine ID empty and
            // sets neither key.
            string[] parts = engineKeys.Split(':');
            Ui.Find<TextBox>(page, "textEngineID").Text = parts[0];
            if (1 < parts.Length)
            {
                // Index 2 is chosen before the key is typed, so each key comes with an algorithm
                // picked.
                Ui.Find<ComboBox>(page, "comboAuth").SelectedIndex = 2;
                Ui.Find<TextBox>(page, "textAuthKey").Text = parts[1];
            }
            if (2 < parts.Length)
            {
                Ui.Find<ComboBox>(page, "comboPriv").SelectedIndex = 2;
                Ui.Find<TextBox>(page, "textPrivKey").Text = parts[2];
            }
        }

        /// <summary>
        /// The bracketed IPv6 manager with port 10162 and a lowercase engine ID passes v3 with no
        /// question, and 162 passes v1. Port 161 is asked about, so the queued No makes IsValid
        /// false.
        /// </summary>
        [Theory]
        [InlineData("[2001:db8::1]", "10162", 3, "u", "800000000a:12345678:12345678", false)]
        [InlineData("2001:db8::1", "162", 1, "", "", false)]
        [InlineData("192.0.2.1", "161", 2, "", "", true)]
        public void SnmpPage_TakesValidSettingsAndAsksAboutOtherWellKnownPorts(string manager, string port, int version, string user, string engineKeys, bool asked)
        {
            Ui.Run(() => {
                var page = new SNMPControl();
                Fill(page, manager, port, version, user, engineKeys);
                // Refills the community that Fill emptied, so this row reaches the port check.
                if (version == 2) Ui.Find<TextBox>(page, "textCommunity").Text = "private";
                using (var answers = new Answers(Answers.Press("No")))
                {
                    Assert.Equal(!asked, ((LibPluginInterface.IWizardPage)page).IsValid);
                    Assert.Equal(asked ? new[] { "確認" } : new string[0], answers.Captions.ToArray());
                }
            });
        }

        [Fact]
        public void DetailDialog_KeepsOpenUntilAuthenticationIsComplete()
        {
            Ui.Run(() => {
                var page = new SMTPControl();
                Ui.Find<TextBox>(page, "textServer1").Text = "mail.example.com";
                Ui.Log.Logs.Clear();
                // Each of the first three OK clicks is refused and takes one queued OK: no user
                // ID, pop:110 failing the host format, and an empty POP port failing the range.
                // The fourth click, with port 995, asks about the well-known port, and the queued
                // No keeps the dialog open.
                using (var answers = new Answers(dialog => {
                        Ui.Find<CheckBox>(dialog, "chkAuth").Checked = true;
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                        Ui.Find<TextBox>(dialog, "textUser").Text = "user";
                        Ui.Find<TextBox>(dialog, "textPassword").Text = "pw";
                        Ui.Find<RadioButton>(dialog, "radioPOPAuth").Checked = true;
                        Ui.Find<TextBox>(dialog, "textPopServer").Text = "pop:110";
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                        Ui.Find<TextBox>(dialog, "textPopServer").Text = "pop.example.com";
                        Ui.Find<TextBox>(dialog, "textPopPort").Text = "";
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                        Ui.Find<TextBox>(dialog, "textPopPort").Text = "995";
                        Ui.Find<Button>(dialog, "btnOK").PerformClick();
                        Assert.True(dialog.Visible);
                        // Cancel closes the dialog so that the click on btnDetailSetting1 returns.
                        Ui.Find<Button>(dialog, "btnCancel").PerformClick();
                    }, Answers.Press("OK"), Answers.Press("OK"), Answers.Press("OK"), Answers.Press("No")))
                {
                    Ui.Find<Button>(page, "btnDetailSetting1").PerformClick();
                    // Zero shows that the handler and all four presses were used.
                    Assert.Equal(0, answers.Left);
                }
                // The question is logged like the refusals, so it is the fourth entry.
                Assert.Equal(new[] {
                    "ユーザーIDを入力してください。",
                    "サーバーの形式が正しくありません。ホスト名またはIPアドレスを入力してください。",
                    "ポートには1～65535の数値を入力してください。",
                    "POP3 ポートに 110 以外のWell-knownポート(0～1023)が指定されています。このまま続行しますか？" },
                    Ui.Log.Logs.ToArray());
            });
        }
    }
}
