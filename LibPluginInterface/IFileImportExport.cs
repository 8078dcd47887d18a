namespace LibPluginInterface
{
    /// <summary>
    /// A page whose settings are read from and written to the installer folder tree.
    /// </summary>
    public interface IFileImportExport
    {
        void ResetSetting();
        bool ImportFile(string importRootPath);
        bool ExportFile(string exportRootPath);
    }
}
