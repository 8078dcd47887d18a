/*
 * Holds a table of strings as a list of rows, each a list of fields, fills it by parsing delimited
 * text and turns it back into text. Parse first clears the table, then scans the text character by
 * character with a quote flag, so a delimiter or newline between quotes stays inside the field.
 * GetText quotes the fields that need it and doubles embedded quotes, in the form Parse reads
 * back. GetValue and SetValue index the same table, and SetValue grows it as needed.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BomVmCommon
{
  class CsvParser
  {
    // デリミタ
    char _Delimiter;


    /**************************************************************************
     * テーブルデータ プロパティ                                              *
     **************************************************************************/
    #region テーブルデータ プロパティ
    /// <summary>
    /// テーブルデータ
    /// </summary>
    public List<List<string>> TableData { get; private set; }
    #endregion


    /**************************************************************************
     * コンストラクタ                                                         *
     **************************************************************************/
    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="character"></param>
    public CsvParser(char character = ',')
    {
      // 配列を初期化する
      TableData = new List<List<string>>();

      // デリミタを設定する
      _Delimiter = character;
    }
    #endregion

    /**************************************************************************
     * 初期化メソッド                                                         *
     **************************************************************************/
    #region 初期化メソッド
    /// <summary>
    /// 初期化
    /// </summary>
    public void Clear()
    {
      // 配列を初期化する
      TableData.Clear();
    }
    #endregion


    /**************************************************************************
     * 取得AP                                                                 *
     **************************************************************************/
    #region 取得AP
    /// <summary>
    /// 行数取得
    /// </summary>
    /// <returns></returns>
    public int GetRowSize()
    {
      return TableData.Count;
    }

    /// <summary>
    /// 列数取得
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public int GetColSize(int row = 0)
    {
      // 指定行数が存在しない場合には0を返します
      if (GetRowSize() <= row)
        return 0;

      // 列数を返します
      return TableData[row].Count;
    }

    /// <summary>
    /// 指定行列の値を取得する
    /// </summary>
    /// <param name="row"></param>
    /// <param name="column"></param>
    /// <returns></returns>
    public string GetValue(int row, int column)
    {
      // 指定行列の値を返します
      return TableData[row][column];
    }

    /// <summary>
    /// 指定行列の値を設定する
    /// </summary>
    /// <param name="row"></param>
    /// <param name="column"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public void SetValue(int row, int column, string value)
    {
      // 行数が不足している場合には行数を拡張します
      for (int i = TableData.Count; i <= row; i++)
      {
        // Pads with empty rows up to and including the target row, so writing to row 2 of an empty
        // table first adds rows 0, 1 and 2.
        TableData.Insert(i, new List<string>());
      }

      // 列数が不足している場合には列数を拡張します
      for (int i = TableData[row].Count; i <= column; i++)
      {
        // Pads the row with empty strings through the target column; e.g. SetValue(2, 1, "x") on
        // an empty row leaves it as ["", "x"].
        TableData[row].Insert(i, "");
      }

      // 指定行列の値を設定します
      TableData[row][column] = value;
    }
    #endregion


    /**************************************************************************
     * 外部とのインターフェースAP                                             *
     **************************************************************************/
    #region 解析AP
    /// <summary>
    /// CSV解析
    /// </summary>
    /// <param name="text"></param>
    public int Parse(string text)
    {
      // テーブルデータを初期化する
      Clear();

      // 文字数分ドキュメント文字列を参照します
      StringBuilder builder = new StringBuilder();
      // Fields of the row being read; the list is pushed to TableData only when a newline or the
      // end of the text closes the row.
      List<string> fieldList = new List<string>();
      // True while the scan is between an opening and a closing quote; every quote character flips
      // it, so a doubled quote flips it off and back on.
      bool quotation = false;
      // Stays true until the current field has taken its first character, so only a field's
      // opening quote is dropped.
      bool first = true;
      for (int index = 0; index < text.Length; index++)
      {
        // 注目文字が「"」の場合には、「"」で括られた内部の文字列であるか否かを監視します
        if (text[index] == '"')
          quotation = !quotation;

        // Inside quotes every character is kept, including delimiters, newlines and carriage
        // returns; a quote is kept only as the second of a pair, e.g. "a""b" gives a"b.
        if (quotation)
        {
          // 注目文字列が「"」ではないことを確認します
          if ((text[index] != '"') || (!first))
            builder.Append(text[index]);

          // 「"」で括られた内部の文字列であることを確認します
          first = false;
        }
        // 注目文字がデリミタ 「,」 の場合には、セルの区切りと判断します
        else if (text[index] == _Delimiter)
        {
          // 配列に文字列を追加し、次のセルの解析に移行します
          fieldList.Add(builder.ToString());
          builder = new StringBuilder();
          // Resetting the flag lets the next field's opening quote be dropped.
          first = true;
        }
        // 注目文字が改行 「\n」 の場合には、行の区切りと判断します
        else if (text[index] == '\n')
        {
          // 行配列に文字列配列を追加し、次の行の解析に移行します
          fieldList.Add(builder.ToString());
          // A newline outside quotes ends both the field and the row; e.g. a,"b,c"\r\n yields the
          // row ["a", "b,c"], the \r having been skipped by the last branch.
          TableData.Add(fieldList);
          fieldList = new List<string>();
          builder = new StringBuilder();
          first = true;
        }
        else
        {
          // 注目文字列が「"」ではないことを確認します
          if (!((text[index] == '"') || (text[index] == '\r')))
            builder.Append(text[index]);

          // 「"」で括られた内部の文字列であることを確認します
          first = false;
        }
      }

      // 引用符ペアの検査を行います
      if (quotation)
        return 1;

      // 未処理の文字列がある場合には追加します
      if ((builder.Length > 0) || (fieldList.Count > 0))
      {
        // Text without a trailing newline still yields its last row, while a trailing newline adds
        // no empty row; empty text leaves the table empty and returns 0, and an unclosed quote has
        // already returned 1 with only the rows completed before it.
        fieldList.Add(builder.ToString());
        TableData.Add(fieldList);
      }

      // CSV解析に成功しました
      return 0;
    }

    /// <summary>
    /// Rebuilds delimited text from TableData, ending every row with \r\n, the last one included.
    /// </summary>
    public string GetText()
    {
      StringBuilder builder = new StringBuilder();
      foreach (List<string> values in TableData)
      {
        bool first = true;
        foreach (string value in values)
        {
          if (first)
            first = false;
          else
            builder.Append(_Delimiter.ToString());
          // Only fields holding the delimiter, a quote or a newline are wrapped in quotes; all
          // others are written as they are.
          if (value.Contains(_Delimiter.ToString()) || value.Contains("\"") || value.Contains("\n"))
          {
            builder.Append("\"");
            // Quotes inside the value are doubled, so Parse turns each pair back into one quote.
            builder.Append(value.Replace("\"", "\"\""));
            builder.Append("\"");
          }
          else
          {
            builder.Append(value);
          }
        }

        builder.Append("\r\n");
      }

      return builder.ToString();
    }
    #endregion
  }
}
