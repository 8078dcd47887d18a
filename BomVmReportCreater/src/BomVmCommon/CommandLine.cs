/*
 * Parses command-line arguments into a map from parameter name to an ordered list of values, and
 * can rebuild a command line from that map. The array constructor runs ParseCommandLine, which
 * files each "-name:value" argument under its name. Any later argument that does not start with
 * "-" goes under the most recent name. AddParam writes to the same map, GetValueList hands out the
 * stored list, and GetValue joins that list with single spaces. CreateCommandLine writes every
 * stored value back out as its own "-name:value" token.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace BomVmCommon
{
  public class CommandLine
  {
    /// <summary>
    /// コマンドラインの引数である文字列
    /// </summary>
    private Dictionary<string, List<string>> _ParamMap;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CommandLine()
    {
      _ParamMap = new Dictionary<string, List<string>>();
    }

    public CommandLine(string[] args)
      : this()
    {
      ParseCommandLine(args);
    }

    public void AddParam(string paramName, string value)
    {
      // A name's list is created on first use, so repeated calls with the same name add values in
      // order rather than replacing them.
      if (!_ParamMap.ContainsKey(paramName))
        _ParamMap.Add(paramName, new List<string>());
      _ParamMap[paramName].Add(value);
    }

    public void AddParam(string paramName, int value)
    {
      AddParam(paramName, value.ToString());
    }

    public bool HasParam(string paramName)
    {
      return _ParamMap.ContainsKey(paramName);
    }

    /// <summary>
    /// Returns the list held in the map, so a caller that changes it changes this object's state;
    /// null when the name was never added.
    /// </summary>
    public List<string> GetValueList(string paramName)
    {
      if (HasParam(paramName))
        return _ParamMap[paramName];
      return null;
    }

    /// <summary>
    /// An absent name gives an empty string, and values "a" and "b" give "a b".
    /// </summary>
    public string GetValue(string paramName)
    {
      StringBuilder builder = new StringBuilder();
      List<string> values = GetValueList(paramName);
      if (values == null)
        return builder.ToString();

      foreach (string value in values)
      {
        builder.Append(value);
        builder.Append(" ");
      }
      // The count check keeps Remove from running on an empty builder, where Length - 1 would be
      // -1.
      if (values.Count > 0)
        builder.Remove(builder.Length - 1, 1);

      return builder.ToString();
    }

    /// <summary>
    /// The output order is the dictionary's enumeration order, and a null value is written as a
    /// bare "-name".
    /// </summary>
    public string CreateCommandLine()
    {
      StringBuilder commandLine = new StringBuilder();

      foreach (KeyValuePair<string, List<string>> pair in _ParamMap)
      {
        string paramName = pair.Key;
        foreach (string paramValue in pair.Value)
        {
          if (commandLine.Length > 0)
            commandLine.Append(" ");

          if (paramValue != null)
          {
            // A value with a space or a quote is wrapped whole, so name "o" with value a b becomes
            // "-o:a b" in quotes, and inner quotes are written as \".
            if (paramValue.Contains(" ") | paramValue.Contains("\""))
            {
              commandLine.Append("\"-");
              commandLine.Append(paramName);
              commandLine.Append(":");
              commandLine.Append(paramValue.Replace("\"", "\\\""));
              commandLine.Append("\"");
            }
            else
            {
              commandLine.Append("-");
              commandLine.Append(paramName);
              commandLine.Append(":");
              commandLine.Append(paramValue);
            }
          }
          else
          {
            commandLine.Append("-");
            commandLine.Append(paramName);
          }
        }
      }

      return commandLine.ToString();
    }

    private void ParseCommandLine(string[] args)
    {
      // Group 1 takes the name up to the first space or colon and group 2 takes the rest, so
      // "-c:Local" gives "c" and "Local", while "-vm" gives "vm" and "".
      Regex r = new Regex("^-([^ :]+)(?::)?(.*)");
      // Kept across iterations, so in "-vm:a b" the second argument is stored under "vm". An
      // argument seen before any "-" flag is stored under the key "".
      string paramName = "";
      foreach (string arg in args)
      {
        string paramValue = "";
        Match m = r.Match(arg);
        if (m.Success)
        {
          paramName = m.Groups[1].Value;
          paramValue = m.Groups[2].Value;
        }
        else
        {
          paramValue = arg;
        }

        if (!_ParamMap.ContainsKey(paramName))
          _ParamMap.Add(paramName, new List<string>());
        _ParamMap[paramName].Add(paramValue);
      }
    }
  }
}
