/*
 * Runs the report generator executable that sits next to this assembly as a child process, and
 * shows its standard output live in a dialog. When the form is shown, one worker thread starts the
 * process and waits for it to exit. A second worker thread waits for the process reference to
 * appear, then reads its output line by line. Both threads hand UI work to the form's thread
 * through DoNecessaryInvoke. Each output line is matched against known resource messages to
 * advance a progress bar, whose maximum GetProgressNum computes at Load from InstanceList and
 * FeatureList, so callers must fill the public fields before the form loads.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ReportCreater;
using BomEasySettingWizard.Common;
using Resources = ReportCreater.Properties.Resources;

namespace ReportWizard
{
    internal partial class FormProgress : System.Windows.Forms.Form
    {
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                // ORs one extra class-style bit into the base parameters, so the other styles the
                // form sets are kept.
                createParams.ClassStyle = createParams.ClassStyle | 0x200;
                return createParams;
            }
        }

        /// <summary>
        /// The whole command line as the confirm step shows it: the quoted generator path, then its
        /// options. The options are the child process arguments and are also written to the debug log.
        /// </summary>
        public string CommandLineString = "";

        /// <summary>
        /// Compared with Resources.MHTML at Load to decide whether the warning icon and label are
        /// shown.
        /// </summary>
        public string OutputType = "";

        /// <summary>
        /// Read only at Load to size the progress bar; each entry counts as one instance, while
        /// FeatureList entries are matched by exact name.
        /// </summary>
        public List<string> InstanceList = new List<string> { };
        public List<string> FeatureList = new List<string> { };

        private Thread threadProgress;
        private Thread threadTailLog;

        /// <summary>
        /// Assigned by the ProgressMain thread and polled by the TailLogMain thread; it stays null
        /// if Process.Start throws.
        /// </summary>
        private Process progressProcess;

		private string _currentInstanceName = "";

        private long _doubleClickCount = 0L;

		public FormProgress()
        {
			InitializeComponent();

            // Both threads are created here but started only in FormProgress_Shown, after Load has
            // set the progress bar range.
            threadProgress = new Thread(new ThreadStart(ProgressMain));
            threadTailLog = new Thread(new ThreadStart(TailLogMain));
        }

        public void SetVersionInfoString(string version, string expireDate)
        {
            labelVersion.Text = version;
            labelExpirationDate.Text = expireDate;
        }

        private void ProgressMain()
        {
            // The generator is looked up in the running assembly's folder. Redirected output
            // without shell execute is what lets TailLogMain read StandardOutput.
            ProcessStartInfo processStartInfo = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ReportCreater.exe"));
            processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
            processStartInfo.CreateNoWindow = true;
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.UseShellExecute = false;

            try
            {
                // The path at the head of the command line is the file started, not one of its
                // arguments.
                processStartInfo.Arguments = CommandLineString.Substring(processStartInfo.FileName.Length + 2);
                Logger.Debug("{0}", processStartInfo.Arguments);

                progressProcess = Process.Start(processStartInfo);
                // Blocks only this worker thread until the child exits; failures are logged, and
                // the UI update below still runs.
                progressProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }

            DoNecessaryInvoke(() =>
            {
                // Exit code 0 reveals the open-folder checkbox and hides the animation. A positive
                // code reports an interruption. Any other outcome, including a negative code or no
                // process, reports abnormal termination. In every case Abort is disabled and End
                // gets focus. The code is read as a signed byte: where exit codes have 8 bits,
                // the generator's -2 arrives as 254.
                if (progressProcess != null && progressProcess.ExitCode == 0)
                {
                    checkBoxProgressOpenExplorer.Visible = true;
                    pictureBoxProgressAnimation.Visible = false;
                }
                else
                {
                    if (progressProcess != null && (sbyte)progressProcess.ExitCode > 0)
                    {
                        pictureBoxProgressAnimation.Enabled = false;
                        labelProgressDetails.Text = "中断しました。";
                    }
                    else
                    {
                        pictureBoxProgressAnimation.Enabled = false;
                        labelProgressDetails.Text = "異常終了しました。";
                    }
                }
                buttonAbort.Enabled = false;
                buttonEnd.Enabled = true;
                buttonEnd.Focus();
            });
        }

        private void TailLogMain()
        {
            while (true)
            {
                // Sleeps 100 ms at a time until ProgressMain has assigned progressProcess.
                if (progressProcess == null)
                {
                    Thread.Sleep(100);
                    continue;
                }

                try
                {
                    // ReadLine returns null once the child closes its output, which ends the
                    // thread; exceptions from reading or from the UI callback are swallowed and
                    // the loop tries again.
                    var log = progressProcess.StandardOutput.ReadLine();
                    if (log == null)
                    {
                        break;
                    }

                    // Invoke is synchronous, so each line is appended and parsed on the UI thread
                    // before the next line is read, keeping the log and the progress in order.
                    DoNecessaryInvoke(() =>
                    {
                        richTextBoxProgressLog.AppendText(log + "\n");
                        ParseLog(log);
                    });
                }
                catch { }
            }
        }

        private void ParseLog(string log)
        {
			// The placeholder in the report-start template becomes a capture group, so group 1
			// receives the instance name; the match is not anchored and can succeed inside a
			// longer line.
			var regexInstanceStart = new Regex(string.Format(Resources.MsgInfoReportStart, "(.+)"));
            
            var match = regexInstanceStart.Match(log);

			if (match.Success)
			{
                _currentInstanceName = match.Groups[1].Value;
				labelProgress.Text = string.Format(Properties.Resources.MsgInfoProgress, _currentInstanceName);
                progressBarProgress.Value += 1;
			}
			// Each listed step message shows in the detail label and adds one to the bar; lines
			// matching nothing here are only logged.
			if (log == Resources.MsgInfoGetSummary ||
			   log == Resources.MsgInfoGetCheckupComparison ||
               log == Resources.MsgInfoGetChart ||
               log == Resources.MsgInfoGetBasicInfo ||
               log == Resources.MsgInfoGetDevice ||
               log == Resources.MsgInfoGetSoftware ||
			   log == Resources.MsgInfoGetProcessDetail ||
               log == Resources.MsgInfoGetSqlServer ||
			   log == Resources.MsgInfoGetDiskQuota ||
			   log == Resources.MsgInfoGetEventLogSummary ||
			   log == Resources.MsgInfoGetSecurityLogDetail ||
			   log == Resources.MsgInfoOutputSummary ||
			   log == Resources.MsgInfoOutputCheckupComparison ||
			   log == Resources.MsgInfoOutputChart ||
			   log == Resources.MsgInfoOutputBasicInfo ||
			   log == Resources.MsgInfoOutputDevice ||
			   log == Resources.MsgInfoOutputSoftware ||
			   log == Resources.MsgInfoOutputProcessDetail ||
               log == Resources.MsgInfoOutputSqlServer ||
			   log == Resources.MsgInfoOutputDiskQuota ||
			   log == Resources.MsgInfoOutputEventLogSummary ||
			   log == Resources.MsgInfoOutputSecurityLogDetail ||
			   log == Resources.MsgInfoSaveFile
			  )
			{
				labelProgressDetails.Text = log;
				progressBarProgress.Value += 1;
			}
            else if (log == Resources.MsgInfoGetDiffDeviceSoftware ||
                     log == Resources.MsgInfoOutputDiffDeviceSoftware)
            {
                labelProgressDetails.Text = log;
                // The diff device/software messages add two instead of one.
                progressBarProgress.Value += 2;
            }

			if (log == Resources.MsgInfoOutputWholeReport)
			{
				labelProgress.Text = log;
				labelProgressDetails.Text = "";
                progressBarProgress.Value += 1;
			}
			if (log == Resources.MsgInfoReportFinished)
			{
				labelProgress.Text = log;
				labelProgressDetails.Text = "";
                progressBarProgress.Value += 1;
			}
        }

        private int GetProgressNum()
        {
            // The total must cover every increment ParseLog makes, since ProgressBar.Value throws
            // when set above Maximum. Each instance contributes 2, plus 2 per counted feature. The
            // event-log summary node and any name shaped __x__ together count at most once.
            // Example: 2 instances with NodeInstanceSummary, NodeDevice and NodeInstanceOutline
            // give 2*(2+2*2)+1+1 = 14.
            int instanceListCount = InstanceList.Count;
            int featureListCount = 0;
            if (FeatureList.Contains("NodeInstanceSummary")) featureListCount += 1;
            if (FeatureList.Contains("NodeCheckupComparison")) featureListCount += 1;
            if (FeatureList.Contains("NodeGraph")) featureListCount += 1;
            if (FeatureList.Contains("NodeBasicInfo")) featureListCount += 1;
            if (FeatureList.Contains("NodeDevice")) featureListCount += 1;
            if (FeatureList.Contains("NodeSoftware")) featureListCount += 1;
            if (FeatureList.Contains("NodeProcessDetail")) featureListCount += 1;
            if (FeatureList.Contains("NodeSqlServer")) featureListCount += 1;
            if (FeatureList.Contains("NodeDiskQuota")) featureListCount += 1;
            if (FeatureList.Contains("NodeEventLogDetail")) featureListCount += 1;
            if (FeatureList.Contains("NodeEventLogSummary"))
            {
                featureListCount += 1;
            }
            else
            {
                foreach (string feature in FeatureList)
                {
                    if (Regex.IsMatch(feature, @"^__.+__$"))
                    {
                        featureListCount += 1;
                        break;
                    }
                }
            }
            int instanceOutlineCount = 0;
            if (FeatureList.Contains("NodeInstanceOutline")) instanceOutlineCount += 1;

            return instanceListCount * (2 + featureListCount * 2) + instanceOutlineCount + 1;
        }

        private void DoNecessaryInvoke(System.Windows.Forms.MethodInvoker progressCallback)
        {
            // From a worker thread, Invoke blocks until the callback has run on the UI thread; on
            // the UI thread the callback runs directly.
            if (InvokeRequired)
            {
                Invoke(progressCallback);
            }
            else
            {
                progressCallback.Invoke();
            }
        }

		private void FormProgress_Load(System.Object sender, System.EventArgs e)
		{
            if (OutputType == Resources.MHTML)
            {
                pictureBoxWarning.Visible = false;
                labelWarning.Visible = false;
            }
            else
            {
                pictureBoxWarning.Visible = true;
                labelWarning.Visible = true;
            }
            
            progressBarProgress.Minimum = 0;
			// This must be set before the threads start in FormProgress_Shown, because ParseLog
			// only ever adds to Value.
			progressBarProgress.Maximum = GetProgressNum();
			progressBarProgress.Value = 0;
		}

        private void FormProgress_Shown(Object sender, System.EventArgs e)
        {
            threadProgress.Start();
            threadTailLog.Start();
        }

        protected override void OnFormClosed(System.Windows.Forms.FormClosedEventArgs e)
        {
            // Workers still running are stopped before the child process handle and its output
            // pipe are released; the child itself is not terminated.
            if (threadProgress.IsAlive) threadProgress.Abort();
            if (threadTailLog.IsAlive) threadTailLog.Abort();
            if (progressProcess != null)
            {
                progressProcess.Dispose();
            }
            base.OnFormClosed(e);
        }

		private void buttonEnd_Click(System.Object sender, System.EventArgs e)
		{
			// Stops both workers before closing; the child process itself is left alone here.
			threadProgress.Abort();
			threadTailLog.Abort();
			
			if (checkBoxProgressOpenExplorer.Checked)
			{
                // Starting a folder path hands it to the shell, which opens it in a file window;
                // Mono has no such shell, so there the desktop's opener takes the folder.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + Properties.Settings.Default.OutputFolderPath + "\"");
                else
                    Process.Start(Properties.Settings.Default.OutputFolderPath);
			}
			
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
		}

		private void buttonAbort_Click(System.Object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show(this, Properties.Resources.MsgWarningAbort, Properties.Resources.Warning, 
			                            System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
			{
				//プロセスのウィンドウのハンドルを列挙して、WM_CLOSE を送る
				List<IntPtr> targetHwndList = new List<IntPtr>();
				// The callback returns 1 to continue, so every top-level window is checked against
				// the child's process id; messages go out only after enumeration ends.
				Win32API.EnumWindows(
					delegate(IntPtr hWnd, int lParam)
				    {
						uint targetProcessId = 0;
                    	Win32API.GetWindowThreadProcessId(hWnd, ref targetProcessId);
						if (targetProcessId == (uint)progressProcess.Id)
						{
							targetHwndList.Add(hWnd);
						}
						return 1;
    				},
					0);
				foreach (var hWnd in targetHwndList)
				{
					// SendMessage waits for each window to handle the request before the next one
					// is sent.
					Win32API.SendMessage(hWnd, 0x0010, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}
		
		private void richTextBoxProgressLog_TextChanged(object sender, EventArgs e)
		{
			// Moving the caret to the end and scrolling keeps the newest output line visible after
			// every append.
			richTextBoxProgressLog.SelectionStart = richTextBoxProgressLog.Text.Length;
			richTextBoxProgressLog.ScrollToCaret();
		}

        private void pictureBoxProgressAnimation_DoubleClick(object sender, EventArgs e)
        {
            _doubleClickCount++;

            // The first five double-clicks always show the normal image. After that, even counts
            // show the alternate image and odd counts the normal one, for example 6 alternate, 7
            // normal, 8 alternate.
            if ((_doubleClickCount > 5) && (_doubleClickCount % 2 == 0))
            {
                pictureBoxProgressAnimation.Image = Properties.Resources.ProgressAnimation2;
            }
            else
            {
                pictureBoxProgressAnimation.Image = Properties.Resources.ProgressAnimation;
            }
        }
    }
}
