/*
 * Splits program arguments into named parameters, each holding a list of value strings. The
 * constructor parses everything once, and HasParam, GetValueList and GetValue only read the
 * resulting map.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ReportCreater
{
    public class CommandLine
    {
        private string[] args;

        /// <summary>
        /// Maps a parameter name to its values in argument order. The key "" collects values that
        /// come before any dash argument.
        /// </summary>
        private Dictionary<string, List<string>> paramMap;

        public CommandLine(string[] args)
        {
            paramMap = new Dictionary<string, List<string>>();

            this.args = args;
            parseCommandLine(args);
        }

        public bool HasParam(string paramName)
        {
            return paramMap.ContainsKey(paramName);
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes show in later calls. Returns null
        /// when the name never appeared.
        /// </summary>
        public List<string> GetValueList(string paramName)
        {
            if (HasParam(paramName))
            {
                return paramMap[paramName];
            }
            return null;
        }

        /// <summary>
        /// Joins the values with single spaces: "-title:Monthly" followed by "Report" gives
        /// "Monthly Report". An unknown name gives "".
        /// </summary>
        public string GetValue(string paramName)
        {
            StringBuilder returnValue = new StringBuilder();

            List<string> valueList = GetValueList(paramName);
            if (valueList == null)
            {
                return returnValue.ToString();
            }

            foreach (string value in valueList)
            {
                returnValue.Append(value);
                returnValue.Append(" ");
            }
            if (valueList.Count > 0)
            {
                returnValue.Remove(returnValue.Length - 1, 1);
            }

            return returnValue.ToString();
        }

        private void parseCommandLine(string[] args)
        {
            // Matches a dash, then a name of one or more characters without spaces or colons, then
            // an optional colon, with the rest as the value. "-out:a:b" gives name "out" and value
            // "a:b"; a lone "-" does not match.
            Regex paramPatern = new Regex(@"^-([^ :]+)(?::)?(.*)");
            // Kept across iterations, so an argument without a dash joins the most recent
            // parameter.
            string paramName = "";
            foreach (string arg in args)
            {
                string argOfValue = "";
                Match match = paramPatern.Match(arg);
                if (match.Success)
                {
                    paramName = match.Groups[1].Value;
                    argOfValue = match.Groups[2].Value;
                }
                else
                {
                    argOfValue = arg;
                }

                if (!paramMap.ContainsKey(paramName))
                {
                    paramMap.Add(paramName, new List<string>());
                }
                // A bare "-v" still adds an empty value, so HasParam is true and GetValue returns
                // "".
                paramMap[paramName].Add(argOfValue);
            }
        }
    }
}
