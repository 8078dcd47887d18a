using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text;

namespace BomVmReportCreater
{

    class MhtmlFile
    {
        private const string BASE_URI = @"reportmaking";
        private Random _random;

        public MailMessage MhtmlMessage { get; private set; }
        public string WorkingDirectory { get; private set; }

        public MhtmlFile()
        {
            this._random = new Random();
            this.MhtmlMessage = new MailMessage();
            // The working directory is named with 64 random uppercase letters under the user's
            // temp path.
            this.WorkingDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), GetRandomString(64));
            System.IO.Directory.CreateDirectory(WorkingDirectory);
        }

        /// <summary>
        /// Cleanup happens only at garbage collection; errors are swallowed because an exception
        /// escaping a finalizer terminates the process.
        /// </summary>
        ~MhtmlFile()
        {
            try {
                this.MhtmlMessage.Dispose();
            } catch {
            }
            try {
                System.IO.Directory.Delete(this.WorkingDirectory, true);
            } catch {
            }
        }

        /// <summary>
        /// HTMLに埋め込むために文字列をエスケープする。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToEscapeString(string str)
        {
            // 参考: http://msdn.microsoft.com/en-us/library/01kf1k8c(v=vs.71).aspx
            return str.Replace("&", @"&amp;")
                .Replace(">", @"&gt;")
                .Replace("<", @"&lt;")
                .Replace("\"", @"&quot;");
        }

        /// <summary>
        /// MHTMLにファイルを追加する。
        /// ファイルは作業ディレクトリにコピーしてから添付する。
        /// </summary>
        /// <param name="filepath">追加するファイルのパス</param>
        /// <param name="mediaType">ファイルのメディアタイプ</param>
        public void Add(string filepath, string mediaType)
        {
            // Only the file name is kept, so two files with the same name collide: File.Copy
            // without overwrite throws IOException on the second.
            var tempPath = System.IO.Path.Combine(this.WorkingDirectory, System.IO.Path.GetFileName(filepath));
            System.IO.File.Copy(filepath, tempPath);

            // The copy runs outside the lock; the lock guards only the attachment collection
            // against concurrent Add calls.
            lock (this.MhtmlMessage.Attachments)
            {
                this.MhtmlMessage.Attachments.Add(new Attachment(tempPath, mediaType));
            }
        }

        /// <summary>
        /// MHTMLファイルの形式で保存する。
        /// </summary>
        /// <param name="filepath">保存先</param>
        public void Save(string filepath)
        {
            // Lines are built with "\n" and widened to CRLF here, as MIME line endings require.
            var stream = new StreamWriter(new FileStream(filepath, FileMode.Create), Encoding.Default);
            stream.Write(ToMhtml(this.MhtmlMessage).Replace("\n", "\r\n"));
            stream.Close();
        }

        private string ToMhtml(MailMessage msg)
        {
            // 参考: http://msdn.microsoft.com/ja-jp/library/ee217172.aspx
            var mhtml = new StringBuilder();
            // The boundary is "----=" followed by 36 random uppercase letters; it cannot appear
            // inside a base64 body because base64 never contains '-'.
            var boundary = @"----=" + GetRandomString(36);

            mhtml.Append(@"Date: ");
            // The en-US culture keeps day and month names in English, as a MIME Date header needs,
            // whatever the machine's culture.
            mhtml.Append(DateTime.Now.ToString(@"ddd, dd MMM yyyy HH:mm:ss zzz", System.Globalization.CultureInfo.GetCultureInfo(@"en-US")));
            mhtml.Append("\n");
            mhtml.Append("MIME-Version: 1.0\n");
            mhtml.Append(@"Content-Type: multipart/related; type=""text/html""; boundary=""");
            mhtml.Append(boundary + "\"\n\n");

            // Parts are written in the order of the Add calls.
            foreach (Attachment data in msg.Attachments)
            {
                mhtml.Append(@"--");
                mhtml.Append(boundary);
                mhtml.Append("\n");

                switch (data.ContentType.MediaType)
                {
                    case "text/html":
                    case "text/plain":
                    case "text/css":
                        mhtml.Append(@"Content-Type: ");
                        mhtml.Append(data.ContentType.MediaType);
                        mhtml.Append("\n");
                        mhtml.Append(@"Content-Transfer-Encoding: base64");
                        mhtml.Append("\n");
                        break;

                    default:
                        mhtml.Append(@"Content-Type: ");
                        mhtml.Append(data.ContentType.MediaType);
                        mhtml.Append("\n");
                        mhtml.Append(@"Content-Transfer-Encoding: base64");
                        mhtml.Append("\n");
                        break;
                }

                // Attachment.Name comes from the copied file's name, so a part is addressed by the
                // same bare file name that was added.
                mhtml.Append(@"Content-Location: http://" + BASE_URI + "/" + data.Name);
                mhtml.Append("\n\n");

                // 添付ファイルの内容をバイト列として読み込む
                var buf = new List<byte>();

                // ContentStream is read byte by byte from its current position to its end.
                for (;;)
                {
                    var read = data.ContentStream.ReadByte();
                    if (read < 0)
                    {
                        break;
                    }
                    buf.Add((byte)read);
                }
                var array = buf.ToArray();

                switch (data.ContentType.MediaType)
                {
                    case "text/html":
                    case "text/plain":
                    case "text/css":
                        // テキストは UTF-8 として変換してから Base64 にする
                        byte[] tempArray = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.UTF8, array);
                        // Base64 output is pure ASCII, so each byte maps directly to one char
                        // below.
                        byte[] tempArray2 = System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(tempArray));
                        for (int i = 0; i < tempArray2.Length; i++)
                        {
                            // A newline before every 76th character keeps encoded lines at 76
                            // characters, the MIME limit.
                            if (i > 0 && i % 76 == 0)
                            {
                                mhtml.Append("\n");
                            }
                            mhtml.Append((char)tempArray2[i]);
                        }
                        break;

                    default:
                        byte[] tempArray3 = System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(array));
                        for (int i = 0; i < tempArray3.Length; i++)
                        {
                            if (i > 0 && i % 76 == 0)
                            {
                                mhtml.Append("\n");
                            }
                            mhtml.Append((char)tempArray3[i]);
                        }
                        break;
                }
                mhtml.Append("\n");
                mhtml.Append("\n");
            }
            // The boundary followed by "--" closes the multipart body.
            mhtml.Append(@"--");
            mhtml.Append(boundary);
            mhtml.Append(@"--");

            return mhtml.ToString();
        }

        private string GetRandomString(uint strlen)
        {
            var narr = new StringBuilder();

            for (uint i = 0; i < strlen; i++)
            {
                // Next's upper bound is exclusive, so 'Z' + 1 makes the range A to Z inclusive.
                narr.Append((char)this._random.Next('A', 'Z' + 1));
            }

            return narr.ToString();
        }

    }

}
