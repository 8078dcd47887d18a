/*
 * Collects a licence key typed or pasted across five text boxes and joins them into one string.
 * BomHelperWrap then decodes that string into a product code, term, licence number, extra info and
 * detail text. The wizard reads IsValid before moving on. IsValid decodes again and shows the
 * detail in textKeyInfo. It accepts only a fixed set of product codes and asks the attached
 * InstanceWizard whether another instance already uses the key. Only then does it store a new
 * BomLicense, so AttachInstanceWizard must be called before IsValid.
 */
using BomEasySettingWizard;
using static LibInstanceControl.InstancesControl;
using LibInstanceControl.Properties;
using LibPluginInterface;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
namespace LibInstanceControl
{
  public partial class LicenseControl : UserControl, IWizardPage, IAttachInstanceWizard,ILicense
  {
		private static readonly LoggerEx _logger = (LoggerEx)LogManager.GetCurrentClassLogger(typeof(LoggerEx));

		/// <summary>
		/// Key order; joining and paste-splitting both rely on this list matching textLicense1 to
		/// textLicense5.
		/// </summary>
		private List<TextBox> _licenseBoxs = new List<TextBox>(5);
    private BomLicense _bomLicense;
    protected InstanceWizard _instanceWizard;


		public LicenseControl()
		{
			InitializeComponent();
			_licenseBoxs.Add(textLicense1);
			_licenseBoxs.Add(textLicense2);
			_licenseBoxs.Add(textLicense3);
			_licenseBoxs.Add(textLicense4);
			_licenseBoxs.Add(textLicense5);
			_logger.AttachLogging(this.Controls);

		}

    /// <summary>
    /// The setter writes the whole key into the first box only; when it is 5 or more characters
    /// long, that box's TextChanged handler splits it across the five boxes.
    /// </summary>
    public BomLicense License
    {
      get
      {
        return this._bomLicense;
      }
      set
      {
        this._bomLicense = value;
        this.textLicense1.Text = this._bomLicense.license;
      }
    }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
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

				string licenseKey;
				uint productCode, term, licenceNum, addInfo;
				string keyDetail;

				// Decoding also rewrites textKeyInfo, so the details box reflects the current
				// entry even when the key is then refused.
				bool retFlag = IsGetSetLicenseKeyInfo(out licenseKey, out productCode, out term, out licenceNum, out addInfo, out keyDetail);
				if (retFlag)
				{
					// Codes outside this list get the same message as a key that did not decode.
					switch (productCode)
					{
						case 20100:
						case 21100:
						case 22100:
						case 32100:
							retFlag = true;
							break;
						default:
							retFlag = false;
							break;
					}
				}
				if (!retFlag)
				{

					_logger.ValidateLoggingMessageBox(Resources.InstanceLicenseError);
					return false;
				}

				if (_instanceWizard.IsUsedLicense(licenseKey))
				{
					_logger.ValidateLoggingMessageBox(Resources.LicenseUsedError);
					return false;
				}

				// _bomLicense is replaced only after every check passes; a refused key leaves the
				// previous licence in place.
				this._bomLicense = new BomLicense(licenseKey, productCode, term, licenceNum, addInfo, keyDetail);
				return true;
      }
    }

    public void Load()
    {
			// In edit mode the entered key is decoded once so textKeyInfo shows its details; a
			// joined key shorter than 25 characters is skipped. IsEditInit is cleared afterwards,
			// so later loads skip this.
			if (this.IsEditInit)
			{
				StringBuilder lic = new StringBuilder(25);
				foreach (TextBox box in this._licenseBoxs)
				{
					lic.Append(box.Text);
				}
				if (25 <= lic.Length)
				{
					string licenseKey;
					uint productCode, term, licenceNum, addInfo;
					string keyDetail;
					IsGetSetLicenseKeyInfo( out licenseKey ,out productCode ,out term ,out licenceNum ,out addInfo ,out keyDetail);
				}
			}
			this.IsEditInit = false;
			this.textLicense1.Focus();
    }

    public void Save()
    {
    }

    public string SubTitle
    {
      get { return Resources.LicenseSubTitle; }
    }

    public string Title
    {
      get { return Resources.LicenseTitle; }
    }

    private void btnClear_Click(object sender, EventArgs e)
    {

			this.SuspendLayout();
			foreach (System.Windows.Forms.TextBox box in _licenseBoxs)
			{
				box.Text = "";
			}
			this.ResumeLayout();
    }

    private void btnCheck_Click(object sender, EventArgs e)
    {
			string licenseKey;
			uint productCode, term, licenceNum, addInfo;
			string keyDetail;
			IsGetSetLicenseKeyInfo(out licenseKey, out productCode, out term, out licenceNum, out addInfo, out keyDetail);

    }


		private bool IsGetSetLicenseKeyInfo(out string licenseKey, out uint productCode, out uint term, out uint licenceNum, out uint addInfo, out string keyDetail)
		{
			bool retFlag = IsGetLicenseKeyInfo(out licenseKey, out productCode, out term, out licenceNum, out addInfo, out keyDetail);
			// A key passes only if decoding succeeded, returned non-empty detail text and
			// IsNowBomLicense accepts the product code; otherwise the disabled-key text is shown
			// and false returned.
			if (retFlag && (0 < keyDetail.Length) && BomHelperWrap.IsNowBomLicense(productCode))
			{
				textKeyInfo.Text = keyDetail.ToString();
			}
			else
			{
				textKeyInfo.Text = Resources.LicenseDisabledKey;
				retFlag = false;
			}
			return retFlag;
		}

		private bool IsGetLicenseKeyInfo(out string licenseKey, out uint productCode, out uint term, out uint licenceNum, out uint addInfo, out string keyDetail)
		{
			// Empty boxes add nothing, so the joined key can be shorter than 25 characters;
			// BomHelperWrap decides whether it decodes.
			StringBuilder lic = new StringBuilder(25);
			foreach (TextBox box in this._licenseBoxs)
			{
				lic.Append(box.Text);
			}
			licenseKey = "";
			productCode = 0;
			term = 0;
			licenceNum = 0;
			addInfo = 0;
			keyDetail = "";
			bool retFlag = false;
			#region とりあえず直接ダイナミックリンクライブラリを使ってみる
			licenseKey = lic.ToString();
			// Only the key's length is logged, masked with asterisks.
			_logger.Info("License:" + new string('*', lic.Length));
			retFlag = BomHelperWrap.GetLicenseKeyInfo(lic.ToString(), out productCode, out term, out licenceNum, out addInfo, out keyDetail);
			if (retFlag)
			{
				_logger.Info(String.Format(Resources.LicenseInfo, productCode, term, licenceNum, addInfo, keyDetail));
			}

			return retFlag;
			#endregion


		}

		private void textLicense_TextChanged(object sender, EventArgs e)
    {
			TextBox box = (TextBox)sender;
			// At 5 characters focus moves to the next box; the last box has no successor and keeps
			// focus.
			if (5 <= box.TextLength)
			{
				int index = _licenseBoxs.IndexOf(box);
				if (index + 1 < _licenseBoxs.Count)
				{
					TextBox nextBox = _licenseBoxs[index + 1];
					nextBox.Focus();
				}
			}
    }


		private void textLicense1_TextChanged(object sender, EventArgs e)
    {
			//ペースト処理
      textLicense1.TextChanged -= new EventHandler(this.textLicense1_TextChanged);
			// The handler is detached above so that writing textLicense1.Text here does not
			// re-enter it. The text is cut into 5-character chunks, one per box. A 23-character
			// paste gives four full chunks and 3 characters in textLicense5. A 12-character paste
			// fills boxes 1 and 2, puts 2 characters in box 3 and leaves boxes 4 and 5 untouched.
			if (5 <= textLicense1.TextLength)
			{
				int pos = 0;
				int len = 5;
				string pasteText = textLicense1.Text;
				foreach (TextBox box in _licenseBoxs)
				{
					if (pasteText.Length <= pos)
					{
						break;
					}
					else if (pasteText.Length < pos + 5)
					{
						len = pasteText.Length - pos;
					}
					box.Text = pasteText.Substring(pos, len);
					box.Focus();
					// Puts the caret after the chunk just written.
					box.SelectionStart = len;
					box.SelectionLength = 0;
					pos += 5;
					if (pasteText.Length < pos)
					{
						break;
					}
				}
			}
			textLicense1.TextChanged += new EventHandler(this.textLicense1_TextChanged);
    }


    public bool IsEditInit
    {
      get;
      set;
    }

		public void AttachInstanceWizard(InstanceWizard iw)
		{
			this._instanceWizard = iw;
		}

  }
}
