/*
 * Page 3 of the instance sub-wizard: the account the instance's service runs as, either
 * LocalSystem or a named account ("DOMAIN\user" or "user") with its password. A local instance
 * may run as LocalSystem; an instance that watches another computer needs an account to sign in
 * there, so for those types (read from the wizard's IInstanceService page) only Account is offered
 * and the user's own choice (BeforeAccountSelect) comes back when the type is local again.
 * IsValid wants a name and a password when Account is chosen.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BomEasySettingWizard;
using LibPluginInterface;
using NLog;
using static LibInstanceControl.InstancesControl;

namespace LibInstanceControl
{
    /// <summary>
    /// アカウントの設定画面
    /// </summary>
    public partial class AccountControl : UserControl, IWizardPage, IAttachInstanceWizard
    {
        private static readonly LoggerEx _logger = (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));

        protected InstanceWizard _instanceWizard;
        private ACCOUNT_SELECT _beforeAccountSelect = ACCOUNT_SELECT.LocalSystem;

        public AccountControl()
        {
            InitializeComponent();
            radioLocalSystem.Tag = ACCOUNT_SELECT.LocalSystem;
            radioAccount.Tag = ACCOUNT_SELECT.Account;
            _logger.AttachLogging(this.Controls);
            UpdateView();
        }

        /// <summary>
        /// アカウントの選択
        /// </summary>
        public ACCOUNT_SELECT AccountSelect
        {
            get { return radioAccount.Checked ? ACCOUNT_SELECT.Account : ACCOUNT_SELECT.LocalSystem; }
            set
            {
                radioLocalSystem.Checked = ACCOUNT_SELECT.LocalSystem == value;
                radioAccount.Checked = ACCOUNT_SELECT.Account == value;
                UpdateView();
            }
        }

        /// <summary>
        /// 利用者が選んだアカウントの選択 (編集の復元用)
        /// </summary>
        public ACCOUNT_SELECT BeforeAccountSelect
        {
            set { _beforeAccountSelect = value; }
        }

        /// <summary>
        /// domain\username
        /// </summary>
        public string AccountName
        {
            get { return ACCOUNT_SELECT.Account == AccountSelect ? textAccount.Text.Trim() : ""; }
            set { textAccount.Text = value ?? ""; }
        }

        public string AccountPassword
        {
            get { return ACCOUNT_SELECT.Account == AccountSelect ? textPassword.Text : ""; }
            set { textPassword.Text = value ?? ""; }
        }

        public bool IsEditInit { get; set; }

        public void AttachInstanceWizard(InstanceWizard iw)
        {
            _instanceWizard = iw;
        }

        /// <summary>
        /// 監視するサーバーの種類 (サービスの画面から)
        /// </summary>
        INSTANCE_TYPE MonitorInstanceType
        {
            get
            {
                IInstanceService service = (_instanceWizard == null) ? null :
                    _instanceWizard.WizardPages.Values.OfType<IInstanceService>().FirstOrDefault();
                return (service == null) ? INSTANCE_TYPE.LOCAL : service.InstanceType;
            }
        }

        void UpdateView()
        {
            textAccount.Enabled = radioAccount.Checked;
            textPassword.Enabled = radioAccount.Checked;
            labelAccount.Enabled = radioAccount.Checked;
            labelPassword.Enabled = radioAccount.Checked;
        }

        void radioAccount_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        void radioAccount_Click(object sender, EventArgs e)
        {
            _beforeAccountSelect = AccountSelect;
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
                if (ACCOUNT_SELECT.Account == AccountSelect)
                {
                    if (AccountName.Length == 0)
                    {
                        _logger.ValidateLoggingMessageBox(PubResource.UserEmptyError);
                        textAccount.Focus();
                        return false;
                    }
                    if (AccountPassword.Length == 0)
                    {
                        _logger.ValidateLoggingMessageBox(PubResource.PasswordEmptyError);
                        textPassword.Focus();
                        return false;
                    }
                }
                return true;
            }
        }

        public new void Load()
        {
            if (INSTANCE_TYPE.LOCAL == MonitorInstanceType)
            {
                radioLocalSystem.Enabled = true;
                AccountSelect = _beforeAccountSelect;
            }
            else
            {
                radioLocalSystem.Enabled = false;
                AccountSelect = ACCOUNT_SELECT.Account;
            }
            IsEditInit = false;
            if (textAccount.Enabled)
            {
                textAccount.Focus();
            }
        }

        public void Save()
        {
            _logger.Info(string.Format("AccountSelect:{0} AccountName:{1}", AccountSelect, AccountName));
        }

        public string SubTitle
        {
            get { return Properties.Resources.AccountSubTitle; }
        }

        public string Title
        {
            get { return Properties.Resources.AccountTitle; }
        }
    }
}
