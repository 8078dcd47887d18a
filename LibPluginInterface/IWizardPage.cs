using System.Windows.Forms;

namespace LibPluginInterface
{
    /// <summary>
    /// One page of the setting wizard. The host shows Content with Title and SubTitle, calls Load
    /// when the page is shown, IsValid and then Save on Next, and Cancel when the wizard is left.
    /// </summary>
    public interface IWizardPage
    {
        void Cancel();
        UserControl Content { get; }
        /// <summary>Checks the input; the page shows its own message when it is refused.</summary>
        bool IsValid { get; }
        void Load();
        void Save();
        /// <summary>The text of the page's header label</summary>
        string SubTitle { get; }
        /// <summary>The page's step caption</summary>
        string Title { get; }
    }
}
