/*
 * Hosts a page in a shown form, finds its controls, and reaches LibInstanceControl's resource
 * strings and internal helper methods through reflection on the library's assembly. Res reads the
 * embedded resource table, while Pub and Helper look up internal types by name on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using LibInstanceControl;
using Xunit;

namespace TestHelpers
{
    /// <summary>
    /// LibInstanceControl's part of the test helpers (tests/Shared/Ui.cs holds the rest): reads the
    /// library's own message texts.
    /// </summary>
    static partial class Ui
    {
        static readonly Assembly Lib = typeof(InstancesControl).Assembly;
        /// <summary>
        /// Reads the library's embedded resource table by its base name; GetString returns null for
        /// an unknown name.
        /// </summary>
        static readonly ResourceManager Resources = new ResourceManager("LibInstanceControl.Properties.Resources", Lib);

        /// <summary>A shown form holding the page, as a host shows it.</summary>
        public static Form Host(Control page)
        {
            var form = new Form { ClientSize = new System.Drawing.Size(510, 440) };
            // Filling the client area gives the page the form's 510 by 440 size; the caller owns
            // the returned form and disposes it.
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
            // The overload is picked by name, parameter count and the runtime type of the first
            // argument. args[0] must therefore be non-null, and exactly one overload must match,
            // or Single throws.
            MethodInfo m = Lib.GetType("BomEasySettingWizard.BomHelperWrap", true).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length && x.GetParameters()[0].ParameterType == args[0].GetType());
            return m.Invoke(null, args);
        }

        public static Dictionary<string, string> Params(string commandLine)
        {
            var dict = new Dictionary<string, string>();
            // CommandLine2Array fills dict from the command line and must return true; the two
            // numbers are passed through unchanged.
            Assert.True((bool)Helper("CommandLine2Array", commandLine, dict, 256, 4096));
            return dict;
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
            // The value comes from a public static field read with a null target; an unknown type
            // name throws because GetType is called with throwOnError true.
            return (string)Lib.GetType("BomEasySettingWizard.PubResource", true).GetField(name).GetValue(null);
        }

        public static string NewFolder()
        {
            // A random name under the temporary folder gives each call its own empty directory.
            string path = Path.Combine(Path.GetTempPath(), "p7inst-" + Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        public static string[] Row(ListViewItem item)
        {
            // Null sub-item texts become empty strings, so every cell compares as a string.
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text ?? "").ToArray();
        }

        public static string Ini(string path)
        {
            // Line ends are normalised to \n so tests can compare with literals however the file
            // was written.
            return File.ReadAllText(path, Encoding.UTF8).Replace("\r\n", "\n");
        }
    }
}
