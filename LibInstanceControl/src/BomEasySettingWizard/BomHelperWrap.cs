/*
 * Wraps a native helper library behind static methods that encrypt and decrypt text, read license
 * key fields, check a monitor template against an instance type, and convert between a parameter
 * dictionary and a command-line string. Each managed wrapper allocates a StringBuilder or
 * string-array buffer and passes its size to the matching extern entry point. A false native
 * result becomes an empty string, a cleared detail, or an untouched dictionary. License product
 * codes are paired constants: the regular variant ends in 00 and the evaluation variant in 01.
 * IsBom6License sorts a code into the accepted subset of these constants.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace BomEasySettingWizard
{
  internal class BomHelperWrap
  {
    /// <summary>
    /// IsBom6License compares a product code against these constants. The 12xxx to 15xxx group is
    /// never accepted there, while every code from 20100 onward in this list is.
    /// </summary>
    public const uint MXH_LICENSE_BOM5_BASIC_REGULAR =            12100;   ///< BOM5 Basic OP通常ライセンス
    public const uint MXH_LICENSE_BOM5_BASIC_EVALUATION =         12101;   ///< BOM5 Basic OP評価ライセンス
    public const uint MXH_LICENSE_BOM5_ORAOP_REGULAR =            12200;   ///< BOM5 ORAOP 通常ライセンス
    public const uint MXH_LICENSE_BOM5_ORAOP_EVALUATION =         12201;   ///< BOM5 ORAOP 評価ライセンス
    public const uint MXH_LICENSE_BOM5_WTSOP_REGULAR =            12300;   ///< BOM5 WTSOP 通常ライセンス
    public const uint MXH_LICENSE_BOM5_WTSOP_EVALUATION =         12301;   ///< BOM5 WTSOP 評価ライセンス
    public const uint MXH_LICENSE_BOM5_LINUX_REGULAR =            14100;   ///< BOM5 Linux 通常ライセンス
    public const uint MXH_LICENSE_BOM5_LINUX_EVALUATION =         14101;   ///< BOM5 Linux 評価ライセンス
    public const uint MXH_LICENSE_BOM5_VMWARE_REGULAR =           15100;   ///< BOM5 VMware 通常ライセンス
    public const uint MXH_LICENSE_BOM5_VMWARE_EVALUATION =        15101;   ///< BOM5 VMware 評価ライセンス
    public const uint MXH_LICENSE_BASIC_REGULAR =                 20100;   ///< BASIC OP通常ライセンス
    public const uint MXH_LICENSE_BASIC_EVALUATION =              20101;   ///< BASIC OP評価ライセンス
    public const uint MXH_LICENSE_ORAOP_REGULAR =                 20200;   ///< ORAOP 通常ライセンス
    public const uint MXH_LICENSE_ORAOP_EVALUATION =              20201;   ///< ORAOP 評価ライセンス
    public const uint MXH_LICENSE_WTSOP_REGULAR =                 20300;   ///< WTSOP 通常ライセンス
    public const uint MXH_LICENSE_WTSOP_EVALUATION =              20301;   ///< WTSOP 評価ライセンス
    public const uint MXH_LICENSE_REPORTOP_REGULAR =              20400;   ///< 帳票OP 通常ライセンス
    public const uint MXH_LICENSE_REPORTOP_EVALUATION =           20401;   ///< 帳票OP 評価ライセンス
    public const uint MXH_LICENSE_SQLSERVER_REGULAR =             20500;   ///< ASB 通常ライセンス
    public const uint MXH_LICENSE_SQLSERVER_EVALUATION =          20501;   ///< ASB 評価ライセンス
    public const uint MXH_LICENSE_LINUX_REGULAR =                 21100;   ///< BOM6 Linux 通常ライセンス
    public const uint MXH_LICENSE_LINUX_EVALUATION =              21101;   ///< BOM6 Linux 評価ライセンス
    public const uint MXH_LICENSE_VMWARE_REGULAR =                22100;   ///< BOM6 VMware 通常ライセンス
    public const uint MXH_LICENSE_VMWARE_EVALUATION =             22101;   ///< BOM6 VMware 評価ライセンス
    public const uint MXH_LICENSE_WILDCARD_REGULAR =              32100;   ///< 統合Plugin 通常ライセンス
    public const uint MXH_LICENSE_WILDCARD_EVALUATION =           32101;   ///< 統合Plugin 評価ライセンス

    // インスタンスの制御タイプ
    public const int  MXH_INSTANCE_CON_TYPE_WILDCARD = -1;
    /// <summary>
    /// These ints have the same type as the instanceConType parameter of
    /// InstanceMatchMonitorTemplate, and with the wildcard at -1 the defined values run from -1
    /// through 3.
    /// </summary>
    public const int  MXH_INSTANCE_CON_TYPE_LOCAL = 0;
    public const int  MXH_INSTANCE_CON_TYPE_REMOTE = 1;
    public const int  MXH_INSTANCE_CON_TYPE_LINUX_OP = 2;
    public const int  MXH_INSTANCE_CON_TYPE_VMWARE_OP = 3;


    /// <summary>
    /// The buffer length travels separately from the buffer, so the native side is told it may
    /// write up to plainTextLength characters into plainText. The managed overload below passes the
    /// StringBuilder capacity as that length.
    /// </summary>
    [DllImport("BomHelperWrap.dll", EntryPoint = "fnDecrypt", CharSet = CharSet.Unicode)]
    public static extern bool Decrypt([In, MarshalAs(UnmanagedType.LPWStr)]string encodeText,
                                      [Out, MarshalAs(UnmanagedType.LPWStr)]StringBuilder plainText,
                                      [In, MarshalAs(UnmanagedType.I4)]int plainTextLength);

    /// <summary>
    /// Mirrors Decrypt: the caller owns the output StringBuilder and reports its length in
    /// encodeTextLength.
    /// </summary>
    [DllImport("BomHelperWrap.dll", EntryPoint = "fnEncrypt", CharSet = CharSet.Unicode)]
    public static extern bool Encrypt([In, MarshalAs(UnmanagedType.LPWStr)]string plainText,
                                      [Out, MarshalAs(UnmanagedType.LPWStr)]StringBuilder encodeText,
                                      [In, MarshalAs(UnmanagedType.I4)]int encodeTextLength);

    /// <summary>
    /// KeyDetail has no Out attribute, but a StringBuilder is marshalled in and out by default, so
    /// the native text reaches the caller. KeyDetailSize must not exceed that StringBuilder's
    /// capacity.
    /// </summary>
    [DllImport("BomHelperWrap.dll", EntryPoint = "fnGetLicenseKeyInfo", CharSet = CharSet.Unicode)]
    public static extern bool GetLicenseKeyInfo([In, MarshalAs(UnmanagedType.LPWStr)]string LicenseKey,
                                    [MarshalAs(UnmanagedType.U4)] out UInt32 ProductCode,
                                    [MarshalAs(UnmanagedType.U4)] out UInt32 Term,
                                    [MarshalAs(UnmanagedType.U4)] out UInt32 LicenceNum,
                                    [MarshalAs(UnmanagedType.U4)] out UInt32 AddInfo,
                                    [MarshalAs(UnmanagedType.LPWStr)]StringBuilder KeyDetail,
                                    UInt32 KeyDetailSize);

    /// <summary>
    /// Callers allocate errorMessage themselves and pass its capacity as errorMessageSize; any
    /// message comes back only through that StringBuilder.
    /// </summary>
    [DllImport("BomHelperWrap.dll", EntryPoint = "fnInstanceMatchMonitorTemplate", CharSet = CharSet.Unicode)]
    public static extern bool InstanceMatchMonitorTemplate([In, MarshalAs(UnmanagedType.I4)]int instanceConType,
                                                           [In, MarshalAs(UnmanagedType.LPWStr)]string templatePath,
                                                           [Out, MarshalAs(UnmanagedType.LPWStr)]StringBuilder errorMessage,
                                                           [In, MarshalAs(UnmanagedType.U4)]UInt32 errorMessageSize);

    /// <summary>
    /// paramArray and valueArray are parallel, with entry i of each forming one pair. size is the
    /// number of pairs, not a character count.
    /// </summary>
    [DllImport("BomHelperWrap.dll", EntryPoint = "fnMakeCommandLine", CharSet = CharSet.Unicode)]
    public static extern bool MakeCommandLine([Out, MarshalAs(UnmanagedType.LPWStr)]StringBuilder commandLine,
                                              [In, MarshalAs(UnmanagedType.I4)]int commandLineSize,
                                              [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]string[] paramArray,
                                              [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]string[] valueArray,
                                              [In, MarshalAs(UnmanagedType.I4)]int size);

    /// <summary>
    /// Both arrays are marshalled in and out, so the native side overwrites the caller's
    /// preallocated strings. numberOfElements reports how many pairs it filled.
    /// </summary>
    [DllImport("BomHelperWrap.dll", EntryPoint = "fnCommandLine2Array", CharSet = CharSet.Unicode)]
    public static extern bool CommandLine2Array([In, MarshalAs(UnmanagedType.LPWStr)]string commandLine,
                                                [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]string[] paramArray,
                                                [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]string[] valueArray,
                                                [In, MarshalAs(UnmanagedType.I4)]int size,
                                                [In, MarshalAs(UnmanagedType.I4)]int strLength,
                                                [MarshalAs(UnmanagedType.I4)]out int numberOfElements);

    /// <summary>
    /// Null or empty input returns "" without calling native code, and a failed native call also
    /// returns "", so a failure looks the same as an empty result. The capacity, 4096 by default,
    /// is the limit handed to fnDecrypt.
    /// </summary>
    public static string Decrypt(string encryptText, int plainTextLength = 4096)
    {
      if (string.IsNullOrEmpty(encryptText))
      {
        return "";
      }

      string retValue = "";
      var retBuf = new StringBuilder(plainTextLength);
      var res = BomHelperWrap.Decrypt(encryptText, retBuf, retBuf.Capacity);
      if (res)
      {
        retValue = retBuf.ToString();
      }

      return retValue;
    }

    /// <summary>
    /// 暗号化されたテキストを返却する
    /// </summary>
    /// <param name="plainText"></param>
    /// <param name="encodeTextLength"></param>
    /// <returns></returns>
    public static string Encrypt(string plainText, int encodeTextLength = 4096)
    {
      if (string.IsNullOrEmpty(plainText))
      {
        return "";
      }

      string retValue = "";
      // Same flow as Decrypt: the StringBuilder capacity is the only bound given to fnEncrypt, and
      // a false result leaves retValue as "".
      var retBuf = new StringBuilder(encodeTextLength);
      var res = BomHelperWrap.Encrypt(plainText, retBuf, retBuf.Capacity);
      if (res)
      {
        retValue = retBuf.ToString();
      }

      return retValue;
    }

    /// <summary>
    /// ライセンスキーの情報を取得する
    /// </summary>
    /// <param name="licenseKey">対象ライセンスキー</param>
    /// <param name="productCode">商品コードの格納先アドレス</param>
    /// <param name="term">期間コードの格納先アドレス</param>
    /// <param name="licenceNum">ライセンス数の格納先アドレス</param>
    /// <param name="addInfo">付加情報の格納先アドレス</param>
    /// <param name="detail">キー詳細情報文字列の格納先アドレス</param>
    /// <returns></returns>
    public static bool GetLicenseKeyInfo(string licenseKey,
                                          out UInt32 productCode,
                                          out UInt32 term,
                                          out UInt32 licenceNum,
                                          out UInt32 addInfo,
                                          out string detail)
    {
      // Detail text is limited to this 4096-character buffer. On failure detail becomes "", but
      // the four numeric out values still hold whatever the native call returned in them.
      var buf = new StringBuilder(4096);
      var size = (UInt32)buf.Capacity;

      var res = BomHelperWrap.GetLicenseKeyInfo(licenseKey, out productCode, out term, out licenceNum, out addInfo, buf, size);
      if (res)
      {
        detail = buf.ToString();
      }
      else
      {
        detail = "";
      }

      return res;
    }

    /// <summary>
    /// 取得したパラメータから標準コマンドライン文字列を生成する
    /// </summary>
    /// <param name="paramValues">パラメータと値のペア</param>
    /// <param name="bufferSize">バッファサイズ</param>
    /// <returns></returns>
    public static string MakeCommandLine(Dictionary<string, string> paramValues, int bufferSize=4096)
    {
      // Flattens the dictionary into parallel arrays in enumeration order. For example,
      // {"a":"1","b":"2"} gives keys ["a","b"] and values ["1","2"] with size 2. The native side
      // then writes the command line into a buffer of bufferSize characters.
      var buf = new StringBuilder(bufferSize);
      var keys = new string[paramValues.Count];
      var values = new string[paramValues.Count];
      int idx = 0;
      foreach (var pair in paramValues)
      {
        keys[idx] = pair.Key;
        values[idx] = pair.Value;
        idx++;
      }

      // A null paramValues has already thrown at paramValues.Count above. On a false result the
      // method returns "" rather than any partial buffer contents.
      var res = MakeCommandLine(buf, buf.Capacity, keys, values, paramValues.Count);
      for (int i = 0; i < keys.Length; i++)
      {
        keys[i] = null;
        values[i] = null;
      }
      keys = null;
      values = null;
      return res ? buf.ToString() : "";
    }

    /// <summary>
    /// 任意のコマンドラインパラメータ文字列を配列に変換して辞書として出力する
    /// </summary>
    /// <param name="commandLine">対象コマンドラインパラメータ文字列</param>
    /// <param name="paramValue">結果</param>
    /// <param name="elementCount">パラメータと値のペアの最大対象群</param>
    /// <param name="stringBufferSize">コマンドラインパラメータ文字列バッファサイズ</param>
    /// <returns></returns>
    public static bool CommandLine2Array(string commandLine, Dictionary<string, string> paramValue, int elementCount = 256, int stringBufferSize = 4096)
    {
      var keys = new string[elementCount];
      var values = new string[elementCount];
      int numberOfElements = 0;

      // Each slot is filled with stringBufferSize spaces, so the marshalled in/out string gives
      // the native code a buffer of that length to write into.
      for (int i = 0; i < keys.Length; i++)
      {
        keys[i] = new StringBuilder().Append(' ', stringBufferSize).ToString();
        values[i] = new StringBuilder().Append(' ', stringBufferSize).ToString();
      }

      var ret = CommandLine2Array(commandLine, keys, values, elementCount, stringBufferSize,
        out numberOfElements);

      if (ret)
      {
        // The dictionary is cleared only on success, so after a failure the caller's existing
        // entries stay as they were. Add throws ArgumentException if the parsed output repeats a
        // key.
        paramValue.Clear();
        for (int i = 0; i < numberOfElements; i++)
        {
          // The native text ends at a terminator inside the space-padded string, so only the part
          // before the first '\0' is kept. For example, "abc\0   ..." becomes "abc".
          paramValue.Add(keys[i].Split('\0')[0], values[i].Split('\0')[0]);
        }
      }

      for (int i = 0; i < keys.Length; i++)
      {
        keys[i] = null;
        values[i] = null;
      }
      keys = null;
      values = null;

      return ret;
    }
    
    /// <summary>
    /// ライセンスコードが今回の対象ライセンスか否か
    /// </summary>
    /// <param name="productCode"></param>
    /// <returns></returns>
    public static bool IsNowBomLicense(UInt32 productCode)
    {
      // The current target license set is whatever IsBom6License accepts, so retargeting means
      // changing only this call.
      return BomHelperWrap.IsBom6License(productCode);
    }

    /// <summary>
    /// ライセンスコードが今回の対象ライセンスか否か
    /// </summary>
    /// <param name="productCode"></param>
    /// <returns></returns>
    public static bool IsBom6License(UInt32 productCode)
    {
      Boolean ret = false;

      // Returns true for the 16 listed codes and false for any other value. For example, 20401
      // gives true, while 12100, 15101 or an unknown code gives false.
      switch (productCode)
      {
        case MXH_LICENSE_BASIC_REGULAR:
        case MXH_LICENSE_BASIC_EVALUATION:
        case MXH_LICENSE_ORAOP_REGULAR:
        case MXH_LICENSE_ORAOP_EVALUATION:
        case MXH_LICENSE_WTSOP_REGULAR:
        case MXH_LICENSE_WTSOP_EVALUATION:
        case MXH_LICENSE_REPORTOP_REGULAR:
        case MXH_LICENSE_REPORTOP_EVALUATION:
        case MXH_LICENSE_SQLSERVER_REGULAR:
        case MXH_LICENSE_SQLSERVER_EVALUATION:
        case MXH_LICENSE_LINUX_REGULAR:
        case MXH_LICENSE_LINUX_EVALUATION:
        case MXH_LICENSE_VMWARE_REGULAR:
        case MXH_LICENSE_VMWARE_EVALUATION:
        case MXH_LICENSE_WILDCARD_REGULAR:
        case MXH_LICENSE_WILDCARD_EVALUATION:
          ret = true;
          break;

        default:
          ret = false;
          break;
      }

      return ret;
    }
  }
}
