using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LibPluginInterface;
using NLog;
using NLog.Targets;

namespace LibEnvironmentControl.Tests
{
    /// <summary>
    /// Runs WinForms code on an STA thread, answers the modal dialogs the code opens (message boxes,
    /// the SMTP detail dialog) and records what the pages log (their messages are logged at Warn
    /// before the box shows them).
    /// </summary>
    static class Ui
    {
        public static readonly MemoryTarget Log = new MemoryTarget { Layout = "${message}" };

        static Ui()
        {
            NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(Log, LogLevel.Warn);
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(120000)) throw new TimeoutException("UI thread hangs (an unanswered dialog?)");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the host's button with this text (as a user would).</summary>
        public static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        public static ConfigDictionary ReadConfig(string path)
        {
            var config = new ConfigDictionary();
            using (var reader = XmlReader.Create(path)) config.ReadXml(reader);
            return config;
        }

        /// <summary>BomHelperWrap as compiled into LibEnvironmentControl (internal to it).</summary>
        public static object Helper(string method, params object[] args)
        {
            Type wrap = typeof(SMTPControl).Assembly.GetType("BomEasySettingWizard.BomHelperWrap", true);
            MethodInfo m = wrap.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(null, args);
        }

        public static Dictionary<string, string> ParseOptions(string commandLine)
        {
            var dict = new Dictionary<string, string>();
            Helper("CommandLine2Array", commandLine, dict, 256, 4096);
            return dict;
        }
    }

    /// <summary>
    /// Answers the modal forms that open while it lives, in order; records each one's caption.
    /// </summary>
    sealed class Answers : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly Queue<Action<Form>> _answers;
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        public readonly List<string> Captions = new List<string>();

        public Answers(params Action<Form>[] answers)
        {
            _answers = new Queue<Action<Form>>(answers);
            _timer.Tick += (s, e) => {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || !_seen.Add(form)) continue;
                    Captions.Add(form.Text);
                    if (_answers.Count == 0) throw new InvalidOperationException("unexpected dialog: " + form.Text);
                    // Answered from the dialog's own message loop, after this tick, so that a
                    // dialog the answer opens in turn is seen by the next tick.
                    Action<Form> answer = _answers.Dequeue();
                    form.BeginInvoke((Action)(() => answer(form)));
                }
            };
            _timer.Start();
        }

        public int Left { get { return _answers.Count; } }

        /// <summary>Clicks the dialog's button with this text (message boxes: OK, Yes, No).</summary>
        public static Action<Form> Press(string text)
        {
            return form => form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
