// Stand-in for Excel's Range object and its formatting objects (Microsoft.Office.Interop.Excel): values, merging,
// alignment, borders, fonts, fills, number formats, wrap/shrink, sizes and positions, comments and rich text.
// Values and styles are written straight into the EPPlus sheet; sizes and positions come from the widths and
// heights the Worksheet keeps.
using System;
using System.Globalization;
using System.Reflection;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : System.Collections.IEnumerable
    {
        private readonly Worksheet sheet;
        internal readonly int Row1, Col1, Row2, Col2;

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            if (row1 < 1 || col1 < 1 || row2 > Worksheet.MaxRows || col2 > Worksheet.MaxColumns || row1 > row2 || col1 > col2)
            {
                throw new ArgumentOutOfRangeException("range", string.Format("Invalid range R{0}C{1}:R{2}C{3}", row1, col1, row2, col2));
            }
            this.sheet = sheet;
            Row1 = row1;
            Col1 = col1;
            Row2 = row2;
            Col2 = col2;
        }

        /// <summary>Parses an A1 address: "B2", "A1:C3", "$1:$3", "A:C".</summary>
        internal static Range Parse(Worksheet sheet, string address)
        {
            ExcelAddressBase a = new ExcelAddressBase(address.Replace("$", ""));
            int r1 = a.Start.Row, c1 = a.Start.Column, r2 = a.End.Row, c2 = a.End.Column;
            return new Range(sheet, Math.Max(1, r1), Math.Max(1, c1), Math.Min(Worksheet.MaxRows, Math.Max(r1, r2)), Math.Min(Worksheet.MaxColumns, Math.Max(c1, c2)));
        }

        internal ExcelRange Cells2
        {
            get { return sheet.Sheet.Cells[Row1, Col1, Row2, Col2]; }
        }

        internal bool WholeSheet
        {
            get { return Row1 == 1 && Col1 == 1 && Row2 == Worksheet.MaxRows && Col2 == Worksheet.MaxColumns; }
        }

        internal ExcelStyle Style
        {
            get { return Cells2.Style; }
        }

        public Worksheet Worksheet
        {
            get { return sheet; }
        }

        public ApplicationClass Application
        {
            get { return sheet.Application; }
        }

        public int Row
        {
            get { return Row1; }
        }

        public int Column
        {
            get { return Col1; }
        }

        public int Count
        {
            // Capped at int.MaxValue. Excel's Count raises an overflow error for a range this
            // large, and CountLarge there gives the true figure.
            get { return (int)Math.Min(int.MaxValue, (long)(Row2 - Row1 + 1) * (Col2 - Col1 + 1)); }
        }

        /// <summary>The cell at RowIndex, ColumnIndex relative to this range (one-based), as COM returns it: an object to cast to Range.</summary>
        public object this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int row = Convert.ToInt32(RowIndex);
                if (ColumnIndex == null || ColumnIndex is Missing)
                {
                    int width = Col2 - Col1 + 1;
                    return new Range(sheet, Row1 + (row - 1) / width, Col1 + (row - 1) % width, Row1 + (row - 1) / width, Col1 + (row - 1) % width);
                }
                int column = ColumnIndex is string ? new ExcelAddressBase((string)ColumnIndex + "1").Start.Column : Convert.ToInt32(ColumnIndex);
                return new Range(sheet, Row1 + row - 1, Col1 + column - 1, Row1 + row - 1, Col1 + column - 1);
            }
        }

        public Range Cells
        {
            get { return this; }
        }

        /// <summary>
        /// Returns this same range, so Rows.Count gives the number of cells and enumerating Rows
        /// yields single cells. In Excel, Rows counts and enumerates whole rows.
        /// </summary>
        public Range Rows
        {
            get { return this; }
        }

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null)
        {
            // Both arguments are ignored. Excel returns an absolute address such as $A$1 by
            // default and honours the flags.
            return Cells2.Address;
        }

        public string Address
        {
            get { return get_Address(); }
        }

        /// <summary>Value of the first cell; a date comes back as its serial number, as Excel gives it.</summary>
        public object Value2
        {
            get
            {
                // Only the top-left cell is read, whatever the size of the range. Excel returns a
                // two-dimensional array of every value for a multi-cell range.
                object value = sheet.Sheet.Cells[Row1, Col1].Value;
                return value is DateTime ? ((DateTime)value).ToOADate() : value;
            }
            set { SetValue(value); }
        }

        public object Value
        {
            // Also reads only the top-left cell, where Excel's Value gives a two-dimensional array
            // for a multi-cell range.
            get { return sheet.Sheet.Cells[Row1, Col1].Value; }
            set { SetValue(value); }
        }

        public object Formula
        {
            // Returns EPPlus's formula text, which has no leading = and is empty for a constant.
            // Excel's Formula returns "=..." for a formula, or the constant itself.
            get { return sheet.Sheet.Cells[Row1, Col1].Formula; }
            set { Cells2.Formula = Convert.ToString(value); }
        }

        public object Text
        {
            get { return sheet.Sheet.Cells[Row1, Col1].Text; }
        }

        /// <summary>Sets every cell of the range as Excel does when a value is assigned through COM: a string is read as a
        /// number, percentage or date unless it starts with ' or the cell is formatted as text ("@"); a leading = makes a formula.</summary>
        private void SetValue(object value)
        {
            object[,] array = value as object[,];
            if (array == null && (Row2 - Row1 + 1) * (long)(Col2 - Col1 + 1) > 100000)
            {
                throw new NotSupportedException("Setting one value into more than 100000 cells is not supported by this stand-in.");
            }
            for (int r = Row1; r <= Row2; r++)
            {
                for (int c = Col1; c <= Col2; c++)
                {
                    object v = value;
                    if (array != null)
                    {
                        int i = array.GetLowerBound(0) + r - Row1, j = array.GetLowerBound(1) + c - Col1;
                        if (i > array.GetUpperBound(0) || j > array.GetUpperBound(1)) continue;
                        v = array[i, j];
                    }
                    SetCell(sheet.Sheet.Cells[r, c], v);
                }
            }
        }

        private static readonly string[] DateFormats =
        {
            "yyyy/M/d H:mm:ss", "yyyy/M/d H:mm", "yyyy/M/d", "yyyy-M-d H:mm:ss", "yyyy-M-d H:mm", "yyyy-M-d", "yyyy/M", "H:mm:ss", "H:mm",
        };

        private static void SetCell(ExcelRange cell, object value)
        {
            string s = value as string;
            if (s == null)
            {
                if (value is Missing) value = null;
                if (value is DateTime && cell.Style.Numberformat.NumFmtID == 0)
                {
                    cell.Style.Numberformat.Format = ((DateTime)value).TimeOfDay.Ticks == 0 ? "yyyy/m/d" : "yyyy/m/d h:mm";
                }
                cell.Value = value;
                return;
            }
            if (s.Length == 0)
            {
                cell.Value = null;
                return;
            }
            if (s[0] == '\'')
            {
                cell.Value = s.Substring(1);
                return;
            }
            if (cell.Style.Numberformat.Format == "@")
            {
                cell.Value = s;
                return;
            }
            if (s[0] == '=' && s.Length > 1)
            {
                cell.Formula = s.Substring(1);
                return;
            }
            string t = s.Trim();
            double number;
            // Numbers and dates are read with the invariant culture and only the year-first and
            // time layouts in DateFormats, so a string such as "12/31/2020" stays text. Excel
            // parses an assigned string with the user's regional settings.
            if (t.Length > 0 && (char.IsDigit(t[0]) || t[0] == '-' || t[0] == '+' || t[0] == '.'))
            {
                bool percent = t.EndsWith("%");
                if (double.TryParse(percent ? t.Substring(0, t.Length - 1) : t, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number))
                {
                    if (percent)
                    {
                        number /= 100;
                        if (cell.Style.Numberformat.NumFmtID == 0) cell.Style.Numberformat.Format = t.Contains(".") ? "0.00%" : "0%";
                    }
                    else if (t.Contains(",") && cell.Style.Numberformat.NumFmtID == 0)
                    {
                        cell.Style.Numberformat.Format = "#,##0";
                    }
                    cell.Value = number;
                    return;
                }
                DateTime date;
                if (DateTime.TryParseExact(t, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    if (cell.Style.Numberformat.NumFmtID == 0)
                    {
                        cell.Style.Numberformat.Format = t.Contains(":") ? (t.Contains("/") || t.Contains("-") ? "yyyy/m/d h:mm" : (t.Split(':').Length > 2 ? "h:mm:ss" : "h:mm")) : "yyyy/m/d";
                    }
                    cell.Value = t.Contains("/") || t.Contains("-") ? (object)date : date.TimeOfDay.TotalDays;
                    return;
                }
            }
            cell.Value = s;
        }

        public object NumberFormat
        {
            get { return Style.Numberformat.Format; }
            set { Style.Numberformat.Format = Convert.ToString(value); }
        }

        public object NumberFormatLocal
        {
            // Takes and returns the same code as NumberFormat. Excel translates NumberFormatLocal
            // into the user's language and separators.
            get { return NumberFormat; }
            set { NumberFormat = value; }
        }

        public object HorizontalAlignment
        {
            get { return Xl.HAlign(Style.HorizontalAlignment); }
            set { Style.HorizontalAlignment = Xl.HAlign(value); }
        }

        public object VerticalAlignment
        {
            get { return Xl.VAlign(Style.VerticalAlignment); }
            set { Style.VerticalAlignment = Xl.VAlign(value); }
        }

        public object WrapText
        {
            get { return Style.WrapText; }
            set { Style.WrapText = Convert.ToBoolean(value); }
        }

        public object ShrinkToFit
        {
            get { return Style.ShrinkToFit; }
            set { Style.ShrinkToFit = Convert.ToBoolean(value); }
        }

        public object Orientation
        {
            // The value is passed unchanged to EPPlus's TextRotation, which uses the file's 0 to
            // 180 scale, with 91 to 180 for downward text. Excel's Orientation takes -90 to 90
            // degrees or constants such as xlUpward; the getter also reports the file's value.
            get { return Style.TextRotation; }
            set { Style.TextRotation = Convert.ToInt32(value); }
        }

        /// <summary>Merges the range into one cell (Across: each row on its own). Merged areas that overlap it are unmerged first.</summary>
        public void Merge(object Across = null)
        {
            if (Xl.Given(Across) && Convert.ToBoolean(Across))
            {
                for (int r = Row1; r <= Row2; r++)
                {
                    new Range(sheet, r, Col1, r, Col2).Merge();
                }
                return;
            }
            UnMerge();
            if (Row1 != Row2 || Col1 != Col2)
            {
                Cells2.Merge = true;
            }
        }

        public void UnMerge()
        {
            ExcelWorksheet ws = sheet.Sheet;
            foreach (string address in new System.Collections.Generic.List<string>(ws.MergedCells))
            {
                if (address == null) continue;
                ExcelAddressBase a = new ExcelAddressBase(address);
                if (a.Start.Row <= Row2 && a.End.Row >= Row1 && a.Start.Column <= Col2 && a.End.Column >= Col1)
                {
                    ws.Cells[address].Merge = false;
                }
            }
        }

        public Font Font
        {
            get { return new Font(this, null); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        private bool AllRows
        {
            get { return Row1 == 1 && Row2 == Worksheet.MaxRows; }
        }

        private bool AllColumns
        {
            get { return Col1 == 1 && Col2 == Worksheet.MaxColumns; }
        }

        /// <summary>Width of the (first) column in characters; setting it sets every column of the range.</summary>
        public object ColumnWidth
        {
            // For several columns Excel gives null when their widths differ; here the first
            // column's width is always returned. RowHeight below reads only the first row in the
            // same way.
            get { return sheet.ColumnWidth(Col1); }
            set
            {
                double width = Convert.ToDouble(value);
                if (AllColumns)
                {
                    sheet.DefaultColumnWidth = width;
                    sheet.ColumnWidths.Clear();
                    return;
                }
                for (int c = Col1; c <= Col2; c++)
                {
                    sheet.ColumnWidths[c] = width;
                }
            }
        }

        /// <summary>Height of the (first) row in points; setting it sets every row of the range.</summary>
        public object RowHeight
        {
            get { return sheet.RowHeight(Row1); }
            set
            {
                double height = Convert.ToDouble(value);
                if (AllRows)
                {
                    sheet.DefaultRowHeight = height;
                    sheet.RowHeights.Clear();
                    sheet.AutoFitRows.Clear();
                    return;
                }
                for (int r = Row1; r <= Row2; r++)
                {
                    sheet.RowHeights[r] = height;
                    sheet.AutoFitRows.Remove(r);
                }
            }
        }

        /// <summary>Sets the heights of the range's rows to fit the contents of the whole rows. As in Excel, merged cells are not taken into account.</summary>
        public object AutoFit()
        {
            // Only row heights are set, from an estimate of the text, and any range is accepted.
            // Excel fits column widths when called on columns, measures the rendered text, and
            // fails on a range that is neither whole rows nor whole columns.
            ExcelWorksheet ws = sheet.Sheet;
            ExcelAddressBase dim = ws.Dimension;
            int last = dim == null ? Row1 : Math.Min(Row2, Math.Max(Row1, dim.End.Row));
            int lastCol = dim == null ? 0 : dim.End.Column;
            for (int r = Row1; r <= last; r++)
            {
                double height = 0;
                for (int c = 1; c <= lastCol; c++)
                {
                    ExcelRange cell = ws.Cells[r, c];
                    if (cell.Value == null || ws.MergedCells[r, c] != null) continue;
                    height = Math.Max(height, TextHeight(cell, Worksheet.ColumnPoints(sheet.ColumnWidth(c))));
                }
                sheet.RowHeights[r] = height > 0 ? height : sheet.DefaultRowHeight;
                sheet.AutoFitRows.Add(r);
            }
            return true;
        }

        /// <summary>Estimated height in points of a cell's text in a column <paramref name="width"/> points wide.</summary>
        private static double TextHeight(ExcelRange cell, double width)
        {
            double size = cell.Style.Font.Size > 0 ? cell.Style.Font.Size : 11;
            string text = cell.Text ?? Convert.ToString(cell.Value);
            int lines = 0;
            foreach (string part in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (!cell.Style.WrapText)
                {
                    lines++;
                    continue;
                }
                double w = 0;
                foreach (char ch in part)
                {
                    w += Xl.Wide(ch) ? size : size * 0.55;
                }
                lines += Math.Max(1, (int)Math.Ceiling(w / Math.Max(1, width - 4)));
            }
            return Math.Ceiling(lines * size * 1.2 / 0.75) * 0.75;
        }

        // Position and size in points, from the column widths and row heights.
        public double Left
        {
            get { return sheet.LeftOf(Col1); }
        }

        public double Top
        {
            get { return sheet.TopOf(Row1); }
        }

        public double Width
        {
            get { return sheet.LeftOf(Col2 + 1) - sheet.LeftOf(Col1); }
        }

        public double Height
        {
            get { return sheet.TopOf(Row2 + 1) - sheet.TopOf(Row1); }
        }

        /// <summary>Adds a comment (note) to the first cell of the range.</summary>
        public Comment AddComment(object Text = null)
        {
            ExcelRange cell = sheet.Sheet.Cells[Row1, Col1];
            if (sheet.Sheet.Comments[cell.Start] != null)
            {
                throw new InvalidOperationException("The cell already has a comment.");
            }
            sheet.Sheet.Comments.Add(cell, Xl.Given(Text) ? Convert.ToString(Text) : "", "");
            return new Comment(this);
        }

        /// <summary>The comment of the first cell, or null.</summary>
        public Comment Comment
        {
            get { return sheet.Sheet.Comments[new ExcelCellAddress(Row1, Col1)] == null ? null : new Comment(this); }
        }

        public Characters get_Characters(object Start = null, object Length = null)
        {
            int start = Start == null || Start is Missing ? 1 : Convert.ToInt32(Start);
            int length = Length == null || Length is Missing ? -1 : Convert.ToInt32(Length);
            return new Characters(this, start, length);
        }

        public object Select()
        {
            // The range itself is not passed to sheet.Select, so unlike Excel these cells do not
            // become the selection.
            sheet.Select();
            return true;
        }

        public object Activate()
        {
            return Select();
        }

        public object Clear()
        {
            Cells2.Clear();
            return true;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            for (int r = Row1; r <= Row2; r++)
            {
                for (int c = Col1; c <= Col2; c++)
                {
                    yield return new Range(sheet, r, c, r, c);
                }
            }
        }
    }

    /// <summary>Font of a range, or of part of a cell's text (Characters).</summary>
    public class Font
    {
        private readonly Range range;
        private readonly Characters part;

        internal Font(Range range, Characters part)
        {
            this.range = range;
            this.part = part;
        }

        /// <summary>
        /// Getters read the font of the whole range, even for a Characters part, while the setters
        /// act on the part alone. Excel's Characters.Font reports the part's own formatting.
        /// </summary>
        private ExcelFont Style
        {
            get { return range.Style.Font; }
        }

        public object Name
        {
            get { return Style.Name; }
            set { if (part != null) part.Apply(r => r.FontName = Convert.ToString(value)); else Style.Name = Convert.ToString(value); }
        }

        public object Size
        {
            get { return (double)Style.Size; }
            set { if (part != null) part.Apply(r => r.Size = Convert.ToSingle(value)); else Style.Size = Convert.ToSingle(value); }
        }

        /// <summary>Colour as an Excel colour number (red in the low byte).</summary>
        public object Color
        {
            get { return Xl.ToBgr(Style.Color.Rgb); }
            set
            {
                System.Drawing.Color color = Xl.FromBgr(value);
                if (part != null) part.Apply(r => r.Color = color); else Style.Color.SetColor(color);
            }
        }

        public object ColorIndex
        {
            get { return Xl.ToIndex(Style.Color.Rgb); }
            set
            {
                System.Drawing.Color color = Xl.FromIndex(value) ?? System.Drawing.Color.Black;
                if (part != null) part.Apply(r => r.Color = color); else Style.Color.SetColor(color);
            }
        }

        public object Bold
        {
            get { return Style.Bold; }
            set { bool b = Convert.ToBoolean(value); if (part != null) part.Apply(r => r.Bold = b); else Style.Bold = b; }
        }

        public object Italic
        {
            get { return Style.Italic; }
            set { bool b = Convert.ToBoolean(value); if (part != null) part.Apply(r => r.Italic = b); else Style.Italic = b; }
        }
    }

    /// <summary>Fill of a range.</summary>
    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        private ExcelFill Fill
        {
            get { return range.Style.Fill; }
        }

        /// <summary>Fill colour as an Excel colour number (red in the low byte).</summary>
        public object Color
        {
            get { return Fill.PatternType == ExcelFillStyle.None ? 0xFFFFFF : Xl.ToBgr(Fill.BackgroundColor.Rgb); }
            set
            {
                Fill.PatternType = ExcelFillStyle.Solid;
                Fill.BackgroundColor.SetColor(Xl.FromBgr(value));
            }
        }

        /// <summary>Palette index; xlNone (or xlColorIndexNone) removes the fill.</summary>
        public object ColorIndex
        {
            get { return Fill.PatternType == ExcelFillStyle.None ? (int)XlColorIndex.xlColorIndexNone : Xl.ToIndex(Fill.BackgroundColor.Rgb); }
            set
            {
                System.Drawing.Color? color = Xl.FromIndex(value);
                if (color == null)
                {
                    Fill.PatternType = ExcelFillStyle.None;
                    return;
                }
                Fill.PatternType = ExcelFillStyle.Solid;
                Fill.BackgroundColor.SetColor(color.Value);
            }
        }
    }

    public class Borders : System.Collections.IEnumerable
    {
        private static readonly XlBordersIndex[] All =
        {
            XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom,
            XlBordersIndex.xlEdgeRight, XlBordersIndex.xlInsideVertical, XlBordersIndex.xlInsideHorizontal,
        };

        private readonly Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        public Border this[XlBordersIndex Index]
        {
            get { return new Border(range, Index); }
        }

        public int Count
        {
            get { return All.Length; }
        }

        // Setting one of these sets every edge and inside line of the range.
        public object LineStyle
        {
            // Each getter reports the left edge only. Excel gives null when the lines of the range
            // differ.
            get { return this[XlBordersIndex.xlEdgeLeft].LineStyle; }
            set { foreach (XlBordersIndex i in All) this[i].LineStyle = value; }
        }

        public object Weight
        {
            get { return this[XlBordersIndex.xlEdgeLeft].Weight; }
            set { foreach (XlBordersIndex i in All) this[i].Weight = value; }
        }

        public object Color
        {
            get { return this[XlBordersIndex.xlEdgeLeft].Color; }
            set { foreach (XlBordersIndex i in All) this[i].Color = value; }
        }

        public object ColorIndex
        {
            get { return this[XlBordersIndex.xlEdgeLeft].ColorIndex; }
            set { foreach (XlBordersIndex i in All) this[i].ColorIndex = value; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (XlBordersIndex index in All)
            {
                yield return this[index];
            }
        }
    }

    /// <summary>One edge (or the inside lines) of a range.</summary>
    public class Border
    {
        private readonly Range range;
        private readonly XlBordersIndex index;

        internal Border(Range range, XlBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        /// <summary>The cells and the side of each that carry this line; null when the range has no such inside line.</summary>
        private ExcelBorderItem[] Items()
        {
            ExcelWorksheet ws = range.Worksheet.Sheet;
            int r1 = range.Row1, c1 = range.Col1, r2 = range.Row2, c2 = range.Col2;
            switch (index)
            {
                case XlBordersIndex.xlEdgeLeft: return new[] { ws.Cells[r1, c1, r2, c1].Style.Border.Left };
                case XlBordersIndex.xlEdgeRight: return new[] { ws.Cells[r1, c2, r2, c2].Style.Border.Right };
                case XlBordersIndex.xlEdgeTop: return new[] { ws.Cells[r1, c1, r1, c2].Style.Border.Top };
                case XlBordersIndex.xlEdgeBottom: return new[] { ws.Cells[r2, c1, r2, c2].Style.Border.Bottom };
                case XlBordersIndex.xlInsideVertical:
                    return c2 > c1 ? new[] { ws.Cells[r1, c1, r2, c2 - 1].Style.Border.Right, ws.Cells[r1, c1 + 1, r2, c2].Style.Border.Left } : null;
                case XlBordersIndex.xlInsideHorizontal:
                    return r2 > r1 ? new[] { ws.Cells[r1, c1, r2 - 1, c2].Style.Border.Bottom, ws.Cells[r1 + 1, c1, r2, c2].Style.Border.Top } : null;
                default:
                    return new[] { range.Style.Border.Diagonal };
            }
        }

        private void Current(out int lineStyle, out int weight)
        {
            ExcelBorderItem[] items = Items();
            Xl.Split(items == null ? ExcelBorderStyle.None : items[0].Style, out lineStyle, out weight);
        }

        internal void Set(int lineStyle, int weight)
        {
            ExcelBorderItem[] items = Items();
            if (items == null) return;
            foreach (ExcelBorderItem item in items)
            {
                item.Style = Xl.BorderStyle(lineStyle, weight);
            }
            if (index == XlBordersIndex.xlDiagonalDown) range.Style.Border.DiagonalDown = lineStyle != (int)XlLineStyle.xlLineStyleNone;
            if (index == XlBordersIndex.xlDiagonalUp) range.Style.Border.DiagonalUp = lineStyle != (int)XlLineStyle.xlLineStyleNone;
        }

        public object LineStyle
        {
            get { int l, w; Current(out l, out w); return l; }
            set { int l, w; Current(out l, out w); Set(Convert.ToInt32(value), w); }
        }

        public object Weight
        {
            get { int l, w; Current(out l, out w); return w; }
            set
            {
                int l, w; Current(out l, out w);
                Set(l == (int)XlLineStyle.xlLineStyleNone ? (int)XlLineStyle.xlContinuous : l, Convert.ToInt32(value));
            }
        }

        /// <summary>Line colour as an Excel colour number; a line is drawn if there was none.</summary>
        public object Color
        {
            get { ExcelBorderItem[] items = Items(); return items == null ? 0 : Xl.ToBgr(items[0].Color.Rgb); }
            set { SetColor(Xl.FromBgr(value)); }
        }

        public object ColorIndex
        {
            get { ExcelBorderItem[] items = Items(); return items == null ? (int)XlColorIndex.xlColorIndexNone : Xl.ToIndex(items[0].Color.Rgb); }
            set { SetColor(Xl.FromIndex(value) ?? System.Drawing.Color.Black); }
        }

        private void SetColor(System.Drawing.Color color)
        {
            int l, w; Current(out l, out w);
            if (l == (int)XlLineStyle.xlLineStyleNone) Set((int)XlLineStyle.xlContinuous, w);
            ExcelBorderItem[] items = Items();
            if (items == null) return;
            foreach (ExcelBorderItem item in items)
            {
                item.Color.SetColor(color);
            }
        }
    }

    /// <summary>Part of the text of a range's first cell, formatted as a rich-text run.</summary>
    public class Characters
    {
        private readonly Range range;
        private readonly int start;
        private readonly int length;

        internal Characters(Range range, int start, int length)
        {
            this.range = range;
            this.start = start;
            this.length = length;
        }

        public Font Font
        {
            get { return new Font(range, this); }
        }

        public string Text
        {
            get
            {
                string text = Convert.ToString(range.Worksheet.Sheet.Cells[range.Row1, range.Col1].Value) ?? "";
                int from = Math.Min(text.Length, Math.Max(0, start - 1));
                return text.Substring(from, length < 0 ? text.Length - from : Math.Min(length, text.Length - from));
            }
        }

        private class Run
        {
            public string FontName;
            public float Size;
            public System.Drawing.Color Color;
            public bool Bold, Italic, UnderLine, Strike;

            public Run Copy()
            {
                return (Run)MemberwiseClone();
            }

        }

        /// <summary>Splits the cell's text into runs, applies <paramref name="change"/> to the characters of this part and writes the runs back.</summary>
        internal void Apply(Action<ExcelRichText> change)
        {
            ExcelRange cell = range.Worksheet.Sheet.Cells[range.Row1, range.Col1];
            string text = cell.IsRichText ? cell.RichText.Text : Convert.ToString(cell.Value) ?? "";
            if (text.Length == 0) return;
            ExcelFont f = cell.Style.Font;
            Run baseRun = new Run
            {
                FontName = f.Name, Size = f.Size, Bold = f.Bold, Italic = f.Italic, UnderLine = f.UnderLine, Strike = f.Strike,
                Color = string.IsNullOrEmpty(f.Color.Rgb) ? System.Drawing.Color.Black : System.Drawing.Color.FromArgb(Convert.ToInt32(f.Color.Rgb, 16)),
            };
            Run[] chars = new Run[text.Length];
            if (cell.IsRichText)
            {
                int i = 0;
                foreach (ExcelRichText rt in cell.RichText)
                {
                    Run run = new Run { FontName = rt.FontName, Size = rt.Size, Color = rt.Color, Bold = rt.Bold, Italic = rt.Italic, UnderLine = rt.UnderLine, Strike = rt.Strike };
                    for (int k = 0; k < rt.Text.Length && i < chars.Length; k++) chars[i++] = run;
                }
                for (; i < chars.Length; i++) chars[i] = baseRun;
            }
            else
            {
                for (int i = 0; i < chars.Length; i++) chars[i] = baseRun;
            }
            int from = Math.Max(0, start - 1);
            int to = length < 0 ? chars.Length : Math.Min(chars.Length, from + length);
            System.Collections.Generic.Dictionary<Run, Run> copies = new System.Collections.Generic.Dictionary<Run, Run>();
            for (int i = from; i < to; i++)
            {
                Run copy;
                if (!copies.TryGetValue(chars[i], out copy))
                {
                    copy = chars[i].Copy();
                    copies.Add(chars[i], copy);
                }
                chars[i] = copy;
            }
            cell.RichText.Clear();
            int pos = 0;
            while (pos < chars.Length)
            {
                int end = pos + 1;
                while (end < chars.Length && chars[end] == chars[pos]) end++;
                ExcelRichText rt = cell.RichText.Add(text.Substring(pos, end - pos));
                Run run = chars[pos];
                rt.FontName = run.FontName;
                rt.Size = run.Size;
                rt.Color = run.Color;
                rt.Bold = run.Bold;
                rt.Italic = run.Italic;
                rt.UnderLine = run.UnderLine;
                rt.Strike = run.Strike;
                if (pos >= from && pos < to)
                {
                    change(rt);
                }
                pos = end;
            }
        }
    }

    /// <summary>A cell comment (note).</summary>
    public class Comment
    {
        private readonly Range range;
        private readonly Shape shape;

        internal Comment(Range range)
        {
            this.range = range;
            shape = new Shape(null, "Comment");
            shape.Changed = Resize;
            OfficeOpenXml.ExcelComment c = Note;
            Worksheet sheet = range.Worksheet;
            shape.SetQuietly(0, 0,
                (float)(sheet.LeftOf(c.To.Column + 1) + c.To.ColumnOffset * 0.75 - sheet.LeftOf(c.From.Column + 1) - c.From.ColumnOffset * 0.75),
                (float)(sheet.TopOf(c.To.Row + 1) + c.To.RowOffset * 0.75 - sheet.TopOf(c.From.Row + 1) - c.From.RowOffset * 0.75));
        }

        private OfficeOpenXml.ExcelComment Note
        {
            get { return range.Worksheet.Sheet.Comments[new ExcelCellAddress(range.Row1, range.Col1)]; }
        }

        /// <summary>Moves the box's lower-right anchor so that it is Width × Height points.</summary>
        private void Resize(Shape s)
        {
            OfficeOpenXml.ExcelComment c = Note;
            Worksheet sheet = range.Worksheet;
            double left = sheet.LeftOf(c.From.Column + 1) + c.From.ColumnOffset * 0.75 + s.Width;
            double top = sheet.TopOf(c.From.Row + 1) + c.From.RowOffset * 0.75 + s.Height;
            int col = sheet.ColumnAt(left), row = sheet.RowAt(top);
            c.To.Column = col - 1;
            c.To.ColumnOffset = (int)((left - sheet.LeftOf(col)) / 0.75);
            c.To.Row = row - 1;
            c.To.RowOffset = (int)((top - sheet.TopOf(row)) / 0.75);
        }

        public Shape Shape
        {
            get { return shape; }
        }

        public bool Visible
        {
            get { return Note.Visible; }
            set { Note.Visible = value; }
        }

        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            // Start and Overwrite are ignored, and the whole note text is replaced. Excel uses
            // them to insert text at a given character, or to overwrite from it.
            if (Xl.Given(Text))
            {
                Note.Text = Convert.ToString(Text);
            }
            return Note.Text;
        }

        public void Delete()
        {
            range.Worksheet.Sheet.Comments.Remove(Note);
        }
    }
}
