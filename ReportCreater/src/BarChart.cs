/*
 * Draws a stacked bar chart, horizontal or vertical, into a bitmap, plus a separate legend bitmap
 * that is also pasted beside the chart when a side is chosen. Draw routes to a direction-specific
 * path that computes the chart rectangle from the title band, caption font and legend size,
 * derives a rounded maximum and tick step from the largest item total, then paints background,
 * title, axes, grid, scale, bars, names and legend through shared Graphics fields. Fonts are
 * chosen by shrinking a size until sample text fits. PNG files are written only when a path is
 * requested and deleted on the next Draw, Resize or finalization.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ReportCreater
{
    class BarChart
    {
        /// <summary>
        /// Lower bound in pixels for the title band; GetTitleHeight uses the larger of this and 10%
        /// of the requested height.
        /// </summary>
        private const int TITLE_MIN_HEIGHT = 64;
        private const float TITLE_COEFFICIENT = 0.1f;
        /// <summary>
        /// Share of the image width left of a vertical chart for scale labels, and the width that
        /// ten digits must fit in when GetScaleFont picks a size.
        /// </summary>
        private const float SCALE_COEFFICIENT = 0.04f;
        /// <summary>
        /// Share of the image width that the sample caption text must fit in when GetCaptionFont
        /// picks a size, and the cap on the horizontal label column and the legend width.
        /// </summary>
        private const float CAPTION_ITEM_COEFFICIENT = 0.25f;
        /// <summary>
        /// Scaled by a further 0.01 in DrawLegend, so a right-hand legend sits 0.25% of the image
        /// width to the right of the chart.
        /// </summary>
        private const float EXPLANATORY_NOTES_COEFFICIENT = 0.25f;
        public enum Direction
        {
            HORIZONTAL,
            VERTICAL
        }
        public enum LegendPosition
        {
            /// <summary>
            /// With NONE the legend bitmap is still built but no space is reserved for it and it is
            /// not pasted into the chart.
            /// </summary>
            NONE,
            LEFT,
            RIGHT
        }
        // １項目の幅
        private float _barSize;
        // チャートの向き
        private BarChart.Direction _direction;
        // 単位
        public String UnitSymbol;
        // 画像の横
        private int _width;
        // 画像の縦
        private int _height;
        // 指定された画像の縦
        private int _baseHeight;
        // チャート位置
        private RectangleF _chartRect;
        // 凡例の位置
        private LegendPosition _legendPosition;
        // チャート画像
        private Bitmap _image;
        // チャート画像グラフィック
        private Graphics _graphics;
        // 凡例画像
        private Bitmap _legendImage;
        // 凡例画像グラフィック
        private Graphics _legendGraphics;
        // 背景色
        public Color BackGroundColor;
        // チャート背景色１
        public Color BackColor1;
        // チャート背景色２
        public Color BackColor2;
        // 線の色
        public Color LineColor;
        // 項目名色
        public Color CaptionColor;
        // フォント名
        public String FontName;
        // 横棒状グラフの項目名の横に合計値を描くかどうか
        public bool DrawSumItemHorizontal;
        // 画像のパス
        private String _bitmapFile;
        // 凡例画像のパス
        private String _legendBitmapFile;

        // コンストラクタ
        //
        //  入力項目：
        //    BarChart.Direction direction       チャートの向き
        //                                       BarChart.Direction.HORIZONTAL 横向き
        //                                       BarChart.Direction.VERTICAL 縦向き 固定値
        //    BarChart.LegendPosition position   凡例の位置
        //                                       BarChart.LegendPosition.NONE なし
        //                                       BarChart.LegendPosition.LEFT 左側
        //                                       BarChart.LegendPosition.RIGHT 右側
        public BarChart(int width, int height, BarChart.Direction direction, LegendPosition legendPosition)
        {
            if (direction == BarChart.Direction.HORIZONTAL)
            {
                // Horizontal charts start with a slot height of one thirty-seventh of the
                // requested width, by integer division before the width is clamped: a width of 740
                // gives 20, a width of 100 gives 2.
                _barSize = width / 37;
            }
            else if (direction == BarChart.Direction.VERTICAL)
            {
                // Placeholder for vertical charts; DrawVertical replaces it with the chart width
                // divided by the item count.
                _barSize = 64;
            }
            _direction = direction;
            // Sizes below 128 pixels are raised to 128.
            _width = width < 128 ? 128 : width;
            _height = height < 128 ? 128 : height;
            // The requested height is kept apart because DrawHorizontal overwrites _height with a
            // height fitted to the item count, while the title band stays based on this value.
            _baseHeight = _height;
            _chartRect = new RectangleF();
            _legendPosition = legendPosition;
            _image = null;
            _graphics = null;
            _bitmapFile = null;
            _legendImage = null;
            _legendGraphics = null;
            _legendBitmapFile = null;
            BackGroundColor = Color.FromArgb(255, 255, 255, 255);
            BackColor1 = Color.FromArgb(255, 238, 255, 170);
            BackColor2 = Color.FromArgb(255, 238, 255, 170);
            // Alpha 128 makes axes, grid lines and scale text half-transparent black; the other
            // default colours are opaque.
            LineColor = Color.FromArgb(128, 0, 0, 0);
            CaptionColor = Color.FromArgb(255, 0, 0, 0);
            // If this font cannot be created, each font search falls back to the generic serif
            // family at the same size.
            FontName = "ＭＳ Ｐゴシック";
            DrawSumItemHorizontal = false;
        }

        // デストラクタ
        //   作りかけのBitmapファイルがあれば削除する。
        ~BarChart()
        {
            // Deletes any temporary PNG files that GetImageFilePath or GetLegendImageFilePath
            // wrote and that are still recorded.
            DeleteImageFiles();
        }

        // 一時画像ファイルを削除する
        private void DeleteImageFiles()
        {
            // Each delete is tried on its own and any exception is swallowed, so a failed chart
            // delete does not stop the legend delete, and both paths are cleared either way.
            try
            {
                if (_bitmapFile != null)
                {
                    File.Delete(_bitmapFile);
                }
            }
            catch
            {
            }
            try
            {
                if (_legendBitmapFile != null)
                {
                    File.Delete(_legendBitmapFile);
                }
            }
            catch
            {
            }
            _bitmapFile = null;
            _legendBitmapFile = null;
        }

        /// <summary>
        /// Applies the constructor's slot size and clamping rules, removes saved files and drops
        /// the current images, so the next Draw rebuilds everything at the new size; colours, font
        /// name and legend position are kept.
        /// </summary>
        public void Resize(int width, int height)
        {
            if (_direction == BarChart.Direction.HORIZONTAL)
            {
                _barSize = width / 37;
            }
            else if (_direction == BarChart.Direction.VERTICAL)
            {
                _barSize = 64;
            }
            _width = width < 128 ? 128 : width;
            _height = height < 128 ? 128 : height;
            _baseHeight = _height;
            DeleteImageFiles();
            _chartRect = new RectangleF();
            _image = null;
            _graphics = null;
            _bitmapFile = null;
            _legendImage = null;
            _legendGraphics = null;
            _legendBitmapFile = null;
        }

        // 描画
        //   入力項目：
        //     title  グラフの項目名。初回に指定しない場合、２回目以降は前回と同じタイトルを使用する
        //     list   描画するデータのリスト
        //   入力戻り値：
        //     true 成功;  false 失敗
        public bool Draw(string title, List<BarChartData> itemList)
        {
            // Clearing the saved paths first makes the next GetImageFilePath or
            // GetLegendImageFilePath write the new bitmaps instead of returning files from the
            // previous drawing.
            DeleteImageFiles();
            switch (_direction)
            {
                case BarChart.Direction.HORIZONTAL:
                    DrawHorizontal(title, itemList);
                    break;
                case BarChart.Direction.VERTICAL:
                    DrawVertical(title, itemList);
                    break;
                default:
                    // Only reached for a direction value outside the enum members; an empty item
                    // list still returns true.
                    return false;
            }
            return true;
        }

        // チャートのイメージを得る
        // 入力戻り値：   イメージ
        public Image GetImage()
        {
            // Null until a Draw produces a bitmap, and again after Resize.
            return _image;
        }

        // チャートのイメージのファイパスを得る
        public String GetImageFilePath()
        {
            // The PNG is written once per drawing; later calls return the same path until Draw,
            // Resize or finalization deletes the file. It needs a bitmap from an earlier Draw.
            if (_bitmapFile == null)
            {
                // A random file name in the user's temp folder with a .png extension.
                _bitmapFile = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
                _image.Save(_bitmapFile, ImageFormat.Png);
            }
            return _bitmapFile;
        }

        // 凡例のイメージを得る
        // 入力戻り値：   イメージ
        public Image GetLegendImage()
        {
            return _legendImage;
        }
        // 凡例のイメージのファイパスを得る
        public String GetLegendImageFilePath()
        {
            // Same lazy save as GetImageFilePath, for the legend bitmap that DrawLegend builds.
            if (_legendBitmapFile == null)
            {
                _legendBitmapFile = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
                _legendImage.Save(_legendBitmapFile, ImageFormat.Png);
            }
            return _legendBitmapFile;
        }

        // 描画
        //   入力項目：
        //     title  グラフの項目名。初回に指定しない場合、２回目以降は前回と同じタイトルを使用する
        //     list   描画するデータのリスト
        private void DrawVertical(string title, List<BarChartData> itemList)
        {
            // With no items the method returns before any bitmap is created, so _image and
            // _legendImage keep whatever they held before.
            if (itemList.Count == 0)
            {
                return;
            }
            // チャートの矩形を得る
            _chartRect = GetChartRectVertical(title, itemList);
            // Each item gets an equal slot across the chart width, e.g. a 900-pixel chart with 3
            // items gives 300-pixel slots; each bar is drawn half a slot wide.
            _barSize = _chartRect.Width / itemList.Count;
            // チャートの目盛などを得る
            double maxScale = MaxScale(itemList);
            double unit = ScaleUnit(itemList);

            // BMP作製
            _image = new Bitmap(_width, _height);
            // The helpers below paint onto this shared Graphics in call order, so later layers
            // such as bars, names and the legend cover the grid and background.
            _graphics = Graphics.FromImage(_image);

            // 背景を塗る
            _graphics.FillRectangle(new SolidBrush(BackGroundColor), 0, 0, _width, _height);
            // タイトルを描く
            DrawTitle(title);
            // チャート背景を描く
            DrawChartBackVertical();
            // 軸線を引く
            DrawLineVertical();
            // 副目盛線を引く
            DrawSubLineVertical(maxScale, unit);
            // 目盛を描く
            DrawScaleVertical(maxScale, unit);
            // グラフを描く
            DrawChartVertical(itemList, maxScale, unit);
            // 項目名を描く
            DrawItemNameVertical(itemList);
            // 凡例を描く
            DrawLegend(itemList);
        }
        // チャートの矩形を得る
        //  入力
        //     メインタイトル
        //     グラフリスト
        //  入力戻り値：   チャートの矩形
        private RectangleF GetChartRectVertical(string title, List<BarChartData> itemList)
        {
            // Left margin holds scale labels (4% of the width) plus the legend width when it is on
            // the left; the top starts after the title band and one caption line for the unit
            // symbol; five caption lines stay free below for item names.
            Font font = GetCaptionFont();                // 画像横の４％
            float scaleWidth = _width * SCALE_COEFFICIENT;
            scaleWidth = scaleWidth > _width ? _width : scaleWidth;
            float titleHeight = GetTitleHeight(title);
            SizeF size = GetLegendSize(itemList);
            // Example: width 1000, height 600, a title, no legend and a caption font 20 pixels
            // high give x 40, y 84, width 960 and height 600 - 64 - 20 - 100 = 416.
            if (_legendPosition == LegendPosition.RIGHT)
            {
                return new RectangleF(scaleWidth, titleHeight + font.Height,
                    _width - scaleWidth - size.Width, _height - titleHeight - font.Height - font.Height * 5);
            }
            else if (_legendPosition == LegendPosition.LEFT)
            {
                return new RectangleF(scaleWidth + size.Width, titleHeight + font.Height,
                    _width - scaleWidth - size.Width, _height - titleHeight - font.Height - font.Height * 5);
            }
            else
            {
                return new RectangleF(scaleWidth, titleHeight + font.Height,
                    _width - scaleWidth, _height - titleHeight - font.Height - font.Height * 5);
            }
        }
        // チャート背景を描く
        private void DrawChartBackVertical()
        {
            // Vertical gradient from BackColor1 at the top to BackColor2 at the bottom of the
            // chart area; the defaults make both the same colour.
            LinearGradientBrush back = new LinearGradientBrush(_chartRect, BackColor1, BackColor2, LinearGradientMode.Vertical);
            _graphics.FillRectangle(back, _chartRect);
        }
        // 軸線を引く
        private void DrawLineVertical()
        {
            // Draws the x axis along the bottom edge and the y axis along the left edge, 2 pixels
            // wide.
            Pen pen = new Pen(LineColor, 2);
            _graphics.DrawLine(pen, _chartRect.X, _chartRect.Y + _chartRect.Height, _chartRect.X + _chartRect.Width, _chartRect.Y + _chartRect.Height);
            _graphics.DrawLine(pen, _chartRect.X, _chartRect.Y, _chartRect.X, _chartRect.Y + _chartRect.Height);
        }
        // 副目盛線を引く
        private void DrawSubLineVertical(double maxScale, double scaleUnit)
        {
            Pen pen = new Pen(LineColor, 1);
            // Grid lines are placed from the top down at the scale step, which gives the same
            // positions as the labels drawn upward from the bottom; a maximum of 400 with a step
            // of 50 gives nine lines.
            for (double i = 0; i <= maxScale; i += scaleUnit)
            {
                _graphics.DrawLine(pen, (float)_chartRect.X, (float)(_chartRect.Y + _chartRect.Height * i / maxScale),
                    (float)(_chartRect.X + _chartRect.Width), (float)(_chartRect.Y + _chartRect.Height * i / maxScale));
            }
        }
        // 目盛を描く
        private void DrawScaleVertical(double maxScale, double scaleUnit)
        {
            Font font = GetScaleFont();
            for (double i = 0; i <= maxScale; i += scaleUnit)
            {
                // Labels are right-aligned against the chart's left edge and centred on their grid
                // line by half the font height.
                float dx = _chartRect.X - TextRenderer.MeasureText(i.ToString(), font).Width;
                float dy = (float)(_chartRect.Y + _chartRect.Height - _chartRect.Height * i / maxScale - font.Height / 2);
                _graphics.DrawString(i.ToString(), font, (new SolidBrush(LineColor)), new PointF((float)dx, (float)dy));
            }
            if (UnitSymbol != null && UnitSymbol.Length > 0)
            {
                // The unit symbol sits just above the chart's top-left corner, in the caption line
                // GetChartRectVertical leaves free.
                _graphics.DrawString(UnitSymbol, font, (new SolidBrush(LineColor)), new PointF(_chartRect.X, _chartRect.Y - font.Height));
            }
        }
        // チャートを描く
        private void DrawChartVertical(List<BarChartData> itemList, double maxScale, double scaleUnit)
        {
            // データを表示する
            int index = 0;
            int valueIndex;
            double value, dx, dy, w, h;
            // Bars are stacked: each value is drawn above the running total of the item's earlier
            // values, in the colour at the same index of ColorList, so ColorList needs at least as
            // many entries as ValueList.
            foreach (BarChartData chartData in itemList)
            {
                valueIndex = 0;
                value = 0;
                foreach (double cValue in chartData.ValueList)
                {
                    // Half a slot wide and offset a quarter slot, so the bar is centred in its
                    // slot; with 100-pixel slots item 2 spans 225 to 275 pixels right of the
                    // chart's left edge.
                    dx = _chartRect.X + _barSize / 4 + _barSize * index;
                    // Example with a 400-pixel chart height and maximum 10: values 3 then 2 give a
                    // segment from the bottom up to 120 pixels, then one from 120 up to 200
                    // pixels.
                    dy = _chartRect.Y + _chartRect.Height - _chartRect.Height * (value + cValue) / maxScale;
                    w = _barSize / 2;
                    h = _chartRect.Height * cValue / maxScale;
                    _graphics.FillRectangle(new SolidBrush(chartData.ColorList[valueIndex]), (float)dx, (float)dy, (float)w, (float)h);
                    valueIndex++;
                    value += cValue;
                }
                index++;
            }
        }
        // 項目名を描く
        private void DrawItemNameVertical(List<BarChartData> itemList)
        {
            Font font = GetCaptionFont();
            int index = 0;
            StringBuilder sb;
            int start, i;
            Size size;
            double dx, dy;
            foreach (BarChartData chartData in itemList)
            {
                sb = new StringBuilder();
                start = 0;
                // Names wrap character by character: the current line up to but not including
                // character i is measured, and once it is wider than 80% of the slot a line break
                // is added and character i starts the next line.
                for (i = 0; i < chartData.Name.Length; i++)
                {
                    size = TextRenderer.MeasureText(chartData.Name.Substring(start, i - start), font);
                    if (size.Width > _barSize * 0.8)
                    {
                        // Adding stops, cutting the name short, when the measured line height plus
                        // one more font height exceeds the space left below the chart.
                        if (size.Height + font.Height > _height - _chartRect.Y - _chartRect.Height)
                        {
                            break;
                        }
                        sb.Append('\n');
                        start = i;
                    }
                    sb.Append(chartData.Name[i]);
                }
                // Each block of text is centred in its slot by its measured width and drawn just
                // below the x axis.
                dx = _chartRect.X + _barSize * index + (_barSize - TextRenderer.MeasureText(sb.ToString(), font).Width) / 2;
                dy = _chartRect.Y + _chartRect.Height;
                _graphics.DrawString(sb.ToString(), font, (new SolidBrush(CaptionColor)), new PointF((float)dx, (float)dy));
                index++;
            }
        }
        // チャートの矩形を得る
        //  入力
        //     メインタイトル
        //     グラフリスト
        //  入力戻り値：   チャートの矩形
        private RectangleF GetChartRectHorizontal(string title, List<BarChartData> itemList)
        {
            Font font = GetCaptionFont();
            // The label column is as wide as the widest "name total " text, measured whether or
            // not DrawSumItemHorizontal is set, and capped at 25% of the image width.
            float w = float.MinValue;
            foreach (BarChartData chartData in itemList)
            {
                string text = chartData.Name + " " + chartData.ValueSum.ToString() + " ";
                float width = TextRenderer.MeasureText(text, font).Width;
                w = w > width ? w : width;
            }
            w = _width * 0.25f > w ? w : _width * 0.25f;
            SizeF size = GetLegendSize(itemList);
            if (_legendPosition == LegendPosition.RIGHT)
            {
                // The height is the item count times the slot size, or the legend height if
                // larger, so a side legend fits beside the chart; with 20-pixel slots, 5 items and
                // a 150-pixel legend the chart is 150 pixels high.
                return new RectangleF(w, GetTitleHeight(title) + font.Height, _width - size.Width - w, Math.Max(itemList.Count * _barSize, size.Height));
            }
            if (_legendPosition == LegendPosition.LEFT)
            {
                return new RectangleF(w + size.Width, GetTitleHeight(title) + font.Height, _width - size.Width - w, Math.Max(itemList.Count * _barSize, size.Height));
            }
            return new RectangleF(w, GetTitleHeight(title) + font.Height, _width - w, Math.Max(itemList.Count * _barSize, size.Height));
        }
        // 描画
        //   入力項目：
        //     title  グラフの項目名。初回に指定しない場合、２回目以降は前回と同じタイトルを使用する
        //     list   描画するデータのリスト
        private void DrawHorizontal(string title, List<BarChartData> itemList)
        {
            // チャートの矩形を得る
            _chartRect = GetChartRectHorizontal(title, itemList);
            // The image height is recomputed from the chart bottom, with at least one slot plus 80
            // pixels of chart area, so the bitmap grows or shrinks with the item count;
            // _baseHeight keeps the title band unchanged.
            _height = (int)(_chartRect.Y + Math.Max(_chartRect.Height, _barSize + 80));

            // BMP作製
            _image = new Bitmap(_width, _height);
            _graphics = Graphics.FromImage(_image);
            // チャートの目盛などを得る
            double maxScale = MaxScale(itemList);
            double unit = ScaleUnit(itemList);

            // 背景を塗る
            _graphics.FillRectangle(new SolidBrush(BackGroundColor), 0, 0, _width, _height);

            // データがなければ、終了する
            if (itemList.Count == 0)
            {
                // With no items the bitmap stays a plain background and no legend bitmap is made,
                // whereas DrawVertical creates no bitmap at all in that case.
                return;
            }
            // タイトルを描く
            DrawTitle(title);
            // チャート背景を描く
            DrawChartBackHorizontal();
            // 軸線を引く
            DrawLineHorizontal();
            // 副目盛線を引く
            DrawSubLineHorizontal(maxScale, unit);
            // 目盛を描く
            DrawScaleHorizontal(maxScale, unit);
            // グラフを描く
            DrawChartHorizontal(itemList, maxScale, unit);
            // 項目名を描く
            DrawItemNameHorizontal(itemList);
            // 凡例を描く
            DrawLegend(itemList);
        }
        // チャート背景を描く
        private void DrawChartBackHorizontal()
        {
            // Horizontal gradient from BackColor2 on the left to BackColor1 on the right, the
            // reverse pairing of the vertical chart.
            LinearGradientBrush back = new LinearGradientBrush(_chartRect, BackColor2, BackColor1, LinearGradientMode.Horizontal);
            _graphics.FillRectangle(back, _chartRect);
        }
        // 軸線を引く
        private void DrawLineHorizontal()
        {
            // The value axis runs along the top edge because the scale labels are drawn above the
            // chart; the item axis runs along the left edge.
            Pen pen = new Pen(LineColor, 2);
            _graphics.DrawLine(pen, _chartRect.X, _chartRect.Y, _chartRect.X + _chartRect.Width, _chartRect.Y);
            _graphics.DrawLine(pen, _chartRect.X, _chartRect.Y, _chartRect.X, _chartRect.Y + _chartRect.Height);
        }
        // 副目盛線を引く
        private void DrawSubLineHorizontal(double maxScale, double scaleUnit)
        {
            Pen pen = new Pen(LineColor, 1);
            // Vertical grid lines at each scale step, across the full chart height.
            for (double i = 0; i <= maxScale; i += scaleUnit)
            {
                _graphics.DrawLine(pen, (float)(_chartRect.X + _chartRect.Width * i / maxScale), _chartRect.Y,
                    (float)(_chartRect.X + _chartRect.Width * i / maxScale), _chartRect.Y + _chartRect.Height);
            }
        }
        // 目盛を描く
        private void DrawScaleHorizontal(double maxScale, double scaleUnit)
        {
            Font font = GetScaleFont();
            for (double i = 0; i <= maxScale; i += scaleUnit)
            {
                // Each label starts at its grid line, one font height above the top edge, in the
                // line reserved by GetChartRectHorizontal.
                double dx = _chartRect.X + _chartRect.Width * i / maxScale;
                double dy = _chartRect.Y - font.Height;
                _graphics.DrawString(i.ToString(), font, (new SolidBrush(LineColor)), new PointF((float)dx, (float)dy));
            }
            if (UnitSymbol != null && UnitSymbol.Length > 0)
            {
                // The unit symbol is right-aligned to the chart's left edge on the same line as
                // the scale labels.
                _graphics.DrawString(UnitSymbol, font, (new SolidBrush(LineColor)), 
                    new PointF((float)_chartRect.X - TextRenderer.MeasureText(UnitSymbol, font).Width, (float)_chartRect.Y - font.Height));
            }
        }
        // チャートを描く
        private void DrawChartHorizontal(List<BarChartData> itemList, double maxScale, double scaleUnit)
        {
            // データを表示する
            int index = 0;
            int valueIndex;
            double value, dx, dy, w, h;
            // Same stacking as the vertical chart but along x: with a 600-pixel width and maximum
            // 10, values 3 then 2 cover 0 to 180 and 180 to 300 pixels from the left edge; bars
            // are half a slot high and centred in it.
            foreach (BarChartData chartData in itemList)
            {
                valueIndex = 0;
                value = 0;
                foreach (double cValue in chartData.ValueList)
                {
                    dx = _chartRect.X + _chartRect.Width * value / maxScale;
                    dy = _chartRect.Y + _barSize / 4 + _barSize * index;
                    w = _chartRect.Width * cValue / maxScale;
                    h = _barSize / 2;
                    _graphics.FillRectangle(new SolidBrush(chartData.ColorList[valueIndex]), (float)dx, (float)dy, (float)w, (float)h);
                    valueIndex++;
                    value += cValue;
                }
                index++;
            }
        }
        // 項目名を描く
        private void DrawItemNameHorizontal(List<BarChartData> itemList)
        {
            Font font = GetCaptionFont();
            int index = 0;
            StringBuilder sb;
            int start, i, sw;
            float dx, dy, xx, yy;
            foreach (BarChartData chartData in itemList)
            {
                sb = new StringBuilder();
                start = 0;
                sw = 0;
                // When totals are shown, their text width is reserved between the name and the
                // chart.
                if (DrawSumItemHorizontal)
                {
                    double sum = chartData.ValueSum;
                    Size size = TextRenderer.MeasureText(sum.ToString(), font);
                    sw = size.Width;
                }
                // Names start after the legend when it is on the left, so the room for a name is
                // the chart's x offset minus the legend width and the total's width.
                dx = _legendPosition == LegendPosition.LEFT ? GetLegendSize(itemList).Width : 0;
                // Here the measured text includes character i. The first overflow adds a line
                // break and starts a new line at i; an overflow after such a break ends the name
                // there.
                for (i = 0; i < chartData.Name.Length; i++)
                {
                    if (TextRenderer.MeasureText(chartData.Name.Substring(start, 1 + i - start), font).Width > _chartRect.X - sw - dx)
                    {
                        if (start != 0)
                        {
                            break;
                        }
                        sb.Append('\n');
                        start = i;
                    }
                    sb.Append(chartData.Name[i]);
                }
                // A name with no break is centred in its slot; a wrapped name starts at the slot
                // top, where GetCaptionFont aims to fit two caption lines.
                dy = _chartRect.Y + _barSize * index + (start == 0 ? (_barSize - font.Height) / 2 : 0);
                _graphics.DrawString(sb.ToString(), font, (new SolidBrush(CaptionColor)), new PointF(dx, dy));

                if (DrawSumItemHorizontal)
                {
                    // The total is right-aligned against the chart's left edge and centred
                    // vertically in the slot.
                    xx = _chartRect.X - sw;
                    yy = _chartRect.Y + _barSize * index + (_barSize - font.Height) / 2;
                    _graphics.DrawString(chartData.ValueSum.ToString(), font, (new SolidBrush(CaptionColor)), new PointF(xx, yy));
                }
                index++;
            }
        }
        // メインタイトルの高さを得る
        // 入力項目： タイトル
        private float GetTitleHeight(string title)
        {
            // The larger of 10% of the requested height and 64 pixels, e.g. 64 for a height of 400
            // and 100 for 1000; a null title removes the band.
            float titleHeight = Math.Max(_baseHeight * TITLE_COEFFICIENT, TITLE_MIN_HEIGHT);
            if (title == null)
            {
                titleHeight = 0;
            }
            return titleHeight;
        }
        // タイトルのフォントを得る
        // 入力項目： タイトル
        private Font GetTitleFont(string title)
        {
            float titleHeight = GetTitleHeight(title);
            Font font = null;
            // Tries point sizes from 128 downward by 10% a step, truncated to whole points (128,
            // 115, 103, ...), disposing each rejected font, and keeps the first whose title height
            // fits in 80% of the band; if none fits, the last tried, 26 points, is returned.
            for (float titleFontHeight = 128; titleFontHeight >= 24; titleFontHeight *= 0.9f)
            {
                if (font != null) font.Dispose();
                try
                {
                    font = new Font(FontName, (int)titleFontHeight);
                }
                catch
                {
                    font = new Font(FontFamily.GenericSerif, (int)titleFontHeight);
                }
                
                // mainTtitleは、mainTtitleエリアの8割を占める程度のフォント
                if (TextRenderer.MeasureText(title, font).Height <= titleHeight * 0.8)
                {
                    break;
                }
            }
            return font;
        }
        // タイトルを描く
        private void DrawTitle(string title)
        {
            Font titleFont = GetTitleFont(title);

            float strW, strH, dx, dy;
            Size titleSize = TextRenderer.MeasureText(title, titleFont);
            strW = titleSize.Width;
            strH = TextRenderer.MeasureText(title, titleFont).Height;
            // Centred across the full image width rather than the chart area, and vertically
            // within the title band.
            dx = (_width - strW) / 2;
            dy = (GetTitleHeight(title) - strH) / 2;
            _graphics.DrawString(title, titleFont, (new SolidBrush(CaptionColor)), new PointF(dx, dy));
        }
        // 目盛などのフォントを得る
        private Font GetScaleFont()
        {
            Font font = null;
            // Starts at 64 and shrinks by 10% a step down to 8, keeping the first size at which
            // ten digits fit in 4% of the image width, e.g. 40 pixels for a 1000-pixel image; if
            // none fits, the last size tried, 8 points, is kept.
            for (float fontHeight = 64; fontHeight >= 8; fontHeight *= 0.9f)
            {
                if (font != null) font.Dispose();
                try
                {
                    font = new Font(FontName, (int)fontHeight);
                }
                catch
                {
                    font = new Font(FontFamily.GenericSerif, (int)fontHeight);
                }
                // 目盛りの文字の幅は画像幅の4％程度
                if (TextRenderer.MeasureText("8888888888", font).Width <= _width * SCALE_COEFFICIENT)
                {
                    break;
                }
            }
            return font;
        }
        // 項目名のフォントを得る
        private Font GetCaptionFont()
        {
            Font font = null;
            if (_direction == BarChart.Direction.HORIZONTAL)
            {
                // For horizontal charts 24 wide letters must fit in 25% of the image width and two
                // lines must fit in one slot, so a two-line name can stay inside its bar slot.
                for (float fontHeight = 128; fontHeight >= 8; fontHeight *= 0.9f)
                {
                    if (font != null) font.Dispose();
                    try
                    {
                        font = new Font(FontName, (int)fontHeight);
                    }
                    catch
                    {
                        font = new Font(FontFamily.GenericSerif, (int)fontHeight);
                    }

                    // 項目名の文字の幅は画像幅の25％行程度
                    Size size = TextRenderer.MeasureText("WWWWWWWWWWWWWWWWWWWWWWWW", font);
                    if (size.Width <= _width * CAPTION_ITEM_COEFFICIENT && size.Height * 2 <= _barSize)
                    {
                        break;
                    }
                }

            }
            else
            {
                // Vertical charts only check width, with 12 wide letters in 25% of the image
                // width. Each call repeats the search, since callers ask for the font separately.
                for (float fontHeight = 128; fontHeight >= 8; fontHeight *= 0.9f)
                {
                    if (font != null) font.Dispose();
                    try
                    {
                        font = new Font(FontName, (int)fontHeight);
                    }
                    catch
                    {
                        font = new Font(FontFamily.GenericSerif, (int)fontHeight);
                    }

                    // 項目名の文字の幅は画像幅の25％行程度
                    if (TextRenderer.MeasureText("WWWWWWWWWWWW", font).Width <= _width * CAPTION_ITEM_COEFFICIENT)
                    {
                        break;
                    }
                }
            }
            return font;
        }
        // 凡例のサイズを得る
        // 入力項目： list   描画するデータのリスト
        private SizeF GetLegendSize(List<BarChartData> itemList)
        {
            Font font = GetCaptionFont();
            // ユニークキャプションリストを得る
            List<String> uniqueCaption = new List<string>();
            // Captions are collected across all items without duplicates, in first-seen order, the
            // same order DrawLegend uses, so the computed size matches the drawn rows.
            foreach (BarChartData chartData in itemList)
            {
                for (int i = 0; i < chartData.CaptionList.Count; i++)
                {
                    if (!uniqueCaption.Contains(chartData.CaptionList[i]))
                    {
                        uniqueCaption.Add(chartData.CaptionList[i]);
                    }
                }
            }

            // サイズを求める
            //    幅＝項目のキャプション文字幅の最大値（画像幅の25％まで）
            //    高さ＝項目数＊文字高
            float width = 0;
            foreach (String caption in uniqueCaption)
            {
                // Each row is the square mark plus the caption, widened by 10%; the width is
                // capped at 25% of the image width and the height allows 1.1 font heights per
                // caption. No captions gives a zero size.
                float w = TextRenderer.MeasureText("■" + caption, font).Width * 1.1f;
                width = width > w ? width : w;
            }
            width = _width * 0.25f > width ? width : _width * 0.25f;
            return new SizeF(width, font.Height * uniqueCaption.Count * 1.1f);
        }
        // 凡例描く
        // 入力項目： list   描画するデータのリスト
        private void DrawLegend(List<BarChartData> itemList)
        {
            SizeF legednSize = GetLegendSize(itemList);
            // An empty legend still gets a 1×1 bitmap, since a Bitmap needs positive dimensions,
            // so GetLegendImage has an image to return.
            if (legednSize.Width <= 0 || legednSize.Height <= 0)
            {
                _legendImage = new Bitmap(1, 1);
            }
            else
            {
                _legendImage = new Bitmap((int)legednSize.Width, (int)legednSize.Height);
            }
            _legendGraphics = Graphics.FromImage(_legendImage);

            Font font = GetCaptionFont();
            // ユニークキャプションリストを得る
            List<String> uniqueCaption = new List<string>();
            List<Color> uniqueColor = new List<Color>();
            foreach (BarChartData chartData in itemList)
            {
                for (int i = 0; i < chartData.CaptionList.Count; i++)
                {
                    if (!uniqueCaption.Contains(chartData.CaptionList[i]))
                    {
                        uniqueCaption.Add(chartData.CaptionList[i]);
                        // A caption keeps the colour it has in the first item where it appears;
                        // the same caption with another colour in a later item does not change the
                        // legend.
                        uniqueColor.Add(chartData.ColorList[i]);
                    }
                }
            }

            // 凡例を描く
            for (int i = 0; i < uniqueCaption.Count; i++)
            {
                float dx = 0;
                // Rows are 1.1 font heights apart, matching the height from GetLegendSize.
                float dy = font.Height * i * 1.1f;
                // 色を描く
                _legendGraphics.DrawString("■", font, (new SolidBrush(uniqueColor[i])), new PointF(dx, dy));
                dx += TextRenderer.MeasureText("■", font).Width;
                // 項目名を描く
                _legendGraphics.DrawString(uniqueCaption[i], font, (new SolidBrush(CaptionColor)), new PointF(dx, dy));
            }
            // チャートに挿入する
            if (_legendPosition == LegendPosition.RIGHT)
            {
                // A right legend sits 0.25% of the image width past the chart's right edge,
                // aligned with its top; a left legend sits at x 0, inside the margin GetChartRect
                // reserved.
                _graphics.DrawImage(_legendImage, _chartRect.Right + _width * EXPLANATORY_NOTES_COEFFICIENT * 0.01f, _chartRect.Y);
            }
            else if (_legendPosition == LegendPosition.LEFT)
            {
                _graphics.DrawImage(_legendImage, 0, _chartRect.Y);
            }
        }
        private double MaxScale(List<BarChartData> itemList)
        {
            // Rounds the largest stacked total up to a whole multiple of its leading power of ten:
            // 347 gives digits 2, unit 100 and multiple 4, so 400; 300 stays 300. A zero maximum
            // is treated as 1, so the logarithm is defined and later divisions by the maximum are
            // not by zero.
            double maxValue = MaxValue(itemList);
            maxValue = maxValue == 0 ? 1 : maxValue;
            // The cast truncates toward zero, so totals below 1 also get a unit of 1: 0.5 yields a
            // maximum of 1.
            int digits = (int)Math.Log(maxValue, 10);
            double basicUnit = Math.Pow(10, digits);
            int basicNumber = (int)(maxValue / basicUnit) + (maxValue % basicUnit == 0 ? 0 : 1);
            return basicNumber * basicUnit;
        }
        private double ScaleUnit(List<BarChartData> itemList)
        {
            double maxValue = MaxValue(itemList);
            maxValue = maxValue == 0 ? 1 : maxValue;
            int digits = (int)Math.Log(maxValue, 10);
            double basicUnit = Math.Pow(10, digits);
            int basicNumber = (int)(maxValue / basicUnit) + (maxValue % basicUnit == 0 ? 0 : 1);
            // Picks the tick step from the same leading multiple: 1 gives a tenth of the unit, 2
            // or 3 a fifth, 4 to 6 a half, anything else the whole unit. For 347 the maximum 400
            // gets steps of 50, nine labels from 0 to 400.
            switch (basicNumber)
            {
                case 1:
                    return basicUnit / 10;
                case 2:
                case 3:
                    return basicUnit / 5;
                case 4:
                case 5:
                case 6:
                    return basicUnit / 2;
                case 9:
                default:
                    return basicUnit / 1;
            }
        }
        private double MaxValue(List<BarChartData> itemList)
        {
            // Returns the largest sum of ValueList over the items; with no items it stays at
            // double.MinValue.
            double max = double.MinValue;
            foreach (BarChartData chartData in itemList)
            {
                double value = 0;
                foreach (double v in chartData.ValueList)
                {
                    value += v;
                }
                max = max > value ? max : value;
            }
            return max;
        }
    }
}
