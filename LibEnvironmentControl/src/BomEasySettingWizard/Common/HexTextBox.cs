using System.Windows.Forms;

namespace BomEasySettingWizard.Common
{
    /// <summary>
    /// A text box that takes hexadecimal digits only (0-9, a-f, A-F; control keys still work).
    /// </summary>
    internal class HexTextBox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && System.Uri.IsHexDigit(e.KeyChar) == false)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
