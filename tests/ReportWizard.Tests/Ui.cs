using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>
    /// Drives the wizard's forms as a user would: the body runs on an STA thread and blocks in the
    /// forms' own modal loops (ShowDialog, MessageBox), while a WinForms timer plays the steps of a
    /// script in turn, each once its condition holds (a form or a message box is open).
    /// </summary>
    static class Ui
    {
        /// <summary>Settings (user.config) and logs of the tests go to a folder of their own.</summary>
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "p8wizard-" + Process.GetCurrentProcess().Id);

        static Ui()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
        }

        static readonly System.Collections.Concurrent.BlockingCollection<Action> work = new System.Collections.Concurrent.BlockingCollection<Action>();

        /// <summary>
        /// Runs the body on the one UI thread of the tests, as the wizard runs all its forms on
        /// one thread (Mono's WinForms does not take kindly to a new UI thread per test).
        /// </summary>
        public static void Run(Action body)
        {
            lock (work)
            {
                if (uiThread == null)
                {
                    uiThread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
                    uiThread.SetApartmentState(ApartmentState.STA);
                    uiThread.Start();
                }
            }
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                finally
                {
                    // Each test leaves no form behind (a closed dialog stays open until disposed).
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                    done.Set();
                }
            });
            if (!done.Wait(120000)) throw new TimeoutException("UI thread hangs (an unanswered dialog?)");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        static Thread uiThread;

        /// <summary>
        /// Plays the steps from a thread of its own that looks at the UI thread's forms every
        /// 100 ms (Control.Invoke) and posts each step's action to it (Control.BeginInvoke) once
        /// its condition has held twice in a row: a form that has just become visible may not
        /// take a click yet. An action may open a modal dialog; the next steps then run from
        /// inside that dialog's loop.
        /// </summary>
        public static void Script(params (Func<bool> when, Action act)[] steps)
        {
            var marshal = new Control();
            marshal.CreateControl();
            var player = new Thread(() =>
            {
                var started = DateTime.Now;
                int held = 0;
                for (int next = 0; next < steps.Length;)
                {
                    Thread.Sleep(100);
                    if (DateTime.Now - started > TimeSpan.FromSeconds(60))
                    {
                        // A step that never comes: close whatever is open so the test ends and fails.
                        marshal.BeginInvoke((Action)(() =>
                        {
                            Console.WriteLine("Ui.Script: step {0} never came; open: {1}", next,
                                string.Join(", ", Application.OpenForms.Cast<Form>().SelectMany(f => f.OwnedForms.Concat(new[] { f }))
                                    .Select(f => f.GetType().Name + (f.Visible ? "" : "(hidden)"))));
                            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                        }));
                        return;
                    }
                    if (!(bool)marshal.Invoke(steps[next].when))
                    {
                        held = 0;
                        continue;
                    }
                    if (++held < 2) continue;
                    held = 0;
                    Action act = steps[next].act;
                    int index = next++;
                    marshal.BeginInvoke((Action)(() =>
                    {
                        try { act(); }
                        catch (Exception ex) { Console.WriteLine("Ui.Script: step {0}: {1}", index, ex); throw; }
                    }));
                }
            }) { IsBackground = true };
            player.Start();
        }

        public static (Func<bool>, Action) When(Func<bool> when, Action act)
        {
            return (when, act);
        }

        /// <summary>The open, visible form of type T, or null.</summary>
        public static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        /// <summary>
        /// The open message box (Mono's MessageBoxForm, owned by the form that shows it), or null.
        /// Now and then Mono reports a box that waits for its answer as not visible, so a box that
        /// is still modal counts as open too.
        /// </summary>
        public static Form Box()
        {
            return Application.OpenForms.Cast<Form>().SelectMany(f => f.OwnedForms.Concat(new[] { f }))
                .LastOrDefault(f => f.GetType().Name == "MessageBoxForm" && !f.IsDisposed && (f.Visible || f.Modal));
        }

        /// <summary>A list view's rows, each as its cells' texts joined by "|", "|x" added when ticked.</summary>
        public static string[] Rows(ListView list)
        {
            return list.Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + (i.Checked ? "|x" : ""))
                .ToArray();
        }

        /// <summary>The text of a message box.</summary>
        public static string BoxText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        /// <summary>Answers a message box with its button (Mono labels them OK, Yes, No, Cancel).</summary>
        public static void Answer(Form box, DialogResult result)
        {
            Button button = box.Controls.OfType<Button>().Single(b => b.Text == result.ToString());
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        /// <summary>
        /// Clicks a button as the mouse does (Button.OnClick: its DialogResult, then its handlers).
        /// PerformClick is not used: Mono ignores it until the form has taken focus.
        /// </summary>
        public static void Click(Form form, string button)
        {
            Button target = Field<Button>(form, button);
            Assert.True(target.Enabled && target.Visible, button + " cannot be clicked");
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { EventArgs.Empty });
        }

        /// <summary>The wizard's own output folder (ReportWizard.exe and what it needs).</summary>
        public static string WizardFolder
        {
            get { return Path.GetDirectoryName(typeof(FormMain).Assembly.Location); }
        }
    }
}
