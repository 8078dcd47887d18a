/*
 * Runs one report build from the command-line arguments and turns its outcome into the process
 * exit code. Main parses the arguments, sets up logging, starts a hidden window on its own thread
 * that listens for WM_CLOSE, and then runs ReportCreater.Create. Ctrl+C and a received close
 * message both stop the work the same way: each sets CancelFlag on the shared reportCreater field,
 * which stays null until Main creates it.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using ReportCreater.Properties;

namespace ReportCreater
{
    class Program
    {
        /// <summary>
        /// The standard Win32 close message, watched on the hidden window whose handle
        /// MessageEvents.WindowHandle exposes.
        /// </summary>
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// 実行中プログラム名
        /// </summary>
        public static string ProgramName
        {
            get { return Process.GetCurrentProcess().ProcessName; }
        }

        /// <summary>
        /// レポート作成
        /// </summary>
        private static ReportCreater reportCreater = null;

        static int Main(string[] args)
        {
            ThreadPool.SetMaxThreads(1000, 1000);

            Console.CancelKeyPress += InterruptCtrlC;

            // Unlike args, Environment.GetCommandLineArgs includes the executable path as its
            // first element.
            if (Property.Parse(Environment.GetCommandLineArgs()) == false)
            {
                // These lines are written before any output folder is set.
                Logger.Error(Resources.MsgErrArgument);
                Logger.Error(GetUsage());
                Logger.WaitForWrite();
                return -1;
            }
            Logger.SetFolder(Property.OutputFolderPath);

            // When no log level is given, logging falls back to Info.
            if (Property.LogLevel != null)
            {
                Logger.SetLogLevel(Property.LogLevel);
            }
            else
            {
                Logger.SetLogLevel(Logger.LogLevel.Info);
            }

            try
            {
                RegistMessageReceiver();

                reportCreater = new ReportCreater();
                // A false result means cancellation if CancelFlag is set (exit 1) and failure
                // otherwise (exit -2); an exception gives -3 instead.
                if (reportCreater.Create() == false)
                {
                    Logger.WaitForWrite();
                    if (reportCreater.CancelFlag)
                    {
                        return 1;
                    }
                    return -2;
                }
            }
            catch (Exception e)
            {
                Logger.Error("{0}", e.ToString());
                Logger.WaitForWrite();
                return -3;
            }
            Logger.WaitForWrite();
            return 0;
        }

        private class MessageReceivedEventArgs : EventArgs
        {
            public MessageReceivedEventArgs(Message message)
            {
                _message = message;
            }

            private readonly Message _message;
            public Message Message { get { return _message; } }
        }


        /// <summary>
        /// コマンドラインの説明取得
        /// </summary>
        /// <returns>コマンドラインの説明</returns>
        private static string GetUsage()
        {
            return string.Format(Resources.Usage, ProgramName);
        }

        /// <summary>
        /// Ctrl+Cイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void InterruptCtrlC(object sender, ConsoleCancelEventArgs e)
        {
            // If Ctrl+C arrives before the creator exists, setting Cancel makes the process ignore
            // the keypress and keep running.
            if (reportCreater == null)
            {
                e.Cancel = true;
                return;
            }

            // Excel処理のキャンセルを設定
            reportCreater.CancelFlag = true;
            Logger.Warning(Resources.MsgCanceling);

            // すべての処理が終わるまで待つ（Excel処理を強制終了させないため）
            reportCreater.WaitForEnd();

            // Cancel is left false, so the process ends as soon as this handler returns, with exit
            // code 1 and after the running work has finished.
            Environment.ExitCode = 1;
        }

        /// <summary>
        /// メッセージ受信
        /// </summary>
        private static void RegistMessageReceiver()
        {
            MessageEvents.WatchMessage(WM_CLOSE);
            MessageEvents.MessageReceived += (s, arg) =>
            {
                var creater = reportCreater;
                if (creater == null)
                {
                    return;
                }
                creater.CancelFlag = true;
                Logger.Warning(Resources.MsgCanceling);
            };
        }


        private static class MessageEvents
        {
            public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

            public static void WatchMessage(int message)
            {
                EnsureInitialized();
                _window.RegisterEventForMessage(message);
            }

            public static IntPtr WindowHandle
            {
                get
                {
                    EnsureInitialized();
                    return _windowHandle;
                }
            }


            /// <summary>
            /// The lock ensures that only one message thread and window are ever created, even when
            /// first calls happen at the same time.
            /// </summary>
            static void EnsureInitialized()
            {
                lock (_lock)
                {
                    if (_window == null)
                    {
                        // On a console main thread with no context, this yields a plain
                        // SynchronizationContext, whose Post runs the event handler on a thread
                        // pool thread.
                        _context = AsyncOperationManager.SynchronizationContext;

                        using (var mre = new ManualResetEvent(false))
                        {
                            ThreadStart start = () =>
                            {
                                // The window is created on the new thread so that Application.Run
                                // pumps its messages there; mre blocks the caller until the handle
                                // exists, so _window and _windowHandle are set when
                                // EnsureInitialized returns.
                                _window = new MessageWindow();
                                _windowHandle = _window.Handle;
                                mre.Set();
                                Application.Run();
                            };
                            // As a background thread, the endless message loop does not keep the
                            // process alive after Main returns.
                            new Thread(start) { Name = "MessageEvents message loop", IsBackground = true }.Start();
                            mre.WaitOne();
                        }
                    }
                }
            }

            static MessageWindow _window;
            static IntPtr _windowHandle;
            static readonly object _lock = new object();
            static SynchronizationContext _context;


            private class MessageWindow : Form
            {
                public void RegisterEventForMessage(int messageID)
                {
                    // A timeout of -1 waits without limit; the lock guards the dictionary against
                    // WndProc reading it on the window thread.
                    _lock.AcquireWriterLock(-1);
                    _messageSet[messageID] = true;
                    _lock.ReleaseWriterLock();
                }

                protected override void WndProc(ref Message m)
                {
                    _lock.AcquireReaderLock(-1);
                    var present = _messageSet.ContainsKey(m.Msg);
                    _lock.ReleaseReaderLock();

                    if (present)
                    {
                        // Message is a struct, so passing m as state boxes a copy that the
                        // callback unboxes.
                        _context.Post(
                            state =>
                            {
                                if (MessageReceived != null)
                                    MessageReceived(null, new MessageReceivedEventArgs((Message)state)); 
                            }, m);
                    }

                    // Base handling still runs for watched messages too, so the event adds to the
                    // window's normal behaviour rather than replacing it.
                    base.WndProc(ref m);
                }

                readonly ReaderWriterLock _lock = new ReaderWriterLock();
                /// <summary>
                /// Used as a set of message IDs; registering the same ID twice just writes true
                /// again.
                /// </summary>
                readonly Dictionary<int, bool> _messageSet = new Dictionary<int, bool>();
            }
        }
    }
}
