namespace BomEasySettingWizard.Common
{
    /// <summary>
    /// A combo box entry: the shown text and the value it stands for.
    /// </summary>
    internal class ComboBoxItem<T>
    {
        public string text;
        public T type;

        public override string ToString()
        {
            return text;
        }
    }
}
