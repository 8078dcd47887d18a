/*
 * Shared helpers of the setting-wizard pages: the standard port numbers, the $(Var) placeholders
 * written into command lines, host[:port] splitting, and the text-box checks that the pages' IsValid
 * and the SMTP detail dialog run. The checks themselves are in Validate; these wrappers take the
 * text box the page holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BomEasySettingWizard.Common
{
    internal static class CommonUtil
    {
        public const int SMTP_PORT = 25;
        public const int POP3_PORT = 110;
        public const int SMTP_STARTTLS_PORT = 587;
        public const int SMTP_OVER_SSL_PORT = 465;
        public const int SNMP_MANAGER_PORT = 162;
        public const int WELL_KNOWN_START = 0;
        public const int WELL_KNOWN_END = 1023;

        /// <summary>"SmtpServer{0}", 1 -> "SmtpServer1"</summary>
        public static string VariableFormat(string format, int idx)
        {
            return string.Format(format, idx);
        }

        /// <summary>name -> $(name); quoted adds double quotes around it</summary>
        public static string VarQuote(string name, bool quoted)
        {
            string var = "$(" + name + ")";
            return quoted ? "\"" + var + "\"" : var;
        }

        public static string VarQuoteFormat(string format, int idx, bool quoted)
        {
            return VarQuote(VariableFormat(format, idx), quoted);
        }

        /// <summary>
        /// Splits "host", "host:port", "[v6]" and "[v6]:port". The host keeps its brackets. An
        /// unbracketed IPv6 address (more than one ':') has no port.
        /// </summary>
        public static void HostPortParse(string hostport, out string host, out string port, out bool isPortAdd)
        {
            host = hostport ?? "";
            port = "";
            isPortAdd = false;
            if (host.StartsWith("["))
            {
                int close = host.IndexOf(']');
                if (close > 0 && close + 1 < host.Length && host[close + 1] == ':')
                {
                    port = host.Substring(close + 2);
                    host = host.Substring(0, close + 1);
                    isPortAdd = true;
                }
                return;
            }
            int colon = host.IndexOf(':');
            if (0 <= colon && colon == host.LastIndexOf(':'))
            {
                port = host.Substring(colon + 1);
                host = host.Substring(0, colon);
                isPortAdd = true;
            }
        }

        public static void HostPortParse(string hostport, out string host, out string port)
        {
            bool isPortAdd;
            HostPortParse(hostport, out host, out port, out isPortAdd);
        }

        /// <summary>The value of key, or "" when the key is missing</summary>
        public static string DictionaryValueString(Dictionary<string, string> dict, string key)
        {
            string value;
            if (dict.TryGetValue(key, out value) && value != null)
            {
                return value;
            }
            return "";
        }

        public static bool IsTextBoxNotEmpty(TextBox textBox)
        {
            return 0 < textBox.TextLength;
        }

        public static void SelectAllFocus(TextBox textBox)
        {
            textBox.Focus();
            textBox.SelectAll();
        }

        /// <summary>A host name, IPv4 or IPv6 address (with or without brackets) and no port</summary>
        public static bool IsValidateServerNoBracket(TextBox textBox)
        {
            return Validate.CheckHostName(textBox.Text) != UriHostNameType.Unknown;
        }

        /// <summary>An integer port from 1 to 65535</summary>
        public static bool IsPortRangeForBom(TextBox textBox)
        {
            int port;
            if (!int.TryParse(textBox.Text, out port))
            {
                return false;
            }
            return 1 <= port && Validate.IsPortRange(port);
        }

        public static bool IsEmail(TextBox textBox)
        {
            return Validate.IsEmail(textBox.Text);
        }

        public static bool IsValidateSQLServer(TextBox textBox)
        {
            return Validate.IsValidateSQLServer(textBox.Text);
        }

        public static bool IsWellKnownPort(TextBox textBox, int defaultPort, string message, string caption)
        {
            return IsWellKnownPort(textBox, new int[] { defaultPort }, message, caption);
        }

        /// <summary>
        /// A well-known port other than defaultPorts asks the user with a Yes/No question; true when
        /// the port is fine or the user answers Yes.
        /// </summary>
        public static bool IsWellKnownPort(TextBox textBox, int[] defaultPorts, string message, string caption)
        {
            int port;
            if (!int.TryParse(textBox.Text, out port) || Validate.IsWellKnownPort(port, defaultPorts))
            {
                return true;
            }
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
