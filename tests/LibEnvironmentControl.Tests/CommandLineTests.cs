using System.Collections.Generic;
using TestHelpers;
using Xunit;

namespace LibEnvironmentControl.Tests
{
    /// <summary>
    /// The options strings in SMTP.xml and SNMP.xml are made by BomHelperWrap.MakeCommandLine and
    /// read back by CommandLine2Array; every value the pages put in must come back unchanged.
    /// </summary>
    public class CommandLineTests
    {
        [Fact]
        public void MakeCommandLine_RoundTripsAwkwardValues()
        {
            var values = new Dictionary<string, string> {
                { "h", "[$(SmtpServer1)]:$(SmtpPort1)" },
                { "u", "user name" },
                { "pw", "a\"b\"\" 'c'" },
                { "M", "C:\\Program Files\\snmp\\mibs\\" },
                { "HOST", "[::1]:162" },
                { "e", "" },
                { "l", "authPriv" },
                { "X", "x y\tz" },
            };
            string line = (string)Ui.Helper("MakeCommandLine", values, 4096);
            Assert.Equal(values, Ui.ParseOptions(line));
        }

        [Fact]
        public void CommandLine2Array_TakesNoOrEmptyCommandLine()
        {
            var dict = new Dictionary<string, string> { { "stale", "x" } };
            Assert.True((bool)Ui.Helper("CommandLine2Array", null, dict, 256, 4096));
            Assert.Empty(dict);
            Assert.True((bool)Ui.Helper("CommandLine2Array", "", dict, 256, 4096));
            Assert.Empty(dict);
        }
    }
}
