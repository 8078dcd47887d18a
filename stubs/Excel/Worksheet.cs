// Stand-in for Excel's Worksheet object and what hangs off it (Microsoft.Office.Interop.Excel): page setup with
// header/footer pictures, pictures (Shapes), manual page breaks and the background picture. Cells go straight into
// the EPPlus sheet; column widths, row heights, pictures and page setup are kept here and written on save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OfficeOpenXml;
using OfficeOpenXml.Drawing;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        private readonly Workbook workbook;
        private ExcelWorksheet ws;
        private readonly PageSetup pageSetup;
        private readonly Shapes shapes;
        private readonly HPageBreaks hPageBreaks;

        internal double DefaultColumnWidth = 8.43;
        internal double DefaultRowHeight = 13.5;
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();
        internal readonly HashSet<int> AutoFitRows = new HashSet<int>();
        internal bool ShowGridLines = true;
        internal int ViewZoom = 100;
        private string backgroundPicture;

        private ExcelColumn allColumns;
        private bool headerFooterPicturesWritten;

        internal Worksheet(Workbook workbook, ExcelWorksheet ws)
        {
            this.workbook = workbook;
            this.ws = ws;
            // One column entry for the whole sheet: sheet-wide styles land on it and the default width reaches every column.
            allColumns = ws.Column(1);
            allColumns.ColumnMax = MaxColumns;
            pageSetup = new PageSetup();
            shapes = new Shapes(this);
            hPageBreaks = new HPageBreaks(this);
        }

        internal ExcelWorksheet Sheet
        {
            get { return ws; }
        }

        internal void Rebind(ExcelWorksheet sheet)
        {
            ws = sheet;
            allColumns = null;
        }

        public ApplicationClass Application
        {
            get { return workbook.Application; }
        }

        public Workbook Parent
        {
            get { return workbook; }
        }

        public string Name
        {
            get { return ws.Name; }
            set { ws.Name = value; }
        }

        public int Index
        {
            get { return workbook.Worksheets.List.IndexOf(this) + 1; }
        }

        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
        }

        /// <summary>The range from Cell1 to Cell2: each a Range or an A1 address ("B2", "A1:C3", "$1:$3", "A:C").</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range first = ToRange(Cell1);
            if (Cell2 == null || Cell2 is Missing)
            {
                return first;
            }
            Range second = ToRange(Cell2);
            return new Range(this, Math.Min(first.Row1, second.Row1), Math.Min(first.Col1, second.Col1),
                Math.Max(first.Row2, second.Row2), Math.Max(first.Col2, second.Col2));
        }

        /// <summary><c>sheet.Range[a, b]</c> as COM callers write it.</summary>
        public RangeIndexer Range
        {
            get { return new RangeIndexer(this); }
        }

        private Range ToRange(object cell)
        {
            Range range = cell as Range;
            if (range != null)
            {
                return range;
            }
            return Microsoft.Office.Interop.Excel.Range.Parse(this, Convert.ToString(cell));
        }

        public PageSetup PageSetup
        {
            get { return pageSetup; }
        }

        public Shapes Shapes
        {
            get { return shapes; }
        }

        public HPageBreaks HPageBreaks
        {
            get { return hPageBreaks; }
        }

        /// <summary>
        /// This stub ignores Replace, so the sheet always becomes the only selected one. In Excel,
        /// Replace false adds the sheet to the current group of selected sheets.
        /// </summary>
        public void Select(object Replace = null)
        {
            workbook.ActiveSheet = this;
            workbook.Activate();
        }

        public void Activate()
        {
            Select();
        }

        /// <summary>
        /// This stub removes the sheet at once. Excel asks for confirmation before deleting a sheet
        /// when DisplayAlerts is on.
        /// </summary>
        public void Delete()
        {
            workbook.Worksheets.Remove(this);
        }

        public void SetBackgroundPicture(string Filename)
        {
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("Background picture not found.", Filename);
            }
            backgroundPicture = Filename;
        }

        /// <summary>Column width (characters) to points, as Excel does for its default 7-pixel digit width.</summary>
        internal static double ColumnPoints(double width)
        {
            if (width <= 0) return 0;
            double pixels = width < 1 ? Math.Truncate(width * 12 + 0.5) : Math.Truncate(width * 7 + 0.5) + 5;
            return pixels * 0.75;
        }

        internal double ColumnWidth(int column)
        {
            double w;
            return ColumnWidths.TryGetValue(column, out w) ? w : DefaultColumnWidth;
        }

        internal double RowHeight(int row)
        {
            double h;
            return RowHeights.TryGetValue(row, out h) ? h : DefaultRowHeight;
        }

        internal double LeftOf(int column)
        {
            double left = 0;
            for (int c = 1; c < column; c++)
            {
                left += ColumnPoints(ColumnWidth(c));
            }
            return left;
        }

        internal double TopOf(int row)
        {
            double top = 0;
            for (int r = 1; r < row; r++)
            {
                top += RowHeight(r);
            }
            return top;
        }

        /// <summary>The column that contains the point <paramref name="left"/> points from the sheet's left edge.</summary>
        internal int ColumnAt(double left)
        {
            int c = 1;
            double x = 0;
            while (c < MaxColumns)
            {
                double w = ColumnPoints(ColumnWidth(c));
                if (x + w > left) break;
                x += w;
                c++;
            }
            return c;
        }

        /// <summary>The row that contains the point <paramref name="top"/> points below the sheet's top edge.</summary>
        internal int RowAt(double top)
        {
            int r = 1;
            double y = 0;
            while (r < MaxRows)
            {
                double h = RowHeight(r);
                if (y + h > top) break;
                y += h;
                r++;
            }
            return r;
        }

        /// <summary>Column width as stored in the file (characters plus Excel's 5-pixel padding).</summary>
        private static double FileWidth(double width)
        {
            return Math.Truncate(ColumnPoints(width) / 0.75 / 7 * 256) / 256;
        }

        private static string TakeOutPicture(string text)
        {
            int at = text.IndexOf("&G", StringComparison.Ordinal);
            return at < 0 ? text : text.Remove(at, 2);
        }

        /// <summary>Writes what is kept here (sizes, pictures, page setup, breaks, view) into the EPPlus sheet before saving.</summary>
        internal void Flush()
        {
            // Column widths: the whole-sheet entry first, so that every part split off it keeps the default width.
            if (allColumns != null)
            {
                allColumns.Width = FileWidth(DefaultColumnWidth);
            }
            ExcelAddressBase dim = ws.Dimension;
            int lastColumn = dim == null ? 0 : dim.End.Column;
            foreach (int c in ColumnWidths.Keys)
            {
                lastColumn = Math.Max(lastColumn, c);
            }
            foreach (Shape shape in shapes.List)
            {
                lastColumn = Math.Max(lastColumn, ColumnAt(shape.Left + shape.Width));
            }
            for (int c = 1; c <= lastColumn && c < MaxColumns; c++)
            {
                ws.Column(c).Width = FileWidth(ColumnWidth(c));
            }
            allColumns = null;
            ws.DefaultColWidth = FileWidth(DefaultColumnWidth);

            // Row heights: rows fitted by AutoFit are left for the reader to fit again.
            ws.DefaultRowHeight = DefaultRowHeight;
            foreach (KeyValuePair<int, double> row in RowHeights)
            {
                ws.Row(row.Key).Height = row.Value;
                ws.Row(row.Key).CustomHeight = !AutoFitRows.Contains(row.Key);
            }

            // Pictures, anchored to the cells under their corners.
            foreach (Shape shape in shapes.List)
            {
                // Once a picture is written it is skipped on every later save. Moving or resizing
                // it after the first save therefore never reaches the file, whereas Excel saves
                // the shape's current position and size.
                if (shape.Written) continue;
                ExcelPicture picture;
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(shape.Picture)))
                {
                    picture = ws.Drawings.AddPicture(shape.Name + "_" + Guid.NewGuid().ToString("N"), image);
                }
                Anchor(picture.From, shape.Left, shape.Top);
                Anchor(picture.To, shape.Left + shape.Width, shape.Top + shape.Height);
                shape.Written = true;
            }

            // Page setup.
            ExcelPrinterSettings print = ws.PrinterSettings;
            print.Orientation = pageSetup.Orientation == XlPageOrientation.xlLandscape ? eOrientation.Landscape : eOrientation.Portrait;
            print.PaperSize = (ePaperSize)(int)pageSetup.PaperSize;
            print.TopMargin = (decimal)(pageSetup.TopMargin / 72);
            print.BottomMargin = (decimal)(pageSetup.BottomMargin / 72);
            print.LeftMargin = (decimal)(pageSetup.LeftMargin / 72);
            print.RightMargin = (decimal)(pageSetup.RightMargin / 72);
            print.HeaderMargin = (decimal)(pageSetup.HeaderMargin / 72);
            print.FooterMargin = (decimal)(pageSetup.FooterMargin / 72);
            if (pageSetup.Zoom is bool && !(bool)pageSetup.Zoom)
            {
                print.FitToPage = true;
                print.FitToWidth = pageSetup.FitToPagesWide is bool ? 0 : Convert.ToInt32(pageSetup.FitToPagesWide);
                print.FitToHeight = pageSetup.FitToPagesTall is bool ? 0 : Convert.ToInt32(pageSetup.FitToPagesTall);
            }
            else
            {
                print.FitToPage = false;
                print.Scale = Convert.ToInt32(pageSetup.Zoom);
            }
            if (!string.IsNullOrEmpty(pageSetup.PrintTitleRows))
            {
                print.RepeatRows = new ExcelAddress(pageSetup.PrintTitleRows);
            }
            if (!string.IsNullOrEmpty(pageSetup.PrintTitleColumns))
            {
                print.RepeatColumns = new ExcelAddress(pageSetup.PrintTitleColumns);
            }
            if (!string.IsNullOrEmpty(pageSetup.PrintArea))
            {
                print.PrintArea = ws.Cells[pageSetup.PrintArea.Replace("$", "")];
            }
            print.HorizontalCentered = pageSetup.CenterHorizontally;
            print.VerticalCentered = pageSetup.CenterVertically;
            print.ShowGridLines = pageSetup.PrintGridlines;

            // Header and footer; a picture goes where its text has &G.
            ExcelHeaderFooter hf = ws.HeaderFooter;
            string[] texts = { pageSetup.LeftHeader, pageSetup.CenterHeader, pageSetup.RightHeader, pageSetup.LeftFooter, pageSetup.CenterFooter, pageSetup.RightFooter };
            Graphic[] graphics = { pageSetup.LeftHeaderPicture, pageSetup.CenterHeaderPicture, pageSetup.RightHeaderPicture,
                pageSetup.LeftFooterPicture, pageSetup.CenterFooterPicture, pageSetup.RightFooterPicture };
            ExcelHeaderFooterText[] parts = { hf.OddHeader, hf.OddHeader, hf.OddHeader, hf.OddFooter, hf.OddFooter, hf.OddFooter };
            PictureAlignment[] alignments = { PictureAlignment.Left, PictureAlignment.Centered, PictureAlignment.Right, PictureAlignment.Left, PictureAlignment.Centered, PictureAlignment.Right };
            for (int i = 0; i < texts.Length; i++)
            {
                string text = texts[i] ?? "";
                // After the first Flush, headerFooterPicturesWritten is true, so this stub inserts
                // header and footer pictures only on the first save. A picture set or changed
                // later is not written, and its "&G" stays in the text, unlike Excel, which saves
                // the current pictures each time.
                bool picture = !headerFooterPicturesWritten && !string.IsNullOrEmpty(graphics[i].Filename) && text.Contains("&G") && File.Exists(graphics[i].Filename);
                if (picture)
                {
                    text = TakeOutPicture(text);
                }
                text = text.Length == 0 ? null : text;
                switch (i % 3)
                {
                    case 0: parts[i].LeftAlignedText = text; break;
                    case 1: parts[i].CenteredText = text; break;
                    default: parts[i].RightAlignedText = text; break;
                }
                if (picture)
                {
                    OfficeOpenXml.Drawing.Vml.ExcelVmlDrawingPicture image = parts[i].InsertPicture(new FileInfo(graphics[i].Filename), alignments[i]);
                    if (graphics[i].Width > 0) image.Width = graphics[i].Width;
                    if (graphics[i].Height > 0) image.Height = graphics[i].Height;
                }
            }
            headerFooterPicturesWritten = true;

            if (backgroundPicture != null)
            {
                ws.BackgroundImage.SetFromFile(new FileInfo(backgroundPicture));
                backgroundPicture = null;
            }

            foreach (int row in hPageBreaks.Rows)
            {
                ws.Row(row - 1).PageBreak = true;
            }

            ws.View.ShowGridLines = ShowGridLines;
            ws.View.ZoomScale = ViewZoom;
            ws.View.TabSelected = workbook.ActiveSheet == this;
        }

        /// <summary>Sets a drawing anchor to the cell under the point (left, top), in points, and the offset into it.</summary>
        private void Anchor(ExcelDrawing.ExcelPosition position, double left, double top)
        {
            int column = ColumnAt(left), row = RowAt(top);
            position.Column = column - 1;
            position.ColumnOff = (int)((left - LeftOf(column)) * 12700);
            position.Row = row - 1;
            position.RowOff = (int)((top - TopOf(row)) * 12700);
        }
    }

    /// <summary>Indexer behind <c>Worksheet.Range[Cell1, Cell2]</c>.</summary>
    public class RangeIndexer
    {
        private readonly Worksheet sheet;

        internal RangeIndexer(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Range this[object Cell1, object Cell2 = null]
        {
            get { return sheet.get_Range(Cell1, Cell2); }
        }
    }

    public class PageSetup
    {
        private readonly Graphic[] pictures = new Graphic[6];

        internal PageSetup()
        {
            for (int i = 0; i < pictures.Length; i++)
            {
                pictures[i] = new Graphic();
            }
            LeftHeader = CenterHeader = RightHeader = LeftFooter = CenterFooter = RightFooter = "";
            Zoom = 100;
            FitToPagesWide = 1;
            FitToPagesTall = 1;
            Orientation = XlPageOrientation.xlPortrait;
            // This stub always starts with A4 paper. Excel takes the default paper size from the
            // printer and locale, so US setups start with Letter.
            PaperSize = XlPaperSize.xlPaperA4;
            LeftMargin = RightMargin = 0.7 * 72;
            TopMargin = BottomMargin = 0.75 * 72;
            HeaderMargin = FooterMargin = 0.3 * 72;
        }

        public string LeftHeader { get; set; }
        public string CenterHeader { get; set; }
        public string RightHeader { get; set; }
        public string LeftFooter { get; set; }
        public string CenterFooter { get; set; }
        public string RightFooter { get; set; }

        public Graphic LeftHeaderPicture { get { return pictures[0]; } }
        public Graphic CenterHeaderPicture { get { return pictures[1]; } }
        public Graphic RightHeaderPicture { get { return pictures[2]; } }
        public Graphic LeftFooterPicture { get { return pictures[3]; } }
        public Graphic CenterFooterPicture { get { return pictures[4]; } }
        public Graphic RightFooterPicture { get { return pictures[5]; } }

        /// <summary>A percentage, or false to fit to FitToPagesWide × FitToPagesTall pages.</summary>
        public object Zoom { get; set; }
        /// <summary>Pages wide, or false for no limit.</summary>
        public object FitToPagesWide { get; set; }
        /// <summary>Pages tall, or false for no limit.</summary>
        public object FitToPagesTall { get; set; }
        public XlPageOrientation Orientation { get; set; }
        public XlPaperSize PaperSize { get; set; }

        // Margins in points.
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public double HeaderMargin { get; set; }
        public double FooterMargin { get; set; }

        public string PrintTitleRows { get; set; }
        public string PrintTitleColumns { get; set; }
        public string PrintArea { get; set; }
        public bool CenterHorizontally { get; set; }
        public bool CenterVertically { get; set; }
        public bool PrintGridlines { get; set; }
    }

    /// <summary>A header or footer picture (shown where the text has &amp;G).</summary>
    public class Graphic
    {
        public string Filename { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class Shapes
    {
        private readonly Worksheet sheet;
        internal readonly List<Shape> List = new List<Shape>();

        internal Shapes(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>Places the picture in Filename at Left/Top (points), Width × Height points (−1 keeps the picture's own size).</summary>
        public Shape AddPicture(string Filename, Microsoft.Office.Core.MsoTriState LinkToFile, Microsoft.Office.Core.MsoTriState SaveWithDocument,
            float Left, float Top, float Width, float Height)
        {
            // This stub ignores LinkToFile and SaveWithDocument and always embeds the picture.
            // Excel links to the file instead when LinkToFile is true and SaveWithDocument is
            // false.
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("Picture not found.", Filename);
            }
            if (Width < 0 || Height < 0)
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(Filename))
                {
                    if (Width < 0) Width = image.Width * 72f / image.HorizontalResolution;
                    if (Height < 0) Height = image.Height * 72f / image.VerticalResolution;
                }
            }
            // Excel embeds the picture at once: the file may be gone by SaveAs.
            Shape shape = new Shape(File.ReadAllBytes(Filename), "Picture " + (List.Count + 1));
            shape.Left = Left;
            shape.Top = Top;
            shape.Width = Width;
            shape.Height = Height;
            List.Add(shape);
            return shape;
        }
    }

    /// <summary>A picture, or the box of a comment; position and size in points.</summary>
    public class Shape
    {
        internal readonly byte[] Picture;
        internal bool Written;
        internal Action<Shape> Changed;
        private float left, top, width, height;

        internal Shape(byte[] picture, string name)
        {
            Picture = picture;
            Name = name;
        }

        internal void SetQuietly(float left, float top, float width, float height)
        {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }

        private void Set(ref float field, float value)
        {
            field = value;
            if (Changed != null) Changed(this);
        }

        public string Name { get; set; }
        public float Left { get { return left; } set { Set(ref left, value); } }
        public float Top { get { return top; } set { Set(ref top, value); } }
        public float Width { get { return width; } set { Set(ref width, value); } }
        public float Height { get { return height; } set { Set(ref height, value); } }
    }

    public class HPageBreaks
    {
        private readonly Worksheet sheet;
        internal readonly SortedSet<int> Rows = new SortedSet<int>();

        internal HPageBreaks(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public int Count
        {
            get { return Rows.Count; }
        }

        /// <summary>Adds a manual page break above the first row of Before.</summary>
        public HPageBreak Add(object Before)
        {
            Range range = (Range)Before;
            if (range.Row > 1)
            {
                Rows.Add(range.Row);
            }
            return new HPageBreak(range);
        }
    }

    public class HPageBreak
    {
        private readonly Range location;

        internal HPageBreak(Range location)
        {
            this.location = location;
        }

        public Range Location
        {
            get { return location; }
        }
    }
}
