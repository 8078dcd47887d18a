/*
 * Keeps a resume file whose first line is the output month (yyyyMM) and whose later lines are
 * setup IDs. The constructor deletes the file outside resume mode, or checks its header against
 * Property.OutputMonth in resume mode, then writes a header if no file remains. WriteResumeInfo
 * appends IDs and GetResumeInfo reads them back without the header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ReportCreater
{
    //帳票再開クラス
    internal class ResumeReport
    {
        public string ResumeFilePath
        {
            get;
            private set;
        }
        public bool ResumeMode
        {
            get;
            private set;
        }

        public ResumeReport(string FilePath, bool Mode)
        {
            ResumeFilePath = FilePath;
            ResumeMode = Mode;

            FileInfo resumefileinfo = new FileInfo(ResumeFilePath);
            string outputmonth = Property.OutputMonth.ToString("yyyyMM");

            //再開モードでない場合はResumeファイルを削除する
            if (!ResumeMode)
            {
                if (resumefileinfo.Exists)
                {
                    resumefileinfo.Delete();
                }
            }
            else if (resumefileinfo.Exists)    //Resumeファイルが存在する場合は出力年月を判定
            {
                using (StreamReader sr = new StreamReader(resumefileinfo.OpenRead()))
                {
                    if (sr != null)
                    {
                        string headdata = sr.ReadLine();
                        sr.Close();
                        // A missing or empty first line, or a different month such as "202403"
                        // against "202404", stops construction with an exception.
                        if (string.IsNullOrEmpty(headdata) || headdata.CompareTo(outputmonth) != 0)
                        {
                            throw new Exception("Resumeファイルの出力年月が一致していません。");
                        }
                    }
                }
            }
            //ヘッダ情報を出力する
            resumefileinfo.Refresh();
            // The Refresh above matters because FileInfo caches Exists; after a delete it now
            // reads false, so a new header is written.
            if (!resumefileinfo.Exists)
            {
                using (StreamWriter sw = new StreamWriter(resumefileinfo.Create()))
                {
                    if (sw != null)
                    {
                        sw.WriteLine(outputmonth);
                        sw.Close();
                    }
                }
            }
        }

        //マトリックスの情報をファイルに書き込む
        public bool WriteResumeInfo(string SetupId)
        {
            bool ret = false;

            try
            {
                // Append mode puts each ID after the header and earlier IDs; any I/O error is
                // swallowed and the method returns false.
                using (StreamWriter sw = new StreamWriter(ResumeFilePath, true, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    if (sw != null)
                    {
                        sw.WriteLine(SetupId);

                        ret = true;
                    }
                }
            }
            catch { }

            return ret;
        }

        //Resumeファイルからデータを取得する
        public List<string> GetResumeInfo()
        {
            // Stays null when the file can't be read, because the catch swallows the error.
            List<string> resumelist = null;

            try
            {
                using (StreamReader sr = new StreamReader(ResumeFilePath, System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    if (sr != null)
                    {
                        // "202404\r\nA1\r\nB2\r\n" becomes "202404\rA1\rB2", so the split gives no
                        // empty trailing entry.
                        string data = sr.ReadToEnd().Replace(Environment.NewLine, "\r").Trim('\r');
                        string[] resumestr = data.Split('\r');
                        resumelist = new List<string>(resumestr);

                        // With only a header, or an empty file, the list ends up empty.
                        resumelist.RemoveAt(0);  //ヘッダ情報を削除
                    }
                }
            }
            catch { }

            return resumelist;
        }
    }
}
