/*
 * Maps a monitoring entry (kind, object name, value name, option string) to a comment category,
 * and holds template and text records keyed by that category. CommentTemplate.GetType classifies
 * the entry: it tests fixed strings and regular expressions in a fixed order and returns the first
 * category that fits, or NONE. CommentOutlineTemplate stores a status, four string fields and a
 * format string. Its CheckRange evaluates a condition string made of an operator and a digit run
 * against a number, and logs a warning through Logger when the condition cannot be parsed.
 * CommentText pairs a category with a kind label and a format string.
 */
using System;
using System.Text.RegularExpressions;

namespace ReportCreater
{
    /// <summary>
    /// コメント一覧
    /// </summary>
    internal class CommentTemplate
    {
        /// <summary>
        /// GetType returns either NONE or one of the fourteen monitoring categories from Cpu
        /// through LinuxPacketLoss. The members from Outline onward are never produced by GetType.
        /// </summary>
        public enum Type
        {
            NONE,
            Cpu,
            Memory,
            VMemory,
            DiskStress,
            Disk,
            NetTraffic,
            PacketLoss,
            LinuxCpu,
            LinuxMemory,
            LinuxVMemory,
            LinuxDiskStress,
            LinuxDisk,
            LinuxNetTraffic,
            LinuxPacketLoss,
            Outline,
            General,
            Summary,
            CheckupComparison,
            DetailChart,
            SystemBasicInfo,
            DiffDeviceSoftware,
            Device,
            Software,
            ProcessDetail,
            SqlServer,
            DiskQuota,
            EventLogSummary,
            SecurityLogDetail,
        };

        /// <summary>
        /// タイプ
        /// </summary>
        public Type TmplType;

        /// <summary>
        /// ステータス
        /// </summary>
        public CommentTemplateState TmplStatus;

        /// <summary>
        /// 廃止予定
        /// </summary>
        public int StartAvr;

        /// <summary>
        /// 廃止予定
        /// </summary>
        public int EndAvr;

        /// <summary>
        /// 廃止予定
        /// </summary>
        public int StartMax;

        /// <summary>
        /// 廃止予定
        /// </summary>
        public int EndMax;

        /// <summary>
        /// 概況コメント用テンプレートのフォーマット
        /// </summary>
        public string CommentFormat;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommentTemplate(Type type, CommentTemplateState status, int startAvr, int endAvr, int startMax, int endMax, string commentFormat)
        {
            TmplType = type;
            TmplStatus = status;
            StartAvr = startAvr;
            EndAvr = endAvr;
            StartMax = startMax;
            EndMax = endMax;
            CommentFormat = commentFormat;
        }

        /// <summary>
        /// 監視情報からコメントタイプを取得
        /// </summary>
        public static Type GetType(string watchKind, string watchObjectName, string watchValueName, string watchOptionValue)
        {
            // Rules are tried from top to bottom and the first match wins, so a rule inserted
            // above an existing one can take over its inputs. String comparisons are exact and
            // case-sensitive. Windows CPU counts only the _Total instance of % Processor Time, so
            // an entry for any other instance falls through to NONE.
            if (watchKind == "CPU")
            {
                if (watchObjectName == "_Total" && watchValueName == "% Processor Time")
                {
                    return Type.Cpu;
                }
            }
            if (watchKind == "Memory")
            {
                if (watchValueName == "Available Bytes")
                {
                    return Type.Memory;
                }
            }
            if (watchKind == "Perf")
            {
                // The "Perf" kind is tested in three separate blocks: virtual memory here, and
                // network traffic and packet errors further down. A Perf object name that matches
                // none of them ends as NONE.
                if (watchObjectName == @"\Memory\% Committed Bytes In Use" && watchValueName == "CalculatedValue")
                {
                    return Type.VMemory;
                }
            }
            if (watchKind == "DiskStress")
            {
                if (watchObjectName == "_Total" && watchValueName == "% Disk Time")
                {
                    return Type.DiskStress;
                }
            }
            if (watchKind == "Disk")
            {
                // Absolute free space and percent free space both map to the same Disk category.
                if (watchValueName == "FreeSpace")
                {
                    return Type.Disk;
                }
                else if (watchValueName == "PercentFreeSpace")
                {
                    return Type.Disk;
                }
            }
            if (watchKind == "Perf")
            {
                // Regex.IsMatch is unanchored, so the pattern may appear anywhere inside the
                // object name. [^)]+ takes the instance name up to its first ')'. For example,
                // \Network Interface(eth0)\Bytes Sent/sec matches, provided the value name is
                // CalculatedValue.
                if (Regex.IsMatch(watchObjectName, @"\\Network Interface\([^)]+\)\\Bytes ((Received)|(Sent))/sec") && watchValueName == @"CalculatedValue")
                {
                    return Type.NetTraffic;
                }
            }
            // Utilization from the "Network" kind shares the NetTraffic category with the Perf
            // byte counters above.
            if (watchKind == "Network")
            {
                if (watchValueName == "% Network Utilization")
                {
                    return Type.NetTraffic;
                }
            }
            if (watchKind == "Perf")
            {
                if (Regex.IsMatch(watchObjectName, @"\\Network Interface\([^)]+\)\\Packets ((Received)|(Outbound)) Errors") && watchValueName == "CalculatedValue")
                {
                    return Type.PacketLoss;
                }
            }
            if (watchKind == "LinuxCpu")
            {
                // LoadAverage1, LoadAverage5 and LoadAverage15 all qualify. For this kind only the
                // object name is tested, not the value name.
                if (Regex.IsMatch(watchObjectName, @"\\Processor\\LoadAverage((1)|(5)|(15))"))
                {
                    return Type.LinuxCpu;
                }
            }
            if (watchKind == "LinuxMemory")
            {
                // Because the match is unanchored, MemUsed% is already caught by the MemUsed
                // alternative. Swap counters do not contain \Memory\Mem, so they reach the next
                // block and become LinuxVMemory.
                if (Regex.IsMatch(watchObjectName, @"\\Memory\\((MemFree)|(MemUsed)|(MemUsed%))"))
                {
                    return Type.LinuxMemory;
                }
            }
            if (watchKind == "LinuxMemory")
            {
                if (Regex.IsMatch(watchObjectName, @"\\Memory\\((SwapFree)|(SwapUsed)|(SwapUsed%))"))
                {
                    return Type.LinuxVMemory;
                }
            }
            if (watchKind == "LinuxDiskStress")
            {
                // Both tests must pass. The option must contain -Diff: followed by at least one
                // digit, e.g. "-Diff:60". Because && short-circuits, the option is examined only
                // after the object name has matched, and a null option throws from Regex.IsMatch
                // at that point.
                if (Regex.IsMatch(watchObjectName, @"\\Disk\(.+\)\\IORequests") && Regex.IsMatch(watchOptionValue, @"-Diff:[0-9]+"))
                {
                    return Type.LinuxDiskStress;
                }
            }
            if (watchKind == "LinuxDisk")
            {
                if (Regex.IsMatch(watchValueName, @"(MBFree)|(PercentFree)"))
                {
                    return Type.LinuxDisk;
                }
            }
            if (watchKind == "LinuxNetwork")
            {
                // Traffic requires an option containing -Diff: followed by at least one more
                // character. The error counters in the next block instead require an empty option,
                // and reading watchOptionValue.Length there throws on null.
                if (Regex.IsMatch(watchObjectName, @"\\Network\([^)]+\)\\Dev((Recv)|(Trans))Bytes") && Regex.IsMatch(watchOptionValue, @".*-Diff:.+"))
                {
                    return Type.LinuxNetTraffic;
                }
            }
            if (watchKind == "LinuxNetwork")
            {
                if(Regex.IsMatch(watchObjectName, @"\\Network\([^)]+\)\\Dev((Recv)|(Trans))Errs") && watchOptionValue.Length == 0)
                {
                    return Type.LinuxPacketLoss;
                }
            }
            // Anything unmatched, including an unknown kind, yields NONE.
            return Type.NONE;
        }
    }

    /// <summary>
    /// 概況コメント用情報
    /// </summary>
    internal class CommentOutlineTemplate
    {
        /// <summary>
        /// ステータス
        /// </summary>
        public CommentTemplateState TmplStatus;

        /// <summary>
        /// 概況コメントの数(優れている)
        /// </summary>
        public string NumOfExcelent;

        /// <summary>
        /// 概況コメントの数(b)
        /// </summary>
        public string NumOfGood;

        /// <summary>
        /// 概況コメントの数(注意)
        /// </summary>
        public string NumOfWarning;

        /// <summary>
        /// 概況コメントの数(劣っている)
        /// </summary>
        public string NumOfBad;

        /// <summary>
        /// 概況コメント用テンプレートのフォーマット
        /// </summary>
        public string CommentFormat;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommentOutlineTemplate(CommentTemplateState status, string numOfExcelent, string numOfGood, string numOfWarning, string numOfBad, string commentFormat)
        {
            TmplStatus = status;
            NumOfExcelent = numOfExcelent;
            NumOfGood = numOfGood;
            NumOfWarning = numOfWarning;
            NumOfBad = numOfBad;
            CommentFormat = commentFormat;
        }

        /// <summary>
        /// 指定された条件での比較を行い、結果を返す
        /// </summary>
        public bool CheckRange(int num, string checkString)
        {
            // The pattern is anchored and allows no spaces, so ">=3" parses but ">= 3" and "=3" do
            // not. "<" is listed before "<=". For "<=5" the first attempt fails when '=' is not a
            // digit, the regex backtracks and takes "<=", so both operators parse.
            Regex reg = new Regex(@"^((?:>=)|(?:>)|(?:==)|(?:<)|(?:<=)|(?:!=))([0-9]+)$");
            Match m = reg.Match(checkString);
            // An unparsable condition counts as not met instead of throwing.
            if (!m.Success)
            {
                Logger.Warning("解析できない文字列です。 " + checkString);
                return false;
            }

            String sym = m.Groups[1].Value;
            // The digit group has no length limit, so a number beyond the int range makes
            // int.Parse throw OverflowException.
            int val = int.Parse(m.Groups[2].Value);

            // For example, num 3 with ">=3" returns true, while num 3 with "<3" breaks out of the
            // switch and returns false.
            switch (sym)
            {
                case ">=":
                    if (num >= val)
                    {
                        return true;
                    }
                    break;

                case ">":
                    if (num > val)
                    {
                        return true;
                    }
                    break;

                case "==":
                    if (num == val)
                    {
                        return true;
                    }
                    break;

                case "<":
                    if (num < val)
                    {
                        return true;
                    }
                    break;

                case "<=":
                    if (num <= val)
                    {
                        return true;
                    }
                    break;

                case "!=":
                    if (num != val)
                    {
                        return true;
                    }
                    break;

                default:
                    Logger.Fatal("CheckRange Param Error");
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// コメントで使用する文章
    /// </summary>
    internal class CommentText
    {
        /// <summary>
        /// コメントのカテゴリ
        /// </summary>
        public CommentTemplate.Type CommentCategory;

        /// <summary>
        /// 優れている等の分類
        /// </summary>
        public string Kind;

        /// <summary>
        /// コメント用テンプレートのフォーマット
        /// </summary>
        public string CommentFormat;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommentText(CommentTemplate.Type commentCategory, string kind, string commentFormat)
        {
            CommentCategory = commentCategory;
            Kind = kind;
            CommentFormat = commentFormat;
        }
    }
}
