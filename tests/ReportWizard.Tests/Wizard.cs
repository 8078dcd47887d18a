/*
 * Runs ReportWizard.exe as a separate mono process and collects its output. Folder copies the
 * Release build into Ui.Home once per test process and rewrites its config so LogLevel reads
 * Trace. The constructor starts the process with a HOME of its own and gathers standard output and
 * error into one buffer. WaitFor polls that buffer, and Dispose kills the process if it is still
 * running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace ReportWizard.Tests
{
    /// <summary>
    /// ReportWizard.exe started as a user starts it (mono, under the test's Xvfb display), from a
    /// copy of its folder whose ReportWizard.exe.config sets LogLevel to Trace, so that the wizard
    /// logs each step it shows ("Current Phase: ...") on its standard output.
    /// </summary>
    sealed class Wizard : IDisposable
    {
        /// <summary>
        /// The lock serializes Folder, so concurrent constructors copy the build only once and then
        /// reuse the cached path.
        /// </summary>
        static readonly object copyLock = new object();
        static string folder;

        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public Wizard(params string[] args)
        {
            var info = new ProcessStartInfo("mono", "ReportWizard.exe " + string.Join(" ", args))
            {
                WorkingDirectory = Folder(),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // A new HOME for each process gives each started wizard settings of its own.
            string home = Path.Combine(Ui.Home, "proc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, "data");
            process = Process.Start(info);
            // The handlers run on other threads, so they take the lock that Output also takes.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public bool Running
        {
            get { return !process.HasExited; }
        }

        /// <summary>Waits until the output holds the text (or the time is up).</summary>
        public bool WaitFor(string text, int seconds = 60)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Output.Contains(text)) return true;
                // Once the process has exited, one last check is made, so text written just before
                // exit still counts.
                if (process.HasExited) return Output.Contains(text);
                Thread.Sleep(200);
            }
            return false;
        }

        public void Dispose()
        {
            // InvalidOperationException from HasExited or from Kill is swallowed, so Dispose
            // succeeds even when there is no running process to stop.
            try { if (!process.HasExited) process.Kill(); } catch (InvalidOperationException) { }
            process.WaitForExit(10000);
        }

        static string Folder()
        {
            lock (copyLock)
            {
                if (folder != null) return folder;
                // The Release folder is found four levels above the test's output folder.
                string source = Path.GetFullPath(Path.Combine(Ui.WizardFolder, "..", "..", "..", "..",
                    "ReportWizard", "src", "bin", "Release"));
                folder = Path.Combine(Ui.Home, "wizard");
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(source))
                {
                    // Only top-level files are copied, not subfolders.
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
                }
                string config = Path.Combine(folder, "ReportWizard.exe.config");
                // The replace matches the exact text including "\n" and eight spaces, so a
                // differently formatted file is left as it is, and the check on the next line then
                // throws.
                File.WriteAllText(config, File.ReadAllText(config).Replace(
                    "<setting name=\"LogLevel\" serializeAs=\"String\">\n        <value>Warning</value>",
                    "<setting name=\"LogLevel\" serializeAs=\"String\">\n        <value>Trace</value>"));
                if (!File.ReadAllText(config).Contains("<value>Trace</value>")) throw new InvalidOperationException("LogLevel not found in " + config);
                return folder;
            }
        }
    }
}
