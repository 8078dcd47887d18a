// Stand-in for the enumerations of Excel's COM object model (Microsoft.Office.Interop.Excel).
// The values are those of Excel's documented enumerations.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Declares Excel interop enumerations with the numbers Excel uses, but only some of each
    /// enumeration's members. Code that names a member left out here, such as another paper size or
    /// file format, does not compile against this stub, while it would against Excel.
    /// </summary>
    public enum Constants
    {
        xlNone = -4142,
        xlAutomatic = -4105,
        xlCenter = -4108,
        xlLeft = -4131,
        xlRight = -4152,
        xlTop = -4160,
        xlBottom = -4107,
        xlJustify = -4130,
        xlDistributed = -4117,
        xlGeneral = 1,
        xlSolid = 1,
    }

    public enum XlLineStyle
    {
        xlContinuous = 1,
        xlDash = -4115,
        xlDashDot = 4,
        xlDashDotDot = 5,
        xlDot = -4118,
        xlDouble = -4119,
        xlSlantDashDot = 13,
        xlLineStyleNone = -4142,
    }

    public enum XlBorderWeight
    {
        xlHairline = 1,
        xlThin = 2,
        xlMedium = -4138,
        xlThick = 4,
    }

    public enum XlBordersIndex
    {
        xlDiagonalDown = 5,
        xlDiagonalUp = 6,
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10,
        xlInsideVertical = 11,
        xlInsideHorizontal = 12,
    }

    public enum XlColorIndex
    {
        xlColorIndexAutomatic = -4105,
        xlColorIndexNone = -4142,
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignCenterAcrossSelection = 7,
        xlHAlignDistributed = -4117,
        xlHAlignFill = 5,
        xlHAlignGeneral = 1,
        xlHAlignJustify = -4130,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152,
    }

    public enum XlVAlign
    {
        xlVAlignBottom = -4107,
        xlVAlignCenter = -4108,
        xlVAlignDistributed = -4117,
        xlVAlignJustify = -4130,
        xlVAlignTop = -4160,
    }

    public enum XlPageOrientation
    {
        xlPortrait = 1,
        xlLandscape = 2,
    }

    public enum XlPaperSize
    {
        xlPaperLetter = 1,
        xlPaperLegal = 5,
        xlPaperA3 = 8,
        xlPaperA4 = 9,
        xlPaperA5 = 11,
        xlPaperB4 = 12,
        xlPaperB5 = 13,
    }

    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143,
        xlCSV = 6,
        xlHtml = 44,
        xlExcel12 = 50,
        xlOpenXMLWorkbook = 51,
        xlWorkbookDefault = 51,
        xlOpenXMLWorkbookMacroEnabled = 52,
        xlExcel8 = 56,
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0,
        xlTypeXPS = 1,
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3,
    }

    public enum XlWBATemplate
    {
        xlWBATWorksheet = -4167,
    }
}
