/*
 * Finds the named part by the end of its Content-Location, takes the base64 body that follows the
 * blank line, strips the line breaks and decodes it as UTF-8 text.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ReportCreater.Tests
{
    /// <summary>Reads one part of an MHTML report (multipart/related, base64 parts).</summary>
    internal static class Mht
    {
        public static string Part(string file, string name)
        {
            string text = File.ReadAllText(file);
            // Either CRLF or LF line ends match here.
            Match m = Regex.Match(text, @"Content-Location: \S*/" + Regex.Escape(name) + @"\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)");
            if (!m.Success) throw new InvalidDataException(name + " not in " + file);
            return Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value.Replace("\r", "").Replace("\n", "")));
        }
    }
}
