/*
 * Static checks for wizard input: host names, e-mail addresses, ports, instance IDs and server
 * strings. Host checks sort a string into IPv4, IPv6, Dns or Unknown, where Unknown means
 * rejected; the Bom variants add stricter rules after the general check. Composite checks split
 * off a port or instance name first, then check each part.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;

namespace BomEasySettingWizard.Common
{
    class Validate
    {
        
		public static UriHostNameType CheckHostName( string name )
		{
			if (name == null || name.Length <= 0)
			{
				return UriHostNameType.Unknown;
			}
			
			//Port指定ありの場合は、最後にPortを取る
			string ipAddress;
			string port;
			bool isPortAdd;
			// A name that still carries a port is rejected; IsValidateServerPort passes only the
			// host part parsed out here.
			CommonUtil.HostPortParse(name, out ipAddress, out port, out isPortAdd);
			//Port指定ありの場合は、事前チェックの規定値がInvailedなので終了
			if (isPortAdd == true)
			{
				return UriHostNameType.Unknown;
			}
			
			UriHostNameType rt = UriHostNameType.Unknown;
			IPAddress addr;
			if (IPAddress.TryParse(name, out addr))
			{
				// IPAddress.TryParseを利用してipv4/ipv6の判定を行う
				switch (addr.AddressFamily)
				{
			        case AddressFamily.InterNetwork:
			            rt = UriHostNameType.IPv4;
			            break;
			        case AddressFamily.InterNetworkV6:
			            rt = UriHostNameType.IPv6;
			            break;
				}
			} else if (IsDomainAddress(name)) {
				// TryParseで引数をIPアドレスに変換できなかった場合は以下の通り判定
				//  - 各ラベルの先頭は英数字、以降は英数字と"-"、"_"で構成
				//  - 途中に"."があるとその部分から毎回64バイト
				// また判定時のアルファベット大文字・小文字区別なし
				// 参考：http://www.atmarkit.co.jp/fnetwork/rensai/netpro38/netpro38d.html
				rt = UriHostNameType.Dns;
			}
			return rt;
		}
		/// <summary>
		/// tlen counts characters in the current label and each dot resets it. A label must start
		/// with a letter or digit, continue with letters, digits, '-' or '_', and stay under 64
		/// characters, so "a-b.c" passes while "-a" and "a..b" fail; a trailing dot is accepted.
		/// </summary>
		internal static bool IsDomainAddress(string name)
		{
			int len = name.Length;
			int tlen = 0;
			for (int i = 0; i < len; i++) {
				char ic = name[i];
				if (tlen == 0) {
					if (!char.IsLetterOrDigit(ic)) {
						return false;
					}
				} else { 
					if (ic == '.') {
						if (i + 1 < len && name[i + 1] == '.') {
							return false;
						}
						tlen = 0;
						continue;
					} else if (!char.IsLetterOrDigit(ic) && ic != '-' && ic != '_') {
						return false;
					}
				}
				if (++tlen == 64) {
					return false;
				}
			}
			return true;
	    }

		// BOMにHostNameを登録するときはBOMのチェック処理を通過してから行う
		// Validate処理で１つでもチェックに失敗し、BOM登録不可 => Validate=UnknownはBOM登録時にも失敗するため 
		public static UriHostNameType CheckHostNameForBom(string name)
		{
			UriHostNameType result = CheckHostName(name);
			//IPAddressでipv6と判断されたものは'['で始まっていないので弾く
			if ((result == UriHostNameType.IPv6) && (name[0] != '[')) {
				result = UriHostNameType.Unknown;
			}
			return result;
		}

		// e-mailの形式かどうかを判定する
		public static bool IsEmail(string email)
		{
			if (email == null || email.Length < 0) {
				return false;
			}

			// http://msdn.microsoft.com/ja-jp/library/1e4ctk10.aspxより
			// 個人名 <ユーザー名@サブドメイン.ドメイン.トップレベルドメイン> or ユーザー名@サブドメイン.ドメイン.トップレベルドメイン
			// を許可している
			try {
				// The constructor throws on a malformed address, and the catch turns that into
				// false.
				new System.Net.Mail.MailAddress(email);
			} catch {
				return false;
			}
			return true;
		}
	
		public static bool IsEmailForBom(string email)
		{
			if (!IsEmail(email)) {
				return false;
			}

			// BOMで利用される文字の組み合わせのみOK という条件
			Regex regex = new Regex("^[a-zA-Z0-9\\-_.@]*$");
			return regex.IsMatch(email);
		}

		public static bool IsPortRange(string strPort)
		{
			int port;
			if (Int32.TryParse(strPort, out port) == false) {
				return false;
			}
			return IsPortRange(port);
		}
		public static bool IsPortRange(int port)
		{
			// Accepts 0 through 65535 inclusive.
			if (port < 0 || 0xFFFF < port) {
				return false;
			}
			return true;
		}
		public static bool IsWellKnownPort(int port, int defaultPort) //サービスのデフォルトポート
		{
			return IsWellKnownPort(port, new int[] {defaultPort});
		}
		public static bool IsWellKnownPort(int port, int[] defaultPorts) //サービスのデフォルトポート
		{
			// False only for a port inside the well-known range that is not one of the service
			// defaults.
			if (!defaultPorts.Contains(port)	//インスタンス管理コンソールの複数ポートに対応
				&& (CommonUtil.WELL_KNOWN_START <= port && port <= CommonUtil.WELL_KNOWN_END)) {
				return false;
			}
			return true;
		}
		
		//インスタンスIDの入力文字チェック
		public static bool IsInstanceID(string instanceId)
		{
			// The * quantifier lets an empty ID pass.
			Regex regex = new Regex("^[a-zA-Z0-9\\-_]*$");
			return regex.IsMatch(instanceId);
		}
		
        public static bool IsValidateServerPort(string hostport)
        {
			string ipAddress;
			string port;
			bool isPortAdd;
			CommonUtil.HostPortParse(hostport, out ipAddress, out port, out isPortAdd);
			if (Validate.CheckHostNameForBom(ipAddress) == UriHostNameType.Unknown) {
				return false;
			}
			// The port is checked only when one was given, so a bare host passes on the host check
			// alone.
			if (isPortAdd == true &&
				Validate.IsPortRange(port) == false) {
				return false;
			}
			return true;
        }
        
        public static bool IsValidateSQLServer(string sqlserver)
        {
			string ipAddress = sqlserver;
			// Splits at the first backslash, e.g. "db01\SQLEXPRESS" gives host "db01"; "db01\"
			// fails for its empty instance name.
			int index = sqlserver.IndexOf("\\");
			if (0 <= index) {
				ipAddress = sqlserver.Substring(0, index);
				string instanceName = sqlserver.Substring(index + 1);
				if (instanceName.Length <= 0) {
					return false;
				}
			}
			// Uses CheckHostName, not the Bom variant, so the IPv6 bracket rule does not apply.
			if (Validate.CheckHostName(ipAddress) == UriHostNameType.Unknown) {
				return false;
			}
			return true;
        }
    }
}
