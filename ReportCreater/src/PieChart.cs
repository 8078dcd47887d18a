/*
 * Renders a flattened pie chart with a shaded 3D edge and labelled leader lines into an in-memory
 * bitmap. PieChartData holds each slice's name, value and colours and orders slices by value.
 * PieChart.Draw sorts the caller's list largest first, then paints the shadow layers, the slices
 * and the captions onto the bitmap created in the constructor. GetImage returns that bitmap
 * directly, while GetImageFilePath saves it once to a temporary PNG that the finalizer tries to
 * delete, so Draw should run before the path is first requested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace ReportCreater
{
    class PieChartData : IComparable<PieChartData>
    {
        /// <summary>
        /// Shared by all instances to pick random slice colours.
        /// </summary>
        private static Random random = new Random();
        public string Name { get; private set; }
        public double Value = 0;
        public Color Color = Color.Black;
        public Color BackColor = Color.AliceBlue;
        public PieChartData(string name) : this(name, 0)
        {
        }
        /// <summary>
        /// Each ARGB component, alpha included, is drawn from 128 to 255, so random colours are
        /// light and at least half opaque. BackColor is then derived by the three-argument
        /// constructor.
        /// </summary>
        public PieChartData(string name, double value)
            : this(name, value, Color.FromArgb(128 + random.Next(128), 128 + random.Next(128), 128 + random.Next(128), 128 + random.Next(128)))
        {
        }
        public PieChartData(string name, double value, Color foreColor)
        {
            Name = name;
            Value = value;
            Color = foreColor;
            SetBackColor();
        }
        /// <summary>
        /// Unlike the other constructors, this one keeps the given backColor instead of deriving
        /// it.
        /// </summary>
        public PieChartData(string name, double value, Color foreColor, Color backColor)
        {
            Name = name;
            Value = value;
            Color = foreColor;
            BackColor = backColor;
        }
        public void SetBackColor()
        {
            // Shadow colour uses alpha 25 and halves each RGB channel with truncation, so (200,
            // 100, 51) becomes (25, 100, 50, 25).
            BackColor = Color.FromArgb(25, (int)(Color.R * 0.5f), (int)(Color.G * 0.5f), (int)(Color.B * 0.5f));
        }
        int System.IComparable<PieChartData>.CompareTo(PieChartData other)
        {
            // Sorts ascending by Value, and Draw reverses the list after sorting to put the
            // largest slice first.
            return this.Value.CompareTo(other.Value);
        }
    }

    class PieChart
    {
        public Color BackGroundColor;
        public Color LineColor;
        public Color CaptionColor;
        private Bitmap _image;
        private Graphics _graphics;
        private string _bitmapFile = null;
        public PieChart(int width, int height)
        {
            // Sizes of 100 or less are raised to 100.
            if (width <= 100) { width = 100; }
            if (height <= 100) { height = 100; }
            _image = new Bitmap(width, height);
            _graphics = System.Drawing.Graphics.FromImage(_image);
            BackGroundColor = Color.FromArgb(255, 255, 255, 255);
            LineColor = Color.FromArgb(128, 0, 0, 0);
            CaptionColor = Color.FromArgb(255, 0, 0, 0);
        }
        ~PieChart()
        {
            // Only a file written by GetImageFilePath is removed, and any deletion error is
            // ignored.
            if (_bitmapFile != null)
            {
                try
                {
                    File.Delete(_bitmapFile);
                }
                catch { }
            }
        }
        public void Draw(List<PieChartData> dataList)
        {
            int width = _image.Width;
            int height = _image.Height;
            PointF center = new PointF(width / 2f, height / 2f);
            // This is the pie radius, and the integer division happens first: a 300x201 bitmap
            // gives 201 / 2 = 100, times 0.8 = 80.
            float zoom = Math.Min(width, height) / 2 * 0.8f;

            // An empty list gets one nameless aqua entry added to the caller's own list, so there
            // is something to draw.
            if (dataList.Count == 0)
            {
                dataList.Add(new PieChartData(""));
                dataList[0].Color = Color.Aqua;
                dataList[0].SetBackColor();
            }
            // Sort followed by Reverse leaves the slices in descending value order.
            dataList.Sort();
            dataList.Reverse();

            _graphics.FillRectangle(new SolidBrush(BackGroundColor), 0, 0, width, height);

            double total = TotalValue(dataList);
            // With a zero total, the first slice gets value 1, so it fills the whole circle and
            // the percentages never divide by zero.
            if (total == 0.0)
            {
                dataList[0].Value = 1;
                total = 1;
            }

            //ドーナツの下のほう（回転しているところから見て奥側）
            for (float z = zoom * 2 * 0.1f; z >= 0; z -= 2)
            {
                // Angles start at -90 (straight up) and GDI+ sweeps clockwise. Values 3 and 1 give
                // a 270-degree sweep from -90, then a 90-degree sweep from 180.
                float value = -90;
                foreach (PieChartData data in dataList)
                {
                    float angle = (float)(360 * data.Value / total);
                    using (SolidBrush brush = new SolidBrush(data.BackColor))
                        _graphics.FillPie(brush, center.X - zoom, center.Y - zoom + z, zoom * 2, zoom * 2 * 0.9f, value, angle);
                    value += angle;
                }
            }
            //ドーナツ
            {
                float value = -90;
                foreach (PieChartData data in dataList)
                {
                    float angle = (float)(360 * data.Value / total);
                    // Height is 0.9 times the width to flatten the pie into an ellipse, matching
                    // the shadow layers.
                    _graphics.DrawPie(Pens.White, center.X - zoom, center.Y - zoom, zoom * 2, zoom * 2 * 0.9f, value, angle);
                    using (SolidBrush brush = new SolidBrush(data.Color))
                        _graphics.FillPie(brush, center.X - zoom, center.Y - zoom, zoom * 2, zoom * 2 * 0.9f, value, angle);
                    value += angle;
                }
            }
            {
                int indexLeft = 0;
                int indexRight = 0;

                {
                    //captionの左右への振り分け条件設定
                    double value = 0;
                    int i;
                    // A slice joins the first group when its starting cumulative value is below
                    // half the total. With values 3 and 1, the first slice counts toward indexLeft
                    // and the second toward indexRight. For non-negative values the running sum
                    // only grows, so each group is a contiguous run.
                    for (i = 0; i < dataList.Count; i++)
                    {
                        if (value < total / 2)
                        {
                            indexLeft++;
                        }
                        else
                        {
                            indexRight++;
                        }
                        value += dataList[i].Value;
                    }
                }
                Font font = null;
                try
                {
                    // Falls back to a generic serif font if creating the named font throws.
                    font = new Font("ＭＳ Ｐゴシック", 8f);
                }
                catch
                {
                    font = new Font(FontFamily.GenericSerif, 8f);
                }
                using (font)
                {
                    float value = -90;
                    using (Brush brush = new SolidBrush(CaptionColor))
                    using (Pen pen = new Pen(LineColor))
                    {
                        //左側
                        for (int i = 0; i < indexLeft; i++)
                        {
                            string caption = string.Format("{0}  {1:0.0}%", dataList[i].Name, 100 * dataList[i].Value / total);
                            float angle = (float)(360 * dataList[i].Value / total);
                            // Captions of the first group are right-aligned against the right edge
                            // and spaced evenly from top to bottom. With height 200 and two
                            // captions, their centres sit at 50 and 150.
                            float x = width - TextRenderer.MeasureText(caption, font).Width;
                            float y = height * (i + 0.5f) / indexLeft - font.Height / 2;

                            // The leader line runs from a point halfway out along the slice's
                            // middle angle, vertically scaled by 0.9 for the flattened pie. It
                            // goes to the caption's inner lower corner and then along under the
                            // caption to the image edge.
                            PointF[] points = {
						    new PointF( (float)(center.X + zoom / 2 * Math.Cos(Math.PI * (value + angle / 2) / 180)), (float)(0.9f * center.Y + 0.9f * zoom / 2 * Math.Sin(Math.PI * (value + angle / 2) / 180))),
						    new PointF(x, y + font.Height),
						    new PointF(width, y + font.Height)
						    };
                            _graphics.DrawLines(pen, points);
                            _graphics.DrawString(caption, font, brush, x, y);

                            // value carries on into the second loop, so its anchors stay at the
                            // correct cumulative angles.
                            value += angle;
                        }
                        //右側
                        for (int i = indexLeft; i < indexLeft + indexRight; i++)
                        {
                            string caption = string.Format("{0}  {1:0.0}%", dataList[i].Name, 100 * dataList[i].Value / total);
                            float angle = (float)(360 * dataList[i].Value / total);
                            // The second group sits against the left edge and fills from the
                            // bottom upward, following the clockwise order up that side.
                            float x = 0;
                            float y = height - height * (i + 0.5f - indexLeft) / indexRight - font.Height / 2;

                            PointF[] points = {
						    new PointF( (float)(center.X + zoom / 2 * Math.Cos(Math.PI * (value + angle / 2) / 180)), (float)(0.9f * center.Y + 0.9f * zoom / 2 * Math.Sin(Math.PI * (value + angle / 2) / 180))),
						    new PointF(TextRenderer.MeasureText(caption, font).Width, y + font.Height),
						    new PointF(x, y + font.Height)
						    };
                            _graphics.DrawLines(pen, points);
                            _graphics.DrawString(caption, font, brush, x, y);
                            value += angle;

                        }
                    }
                }
            }
        }

        public Image GetImage()
        {
            // Returns the drawing bitmap itself, so later Draw calls change the image the caller
            // holds.
            return _image;
        }

        public string GetImageFilePath()
        {
            // The PNG is written only on the first call, and later Draw calls do not update the
            // saved file.
            if (_bitmapFile == null)
            {
                _bitmapFile = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
                _image.Save(_bitmapFile, System.Drawing.Imaging.ImageFormat.Png);
            }
            return _bitmapFile;
        }

        /// <summary>
        /// Plain sum of Value, which is 0 for an empty list.
        /// </summary>
        public double TotalValue(List<PieChartData> dataList)
        {
            double res = 0;
            foreach (PieChartData data in dataList)
            {
                res += data.Value;
            }
            return res;
        }
    }
}
