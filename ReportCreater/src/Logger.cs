/*
 * Asynchronous file logger. Callers filter entries against the current level and enqueue formatted
 * entries. A single writer thread, started by the static constructor, dequeues the entries in
 * order and appends each one to a per-day text file, echoing the message to the console. The queue
 * is the state shared between threads, and each access to it in this class is made under syncRoot.
 * An entry with level None is the stop signal: WaitForWrite enqueues it and waits for the queue to
 * drain, after which the writer thread ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace ReportCreater
{
    /// <summary>
    /// ロガー
    /// </summary>
    public static class Logger
    {
        #region キューデータ定義
        /// <summary>
        /// ロギングキューに送るデータ
        /// </summary>
        private class QueueData
        {
            public DateTime Time
            {
                get;
                private set;
            }

            public LogLevel Level
            {
                get;
                private set;
            }

            public string Message
            {
                get;
                private set;
            }

            /// <summary>
            /// The time is taken and the message formatted when the entry is created, on the
            /// caller's thread. The log therefore shows when the call was made rather than when it
            /// was written, and a malformed format string throws FormatException to the caller
            /// rather than inside the writer.
            /// </summary>
            public QueueData(LogLevel logLevel, string format, params object[] args)
            {
                Time = DateTime.Now;
                Level = logLevel;
                Message = string.Format(format, args);
            }
        }
        #endregion

        #region ログレベル定義
        /// <summary>
        /// Order matters to the filter methods. A configured level enables itself and every level
        /// listed before it; for example, Info enables Fatal, Error, Warning and Info but not Debug
        /// or Trace. As a threshold, None turns all output off; as an entry level, it stops the
        /// writer.
        /// </summary>
        public enum LogLevel
        {
            None,
            Fatal,
            Error,
            Warning,
            Info,
            Debug,
            Trace
        };
        #endregion

        #region ロギングキュー、排他切り替えオブジェクト、ログレベル定数、保存ディレクトリ
        /// <summary>
        /// FIFO shared between the calling threads and the writer thread, always accessed under
        /// lock (syncRoot).
        /// </summary>
        private static Queue<QueueData> logQueue = new Queue<QueueData>();
        private static object syncRoot = new Object();
        /// <summary>
        /// The threshold stays at Warning until SetLogLevel is called.
        /// </summary>
        private static LogLevel logLevel = LogLevel.Warning;
        private static string folderPath = "C:\\";
        #endregion

        #region ロギングスレッド
        private static Thread writeThread = null;
        #endregion

        #region 静的コンストラクタ
        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static Logger()
        {
            // The loop takes at most one entry per pass under the lock and sleeps 100 ms only when
            // the queue was empty, so a backlog drains without pauses. File writing happens
            // outside the lock, so callers can keep enqueueing while a write is in progress.
            writeThread = new Thread(new ThreadStart(
                () =>
                {
                    while (true)
                    {
                        // キューからデータを取り出す
                        QueueData queueData = null;
                        lock (syncRoot)
                        {
                            if (logQueue.Count > 0)
                            {
                                queueData = logQueue.Dequeue();
                            }
                        }

                        // データが有る場合
                        if (queueData != null)
                        {
                            // A None entry ends the loop, so entries queued after it are never
                            // written.
                            if (queueData.Level == LogLevel.None)
                            {
                                // 終了要求
                                break;
                            }
                            else
                            {
                                // ログファイルへ出力
                                WriteToFile(queueData.Time, queueData.Level, queueData.Message);
                            }
                        }
                        // 取り出せない場合
                        else
                        {
                            // 100ms待機
                            Thread.Sleep(100);
                        }
                    }
                }
            ));
            // IsBackground is not set, so this is a foreground thread and it keeps running until
            // it reads a None entry.
            writeThread.Start();
        }
        #endregion

        #region ログレベル変更
        /// <summary>
        /// ログレベルを設定
        /// </summary>
        /// <param name="logLevel">ログレベル</param>
        public static void SetLogLevel(LogLevel logLevel)
        {
            // The field is read without a lock by the filter methods, so the new level applies to
            // log calls made after this assignment.
            Logger.logLevel = logLevel;
        }

        /// <summary>
        /// ログレベルを設定
        /// </summary>
        /// <param name="logLevel">ログレベル</param>
        public static void SetLogLevel(string logLevel)
        {
            // Matching is case-insensitive, and "info" and "information" both mean Info. Any other
            // text, including "none", resets the level to Warning. A null argument throws on
            // ToLower.
            switch (logLevel.ToLower())
            {
                case "fatal":
                    Logger.logLevel = LogLevel.Fatal;
                    break;

                case "error":
                    Logger.logLevel = LogLevel.Error;
                    break;

                case "warning":
                    Logger.logLevel = LogLevel.Warning;
                    break;

                case "info":
                case "information":
                    Logger.logLevel = LogLevel.Info;
                    break;

                case "debug":
                    Logger.logLevel = LogLevel.Debug;
                    break;

                case "trace":
                    Logger.logLevel = LogLevel.Trace;
                    break;

                default:
                    Logger.logLevel = LogLevel.Warning;
                    break;
            }
        }
        #endregion

        #region ログ出力先変更
        /// <summary>
        /// ログファイルのフォルダパスを設定
        /// </summary>
        /// <param name="folderPath">ログファイルのフォルダパス</param>
        public static void SetFolder(string folderPath)
        {
            // WriteToFile reads the folder on every write, so entries still waiting in the queue
            // also go to the new folder.
            Logger.folderPath = folderPath;
        }
        #endregion

        #region Fatal出力
        /// <summary>
        /// Fatal出力
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Fatal(string format, params object[] args)
        {
            // Fatal entries are written at every threshold except None.
            switch (logLevel)
            {
                case LogLevel.None:
                    return;
                case LogLevel.Fatal:
                case LogLevel.Error:
                case LogLevel.Warning:
                case LogLevel.Info:
                case LogLevel.Debug:
                case LogLevel.Trace:
                    Write(LogLevel.Fatal, format, args);
                    break;
            }
        }
        #endregion

        #region Error出力
        /// <summary>
        /// Error出力
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Error(string format, params object[] args)
        {
            // Error entries are dropped only at None and Fatal.
            switch (logLevel)
            {
                case LogLevel.None:
                case LogLevel.Fatal:
                    return;
                case LogLevel.Error:
                case LogLevel.Warning:
                case LogLevel.Info:
                case LogLevel.Debug:
                case LogLevel.Trace:
                    Write(LogLevel.Error, format, args);
                    break;
            }
        }
        #endregion

        #region Warning出力
        /// <summary>
        /// Warning出力
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Warning(string format, params object[] args)
        {
            // Warning entries are dropped at None, Fatal and Error.
            switch (logLevel)
            {
                case LogLevel.None:
                case LogLevel.Fatal:
                case LogLevel.Error:
                    return;
                case LogLevel.Warning:
                case LogLevel.Info:
                case LogLevel.Debug:
                case LogLevel.Trace:
                    Write(LogLevel.Warning, format, args);
                    break;
            }
        }
        #endregion

        #region Info出力
        /// <summary>
        /// Info出力
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Info(string format, params object[] args)
        {
            // Info entries need a threshold of Info, Debug or Trace.
            switch (logLevel)
            {
                case LogLevel.None:
                case LogLevel.Fatal:
                case LogLevel.Error:
                case LogLevel.Warning:
                    return;
                case LogLevel.Info:
                case LogLevel.Debug:
                case LogLevel.Trace:
                    Write(LogLevel.Info, format, args);
                    break;
            }
        }
        #endregion

        #region Debug出力
        /// <summary>
        /// Debug出力
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Debug(string format, params object[] args)
        {
            // Debug entries need Debug or Trace.
            switch (logLevel)
            {
                case LogLevel.None:
                case LogLevel.Fatal:
                case LogLevel.Error:
                case LogLevel.Warning:
                case LogLevel.Info:
                    return;
                case LogLevel.Debug:
                case LogLevel.Trace:
                    Write(LogLevel.Debug, format, args);
                    break;
            }
        }
        #endregion

        #region Trace出力
        /// <summary>
        /// Trace出力
        /// </summary>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Trace(string format, params object[] args)
        {
            // Trace entries are written only at the Trace threshold.
            switch (logLevel)
            {
                case LogLevel.None:
                case LogLevel.Fatal:
                case LogLevel.Error:
                case LogLevel.Warning:
                case LogLevel.Info:
                case LogLevel.Debug:
                    return;
                case LogLevel.Trace:
                    Write(LogLevel.Trace, format, args);
                    break;
            }
        }
        #endregion

        #region 書き込みを待つ
        /// <summary>
        /// ログ書き込み完了まで待つ
        /// </summary>
        public static void WaitForWrite()
        {
            // 終了処理
            Write(LogLevel.None, "");
            // Waits until either the writer thread has ended or the queue is empty, polling every
            // 10 ms. The None entry was enqueued last, so an empty queue means the writer has
            // dequeued it. The writer handles entries one at a time in order, so every earlier
            // entry has been written by then.
            while (writeThread.IsAlive == true)
            {
                lock (syncRoot)
                {
                    if (logQueue.Count == 0)
                    {
                        break;
                    }
                }
                Thread.Sleep(10);
            }

            // スレッドをキルしておく
            try
            {
                // Any exception from stopping the thread is swallowed; on .NET Core and later,
                // Thread.Abort throws PlatformNotSupportedException. Once the writer has stopped,
                // later log calls still enqueue entries, but nothing writes them.
                if (writeThread.ThreadState != ThreadState.Stopped)
                {
                    writeThread.Abort();
                }
            }
            catch
            {
            }
        }
        #endregion

        #region キューにデータを送る
        /// <summary>
        /// キューにデータを送る
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="format">format</param>
        /// <param name="args">params</param>
        public static void Write(LogLevel logLevel, string format, params object[] args)
        {
            // 排他制御開始
            lock (syncRoot)
            {
                // キューにデータを送る
                logQueue.Enqueue(new QueueData(logLevel, format, args));
            }
        }
        #endregion

        #region ファイルにログを書き出す
        /// <summary>
        /// ファイルにログを書き出す
        /// </summary>
        /// <param name="time">時刻</param>
        /// <param name="logLevel">ログレベル</param>
        /// <param name="message">メッセージ</param>
        private static void WriteToFile(DateTime time, LogLevel logLevel, string message)
        {
            try
            {
                // The console line carries only the message, without the time or the level.
                if (Console.Out != null)
                {
                    Console.Out.WriteLine(string.Format("{0}", message));
                }

                // 書き込み先のログファイルを決める
                // 同じ名前を取りに行くのを防ぐため,生成時刻をファイル名の一部に使用しない
                DateTime now = DateTime.Now;
                // The file name uses the date at write time, not the entry's Time. An entry
                // created just before midnight and written after it therefore goes into the next
                // day's file, still carrying its original timestamp.
                string logPath = Path.Combine(folderPath, string.Format("レポート出力ログ_{0:yyyyMMdd}.txt", now));

                // ファイルストリーム取得
                StreamWriter file = null;
                // Each entry opens the file, appends one line and closes it, so no file handle is
                // held between entries. A line is three double-quoted, tab-separated fields: the
                // timestamp, the level name and the message.
                if (File.Exists(logPath))
                {
                    file = File.AppendText(logPath);
                }
                else
                {
                    file = File.CreateText(logPath);
                }

                // ファイルに書き込む
                file.WriteLine(string.Format("\"{0:yyyy/MM/dd HH:mm:ss}\"\t\"{1}\"\t\"{2}\"", time, logLevel, message));

                // ストリームを閉じる
                file.Close();
            }
            catch (Exception e)
            {
                // The console echo sits in the same try block, so an exception there also skips
                // the primary file and leads here. Any failure in this fallback is swallowed: the
                // entry is lost, but the writer thread keeps running.
                try
                {
                    // 書き込み先のログファイルを決める
                    // 同じ名前を取りに行くのを防ぐため,生成時刻をファイル名の一部に使用しない
                    DateTime now = DateTime.Now;
                    // The same daily file name is used in the user's temp folder. The caught
                    // exception's message is added as a second line with level Fatal.
                    string logPath = Path.Combine(Path.GetTempPath(), string.Format("レポート出力ログ_{0:yyyyMMdd}.txt", now));

                    // ファイルストリーム取得
                    StreamWriter file = null;
                    if (File.Exists(logPath))
                    {
                        file = File.AppendText(logPath);
                    }
                    else
                    {
                        file = File.CreateText(logPath);
                    }

                    // ファイルに書き込む
                    file.WriteLine(string.Format("\"{0:yyyy/MM/dd HH:mm:ss}\"\t\"{1}\"\t\"{2}\"", time, logLevel, message));
                    file.WriteLine(string.Format("\"{0:yyyy/MM/dd HH:mm:ss}\"\t\"{1}\"\t\"{2}\"", DateTime.Now, LogLevel.Fatal, e.Message));

                    // ストリームを閉じる
                    file.Close();
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
