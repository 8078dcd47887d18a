/*
 * Provides the wizard page that keeps a list of monitoring instances and optional remote archive
 * settings, and moves all of it between the page and an installation folder tree. Instances live
 * in a dictionary keyed by instance ID, and the list view mirrors it, with each row's Tag holding
 * the same key; add, edit and delete always change both together. Add and edit run a fresh modal
 * InstanceWizard whose pages are read back into an Instance, and edit first pushes the current
 * Instance into those pages. ImportFile reads the instance folders, licence files, archive INI and
 * instances INI, and ExportFile writes the same set back. IsUsedLicense and IsUsedInstanceId are
 * public lookups that exempt the instance being edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BomEasySettingWizard.Common;
using LibPluginInterface;
using BomEasySettingWizard;
using NLog;
using ReportWizard;


namespace LibInstanceControl
{
    public partial class InstancesControl : UserControl, IWizardPage, IFileImportExport
    {
        // 軽量Log
        private static readonly LoggerEx _logger = (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));

        // 最大登録数
        private static readonly int PROPVALUE_MAX_INSTANCE = 32;

        
        //  サービスの StartupType
        static readonly string SC_STARTUP_TYPE_AUTO = "auto" ;					 
        /// <summary>
        /// These strings are the values stored under the startup key of each instance's Service
        /// section, and Instance.ScStartUpType converts between them and STARTUP_TYPE.
        /// </summary>
        static readonly string SC_STARTUP_TYPE_DEMAND = "demand";       		
        static readonly string SC_STARTUP_TYPE_DELAYED_AUTO = "delayed-auto" ; 
        static readonly string SC_STARTUP_TYPE_DISABLED = "disabled";          

                
        /// <summary>
        /// These are the parameter names in an instance's command line, which Instance.CommandLine
        /// builds and CommandToMember parses: d carries the computer name, t the numeric connection
        /// type, du the account and dw the encrypted password.
        /// </summary>
        static readonly string BOMCMDINSTANCE_PARAM_DOMAIN = "d";
        static readonly string BOMCMDINSTANCE_PARAM_TYPE = "t";
        static readonly string BOMCMDINSTANCE_PARAM_DOMAIN_USER = "du";
        static readonly string BOMCMDINSTANCE_PARAM_DOMAIN_PASSWORD = "dw";
        
        //　アーカイブ関係のセクション名及びKey名
        static readonly string ArcXmlSection = "ARC_XML";
        /// <summary>
        /// Under ARC_XML, ServerName holds the remote computer text and Interval holds the interval
        /// in minutes as an integer string, for example "120".
        /// </summary>
        static readonly string ArcXmlKeyServerName = "ServerName";
        static readonly string ArcXmlKeyInterval = "Interval";
        
        //　その他の設定関数
        static readonly string InstancesSection = "Instances";
        /// <summary>
        /// Both keys sit in the Instances section of the instances INI, and each holds 0 or 1 taken
        /// from a check box.
        /// </summary>
        static readonly string MonitorAutoMake = "MonitorAutoMake";
        static readonly string NoServiceStart = "NoServiceStart";
        
        //　インスタンス設定情報
        static readonly string BomCmdInstanceSection = "BomCmdInstance";
        /// <summary>
        /// Parameter holds one instance's whole command line string, which ImportInstances splits
        /// back into a dictionary.
        /// </summary>
        static readonly string BomCmdInstanceKeyParameter = "Parameter";

        //　サービス設定情報
        static readonly string ServiceSection = "Service";
        /// <summary>
        /// The startup key holds one of the SC_STARTUP_TYPE strings.
        /// </summary>
        static readonly string ServiceKeyStartUp = "startup";

        //　ライセンス情報
        static readonly string LicenceSection = "licence";
        /// <summary>
        /// Export writes both key and num, but import rebuilds the licence from the key string
        /// alone by parsing it through BomLicense.
        /// </summary>
        static readonly string LicenceKey = "key";
        static readonly string LicenseKeyNum = "num";

        /// <summary>
        /// The order inside the constructor matters. The radio tags and the interval items must
        /// exist before ResetSetting runs, because that method selects combo index 0 and looks up a
        /// radio button by its Tag.
        /// </summary>
        public InstancesControl()
        {
            InitializeComponent();
            // 接続先回線の追加
            radioNone.Tag = ARCHIVESELECT.None;
            // ArchiveSelect casts each radio button's Tag to ARCHIVESELECT, so both buttons need a
            // tag before anything reads or sets the selection.
            radioRemote.Tag = ARCHIVESELECT.Remote;

            //// --- アーカイブの間隔追加
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             {text = Properties.Resources.ArchiveInterVal30,type = ArchiveInterval.InterVal30});
            // Entries are added in ascending minutes, starting with the 30-minute item. Index 0 is
            // therefore the fallback that ResetSetting and both interval setters select.
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal60, type = ArchiveInterval.InterVal60 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal90, type = ArchiveInterval.InterVal90 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal120, type = ArchiveInterval.InterVal120 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal180, type = ArchiveInterval.InterVal180 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal240, type = ArchiveInterval.InterVal240 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal360, type = ArchiveInterval.InterVal360 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal480, type = ArchiveInterval.InterVal480 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal720, type = ArchiveInterval.InterVal720 });
            cmbArchiveInterval.Items.Add(new BomEasySettingWizard.Common.ComboBoxItem<ArchiveInterval>()
             { text = Properties.Resources.ArchiveInterVal1440, type = ArchiveInterval.InterVal1440 });
                        
            //--------------------
            // リストビュー
            //--------------------
            this.listViewInstances.View = View.Details;
            // Columns are cleared and added in a fixed order: ID, computer, account, licence and
            // port. GetColumnItems returns its strings in that same order, and btnEdit_Click
            // writes them back by index.
            this.listViewInstances.Columns.Clear();                                      
            this.listViewInstances.Columns.Add(Properties.Resources.ColumTitleInstanceID, 150, HorizontalAlignment.Left);       //!< ヘッダー　監視名                   
            this.listViewInstances.Columns.Add(Properties.Resources.ColumTitleComputerName, 200, HorizontalAlignment.Left);    //!< ヘッダー　コンピュータ          
            this.listViewInstances.Columns.Add(Properties.Resources.ColumTitleAccount, 150, HorizontalAlignment.Left);         //!< ヘッダー　アカウント            
            this.listViewInstances.Columns.Add(Properties.Resources.ColumTitleLicense, 200, HorizontalAlignment.Left);         //!< ヘッダー　ライセンス       
            this.listViewInstances.Columns.Add(Properties.Resources.ColumTitlePort, 50, HorizontalAlignment.Left);             //!< ヘッダー　ポート 

            // ログ情報の取得
            _logger.AttachLogging( this.Controls );

            
            // 設定初期化
            ResetSetting( );
        }
       
        /// <summary>
        /// OnLoad adds nothing to the base behaviour, because the page's state is already reset in
        /// the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        
       

        
        #region アーカイブ関係
        
        
        // アーカイブ選択
        //　アーカイブしない。アーカイブする。
        public ARCHIVESELECT ArchiveSelect
        {
            // The getter takes the first checked RadioButton directly inside groupBoxArchive and
            // casts its Tag. radioNone and radioRemote are the only radio buttons there, so the
            // result is None or Remote.
            get
            { 
                RadioButton radio =    // アーカイブ接続先
                     groupBoxArchive.Controls.OfType<RadioButton>().FirstOrDefault(x => x.Checked);
                
                return (ARCHIVESELECT)radio.Tag;
            }
            set
            {
                // Checking the radio button with the matching Tag unchecks its sibling in the same
                // group box. It also raises radio_CheckedChanged, which refreshes the enabled
                // state through UpdateView.
                RadioButton radio =    // アーカイブ接続先
                     groupBoxArchive.Controls.OfType<RadioButton>().Where(
                        (a) => (ARCHIVESELECT)a.Tag == value
                     ).FirstOrDefault();
                 
                 radio.Checked = true;
             }
        }
        
        //　アーカイブコンボボックス、スレッドPropertyからのアクセス対策
        //　毎分の時に時刻30分-1440分を取る。
        public ArchiveInterval ArchiveIntervalTime
        {
            get
            {
                // The read is wrapped in a Func so it can run on the control's own thread. It
                // returns InterVal30 when the combo is absent or nothing is selected.
                Func<ArchiveInterval> func = () =>
                    {
                        if (this.cmbArchiveInterval == null)
                        {
                            return ArchiveInterval.InterVal30; ;
                        }
                        ComboBoxItem<ArchiveInterval> ci = (ComboBoxItem<ArchiveInterval>)this.cmbArchiveInterval.SelectedItem;
                        if (ci != null)
                        {
                            return ci.type;
                        }
                        return ArchiveInterval.InterVal30;
                    };
            
                if (this.InvokeRequired)
                {
                    // Invoke runs func on the thread that owns the control and returns its result
                    // as an object, which is cast back to the enum.
                    return (ArchiveInterval)this.Invoke(func);
                }
                    
                return func.Invoke();
               
            }
            set
            {

                // The setter selects the item whose enum value equals value. When nothing matches,
                // it selects index 0, the 30-minute entry.
                ComboBoxItem<ArchiveInterval> ComboBoxSelect = cmbArchiveInterval.Items.Cast<ComboBoxItem<ArchiveInterval>>().Where(
                     (a) => a.type == value
                     ).FirstOrDefault();
                
                if (ComboBoxSelect == null)
                {
                    cmbArchiveInterval.SelectedIndex = 0;
                }
                else
                {
                    cmbArchiveInterval.SelectedItem = ComboBoxSelect;
                }
            }
        }
        
        
        //　アーカイブコンボボックス、スレッドPropertyからのアクセス対策
        //　毎分の時に時刻30分-1440分を取る。
        public int ArchiveIntervalTimeInt
        {
            set
            {
                // This setter works like ArchiveIntervalTime's but compares the int value, so a
                // raw minutes number from the INI can be applied directly. For example, 120
                // selects the 120-minute item, while 100 matches nothing and falls back to index
                // 0, which is 30 minutes.
                ComboBoxItem<ArchiveInterval> ComboBoxSelect = cmbArchiveInterval.Items.Cast<ComboBoxItem<ArchiveInterval>>().Where(
                     (a) => (int)a.type == value
                     ).FirstOrDefault();
                
                if (ComboBoxSelect == null)
                {
                    cmbArchiveInterval.SelectedIndex = 0;
                }
                else
                {
                    cmbArchiveInterval.SelectedItem = ComboBoxSelect;
                }
            }
        }
        
        /// <summary>
        /// 表示を選択状態に対応させる。
        /// </summary>
        protected void UpdateView()
        {
            // The remote name box, the browse button and both interval controls are enabled only
            // when Remote is selected. This runs from radio_CheckedChanged and from ResetSetting.
            this.SuspendLayout();
            
            bool isRemote = false;
            
            if (ArchiveSelect == ARCHIVESELECT.Remote)
            {
                isRemote = true;
                
            }
            
            textRemote.Enabled = isRemote;
            btnReference.Enabled = isRemote;
            
            labelArchiveInterval.Enabled = isRemote;
            cmbArchiveInterval.Enabled = isRemote;
            
            this.ResumeLayout();
        }

        #endregion
        
        #region インスタンスウィザード偏


        /// <summary>
        /// The key is Instance.instanceId, the same string stored in each list row's Tag.
        /// Dictionary.Add throws ArgumentException when that ID is already present.
        /// </summary>
        private Dictionary<string, Instance> _instances = new Dictionary<string, Instance>();   // identifyされたアカウントのデータセット
        
        /// <summary>
        /// インスタンスウィザードを作成する
        /// </summary>
        /// <returns></returns>       
        private InstanceWizard CreateInstanceWizard()
        {
            // A new wizard is built for every add and every edit, so no page state carries over
            // between dialogs. This control is registered with the wizard before any pages are
            // added.
            InstanceWizard wizard = new InstanceWizard();

            // 登録してもらう
            wizard.AttachInstancesControl(this);

            // デフォルトウィザードのタイトル
            wizard.Text = Properties.Resources.InstanceWizardTitle;

            //--- 画面順
            LicenseControl licesenControl = new LicenseControl();
            InstanceServiceControl InstanceControl = new InstanceServiceControl( );
            AccountControl accoutControl = new AccountControl();
            ImportControl importControl = new ImportControl();
            CompleteControl completeControl = new CompleteControl();

            //---- 登録していく

            // より上位のクラスに値チェックを行うために注入する
            wizard.WizardPages.Add((int)WIZARD_IDX.license, licesenControl);
            // The keys 1 to 5 come from WIZARD_IDX and are the page numbers that Instance2Wizard
            // later passes to PreviousPageAction and NextPageAction.
            wizard.WizardPages.Add((int)WIZARD_IDX.instanceService, InstanceControl);
            wizard.WizardPages.Add((int)WIZARD_IDX.account, accoutControl);
            wizard.WizardPages.Add((int)WIZARD_IDX.import, importControl);
            wizard.WizardPages.Add((int)WIZARD_IDX.complete, completeControl);

            //-- 各Page内部が内部チェックも利用されるように
            foreach (IWizardPage ws in wizard.WizardPages.Values)
            {
                // 許可
                try
                {
                    // Pages that do not provide IAttachInstanceWizard yield null and are skipped.
                    // Any exception from the lookup is logged, and the loop moves on to the next
                    // page.
                    IAttachInstanceWizard aw = (IAttachInstanceWizard)ClassAsInterface<IAttachInstanceWizard, IWizardPage>.GetInterface(ws);
                    if (aw != null)
                    {
                        aw.AttachInstanceWizard(wizard);					          // アタッチを実施
                    }
                }
                catch (Exception e)
                {
                    _logger.LoggingException(string.Format(PubResource.DownCastInterface, typeof(IAttachInstanceWizard).FullName), e);
                }

            }
            return wizard;
        }
        

        /// <summary>
        /// フォームの内容を インスタンスへ反映する
        /// </summary>
        /// <param name="wizard"></param>
        /// <returns></returns>
        Instance Wizard2Instance( InstanceWizard wizard )
        {
            // Pages are located by their type rather than by key. All four data pages must be
            // present, or the property reads below hit a null reference; CreateInstanceWizard
            // always adds them.
            LicenseControl licesenControl = null;
            InstanceServiceControl InstanceControl = null;
            AccountControl accoutControl = null;
            ImportControl importControl = null;
            
            foreach (KeyValuePair<int,IWizardPage> pair in wizard.WizardPages)
            {
                if (pair.Value is LicenseControl)
                {
                    licesenControl = (LicenseControl)pair.Value;
                }
                else if (pair.Value is InstanceServiceControl)
                {
                    InstanceControl = (InstanceServiceControl)pair.Value;
                }
                else if (pair.Value is AccountControl)
                {
                    accoutControl = (AccountControl)pair.Value;
                }
                else if (pair.Value is ImportControl)
                {
                    importControl = (ImportControl)pair.Value;
                }
                else if (pair.Value is CompleteControl)
                {
                    // The complete page is matched but contributes no values.
                    CompleteControl completeControl = (CompleteControl)pair.Value;
                }
                
            }
            
            
            // A new Instance is built from the page properties. Callers compare its instanceId
            // with the old one to decide whether the dictionary key changes.
            return new Instance()
            {
          		license = licesenControl.License,             	    //!< Bomライセンス
				instanceType = InstanceControl.InstanceType,			//!< 監視するサーバー
				computerName = InstanceControl.ComputerName,			//!< インスタンス名
				instanceIdSelect = InstanceControl.InstanceIDSelect,	//!< エージェントIDの選択。　選択済みだと0で選択なしだと1
				instanceId = InstanceControl.InstanceID,				//!< エージェントID　選択なしだとLOCAL
				startupType = InstanceControl.ServiceStartType,			//!< サービスのスタート方法指定
				accountType = accoutControl.AccountSelect,				//!< アカウントの指定 
				account = accoutControl.AccountName,					//!< 
				password = accoutControl.AccountPassword,				//!< 
				importFiles = importControl.ImportFiles,					//!< インポートするファイル群   ここはたくさんだからロード手順が違う
   			};
        }
        

        /// <summary>
        /// フォームへ インスタンスを反映する
        /// </summary>
        /// <param name="wizard"></param>
        /// <param name="instance"></param>
        void Instance2Wizard(InstanceWizard wizard, Instance instance)
        {
            
            // Values are pushed into the pages in page order. After each page is filled,
            // PreviousPageAction is called for that page and NextPageAction for the next,
            // following the 1 to 4 sequence a user would walk.
            int PageCnt = 1;
            LicenseControl licesenControl = null;
            InstanceServiceControl InstanceControl = null;
            AccountControl accoutControl = null;
            ImportControl importControl = null;
            
            
            // Inside the loop only the licence page is filled and stepped. PageCnt starts at 1 and
            // is incremented only there, so this is a single PreviousPageAction(1) call.
            foreach (KeyValuePair<int, IWizardPage> pair in wizard.WizardPages)
            {
                if (pair.Value is LicenseControl)
                {
                    licesenControl = (LicenseControl)pair.Value;
                    licesenControl.License = instance.license;
                    wizard.PreviousPageAction(PageCnt);
                    PageCnt++;
                }
                else if (pair.Value is InstanceServiceControl)
                {
                    InstanceControl = (InstanceServiceControl)pair.Value;
                    
                }
                else if (pair.Value is AccountControl)
                {
                    accoutControl = (AccountControl)pair.Value;
                }
                else if (pair.Value is ImportControl)
                {
                    importControl = (ImportControl)pair.Value;
                }
                else if (pair.Value is CompleteControl)
                {
                    CompleteControl completeControl = (CompleteControl)pair.Value;
                }
                
            }
            // After the loop the licence is set again, and page 1 is left before page 2 is entered
            // and filled.
            licesenControl.License = instance.license;             	    //!< Bomライセンス
            wizard.PreviousPageAction(1);
            wizard.NextPageAction(2);
            
            InstanceControl.InstanceType = instance.instanceType;			    //!< 監視するサーバー
            InstanceControl.ComputerName = instance.computerName;			    //!< インスタンス名
            InstanceControl.InstanceIDSelect = instance.instanceIdSelect;	    //!< エージェントIDの選択。　選択済みだと0で選択なしだと1
            InstanceControl.InstanceID = instance.instanceId;				    //!< エージェントID　選択なしだとLOCAL
            // The saved copies are taken from the same instance values as the live fields just
            // above.
            InstanceControl.SaveInstanceType = instance.instanceType;           //!< 編集の復元のために、コピーする
            InstanceControl.ServiceStartType = instance.startupType;			//!< サービスのスタート方法指定
               
            wizard.PreviousPageAction(2);       
            // Page 2 is stepped out of before page 3 is filled, in the same order as for the
            // earlier pages.
            wizard.NextPageAction(3);
            
            accoutControl.AccountSelect = instance.accountType;				    //!< アカウントの指定 
            accoutControl.BeforeAccountSelect = instance.accountType;           //!< 編集の復元のために、コピーする
            accoutControl.AccountName = instance.account;					    //!< 
            accoutControl.AccountPassword = instance.password;				    //!< 

            wizard.PreviousPageAction(3);
            // Page 3 is left and page 4 entered before the import files are assigned.
            wizard.NextPageAction(4);            
			importControl.ImportFiles = instance.importFiles;					//!< インポートするファイル群   ここはたくさんだからロード手順が違う

            wizard.PreviousPageAction(4);
            
            // 編集フラグを復元する
            licesenControl.IsEditInit = true;
            // IsEditInit is set on all four pages only after every value and every step call above
            // has run.
            InstanceControl.IsEditInit = true;
            accoutControl.IsEditInit = true;
            importControl.IsEditInit = true;
        }
        
        
        /// <summary>
        /// リストの更新を実施する
        /// </summary>
        /// <param name="instance"></param>
        void InstanceListViewAdd(Instance instance)
        {
            //--- サブアイテム
            ListViewItem li = new ListViewItem(this.GetColumnItems(instance));

            // The Tag holds the dictionary key, so edit and delete can find the Instance from a
            // selected row.
            li.Tag = instance.instanceId;

            this.listViewInstances.Items.Add(li);

            return;
        }
        

        /// <summary>
        /// コラム文字列配列を返す
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        protected string[] GetColumnItems(Instance instance)
        {
            // The port column depends on the instance type. LINUX shows the parsed port, or stays
            // blank when port returns -1. VM shows the parsed port, or "0" when none is found.
            // LOCAL and REMOTE always leave it blank.
            string _Port = "";

            if (instance.instanceType == INSTANCE_TYPE.LINUX)
            {
                if (instance.port != -1)
                {
                    _Port = instance.port.ToString();
                }
            }
            else if (instance.instanceType == INSTANCE_TYPE.VM)
            {
                if (instance.port != -1)
                {
                    _Port = instance.port.ToString();
                }
                else
                {
                    int def = 0;        // デフォルトの表示　0
                    _Port = def.ToString();
                }
            }
            
            string[] columnItems = new string[]
            { 
                instance.ViewInstanceId, 
                instance.instanceType == INSTANCE_TYPE.LOCAL ? instance.ViewComputerName : instance.Computer,
                instance.username, 
                instance.license.keyDetail,
                _Port
            };

            return columnItems;
        }
        #endregion
        
        #region ボタン実装部
        
        /// <summary>
        /// 追加ボタン押下時の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // 最大台数の登録
            if (PROPVALUE_MAX_INSTANCE < (listViewInstances.Items.Count + 1))
            {
                // The add is refused once the list already holds the maximum. With 32 rows, 32 <
                // 33 is true and the warning shows. With 31 rows, 32 < 32 is false and the wizard
                // opens.
                _logger.LoggingMessageBox(LogLevel.Warn, string.Format(Properties.Resources.AddInstanceMaxError, PROPVALUE_MAX_INSTANCE),
                     Title,MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return;
            }

            // ウィザード作成
            InstanceWizard wizard = CreateInstanceWizard();
            // ウィザード設定
            wizard.LoadWizard();
            // ShowDialog blocks until the wizard closes. Only OK creates the Instance; any other
            // result leaves the dictionary and the list unchanged.
            DialogResult dr = wizard.ShowDialog();
            // ダイアログチェック
            if (dr == DialogResult.OK)
            {
                Instance instance = this.Wizard2Instance(wizard);

                // Add throws if another entry already uses this instance ID.
                _instances.Add(instance.instanceId,instance);

                this.InstanceListViewAdd(instance);

                _logger.Info(string.Format("Instance Add {0}", instance.ToString()));
            }

            wizard = null;
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        public void Cancel()
        {}
        
        
        // 外部プロパティ
        public UserControl Content
        {
            // The page itself is the content that the host shows.
            get { return this; }
        }
        
        /// <summary>
        /// 値有効性
        /// </summary>
        public bool IsValid
        {
            // The checks run in order, and the first failure shows its message and returns false.
            // Remote archive requires a non-empty name that also passes IsValidateSQLServer.
            // Separately, at least one registered instance is always required.
            get
            {
                if (ARCHIVESELECT.Remote == ArchiveSelect)
                {
                    if (!CommonUtil.IsTextBoxNotEmpty(textRemote))
                    {
                        _logger.ValidateLoggingMessageBox( Properties.Resources.RemoteComputerEmptyError);
                        
                        return false;
                    }
                    
                    // ホスト名チェック
                    if (! CommonUtil.IsValidateSQLServer(textRemote) )
                    {
                        _logger.ValidateLoggingMessageBox( PubResource.ComputerFormatError );
                        return false;
                    }
                }
                
                // マシンの登録が無い場合
                if (_instances.Count <= 0)
                {
                    // The empty-list case logs the message and then shows its own MessageBox,
                    // instead of going through ValidateLoggingMessageBox.
                    _logger.ValidateLoggingMessage(Properties.Resources.InstanceNoRegistration);
                    
                    MessageBox.Show( Properties.Resources.InstanceNoRegistration, Title,MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    return false;
                }

                return true;
            }
        }
        
        /// <summary>
        /// Load does nothing; the page's state comes from the constructor, the buttons and the
        /// import methods.
        /// </summary>
        public void Load()
        {
            
        }
        
       
        /// <summary>
        /// Save only logs and writes no files. The archive line includes the interval as whole
        /// minutes, for example 60.
        /// </summary>
        public void Save()
        {
            
            // アーカイブのログアダプタへの登録
            if (ARCHIVESELECT.Remote == ArchiveSelect)
            {
                _logger.Info(string.Format(Properties.Resources.ArchiveLog, textRemote.Text, (int)ArchiveIntervalTime));
            }
            
            // インスタンス一覧の表示
            foreach (KeyValuePair<string, Instance> pair in _instances)
            {
                // Each pair is formatted as its key and Instance.ToString, which masks a non-empty
                // password as asterisks.
                _logger.Info(pair.ToString());
            }
            
           
        }
        
       
        public string SubTitle
        {
            get { return Properties.Resources.InstancesSubTitle; }
        }
        

        public string Title
        {
            get { return Properties.Resources.InstancesTitle; }
        }
       

        /// <summary>
        /// アーカイブ関係のIniファイル読み込み
        /// </summary>
        /// <param name="importRootPath"></param>
        /// <returns></returns>
        public bool ImportArchive(string importRootPath)
        {
            // The selection starts at None. When the INI is missing, the method returns false and
            // leaves the remote name box untouched.
            bool bRet = false;
            ArchiveSelect = ARCHIVESELECT.None;
            
            string pathArchiveIni = InstallerFileSettings.MakeInstanceArchiveConfigPath(importRootPath);
            
            if  (!File.Exists( pathArchiveIni))
            {
                _logger.Info(string.Format(Properties.Resources.ArchiveIniNothing, pathArchiveIni));
                return false;
            }

            // パスOK
            IniFileUtil inituil = new IniFileUtil(pathArchiveIni);

            // ServerName is copied into the text box even when the interval later fails to parse.
            textRemote.Text = inituil[ArcXmlSection, ArcXmlKeyServerName];

            int conv;
            bool bConvert = int.TryParse(inituil[ArcXmlSection, ArcXmlKeyInterval], out conv);

            if (bConvert)
            {
                // An integer that matches no list entry selects the 30-minute item.
                ArchiveIntervalTimeInt = conv;
            }

            inituil = null;

            // Remote is chosen, and true returned, only when both the server name is non-empty and
            // the interval parsed. For example, ServerName "srv" with Interval "abc" sets the
            // text, stays at None and returns false.
            if (!string.IsNullOrEmpty(textRemote.Text))
            {
                if (bConvert)
                {
                    ArchiveSelect = ARCHIVESELECT.Remote;
                    bRet = true;
                }
                
            }

            return bRet;
        }
        

        /// <summary>
        /// インスタンズファ-イル　インポート
        /// </summary>
        /// <param name="importRootPath"></param>
        /// <returns></returns>
        public bool ImportInstancesAll(string importRootPath)
        {
            // The method returns true whenever the INI exists. When it is missing, both check
            // boxes keep their current state and the method returns false.
            bool bRet = false;
            
            string pathInstancesIni = InstallerFileSettings.MakeInstanceInstancesConfigPath(importRootPath);
            
            if  (!File.Exists( pathInstancesIni))
            {
                _logger.Info(string.Format(Properties.Resources.InstancesIniNothing, pathInstancesIni));
                return false;
            }

            // パスOK
            IniFileUtil inituil = new IniFileUtil(pathInstancesIni);

            checkMonAutoMake.Checked = true;
            int conv;
            
            // A missing key falls back to "1", so the box ends up checked. A value of 0 unchecks
            // it, any other integer checks it, and a non-integer leaves it checked.
            string workStr  = inituil.GetValue(InstancesSection, MonitorAutoMake, 1.ToString());

            if (int.TryParse(workStr, out conv))
            {
                if (conv == 0)
                {
                    checkMonAutoMake.Checked = false;

                }
                else
                {
                    checkMonAutoMake.Checked = true;
                }
            }
            
            checkServiceStart.Checked = true;

            int conv2;
            // NoServiceStart follows the same rules as MonitorAutoMake: default "1" and 0
            // unchecks, and it maps onto checkServiceStart.
            workStr = inituil.GetValue(InstancesSection, NoServiceStart, 1.ToString());

            if (int.TryParse(workStr, out conv2))
            {
                if (conv2 == 0)
                {
                    checkServiceStart.Checked = false;
                    
                }
                else
                {
                    checkServiceStart.Checked = true;
                }
            }
            
            
            
            
            inituil = null;

            bRet = true;
            
            
            
            return bRet;
        }
        

        /// <summary>
        /// Each subfolder of the instance folder is one instance, and the folder name becomes its
        /// ID. A licence file with the same name must exist directly in the licence folder. Entries
        /// already in the dictionary are not cleared first.
        /// </summary>
        public bool ImportInstances(string importRootPath)
        {
            bool bRet = true;
            string _instancePath = InstallerFileSettings.MakeEnvironmentInstancePath(importRootPath);
            string _licensePath = InstallerFileSettings.MakeLicensePath(importRootPath);
            
            // チェック
            if (!Directory.Exists(_instancePath))
            {
                _logger.Info(string.Format(PubResource.NotFoundExistFolder, _instancePath ));
                return false;
            }

            // チェック
            if (!Directory.Exists(_licensePath))
            {
                _logger.Info(string.Format(PubResource.NotFoundExistFolder, _licensePath ));
                return false;
            }
            

            
            //--------------------------------
            //  インスタンスの走査
            //--------------------------------
            List<Instance> _instancesList = new List<Instance>();
            
            // インスタンス走査
            foreach (var instanceFolder in Directory.GetDirectories( _instancePath ))
            {
                _logger.Debug("instanceFolder:" + instanceFolder );
                
                // Both paths are derived from the folder name alone. A folder named "X" needs its
                // instance INI under X and a licence file named "X".
                string pathInstanceIni = InstallerFileSettings.MakeInstanceInstanceConfigPath(importRootPath, Path.GetFileName( instanceFolder));
                string pathLicenceIni = Path.Combine( _licensePath, Path.GetFileName( instanceFolder));
                        
                // パスOK
                if  (!File.Exists( pathInstanceIni))
                {
                    _logger.Warn( string.Format(PubResource.NotFoundExistFile, pathInstanceIni ));
                    continue;
                }
                
                
                // パスOK
                if  (!File.Exists( pathLicenceIni))
                {
                    _logger.Warn( string.Format(PubResource.NotFoundExistFile, pathLicenceIni ));
                    continue;
                }
                
                Instance instance =new Instance();
                
                // インスタンスの取得
                {
                    // パスOK
                    IniFileUtil iniInstance = new IniFileUtil(pathInstanceIni);
                    // 独自コマンド文字列を取得
                    string workStr  = iniInstance[BomCmdInstanceSection,BomCmdInstanceKeyParameter];

                    Dictionary<string,string> paramValues = new Dictionary<string,string>();
                    // The saved command line is split into name and value pairs. When splitting
                    // fails, the folder is skipped with a warning and no Instance is registered.
                    if (! BomHelperWrap.CommandLine2Array(workStr , paramValues, 256, 4096))
                    {
                        _logger.Warn( string.Format(Properties.Resources.CommandParameterError, workStr ));
                        continue;	
                    }

                    // instanceId must be set before CommandToMember runs, because that method
                    // compares it with the local ID resource to choose instanceIdSelect.
                    instance.instanceId = Path.GetFileName( instanceFolder);

                    instance.CommandToMember(paramValues);
                    
                    // サービス起動タイプをここでつかい、起動しないとインストールするがない限り、サービス登録をしないで起動しないようにする
                    instance.ScStartUpType = iniInstance[ServiceSection,ServiceKeyStartUp];
                    

                    iniInstance = null;
                }

                
                
                //----- 　ファイルの走査
                // ファイル走査
                List<string> importFileList = new List<string>();
                // Only .cab files are considered, and the extension is compared
                // case-insensitively. This scan runs after CommandToMember because the template
                // check needs instanceType.
                foreach (var filepath in Directory.GetFiles( instanceFolder ) )
                {
                    if (0 == string.Compare( Path.GetExtension(filepath), ".cab", true))
                    {
                        int serverType = Instance.InstanceType2ConType(instance.instanceType);
                        
                        StringBuilder sb = new StringBuilder(4096);
                        
                        uint	size		= (uint)sb.Capacity;										        //!< 出力バッファサイズ	必ず 4096 を渡すこと
                    
                        // The helper fills sb with a message when a template does not match.
                        // Matching files are kept, and the rest are logged with that message and
                        // dropped.
                        bool mactch = BomHelperWrap.InstanceMatchMonitorTemplate( serverType, filepath ,sb, size);

                        if (mactch)
                        {
                            importFileList.Add(filepath);
                        }
                        else
                        {
                            string strMessage = string.Format(Properties.Resources.ImportMonitorTemplateError, sb.ToString());
                            _logger.Warn(strMessage ,Title,MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }

                
                
                instance.importFiles = importFileList.ToArray();
                
                // ライセンスの取得
                {
                    // パスOK
                    IniFileUtil iniLicense = new IniFileUtil(pathLicenceIni);


                    // The licence is rebuilt from the key alone. If the key does not parse, every
                    // licence field stays at its default.
                    instance.license = new BomLicense(iniLicense[LicenceSection, LicenceKey]);
                    
                    iniLicense = null;
                }
                
                _logger.Info(string.Format(Properties.Resources.ImportInstanceInfo, instance.ToString()));
      
                // インスタンス登録は、衝突がしてこないと思いますが一応
                _instances.Add(instance.instanceId, instance);
                
                // The row is added only after the dictionary Add succeeds, which keeps the list
                // and the dictionary in step.
                this.InstanceListViewAdd(instance);
            }
            
            // 空っぽ
            if (_instances.Count <= 0)
            {
                _logger.Info(Properties.Resources.ImportInstanceNothing);
                bRet = false;
            }
            
            return bRet;
        }
        
        
        /// <summary>
        /// 設定初期化
        /// </summary>
        public void ResetSetting( )
        {
            // The list and the dictionary are cleared together. ResetSetting also calls UpdateView
            // itself, because setting None when radioNone is already checked raises no
            // CheckedChanged event; the two check boxes are left unchanged.
            cmbArchiveInterval.SelectedIndex = 0;

            listViewInstances.Items.Clear( );
            
            _instances.Clear();

            ArchiveSelect = ARCHIVESELECT.None;

            textRemote.Text = "";
            
            UpdateView();
            
        }
        
       
        public bool ImportFile( string importRootPath )
        {
            
            // All three imports always run, because |= evaluates its right-hand side every time.
            // The result is true if any one succeeded. For example, with no instance folder but a
            // valid archive INI, the result is true.
            bool bAns = this.ImportInstances( importRootPath ) ;
            bAns |= this.ImportArchive( importRootPath );
            bAns |= this.ImportInstancesAll( importRootPath );
                        
            return bAns;
        }
        
        /// <summary>
        /// 外部ファイルエクスポート
        /// </summary>
        /// <returns></returns>
        public bool ExportFile( string exportRootPath )
        {
            //------- できる限り最初に作る
            Directory.CreateDirectory( InstallerFileSettings.MakeEnvironmentInstancePath(exportRootPath) );
            // The instance and licence folders are created even when no instances exist.
            // CreateDirectory leaves folders that already exist as they are.
            Directory.CreateDirectory( InstallerFileSettings.MakeLicensePath(exportRootPath) );
            
            //-------
            // アーカイブ有効の場合
            // アーカイブパスの作成
            if (ARCHIVESELECT.Remote == ArchiveSelect)
            {
                // Remote archive settings are written twice: once as the environment XML and once
                // as the INI that ImportArchive reads. With None selected, neither file is
                // written.
                Directory.CreateDirectory( InstallerFileSettings.MakeEnvironmentConfigPath(exportRootPath) );
                // Environment/Config/archive.xml
                if ( !this.ExportEnvironmentArchive( exportRootPath ) )
                {
                    return false;
                }
                
                // ChangeCenter/instance/instance/archive.ini
                string pathArchiveIni = InstallerFileSettings.MakeInstanceArchiveConfigPath(exportRootPath);
                IniFileUtil inituiArchive = new IniFileUtil(pathArchiveIni);
                inituiArchive[ArcXmlSection, ArcXmlKeyServerName] = textRemote.Text;
                // The interval is written as whole minutes through the enum's numeric value, for
                // example "120".
                inituiArchive[ArcXmlSection, ArcXmlKeyInterval] = ((int)ArchiveIntervalTime).ToString();
                inituiArchive = null;
                _logger.Info(string.Format(PubResource.SaveFileLog, pathArchiveIni));
            }
            
            //-------
            // ChangeCenter/instance/instances.ini

            string pathInstancesIni = InstallerFileSettings.MakeInstanceInstancesConfigPath(exportRootPath);
            IniFileUtil inituil = new IniFileUtil(pathInstancesIni);
            // Each check box is saved as 0 or 1, which ImportInstancesAll reads back. A checked
            // box becomes "1" and comes back checked.
            inituil[InstancesSection, MonitorAutoMake] = (Convert.ToInt32(checkMonAutoMake.Checked)).ToString();
            inituil[InstancesSection, NoServiceStart] = (Convert.ToInt32(checkServiceStart.Checked)).ToString();
            inituil = null;

            
            //--------------------------------------------------------------
            // インスタンス の出力
            
            foreach (KeyValuePair<string, Instance> pair in _instances)
            {
                // Export stops at the first instance that returns false. Folders and files for the
                // instances already written stay on disk, and exceptions such as those from
                // File.Copy propagate to the caller.
                if ( !this.ExportInstanceData( exportRootPath, pair.Value) )
                {
                    return false;
                }
            }
            
            return true;
        }
        

        /// <summary>
        /// Environment\Config 配下に アーカイブ設定を保存
        /// </summary>
        /// <param name="exportRootPath"></param>
        /// <returns></returns>
        bool ExportEnvironmentArchive( string exportRootPath )
        { 
            // The XML holds ARC_00 with the remote name and ARC_COUNT with the fixed text "10".
            // The method returns true unless an exception is thrown.
            ConfigDictionary config = new ConfigDictionary( );
            config.Config.Add( "ARC_00", textRemote.Text); 
            config.Config.Add( "ARC_COUNT", "10"); 
            
            _logger.Info(string.Format(PubResource.SaveData, config.ToString() ));
            
            string path = InstallerFileSettings.MakeEnvironmentArchiveConfigPath(exportRootPath)  ;
            
            BomXml.Write(config, path);
            
            _logger.Info(string.Format(PubResource.SaveFileLog, path));
            
            return true;
        }
        
        /// <summary>
        /// Subfolder to Instance -->  Instanceのデータ出力
        /// </summary>
        /// <param name="exportRootPath"></param>
        /// <param name="instance"></param>
        bool ExportInstanceData( string exportRootPath, Instance instance )
        {
            // The folder name is usually the instance ID. A LOCAL instance with Computer selection
            // uses the local ID resource instead. ImportInstances later reads that folder name
            // back as the ID, and CommandToMember maps it to Computer again.
            _logger.Info(string.Format(PubResource.SaveData, instance.ToString() ));

            //　コンピュータ選択選択　と　インスタンスがローカル　場合　　インスタンスは　LocalInstanceだからコピペ
            string workInstanceId = instance.instanceId;
            // 別名ローカルインスタンス
            if (INSTANCE_TYPE.LOCAL == instance.instanceType)
            {
                if (INSTANCEIDSELECT.Computer == instance.instanceIdSelect)
                {
                    workInstanceId = Properties.Resources.InstanceIdLocal;
                }
            }

            //------- インスタンスファイルフォルダ作成　\Instance\Healthcheck1　
            string path = InstallerFileSettings.MakeEnvironmentInstanceIDPath(exportRootPath, workInstanceId);
            // This same folder receives the instance INI and the copied template files.
            Directory.CreateDirectory( path );
            
            //--------------------------
            // インスタンス毎の設定ファイル instance.ini Serviceセクションも
            // パスOK
            {
                string pathInstanceIni = InstallerFileSettings.MakeInstanceInstanceConfigPath(exportRootPath, workInstanceId);
                IniFileUtil iniInstance = new IniFileUtil(pathInstanceIni);
                // The command line and the startup string stored here are exactly what
                // ImportInstances parses back.
                iniInstance[BomCmdInstanceSection,BomCmdInstanceKeyParameter] = instance.CommandLine; 
                iniInstance[ServiceSection, ServiceKeyStartUp] = instance.ScStartUpType;
                iniInstance = null;
                
                _logger.Info(string.Format(PubResource.SaveFileLog, pathInstanceIni));
            }
            
            //--------------------------
            // 監視テンプレートのコピー
            Dictionary< string, int> conflictDict = new Dictionary<string, int>(instance.importFiles.Count()); 
            // conflictDict holds, per file name, the suffix number to try next. Suppose three
            // sources are all named a.cab: the first copies as a.cab; the second finds it taken,
            // tries a_000.cab and stores 1; the third starts at 1 and lands on a_001.cab. Files
            // left in the folder by an earlier export are skipped the same way.
            foreach (var importPath in instance.importFiles )
            {
                string filename = Path.GetFileName(importPath) ;
                
                if (conflictDict.ContainsKey( filename) == false)
                {
                    conflictDict.Add(filename, 0);
                }
                
                int clearIndex = conflictDict[filename];
                
                string targetPath = Path.Combine(path, filename) ;
                while (File.Exists( targetPath ) )
                {
                    string name = Path.GetFileNameWithoutExtension(importPath) + "_" + clearIndex.ToString("000") + Path.GetExtension(importPath);
                    targetPath = Path.Combine(path, name) ;
                    clearIndex++;
                }
                
                conflictDict[filename] = clearIndex;

                _logger.Info(string.Format(PubResource.CopyInfo, importPath, targetPath ));
                
                // File.Copy does not overwrite, and the loop above has just picked a target name
                // that did not exist.
                File.Copy(importPath, targetPath);
            }
            
            //--------------------------
            // ライセンス情報を出力
            {
                // The licence file is named after the same folder ID and sits directly in the
                // licence folder, which is where ImportInstances looks for it.
                string pathLicenceIni = Path.Combine( InstallerFileSettings.MakeLicensePath(exportRootPath), workInstanceId);
                // パスOK
                IniFileUtil iniLicense = new IniFileUtil(pathLicenceIni);
                iniLicense[LicenceSection, LicenceKey] = instance.license.license;
                iniLicense[LicenceSection, LicenseKeyNum] = instance.license.licenceNum.ToString();
                iniLicense = null;
            }
            
            return true;
        }
        
        
        #endregion
        
        #region イベントハンドラ偏
        /// <summary>
        /// 参照ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnReference_Click(object sender, EventArgs e)
        {
            // Any failure while creating or showing the browser is logged and reported, and the
            // text box keeps its value.
            try
            {
                FolderBrowser fb = new FolderBrowser();

                fb.SetOptionField(FolderBrowser.BIF_RETURNONLYFSDIRS, false);           // ディレクトリのみを返却しない
                fb.SetOptionField(FolderBrowser.BIF_DONTGOBELOWDOMAIN, false);          // ドメインツリーの上に、[ネットワーク] フォルダは表示しない
                fb.SetOptionField(FolderBrowser.BIF_NEWDIALOGSTYLE, false);             // 新しいダイアログスタイルを使わない。
                fb.SetOptionField(4096, true);                                          // コンピュータのみを選択可能にする。
                fb.StartLocation = FolderBrowser.FolderID.NetworkNeighborhood;
                
                if (fb.ShowDialog() == DialogResult.OK)
                {
                    // The chosen computer's display path becomes the remote archive name.
                    this.textRemote.Text = fb.DisplayPath;
                }
            }
            catch (Exception ex)
            {
                _logger.LoggingExceptionMessageBox(PubResource.NetworkComputerSelectDialogError,ex, true);
            }
        }
        
        /// <summary>
        /// ラジオボタンチェック変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void radio_CheckedChanged(object sender, EventArgs e)
        {
            // Switching the selection raises this event for both radio buttons. UpdateView reads
            // the current selection each time, so the last call matches the new choice.
            UpdateView( );
        }
        
        /// <summary>
        ///  編集ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnEdit_Click(object sender, EventArgs e)
        {
            // Only the first selected row is edited. _editInstance is set before the wizard is
            // built, so the duplicate checks ignore this instance's own licence and ID.
            if ( 0 < this.listViewInstances.SelectedItems.Count)
            {
                ListViewItem li = this.listViewInstances.SelectedItems[ 0 ];
                string instanceId = (string)li.Tag;
                _editInstance = _instances[( string ) li.Tag];
                string instanceidView = _editInstance.ViewInstanceId;
                _logger.Info(Properties.Resources.InstanceEditStart + "InstanceID: " + instanceId + "(" + instanceidView + ")");
		
                // ウィザード作成
                InstanceWizard wizard = this.CreateInstanceWizard();

                // The existing values are pushed into the pages before LoadWizard and ShowDialog
                // run.
                this.Instance2Wizard( wizard , this._editInstance ) ;

                // ウィザード設定
                wizard.LoadWizard();
                DialogResult dr = wizard.ShowDialog();
                // ダイアログチェック
                if (dr == DialogResult.OK)
                {
                    Instance instance = this.Wizard2Instance( wizard ) ;
                    
                    //　IDの変更
                    if (_editInstance.instanceId != instance.instanceId)
                    {
                        // When the ID has changed, the old key is removed and the new one added.
                        // Add throws if the new ID already belongs to another instance.
                        _instances.Remove(_editInstance.instanceId);
                        _instances.Add(instance.instanceId, instance);

                    }
                    else
                    {
                        // When the ID is unchanged, the entry is replaced in place under the same
                        // key.
                        _instances[instance.instanceId] = instance;
                    }
                    
                    string[] columnItems = this.GetColumnItems(instance);

                    //--- サブアイテム
                    for ( int i = 0 ; i < columnItems.Length ; i++ )
                    {
                        // Index 0 is the row's own Text, and indexes 1 to 4 are its sub-items, in
                        // the same order as the columns.
                        if ( i == 0 )
                        {
                            li.Text = columnItems[ i ];
                        }
                        else
                        {
                            li.SubItems[ i ].Text = columnItems[ i ];
                        }
                    }
                    
                    // The Tag is updated so that later edits and deletes find the new key.
                    li.Tag = instance.instanceId ;
                    
                    //infoview.log用
                    instanceidView = instance.ViewInstanceId;
                    
                    _logger.Info(string.Format("Instance edit {0}\r\n to\r\n {1}", _editInstance.ToString(), instance.ToString()));
                }
		
                wizard = null;

                // _editInstance is cleared whether the dialog ended with OK or not, so the
                // duplicate checks stop exempting this instance.
                _editInstance = null;
                
                // After OK the Tag holds the new ID; after cancel it still holds the old one.
                _logger.Info( Properties.Resources.InstanceEditEnd + "InstanceID: " + (string)li.Tag + "(" + instanceidView + ")");
            }
        }
        
        /// <summary>
        /// 選択リストを消す（１つ以上ある場合があるのでループ）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnDel_Click(object sender, EventArgs e)
        {
            foreach ( ListViewItem li in this.listViewInstances.SelectedItems )
            {
                //infoview.log用
                string instanceidView = (string)li.Tag;
                // Each selected row gets its own confirmation, and the prompt shows the raw ID
                // from the Tag.
                DialogResult ans = MessageBox.Show(string.Format(Properties.Resources.SelectInstanceDeleteAreYouSure, instanceidView), 
                    Title,MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ans == DialogResult.Yes)
                {
                    // The dictionary entry and the list row are removed together.
                    _instances.Remove((string)li.Tag);
                    this.listViewInstances.Items.Remove(li);
                    _logger.Info("delete InstanceID: " + (string)li.Tag + "(" + instanceidView + ")");
                }
            }
        }
        
        #endregion
        
        /// <summary>
        /// ライセンスがチェック済みに利用されていないか
        /// </summary>
        /// <param name="license"></param>
        /// <returns></returns>
        public bool IsUsedLicense( string license )
        {
            // The first instance with an equal key decides the answer. While editing, the
            // instance's own key is reported as unused. For example, if instance A holds key K and
            // K is entered again during A's edit, the result is false.
            bool bAnswer = false;
            foreach (var instance in _instances.Values )
            {
                if (instance.license.license == license)
                {
                    bAnswer = true;
                    // 編集で同じライセンスを入れているので許可する
                    if ((_editInstance != null) && (license == _editInstance.license.license))
                    {
                        bAnswer = false;
                    }
                    break;
                }
            }
            
            return (bAnswer);
        }
        
        /// <summary>
        /// チェック済みインスタンスへ利用されていないか
        /// </summary>
        /// <param name="instanceid"></param>
        /// <returns></returns>
        public bool IsUsedInstanceId(string instanceid)
        {
            // The ID is checked against the dictionary keys. During an edit, the edited instance's
            // own ID is treated as free, so keeping it passes.
            bool bAnswer = _instances.ContainsKey(instanceid);
            if ((_editInstance != null) && (instanceid == _editInstance.instanceId))
            {
                bAnswer = false;
            }
            return (bAnswer);
        }
    }
}
