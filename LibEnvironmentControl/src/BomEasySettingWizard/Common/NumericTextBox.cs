using System.Windows.Forms;

namespace BomEasySettingWizard.Common
{
    /// <summary>
    /// A text box that takes digits only (control keys such as Backspace still work).
    /// </summary>
    internal class NumericTextBox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && (e.KeyChar < '0' || '9' < e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
