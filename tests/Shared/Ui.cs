using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace TestHelpers
{
    /// <summary>
    /// Runs WinForms code on an STA thread, finds controls by name and builds installer trees by
    /// hand (shared by the control libraries' test projects as a linked file; each adds its own
    /// members in its Ui.cs).
    /// </summary>
    static partial class Ui
    {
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

        /// <summary>
        /// One instance of a hand-made installer tree: Environment/Instance/ID/Instance.ini with
        /// the command line and start type, its templates, and License/ID.
        /// </summary>
        public static void AddInstance(string root, string id, string parameter, string startup, params string[] templates)
        {
            string folder = Path.Combine(root, "Environment", "Instance", id);
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(Path.Combine(root, "License"));
            File.WriteAllText(Path.Combine(folder, "Instance.ini"),
                "[BomCmdInstance]\r\nParameter=" + parameter + "\r\n\r\n[Service]\r\nstartup=" + startup + "\r\n");
            foreach (string template in templates)
            {
                File.WriteAllText(Path.Combine(folder, template), "template " + template);
            }
            File.WriteAllText(Path.Combine(root, "License", id), "[licence]\r\nkey=\r\nnum=0\r\n");
        }
    }

    /// <summary>
    /// Answers the modal forms that open while it lives, in order, each from the form's own
    /// message loop; records each one's caption and, for a message box, its text.
    /// </summary>
    sealed class Answers : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly Queue<Action<Form>> _answers;
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        public readonly List<string> Captions = new List<string>();
        public readonly List<string> Texts = new List<string>();

        public Answers(params Action<Form>[] answers)
        {
            _answers = new Queue<Action<Form>>(answers);
            _timer.Tick += (s, e) => {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || !_seen.Add(form)) continue;
                    Captions.Add(form.Text);
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    // an unexpected dialog is recorded, closed and fails the test at Dispose
                    Action<Form> answer = _answers.Count > 0 ? _answers.Dequeue()
                        : f => { throw new InvalidOperationException("unexpected dialog: " + f.Text); };
                    // Answered from the dialog's own message loop, after this tick, so that a
                    // dialog the answer opens in turn is seen by the next tick.
                    form.BeginInvoke((Action)(() => {
                        try { answer(form); }
                        catch (Exception error) { Error = Error ?? error; form.Close(); }
                    }));
                }
            };
            _timer.Start();
        }

        public int Left { get { return _answers.Count; } }

        /// <summary>The first failure inside an answer or an unexpected dialog (closed then).</summary>
        public Exception Error;

        /// <summary>Clicks the dialog's button with this text (message boxes: OK, Yes, No).</summary>
        public static Action<Form> Press(string text)
        {
            return form => form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public void Dispose()
        {
            _timer.Dispose();
            if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
        }
    }
}
