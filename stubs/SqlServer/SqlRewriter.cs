// Part of the stand-in for Microsoft SQL Server (see Program.cs).
// Turns the T-SQL that the suite sends into SQL that SQLite runs with the same meaning:
//  - a string literal compared with something and holding a date in a client culture's format
//    ('12/31/2024 00:00:00', '2024/12/31 0:00:00', '2024/12/31') becomes the stored form 'yyyy-MM-dd HH:mm:ss.fff'
//    (DATETIME columns hold that text; other literals, e.g. inserted values, stay as written);
//  - CAST('<date>' AS DATETIME) becomes that stored form;
//  - ISNULL(a, b) becomes IFNULL(a, b);
//  - CONVERT(CHAR(23), x, 121) becomes the ODBC canonical text 'yyyy-MM-dd HH:mm:ss.fff' of x;
//  - string + string becomes ||;
//  - a comparison with a string literal compares without case, as SQL Server's default collation does;
//  - N'...' becomes '...'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class SqlRewriter
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        enum Kind { Code, Literal, Other }

        class Token
        {
            public Kind Kind;
            public string Text;
            public Token(Kind kind, string text) { Kind = kind; Text = text; }
        }

        static readonly Regex YmdDate = new Regex(
            @"^(\d{4})[/.-](\d{1,2})[/.-](\d{1,2})(?:[ T]+(\d{1,2}):(\d{2})(?::(\d{2})(?:\.(\d{1,7}))?)?\s*(AM|PM|午前|午後)?)?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        static readonly Regex MdyDate = new Regex(
            @"^(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{2})(?::(\d{2})(?:\.(\d{1,7}))?)?\s*(AM|PM)?)?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        static readonly Regex ConvertChar23 = new Regex(
            @"CONVERT\s*\(\s*N?CHAR\s*\(\s*23\s*\)\s*,\s*([^,()]+?)\s*,\s*121\s*\)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        static readonly Regex CastOpen = new Regex(@"\bCAST\s*\(\s*$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        static readonly Regex AsDateTimeClose = new Regex(@"^\s*AS\s+(?:SMALL)?DATETIME2?\s*\)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        static readonly Regex PlusBefore = new Regex(@"\+(\s*)$");
        static readonly Regex PlusAfter = new Regex(@"^(\s*)\+");
        /// <summary>
        /// Only a literal directly after =, &lt;&gt;, !=, &lt; or &gt; counts as compared. Dates in
        /// BETWEEN, IN or LIKE, or on the left of an operator, stay as written, whereas SQL Server
        /// converts them wherever they stand.
        /// </summary>
        static readonly Regex ComparisonBefore = new Regex(@"(?:=|<>|!=|<|>)\s*$");
        static readonly Regex NPrefix = new Regex(@"(^|[^\w\]""])N$");

        /// <summary>Parses a date written the way the clients write them; null when the text is no date.</summary>
        public static DateTime? ParseDate(string text)
        {
            text = text.Trim();
            Match m = YmdDate.Match(text);
            int year, month, day;
            if (m.Success)
            {
                year = int.Parse(m.Groups[1].Value);
                month = int.Parse(m.Groups[2].Value);
                day = int.Parse(m.Groups[3].Value);
            }
            else
            {
                // Text with the year first is always read as year-month-day, and slash text with
                // the year last as month-day-year. SQL Server reads such strings by the session's
                // date format setting.
                m = MdyDate.Match(text);
                if (!m.Success)
                {
                    return null;
                }
                month = int.Parse(m.Groups[1].Value);
                day = int.Parse(m.Groups[2].Value);
                year = int.Parse(m.Groups[3].Value);
            }
            int hour = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 0;
            int minute = m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0;
            int second = m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0;
            long fractionTicks = 0;
            if (m.Groups[7].Success)
            {
                fractionTicks = long.Parse(m.Groups[7].Value.PadRight(7, '0'));
            }
            if (m.Groups[8].Success)
            {
                string half = m.Groups[8].Value.ToUpperInvariant();
                bool pm = half == "PM" || half == "午後";
                if (hour > 12)
                {
                    return null;
                }
                hour = hour % 12 + (pm ? 12 : 0);
            }
            if (month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month) || hour > 23 || minute > 59 || second > 59)
            {
                return null;
            }
            return new DateTime(year, month, day, hour, minute, second).AddTicks(fractionTicks);
        }

        public static string FormatDate(DateTime value)
        {
            return value.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        public static string Rewrite(string sql)
        {
            List<Token> tokens = Tokenize(sql);

            for (int i = 0; i < tokens.Count; i++)
            {
                Token token = tokens[i];
                if (token.Kind == Kind.Code)
                {
                    string text = ConvertChar23.Replace(token.Text, "strftime('%Y-%m-%d %H:%M:%f', $1)");
                    text = IsNull.Replace(text, "IFNULL(");
                    token.Text = text;
                    continue;
                }
                if (token.Kind != Kind.Literal)
                {
                    continue;
                }
                Token before = i > 0 && tokens[i - 1].Kind == Kind.Code ? tokens[i - 1] : null;
                Token after = i + 1 < tokens.Count && tokens[i + 1].Kind == Kind.Code ? tokens[i + 1] : null;

                if (before != null && before.Text.EndsWith("N", StringComparison.Ordinal) && NPrefix.IsMatch(before.Text))
                {
                    before.Text = before.Text.Substring(0, before.Text.Length - 1);
                }

                bool compared = before != null && ComparisonBefore.IsMatch(before.Text);
                bool cast = before != null && after != null && CastOpen.IsMatch(before.Text) && AsDateTimeClose.IsMatch(after.Text);
                DateTime? date = compared || cast ? ParseDate(Unquote(token.Text)) : null;
                if (date.HasValue)
                {
                    token.Text = "'" + FormatDate(date.Value) + "'";
                    if (cast)
                    {
                        before.Text = CastOpen.Replace(before.Text, "");
                        after.Text = AsDateTimeClose.Replace(after.Text, "");
                        compared = ComparisonBefore.IsMatch(before.Text);
                    }
                }

                // The + operator becomes || only beside a string literal, so two text columns
                // joined with + still go through SQLite's numeric addition, where SQL Server
                // concatenates them.
                if (before != null && PlusBefore.IsMatch(before.Text))
                {
                    before.Text = PlusBefore.Replace(before.Text, "||$1");
                }
                if (after != null && PlusAfter.IsMatch(after.Text))
                {
                    after.Text = PlusAfter.Replace(after.Text, "$1||");
                }
                if (compared)
                {
                    // SQLite's NOCASE folds only ASCII letters and applies only where a literal is
                    // compared. Non-ASCII text, and columns compared with each other, stay
                    // case-sensitive unless the schema says otherwise, unlike SQL Server's default
                    // collation.
                    token.Text += " COLLATE NOCASE";
                }
            }

            StringBuilder result = new StringBuilder(sql.Length + 64);
            foreach (Token token in tokens)
            {
                result.Append(token.Text);
            }
            return result.ToString();
        }

        static string Unquote(string literal)
        {
            return literal.Substring(1, literal.Length - 2).Replace("''", "'");
        }

        /// <summary>Splits SQL into code, string literals and the rest (comments, quoted identifiers).</summary>
        static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            StringBuilder code = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int end = -1;
                Kind kind = Kind.Other;
                if (c == '\'')
                {
                    kind = Kind.Literal;
                    end = i + 1;
                    while (end < sql.Length)
                    {
                        if (sql[end] == '\'')
                        {
                            if (end + 1 < sql.Length && sql[end + 1] == '\'')
                            {
                                end += 2;
                                continue;
                            }
                            break;
                        }
                        end++;
                    }
                    end = Math.Min(end + 1, sql.Length);
                }
                else if (c == '[')
                {
                    int close = sql.IndexOf(']', i + 1);
                    end = close < 0 ? sql.Length : close + 1;
                }
                else if (c == '"')
                {
                    int close = sql.IndexOf('"', i + 1);
                    end = close < 0 ? sql.Length : close + 1;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    int close = sql.IndexOf('\n', i);
                    end = close < 0 ? sql.Length : close;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int close = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = close < 0 ? sql.Length : close + 2;
                }
                if (end < 0)
                {
                    code.Append(c);
                    i++;
                    continue;
                }
                if (code.Length > 0)
                {
                    tokens.Add(new Token(Kind.Code, code.ToString()));
                    code.Clear();
                }
                tokens.Add(new Token(kind, sql.Substring(i, end - i)));
                i = end;
            }
            if (code.Length > 0)
            {
                tokens.Add(new Token(Kind.Code, code.ToString()));
            }
            return tokens;
        }
    }
}
