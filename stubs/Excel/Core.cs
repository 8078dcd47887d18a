// Stand-in for Microsoft.Office.Core (the Office shared type library) as far as the Excel stand-in needs it:
// the tri-state flag that Shapes.AddPicture takes.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateMixed = -2,
        msoTriStateToggle = -3,
    }
}
