using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

namespace ReportWizard.Tests
{
    /// <summary>
    /// 中断 on FormProgress through its own click handler: the confirmation is answered Yes, the child's
    /// top-level windows are found with EnumWindows / GetWindowThreadProcessId and sent WM_CLOSE, on Mono
    /// through the user32 stand-in that ReportWizard.exe.config maps (stubs/user32).
    /// </summary>
    public class FormProgressAbortTests
    {
        /// <summary>
        /// The child: ReportCreater's own hidden window (Program.MessageEvents, watching WM_CLOSE on its
        /// message thread) in a process of its own; it prints "ready" once the window exists and ends with
        /// 1 when the window has passed WM_CLOSE on (ReportCreater's exit code after an abort), with 0 when
        /// none came within 30 s. ReportCreater.exe's Main stops at its licence check before any work, so
        /// it cannot be aborted while running.
        /// </summary>
        private const string ChildSource = @"
using System;
using System.Reflection;
using System.Threading;
class Child
{
    static volatile bool closed;
    static void OnMessage(object sender, EventArgs e) { closed = true; }
    static int Main(string[] args)
    {
        var events = Assembly.LoadFrom(args[0]).GetType(""ReportCreater.Program+MessageEvents"", true);
        events.GetMethod(""WatchMessage"").Invoke(null, new object[] { 0x0010 });
        var received = events.GetEvent(""MessageReceived"");
        received.AddEventHandler(null, Delegate.CreateDelegate(received.EventHandlerType, typeof(Child).GetMethod(""OnMessage"", BindingFlags.Static | BindingFlags.NonPublic)));
        Console.WriteLine(""ready"");
        for (int i = 0; i < 300 && !closed; i++) Thread.Sleep(100);
        return closed ? 1 : 0;
    }
}";

        private static Process StartChild(string folder)
        {
            var exe = Path.Combine(folder, "Child.exe");
            var options = new CompilerParameters(new[] { "System.dll" }, exe) { GenerateExecutable = true };
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, ChildSource);
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>()));

            // Started the way FormProgress.ProgressMain starts ReportCreater.exe.
            var child = Process.Start(new ProcessStartInfo(exe, "\"" + typeof(ReportCreater.Property).Assembly.Location + "\"") { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true });
            Assert.Equal("ready", child.StandardOutput.ReadLine());
            return child;
        }

        [Fact]
        public void AbortClosesTheChildsHiddenWindow()
        {
            var folder = Path.Combine(Path.GetTempPath(), "FormProgressAbortTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var child = StartChild(folder);
            try
            {
                var type = typeof(FormProgress);
                const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                using (var form = new FormProgress())
                using (var answer = new Timer { Interval = 100 })
                {
                    // The form is not shown (Shown would start ReportCreater.exe): the running child takes
                    // the place of the process ProgressMain starts.
                    type.GetField("progressProcess", Private).SetValue(form, child);
                    // The confirmation (MsgWarningAbort) is answered Yes from inside its modal loop.
                    answer.Tick += (s, e) =>
                    {
                        foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                        {
                            dialog.DialogResult = DialogResult.Yes;
                        }
                    };
                    answer.Start();
                    type.GetMethod("buttonAbort_Click", Private).Invoke(form, new object[] { null, EventArgs.Empty });
                }

                Assert.True(child.WaitForExit(10000), "the child did not end after 中断");
                Assert.Equal(1, child.ExitCode);
            }
            finally
            {
                if (!child.HasExited) child.Kill();
                Directory.Delete(folder, true);
            }
        }
    }
}
