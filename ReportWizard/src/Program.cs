/*
 * Starts the wizard: shows an error and exits if another process of the same name is already
 * running, otherwise passes the command-line arguments to Property.Parse and runs FormMain as the
 * main window.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Linq;
using System.Reflection;
using ReportWizard.Properties;


namespace ReportWizard {
	static class Program {
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() {
			// 最高スレッド数を設定
			ThreadPool.SetMaxThreads(1000, 1000);
			// 多重化防止
			if (CountRunningCopies() > 1) {
				// The count includes this process itself, so a count above one means a
				// second copy is open.
				MessageBox.Show(String.Format(Resources.MsgErrMultiExecute, Process.GetCurrentProcess().ProcessName),
					Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			Property.Parse(Environment.GetCommandLineArgs());

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain());
		}

		/// <summary>
		/// Copies of this program now running, this one included. Mono lists every other managed
		/// program under the runtime's name (mono-sgen), so where /proc exists the copies are also
		/// counted by this assembly's file name following the runtime in their command lines.
		/// </summary>
		static int CountRunningCopies() {
			int count = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length;
			if (count > 1 || !Directory.Exists("/proc")) {
				return count;
			}
			string fileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
			count = 0;
			foreach (string dir in Directory.GetDirectories("/proc")) {
				// Only the numbered folders are processes; /proc/self would count this one twice.
				if (!Path.GetFileName(dir).All(char.IsDigit)) {
					continue;
				}
				try {
					string[] args = File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0');
					if (!Path.GetFileName(args[0]).StartsWith("mono")) {
						continue;
					}
					string program = args.Skip(1).FirstOrDefault(arg => !arg.StartsWith("-"));
					if (program != null && Path.GetFileName(program) == fileName) {
						count++;
					}
				} catch {
					// The process ended or its command line cannot be read.
				}
			}
			return count;
		}
	}
}
