/*
 * Validates text entered in the setup wizard: host names, host-and-port pairs, SQL Server names,
 * e-mail addresses, port numbers and instance IDs. Host checks go through CheckHostName. It
 * rejects a name that carries a port, tries an IP parse, and falls back to the label scan in
 * IsDomainAddress. CheckHostNameForBom adds a bracket rule for IPv6, and IsValidateServerPort
 * builds on that. All methods are static and share no state.
 */
using System;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Net;
using System.Linq;

namespace BomEasySettingWizard.Common
{
    class Validate
    {
        /// <summary>
        /// Null or empty input gives Unknown. Otherwise the result is IPv4, IPv6, Dns or Unknown,
        /// and callers treat Unknown as a failed check.
        /// </summary>
        static public UriHostNameType CheckHostName(string name)
        {
            if ( (null== name) || (name.Length <= 0) )
            {
                return (UriHostNameType.Unknown);
            }
            string strHost; string strPort; bool hasPort;
            // Only hasPort is used here. A name for which CommonUtil.HostPortParse reports a port
            // is refused, so a combined host and port has to be checked with IsValidateServerPort.
            CommonUtil.HostPortParse(name, out strHost, out strPort, out hasPort);
            if (hasPort == true)
            {
                return (UriHostNameType.Unknown);
            }
            UriHostNameType resType = UriHostNameType.Unknown;
            System.Net.IPAddress address;
            if (System.Net.IPAddress.TryParse(name, out address))
            {
                // Any other address family leaves resType as Unknown.
                switch (address.AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetwork:
                        resType = UriHostNameType.IPv4;
                        break;
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        resType = UriHostNameType.IPv6;
                        break;
                }
            }
            else if (IsDomainAddress(name))
            {
                resType = UriHostNameType.Dns;
            }
            return (resType);
        }
        /// <summary>自ホスト名としてのチェック結果Uri.CheckHostNameが不定義扱いのアドレスも有効範囲で通すためのもの</summary>
        ///<returns>bool：チェックOK or NG</returns>
        internal static bool IsDomainAddress(string name)
        {
            // nextOffset counts the characters in the current label, and zero means the next
            // character starts a new label. The name must be non-null. An empty string returns
            // true, so CheckHostName screens it out first.
            int index = 0;
            int length = name.Length;
            int nextOffset = 0;

            while (index < length)
            {
                char c = name[index];
                // Each label must start with a letter or digit, which rejects a leading dot,
                // hyphen or underscore.
                if (nextOffset == 0)
                {
                    if (!char.IsLetterOrDigit(c))
                        return (false);
                }
                else
                {
                    if (c == '.')
                    {
                        // Two dots in a row would make an empty label. A single trailing dot is
                        // accepted: for "host." the loop ends right after the reset and returns
                        // true.
                        if (((index + 1) < length) && (name[index + 1] == '.'))
                        {
                            return (false);
                        }
                        nextOffset = 0;
                        ++index;
                        continue;
                    }
                    // char.IsLetterOrDigit also accepts non-ASCII letters. Hyphen and underscore
                    // may appear anywhere after the first character of a label, including at its
                    // end.
                    if ( (!char.IsLetterOrDigit(c))
                        && (c != '-')
                        && (c != '_')
                        )
                    {
                        return (false);
                    }
                }
                // 63 is the max length of a domain name between two '.'
                if (++nextOffset == 64)
                {
                    // A label of 63 letters passes, but a 64th letter brings nextOffset to 64 and
                    // the name fails.
                    return false;
                }
                ++index;
            } // while (index < length)
            return (true);
        }

        /// <summary>BOM環境管理クライアント用のホスト名チェック</summary>
        /// <param name="name"></param>
        static public UriHostNameType CheckHostNameForBom(string name)
        {
            UriHostNameType eRes = CheckHostName(name);
            // An IPv6 result implies a non-empty name, so name[0] is safe. IPv6 is kept only when
            // the name begins with '['. Dns and IPv4 results pass through unchanged.
            if ( (UriHostNameType.IPv6 == eRes) && ('[' != name[0]) )
            {
                eRes = UriHostNameType.Unknown; // []で囲んでいないと拒絶
            }
            return (eRes);
        }

        /// <summary>メールアドレスのvalidationチェック</summary>
        /// <param name="email"></param>
        /// <returns></returns>
        static public bool IsEmail(string email)
        {
            if ((null == email) || (0 > email.Length)) {
                return (false);
            }
            // Any exception from the MailAddress constructor becomes false, and the constructed
            // object is not used.
            try {
                System.Net.Mail.MailAddress oAddress = new System.Net.Mail.MailAddress(email);
            } catch {
                return (false);
            }
            return (true);
        }
        /// <summary>メールアドレスのBOM拡張バリデーションチェック</summary>
        static public bool IsEmailForBom(string email)
        {
            if (false == IsEmail(email)) return (false);
            // On top of MailAddress parsing, only ASCII letters, digits, hyphen, underscore, dot
            // and @ are allowed. A display-name form containing spaces or angle brackets can pass
            // IsEmail but fails here.
            System.Text.RegularExpressions.Regex r =
                new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9\\-_.@]*$");
            return (r.IsMatch(email));
        }

        static public bool IsPortRange(string strPort)
        {
            int port;
            // Null, empty or non-numeric text fails TryParse, so the result is false.
            return ((int.TryParse(strPort, out port) == true) && (IsPortRange(port) == true));
        }

        static public bool IsPortRange(int port)
        {
            // The accepted range is 0 to 65535 inclusive, so port 0 passes.
            if ((port < 0) || (port  > 65535))
            {
                return (false);
            }
            return (true);
        }

        static public bool IsWellKnownPort(int port, int defaultPort){
            return IsWellKnownPort(port, new int[]{defaultPort});
        }

        static public bool IsWellKnownPort(int port, int[] defaultPorts)
        {
            // True means the port is acceptable: either it is one of defaultPorts, or it lies
            // outside CommonUtil.WELL_KNOWN_START..WELL_KNOWN_END. False comes only for a port
            // inside that range that is not a default. For example, with defaultPort 25, port 25
            // is always true.
            if ((false == defaultPorts.Contains(port))
                && ((CommonUtil.WELL_KNOWN_START <= port) && (port <= CommonUtil.WELL_KNOWN_END)))
            {
                return (false);
            }
            return (true);
        }

        /// <summary>インスタンスIDの形式チェック({instanceId}用)</summary>
        static public bool IsInstanceID(string instanceId)
        {
            // The * quantifier lets an empty string match, so an empty ID returns true. Any
            // character other than an ASCII letter, digit, hyphen or underscore fails.
            System.Text.RegularExpressions.Regex r =
                new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9\\-_]*$");
            return (r.IsMatch(instanceId));
        }

        /// <summary>ホスト名（外部FQDN）とポート（入力項目）の形式チェック</summary>
        static public bool IsValidateServerPort(string hostport)
        {
            string strHost; string strPort; bool hasPort;
            CommonUtil.HostPortParse(hostport, out strHost, out strPort, out hasPort);

            // The host part is checked with the BOM rule, so an IPv6 host must start with '['.
            if (CheckHostNameForBom(strHost) == UriHostNameType.Unknown)
            {
                return (false);
            }
            // The port is optional. It is checked only when HostPortParse reports one, and then it
            // must be in 0 to 65535.
            if ((hasPort == true) && (false == IsPortRange(strPort)))
            {
                return (false);
            }
            return (true);
        }

        /// <summary>SQLServer名（SQLServer名\インスタンス名）の形式チェック</summary>
        static public bool IsValidateSQLServer(string sqlserver)
        {
            string computerName = sqlserver;
            // The string is split at the first backslash. "db01\SQLEXPRESS" gives the computer
            // name "db01", while "db01\" fails because its instance part is empty. The instance
            // text is not otherwise checked.
            int splitNum = sqlserver.IndexOf("\\");
            if (0 <= splitNum)
            {
                computerName = sqlserver.Substring(0, splitNum);
                string instanceName = sqlserver.Substring(splitNum + 1);
                if (instanceName.Length <= 0) return (false);
            }
            // The computer part uses CheckHostName, without the bracket rule that
            // CheckHostNameForBom adds.
            if (CheckHostName(computerName) == UriHostNameType.Unknown)
            {
                return (false);
            }
            return (true);
        }

    }
}
