/*
 * Renders time-series line charts into an in-memory bitmap with System.Drawing, optionally with a
 * legend, and can save the chart or legend as temporary PNG files. Draw stores the series and a
 * minimum scale. _Draw then clears the canvas, picks one value step shared by all series and lays
 * out the plot rectangle. It draws the background, axes, date ticks, value labels, filled series
 * and legend in that order. The DrawLine and DrawString overlays reuse the plot rectangle and
 * series that Draw stored, so they belong after a successful Draw.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;

namespace ReportCreater
{
    /// <summary>
    /// One sample of a series; CompareTo orders by Date, then by Value, so sorting a list puts
    /// samples in time order with equal times ranked by value.
    /// </summary>
    class LineChartData : IComparable<LineChartData>
    {
        public DateTime Date;
        public double Value;

        public LineChartData(DateTime Date, double Value)
        {
            this.Date = Date;
            this.Value = Value;
        }

        int IComparable<LineChartData>.CompareTo(LineChartData other)
        {
            if (Date > other.Date)
            {
                return 1;
            }
            else if (Date < other.Date)
            {
                return -1;
            }
            else
            {
                if (Value > other.Value)
                {
                    return 1;
                }
                else if (Value < other.Value)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// Describes one series: its samples, outline colour and width, and two colours for the
    /// vertical gradient fill under the line.
    /// </summary>
    class LineChartInfo
    {
        public string Name;
        public List<LineChartData> ItemList;
        public Color LineColor;
        public Color ForeColor1;
        public Color ForeColor2;
        public int LineWidth;

        /// <summary>
        /// Defaults to an opaque black line of width 1.
        /// </summary>
        public LineChartInfo(List<LineChartData> itemList)
            : this(itemList, Color.FromArgb(255, 0, 0, 0), 1)
        {
        }

        /// <summary>
        /// The fill colours default to fully transparent, so no area fill is visible.
        /// </summary>
        public LineChartInfo(List<LineChartData> itemList, Color lineColor, int lineWidth)
            : this(itemList, lineColor, lineWidth, Color.FromArgb(0, 0, 0, 0), Color.FromArgb(0, 0, 0, 0))
        {
        }

        public LineChartInfo(List<LineChartData> itemList, Color lineColor, int lineWidth, Color foreColor1, Color foreColor2)
            : this(itemList, lineColor, lineWidth, foreColor1, foreColor2, "")
        {
        }

        public LineChartInfo(List<LineChartData> itemList, Color lineColor, int lineWidth, Color foreColor1, Color foreColor2, string name)
        {
            this.ItemList = itemList;
            this.LineColor = lineColor;
            this.LineWidth = lineWidth;
            this.ForeColor1 = foreColor1;
            this.ForeColor2 = foreColor2;
            this.Name = name;
        }
    }

    class LineChart
    {
        public int Width
        {
            get;
            private set;
        }

        public int Height
        {
            get;
            private set;
        }

        public List<LineChartInfo> InfoList
        {
            get;
            private set;
        }

        /// <summary>
        /// Number of horizontal value divisions; the top of the value axis equals the scale unit
        /// times this count.
        /// </summary>
        public int SubLineNum = 10;

        /// <summary>
        /// Fraction of Width reserved left of the plot for value labels.
        /// </summary>
        public float ScaleSpaceCoefficient = 0.04f;
        /// <summary>
        /// Fraction of Height reserved below the plot for the rotated date labels.
        /// </summary>
        public float DateSpaceCoefficient = 0.15f;
        public Color BackGroundColor;
        public Color BackColor1;
        public Color BackColor2;
        public Color LineColor;
        public Color CaptionColor;
        public string DateTimeFormat;
        public string FontName;

        private Bitmap _image;
        private Graphics _graphics;
        private string _bitmapFile;
        private Bitmap _legendImage;
        private string _legendBitmapFile;
        /// <summary>
        /// Lower bound for the largest value used when choosing the scale, so a series of small
        /// values can still get a taller axis.
        /// </summary>
        private double _minScale;
        /// <summary>
        /// Plot area in pixels; the constructor sets a provisional layout that _Draw replaces.
        /// </summary>
        RectangleF _chartRect;

        /// <summary>
        /// Sizes of 100 or less are raised to 100 before the bitmap is created.
        /// </summary>
        public LineChart(int width, int height)
        {
            if (width <= 100)
            {
                width = 100;
            }
            if (height <= 100)
            {
                height = 100;
            }
            _image = new Bitmap(width, height);
            _graphics = Graphics.FromImage(_image);
            _bitmapFile = null;
            this.Width = width;
            this.Height = height;
            _chartRect = new RectangleF(width * 0.05f, height * 0.05f, width * 0.94f, height * 0.7f);
            BackGroundColor = Color.FromArgb(255, 255, 255,255);
            BackColor1 = Color.FromArgb(255, 255, 255, 255);
            BackColor2 = Color.FromArgb(255, 255, 255, 255);
            LineColor = Color.FromArgb(128,0,0,0);
            CaptionColor = Color.FromArgb(255, 0, 0, 0);
            DateTimeFormat = null;
            FontName = "ＭＳ Ｐゴシック";
        }

        /// <summary>
        /// Removes both temporary PNG files and ignores errors, such as a file that was never
        /// written.
        /// </summary>
        ~LineChart()
        {
            DeleteBitmapFile();
            if (_legendBitmapFile != null)
            {
                try
                {
                    File.Delete(_legendBitmapFile);
                }
                catch { }
            }
        }

        // 一時画像ファイルを削除する
        private void DeleteBitmapFile()
        {
            if (_bitmapFile != null)
            {
                try
                {
                    File.Delete(_bitmapFile);
                }
                catch { }
                // Clearing the path makes GetImageFilePath save a fresh file on its next call.
                _bitmapFile = null;
            }
        }

        /// <summary>
        /// Redraws with the series and minimum scale from the previous Draw call, so InfoList must
        /// already be set.
        /// </summary>
        public bool Draw(bool hasLegend)
        {
            return _Draw(hasLegend);
        }

        /// <summary>
        /// Returns false when there are no samples or when all samples share one timestamp. The
        /// canvas then holds only the cleared background, plus the axes in the second case.
        /// </summary>
        public bool Draw(List<LineChartInfo> lineChartInfoList, double minScaleA, bool hasLegend)
        {
            this.InfoList = lineChartInfoList;
            this._minScale = minScaleA;
            return _Draw(hasLegend);
        }

        /// <summary>
        /// Overlays a vertical line at a given time, using the same linear date-to-x mapping as the
        /// scale: for a 10-hour range over a 940-pixel plot, a time 5 hours in lands 470 pixels
        /// right of the plot's left edge. The last parameter is the pen width.
        /// </summary>
        public void DrawLine(DateTime datetime, Color color, float wait)
        {
            DateTime min = MinDate(InfoList);
            DateTime max = MaxDate(InfoList);
            double kx = 1.0 * _chartRect.Width / (max - min).Ticks;
            double x = _chartRect.X + (datetime - min).Ticks * kx;
            _graphics.DrawLine(new Pen(color, wait), (float)x, _chartRect.Y, (float)x, _chartRect.Y + _chartRect.Height);
        }

        /// <summary>
        /// Overlays a horizontal line at a given value. It recomputes the largest scale unit across
        /// series exactly as _Draw does, so the line matches the labels: with a unit of 30 and 10
        /// divisions, value 150 sits halfway up the plot.
        /// </summary>
        public void DrawLine(double value, Color color, float wait)
        {
            double maxScale = 0;
            foreach (var i in InfoList)
            {
                maxScale = Math.Max(JustScaleUnit(i.ItemList, _minScale), maxScale);
            }

            double y = _chartRect.Y + _chartRect.Height - _chartRect.Height * value / (maxScale * SubLineNum);
            _graphics.DrawLine(new Pen(color, wait), (float)_chartRect.X, (float)y, _chartRect.X + _chartRect.Width, (float)y);
        }

        /// <summary>
        /// Places text centred on a (time, value) point, using the same mappings as the two
        /// DrawLine overlays; here the last parameter is the font size.
        /// </summary>
        public void DrawString(DateTime datetime, double value, string str, Color color, float wait)
        {
            DateTime min = MinDate(InfoList);
            DateTime max = MaxDate(InfoList);
            double kx = 1.0 * _chartRect.Width / (max - min).Ticks;
            double maxScale = 0;
            foreach (var i in InfoList)
            {
                maxScale = Math.Max(JustScaleUnit(i.ItemList, _minScale), maxScale);
            }

            Font font = new Font(FontName, wait);
            double x = _chartRect.X + (datetime - min).Ticks * kx;
            double y = _chartRect.Y + _chartRect.Height - _chartRect.Height * value / (maxScale * SubLineNum);
            Brush brush = new SolidBrush(color);
            x -= TextRenderer.MeasureText(str, font).Width / 2;
            y -= TextRenderer.MeasureText(str, font).Height / 2;
            _graphics.DrawString(str, font, brush, (float)x, (float)y);
            font.Dispose();
            brush.Dispose();
        }


        /// <summary>
        /// Tries font sizes from large to small, width*1.5/4 down to width*1.5/39, and takes the
        /// first where all rows fit within the height and the widest square-plus-name fits the
        /// width. If none fits, the smallest size tried is kept. Rows are drawn from the last
        /// series to the first, each with a square in that series' line colour.
        /// </summary>
        public Image GetLegendImage(int width, int height)
        {
            if (width <= 100)
            {
                width = 100;
            }
            if (height <= 100)
            {
                height = 100;
            }

            _legendImage = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(_legendImage);
            g.FillRectangle(new SolidBrush(BackGroundColor), 0, 0, width, height);

            //高さと長さから求める
            Font font = null;
            for (int i = 4; i < 40; i++)
            {
                if (font != null)
                {
                    font.Dispose();
                }
                font = new Font(FontName, (float)(width * 1.5 / i));
                if (font.Height * InfoList.Count <= height)
                {
                    int max_w = 0;

                    foreach (var info in InfoList)
                    {
                        Size s = TextRenderer.MeasureText("■" + info.Name, font);
                        max_w = Math.Max(s.Width, max_w);
                    }
                    if (max_w < width)
                    {
                        break;
                    }
                }
            }
            Brush tblack = new SolidBrush(LineColor);
            float y = 0;
            for (int i = InfoList.Count - 1; i >= 0; i--)
            {
                Brush t_col = new SolidBrush( InfoList[i].LineColor );

                float x = 0;

                g.DrawString("■", font, t_col, x, y);
                x += TextRenderer.MeasureText("■", font).Width;
                g.DrawString(InfoList[i].Name, font, tblack, x, y);
                y += font.Height;
                t_col.Dispose();
            }
            tblack.Dispose();
            font.Dispose();
            g.Dispose();
            return _legendImage;
        }


        /// <summary>
        /// Uses one temporary path for the lifetime of the chart and overwrites it with a freshly
        /// drawn legend on every call.
        /// </summary>
        public string GetLegendImageFilePath(int width, int height)
        {
            GetLegendImage(width, height);
            if (_legendBitmapFile == null)
            {
                _legendBitmapFile = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
            }
            _legendImage.Save(_legendBitmapFile, ImageFormat.Png);
            return _legendBitmapFile;
        }

        public Image GetImage()
        {
            return _image;
        }

        /// <summary>
        /// Saves only when no file exists for the current drawing; _Draw and Resize clear the path,
        /// so the next call writes a new file.
        /// </summary>
        public string GetImageFilePath()
        {
            if (_bitmapFile == null)
            {
                _bitmapFile = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
                _image.Save(_bitmapFile, ImageFormat.Png);
            }
            return _bitmapFile;
        }

        /// <summary>
        /// Starts a new blank canvas of exactly the given size; the previous image and any saved
        /// path are dropped, so Draw has to run again.
        /// </summary>
        public void Resize(int width, int height)
        {
            _image = new Bitmap(width, height);
            _graphics = Graphics.FromImage(_image);
            _bitmapFile = null;
            this.Width = width;
            this.Height = height;
            _chartRect = new RectangleF(width * 0.05f, height * 0.05f, width * 0.94f, height * 0.7f);
        }

        private void DrawBack()
        {
            LinearGradientBrush lgb = new LinearGradientBrush(_chartRect, BackColor1, BackColor2, LinearGradientMode.Vertical);
            _graphics.FillRectangle(lgb, _chartRect);
        }

        /// <summary>
        /// Draws the left and bottom axes along the plot edges.
        /// </summary>
        private void DrawLine()
        {
            Pen p = new Pen(LineColor, 2);
            //縦線
            _graphics.DrawLine(p, _chartRect.X, _chartRect.Y, _chartRect.X, _chartRect.Y + _chartRect.Height);
            //横線
            _graphics.DrawLine(p, _chartRect.X, _chartRect.Y + _chartRect.Height, _chartRect.X + _chartRect.Width, _chartRect.Y + _chartRect.Height);
        }

        /// <summary>
        /// Picks a tick interval and label format from the total span, and the first matching band
        /// wins: a 3-hour span falls in the 4-hour band, giving ticks every 10 minutes labelled
        /// HH:mm. A non-null DateTimeFormat replaces only the format, not the interval.
        /// </summary>
        private void DrawScale(DateTime minDate, DateTime maxDate)
        {
            double kx = 1.0 * _chartRect.Width / (maxDate - minDate).Ticks;
            Pen p = new Pen(LineColor, 1);

            //時刻間隔
            TimeSpan interval;
            string format;
            Font font;

            if ((maxDate - minDate).TotalMinutes <= 30)
            {
                interval = new TimeSpan(0, 1, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalHours <= 1)
            {
                interval = new TimeSpan(0, 2, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalHours <= 2)
            {
                interval = new TimeSpan(0, 5, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalHours <= 4)
            {
                interval = new TimeSpan(0, 10, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalHours <= 12)
            {
                interval = new TimeSpan(0, 30, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalDays <= 1)
            {
                interval = new TimeSpan(1, 0, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalDays <= 2)
            {
                interval = new TimeSpan(2, 0, 0);
                format = @"HH:mm";
            }
            else if ((maxDate - minDate).TotalDays <= 4)
            {
                interval = new TimeSpan(6, 0, 0);
                format = @"dd HH:mm";
            }
            else if ((maxDate - minDate).TotalDays <= 7)
            {
                interval = new TimeSpan(12, 0, 0);
                format = @"dd HH:mm";
            }
            else if ((maxDate - minDate).TotalDays <= 31)
            {
                interval = new TimeSpan(24, 0, 0);
                format = @"MM/dd";
            }
            else if ((maxDate - minDate).TotalDays <= 183)
            {
                interval = new TimeSpan(168, 0, 0);
                format = @"MM/dd";
            }
            else
            {
                interval = new TimeSpan(24 * 30, 0, 0);
                format = @"yyyy/MM/dd";
            }

            // Vertical space below the plot, which becomes the horizontal room for the labels once
            // they are rotated 90 degrees.
            double tateheight = Height - (_chartRect.Y + _chartRect.Height);

            //時刻
            if (DateTimeFormat != null)
            {
                format = DateTimeFormat;
            }

            font = new Font(FontName, 10);

            // Shrinks the font until the format pattern itself, not an actual formatted date, fits
            // that room; if none fits, the size for divisor 39 is kept.
            for (int i = 5; i < 40; i++)
            {
                 font.Dispose();
                 font = new Font(FontName, (float)(_chartRect.Height*1.5*0.25/ i));
                if (TextRenderer.MeasureText(format, font).Width <= tateheight)
                {
                    break;
                }
            }
            Brush brush = new SolidBrush(CaptionColor);

            Matrix old = _graphics.Transform;
            // Starting at midnight of the first day aligns ticks to multiples of the interval from
            // midnight, and ticks that fall left of the plot are skipped. Example: with minDate
            // 09:07 and a 10-minute interval, the first tick drawn is 09:10.
            for (DateTime date = minDate.Date; date <= maxDate; date = date.Add(interval))
            {
                double x = _chartRect.X + (date - minDate).Ticks * kx;
                double y = _chartRect.Y + _chartRect.Height;

                // Rotating the text clockwise about a point shifted by half the font height
                // centres the rotated label on the tick's x position.
                PointF pf = new PointF((float)(x+ font.Height / 2), (float)y);
                if (x < _chartRect.X || x > _chartRect.X + _chartRect.Width)
                {
                    continue;
                }
                Matrix m = new Matrix();
                m.RotateAt(90, pf, MatrixOrder.Append);
                // Setting the rotation as the whole transform discards the current one; old
                // restores it after each label.
                _graphics.Transform = m;

                _graphics.DrawString(date.ToString(format), font, brush, pf);
                _graphics.Transform = old;
                m.Dispose();

                //薄い縦線
                _graphics.DrawLine(p, (float)x, _chartRect.Y, (float)x, _chartRect.Y + _chartRect.Height);
            }

            _graphics.Transform = old;
            old.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// Labels divisions 1 to SubLineNum with multiples of the scale unit, right-aligned against
        /// the plot's left edge and vertically centred on their level. Gridlines are drawn at
        /// levels 0 to SubLineNum-1 from the top, since the bottom level is the axis drawn by
        /// DrawLine().
        /// </summary>
        private void DrawScale(double scaleUnit)
        {
            Font font = new Font(FontName, _chartRect.Height / SubLineNum / 3);
            Brush brush = new SolidBrush(CaptionColor);
            Pen p = new Pen(LineColor, 1);

            for (int i = 0; i < SubLineNum; i++)
            {
                string str = (scaleUnit * (i + 1)).ToString();
                double x = _chartRect.X - TextRenderer.MeasureText(str, font).Width;
                double y = _chartRect.Y + _chartRect.Height - _chartRect.Height * (i + 1) / SubLineNum - font.Height / 2;
                _graphics.DrawString(str, font, brush, (float)x, (float)y);

                //薄い横線
                _graphics.DrawLine(p, _chartRect.X, _chartRect.Y + 1.0f * i / SubLineNum * _chartRect.Height, _chartRect.X + _chartRect.Width, _chartRect.Y + 1.0f * i / SubLineNum * _chartRect.Height);
            }
        }

        /// <summary>
        /// Series with fewer than two samples are skipped. Samples are mapped in list order, so
        /// unsorted data gives a zigzag line.
        /// </summary>
        private void DrawGraph(LineChartInfo info, DateTime minDate, DateTime maxDate, double scaleUnit)
        {
            if (info.ItemList.Count <= 1)
            {
                return;
            }

            double kx = 1.0 * _chartRect.Width / (maxDate - minDate).TotalSeconds;
            List<PointF> valueList = new List<PointF>();
            // The fill polygon starts and ends on the bottom edge below the first and last
            // samples, which closes the area under the line down to the axis.
            valueList.Add(new PointF((float)(_chartRect.X + (info.ItemList[0].Date - minDate).TotalSeconds * kx), (float)(_chartRect.Y + _chartRect.Height)));
            foreach (var v in info.ItemList)
            {
                float x = (float)(_chartRect.X + (v.Date - minDate).TotalSeconds * kx);
                float y = (float)(_chartRect.Y + _chartRect.Height - _chartRect.Height * v.Value / (scaleUnit * SubLineNum));
                // Points that map to NaN or infinity, such as NaN sample values, are left out of
                // both the fill and the line.
                if (float.IsNaN(x) || float.IsNaN(y) || float.IsInfinity(x) || float.IsInfinity(y))
                {
                    continue;
                }
                valueList.Add(new PointF((float)x, (float)y));
            }
            double x2 = _chartRect.X + (info.ItemList[info.ItemList.Count - 1].Date - minDate).TotalSeconds * kx;
            valueList.Add(new PointF((float)x2, (float)(_chartRect.Y + _chartRect.Height)));

            {
                LinearGradientBrush lgb = new LinearGradientBrush(_chartRect, info.ForeColor1, info.ForeColor2, LinearGradientMode.Vertical);
                _graphics.FillPolygon(lgb, valueList.ToArray());
                lgb.Dispose();

                valueList.Clear();
                foreach (var v in info.ItemList)
                {
                    float x = (float)(_chartRect.X + (v.Date - minDate).TotalSeconds * kx);
                    float y = (float)(_chartRect.Y + _chartRect.Height - _chartRect.Height * v.Value / (scaleUnit * SubLineNum));
                    if (float.IsNaN(x) || float.IsNaN(y) || float.IsInfinity(x) || float.IsInfinity(y))
                    {
                        continue;
                    }
                    valueList.Add(new PointF((float)x, (float)y));
                }

                // The (-1,-1) sentinel marks that there is no previous point yet, so each
                // consecutive pair of points is joined by one segment.
                PointF before = new PointF(-1, -1);
                Pen pen = new Pen(info.LineColor, info.LineWidth);
                foreach (var v in valueList)
                {
                    if (before.X != -1 && before.Y != -1)
                    {
                        _graphics.DrawLine(pen, before, v);
                    }
                    before = v;
                }
                pen.Dispose();
            }
        }

        private float GetMaxScaleWidth(double scaleUnit)
        {
            Font font = new Font(FontName, _chartRect.Height / SubLineNum / 3);
            float maxScaleWidth = 0;
            for (int i = 0; i < SubLineNum; i++)
            {
                string str = (scaleUnit * (i + 1)).ToString();
                float width = TextRenderer.MeasureText(str, font).Width;
                maxScaleWidth = maxScaleWidth < width ? width : maxScaleWidth;
            }
            return maxScaleWidth;
        }

        /// <summary>
        /// Returns DateTime.MinValue when there are no samples; MinDate likewise returns MaxValue.
        /// </summary>
        private DateTime MaxDate(List<LineChartInfo> infoList)
        {
            DateTime ret = DateTime.MinValue;
            foreach (var info in infoList)
            {
                foreach (var item in info.ItemList)
                {
                    ret = ret < item.Date ? item.Date : ret;
                }
            }
            return ret;
        }

        private DateTime MinDate(List<LineChartInfo> infoList)
        {
            DateTime ret = DateTime.MaxValue;
            foreach (var info in infoList)
            {
                foreach (var item in info.ItemList)
                {
                    ret = ret > item.Date ? item.Date : ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns double.MinValue for an empty list, which JustScaleUnit then raises to minScale.
        /// </summary>
        private double MaxValue(List<LineChartData> itemList)
        {
            double ret = double.MinValue;
            foreach (var item in itemList)
            {
                ret = ret < item.Value ? item.Value : ret;
            }
            return ret;
        }

        /// <summary>
        /// Picks a round step so that SubLineNum steps cover the largest value. The power-of-100
        /// block std and a rounded-up count x give 100*x, which is raised to the next multiple of
        /// SubLineNum. Example with 10 divisions: 250 gives exp 1, std 100, x 3, step 30 and top
        /// 300; 0.5 gives std 1, x 1, step 0.1 and top 1.0. A maximum of zero is treated as 1.
        /// </summary>
        private double JustScaleUnit(List<LineChartData> itemList, double minScale)
        {
            double max_val = Math.Max(MaxValue(itemList), minScale);
            if(max_val == 0)
            {
                max_val = 1;
            }
            int exp = (int)Math.Log(max_val, 100);
            double std = Math.Pow(100, exp);
            int x = (int)(max_val / std) + (max_val % std == 0 ? 0 : 1);

            for (int i = 0; i < 1000; i++ )
            {
                if((100*x+i)%SubLineNum == 0)
                {
                    double ret = (100 * x + i) * std / 100 / SubLineNum;
                    if(ret != 0)
                    {
                        return ret;
                    }else{
                        return 1;
                    }
                }
            }
            return std;
        }
        /// <summary>
        /// Returns false after only clearing the canvas when no series has samples. It also returns
        /// false after the background and axes when every timestamp is equal, since the date
        /// mapping divides by the span.
        /// </summary>
        private bool _Draw(bool hasLegend)
        {
            DeleteBitmapFile();
            _graphics.FillRectangle(new SolidBrush(BackGroundColor), 0, 0, Width, Height);

            int totalItemCount = 0;
            foreach(var info in InfoList)
            {
                totalItemCount += info.ItemList.Count;
            }
            if (totalItemCount == 0)
            {
                return false;
            }

            //scale for value
            double scaleUnit = 0;
            foreach (var info in InfoList)
            {
                scaleUnit = Math.Max(JustScaleUnit(info.ItemList, _minScale), scaleUnit);
            }

            // The left margin for value labels is a fixed fraction of Width, not a measured text
            // width.
            float maxScaleWidth = Width * ScaleSpaceCoefficient;
            maxScaleWidth = maxScaleWidth > Width ? Width : maxScaleWidth;

            // With a legend, the plot keeps 85% of the remaining width and leaves the rest on the
            // right for the legend image.
            if (hasLegend)
            {
                _chartRect = new RectangleF(maxScaleWidth, Height * 0.05F, (Width - maxScaleWidth) * 0.85f, Height * (0.95f-DateSpaceCoefficient));
            }
            else
            {
                _chartRect = new RectangleF(maxScaleWidth, Height * 0.05F, (Width - maxScaleWidth) * 0.99f, Height * (0.95f - DateSpaceCoefficient));
            }
            
            //box
            DrawBack();
            //line
            DrawLine();

            //min max value
            DateTime minDate = MinDate(InfoList);
            DateTime maxDate = MaxDate(InfoList);
            if ((maxDate - minDate).TotalSeconds <= 0)
            {
                return false;
            }

            //scale for date
            DrawScale(minDate, maxDate);

            //label for value
            DrawScale(scaleUnit);

            //graph
            foreach (var info in InfoList)
            {
                DrawGraph(info, minDate, maxDate, scaleUnit);
            }

            //legend
            if (hasLegend)
            {
                // The legend fills the strip from the plot's right edge to the canvas edge and
                // matches the plot's height.
                _graphics.DrawImage(GetLegendImage((int)(Width - _chartRect.Width - _chartRect.X), (int)(_chartRect.Height)), _chartRect.Width + _chartRect.X ,_chartRect.Y);
            }
            return true;
        }
    }
}
