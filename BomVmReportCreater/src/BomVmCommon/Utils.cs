/*
 * Converts between numbers and strings that carry a power-of-1024 magnitude prefix, converts Unix
 * seconds to and from local DateTime, picks chart sampling intervals and parses hardware readings.
 * PerfDataToSiPrefixString chains the prefix helpers. It formats value and unit into one string,
 * ToValueWithoutSiPrefix parses that back into a plain number plus the remaining unit text, and
 * ToStringWithSiPrefix reformats the number with a chosen or automatically selected prefix. The
 * class holds no state, so results depend only on the arguments and on the current culture and
 * time zone.
 */
using System;
using System.Text.RegularExpressions;

namespace BomVmCommon
{
    static class Utils
    {
        /// <summary>
        /// SI接頭語
        /// </summary>
        public enum SiPrefix
        {
            /// <summary>
            /// 自動選択
            /// </summary>
            SP_AUTO = -1,
            /// <summary>
            /// 接頭語なし
            /// </summary>
            SP_NONE = 0,
            /// <summary>
            /// K
            /// </summary>
            SP_K = 1,
            /// <summary>
            /// M
            /// </summary>
            SP_M = 2,
            /// <summary>
            /// G
            /// </summary>
            SP_G = 3,
            /// <summary>
            /// T
            /// </summary>
            SP_T = 4,
            /// <summary>
            /// P
            /// </summary>
            SP_P = 5,
            /// <summary>
            /// E
            /// </summary>
            SP_E = 6,
            /// <summary>
            /// Z
            /// </summary>
            SP_Z = 7,
            /// <summary>
            /// Y
            /// </summary>
            SP_Y = 8,
            SP_MAX = 9,
        }

        /// <summary>
        /// 値と単位から SI 接頭語を考慮した文字列を取得します。
        /// </summary>
        /// <param name="value">取得対象の値</param>
        /// <param name="unit">単位</param>
        /// <param name="systemUnits">表示単位</param>
        /// <param name="format">書式指定文字列</param>
        /// <returns>値を変換した文字列</returns>
        public static string PerfDataToSiPrefixString(double value, string unit, SiPrefix systemUnits = SiPrefix.SP_AUTO, string format = "0")
        {
            // Example: value 1536, unit "KB" and format "0" give "1536 KB"; the prefix letter
            // inside the unit is what later lets the number be rescaled.
            var org = string.Format("{0:" + format + "} {1}", value, unit);
            string units;
            // Parsing the string back turns "1536 KB" into 1536 * 1024 = 1572864 with units "B",
            // so the magnitude is recomputed from the base unit.
            value = ToValueWithoutSiPrefix(org, out units);
            // An empty remainder means the unit was empty or consisted only of a prefix letter;
            // the formatted string is then returned as it stands.
            if ("" != units)
            {
                // ToStringWithSiPrefix ends with the prefix letter, so appending the remainder
                // rebuilds the unit: 1572864 in auto mode becomes "1536 K" and then "1536 KB".
                org = ToStringWithSiPrefix(value, systemUnits, format) + units;
            }
            return org;
        }

        public static SiPrefix GetSiPrefix(string valueString)
        {
            // Match searches the whole string for the first run of digits, commas and dots, with
            // an optional sign just before it, then spaces and one optional uppercase prefix
            // letter; a lowercase "k" is not treated as a prefix.
            var regex = new Regex(@"([+-])?([0-9,.]+) *([KMGTPEZY])?(.*)");
            var match = regex.Match(valueString);

            if (!match.Success)
            {
                return SiPrefix.SP_NONE;
            }

            // When the match has no prefix letter, no case fires and SP_AUTO is returned, while a
            // string with no digits at all returns SP_NONE.
            var si = SiPrefix.SP_AUTO;

            switch (match.Groups[3].Value)
            {
                case "K":
                    si = SiPrefix.SP_K;
                    break;
                case "M":
                    si = SiPrefix.SP_M;
                    break;
                case "G":
                    si = SiPrefix.SP_G;
                    break;
                case "T":
                    si = SiPrefix.SP_T;
                    break;
                case "P":
                    si = SiPrefix.SP_P;
                    break;
                case "E":
                    si = SiPrefix.SP_E;
                    break;
                case "Z":
                    si = SiPrefix.SP_Z;
                    break;
                case "Y":
                    si = SiPrefix.SP_Y;
                    break;
            }

            return si;
        }

        /// <summary>
        /// SI 接頭語付きの文字列を SI 接頭語なしの文字列に変換する
        /// </summary>
        /// <param name="valueString">変換する文字列</param>
        /// <param name="units">単位部分を変える場合は変数に格納されます</param>
        /// <returns>変換後の数値</returns>
        public static double ToValueWithoutSiPrefix(string valueString, out string units)
        {
            // Same pattern as GetSiPrefix; text before the number is skipped, and group 4 keeps
            // everything after the prefix letter as the unit.
            var regex = new Regex(@"([+-])?([0-9,.]+) *([KMGTPEZY])?(.*)");
            var match = regex.Match(valueString);

            if (!match.Success)
            {
                // Input with no digits gives the caller double.MinValue and a null unit instead of
                // an exception.
                units = null;
                return double.MinValue;
            }

            // Commas are dropped as thousands separators before parsing, so "1,536" reads as 1536;
            // double.Parse then applies the current culture.
            var retVal = double.Parse(match.Groups[2].Value.Replace(",", ""));
            retVal *= match.Groups[1].Value == "-" ? -1 : 1;
            switch (match.Groups[3].Value)
            {

                case "K":
                    // Multipliers are powers of 1024, not 1000: "2 M" gives 2 * 1048576 = 2097152.
                    retVal *= (1024);
                    break;
                case "M":
                    retVal *= (1024 * 1024); // 1024^2;
                    break;
                case "G":
                    retVal *= (1024 * 1024 * 1024); //1024^3
                    break;
                case "T":
                    // From T upward the product exceeds int range, so the literals switch to long,
                    // and from Z upward to double because 1024^7 exceeds long.
                    retVal *= (1024L * 1024 * 1024 * 1024);
                    break;
                case "P":
                    retVal *= (1024L * 1024 * 1024 * 1024 * 1024);
                    break;
                case "E":
                    retVal *= (1024L * 1024 * 1024 * 1024 * 1024 * 1024);
                    break;
                case "Z":
                    retVal *= (1024d * 1024 * 1024 * 1024 * 1024 * 1024 * 1024);
                    break;
                case "Y":
                    retVal *= (1024d * 1024 * 1024 * 1024 * 1024 * 1024 * 1024 * 1024);
                    break;
            }
            // units is the text after the prefix letter exactly as captured, including any
            // trailing spaces.
            units = match.Groups[4].Value;

            return retVal;
        }

        /// <summary>
        /// SI 接頭語なしの数値を SI 接頭語付きの文字列に変換する
        /// </summary>
        /// <param name="value">変換対象の数値</param>
        /// <param name="systemUnits">表示単位</param>
        /// <param name="format">書式</param>
        /// <returns>変換後の文字列</returns>
        public static string ToStringWithSiPrefix(double value, SiPrefix systemUnits = SiPrefix.SP_AUTO, string format = "0")
        {
            // SI 規格による接頭語を基準に選択する
            if (systemUnits == SiPrefix.SP_AUTO) {
                // Auto mode starts with no prefix and takes the largest prefix for which the value
                // exceeds ten times its power of 1024; negative values never pass a threshold and
                // keep no prefix.
                systemUnits = SiPrefix.SP_NONE;
                for (SiPrefix i = SiPrefix.SP_Y; (int)i > 0; --i)
                {
                    // 1.0G は 1024x1024x1024x1.0 = 1073741824.0 になる
                    // 1.0G より大きい場合で、少なくとも安全係数の分だけ大きい場合は G 表示にする
                    // 10 の部分は上下限付近のステータス値が安定しない点を考慮した安全係数。
                    if (value > 10 * Math.Pow(1024, (int)i))
                    {
                        systemUnits = i;
                        break;
                    }
                }
            }

            // base^pow で割り算
            var pow = Math.Pow(1024, (int)systemUnits);
            // An explicit prefix is applied as given, even when it makes the shown number very
            // small or very large.
            var unitStr = "";

            switch (systemUnits)
            {
                case SiPrefix.SP_K:
                    unitStr = "K";
                    break;
                case SiPrefix.SP_M:
                    unitStr = "M";
                    break;
                case SiPrefix.SP_G:
                    unitStr = "G";
                    break;
                case SiPrefix.SP_T:
                    unitStr = "T";
                    break;
                case SiPrefix.SP_P:
                    unitStr = "P";
                    break;
                case SiPrefix.SP_E:
                    unitStr = "E";
                    break;
                case SiPrefix.SP_Z:
                    unitStr = "Z";
                    break;
                case SiPrefix.SP_Y:
                    unitStr = "Y";
                    break;
            }

            // The result always has a space after the number and ends with the letter, or with
            // that space alone when no prefix applies, as in "50 ".
            return string.Format("{0:" + format + "} {1}", value / pow, unitStr);
        }

        /// <summary>
        /// TimeValue (long型) から DateTime への変換
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime ToDateTimeFromTime_t(ulong time)
        {
            // The epoch is built with Unspecified kind, which ToLocalTime treats as UTC, so the
            // seconds are read as UTC and shifted into the local time zone.
            return new DateTime(1970, 1, 1).AddSeconds(time).ToLocalTime();
        }

        /// <summary>
        /// DateTimeからTimeValue (long型)への変換
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static ulong ToTime_t(DateTime time)
        {
            // Subtracting the epoch expressed in local time gives seconds for a local argument;
            // fractions are floored, and a time before the epoch gives a negative number that
            // Convert.ToUInt64 rejects with OverflowException.
            return Convert.ToUInt64(Math.Floor((time - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds));
        }

        /// <summary>
        /// グラフのスケールに対して取得間隔が一定量以上であるかチェックする
        ///
        /// グラフの情報ではパフォーマンス情報の取得間隔の情報をもっていないため、
        /// 具体的な値は、呼び出し元が管理する。
        /// </summary>
        /// <param name="scaleSec">このクラスで扱う時間のスケール</param>
        /// <param name="intervalSec">パフォーマンス情報の取得間隔</param>
        /// <param name="maxPointCount">1つのグラフに表示する最大要素数</param>
        /// <param name="maxIntervalSec">scaleを満たす最大の取得間隔(チェックエラー時のみ)</param>
        /// <returns>OKならtrue, 一定量以下なら false</returns>
        public static bool CheckSamplingInterval(int scaleSec, int intervalSec, int maxPointCount, out int maxIntervalSec)
        {
            // Integer division: a scale of 86400 s at an interval of 60 s gives 1440 points; an
            // intervalSec of zero throws DivideByZeroException.
            int countOfDots = scaleSec / intervalSec;
            if (maxPointCount < countOfDots)
            {
                // With maxPointCount 200 that example reports 86400 / 200 = 432 s and returns
                // false.
                maxIntervalSec = scaleSec / maxPointCount;
                return false;
            }

            maxIntervalSec = intervalSec;
            return true;
        }

        /// <summary>
        /// グラフのスケールに対して適切な取得間隔を算出する
        /// </summary>
        /// <param name="beginDateTime">開始日時</param>
        /// <param name="endDateTime">終了日時</param>
        /// <param name="maxPoint">1つのグラフに表示する最大要素数</param>
        /// <returns>適切な取得間隔</returns>
        public static int CalculateSamplingInterval(DateTime beginDateTime, DateTime endDateTime, int maxPoint = 200)
        {
            // An end before the begin gives a negative span, which the first candidate already
            // accepts, so 60 seconds is returned.
            TimeSpan span = endDateTime - beginDateTime;
            return CalculateSamplingInterval(span, maxPoint);
        }

        /// <summary>
        /// グラフのスケールに対して適切な取得間隔を算出する
        /// </summary>
        /// <param name="span">表示期間</param>
        /// <param name="maxPoint">1つのグラフに表示する最大要素数</param>
        /// <returns>適切な取得間隔</returns>
        public static int CalculateSamplingInterval(TimeSpan span, int maxPoint)
        {
            // 取得間隔リスト(min)
            int[] dilist = {  1,  2,  5, 10, 15, 30, // 1:00, 2:00, 5:00, 10:00, 15:00, 30:00
                60, 120, 240, 360, 720, 1440, 2880}; // 時や日単位

            //最大表示点数に収まる最小要素数をリストから検索する。
            foreach (int di in dilist)
            {
                // Candidates are minutes tried from the smallest, so the first that keeps the
                // point count under maxPoint wins: a 1440-minute day with maxPoint 200 fails 1, 2
                // and 5 (288 points) and returns 10 * 60 = 600 seconds; spans beyond 2880 *
                // maxPoint minutes fall through to one week.
                if (span.TotalMinutes / di < maxPoint)
                {
                    return di * 60;
                }
            }

            //まったく収まらない場合は、週単位で表示
            return 60 * 60 * 24 * 7;
        }

        public static double HardwareValueFromCurrentReading(string stringValue, out string unit)
        {
            // Lazily skips leading non-numeric text, then takes an optionally negative number and
            // the rest as the unit: "Temp: -12.5 C" gives -12.5 and "C".
            var regex = new Regex(@"[^0-9,.]*?(-?[0-9,.]+) *(.*)");
            var match = regex.Match(stringValue);

            if (!match.Success)
            {
                // Input without a number yields 0 with a null unit.
                unit = null;
                return 0;
            }

            // Commas are removed before parsing and the unit is trimmed, so "1,200 RPM" gives 1200
            // and "RPM".
            var retVal = double.Parse(match.Groups[1].Value.Replace(",", ""));
            unit = match.Groups[2].Value.Trim();

            return retVal;
        }
    }
}
