// Stand-in for System.Windows.Forms.DataVisualization.Charting (the framework's chart control), whose Mono
// build is an empty shell that throws NotImplementedException. Only the types and members that
// BomVmReportCreater uses are here. A Chart is drawn with System.Drawing into a PNG: line and
// stacked-area series over a date/time X axis, one chart area, a legend on the right. After a render the
// automatic layout (ChartArea.Position, ChartArea.InnerPlotPosition, Legend.Position, in percent) and the
// automatic axis range (Axis.Minimum/Maximum) can be read back, set and used by the next render.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartImageFormat
    {
        Png,
    }

    public enum ChartValueType
    {
        Auto,
        Double,
        DateTime,
    }

    public enum SeriesChartType
    {
        Line,
        StackedArea,
    }

    /// <summary>A rectangle in percent of its container; Auto = laid out by the chart at the next render.</summary>
    public class ElementPosition
    {
        /// <summary>
        /// Setting X, Y, Width or Height here leaves Auto as it is, so a layout is kept only when
        /// Auto is also set to false. In the framework, setting any of them turns Auto off.
        /// </summary>
        public bool Auto { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }

        public ElementPosition()
        {
            Auto = true;
        }

        internal void SetAuto(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; }
        public Font Font { get; set; }

        public LabelStyle()
        {
            Format = "";
            Font = Chart.DefaultFont();
        }
    }

    public class Axis
    {
        private double _minimum = double.NaN;
        private double _maximum = double.NaN;
        private double _actualMinimum = double.NaN;
        private double _actualMaximum = double.NaN;

        public LabelStyle LabelStyle { get; private set; }
        /// <summary>
        /// When unset this is false here, while the framework's axis defaults to true. The
        /// automatic Y range in Render includes zero either way, because its data minimum starts at
        /// 0.
        /// </summary>
        public bool IsStartedFromZero { get; set; }

        /// <summary>The set minimum, else the one of the last render (NaN before it; +Infinity when there was no data).</summary>
        public double Minimum
        {
            get { return double.IsNaN(_minimum) ? _actualMinimum : _minimum; }
            set { _minimum = value; }
        }

        /// <summary>The set maximum, else the one of the last render (NaN before it; -Infinity when there was no data).</summary>
        public double Maximum
        {
            get { return double.IsNaN(_maximum) ? _actualMaximum : _maximum; }
            set { _maximum = value; }
        }

        public Axis()
        {
            LabelStyle = new LabelStyle();
        }

        // the range of the next render: the set one when it is usable, else the data's
        internal bool Resolve(double dataMin, double dataMax, out double min, out double max)
        {
            min = double.IsNaN(_minimum) || double.IsInfinity(_minimum) ? dataMin : _minimum;
            max = double.IsNaN(_maximum) || double.IsInfinity(_maximum) ? dataMax : _maximum;
            if (!(min < max) || double.IsInfinity(min) || double.IsInfinity(max))
            {
                min = dataMin;
                max = dataMax;
            }
            _actualMinimum = min;
            _actualMaximum = max;
            return min < max && !double.IsInfinity(min) && !double.IsInfinity(max);
        }
    }

    public class ChartArea
    {
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public ElementPosition Position { get; private set; }
        public ElementPosition InnerPlotPosition { get; private set; }

        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
            Position = new ElementPosition();
            InnerPlotPosition = new ElementPosition();
        }
    }

    public class Legend
    {
        public Font Font { get; set; }
        public ElementPosition Position { get; private set; }

        public Legend()
        {
            Font = Chart.DefaultFont();
            Position = new ElementPosition();
        }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string ToolTip { get; set; }

        public DataPoint()
        {
            YValues = new double[] { 0.0 };
            ToolTip = "";
        }

        public void SetValueXY(object xValue, params object[] yValue)
        {
            XValue = (xValue is DateTime) ? ((DateTime)xValue).ToOADate() : Convert.ToDouble(xValue, CultureInfo.InvariantCulture);
            YValues = new double[yValue.Length];
            for (int i = 0; i < yValue.Length; i++)
            {
                YValues[i] = Convert.ToDouble(yValue[i], CultureInfo.InvariantCulture);
            }
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
    }

    public class Series
    {
        public string Name { get; set; }
        public string LegendText { get; set; }
        /// <summary>
        /// An unset ChartType is Line here, the first member of this enum. The framework's series
        /// defaults to Column, which this enum lacks.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public DataPointCollection Points { get; private set; }

        public Series()
        {
            Name = "";
            LegendText = "";
            Points = new DataPointCollection();
        }
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    public class LegendCollection : Collection<Legend>
    {
    }

    public class Chart : IDisposable
    {
        // the palette the colours of the series are taken from, in order
        private static readonly Color[] Palette = new Color[] {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75),
            Color.FromArgb(0, 92, 219), Color.FromArgb(243, 210, 136), Color.FromArgb(80, 99, 129),
        };
        private static readonly double[] DateSteps = new double[] {
            60, 300, 600, 900, 1800, 3600, 2 * 3600, 3 * 3600, 6 * 3600, 12 * 3600,
            86400, 2 * 86400, 7 * 86400, 14 * 86400, 28 * 86400, 91 * 86400, 365 * 86400,
        };
        private const float Padding = 4.0f;

        public int Width { get; set; }
        public int Height { get; set; }
        public string Name { get; set; }
        public Font Font { get; set; }
        public ChartAreaCollection ChartAreas { get; private set; }
        public LegendCollection Legends { get; private set; }
        public SeriesCollection Series { get; private set; }

        public Chart()
        {
            Width = 300;
            Height = 300;
            Name = "";
            Font = DefaultFont();
            ChartAreas = new ChartAreaCollection();
            Legends = new LegendCollection();
            Series = new SeriesCollection();
        }

        internal static Font DefaultFont()
        {
            return new Font(FontFamily.GenericSansSerif, 8.0f);
        }

        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (var stream = new FileStream(imageFileName, FileMode.Create, FileAccess.Write))
            {
                SaveImage(stream, format);
            }
        }

        /// <summary>
        /// The format argument is ignored and the image is always PNG. The framework writes the
        /// format asked for, which here can only be Png anyway.
        /// </summary>
        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            using (var bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    g.Clear(Color.White);
                    Render(g);
                }
                bitmap.Save(imageStream, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Dispose does nothing here, unlike the framework's Chart, a Windows Forms control whose
        /// Dispose releases its handle and resources.
        /// </summary>
        public void Dispose()
        {
        }

        private Color SeriesColor(int index)
        {
            return Palette[index % Palette.Length];
        }

        private string SeriesLabel(Series series)
        {
            return string.IsNullOrEmpty(series.LegendText) ? series.Name : series.LegendText;
        }

        private void Render(Graphics g)
        {
            float width = Width, height = Height;

            // legend on the right, one or more columns of series
            float legendWidth = 0.0f;
            // Only the first legend and, further down, the first chart area are drawn. The
            // framework draws every legend and area in its collections.
            Legend legend = Legends.Count > 0 ? Legends[0] : null;
            if (legend != null)
            {
                float rowHeight = legend.Font.GetHeight(g) + 2.0f;
                float textWidth = 0.0f;
                foreach (var series in Series)
                {
                    textWidth = Math.Max(textWidth, g.MeasureString(SeriesLabel(series), legend.Font).Width);
                }
                int rows = Math.Max(1, (int)((height - 2 * Padding) / rowHeight));
                int columns = (Series.Count + rows - 1) / rows;
                float columnWidth = textWidth + 20.0f + Padding;
                if (legend.Position.Auto)
                {
                    float w = Series.Count == 0 ? 0.0f : Math.Min(50.0f, (columns * columnWidth + Padding) * 100.0f / width);
                    legend.Position.SetAuto(100.0f - w, 0.0f, w, 100.0f);
                }
                legendWidth = legend.Position.Width;
                RectangleF legendRect = Percent(legend.Position, new RectangleF(0, 0, width, height));
                float top = Math.Max(legendRect.Top + Padding, legendRect.Top + (legendRect.Height - Math.Min(rows, Series.Count) * rowHeight) / 2);
                for (int i = 0; i < Series.Count; i++)
                {
                    float x = legendRect.Left + Padding + (i / rows) * columnWidth;
                    float y = top + (i % rows) * rowHeight;
                    using (var brush = new SolidBrush(SeriesColor(i)))
                    {
                        if (Series[i].ChartType == SeriesChartType.Line)
                            g.FillRectangle(brush, x, y + rowHeight / 2 - 1.5f, 16.0f, 3.0f);
                        else
                            g.FillRectangle(brush, x, y + 2.0f, 16.0f, rowHeight - 5.0f);
                    }
                    var textRect = new RectangleF(x + 20.0f, y, columnWidth - 20.0f, rowHeight);
                    g.DrawString(SeriesLabel(Series[i]), legend.Font, Brushes.Black, textRect, new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter });
                }
            }

            if (ChartAreas.Count == 0)
            {
                return;
            }
            ChartArea area = ChartAreas[0];
            if (area.Position.Auto)
            {
                area.Position.SetAuto(0.0f, 0.0f, 100.0f - legendWidth, 100.0f);
            }
            RectangleF areaRect = Percent(area.Position, new RectangleF(0, 0, width, height));

            // data ranges: stacked areas add up at each X value, lines stand alone
            double xMin = double.PositiveInfinity, xMax = double.NegativeInfinity, yMin = 0.0, yMax = 0.0;
            var stackTop = new Dictionary<double, double>();
            foreach (var series in Series)
            {
                foreach (var point in series.Points)
                {
                    double y = point.YValues.Length > 0 ? point.YValues[0] : 0.0;
                    xMin = Math.Min(xMin, point.XValue);
                    xMax = Math.Max(xMax, point.XValue);
                    if (series.ChartType == SeriesChartType.StackedArea)
                    {
                        double sum;
                        stackTop.TryGetValue(point.XValue, out sum);
                        stackTop[point.XValue] = sum + y;
                        y = sum + y;
                    }
                    yMin = Math.Min(yMin, y);
                    yMax = Math.Max(yMax, y);
                }
            }
            if (xMin == xMax && !double.IsInfinity(xMin))
            {
                xMin -= 0.5;
                xMax += 0.5;
            }
            bool hasX = area.AxisX.Resolve(xMin, xMax, out xMin, out xMax);
            double yStep = NiceStep((yMax - yMin) / 4.0);
            double yAutoMax = Math.Max(yStep, Math.Ceiling(yMax / yStep) * yStep);
            double yAutoMin = area.AxisY.IsStartedFromZero ? Math.Min(0.0, Math.Floor(yMin / yStep) * yStep) : Math.Floor(yMin / yStep) * yStep;
            area.AxisY.Resolve(yAutoMin, yAutoMax, out yMin, out yMax);
            yStep = NiceStep((yMax - yMin) / 4.0);

            // the plot inside the area: room for the Y labels on the left and the X labels below
            Font xFont = area.AxisX.LabelStyle.Font, yFont = area.AxisY.LabelStyle.Font;
            float yLabelWidth = 0.0f;
            for (double v = yMin; v <= yMax + yStep / 2; v += yStep)
            {
                yLabelWidth = Math.Max(yLabelWidth, g.MeasureString(FormatY(area.AxisY, v), yFont).Width);
            }
            float xLabelHeight = xFont.GetHeight(g);
            if (area.InnerPlotPosition.Auto && areaRect.Width > 0 && areaRect.Height > 0)
            {
                float xLabelWidth = hasX ? g.MeasureString(FormatX(area.AxisX, xMin), xFont).Width : 0.0f;
                float left = Math.Max(yLabelWidth + 2 * Padding, xLabelWidth / 2 + Padding) * 100.0f / areaRect.Width;
                float right = 3 * Padding * 100.0f / areaRect.Width;
                float top = 2 * Padding * 100.0f / areaRect.Height;
                float bottom = (xLabelHeight + 2 * Padding) * 100.0f / areaRect.Height;
                area.InnerPlotPosition.SetAuto(left, top, Math.Max(1.0f, 100.0f - left - right), Math.Max(1.0f, 100.0f - top - bottom));
            }
            RectangleF plot = Percent(area.InnerPlotPosition, areaRect);
            if (plot.Width <= 0 || plot.Height <= 0)
            {
                return;
            }

            Func<double, float> toX = x => (float)(plot.Left + (x - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> toY = y => (float)(plot.Bottom - (y - yMin) / (yMax - yMin) * plot.Height);

            // grid and Y labels
            var labelFormat = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            for (double v = yMin; v <= yMax + yStep / 2; v += yStep)
            {
                float y = toY(v);
                g.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
                g.DrawString(FormatY(area.AxisY, v), yFont, Brushes.Black, new PointF(plot.Left - Padding, y), labelFormat);
            }
            if (hasX)
            {
                float labelWidth = g.MeasureString(FormatX(area.AxisX, xMin), xFont).Width + 3 * Padding;
                double wanted = (xMax - xMin) * 86400.0 / Math.Max(1.0, Math.Floor(plot.Width / labelWidth));
                double step = DateSteps[DateSteps.Length - 1];
                foreach (double candidate in DateSteps)
                {
                    if (candidate >= wanted)
                    {
                        step = candidate;
                        break;
                    }
                }
                step /= 86400.0;
                var centre = new StringFormat() { Alignment = StringAlignment.Center };
                for (double x = Math.Ceiling(xMin / step - 1e-9) * step; x <= xMax + 1e-9; x += step)
                {
                    float px = toX(x);
                    g.DrawLine(Pens.Gainsboro, px, plot.Top, px, plot.Bottom);
                    g.DrawString(FormatX(area.AxisX, x), xFont, Brushes.Black, new PointF(px, plot.Bottom + Padding / 2), centre);
                }
            }

            // series: stacked areas first (in collection order), then lines
            g.SetClip(plot);
            if (hasX)
            {
                var baseLine = new Dictionary<double, double>();
                for (int i = 0; i < Series.Count; i++)
                {
                    var series = Series[i];
                    if (series.ChartType != SeriesChartType.StackedArea || series.Points.Count == 0)
                        continue;
                    var upper = new List<PointF>();
                    var lower = new List<PointF>();
                    foreach (var point in series.Points)
                    {
                        double below;
                        baseLine.TryGetValue(point.XValue, out below);
                        double above = below + (point.YValues.Length > 0 ? point.YValues[0] : 0.0);
                        baseLine[point.XValue] = above;
                        upper.Add(new PointF(toX(point.XValue), toY(above)));
                        lower.Insert(0, new PointF(toX(point.XValue), toY(below)));
                    }
                    upper.AddRange(lower);
                    using (var brush = new SolidBrush(SeriesColor(i)))
                    {
                        g.FillPolygon(brush, upper.ToArray());
                    }
                }
                for (int i = 0; i < Series.Count; i++)
                {
                    var series = Series[i];
                    if (series.ChartType != SeriesChartType.Line || series.Points.Count == 0)
                        continue;
                    var points = new List<PointF>();
                    foreach (var point in series.Points)
                    {
                        points.Add(new PointF(toX(point.XValue), toY(point.YValues.Length > 0 ? point.YValues[0] : 0.0)));
                    }
                    using (var pen = new Pen(SeriesColor(i), 2.0f))
                    {
                        if (points.Count == 1)
                            g.DrawEllipse(pen, points[0].X - 1, points[0].Y - 1, 2, 2);
                        else
                            g.DrawLines(pen, points.ToArray());
                    }
                }
            }
            g.ResetClip();
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
        }

        private static RectangleF Percent(ElementPosition position, RectangleF container)
        {
            return new RectangleF(
                container.Left + container.Width * position.X / 100.0f,
                container.Top + container.Height * position.Y / 100.0f,
                container.Width * position.Width / 100.0f,
                container.Height * position.Height / 100.0f);
        }

        private static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw))
                return 1.0;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            foreach (double factor in new double[] { 1, 2, 2.5, 5, 10 })
            {
                if (factor * magnitude >= raw)
                    return factor * magnitude;
            }
            return 10 * magnitude;
        }

        /// <summary>
        /// X labels are always read as OLE Automation dates, whatever XValueType says. The
        /// framework formats them as plain numbers when XValueType is Double.
        /// </summary>
        private static string FormatX(Axis axis, double value)
        {
            string format = string.IsNullOrEmpty(axis.LabelStyle.Format) ? "G" : axis.LabelStyle.Format;
            return DateTime.FromOADate(value).ToString(format, CultureInfo.CurrentCulture);
        }

        private static string FormatY(Axis axis, double value)
        {
            string format = string.IsNullOrEmpty(axis.LabelStyle.Format) ? "G" : axis.LabelStyle.Format;
            return Math.Round(value, 10).ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
