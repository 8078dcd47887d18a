/*
 * Console entry point that parses the arguments into a Property, runs a ReportCreater, and asks it
 * to stop when a WM_CLOSE window message or a console cancel key arrives. MessageEvents starts a
 * background thread on first use. That thread owns a hidden Form and runs its message loop. The
 * form's WndProc checks each message against the registered set and posts matches to a
 * SynchronizationContext, where MessageReceived is raised. Both stop paths only set creater.Abort.
 * Main then maps the outcome to an exit code: -1 for bad arguments, 1 for an aborted run, -2 for
 * an exception and 0 otherwise.
 */
using static BomVmCommon.ArchiveDb;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace BomVmReportCreater
{
    class Program
    {
        private const int WM_CLOSE = 0x10;

        class MessageReceivedEventArgs : EventArgs
        {
            private readonly Message _message;
            public MessageReceivedEventArgs(Message message)
            {
                _message = message;
            }
            public Message Message { get { return _message; } }
        }

        static class MessageEvents
        {
            class MessageWindow : Form
            {
                /// <summary>
                /// Guards _messageSet, since RegisterEventForMessage runs on the caller's thread
                /// while WndProc runs on the message-loop thread.
                /// </summary>
                private System.Threading.ReaderWriterLock _lock = new ReaderWriterLock();
                /// <summary>
                /// Used as a set; only the keys are read.
                /// </summary>
                private System.Collections.Generic.Dictionary<int, bool> _messageSet = new System.Collections.Generic.Dictionary<int, bool>();
                public void RegisterEventForMessage(int messageID)
                {
                    _lock.AcquireWriterLock(Timeout.Infinite);
                    _messageSet[messageID] = true;
                    _lock.ReleaseWriterLock();
                }
                /// <summary>
                /// m is boxed as the Post state, so the handler receives a copy taken here.
                /// base.WndProc still runs for watched messages, so the form's own handling is
                /// unchanged.
                /// </summary>
                protected override void WndProc(ref Message m)
                {
                    _lock.AcquireReaderLock(Timeout.Infinite);
                    var watching = _messageSet.ContainsKey(m.Msg);
                    _lock.ReleaseReaderLock();

                    if (watching)
                    {
                        _context.Post(delegate (object state)
                        {
                            var msg = (Message)state;
                            // Reading the event into a local before the null check means handlers
                            // removed in between cannot cause a null call.
                            var ev = MessageReceived;
                            if (ev != null)
                                ev(null, new MessageReceivedEventArgs(msg));
                        }, m);
                    }

                    base.WndProc(ref m);
                }
            }

            public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
            private static MessageWindow _window;
            private static IntPtr _windowHandle;
            private static SynchronizationContext _context;
            private static object _lock = new object();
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
            /// The first call captures the context, starts the loop thread and blocks on mre until
            /// the window exists. Reading Handle on that thread creates the window there, so its
            /// messages are dispatched by that thread's Application.Run. IsBackground lets the
            /// process end without stopping the loop.
            /// </summary>
            private static void EnsureInitialized()
            {
                lock (_lock)
                {
                    if (_window == null)
                    {
                        _context = AsyncOperationManager.SynchronizationContext;
                        using (ManualResetEvent mre = new ManualResetEvent(false))
                        {
                            var t = new Thread(() =>
                            {
                                _window = new MessageWindow();
                                _windowHandle = _window.Handle;
                                mre.Set();
                                Application.Run();
                            });
                            t.Name = "MessageEvents message loop";
                            t.IsBackground = true;
                            t.Start();
                            mre.WaitOne();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns -1 after printing the error and usage when ParseArgument rejects the arguments;
        /// nothing is created or run in that case.
        /// </summary>
        static int Main(string[] args)
        {
            Property property = new Property();
            {
                bool result = property.ParseArgument(args);
                if (!result)
                {
                    Console.WriteLine(property.LastErrorMessage);
                    Console.WriteLine(Properties.Resources.USAGE);
                    return -1;
                }
            }

            ReportCreater creater = new ReportCreater(property);

            // The first WatchMessage call starts the hidden window thread. The handler only sets
            // Abort, leaving Creater to notice the flag and return.
            MessageEvents.WatchMessage(WM_CLOSE);
            MessageEvents.MessageReceived += new EventHandler<MessageReceivedEventArgs>(delegate (object sendor, MessageReceivedEventArgs eventargs)
            {
                Console.WriteLine(Properties.Resources.MSG_BEGIN_ABORT);
                creater.Abort = true;
            }
            );

            // Unlike the WM_CLOSE path, this handler blocks until the run finishes and sets exit
            // code 1. Cancel = true stops the runtime from ending the process at once, so Main can
            // return normally.
            Console.CancelKeyPress += new ConsoleCancelEventHandler(delegate (object sendor, ConsoleCancelEventArgs eventargs)
            {
                Console.WriteLine(Properties.Resources.MSG_BEGIN_ABORT);
                creater.Abort = true;
                creater.WaitForFinished();
                Environment.ExitCode = 1;
                eventargs.Cancel = true;
            }
            );

            try
            {
                // Exit code 1 needs both a false result and Abort set; a false result without
                // Abort falls through to 0.
                if (!creater.Creater() && creater.Abort)
                {
                    Console.WriteLine(Properties.Resources.MSG_END_ABORT);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Any exception is reduced to its message and exit code -2.
                Console.WriteLine(e.Message);

                return -2;
            }
            return 0;
        }
    }
}
