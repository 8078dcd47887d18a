/*
 * Page 2 of the instance sub-wizard: the instance type, the monitored computer, the instance ID and
 * how the instance's service starts. The types offered follow the licence category handed in by
 * the wizard (InitLicenseType); SaveInstanceType is reselected when it is offered. A local instance
 * has no computer name and may take the reserved local ID (Computer); every other type names its
 * computer (Linux and VMware with an optional :port) and an ID of its own (Select). IsValid checks
 * the computer, the ID's characters, the reserved ID and, through the wizard, IDs already used.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BomEasySettingWizard;
using BomEasySettingWizard.Common;
using LibPluginInterface;
using NLog;
using static LibInstanceControl.InstancesControl;

namespace LibInstanceControl
{
    /// <summary>
    /// インスタンスとサービスの設定画面
    /// </summary>
    public partial class InstanceServiceControl : UserControl, IWizardPage, IAttachInstanceWizard, ILicenseInstanseTypeFilter, IInstanceService
    {
        private static readonly LoggerEx _logger = (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));

        protected InstanceWizard _instanceWizard;
        /// <summary>
        /// The type to reselect when InitLicenseType rebuilds the list. It starts as LOCAL and is
        /// overwritten by the SaveInstanceType setter and by Save.
        /// </summary>
        private INSTANCE_TYPE _saveInstanceType = INSTANCE_TYPE.LOCAL;

        public InstanceServiceControl()
        {
            InitializeComponent();
            radioComputer.Tag = INSTANCEIDSELECT.Computer;
            radioSelect.Tag = INSTANCEIDSELECT.Select;

            cmbStartType.Items.Add(new ComboBoxItem<STARTUP_TYPE>() { text = Properties.Resources.StartTypeAutomatic, type = STARTUP_TYPE.AUTOMATIC });
            cmbStartType.Items.Add(new ComboBoxItem<STARTUP_TYPE>() { text = Properties.Resources.StartTypeManual, type = STARTUP_TYPE.MANUAL });
            cmbStartType.Items.Add(new ComboBoxItem<STARTUP_TYPE>() { text = Properties.Resources.StartTypeAutomaticDelayed, type = STARTUP_TYPE.AUTOMATIC_DELAYED_START });
            // Selecting the first entry (automatic start) here means the ServiceStartType getter
            // never finds a null selection.
            cmbStartType.SelectedIndex = 0;

            // ライセンスが渡されるまではすべての種類
            InitLicenseType(INSTANCECONTENT.VL);
            _logger.AttachLogging(this.Controls);
        }

        /// <summary>
        /// ライセンスの種類で選択できるインスタンスの種類を絞る
        /// </summary>
        public void InitLicenseType(INSTANCECONTENT instanceContent)
        {
            INSTANCE_TYPE[] types;
            // BASIC offers local and remote, LINUX offers only Linux, and VMWARE offers only VM;
            // any other value, VL included, offers all four.
            switch (instanceContent)
            {
                case INSTANCECONTENT.BASIC:
                    types = new[] { INSTANCE_TYPE.LOCAL, INSTANCE_TYPE.REMOTE };
                    break;
                case INSTANCECONTENT.LINUX:
                    types = new[] { INSTANCE_TYPE.LINUX };
                    break;
                case INSTANCECONTENT.VMWARE:
                    types = new[] { INSTANCE_TYPE.VM };
                    break;
                default:
                    types = new[] { INSTANCE_TYPE.LOCAL, INSTANCE_TYPE.REMOTE, INSTANCE_TYPE.LINUX, INSTANCE_TYPE.VM };
                    break;
            }

            // Worked case: saved REMOTE with a LINUX licence gives types {LINUX}, which does not
            // contain REMOTE, so LINUX is chosen; saved REMOTE with BASIC keeps REMOTE.
            INSTANCE_TYPE select = types.Contains(_saveInstanceType) ? _saveInstanceType : types[0];
            cmbInstanceType.Items.Clear();
            foreach (INSTANCE_TYPE type in types)
            {
                cmbInstanceType.Items.Add(new ComboBoxItem<INSTANCE_TYPE>() { text = InstanceType2Name(type), type = type });
            }
            // Going through the setter also runs UpdateView, so the computer and ID controls match
            // the reselected type.
            InstanceType = select;
        }

        /// <summary>
        /// 監視するサーバーの種類
        /// </summary>
        public INSTANCE_TYPE InstanceType
        {
            get
            {
                ComboBoxItem<INSTANCE_TYPE> item = (ComboBoxItem<INSTANCE_TYPE>)cmbInstanceType.SelectedItem;
                // Returns UNKNOWN when nothing is selected, for example while the items are being
                // rebuilt.
                return item != null ? item.type : INSTANCE_TYPE.UNKNOWN;
            }
            set
            {
                // A value not in the list falls back to the first item; an empty list leaves the
                // selection as it is. UpdateView runs in every case.
                ComboBoxItem<INSTANCE_TYPE> item = cmbInstanceType.Items.Cast<ComboBoxItem<INSTANCE_TYPE>>().FirstOrDefault(a => a.type == value);
                if (item != null)
                {
                    cmbInstanceType.SelectedItem = item;
                }
                else if (0 < cmbInstanceType.Items.Count)
                {
                    cmbInstanceType.SelectedIndex = 0;
                }
                UpdateView();
            }
        }

        /// <summary>
        /// 編集の復元用の種類
        /// </summary>
        public INSTANCE_TYPE SaveInstanceType
        {
            set { _saveInstanceType = value; }
        }

        /// <summary>
        /// 監視するコンピューター名 (ローカルは空)
        /// </summary>
        public string ComputerName
        {
            // A local instance reports an empty name even when the box still holds text; other
            // types report the trimmed text. The setter stores the value untrimmed, with null
            // turned into an empty string.
            get { return INSTANCE_TYPE.LOCAL == InstanceType ? "" : textComputer.Text.Trim(); }
            set { textComputer.Text = value ?? ""; }
        }

        /// <summary>
        /// The explicit interface member passes through to ComputerName, so pages that read
        /// IInstanceService see the same local-empty rule.
        /// </summary>
        string IInstanceService.MonitorComputerName
        {
            get { return ComputerName; }
            set { ComputerName = value; }
        }

        /// <summary>
        /// インスタンスIDの選択
        /// </summary>
        public INSTANCEIDSELECT InstanceIDSelect
        {
            get { return radioComputer.Checked ? INSTANCEIDSELECT.Computer : INSTANCEIDSELECT.Select; }
            set
            {
                radioComputer.Checked = INSTANCEIDSELECT.Computer == value;
                radioSelect.Checked = INSTANCEIDSELECT.Select == value;
                UpdateView();
            }
        }

        /// <summary>
        /// インスタンスID コンピュータ選択の場合はローカルの予約ID
        /// </summary>
        public string InstanceID
        {
            // In Computer mode the reserved local ID from the resources is returned whatever the
            // box contains.
            get { return INSTANCEIDSELECT.Computer == InstanceIDSelect ? Properties.Resources.InstanceIdLocal : textInstanceId.Text; }
            // The reserved ID (exact, case-sensitive match) is shown as an empty box, so reloading
            // a local instance does not put the reserved ID into the editable field.
            set { textInstanceId.Text = (value == Properties.Resources.InstanceIdLocal) ? "" : (value ?? ""); }
        }

        /// <summary>
        /// サービスのスタート方法
        /// </summary>
        public STARTUP_TYPE ServiceStartType
        {
            get { return ((ComboBoxItem<STARTUP_TYPE>)cmbStartType.SelectedItem).type; }
            // First throws InvalidOperationException when the value is not one of the three start
            // types added in the constructor.
            set { cmbStartType.SelectedItem = cmbStartType.Items.Cast<ComboBoxItem<STARTUP_TYPE>>().First(a => a.type == value); }
        }

        public bool IsEditInit { get; set; }

        public void AttachInstanceWizard(InstanceWizard iw)
        {
            _instanceWizard = iw;
        }

        /// <summary>
        /// 種類と選択に合わせた表示
        /// </summary>
        void UpdateView()
        {
            bool local = INSTANCE_TYPE.LOCAL == InstanceType;
            textComputer.Enabled = !local;
            labelComputer.Enabled = !local;
            // ローカルの予約IDはローカルコンピュータだけ
            radioComputer.Enabled = local;
            // A non-local type cannot use the reserved ID, so Select is forced. Checking it fires
            // radioInstanceId_CheckedChanged, which runs this method once more with Computer now
            // unchecked. Switching back to LOCAL does not restore Computer.
            if (!local && radioComputer.Checked)
            {
                radioSelect.Checked = true;
            }
            textInstanceId.Enabled = radioSelect.Checked;
        }

        void cmbInstanceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        void radioInstanceId_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        public void Cancel()
        {
        }

        public UserControl Content
        {
            get { return this; }
        }

        public bool IsValid
        {
            get
            {
                INSTANCE_TYPE type = InstanceType;
                if (INSTANCE_TYPE.LOCAL != type)
                {
                    string computer = ComputerName;
                    if (computer.Length == 0)
                    {
                        return Refuse(Properties.Resources.ComputerEmptyError, textComputer);
                    }
                    // リモートはポートなし、Linux・VMwareはポート指定可
                    bool validComputer = (INSTANCE_TYPE.REMOTE == type)
                        ? BomEasySettingWizard.Common.Validate.CheckHostNameForBom(computer) != UriHostNameType.Unknown
                        : BomEasySettingWizard.Common.Validate.IsValidateServerPort(computer);
                    // REMOTE needs a bare host name, which CheckHostNameForBom must not classify
                    // as Unknown; Linux and VM are checked by IsValidateServerPort, which also
                    // covers the host:port form.
                    if (!validComputer)
                    {
                        return Refuse(PubResource.ComputerFormatError, textComputer);
                    }
                }

                // The text is checked only in Select mode and is not trimmed, so spaces reach
                // IsInstanceID as typed.
                if (INSTANCEIDSELECT.Select == InstanceIDSelect)
                {
                    string instanceId = textInstanceId.Text;
                    if (instanceId.Length == 0)
                    {
                        return Refuse(Properties.Resources.InstanceIdEmptyError, textInstanceId);
                    }
                    if (!BomEasySettingWizard.Common.Validate.IsInstanceID(instanceId))
                    {
                        return Refuse(Properties.Resources.InstanceIdFormatError, textInstanceId);
                    }
                    // This compare ignores case, unlike the exact compare in the InstanceID
                    // setter, so any casing of the reserved ID is refused here.
                    if (string.Equals(instanceId, Properties.Resources.InstanceIdLocal, StringComparison.OrdinalIgnoreCase))
                    {
                        return Refuse(string.Format(Properties.Resources.InstanceIdReservedError, instanceId), textInstanceId);
                    }
                }

                // The used-ID check also covers Computer mode, where InstanceID is the reserved
                // local ID. In that mode the box is disabled, so Refuse shows the message without
                // moving focus.
                if (_instanceWizard != null && _instanceWizard.IsUsedInstanceId(InstanceID))
                {
                    return Refuse(string.Format(Properties.Resources.InstanceIdUsedError, InstanceID), textInstanceId);
                }
                return true;
            }
        }

        /// <summary>
        /// Always returns false so that IsValid can return its result directly; focus and selection
        /// move only to an enabled box.
        /// </summary>
        bool Refuse(string message, TextBox box)
        {
            _logger.ValidateLoggingMessageBox(message);
            if (box.Enabled)
            {
                box.Focus();
                box.SelectAll();
            }
            return false;
        }

        public new void Load()
        {
            IsEditInit = false;
            // Refreshes the enabled states before focus is given, in case the type or the ID mode
            // was set while the page was hidden.
            UpdateView();
            cmbInstanceType.Focus();
        }

        public void Save()
        {
            // Storing the chosen type lets a later InitLicenseType call reselect it if the new
            // licence still offers it.
            _saveInstanceType = InstanceType;
            _logger.Info(string.Format("InstanceType:{0} ComputerName:{1} InstanceID:{2} StartUpType:{3}",
                InstanceType, ComputerName, InstanceID, ServiceStartType));
        }

        public string SubTitle
        {
            get { return Properties.Resources.InstanceServiceSubTitle; }
        }

        public string Title
        {
            get { return Properties.Resources.InstanceServiceTitle; }
        }
    }
}
