// Part of the stand-in for Excel's COM object model: turns Excel's COM values (BGR colour numbers, colour indices,
// alignment and line constants) into EPPlus styles and back.
using System;
using System.Reflection;
using OfficeOpenXml.Style;

namespace Microsoft.Office.Interop.Excel
{
    internal static class Xl
    {
        // Excel's default 56-colour palette (ColorIndex 1..56), as RGB.
        private static readonly int[] Palette =
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
            0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080,
            0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
            0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF,
            0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
            0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
            0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333,
        };

        internal static bool Given(object value)
        {
            return value != null && !(value is Missing);
        }

        /// <summary>An Excel colour number (red in the low byte) as a System.Drawing colour.</summary>
        internal static System.Drawing.Color FromBgr(object value)
        {
            if (value is System.Drawing.Color)
            {
                return (System.Drawing.Color)value;
            }
            long bgr = System.Convert.ToInt64(value) & 0xFFFFFF;
            return System.Drawing.Color.FromArgb(255, (int)(bgr & 0xFF), (int)((bgr >> 8) & 0xFF), (int)((bgr >> 16) & 0xFF));
        }

        internal static int ToBgr(string argb)
        {
            if (string.IsNullOrEmpty(argb))
            {
                return 0;
            }
            int rgb = System.Convert.ToInt32(argb.Length > 6 ? argb.Substring(argb.Length - 6) : argb, 16);
            return ((rgb & 0xFF) << 16) | (rgb & 0xFF00) | ((rgb >> 16) & 0xFF);
        }

        /// <summary>Colour of a palette index, or null for xlNone/xlAutomatic.</summary>
        internal static System.Drawing.Color? FromIndex(object index)
        {
            int i = System.Convert.ToInt32(index);
            if (i < 1 || i > Palette.Length)
            {
                return null;
            }
            return System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(Palette[i - 1]));
        }

        internal static int ToIndex(string argb)
        {
            if (string.IsNullOrEmpty(argb))
            {
                return (int)XlColorIndex.xlColorIndexNone;
            }
            int rgb = System.Convert.ToInt32(argb.Length > 6 ? argb.Substring(argb.Length - 6) : argb, 16);
            int index = Array.IndexOf(Palette, rgb);
            // A colour missing from the palette gives xlColorIndexAutomatic here. Excel's
            // ColorIndex gives the index of the nearest palette colour instead.
            return index < 0 ? (int)XlColorIndex.xlColorIndexAutomatic : index + 1;
        }

        internal static ExcelHorizontalAlignment HAlign(object value)
        {
            switch (System.Convert.ToInt32(value))
            {
                case (int)XlHAlign.xlHAlignCenter: return ExcelHorizontalAlignment.Center;
                case (int)XlHAlign.xlHAlignLeft: return ExcelHorizontalAlignment.Left;
                case (int)XlHAlign.xlHAlignRight: return ExcelHorizontalAlignment.Right;
                case (int)XlHAlign.xlHAlignFill: return ExcelHorizontalAlignment.Fill;
                case (int)XlHAlign.xlHAlignJustify: return ExcelHorizontalAlignment.Justify;
                case (int)XlHAlign.xlHAlignCenterAcrossSelection: return ExcelHorizontalAlignment.CenterContinuous;
                case (int)XlHAlign.xlHAlignDistributed: return ExcelHorizontalAlignment.Distributed;
                default: return ExcelHorizontalAlignment.General;
            }
        }

        internal static XlHAlign HAlign(ExcelHorizontalAlignment value)
        {
            switch (value)
            {
                case ExcelHorizontalAlignment.Center: return XlHAlign.xlHAlignCenter;
                case ExcelHorizontalAlignment.Left: return XlHAlign.xlHAlignLeft;
                case ExcelHorizontalAlignment.Right: return XlHAlign.xlHAlignRight;
                case ExcelHorizontalAlignment.Fill: return XlHAlign.xlHAlignFill;
                case ExcelHorizontalAlignment.Justify: return XlHAlign.xlHAlignJustify;
                case ExcelHorizontalAlignment.CenterContinuous: return XlHAlign.xlHAlignCenterAcrossSelection;
                case ExcelHorizontalAlignment.Distributed: return XlHAlign.xlHAlignDistributed;
                default: return XlHAlign.xlHAlignGeneral;
            }
        }

        internal static ExcelVerticalAlignment VAlign(object value)
        {
            switch (System.Convert.ToInt32(value))
            {
                case (int)XlVAlign.xlVAlignTop: return ExcelVerticalAlignment.Top;
                case (int)XlVAlign.xlVAlignCenter: return ExcelVerticalAlignment.Center;
                case (int)XlVAlign.xlVAlignJustify: return ExcelVerticalAlignment.Justify;
                case (int)XlVAlign.xlVAlignDistributed: return ExcelVerticalAlignment.Distributed;
                default: return ExcelVerticalAlignment.Bottom;
            }
        }

        internal static XlVAlign VAlign(ExcelVerticalAlignment value)
        {
            switch (value)
            {
                case ExcelVerticalAlignment.Top: return XlVAlign.xlVAlignTop;
                case ExcelVerticalAlignment.Center: return XlVAlign.xlVAlignCenter;
                case ExcelVerticalAlignment.Justify: return XlVAlign.xlVAlignJustify;
                case ExcelVerticalAlignment.Distributed: return XlVAlign.xlVAlignDistributed;
                default: return XlVAlign.xlVAlignBottom;
            }
        }

        /// <summary>Excel's line style and weight as one EPPlus border style.</summary>
        internal static ExcelBorderStyle BorderStyle(int lineStyle, int weight)
        {
            bool medium = weight == (int)XlBorderWeight.xlMedium || weight == (int)XlBorderWeight.xlThick;
            switch (lineStyle)
            {
                case (int)XlLineStyle.xlContinuous:
                    if (weight == (int)XlBorderWeight.xlHairline) return ExcelBorderStyle.Hair;
                    if (weight == (int)XlBorderWeight.xlMedium) return ExcelBorderStyle.Medium;
                    if (weight == (int)XlBorderWeight.xlThick) return ExcelBorderStyle.Thick;
                    return ExcelBorderStyle.Thin;
                case (int)XlLineStyle.xlDash: return medium ? ExcelBorderStyle.MediumDashed : ExcelBorderStyle.Dashed;
                case (int)XlLineStyle.xlDashDot: return medium ? ExcelBorderStyle.MediumDashDot : ExcelBorderStyle.DashDot;
                case (int)XlLineStyle.xlDashDotDot: return medium ? ExcelBorderStyle.MediumDashDotDot : ExcelBorderStyle.DashDotDot;
                case (int)XlLineStyle.xlSlantDashDot: return ExcelBorderStyle.MediumDashDot;
                case (int)XlLineStyle.xlDot: return weight == (int)XlBorderWeight.xlHairline ? ExcelBorderStyle.Hair : ExcelBorderStyle.Dotted;
                case (int)XlLineStyle.xlDouble: return ExcelBorderStyle.Double;
                default: return ExcelBorderStyle.None;
            }
        }

        internal static void Split(ExcelBorderStyle style, out int lineStyle, out int weight)
        {
            weight = (int)XlBorderWeight.xlThin;
            switch (style)
            {
                case ExcelBorderStyle.Hair: lineStyle = (int)XlLineStyle.xlContinuous; weight = (int)XlBorderWeight.xlHairline; break;
                case ExcelBorderStyle.Thin: lineStyle = (int)XlLineStyle.xlContinuous; break;
                case ExcelBorderStyle.Medium: lineStyle = (int)XlLineStyle.xlContinuous; weight = (int)XlBorderWeight.xlMedium; break;
                case ExcelBorderStyle.Thick: lineStyle = (int)XlLineStyle.xlContinuous; weight = (int)XlBorderWeight.xlThick; break;
                case ExcelBorderStyle.Dashed: lineStyle = (int)XlLineStyle.xlDash; break;
                case ExcelBorderStyle.MediumDashed: lineStyle = (int)XlLineStyle.xlDash; weight = (int)XlBorderWeight.xlMedium; break;
                case ExcelBorderStyle.DashDot: lineStyle = (int)XlLineStyle.xlDashDot; break;
                case ExcelBorderStyle.MediumDashDot: lineStyle = (int)XlLineStyle.xlDashDot; weight = (int)XlBorderWeight.xlMedium; break;
                case ExcelBorderStyle.DashDotDot: lineStyle = (int)XlLineStyle.xlDashDotDot; break;
                case ExcelBorderStyle.MediumDashDotDot: lineStyle = (int)XlLineStyle.xlDashDotDot; weight = (int)XlBorderWeight.xlMedium; break;
                case ExcelBorderStyle.Dotted: lineStyle = (int)XlLineStyle.xlDot; break;
                case ExcelBorderStyle.Double: lineStyle = (int)XlLineStyle.xlDouble; weight = (int)XlBorderWeight.xlThick; break;
                default: lineStyle = (int)XlLineStyle.xlLineStyleNone; break;
            }
        }

        /// <summary>True for a character that Excel draws double-width (CJK, full-width forms).</summary>
        internal static bool Wide(char c)
        {
            return c >= 0x1100 && (c <= 0x115F || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
                || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6));
        }
    }
}
