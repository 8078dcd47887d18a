/*
 * Starts the wizard: shows an error and exits if another process of the same name is already
 * running, otherwise passes the command-line arguments to Property.Parse and runs FormMain as the
 * main window.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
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
			if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1) {
				// The returned list includes this process itself, so a count above one means a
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
	}
}
