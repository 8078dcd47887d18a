/*
 * Serializes a MailMessage into a single MHTML document. The document is a multipart/related MIME
 * message with To, From, Subject and Date headers, and each attachment becomes one base64-encoded
 * part. Each part gets a Content-Location under a fixed host name, so parts can refer to one
 * another by that location. A random boundary of 36 letters separates the parts. Lines are built
 * with \n and converted to CRLF at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Net.Mail;

namespace ReportCreater
{
    /// <summary>
    /// Mhtmlクラス.
    /// </summary>
    internal class Mhtml
    {
        /// <summary>
        /// A single generator shared by all boundary strings, created when the class is first used.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Baseになるアドレス
        /// </summary>
        private const string BASE_URI = "reportmaking";

        #region MHTML変換

        /// <summary>
        /// Mhtmlに変換する.
        /// </summary>
        /// <returns>変換されたMhtml文字列</returns>
        public static string ToMhtml(MailMessage msg)
        {
            StringBuilder buf = new StringBuilder();

            // The boundary starts with '-', a character the base64 alphabet does not contain, so
            // it cannot occur inside any part body.
            string boundary = "----=" + GetRandomString(36);

            // ヘッダー部分の記述
            buf.Append("To: ");
            // The address collection and address are appended through ToString, which yields their
            // formatted addresses.
            buf.Append(msg.To);
            buf.Append("\n");
            buf.Append("From: ");
            buf.Append(msg.From);
            buf.Append("\n");
            buf.Append("Subject: ");
            buf.Append(msg.Subject);
            buf.Append("\n");
            // The en-US culture keeps the day and month abbreviations in English whatever the
            // machine's culture is.
            buf.Append("Date: ");

            // MHTMLにおける必要な時間フォーマットのため, 続く説明を参照
            // http://msdn.microsoft.com/ja-jp/library/dd924314(v=exchg.80)
            buf.Append(DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss zzz", CultureInfo.GetCultureInfo("en-US")));
            buf.Append("\n");

            buf.Append("MIME-Version: 1.0\n");
            // No start parameter is given, so the first attachment written acts as the root part;
            // its declared type is text/html.
            buf.Append("Content-Type: multipart/related; type=\"text/html\"; boundary=\"");
            buf.Append(boundary);
            buf.Append("\"\n");
            buf.Append("\n");

            // Each part consists of a boundary line, a Content-Type taken from the attachment's
            // media type, the base64 transfer encoding, a Content-Location built from BASE_URI and
            // the attachment Name, a blank line, and then the body.
            foreach (Attachment att in msg.Attachments)
            {
                buf.Append("--");
                buf.Append(boundary);
                buf.Append("\n");

                switch (att.ContentType.MediaType)
                {
                    case "text/html":
                    case "text/plain":
                    case "text/css":
                        buf.Append("Content-Type: ");
                        buf.Append(att.ContentType.MediaType);
                        buf.Append("\n");
                        buf.Append("Content-Transfer-Encoding: base64\n");
                        break;
                    default:
                        buf.Append("Content-Type: ");
                        buf.Append(att.ContentType.MediaType);
                        buf.Append("\n");
                        buf.Append("Content-Transfer-Encoding: base64\n");
                        break;
                }

                buf.Append("Content-Location: http://");
                buf.Append(BASE_URI);
                buf.Append("/");
                buf.Append(att.Name);
                buf.Append("\n");
                buf.Append("\n");

                // コンテンツの書き込み
                List<byte> byteBuf = new List<byte>();
                // Reads the stream byte by byte from its current position to the end, so a stream
                // already partly read contributes only its remainder. The stream is neither
                // rewound nor closed here.
                while (true)
                {
                    int readByte = att.ContentStream.ReadByte();
                    if (readByte < 0)
                    {
                        break;
                    }
                    byteBuf.Add((byte)readByte);
                }
                byte[] byteArray = byteBuf.ToArray();
                switch (att.ContentType.MediaType)
                {
                    case "text/html":
                    case "text/plain":
                    case "text/css":
                        {
                            // Text parts are decoded and re-encoded as UTF-8 before base64
                            // encoding. Other media types are encoded from their raw bytes.
                            byte[] utf8Array = Encoding.Convert(Encoding.UTF8, Encoding.UTF8, byteArray);
                            byte[] asciArray = Encoding.ASCII.GetBytes(Convert.ToBase64String(utf8Array));
                            for (int i = 0; i < asciArray.Length; i++)
                            {
                                // Base64 output is wrapped at 76 characters per line. For example,
                                // 100 bytes give 136 characters, written as a 76-character line
                                // followed by a 60-character line.
                                if (i > 0 && (i % 76) == 0)
                                {
                                    buf.Append("\n");
                                }
                                buf.Append((char)asciArray[i]);
                            }
                        }
                        break;
                    default:
                        {
                            byte[] asciArray = Encoding.ASCII.GetBytes(Convert.ToBase64String(byteArray));
                            for (int i = 0; i < asciArray.Length; i++)
                            {
                                if (i > 0 && (i % 76) == 0)
                                {
                                    buf.Append("\n");
                                }
                                buf.Append((char)asciArray[i]);
                            }
                        }
                        break;
                }
                buf.Append("\n");
                buf.Append("\n");
            }

            // The closing boundary carries the extra trailing "--" that ends the multipart body.
            buf.Append("--");
            buf.Append(boundary);
            buf.Append("--");

            // MIME の行末は CRLF
            return buf.ToString().Replace("\n", "\r\n");
        }
        #endregion

        #region ランダム文字列作成用コード
        /// <summary>
        /// 対象文字列作成.
        /// 
        /// 大文字の文字列を作成する.
        /// </summary>
        ///
        /// <param name="strlen">対象文字列の長さ</param>
        /// <returns>ランダムな対象文字列</returns>
        private static string GetRandomString(uint strlen)
        {
            StringBuilder buf = new StringBuilder();

            for (uint i = 0; i < strlen; i++)
            {
                // The upper bound of Random.Next is exclusive, hence 'Z' + 1, so every letter from
                // A to Z can be drawn.
                buf.Append((char)(random.Next('A', 'Z' + 1)));
            }

            return buf.ToString();
        }
        #endregion
    }
}
