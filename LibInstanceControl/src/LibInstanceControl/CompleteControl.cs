/*
 * Serves as the wizard's last page, which only shows a completion label. It always reports itself
 * valid and does nothing on Cancel or Save. On Load it clears IsEditInit and focuses the label.
 * The wizard passes itself in through AttachInstanceWizard, and the title and subtitle come from
 * resource strings.
 */
using System;
using System.Windows.Forms;
using LibPluginInterface;

namespace LibInstanceControl
{
    /// <summary>
    /// 完了画面.
    /// </summary>
    public partial class CompleteControl : UserControl, IWizardPage, IAttachInstanceWizard
    {
        protected InstanceWizard _instanceWizard;
        /// <summary>
        /// One logger is shared by all instances. The cast relies on the typed
        /// GetCurrentClassLogger overload, which asks NLog to build the logger as LoggerEx.
        /// </summary>
        private static readonly BomEasySettingWizard.LoggerEx _logger =
                        (BomEasySettingWizard.LoggerEx)
                        NLog.LogManager.GetCurrentClassLogger(
                            typeof(BomEasySettingWizard.LoggerEx));

        public CompleteControl()
        {
            // Must run before AttachLogging, because it is what fills Controls with label1.
            InitializeComponent();
            // ログ表示欄のフォント名とサイズ、行終端制御コードを設定.
            _logger.AttachLogging(this.Controls);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public void Cancel()
        {
            // Do nothing.
        }

        public UserControl Content
        {
            get { return this; }
        }

        public bool IsValid
        {
            // There is no input on this page, so it never blocks the wizard.
            get { return true; }
        }

        public void Load()
        {
            IsEditInit = false;
            label1.Focus();
        }

        public void Save()
        {
            /*
             * Do nothing.
             */
        }

        public string SubTitle
        {
            get { return LibInstanceControl.Properties.Resources.CompleteSubTitle; }
        }

        public string Title
        {
            get { return LibInstanceControl.Properties.Resources.CompleteTitle; }
        }

        public void AttachInstanceWizard(InstanceWizard iw)
        {
            _instanceWizard = iw;
        }

        public bool IsEditInit { get; set; }
    }
}
