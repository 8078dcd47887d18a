/*
 * Page 4 of the instance sub-wizard: the monitor template files (*.cab) copied into the instance's
 * folder on export. Each file must fit the instance type chosen on the wizard's IInstanceService
 * page, as BomHelperWrap.InstanceMatchMonitorTemplate tells: a file that does not is refused when
 * it is added, and IsValid checks the list again because the type may have changed since.
 * ImportFiles is never null.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BomEasySettingWizard;
using LibPluginInterface;
using NLog;
using static LibInstanceControl.InstancesControl;

namespace LibInstanceControl
{
    /// <summary>
    /// 監視テンプレートのインポート画面
    /// </summary>
    public partial class ImportControl : UserControl, IWizardPage, IAttachInstanceWizard
    {
        private static readonly LoggerEx _logger = (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));

        /// <summary>
        /// Set by AttachInstanceWizard and null until then; while it is null, ConType returns the
        /// wildcard connection type.
        /// </summary>
        protected InstanceWizard _instanceWizard;

        public ImportControl()
        {
            InitializeComponent();
            _logger.AttachLogging(this.Controls);
        }

        /// <summary>
        /// インポートするファイル群
        /// </summary>
        public string[] ImportFiles
        {
            // Builds a new array from the list items on each call, so an empty list gives an empty
            // array rather than null.
            get { return listTemplates.Items.Cast<string>().ToArray(); }
            set
            {
                // Clearing first makes assignment replace the list instead of appending to it; a
                // null value leaves the list empty.
                listTemplates.Items.Clear();
                if (value != null)
                {
                    listTemplates.Items.AddRange(value);
                }
            }
        }

        public bool IsEditInit { get; set; }

        public void AttachInstanceWizard(InstanceWizard iw)
        {
            _instanceWizard = iw;
        }

        /// <summary>
        /// 接続タイプ (サービスの画面の種類から、なければワイルドカード)
        /// </summary>
        int ConType
        {
            get
            {
                IInstanceService service = (_instanceWizard == null) ? null :
                    _instanceWizard.WizardPages.Values.OfType<IInstanceService>().FirstOrDefault();
                // Takes the type from the first wizard page that implements IInstanceService; with
                // no wizard or no such page, the wildcard constant is used instead.
                return (service == null) ? BomHelperWrap.MXH_INSTANCE_CON_TYPE_WILDCARD : Instance.InstanceType2ConType(service.InstanceType);
            }
        }

        /// <summary>
        /// テンプレートが種類に合うか 合わない場合はメッセージを表示
        /// </summary>
        bool IsMatchTemplate(string path)
        {
            // The helper receives this buffer and its capacity, and the buffer's text is appended
            // to the warning below, which explains why the template was refused.
            StringBuilder sb = new StringBuilder(4096);
            if (BomHelperWrap.InstanceMatchMonitorTemplate(ConType, path, sb, (uint)sb.Capacity))
            {
                return true;
            }
            // The message shows the path, a line break and the helper's text, then the method
            // returns false once the box is closed.
            _logger.LoggingMessageBox(LogLevel.Warn,
                string.Format(Properties.Resources.ImportMonitorTemplateError, path + Environment.NewLine + sb.ToString()),
                Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        void btnAddFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Properties.Resources.ImportFileFilter;
                dialog.Multiselect = true;
                dialog.CheckFileExists = true;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                foreach (string path in dialog.FileNames)
                {
                    // The duplicate test runs before IsMatchTemplate, so a file that is already
                    // listed is skipped silently, with no second check and no warning;
                    // ListBox.Contains compares strings by Equals, so it is case-sensitive.
                    if (!listTemplates.Items.Contains(path) && IsMatchTemplate(path))
                    {
                        listTemplates.Items.Add(path);
                    }
                }
            }
        }

        void btnDelFile_Click(object sender, EventArgs e)
        {
            // The selection is copied to an array first, because removing items while enumerating
            // SelectedItems would change the collection being iterated.
            foreach (object item in listTemplates.SelectedItems.Cast<object>().ToArray())
            {
                listTemplates.Items.Remove(item);
            }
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
                // Every path is checked again because the instance type may have changed since the
                // file was added. The check stops at the first mismatch, which has already shown
                // its warning, and selects only that item so the user can delete it. An empty list
                // is valid.
                foreach (string path in ImportFiles)
                {
                    if (!IsMatchTemplate(path))
                    {
                        listTemplates.SelectedItems.Clear();
                        listTemplates.SelectedItem = path;
                        return false;
                    }
                }
                return true;
            }
        }

        public new void Load()
        {
            IsEditInit = false;
            btnAddFile.Focus();
        }

        public void Save()
        {
            // Save only logs the list; the caller reads ImportFiles itself.
            _logger.Info("MonitorTemplate:" + string.Join(", ", ImportFiles));
        }

        public string SubTitle
        {
            get { return Properties.Resources.ImportSubTitle; }
        }

        public string Title
        {
            get { return Properties.Resources.ImportTitle; }
        }
    }
}
