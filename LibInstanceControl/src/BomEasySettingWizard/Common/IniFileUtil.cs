/*
 * Reads and writes one INI file ([section] lines followed by key=value lines) in managed code.
 * Sections and keys are matched without regard to case. Reading a key that is not there gives "".
 * Every write goes to the file at once (callers drop the object without saving it): the file is
 * created when missing, a new section is added at its end, and a null value is written as empty.
 * The file is written in UTF-8 with CRLF line ends; its folder must exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BomEasySettingWizard.Common
{
    internal class IniFileUtil
    {
        private static readonly Encoding FileEncoding = new UTF8Encoding(false);

        private readonly string _path;

        public IniFileUtil(string path)
        {
            _path = path;
        }

        /// <summary>
        /// 値の取得と書き込み
        /// </summary>
        public string this[string section, string key]
        {
            get { return GetValue(section, key, ""); }
            set { SetValue(section, key, value ?? ""); }
        }

        /// <summary>
        /// 値の取得 キーがない場合はdefを返す
        /// </summary>
        public string GetValue(string section, string key, string def)
        {
            List<string> lines = ReadLines();
            int sectionLine = FindSection(lines, section);
            if (sectionLine < 0)
            {
                return def;
            }
            int keyLine = FindKey(lines, sectionLine, key);
            if (keyLine < 0)
            {
                return def;
            }
            string line = lines[keyLine];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        private void SetValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            string entry = key + "=" + value;
            int sectionLine = FindSection(lines, section);
            if (sectionLine < 0)
            {
                if (0 < lines.Count && lines[lines.Count - 1].Trim().Length != 0)
                {
                    lines.Add("");
                }
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            else
            {
                int keyLine = FindKey(lines, sectionLine, key);
                if (0 <= keyLine)
                {
                    lines[keyLine] = entry;
                }
                else
                {
                    // after the section's last non-empty line
                    int insert = sectionLine + 1;
                    for (int i = sectionLine + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
                    {
                        if (lines[i].Trim().Length != 0)
                        {
                            insert = i + 1;
                        }
                    }
                    lines.Insert(insert, entry);
                }
            }
            File.WriteAllText(_path, string.Join("\r\n", lines) + "\r\n", FileEncoding);
        }

        private List<string> ReadLines()
        {
            List<string> lines = new List<string>();
            if (File.Exists(_path))
            {
                lines.AddRange(File.ReadAllLines(_path, FileEncoding));
            }
            return lines;
        }

        private static bool IsSectionLine(string line)
        {
            string trimmed = line.Trim();
            return trimmed.StartsWith("[") && trimmed.EndsWith("]");
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSectionLine(lines[i]))
                {
                    string trimmed = lines[i].Trim();
                    string name = trimmed.Substring(1, trimmed.Length - 2).Trim();
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private static int FindKey(List<string> lines, int sectionLine, string key)
        {
            for (int i = sectionLine + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
            {
                int eq = lines[i].IndexOf('=');
                string trimmed = lines[i].TrimStart();
                if (0 < eq && !trimmed.StartsWith(";")
                    && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
