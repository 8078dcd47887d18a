/*
 * Runs the report wizard as a hidden host form: its Load handler drives a loop that shows one
 * modal step dialog at a time and picks the next step from the dialog's result (Yes forward, No
 * back, anything else ends). The step dialogs are created once in the constructor and reused, so
 * what a user entered survives going back and forth. The archive connection taken from the DB step
 * is shared with background fetches, which report instance lists, log counts and event log names
 * through callbacks that refresh the instance and feature dialogs. At confirmation and again at
 * the run step, GetCommandLineText turns the licence, settings, connection and selections into one
 * command line for ReportCreater.exe; the connection is released just before the progress dialog
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ReportCreater;

namespace ReportWizard
{
	/// <summary>
	/// メイン画面クラス
	/// </summary>
	class FormMain : Form
	{
		/// <summary>
		/// 画面状態
		/// </summary>
		private enum FormPhase
		{
			PHASE_WELCOME,
			PHASE_LICENSE,
			PHASE_DB_CONNECT,
			PHASE_PERIOD,
			PHASE_INSTANCE,
			PHASE_USER_INFO,
			PHASE_INSTANCE_OTS,
			PHASE_FEATURE,
			PHASE_CONFIRM,
			PHASE_PROGRESS,
			PHASE_END
		};

		/// <summary>
		/// デザイナが必要とする変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Replaced only when the DB step returns a different, connected instance; it is shared
		/// with the background fetch delegates and with GetCommandLineText, and is set to null just
		/// before the run step.
		/// </summary>
		private ArchiveDb archiveDb = null;
		private FormWelcome formWelcome = null;
		private FormLicense formLicense = null;
		private FormDbConnect formDbConnect = null;
		private FormPeriod formPeriod = null;
		/// <summary>
		/// Reused for every visit to the non-OTS instance step, so its selection persists when the
		/// user steps back to it.
		/// </summary>
		private FormInstance formInstancce = null;
		private FormUserInfo formUserInfo = null;
		/// <summary>
		/// Reused for every visit to the OTS instance step; like formInstancce it is refreshed by
		/// the instance-list callbacks.
		/// </summary>
		private FormInstanceOts formInstancceOts = null;
		private FormFeature formFeature = null;
		private FormConfirm formConfirm = null;
		private FormProgress formProgress = null;

		/// <summary>
		/// インスタンス情報リスト
		/// </summary>
		private List<InstanceInfo> instanceInfoList = null;
		/// <summary>
		/// 出力対象のインスタンス名リスト
		/// </summary>
		private List<string> outputInstanceNameList = null;
		/// <summary>
		/// 出力対象のインスタンス情報リスト
		/// </summary>
		private List<InstanceInfo> outputIinstanceInfoList = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.SuspendLayout();
			// 
			// FormMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(272, 253);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMain";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "BOM 5.0 Report Creater Wizard";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// FormPeriod refFormPeriod property
		/// </summary>
		public FormPeriod refFormPeriod
		{
			// Exposes the shared period dialog.
			get { return this.formPeriod; }
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~FormMain()
		{
			// Finalization also calls Logger.WaitForWrite, as MainLoop does at its end.
			Logger.WaitForWrite();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FormMain()
		{
			InitializeComponent();

			// An empty output folder setting falls back to the user's Documents folder. This must
			// run before Logger.SetFolder below, which reads the same setting.
			if (Properties.Settings.Default.OutputFolderPath.Length == 0)
			{
				Properties.Settings.Default.OutputFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			Logger.SetLogLevel(Properties.Settings.Default.LogLevel);
			Logger.SetFolder(Properties.Settings.Default.OutputFolderPath);

			// Each dialog is built once here and reused on every visit to its step, so entered
			// values persist across back and forward moves.
			this.formWelcome = new FormWelcome();
			this.formLicense = new FormLicense();
			this.formDbConnect = new FormDbConnect();
			this.formPeriod = new FormPeriod();
			this.formInstancce = new FormInstance();
			this.formUserInfo = new FormUserInfo();
			this.formInstancceOts = new FormInstanceOts();
			this.formFeature = new FormFeature();
			this.formConfirm = new FormConfirm();
			this.formProgress = new FormProgress();

			// The licence dialog is the only one given a back-reference to this form.
			this.formLicense.refFormMain = this;
		}

		/// <summary>
		/// メインループ
		/// </summary>
		private void MainLoop()
		{
			// Every run starts at the welcome step. The loop ends only when a step sets PHASE_END:
			// after the run step, or when any dialog closes with a result other than Yes or No.
			FormPhase phase = FormPhase.PHASE_WELCOME;
			// Each dialog is placed where the previous one was left, so the wizard appears to stay
			// in one window.
			Point formPosition = GetInitPosition();

			while (phase != FormPhase.PHASE_END)
			{
				Logger.Trace("Current Phase: {0}", phase);

				// The licence is read again on every pass, so a licence entered in the licence
				// step changes routing and the version text from the next step on.
				LicenseInfo licenseInfo = LicenseInfo.GetActiveLicenseInfo();

				string versionString = GetVersionString();
				string expireDateString = GetExpireDateString();

				Logger.Debug("{0}", (licenseInfo != null)? licenseInfo.ToString() : "(null)");
				Logger.Debug("{0}", versionString);
				Logger.Debug("{0}", expireDateString);

				switch (phase)
				{
				case FormPhase.PHASE_WELCOME:	// 開始
					this.formWelcome.Location = formPosition;
					this.formWelcome.SetVersionInfoString(versionString, expireDateString);
					DialogResult welcomeResult = this.formWelcome.ShowDialog();
					switch (welcomeResult)
					{
					case DialogResult.Yes:
						// With licence product code 12500 the licence entry step is skipped; a
						// missing licence or any other code goes through licence entry.
						if ((licenseInfo != null) && (licenseInfo.ProductCode == 12500))
						{
							phase = FormPhase.PHASE_DB_CONNECT;	// 製品版
						}
						else
						{
							phase = FormPhase.PHASE_LICENSE;	// 評価版
						}
						break;
					default:
						phase = FormPhase.PHASE_END;
						break;
					}
					formPosition = this.formWelcome.Location;
					break;
				case FormPhase.PHASE_LICENSE:	// 評価版ライセンス入力
					this.formLicense.Location = formPosition;
					this.formLicense.SetVersionInfoString(versionString, expireDateString);
					DialogResult licenseResult = this.formLicense.ShowDialog();
					switch (licenseResult)
					{
					case DialogResult.Yes:
						phase = FormPhase.PHASE_DB_CONNECT;
						break;
					case DialogResult.No:
						phase = FormPhase.PHASE_WELCOME;
						break;
					default:
						phase = FormPhase.PHASE_END;
						break;
					}
					formPosition = this.formLicense.Location;
					break;
				case FormPhase.PHASE_DB_CONNECT:	// DB接続
					this.formDbConnect.Location = formPosition;
					this.formDbConnect.SetVersionInfoString(versionString, expireDateString);
					DialogResult dbconnectResult = this.formDbConnect.ShowDialog();
					switch (dbconnectResult)
					{
					case DialogResult.Yes:
						phase = FormPhase.PHASE_PERIOD;
						break;
					case DialogResult.No:
						// Back from the DB step mirrors the forward routing: code 12500 returns to
						// welcome, anything else to licence entry.
						if ((licenseInfo != null) && (licenseInfo.ProductCode == 12500))
						{
							phase = FormPhase.PHASE_WELCOME;	// 製品版
						}
						else
						{
							phase = FormPhase.PHASE_LICENSE;	// 評価版
						}
						break;
					default:
						phase = FormPhase.PHASE_END;
						break;
					}
					// The connection is taken over only when the dialog holds a connection object
					// other than the current one, so revisiting the step without reconnecting
					// starts no new fetches.
					if ((this.formDbConnect.archiveDb != null) &&
						(!this.formDbConnect.archiveDb.Equals(this.archiveDb)))
					{
						if (this.formDbConnect.archiveDb.IsConnected())
						{
							this.archiveDb = this.formDbConnect.archiveDb;
							ArchiveDb db = this.archiveDb;

							// アーカイブＤＢのインスタンス一覧取得
							new MethodInvoker(delegate
							{
								while (db.IsConnected())
								{
									try
									{
										db.GetInstanceInfoListAsync(CallBackSelectInstanceList);
									}
									catch
									{
										continue;
									}
									break;
								}
							}).BeginInvoke(null, null);

							// アーカイブＤＢのイベントログ一覧取得
							new MethodInvoker(delegate
							{
								while (db.IsConnected())
								{
									try
									{
										db.GetEventLogNameListAsync(CallBackSelectEventLogNameList);
									}
									catch
									{
										continue;
									}
									break;
								}
							}).BeginInvoke(null, null);
						}
					}
					formPosition = this.formDbConnect.Location;
					break;
				case FormPhase.PHASE_PERIOD:	// 期間
					this.formPeriod.Location = formPosition;
					this.formPeriod.SetVersionInfoString(versionString, expireDateString);
					// The period is captured before the dialog opens, so a change made in it can
					// be detected afterwards.
					DateTime beforeDateStart = this.formPeriod.OutputStartDate;
					DateTime beforeDateEndt = this.formPeriod.OutputEndDate;
					DialogResult periodResult = this.formPeriod.ShowDialog();
					switch (periodResult)
					{
					case DialogResult.Yes:
						// The OTS flag picks the path: without it, period leads to instance and
						// then feature; with it, period leads to user info, then OTS instance,
						// then feature.
						if (!Property.OTS)
						{
							phase = FormPhase.PHASE_INSTANCE;
						}
						else
						{
							phase = FormPhase.PHASE_USER_INFO;
						}
						break;
					case DialogResult.No:
						phase = FormPhase.PHASE_DB_CONNECT;
						break;
					default:
						phase = FormPhase.PHASE_END;
						break;
					}
					// A period change makes the loaded log counts stale. Setting NumOfLog to null
					// marks them as not yet fetched, which is also the state
					// CallBackSelectInstanceList uses to restart counting.
					if ((this.instanceInfoList != null) &&
						((beforeDateStart != this.formPeriod.OutputStartDate) ||
						 (beforeDateEndt != this.formPeriod.OutputEndDate)))
					{
						foreach (InstanceInfo t in this.instanceInfoList)
						{
							t.NumOfLog = null;
						}
						// 他に画面情報初期化処理
						EventArgs args = new ListSelectCompletedEventArgs(this.instanceInfoList);
						// Both instance dialogs get the cleared list at once, so neither shows
						// counts for the old period while new ones load.
						this.formInstancce.OnListSelectCompleted(args);
						this.formInstancceOts.OnListSelectCompleted(args);
						// アーカイブＤＢのインスタンスログ件数取得バックグラウンド処理
						ArchiveDb db = this.archiveDb;
						new MethodInvoker(delegate
						{
							while (db.IsConnected())
							{
								try
								{
									db.GetInstanceInfoListCountAsync(
										this.instanceInfoList,
										CallBackSelectInstanceList,
										this.formPeriod.OutputStartDate,
										this.formPeriod.OutputEndDate);
								}
								catch
								{
									continue;
								}
								break;
							}
						}).BeginInvoke(null, null);
					}
					formPosition = this.formPeriod.Location;
					break;
				case FormPhase.PHASE_INSTANCE:	// インスタンス
					{
						this.formInstancce.Location = formPosition;
						this.formInstancce.SetVersionInfoString(versionString, expireDateString);
						DialogResult instanceResult = this.formInstancce.ShowDialog();
						switch (instanceResult)
						{
						case DialogResult.Yes:
							phase = FormPhase.PHASE_FEATURE;
							break;
						case DialogResult.No:
							phase = FormPhase.PHASE_PERIOD;
							break;
						default:
							phase = FormPhase.PHASE_END;
							break;
						}
						formPosition = this.formInstancce.Location;
						// The selection is copied whatever the dialog result. Going back therefore
						// also updates the list that GetCommandLineText reads.
						this.outputIinstanceInfoList = this.formInstancce.SelectedInstanceList;
						this.outputInstanceNameList = this.formInstancce.SelectedInstanceNameList;
					}
					break;
				case FormPhase.PHASE_USER_INFO:	// ユーザー情報
					{
						this.formUserInfo.Location = formPosition;
						this.formUserInfo.SetVersionInfoString(versionString, expireDateString);
						// The user info step is given the chosen month and the shared connection
						// before it is shown.
						this.formUserInfo.OutputYearMonth = this.formPeriod.OutputYearMonth;
						this.formUserInfo.ArchiveDb = this.archiveDb;
						DialogResult userResult = this.formUserInfo.ShowDialog();
						switch (userResult)
						{
						case DialogResult.Yes:
							phase = FormPhase.PHASE_INSTANCE_OTS;
							break;
						case DialogResult.No:
							phase = FormPhase.PHASE_PERIOD;
							break;
						default:
							phase = FormPhase.PHASE_END;
							break;
						}
						formPosition = this.formUserInfo.Location;
					}
					break;
				case FormPhase.PHASE_INSTANCE_OTS:	// インスタンス(OTS)
					{
						this.formInstancceOts.Location = formPosition;
						this.formInstancceOts.SetVersionInfoString(versionString, expireDateString);
						// The OTS instance step receives the user info data entered in the
						// previous step.
						this.formInstancceOts.UserInfoData = this.formUserInfo.UserInfoData;
						DialogResult instanceResult = this.formInstancceOts.ShowDialog();
						switch (instanceResult)
						{
						case DialogResult.Yes:
							phase = FormPhase.PHASE_FEATURE;
							break;
						case DialogResult.No:
							phase = FormPhase.PHASE_USER_INFO;
							break;
						default:
							phase = FormPhase.PHASE_END;
							break;
						}
						formPosition = this.formInstancceOts.Location;
						// As in the non-OTS step, the selection is copied on every result.
						this.outputIinstanceInfoList = this.formInstancceOts.SelectedInstanceList;
						this.outputInstanceNameList = this.formInstancceOts.SelectedInstanceNameList;
					}
					break;
				case FormPhase.PHASE_FEATURE:	// 機能
					{
						this.formFeature.Location = formPosition;
						this.formFeature.SetVersionInfoString(versionString, expireDateString);
						DialogResult featureResult = this.formFeature.ShowDialog();
						switch (featureResult)
						{
						case DialogResult.Yes:
							phase = FormPhase.PHASE_CONFIRM;
							break;
						case DialogResult.No:
							// Back from features returns to whichever instance step the OTS flag
							// selected on the way forward.
							if (!Property.OTS)
							{
								phase = FormPhase.PHASE_INSTANCE;
							}
							else
							{
								phase = FormPhase.PHASE_INSTANCE_OTS;
							}
							break;
						default:
							phase = FormPhase.PHASE_END;
							break;
						}
						formPosition = this.formFeature.Location;
					}
					break;
				case FormPhase.PHASE_CONFIRM:	// 確認
					{
						this.formConfirm.Location = formPosition;
						this.formConfirm.SetVersionInfoString(versionString, expireDateString);
						// Reads the connection kept from the DB step; it stays set until the run
						// step clears it.
						this.formConfirm.ArchiveDb = archiveDb.ServerName;
						this.formConfirm.OutputYearMonth = this.formPeriod.OutputYearMonth;
						this.formConfirm.OutputStartDate = this.formPeriod.OutputStartDate;
						this.formConfirm.OutputEndDate = this.formPeriod.OutputEndDate;
						this.formConfirm.OutputType = this.formPeriod.OutputType;
						this.formConfirm.OutputFolder = this.formPeriod.OutputFolder;
						this.formConfirm.InstanceList = this.outputInstanceNameList;
						this.formConfirm.FeatureList = this.formFeature.SelectedFeatureTextList;
						// The command line is shown here for review only; it is built again for
						// the run step, so a change made after stepping back is picked up.
						this.formConfirm.CommandLineText = GetCommandLineText();
						DialogResult confirmResult = this.formConfirm.ShowDialog();
						switch (confirmResult)
						{
						case DialogResult.Yes:
							phase = FormPhase.PHASE_PROGRESS;
							break;
						case DialogResult.No:
							phase = FormPhase.PHASE_FEATURE;
							break;
						default:
							phase = FormPhase.PHASE_END;
							break;
						}
						formPosition = this.formConfirm.Location;
					}
					break;
				case FormPhase.PHASE_PROGRESS:	// 実行
					this.formProgress.Location = formPosition;

					this.formProgress.SetVersionInfoString(versionString, expireDateString);
					this.formProgress.OutputType = this.formPeriod.OutputType;
					this.formProgress.InstanceList = this.outputInstanceNameList;
					this.formProgress.FeatureList = this.formFeature.SelectedFeatureNameList;
					// Built before the cleanup below, because GetCommandLineText reads server,
					// user, password and timeouts from archiveDb.
					this.formProgress.CommandLineString = GetCommandLineText();

					// The wizard's own connection is released and dropped before the generator
					// runs.
					this.archiveDb.Cleannup();
					this.archiveDb = null;

					// Every result of the progress dialog ends the wizard the same way.
					switch (this.formProgress.ShowDialog())
					{
					case DialogResult.OK:
						break;
					case DialogResult.Cancel:
						break;
					case DialogResult.Abort:
						break;
					}

					phase = FormPhase.PHASE_END;
					formPosition = this.formProgress.Location;
					break;
				}
			}

			Logger.WaitForWrite();
		}

		/// <summary>
		/// 初期位置取得
		/// </summary>
		/// <returns></returns>
		private Point GetInitPosition()
		{
			// This form starts minimized and is hidden by the Load handler, so its own location is
			// used only when both coordinates are positive.
			Point result = this.Location;
			try
			{
				// Otherwise the welcome dialog is centred on the primary screen. For example, with
				// a 1920x1080 screen and a 400x300 dialog the result is (760, 390). Any exception
				// leaves the form's own location as the result.
				if ((result.X <= 0) || (result.Y <= 0)) {
					Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
					result = new Point(
						(rect.Width - this.formWelcome.Width) / 2,
                        (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - this.formWelcome.Height) / 2);
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// バージョン情報取得
		/// </summary>
		/// <returns></returns>
		private string GetVersionString()
		{
			StringBuilder versionString = new StringBuilder();
			versionString.Append("Version ");
			string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
			version = version.Substring(0, version.LastIndexOf('.'));
			versionString.Append(version);
			LicenseInfo licenseInfo = LicenseInfo.GetActiveLicenseInfo();
			// Without an active licence no edition label is added; code 12500 gets one label and
			// any other code the other.
			if (licenseInfo != null)
			{
				if (licenseInfo.ProductCode == 12500)
				{
					versionString.Append(" (製品版)");
				}
				else
				{
					versionString.Append(" (評価版)");
				}
			}
			return versionString.ToString();
		}

		/// <summary>
		/// ライセンス情報取得
		/// </summary>
		/// <returns></returns>
		private string GetExpireDateString()
		{
			StringBuilder expireDateString = new StringBuilder();
			LicenseInfo licenseInfo = LicenseInfo.GetActiveLicenseInfo();
			if (licenseInfo != null)
			{
				// The string stays empty with no licence or with code 12500. For other codes it
				// shows the expiry date, or the expired text once DateTime.Now is past that date
				// (time of day included).
				if (licenseInfo.ProductCode != 12500)
				{
					DateTime expireDate = licenseInfo.GetExpirationDate();
					if (expireDate >= DateTime.Now)
					{
						expireDateString.Append("有効期限 ");
						expireDateString.Append(expireDate.ToString("yyyy/MM/dd"));
					}
					else
					{
						expireDateString.Append("評価有効期限切れ");
					}
				}
			}
			return expireDateString.ToString();
		}

		/// <summary>
		/// コマンドライン取得
		/// </summary>
		/// <returns></returns>
		private string GetCommandLineText()
		{
			StringBuilder text = new StringBuilder();
			text.Append("\"");
			// The generator is expected to sit next to this wizard's assembly. The path is quoted
			// so that spaces in it survive.
			text.Append(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ReportCreater.exe"));
			text.Append("\"");

			LicenseInfo licenseInfo = LicenseInfo.GetActiveLicenseInfo();
			// Without a licence the method returns null, and the path built so far is discarded.
			if (licenseInfo == null)
			{
				return null;
			}

			text.Append(" -l:");
			text.Append(licenseInfo.LicenseKey);
			text.Append(" -m:");
			text.Append(licenseInfo.Mark);
			text.Append(" -d:");
			text.Append(licenseInfo.Data);

			text.Append(" \"-template:");
			// The OTS flag picks which comment template setting is passed, resolved against the
			// assembly folder.
			if (Property.OTS)
				text.Append(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Properties.Settings.Default.CommentTemplateFileOts));
			else
				text.Append(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Properties.Settings.Default.CommentTemplateFile));
			text.Append("\"");

			text.Append(" \"-logo:");
			text.Append(Properties.Settings.Default.LogoImageFile);
			text.Append("\"");

			text.Append(" \"-logoFooter:");
			text.Append(Properties.Settings.Default.LogoFooterImageFile);
			text.Append("\"");

			text.Append(" -sampling_interval:");
			text.Append(Properties.Settings.Default.SamplingInterval);

			text.Append(" \"-font:");
			text.Append(Properties.Settings.Default.ReportFontName);
			text.Append("\"");

			if (Properties.Settings.Default.OutputFileOverWrite)
			{
				text.Append(" -file_overwrite");
			}
			if (Properties.Settings.Default.OutputDetailDelimit)
			{
				text.Append(" -chart_delimit");
			}
			// Any value other than exactly "Portrait" gives landscape.
			if (Properties.Settings.Default.PrintDetailGraph == "Portrait")
			{
				text.Append(" -orientation:Portrait");
			}
			else
			{
				text.Append(" -orientation:Landscape");
			}
			// These two settings are stored as text and parsed with bool.Parse, which throws on
			// anything other than true or false in any letter case.
			if (bool.Parse(Properties.Settings.Default.DiffDeviceSoftware) == true)
			{
				text.Append(" -diff_device_software");
			}
			if (bool.Parse(Properties.Settings.Default.DisplayCommentInDetailChart) == true)
			{
				text.Append(" -display_comment");
			}
			text.Append(" -server_chart_scale:" + Properties.Settings.Default.ServerChartScale);
			text.Append(" -network_chart_scale:" + Properties.Settings.Default.NetworkChartScale);
			text.Append(" -eventlog_chart_type:" + Properties.Settings.Default.EventLogChartType);

			// Each entry pairs an option name with the generator's default colour (a hexadecimal
			// string in its resources) and the user's setting.
			var list = new[]
			{
				new { Text = "color_text", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TEXT, Color = Properties.Settings.Default.ColorText },
				new { Text = "color_back", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_BACK, Color = Properties.Settings.Default.ColorBack },
				new { Text = "color_title_text", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TITLE_TEXT, Color = Properties.Settings.Default.ColorTitleText },
				new { Text = "color_title_back", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TITLE_BACK, Color = Properties.Settings.Default.ColorTitleBack },
				new { Text = "color_caption_text", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_CAPTION_TEXT, Color = Properties.Settings.Default.ColorCaptionText },
				new { Text = "color_caption_back", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_CAPTION_BACK, Color = Properties.Settings.Default.ColorCaptionBack },
				new { Text = "color_table_header_text", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_HEADER_TEXT, Color = Properties.Settings.Default.ColorTableHeaderText },
				new { Text = "color_table_header_back", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_HEADER_BACK, Color = Properties.Settings.Default.ColorTableHeaderBack },
				new { Text = "color_table_text", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_TEXT, Color = Properties.Settings.Default.ColorTableText },
				new { Text = "color_table_back_odd", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_ODD, Color = Properties.Settings.Default.ColorTableBackOdd },
				new { Text = "color_table_back_even", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_EVEN, Color = Properties.Settings.Default.ColorTableBackEven },
				new { Text = "color_table_back_warning", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_WARING, Color = Properties.Settings.Default.ColorTableBackWarning },
				new { Text = "color_table_back_error", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_BACK_ERROR, Color = Properties.Settings.Default.ColorTableBackError },
				new { Text = "color_table_line", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_TABLE_LINE, Color = Properties.Settings.Default.ColorTableLine },
				new { Text = "color_comment_text", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_COMMENT_TEXT, Color = Properties.Settings.Default.ColorCommentText },
				new { Text = "color_comment_back", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_COMMENT_BACK, Color = Properties.Settings.Default.ColorCommentBack },
				new { Text = "color_chart_line", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_LINE, Color = Properties.Settings.Default.ColorChartLine },
				new { Text = "color_chart_fore1", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_FORE1, Color = Properties.Settings.Default.ColorChartFore1 },
				new { Text = "color_chart_fore2", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_FORE2, Color = Properties.Settings.Default.ColorChartFore2 },
				new { Text = "color_chart_back1", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_BACK1, Color = Properties.Settings.Default.ColorChartBack1 },
				new { Text = "color_chart_back2", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_RADAR_CHART_BACK2, Color = Properties.Settings.Default.ColorChartBack2 },
				new { Text = "color_line_chart_line", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_LINE, Color = Properties.Settings.Default.ColorLineChartLine },
				new { Text = "color_line_chart_fore1", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_FORE1, Color = Properties.Settings.Default.ColorLineChartFore1 },
				new { Text = "color_line_chart_fore2", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_FORE2, Color = Properties.Settings.Default.ColorLineChartFore2 },
				new { Text = "color_line_chart_back1", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_BACK1, Color = Properties.Settings.Default.ColorLineChartBack1 },
				new { Text = "color_line_chart_back2", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_LINE_CHART_BACK2, Color = Properties.Settings.Default.ColorLineChartBack2 },
				new { Text = "color_bar_chart_line", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_LINE, Color = Properties.Settings.Default.ColorBarChartLine },
				new { Text = "color_bar_chart_back1", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_BACK1, Color = Properties.Settings.Default.ColorBarChartBack1 },
				new { Text = "color_bar_chart_back2", DefaultColor = ReportCreater.Properties.Resources.DEFAULT_COLOR_BAR_CHART_BACK2, Color = Properties.Settings.Default.ColorBarChartBack2 }
			};
			// Only colours that differ from the default are passed. For example, a default of
			// "FFFFFF" parses to 16777215; a setting of 16777215 adds nothing, while 255 adds "
			// -color_text:255" for the first entry.
			foreach (var t in list)
			{
				int defaultColor = System.Convert.ToInt32(t.DefaultColor, 16);
				if (defaultColor != (int)t.Color)
				{
					text.Append(" -");
					text.Append(t.Text);
					text.Append(":");
					text.Append(t.Color);
				}
			}

			text.Append(" \"-server:");
			text.Append(this.archiveDb.ServerName);
			text.Append("\"");
			// The user id is passed only when it differs from the generator's default user; the
			// same rule applies to the database name below. The password is always passed, in its
			// stored cryptogram form.
			if (ReportCreater.Properties.Resources.DEFAULT_ARCHIVE_USER != this.archiveDb.UserId)
			{
				text.Append(" \"-user:");
				text.Append(this.archiveDb.UserId);
				text.Append("\"");
			}
			text.Append(" -password:");
			text.Append(this.archiveDb.PasswordCryptogram);
			if (ReportCreater.Properties.Resources.DEFAULT_ARCHIVE_DB_NAME != this.archiveDb.DbName)
			{
				text.Append(" -db_name:");
				text.Append(this.archiveDb.DbName);
			}
			text.Append(" -connect_to:");
			text.Append(this.archiveDb.ConnectTimeout);
			text.Append(" -command_to:");
			text.Append(this.archiveDb.CommandTimeout);

			text.Append(" \"-output_type:");
			text.Append(this.formPeriod.OutputType);
			text.Append("\"");
			text.Append(" \"-output_folder:");
			// Backslashes in the folder are doubled: C:\Reports becomes C:\\Reports inside the
			// quotes.
			text.Append(this.formPeriod.OutputFolder.Replace("\\", "\\\\"));
			text.Append("\"");

			// Without OTS, each instance passes its id with a quoted customer name and honorific.
			// With OTS, the user info file path (backslashes doubled) is passed once, and
			// instances pass ids only.
			if (!Property.OTS)
			{
				foreach (InstanceInfo t in this.outputIinstanceInfoList)
				{
					text.Append(" -i:");
					text.Append(t.InstanceId);
					text.Append(" \"-icn:");
					text.Append(t.CustomerName);
					text.Append("\"");
					text.Append(" \"-ich:");
					text.Append(t.CustomerHonorific);
					text.Append("\"");
				}
			}
			else
			{
				text.Append(" \"-user_info:");
				text.Append(Properties.Settings.Default.UserInfoFile.Replace("\\", "\\\\"));
				text.Append("\"");

				foreach (InstanceInfo t in this.outputIinstanceInfoList)
				{
					text.Append(" -i:");
					text.Append(t.InstanceId);
				}
			}
			// Features are passed by internal name, whereas the confirm dialog shows their display
			// text.
			foreach (string t in this.formFeature.SelectedFeatureNameList)
			{
				text.Append(" \"-f:");
				text.Append(t);
				text.Append("\"");
			}

			// yyyyMM gives six digits (year then month); yyyyMMdd gives eight for the start and
			// end days.
			text.Append(" -output_month:");
			text.Append(this.formPeriod.OutputYearMonth.ToString("yyyyMM"));
			text.Append(" -output_period_s:");
			text.Append(this.formPeriod.OutputStartDate.ToString("yyyyMMdd"));
			text.Append(" -output_period_e:");
			text.Append(this.formPeriod.OutputEndDate.ToString("yyyyMMdd"));

			// Extra options for the generator are appended verbatim, last on the line.
			if (Property.OptionValueToCreater != null && Property.OptionValueToCreater.Length > 0)
			{
				text.Append(" ");
				text.Append(Property.OptionValueToCreater);
			}

			return text.ToString();
		}

		/// <summary>
		/// インスタンス一覧取得コールバック関数
		/// </summary>
		/// <param name="args"></param>
		private void CallBackSelectInstanceList(params object[] args)
		{
			// Called from the background fetches, both for the plain instance list and for count
			// updates. args[0] is the list; args[1] and args[2], when present, are the period the
			// counts were fetched for.
			if (args.Length < 1)
			{
				Logger.Fatal("Fatal Error CallBackSelectInstanceList");
				return;
			}
			// Each call replaces the shared list that the period step resets and that count
			// reloads are started from.
			this.instanceInfoList = args[0] as List<InstanceInfo>;
			if (this.instanceInfoList == null)
			{
				Logger.Fatal("Fatal Error CallBackSelectInstanceList param 1");
				return;
			}
			// If the period arguments are missing or are not DateTime values, MinValue and
			// MaxValue stay. Those never equal a chosen period, so such a call is published only
			// through the first branch below.
			DateTime start = DateTime.MinValue;
			DateTime end = DateTime.MaxValue;
			if (args.Length >= 3)
			{
				try
				{
					start = (DateTime)args[1];
					end = (DateTime)args[2];
				}
				catch
				{
				}
			}

			// A first entry without a count marks the list as partial. Counting is restarted for
			// the current period, and the partial list is shown at once so the instance dialogs
			// are filled before counts arrive.
			if ((this.instanceInfoList.Count > 0) &&
				(!this.instanceInfoList[0].NumOfLog.HasValue))
			{
				// 件数情報を取得できていない場合は、部分情報で更新して、件数取得を再開始
				ArchiveDb db = this.archiveDb;
				new MethodInvoker(delegate
				{
					while ((db != null) && db.IsConnected())
					{
						try
						{
							db.GetInstanceInfoListCountAsync(
							this.instanceInfoList,
								CallBackSelectInstanceList,
								this.formPeriod.OutputStartDate,
								this.formPeriod.OutputEndDate);
						}
						catch
						{
							continue;
						}
						break;
					}
				}).BeginInvoke(null, null);
                EventArgs args1 = new ListSelectCompletedEventArgs(this.instanceInfoList);
                this.formInstancce.OnListSelectCompleted(args1);
                this.formInstancceOts.OnListSelectCompleted(args1);
			}
			else
			{
				// A fully counted list is published only if it was fetched for the period now
				// selected, so results for a period the user has since changed are dropped.
				if ((this.formPeriod.OutputStartDate == start) &&
					(this.formPeriod.OutputEndDate == end))
				{
					EventArgs args1 = new ListSelectCompletedEventArgs(this.instanceInfoList);
					this.formInstancce.OnListSelectCompleted(args1);
					this.formInstancceOts.OnListSelectCompleted(args1);
				}
			}
		}

		/// <summary>
		/// イベントログ名一覧取得コールバック関数
		/// </summary>
		/// <param name="args"></param>
		private void CallBackSelectEventLogNameList(params object[] args)
		{
			// The event log name list arrives in args[0]. A missing or wrongly typed argument is
			// logged as fatal and ignored, leaving the feature dialog unchanged.
			if (args.Length < 1)
			{
				Logger.Fatal("Fatal Error CallBackSelectEventLogNameList");
				return;
			}
			List<string> list = args[0] as List<string>;

			if (list == null)
			{
				Logger.Fatal("Fatal Error CallBackSelectEventLogNameList param 1");
				return;
			}
            EventArgs args1 = new ItemSelectCompletedEventArgs(list);
            this.formFeature.OnItemSelectCompleted(args1);
		}

		/// <summary>
		/// The whole wizard runs modally inside this Load handler. The host form is hidden first,
		/// and it closes itself once the loop reaches PHASE_END.
		/// </summary>
		private void FormMain_Load(object sender, EventArgs e)
		{
			this.Visible = false;
			MainLoop();
			// Closed once Load has returned: Mono disposes a form closed inside its own Load and
			// then fails to show it.
			BeginInvoke(new MethodInvoker(Close));
		}
	}
}
