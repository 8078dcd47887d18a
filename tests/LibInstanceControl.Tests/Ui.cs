using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LibInstanceControl.Tests
{
    /// <summary>
    /// Runs WinForms code on an STA thread, finds controls by name, reads the library's own
    /// message texts and builds installer trees by hand.
    /// </summary>
    static class Ui
    {
        static readonly Assembly Lib = typeof(InstancesControl).Assembly;
        static readonly ResourceManager Resources = new ResourceManager("LibInstanceControl.Properties.Resources", Lib);

        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(120000)) throw new TimeoutException("UI thread hangs (an unanswered dialog?)");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>A shown form holding the page, as a host shows it.</summary>
        public static Form Host(Control page)
        {
            var form = new Form { ClientSize = new System.Drawing.Size(510, 440) };
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            return form;
        }

        public static ListView List(Control page)
        {
            return Find<ListView>(page, "listViewInstances");
        }

        /// <summary>BomHelperWrap as compiled into LibInstanceControl (internal to it).</summary>
        public static object Helper(string method, params object[] args)
        {
            MethodInfo m = Lib.GetType("BomEasySettingWizard.BomHelperWrap", true).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length && x.GetParameters()[0].ParameterType == args[0].GetType());
            return m.Invoke(null, args);
        }

        public static Dictionary<string, string> Params(string commandLine)
        {
            var dict = new Dictionary<string, string>();
            Assert.True((bool)Helper("CommandLine2Array", commandLine, dict, 256, 4096));
            return dict;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>A string of LibInstanceControl.Properties.Resources.</summary>
        public static string Res(string name)
        {
            return Resources.GetString(name);
        }

        /// <summary>A string of BomEasySettingWizard.PubResource as compiled into the library.</summary>
        public static string Pub(string name)
        {
            return (string)Lib.GetType("BomEasySettingWizard.PubResource", true).GetField(name).GetValue(null);
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "p7inst-" + Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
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

        public static string[] Row(ListViewItem item)
        {
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text ?? "").ToArray();
        }

        public static string Ini(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8).Replace("\r\n", "\n");
        }
    }

    /// <summary>
    /// Answers the modal forms that open while it lives, in order, each from the form's own
    /// message loop; records the text of each message box.
    /// </summary>
    sealed class Answers : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
        private readonly Queue<Action<Form>> _answers;
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        public readonly List<string> Texts = new List<string>();

        public Answers(params Action<Form>[] answers)
        {
            _answers = new Queue<Action<Form>>(answers);
            _timer.Tick += (s, e) => {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || !_seen.Add(form)) continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    // an unexpected dialog is recorded and closed
                    Action<Form> answer = _answers.Count == 0 ? (f => f.Close()) : _answers.Dequeue();
                    form.BeginInvoke((Action)(() => {
                        try { answer(form); }
                        catch (Exception error) { Error = Error ?? error; form.Close(); }
                    }));
                }
            };
            _timer.Start();
        }

        public int Left { get { return _answers.Count; } }

        /// <summary>The first failure inside an answer (the dialog was closed then).</summary>
        public Exception Error;

        /// <summary>Clicks the message box's button with this text (OK, Yes, No).</summary>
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
