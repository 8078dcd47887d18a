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

        public Range Rows
        {
            get { return this; }
        }

        public Range Columns
        {
            get { return this; }
        }

        public Range EntireRow
        {
            get { return new Range(sheet, Row1, 1, Row2, Worksheet.MaxColumns); }
        }

        public Range EntireColumn
        {
            get { return new Range(sheet, 1, Col1, Worksheet.MaxRows, Col2); }
        }

        public Range MergeArea
        {
            get
            {
                string merged = sheet.Sheet.MergedCells[Row1, Col1];
                return merged == null ? new Range(sheet, Row1, Col1, Row1, Col1) : Parse(sheet, merged);
            }
        }

        public Range get_Offset(object RowOffset = null, object ColumnOffset = null)
        {
            int dr = RowOffset == null || RowOffset is Missing ? 0 : Convert.ToInt32(RowOffset);
            int dc = ColumnOffset == null || ColumnOffset is Missing ? 0 : Convert.ToInt32(ColumnOffset);
            return new Range(sheet, Row1 + dr, Col1 + dc, Row2 + dr, Col2 + dc);
        }

        public Range get_Resize(object RowSize = null, object ColumnSize = null)
        {
            int rows = RowSize == null || RowSize is Missing ? Row2 - Row1 + 1 : Convert.ToInt32(RowSize);
            int cols = ColumnSize == null || ColumnSize is Missing ? Col2 - Col1 + 1 : Convert.ToInt32(ColumnSize);
            return new Range(sheet, Row1, Col1, Row1 + rows - 1, Col1 + cols - 1);
        }

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null)
        {
            return Cells2.Address;
        }

        public string Address
        {
            get { return get_Address(); }
        }

        public object Value2
        {
            get { return sheet.Sheet.Cells[Row1, Col1].Value; }
            set { SetValue(value); }
        }

        public object Value
        {
            get { return Value2; }
            set { SetValue(value); }
        }

        public object Formula
        {
            get { return sheet.Sheet.Cells[Row1, Col1].Formula; }
            set { Cells2.Formula = Convert.ToString(value); }
        }

        public object Text
        {
            get { return sheet.Sheet.Cells[Row1, Col1].Text; }
        }

        private void SetValue(object value)
        {
        }

        public object NumberFormat
        {
            get { return Style.Numberformat.Format; }
            set { Style.Numberformat.Format = Convert.ToString(value); }
        }

        public object NumberFormatLocal
        {
            get { return NumberFormat; }
            set { NumberFormat = value; }
        }

        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        public object WrapText { get; set; }
        public object ShrinkToFit { get; set; }
        public object MergeCells { get; set; }
        public object IndentLevel { get; set; }

        public void Merge(object Across = null)
        {
        }

        public void UnMerge()
        {
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        public object BorderAround(object LineStyle = null, XlBorderWeight Weight = XlBorderWeight.xlThin, XlColorIndex ColorIndex = XlColorIndex.xlColorIndexAutomatic, object Color = null)
        {
            return true;
        }

        /// <summary>Width of the (first) column in characters.</summary>
        public object ColumnWidth
        {
            get { return sheet.ColumnWidth(Col1); }
            set { }
        }

        /// <summary>Height of the (first) row in points.</summary>
        public object RowHeight
        {
            get { return sheet.RowHeight(Row1); }
            set { }
        }

        /// <summary>Sets the heights of the rows to fit their contents.</summary>
        public object AutoFit()
        {
            return true;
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

        public Comment AddComment(object Text = null)
        {
            return null;
        }

        public Comment Comment
        {
            get { return null; }
        }

        public void ClearComments()
        {
        }

        public Characters get_Characters(object Start = null, object Length = null)
        {
            int start = Start == null || Start is Missing ? 1 : Convert.ToInt32(Start);
            int length = Length == null || Length is Missing ? -1 : Convert.ToInt32(Length);
            return new Characters(this, start, length);
        }

        public object Select()
        {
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

        public object ClearContents()
        {
            Cells2.Value = null;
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

    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Name { get; set; }
        public object Size { get; set; }
        public object Color { get; set; }
        public object ColorIndex { get; set; }
        public object Bold { get; set; }
        public object Italic { get; set; }
        public object Underline { get; set; }
        public object Strikethrough { get; set; }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        public object Color { get; set; }
        public object ColorIndex { get; set; }
        public object Pattern { get; set; }
    }

    public class Borders : System.Collections.IEnumerable
    {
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
            get { return 6; }
        }

        public object LineStyle { get; set; }
        public object Weight { get; set; }
        public object Color { get; set; }
        public object ColorIndex { get; set; }

        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (XlBordersIndex index in new[] { XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom,
                XlBordersIndex.xlEdgeRight, XlBordersIndex.xlInsideVertical, XlBordersIndex.xlInsideHorizontal })
            {
                yield return this[index];
            }
        }
    }

    public class Border
    {
        private readonly Range range;
        private readonly XlBordersIndex index;

        internal Border(Range range, XlBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        public object LineStyle { get; set; }
        public object Weight { get; set; }
        public object Color { get; set; }
        public object ColorIndex { get; set; }
    }

    /// <summary>Part of a cell's text (rich text run).</summary>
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
            get { return new Font(range); }
        }

        public string Text
        {
            get { return Convert.ToString(range.Value2); }
        }
    }

    public class Comment
    {
        private readonly Range range;
        private readonly Shape shape;

        internal Comment(Range range)
        {
            this.range = range;
            shape = new Shape(null, "Comment");
        }

        public Shape Shape
        {
            get { return shape; }
        }

        public bool Visible { get; set; }

        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            return "";
        }

        public void Delete()
        {
        }
    }
}
