namespace BomEasySettingWizard
{
    /// <summary>
    /// The object as the interface TI, or null when it does not implement it.
    /// </summary>
    internal static class ClassAsInterface<TI, TFrom> where TI : class
    {
        public static TI GetInterface(TFrom obj)
        {
            return obj as TI;
        }
    }
}
