/*
 * The add/edit-instance sub-wizard that InstancesControl builds for each Add and Edit. Its pages
 * sit in WizardPages keyed by page number and are shown in key order. Entering a page
 * (NextPageAction) hands the licence category of the ILicense page to an
 * ILicenseInstanseTypeFilter page, shows the page and calls its Load; leaving a page
 * (PreviousPageAction) calls its Save. Next and Finish first ask the page's IsValid, Finish closes
 * with OK, Cancel closes with Cancel. The pages ask the InstancesControl given through
 * AttachInstancesControl whether a licence or an instance ID is used already.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LibPluginInterface;

namespace LibInstanceControl
{
    /// <summary>
    /// インスタンスの追加・編集ウィザード
    /// </summary>
    public partial class InstanceWizard : Form, IAttachInstancesControl
    {
        private readonly SortedDictionary<int, IWizardPage> _wizardPages = new SortedDictionary<int, IWizardPage>();
        private InstancesControl _instancesControl;
        private int _currentPage = -1;

        public InstanceWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ページ番号とページ
        /// </summary>
        public IDictionary<int, IWizardPage> WizardPages
        {
            get { return _wizardPages; }
        }

        public void AttachInstancesControl(InstancesControl ic)
        {
            _instancesControl = ic;
        }

        /// <summary>
        /// 最初のページを表示する
        /// </summary>
        public void LoadWizard()
        {
            if (0 < _wizardPages.Count)
            {
                NextPageAction(_wizardPages.Keys.First());
            }
        }

        /// <summary>
        /// ページを離れる
        /// </summary>
        public void PreviousPageAction(int page)
        {
            _wizardPages[page].Save();
        }

        /// <summary>
        /// ページに入る
        /// </summary>
        public void NextPageAction(int page)
        {
            IWizardPage wizardPage = _wizardPages[page];

            ILicenseInstanseTypeFilter filter = wizardPage as ILicenseInstanseTypeFilter;
            ILicense license = _wizardPages.Values.OfType<ILicense>().FirstOrDefault();
            if (filter != null && license != null && license.License != null)
            {
                filter.InitLicenseType(license.License.InstanceContent);
            }

            _currentPage = page;
            panelPage.Controls.Clear();
            UserControl content = wizardPage.Content;
            content.Dock = DockStyle.Fill;
            panelPage.Controls.Add(content);
            labelSubTitle.Text = wizardPage.SubTitle;
            labelTitle.Text = wizardPage.Title;

            bool isFirst = page == _wizardPages.Keys.First();
            bool isLast = page == _wizardPages.Keys.Last();
            btnBack.Enabled = !isFirst;
            btnNext.Enabled = !isLast;
            btnFinish.Enabled = isLast;
            AcceptButton = isLast ? btnFinish : btnNext;

            wizardPage.Load();
        }

        /// <summary>
        /// ライセンスが他のインスタンスで使用済みか
        /// </summary>
        public bool IsUsedLicense(string license)
        {
            return _instancesControl != null && _instancesControl.IsUsedLicense(license);
        }

        /// <summary>
        /// インスタンスIDが他のインスタンスで使用済みか
        /// </summary>
        public bool IsUsedInstanceId(string instanceId)
        {
            return _instancesControl != null && _instancesControl.IsUsedInstanceId(instanceId);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            int previous = _wizardPages.Keys.LastOrDefault(key => key < _currentPage);
            if (_wizardPages.ContainsKey(previous))
            {
                PreviousPageAction(_currentPage);
                NextPageAction(previous);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!_wizardPages[_currentPage].IsValid)
            {
                return;
            }
            int next = _wizardPages.Keys.FirstOrDefault(key => _currentPage < key);
            if (_wizardPages.ContainsKey(next))
            {
                PreviousPageAction(_currentPage);
                NextPageAction(next);
            }
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (!_wizardPages[_currentPage].IsValid)
            {
                return;
            }
            PreviousPageAction(_currentPage);
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_wizardPages.ContainsKey(_currentPage))
            {
                _wizardPages[_currentPage].Cancel();
            }
            DialogResult = DialogResult.Cancel;
        }
    }
}
