using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LibEnvironmentControl;
using LibPluginInterface;
using NLog;
using NLog.Targets;

namespace TestHelpers
{
    /// <summary>
    /// LibEnvironmentControl's part of the test helpers (tests/Shared/Ui.cs holds the rest): records
    /// what the pages log (their messages are logged at Warn before the box shows them).
    /// </summary>
    static partial class Ui
    {
        public static readonly MemoryTarget Log = new MemoryTarget { Layout = "${message}" };

        static Ui()
        {
            NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(Log, LogLevel.Warn);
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
}
