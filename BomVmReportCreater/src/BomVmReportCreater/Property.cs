/*
 * Turns command-line arguments into checked report settings: connection mode and credentials,
 * template file, date range, output directory, sampling interval, output selections and four
 * summary-graph counter IDs. ParseArgument must run before the properties are read. It reads a
 * CommandLine, checks parameters in a fixed order and fills defaults for absent optional ones. On
 * the first failure it stores a formatted message in LastErrorMessage and returns false, keeping
 * whatever it had already set. The connection mode decides which other parameters are required.
 * Dates take absolute or today-relative parts, resolved by GetAbsoluteDate.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BomVmCommon;

namespace BomVmReportCreater
{
  class Property
  {
    /**************************************************************************
     * 定数                                                                   *
     **************************************************************************/
    #region 定数
    /// <summary>
    /// 無効なポート番号を示す値です
    /// </summary>
    private const int INVALID_PORT = -1;

    /// <summary>
    /// 接続モードを指定するパラメータ名です
    /// </summary>
    private const string PARAM_CONNECTION_MODE = "c";

    /// <summary>
    /// BOMのインスタンスIDを指定するパラメータ名です
    /// </summary>
    private const string PARAM_INSTANCE_ID = "i";

    /// <summary>
    /// 接続先のサーバ名を指定するパラメータ名です
    /// </summary>
    private const string PARAM_SERVER = "h";

    /// <summary>
    /// ポート番号を指定するパラメータ名です
    /// </summary>
    private const string PARAM_PORT = "p";

    /// <summary>
    /// 収集元のサーバ名を指定するパラメータ名です
    /// </summary>
    private const string PARAM_SOURCE_COMPUTER = "s";

    /// <summary>
    /// ユーザを指定するパラメータ名です
    /// </summary>
    private const string PARAM_USER = "u";


    /// <summary>
    /// パスワードを指定するパラメータ名です。値は暗号化されています
    /// </summary>
    private const string PARAM_PASSWORD = "w";

    /// <summary>
    /// パスワードを指定するパラメータ名です。値は暗号化されていません
    /// </summary>
    private const string PARAM_PASSWORD_PLAIN = "wd";

    /// <summary>
    /// アーカイブDB コマンドタイムアウトを指定するパラメータ名です
    /// </summary>
    private const string PARAM_SQL_COMMAND_TIMEOUT = "ct";

    /// <summary>
    /// コメントテンプレートファイル名を指定するパラメータ名です
    /// </summary>
    private const string PARAM_TEMPLATE_FILE = "template";

    /// <summary>
    /// 開始日時を指定するパラメータ名です
    /// </summary>
    private const string PARAM_PERIOD_BEGIN = "begin";

    /// <summary>
    /// 終了日時を指定するパラメータ名です
    /// </summary>
    private const string PARAM_PERIOD_END = "end";

    /// <summary>
    /// 出力ディレクトリを指定するパラメータ名です
    /// </summary>
    private const string PARAM_OUTPUT_DIRECTORY = "outdir";

    /// <summary>
    /// VM性能データのサンプリング間隔を指定するパラメータ名です
    /// </summary>
    private const string PARAM_SAMPLING_INTERVAL = "sampling";


    /// <summary>
    /// 出力するシートを指定するパラメータ名です
    /// </summary>
    private const string PARAM_SHEET = "sheet";

    /// <summary>
    /// 性能データを取得するVMの名前を指定するパラメータ名です
    /// </summary>
    private const string PARAM_VM_NAME = "vm";


    /// <summary>
    /// 出力する性能カウンタ―グループを指定するパラメータ名です
    /// </summary>
    private const string PARAM_COUNTER_GROUP = "group";

    /// <summary>
    /// サマリーグラフで表示するCPUのカウンターIDを指定するパラメータ名です
    /// </summary>
    private const string PARAM_SUMMARY_CPUID = "cpuid";

    /// <summary>
    /// サマリーグラフで表示するメモリのカウンターIDを指定するパラメータ名です
    /// </summary>
    private const string PARAM_SUMMARY_MEMORYID = "memoryid";

    /// <summary>
    /// サマリーグラフで表示するディスクのカウンターIDを指定するパラメータ名です
    /// </summary>
    private const string PARAM_SUMMARY_DISKID = "diskid";

    /// <summary>
    /// サマリーグラフで表示するネットワークのカウンターIDを指定するパラメータ名です
    /// </summary>
    private const string PARAM_SUMMARY_NETWORKID = "networkid";


    /// <summary>
    /// ローカル接続モードの値です
    /// </summary>
    private const string VALUE_CONNECTION_MODE_LOCAL = "Local";

    /// <summary>
    /// リモート接続モードの値です
    /// </summary>
    private const string VALUE_CONNECTION_MODE_REMOTE = "Remote";

    /// <summary>
    /// アーカイブ接続モードの値です
    /// </summary>
    private const string VALUE_CONNECTION_MODE_ARCHIVE = "Archive";


    /// <summary>
    /// 管理者ユーザーの値です
    /// </summary>
    private const string VALUE_USER_ADMINISTRATOR = "ExclusiveClass";

    /// <summary>
    /// 制限付きユーザーの値です
    /// </summary>
    private const string VALUE_USER_LIMITATION = "SharedClass";

    /// <summary>
    /// スペシャルユーザーの値です
    /// </summary>
    private const string VALUE_USER_SPECIAL = "SpecialClass";

    /// <summary>
    /// アーカイブDB コマンドタイムアウトのデフォルト値です
    /// </summary>
    private const int DEFAULT_VALUE_SQL_COMMAND_TIMEOUT = 0;

    /// <summary>
    /// コメントテンプレートファイル名のデフォルト値です
    /// </summary>
    private const string DEFAULT_VALUE_TEMPLATE_FILE = @".\template_comment.xml";

    /// <summary>
    /// 開始日時のデフォルト値です
    /// </summary>
    private const string DEFAULT_VALUE_PERIOD_BEGIN = "-0y-1m01";

    /// <summary>
    /// 終了日時のデフォルト値です
    /// </summary>
    private const string DEFAULT_VALUE_PERIOD_END = "-0y-1mee";

    /// <summary>
    /// 出力ディレクトリのデフォルト値です
    /// </summary>
    private const string DEFAULT_VALUE_OUTPUT_DIRECTORY = @".\";

    /// <summary>
    /// VM性能データのサンプリング間隔のデフォルト値です
    /// </summary>
    private const string DEFAULT_VALUE_SAMPLING_INTERVAL = "-1";

    /// <summary>
    /// サマリーグラフで表示するCPUのカウンターIDのデフォルト値です
    /// </summary>
    private const ulong DEFAULT_VALUE_SUMMARY_CPUID = 5;

    /// <summary>
    /// サマリーグラフで表示するメモリのカウンターIDのデフォルト値です
    /// </summary>
    private const ulong DEFAULT_VALUE_SUMMARY_MEMORYID = 0x1004b;

    /// <summary>
    /// サマリーグラフで表示するディスクのカウンターIDのデフォルト値です
    /// </summary>
    private const ulong DEFAULT_VALUE_SUMMARY_DISKID = 0x20001;

    /// <summary>
    /// サマリーグラフで表示するネットワークのカウンターIDのデフォルト値です
    /// </summary>
    private const ulong DEFAULT_VALUE_SUMMARY_NETWORKID = 0x30001;
    #endregion


    /**************************************************************************
     * 列挙型                                                                 *
     **************************************************************************/
    #region 列挙型
    /// <summary>
    /// BOM VM Report Createrの接続モードを表します
    /// </summary>
    public enum ConnectionType
    {
      /// <summary>
      /// 未指定
      /// </summary>
      CM_NONE,

      /// <summary>
      /// BOM VM Collector for Windows Helperのローカル接続
      /// </summary>
      CM_LOCAL_HELPER,

      /// <summary>
      /// BOM VM Collector for Windows Helperのリモート接続
      /// </summary>
      CM_REMOTE_HELPER,

      /// <summary>
      /// アーカイブデータベースへの直接接続
      /// </summary>
      CM_ARCHIVE_SERVER
    };
    #endregion


    /**************************************************************************
     * プロパティ変数                                                         *
     **************************************************************************/
    #region プロパティ変数
    /// <summary>
    /// 直前に取り扱った操作で発生したエラーメッセージ
    /// </summary>
    public string LastErrorMessage { get; private set; }

    /// <summary>
    /// 接続モード
    /// </summary>
    public ConnectionType ConnectionMode { get; private set; }

    /// <summary>
    /// BOM VM CollectorおよびBOM VM Collector for Windows Helperのインスタンス名
    /// </summary>
    public string BomInstanceId { get; private set; }

    /// <summary>
    /// BOM VM Collector for Windows Helperに接続するときのリモートサーバ名
    /// </summary>
    public string Server { get; private set; }

    /// <summary>
    /// BOM VM Collector for Windows Helperに接続するときのポート番号
    /// </summary>
    public int HelperPort { get; private set; }

    /// <summary>
    /// 収集元のサーバ名
    /// </summary>
    public string SourceComputer { get; private set; }

    /// <summary>
    /// アーカイブDBに接続するときのコマンドタイムアウト
    /// </summary>
    public int SqlCommandTimeout { get; private set; }

    /// <summary>
    /// BOMユーザ
    /// </summary>
    public string User { get; private set; }

    /// <summary>
    /// BOMユーザーモードを保持する定数です
    /// </summary>
    public int UserMode
    {
      // The three user class strings map to 0, 1 and 2, and anything else, including null when no
      // user was parsed, gives -1. Archive mode stores the user unchecked, so there an unknown
      // name reaches this getter and yields -1.
      get
      {
        switch (User)
        {
          case VALUE_USER_ADMINISTRATOR:
            return 0;

          case VALUE_USER_LIMITATION:
            return 1;

          case VALUE_USER_SPECIAL:
            return 2;

          default:
            return -1;
        }
      }
    }

    /// <summary>
    /// BOMユーザパスワード
    /// </summary>
    private string _Password;

    /// <summary>
    /// BOMユーザパスワード
    /// </summary>
    public string Password
    {
      // Returns the encrypted password. Text given with -w is returned as stored; otherwise the
      // -wd plain text is encrypted by ArchiveDb.EncryptString on every read. The result is null
      // when neither was given or encryption fails.
      get
      {
        if (_Password != null)
        {
          return _Password;
        }
        else
        {
          string encryptedPassword;
          if ((_PasswordPlain != null) && ArchiveDb.EncryptString(_PasswordPlain, out encryptedPassword))
          {
            return encryptedPassword;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// BOMユーザパスワード（プレーンテキスト）
    /// </summary>
    private string _PasswordPlain;

    /// <summary>
    /// BOMユーザパスワード（プレーンテキスト）
    /// </summary>
    public string PasswordPlain
    {
      // The mirror of Password. When the encrypted value is set it is decrypted on each read,
      // giving null if that fails, and the plain field is not consulted. ParseArgument sets only
      // one of the two fields.
      get
      {
        if (_Password != null)
        {
          string decryptedPassword;
          if (ArchiveDb.DecryptString(_Password, out decryptedPassword))
          {
            return decryptedPassword;
          }
        }
        else if (_PasswordPlain != null)
        {
          return _PasswordPlain;
        }
        return null;
      }
    }

    /// <summary>
    /// コメントテンプレートファイル
    /// </summary>
    public string CommentTemplateFile { get; private set; }


    /// <summary>
    /// 開始日時
    /// </summary>
    public DateTime PeriodBegin { get; private set; }

    /// <summary>
    /// 終了日時
    /// </summary>
    public DateTime PeriodEnd { get; private set; }

    /// <summary>
    /// 処理結果出力先ディレクトリパス
    /// </summary>
    public string OutputDirectory { get; private set; }

    /// <summary>
    /// VM性能データのサンプリング間隔
    /// </summary>
    public int SamplingInterval { get; private set; }


    /// <summary>
    /// 出力するシートのリストです
    /// </summary>
    public List<string> SheetList { get; private set; }

    /// <summary>
    /// 生成対象とするVM名のリストです
    /// </summary>
    public List<string> VmNameList { get; private set; }


    /// <summary>
    /// 出力対象とする性能カウンタ―グループです「CPU」「Memory」「Disk」「Network」のいずれかです
    /// </summary>
    public List<string> CounterGroupList { get; private set; }


    /// <summary>
    /// サマリーグラフで表示するCPUのカウンターID
    /// </summary>
    public ulong SummaryCpuID { get; private set; }

    /// <summary>
    /// サマリーグラフで表示するメモリのカウンターID
    /// </summary>
    public ulong SummaryMemoryID { get; private set; }

    /// <summary>
    /// サマリーグラフで表示するディスクのカウンターID
    /// </summary>
    public ulong SummaryDiskID { get; private set; }

    /// <summary>
    /// サマリーグラフで表示するネットワークのカウンターID
    /// </summary>
    public ulong SummaryNetworkID { get; private set; }
    #endregion


    /**************************************************************************
     * コンストラクタ                                                         *
     **************************************************************************/
    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Property()
    {
      // SqlCommandTimeout and the four Summary*ID properties are not set here and stay 0 until
      // ParseArgument assigns them. ParseArgument assigns SqlCommandTimeout only in Archive mode.
      ConnectionMode = ConnectionType.CM_NONE;
      BomInstanceId = null;
      Server = null;
      // Stays -1 unless the mode is Remote, the only mode that reads a port.
      HelperPort = INVALID_PORT;
      SourceComputer = null;
      User = null;
      CommentTemplateFile = null;
      PeriodBegin = DateTime.MinValue;
      PeriodEnd = DateTime.MinValue;
      OutputDirectory = null;
      SamplingInterval = 0;
      SheetList = null;
      VmNameList = null;
      CounterGroupList = null;

      _Password = null;
      _PasswordPlain = null;
    }
    #endregion


    /**************************************************************************
     * 処理API                                                                *
     **************************************************************************/
    #region 処理API
    /// <summary>
    /// コマンドライン引数を解析してプロパティに反映します
    /// </summary>
    /// <param name="args">コマンドライン引数の配列</param>
    /// <returns>解析の成否</returns>
    public bool ParseArgument(string[] args)
    {
      var cm = new BomVmCommon.CommandLine(args);

      // 接続モード
      string param;
      // Required, and matched exactly by a case-sensitive switch. Because GetValue joins repeated
      // values, "-c:Local -c:Remote" becomes "Local Remote" and is rejected.
      param = PARAM_CONNECTION_MODE;
      if (!cm.HasParam(param))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
        return false;
      }
      switch (cm.GetValue(param))
      {
        case VALUE_CONNECTION_MODE_LOCAL:
          ConnectionMode = ConnectionType.CM_LOCAL_HELPER;
          break;
        case VALUE_CONNECTION_MODE_REMOTE:
          ConnectionMode = ConnectionType.CM_REMOTE_HELPER;
          break;
        case VALUE_CONNECTION_MODE_ARCHIVE:
          ConnectionMode = ConnectionType.CM_ARCHIVE_SERVER;
          break;
        default:
          LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
          return false;
      }

      // BOM VM Collect Node Consoleのインスタンス名
      param = PARAM_INSTANCE_ID;
      // Required in every mode; repeated values are stored joined with spaces.
      if (!cm.HasParam(param))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
        return false;
      }
      BomInstanceId = cm.GetValue(param);

      // 接続モードごとのパラメータ
      switch (ConnectionMode)
      {
        // Remote mode needs a port and a user. ushort.TryParse limits the port to 0 through 65535,
        // so "70000" or "-1" is rejected.
        case ConnectionType.CM_REMOTE_HELPER:
          // ポート番号
          param = PARAM_PORT;
          if (!cm.HasParam(param))
          {
            LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
            return false;
          }
          ushort port;
          if (!ushort.TryParse(cm.GetValue(param), out port))
          {
            LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
            return false;
          }
          HelperPort = port;

          // ユーザタイプ
          param = PARAM_USER;
          if (!cm.HasParam(param))
          {
            LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
            return false;
          }
          // In Remote mode the user must be one of the three class names, so UserMode is 0, 1 or 2
          // afterwards.
          switch (cm.GetValue(param))
          {
            case VALUE_USER_ADMINISTRATOR:
            case VALUE_USER_LIMITATION:
            case VALUE_USER_SPECIAL:
              User = cm.GetValue(param);
              break;
            default:
              LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
              return false;
          }
          break;
        // Archive mode needs a source computer and a user. The command timeout is optional and
        // defaults to 0.
        case ConnectionType.CM_ARCHIVE_SERVER:
          // 収集元のインスタンス
          param = PARAM_SOURCE_COMPUTER;
          if (!cm.HasParam(param))
          {
            LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
            return false;
          }
          SourceComputer = cm.GetValue(param);

          // ユーザタイプ
          param = PARAM_USER;
          if (!cm.HasParam(param))
          {
            LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
            return false;
          }
          // Any string is accepted here, unlike in Remote mode.
          User = cm.GetValue(param);

          // コマンドタイムアウト
          param = PARAM_SQL_COMMAND_TIMEOUT;
          if (!cm.HasParam(param))
          {
            SqlCommandTimeout = DEFAULT_VALUE_SQL_COMMAND_TIMEOUT;
          }
          else
          {
            int commandTimeout;
            // "-ct:30" gives 30, while a negative or non-numeric value such as "-ct:-5" is
            // rejected.
            if (!int.TryParse(cm.GetValue(param), out commandTimeout)
              || (commandTimeout < 0))
            {
              LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
              return false;
            }
            SqlCommandTimeout = commandTimeout;
          }
          break;
      }

      // 認証情報
      switch (ConnectionMode)
      {
        // Local mode skips this block, so Server and both password fields stay null.
        case ConnectionType.CM_REMOTE_HELPER:
        case ConnectionType.CM_ARCHIVE_SERVER:
          // サーバ名
          param = PARAM_SERVER;
          if (!cm.HasParam(param))
          {
            LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
            return false;
          }

          Server = cm.GetValue(param);

          // パスワード
          param = PARAM_PASSWORD;
          // -w wins when both are given. It must decrypt successfully, but the encrypted text is
          // what is kept. With neither present, the error names "w".
          if (!cm.HasParam(param))
          {
            if (!cm.HasParam(PARAM_PASSWORD_PLAIN))
            {
              LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_NO_INDISPENSABLE_PARAM, "", param);
              return false;
            }
            _PasswordPlain = cm.GetValue(PARAM_PASSWORD_PLAIN);
          }
          else
          {
            string userPassword;
            if (!ArchiveDb.DecryptString(cm.GetValue(param), out userPassword))
            {
              LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
              return false;
            }
            _Password = cm.GetValue(param);
          }
          break;
      }

      // コメントテンプレートファイル
      param = PARAM_TEMPLATE_FILE;
      if (!cm.HasParam(param))
      {
        CommentTemplateFile = DEFAULT_VALUE_TEMPLATE_FILE;
      }
      else
      {
        CommentTemplateFile = cm.GetValue(param);
      }

      // The path, given or default, must exist, and a relative path resolves against the current
      // directory. When the default is missing, the message shows an empty value, since GetValue
      // returns "" for an absent name.
      if (!System.IO.File.Exists(CommentTemplateFile))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
        return false;
      }

      // 開始日時
      param = PARAM_PERIOD_BEGIN;
      // The default "-0y-1m01" resolves to day 1 of the previous month. With today in month 3, the
      // month part gives 3 - 1 = 2 and the day is fixed at 1.
      string dateText;
      if (!cm.HasParam(param))
      {
        dateText = DEFAULT_VALUE_PERIOD_BEGIN;
      }
      else
      {
        dateText = cm.GetValue(param);
      }
      DateTime periodBegin;
      // GetAbsoluteDate's out value is used only when it returns true.
      if (!GetAbsoluteDate(dateText, out periodBegin))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
        return false;
      }
      PeriodBegin = periodBegin;

      // 終了日時
      param = PARAM_PERIOD_END;
      // The default "-0y-1mee" resolves to the last day of the previous month, so with both
      // defaults the range covers that whole month.
      if (!cm.HasParam(param))
      {
        dateText = DEFAULT_VALUE_PERIOD_END;
      }
      else
      {
        dateText = cm.GetValue(param);
      }
      DateTime periodEnd;
      if (!GetAbsoluteDate(dateText, out periodEnd))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
        return false;
      }
      // Makes the end inclusive by moving it to the last millisecond of the chosen day, one day
      // minus 1 ms after its midnight.
      PeriodEnd = periodEnd.AddDays(1).AddMilliseconds(-1);

      // 結果ファイル出力先ディレクトリパス
      param = PARAM_OUTPUT_DIRECTORY;
      if (!cm.HasParam(param))
      {
        OutputDirectory = DEFAULT_VALUE_OUTPUT_DIRECTORY;
      }
      else
      {
        OutputDirectory = cm.GetValue(param);
      }

      // The directory must already exist; it is not created.
      if (!System.IO.Directory.Exists(OutputDirectory))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
        return false;
      }

      // VM性能データのサンプリング間隔
      param = PARAM_SAMPLING_INTERVAL;
      // dateText is reused for the interval text. The default "-1" always parses, and any int,
      // negative included, is accepted.
      if (!cm.HasParam(param))
      {
        dateText = DEFAULT_VALUE_SAMPLING_INTERVAL;
      }
      else
      {
        dateText = cm.GetValue(param);
      }
      int samplingInterval;
      if (!int.TryParse(dateText, out samplingInterval))
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
        return false;
      }
      SamplingInterval = samplingInterval;


      // 出力するシート
      param = PARAM_SHEET;
      // The sheet, vm and group lists stay null when their parameter is absent. "-vm:a -vm:b"
      // gives a list of "a" and "b". These are the lists held by cm, not copies.
      if (cm.HasParam(param))
      {
        SheetList = cm.GetValueList(param);
      }

      // 生成対象とするVM名
      param = PARAM_VM_NAME;
      if (cm.HasParam(param))
      {
        VmNameList = cm.GetValueList(param);
      }

      // 出力する性能カウンタ―グループ
      param = PARAM_COUNTER_GROUP;
      if (cm.HasParam(param))
      {
        CounterGroupList = cm.GetValueList(param);
      }

      // サマリーグラフで表示するCPUのカウンターID
      param = PARAM_SUMMARY_CPUID;
      // ulong.TryParse with default style reads decimal only, so a hex form like "0x5" is
      // rejected. Passing the default memory ID explicitly therefore takes the decimal 65611.
      if (cm.HasParam(param))
      {
        ulong CounterID;
        if (!ulong.TryParse(cm.GetValue(param), out CounterID))
        {
          LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
          return false;
        }
        SummaryCpuID = CounterID;
      }
      else
      {
        SummaryCpuID = DEFAULT_VALUE_SUMMARY_CPUID;
      }

      // サマリーグラフで表示するメモリのカウンターID
      param = PARAM_SUMMARY_MEMORYID;
      if (cm.HasParam(param))
      {
        ulong CounterID;
        if (!ulong.TryParse(cm.GetValue(param), out CounterID))
        {
          LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
          return false;
        }
        SummaryMemoryID = CounterID;
      }
      else
      {
        SummaryMemoryID = DEFAULT_VALUE_SUMMARY_MEMORYID;
      }

      // サマリーグラフで表示するディスクのカウンターID
      param = PARAM_SUMMARY_DISKID;
      if (cm.HasParam(param))
      {
        ulong CounterID;
        if (!ulong.TryParse(cm.GetValue(param), out CounterID))
        {
          LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
          return false;
        }
        SummaryDiskID = CounterID;
      }
      else
      {
        SummaryDiskID = DEFAULT_VALUE_SUMMARY_DISKID;
      }

      // サマリーグラフで表示するネットワークのカウンターID
      param = PARAM_SUMMARY_NETWORKID;
      if (cm.HasParam(param))
      {
        ulong CounterID;
        if (!ulong.TryParse(cm.GetValue(param), out CounterID))
        {
          LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", param, cm.GetValue(param));
          return false;
        }
        SummaryNetworkID = CounterID;
      }
      else
      {
        SummaryNetworkID = DEFAULT_VALUE_SUMMARY_NETWORKID;
      }

      // The four IDs must be pairwise distinct. Each is compared with those before it in the order
      // CPU, memory, disk, network. For example, "-diskid:5" clashes with the default CPU ID 5 and
      // the error names "diskid", the later of the pair.
      List<ulong> CounterIDFieldList = new List<ulong>();
      if (!CounterIDFieldList.Contains(SummaryCpuID))
      {
        CounterIDFieldList.Add(SummaryCpuID);
      }
      else
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", PARAM_SUMMARY_CPUID, cm.GetValue(PARAM_SUMMARY_CPUID));
        return false;
      }

      if (!CounterIDFieldList.Contains(SummaryMemoryID))
      {
        CounterIDFieldList.Add(SummaryMemoryID);
      }
      else
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", PARAM_SUMMARY_MEMORYID, cm.GetValue(PARAM_SUMMARY_MEMORYID));
        return false;
      }

      if (!CounterIDFieldList.Contains(SummaryDiskID))
      {
        CounterIDFieldList.Add(SummaryDiskID);
      }
      else
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", PARAM_SUMMARY_DISKID, cm.GetValue(PARAM_SUMMARY_DISKID));
        return false;
      }

      if (!CounterIDFieldList.Contains(SummaryNetworkID))
      {
        CounterIDFieldList.Add(SummaryNetworkID);
      }
      else
      {
        LastErrorMessage = String.Format(BomVmReportCreater.Properties.Resources.ERROR_INVALID_PARAM, "", PARAM_SUMMARY_NETWORKID, cm.GetValue(PARAM_SUMMARY_NETWORKID));
        return false;
      }

      // Every parameter passed its check; the properties now hold the parsed values or their
      // defaults.
      return true;
    }
    #endregion


    /**************************************************************************
     * 処理AP                                                                 *
     **************************************************************************/
    #region 処理AP
    /// <summary>
    /// コマンドラインから指定された日付文字列を絶対指定形式の日付に変換します
    /// </summary>
    /// <param name="relativeDate">コマンドラインから指定された日付文字列</param>
    /// <returns>変換された日付</returns>
    private bool GetAbsoluteDate(string relativeDate, out DateTime absoluteDate)
    {
      // Year, month and day each come as absolute digits or an offset from today. The year is four
      // digits or ±Ny, the month two digits or ±Nm, and the day two digits, ±Nd or "ee" for month
      // end. The method returns false when the whole pattern fails or anything throws, such as
      // month "13", day "31" in a 30-day month or an offset too large for int. The out value is
      // then not meaningful.
      absoluteDate = DateTime.Today;

      Regex regexYMD = new Regex(@"^((?:[0-9]{4})|(?:[+-][0-9]+y))((?:[0-9]{2})|(?:[+-][0-9]+m))((?:[0-9]{2})|(?:[+-][0-9]+d)|(?:ee))$");
      try
      {
        Match mYMD = regexYMD.Match(relativeDate);
        if (!mYMD.Success)
          return false;

        string textY = mYMD.Groups[1].Value;
        string textM = mYMD.Groups[2].Value;
        string textD = mYMD.Groups[3].Value;
        int year = 0;
        int diffYear = 0;
        int month = 0;
        int diffMonth = 0;
        int day = 0;
        int diffDay = 0;
        // A year that is not a plain integer must be the ±Ny form. Its base is today's year and
        // its offset is signed, so "+2y" gives diffYear 2.
        if (!int.TryParse(textY, out year))
        {
          Regex regexRelativeY = new Regex(@"^([+-])([0-9]+)y$");
          Match mRelativeY = regexRelativeY.Match(textY);
          if (!mRelativeY.Success)
            return false;
          year = DateTime.Today.Year;
          diffYear = (mRelativeY.Groups[1].Value == "-" ? -1 : 1) * int.Parse(mRelativeY.Groups[2].Value);
        }
        // Same rule as the year: "-1m" means today's month with diffMonth -1.
        if (!int.TryParse(textM, out month))
        {
          Regex regexRelativeM = new Regex(@"^([+-])([0-9]+)m$");
          Match mRelativeM = regexRelativeM.Match(textM);
          if (!mRelativeM.Success)
            return false;
          month = DateTime.Today.Month;
          diffMonth = (mRelativeM.Groups[1].Value == "-" ? -1 : 1) * int.Parse(mRelativeM.Groups[2].Value);
        }
        // A day that is neither an integer nor ±Nd can only be "ee" here, since the outer pattern
        // already matched. It is marked by day = -1.
        if (!int.TryParse(textD, out day))
        {
          Regex regexRelativeD = new Regex(@"^([+-])([0-9]+)d$");
          Match mRelativeD = regexRelativeD.Match(textD);
          if (mRelativeD.Success)
          {
            day = DateTime.Today.Day;
            diffDay = (mRelativeD.Groups[1].Value == "-" ? -1 : 1) * int.Parse(mRelativeD.Groups[2].Value);
          }
          else
          {
            day = -1;
          }
        }

        // Tells a relative day such as "+5d", which starts from today's day, from an absolute
        // "15", which is set only after the year and month shifts.
        bool relativeDay = textD.EndsWith("d");
        if (day != -1)
        {
          // An absolute day starts at 1 so the shifts below act on a day every month has. A
          // relative day starts at today's day, and AddMonths clamps it to the end of a shorter
          // month.
          absoluteDate = new DateTime(year, month, relativeDay ? day : 1);
        }
        else
        {
          absoluteDate = new DateTime(year, month, 1);
        }

        // Year, then month, then day are applied, so "-0y-1m+3d" steps back one month from today
        // and then forward three days.
        absoluteDate = absoluteDate.AddYears(diffYear);
        absoluteDate = absoluteDate.AddMonths(diffMonth);
        if (day != -1 && !relativeDay)
        {
          // The absolute day is applied after the shifts, so a day too large for the resulting
          // month throws and the method returns false.
          absoluteDate = new DateTime(absoluteDate.Year, absoluteDate.Month, day);
        }
        absoluteDate = absoluteDate.AddDays(diffDay);

        // For "ee", the date is on day 1 of the target month here. One month forward and one day
        // back gives its last day, for example 29 for month 2 of a leap year.
        if (day == -1)
        {
          absoluteDate = absoluteDate.AddMonths(1);
          absoluteDate = absoluteDate.AddDays(-1);
        }
      }
      catch
      {
        return false;
      }
      return true;
    }
    #endregion
  }
}
