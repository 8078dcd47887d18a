/*
 * Draws a radar chart into an in-memory bitmap with GDI+ and can save it as a temporary PNG. Draw
 * paints layers in this order: the background, a gradient polygon with one corner per item,
 * spokes, concentric rings, scale labels, the value polygon and the item captions. Later layers
 * cover earlier ones. All shapes share one geometry: corner i lies at angle i·2π/n measured
 * clockwise from straight up, at a radius derived from readerSize around the image centre. The PNG
 * path from GetImageFilePath stays valid until the next Draw or Resize, or until finalization
 * deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;

namespace ReportCreater
{
    /// <summary>
    /// レーダーチャートを描画するクラス
    /// </summary>
    internal class RadarChart
    {
        #region 描画先画像の定義
        /// <summary>
        /// 描画先画像
        /// </summary>
        private Bitmap image;

        /// <summary>
        /// 描画先画像に対する,描画領域オブジェクト
        /// </summary>
        private Graphics graphics;

        /// <summary>
        /// 描画先ビットマップファイルパス
        /// </summary>
        private string bitmapFile;
        #endregion

        #region サイズ,中心座標,目盛り寸法の定義
        /// <summary>
        /// 画像幅
        /// </summary>
        private int width;

        /// <summary>
        /// 画像高
        /// </summary>
        private int height;

        /// <summary>
        /// 中心座標
        /// </summary>
        private PointF centor;

        /// <summary>
        /// レーダーサイズ
        /// </summary>
        private double readerSize;
        #endregion

        #region 補助線の定義
        /// <summary>
        /// 補助線の数
        /// </summary>
        public int SubLineNum = 5;
        #endregion

        #region 色設定
        /// <summary> 全体色 </summary>
        public Color BackGroundColor;
        /// <summary> 背景色1 </summary>
        public Color BackColor1;
        /// <summary> 背景色2 </summary>
        public Color BackColor2;
        /// <summary> 前景色1 </summary>
        public Color ForeColor1;
        /// <summary> 前景色2 </summary>
        public Color ForeColor2;
        /// <summary> 線色 </summary>
        public Color LineColor;
        /// <summary> 文字色 </summary>
        public Color CaptionColor;
        #endregion

        #region フォント名
        /// <summary>
        /// フォント名
        /// </summary>
        public string FontName;
        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public RadarChart(int width, int height)
        {
            // This bitmap is the one GetImage hands out; Resize disposes it and creates a new one.
            image = new Bitmap(width, height);
            graphics = Graphics.FromImage(image);
            bitmapFile = null;
            this.width = width;
            this.height = height;
            // readerSize is three quarters of the shorter half-side, which leaves a margin for
            // spokes and captions. For example, a 400×300 image gives centre (200, 150) and
            // readerSize 112.5.
            centor = new PointF(width / 2.0f, height / 2.0f);
            readerSize = Math.Min(centor.X, centor.Y) * 0.75;
            // The defaults are an opaque white background, translucent cyan and blue fills, a
            // translucent black line colour and opaque black captions.
            BackGroundColor = Color.FromArgb(255, 255, 255, 255);
            BackColor1 = Color.FromArgb(128, 0, 255, 255);
            BackColor2 = Color.FromArgb(128, 0, 255, 255);
            ForeColor1 = Color.FromArgb(128, 0, 0, 255);
            ForeColor2 = Color.FromArgb(128, 0, 0, 255);
            LineColor = Color.FromArgb(128, 0, 0, 0);
            CaptionColor = Color.FromArgb(255, 0, 0, 0);
            FontName = "";
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~RadarChart()
        {
            // ファイルを消しておく
            DeleteBitmapFile();
        }

        #endregion

        #region サイズ変更
        /// <summary>
        /// リサイズ
        /// </summary>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public void Resize(int width, int height)
        {
            // The old bitmap is disposed, so an Image returned earlier by GetImage must not be
            // used afterwards. Colours, FontName and SubLineNum are kept; the new bitmap is blank
            // until Draw runs.
            graphics.Dispose();
            image.Dispose();
            DeleteBitmapFile();
            image = new Bitmap(width, height);
            graphics = Graphics.FromImage(image);
            bitmapFile = null;
            this.width = width;
            this.height = height;
            centor = new PointF(width / 2.0f, height / 2.0f);
            readerSize = Math.Min(centor.X, centor.Y) * 0.75;
        }

        /// <summary>
        /// 一時ファイルを削除
        /// </summary>
        private void DeleteBitmapFile()
        {
            // Deletion errors are ignored and the path is cleared either way, so the next
            // GetImageFilePath writes a fresh file.
            if (bitmapFile != null)
            {
                try
                {
                    File.Delete(bitmapFile);
                }
                catch
                {
                }
                bitmapFile = null;
            }
        }
        #endregion

        #region 描画
        /// <summary>
        /// レーダーチャートを描画
        /// </summary>
        /// <param name="itemNameList">表示項目の一覧</param>
        /// <param name="itemValueList">表示値の一覧</param>
        /// <param name="ChartScale">目盛最大</param>
        public void Draw(List<string> itemNameList, List<double> itemValueList, int ChartScale)
        {
            // Any PNG saved from the previous drawing is deleted first, so a path obtained before
            // this call no longer points to a file.
            DeleteBitmapFile();
            using (SolidBrush backBrush = new SolidBrush(BackGroundColor))
            {
                graphics.FillRectangle(backBrush, 0, 0, width, height);
            }
            // With fewer than three names, the image is left as plain background. itemValueList
            // needs one value per name: the value polygon takes its corner count from
            // itemValueList and every other layer takes it from itemNameList. An empty value list
            // throws when its first corner is read.
            if (itemNameList.Count < 3)
            {
                // 3コーナー未満は表示しない
                return;
            }

            // 目盛寸法を求める
            double scaleUnit;
            // A ChartScale from 1 to 100 becomes the value of the outer ring, divided evenly
            // across SubLineNum rings; for example, 100 with 5 rings gives 20 per ring. Any other
            // value, such as 0 or 150, makes the unit derive from the data.
            if (ChartScale > 0 && ChartScale <= 100)
            {
                scaleUnit = (double)ChartScale / SubLineNum;
            }
            else
            {
                scaleUnit = JustScaleUnit(itemValueList);
            }

            // 各描画項目を描画呼び出し
            DrawChartBack(itemNameList.Count);
            DrawLine(itemNameList.Count);
            DrawSubLine(itemNameList.Count);
            DrawScale(scaleUnit);
            DrawChartFore(itemValueList, scaleUnit);
            DrawCaption(itemNameList);
        }
        #endregion

        #region 画像取得
        /// <summary>
        /// 画像を取得
        /// </summary>
        /// <returns>画像</returns>
        public Image GetImage()
        {
            return image;
        }
        #endregion

        #region ファイルパス取得
        /// <summary>
        /// 一時ファイルに画像情報を保存してファイルパスを取得
        /// </summary>
        public string GetImageFilePath()
        {
            // The file is saved once and then reused: repeated calls return the same path until
            // Draw, Resize or finalization deletes it.
            if (bitmapFile == null)
            {
                // 存在しないなら画像生成
                bitmapFile = System.IO.Path.GetTempPath() + Path.GetRandomFileName() + ".png";
                image.Save(bitmapFile, ImageFormat.Png);
            }

            // パスを返す
            return bitmapFile;
        }
        #endregion

        #region チャートバックエリア描画
        /// <summary>
        /// チャートバックエリア描画
        /// </summary>
        /// <param name="cornerNum">コーナー数</param>
        private void DrawChartBack(int cornerNum)
        {
            // Corner i lies at angle i·2π/n. Screen y grows downward, so x = cx + r·sin and y = cy
            // − r·cos run clockwise from the top. For n = 4 the corners are top, right, bottom and
            // left.
            double subAngle = (2.0 * Math.PI) / (double)cornerNum;
            PointF[] cornerList = new PointF[cornerNum];
            for (int i = 0; i < cornerNum; i++)
            {
                // サイズ,中心,開始位置から座標を計算
                double x = centor.X + readerSize * Math.Sin(subAngle * (double)i);
                double y = centor.Y - readerSize * Math.Cos(subAngle * (double)i);
                cornerList[i] = new PointF((float)x, (float)y);
            }

            // ブラシを作成
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(cornerList);
            PathGradientBrush brush = new PathGradientBrush(path);

            // グラデーションの中心色を設定する
            brush.CenterColor = BackColor2;

            // グラデーションの中心点を設定する
            brush.CenterPoint = centor;

            // グラデーションの囲み色を設定する
            brush.SurroundColors = new Color[] { BackColor1 };

            // ブラシで塗り潰し
            graphics.FillPolygon(brush, cornerList);
            brush.Dispose();
            path.Dispose();
        }
        #endregion

        #region ラインを描画
        /// <summary>
        /// ライン描画
        /// </summary>
        /// <param name="cornerNum">コーナー数</param>
        private void DrawLine(int cornerNum)
        {
            // チャートバックエリアよりも僅かに大きくする
            double lineSize = readerSize * 1.1;

            // Uses the same angles as DrawChartBack, so each spoke ends just beyond a background
            // corner.
            double subAngle = (2.0 * Math.PI) / (double)cornerNum;
            PointF[] cornerList = new PointF[cornerNum];
            for (int i = 0; i < cornerNum; i++)
            {
                // サイズ,中心,開始位置から座標を計算
                double x = centor.X + lineSize * Math.Sin(subAngle * (double)i);
                double y = centor.Y - lineSize * Math.Cos(subAngle * (double)i);
                cornerList[i] = new PointF((float)x, (float)y);
            }

            // ラインを描画
            for (int i = 0; i < cornerNum; i++)
            {
                // A new 2-pixel pen is created for each spoke and disposed right after use.
                using (Pen linePen = new Pen(LineColor, 2))
                {
                    graphics.DrawLine(linePen, centor, cornerList[i]);
                }
            }
        }
        #endregion

        #region 補助線を描画
        /// <summary>
        /// 補助線の描画
        /// </summary>
        /// <param name="cornerNum">コーナー数</param>
        private void DrawSubLine(int cornerNum)
        {
            double subAngle = (2.0 * Math.PI) / (double)cornerNum;
            // For n = SubLineNum, rings are drawn at radii 0, r/n, 2r/n and so on up to r. The
            // bound adds half a step so that floating-point accumulation cannot drop the outer
            // ring. With r = 112.5 and n = 5, the radii are 0, 22.5, 45, 67.5, 90 and 112.5.
            for (double lineSize = 0; lineSize < readerSize + readerSize / SubLineNum / 2; lineSize += readerSize / SubLineNum)
            {
                PointF[] cornerList = new PointF[cornerNum];
                for (int i = 0; i < cornerNum; i++)
                {
                    // サイズ,中心,開始位置から座標を計算
                    double x = centor.X + lineSize * Math.Sin(subAngle * (double)i);
                    double y = centor.Y - lineSize * Math.Cos(subAngle * (double)i);
                    cornerList[i] = new PointF((float)x, (float)y);
                }

                // ラインを描画
                for (int i = 0; i < cornerNum; i++)
                {
                    // The pen keeps LineColor's RGB and sets the alpha to 0x10. Each ring is
                    // stroked once per corner, so the faint strokes stack and rings darken as the
                    // corner count grows.
                    using (Pen subPen = new Pen(Color.FromArgb(LineColor.ToArgb() & 0xffffff | 0x10000000), 2))
                    {
                        graphics.DrawPolygon(subPen, cornerList);
                    }
                }
            }
        }
        #endregion

        #region 目盛りの描画
        /// <summary>
        /// 目盛の描画
        /// </summary>
        /// <param name="scaleUnit">目盛単位</param>
        private void DrawScale(double scaleUnit)
        {
            // フォント
            Font font;
            try
            {
                // The label size is half a ring step; for example, 112.5 / 5 / 2 = 11.25. If
                // creating the font from FontName throws, the generic serif family is used
                // instead.
                font = new Font(FontName, (float)(readerSize / SubLineNum / 2.0f));
            }
            catch
            {
                font = new Font(FontFamily.GenericSerif, (float)(readerSize / SubLineNum / 2.0f));
            }

            int num = 0;
            // Y軸の値
            for (double lineSize = 0; lineSize < readerSize + readerSize / SubLineNum / 2; lineSize += readerSize / SubLineNum)
            {

                // Labels match the rings one to one. Ring k gets the value scaleUnit·k, drawn at
                // the centre x with its top one font height above the ring, so the text sits just
                // above the ring on the upward spoke. With scaleUnit 20 the labels read 0, 20, 40,
                // 60, 80 and 100.
                double value = scaleUnit * (num++);
                Brush brush = new SolidBrush(LineColor);
                double x = centor.X;
                double y = centor.Y - lineSize - font.Height;
                graphics.DrawString(value.ToString(), font, brush, new PointF((float)x, (float)y));
                brush.Dispose();
            }
            font.Dispose();
        }
        #endregion

        #region チャートフォアエリア描画
        /// <summary>
        /// チャートフォアエリア
        /// </summary>
        /// <param name="itemValueList">値一覧</param>
        /// <param name="scaleUnit">目盛単位</param>
        private void DrawChartFore(List<double> itemValueList, double scaleUnit)
        {
            double subAngle = (2.0 * Math.PI) / (double)(itemValueList.Count);
            PointF[] cornerList = new PointF[itemValueList.Count];
            for (int i = 0; i < itemValueList.Count; i++)
            {
                // サイズ,サイクル数,中心,開始位置から座標を計算
                double value = itemValueList[i] > SubLineNum * scaleUnit ? SubLineNum * scaleUnit : itemValueList[i];
                double x = centor.X + value / scaleUnit / SubLineNum * readerSize * Math.Sin(subAngle * (double)i);
                // An offset from the centre smaller than one pixel, but not zero, is pushed out to
                // exactly one pixel on the same side. An exact zero stays at the centre.
                if (Math.Abs(centor.X - x) < 1.0 && Math.Abs(centor.X - x) > 0.0)
                {
                    // これ以上小さいとリージョンが表示できないので適当に大きくする
                    x = centor.X - x < 0.0 ? centor.X + 1.0 : centor.X - 1.0;
                }
                double y = centor.Y - value / scaleUnit / SubLineNum * readerSize * Math.Cos(subAngle * (double)i);
                if (Math.Abs(centor.Y - y) < 1.0 && Math.Abs(centor.Y - y) > 0.0)
                {
                    // これ以上小さいとリージョンが表示できないので適当に大きくする
                    y = centor.Y - y < 0.0 ? centor.Y + 1.0 : centor.Y - 1.0;
                }
                cornerList[i] = new PointF((float)x, (float)y);
            }

            // ブラシを書き出す
            bool hasDifferentPoint = false;
            // If every corner truncates to the same integer X (or Y in the second pass), the first
            // corner is shifted by 0.1 so the polygon does not collapse onto a vertical or
            // horizontal line. All-zero values trigger both shifts.
            PointF basePoint = cornerList[0];
            hasDifferentPoint = false;
            foreach (PointF target in cornerList)
            {
                if ((int)basePoint.X != (int)target.X)
                {
                    hasDifferentPoint = true;
                    break;
                }
            }
            if (!hasDifferentPoint)
            {
                // 重なる位置がある場合,僅かにずらす
                cornerList[0].X -= 0.1f;
            }
            hasDifferentPoint = false;
            foreach (PointF target in cornerList)
            {
                if ((int)basePoint.Y != (int)target.Y)
                {
                    hasDifferentPoint = true;
                    break;
                }
            }
            if (!hasDifferentPoint)
            {
                // 重なる位置がある場合,僅かにずらす
                cornerList[0].Y -= 0.1f;
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(cornerList);
            // The corners computed above define both the gradient path and the filled and outlined
            // polygon, so the two always match.
            PathGradientBrush brush = new PathGradientBrush(path);

            // グラデーションの中心色を設定する
            brush.CenterColor = ForeColor2;

            // グラデーションの中心点を設定する
            brush.CenterPoint = centor;

            // グラデーションの囲み色を設定する
            brush.SurroundColors = new Color[] { ForeColor1 };

            // ブラシで塗り潰し
            graphics.FillPolygon(brush, cornerList);
            // 線を引っ張る
            using (Pen forePen = new Pen(ForeColor1, 4))
            {
                graphics.DrawPolygon(forePen, cornerList);
            }
            brush.Dispose();
            path.Dispose();
        }
        #endregion

        #region 項目名を描画
        /// <summary>
        /// 項目名を描画
        /// </summary>
        /// <param name="itemNameList">項目名一覧</param>
        private void DrawCaption(List<string> itemNameList)
        {
            Font font;
            // The caption size is a third of a ring step, with a floor of 8. For example, r =
            // 112.5 gives 7.5, which is raised to 8.
            float fontSize = (float)(readerSize / SubLineNum / 3.0f);
            fontSize = fontSize < 8.0 ? 8.0f : fontSize;
            try
            {
                font = new Font(FontName, fontSize, FontStyle.Bold);
            }
            catch
            {
                font = new Font(FontFamily.GenericSerif, fontSize, FontStyle.Bold);
            }
            Brush brush = new SolidBrush(CaptionColor);

            // 文字列描画
            double subAngle = (2.0 * Math.PI) / (double)(itemNameList.Count);
            // Captions are placed at readerSize horizontally but at 1.1·readerSize vertically,
            // which keeps the top and bottom captions clear of the chart. DrawString treats the
            // point as the top-left corner of the text, so the text hangs downward from y. The
            // later x shift subtracts half of the measured width, which for multi-line text is the
            // widest line; integer division drops any half pixel.
            for (int i = 0; i < itemNameList.Count; i++)
            {
                // サイズ,サイクル数,中心,開始位置から座標を計算
                double x = centor.X + 1.0 * readerSize * Math.Sin(subAngle * (double)i);
                double y = centor.Y - 1.1 * readerSize * Math.Cos(subAngle * (double)i);

                // 折り返し処理
                StringBuilder lineItemName = new StringBuilder();
                int startIndex = 0;
                // Before character j is appended, the text since the last break, excluding j, is
                // measured. Once that width exceeds 0.4·centre X, a line break is inserted and j
                // starts the new line. With a 400-pixel-wide image the limit is 80 pixels.
                for (int j = 0; j < itemNameList[i].Length; j++)
                {
                    // 現在位置での行文字列
                    Size itemNameSize = TextRenderer.MeasureText(itemNameList[i].Substring(startIndex, j - startIndex), font);

                    // 幅調整
                    if (itemNameSize.Width > centor.X * 0.4)
                    {
                        // 改行
                        lineItemName.Append('\n');
                        startIndex = j;
                    }

                    lineItemName.Append(itemNameList[i][j]);
                }

                // センターに収まるように左にずらす
                x -= TextRenderer.MeasureText(lineItemName.ToString(), font).Width / 2;

                // 座標位置から描画する
                graphics.DrawString(lineItemName.ToString(), font, brush, (float)x, (float)y);
            }
            brush.Dispose();
            font.Dispose();
        }
        #endregion

        #region 最大値を計算
        /// <summary>
        /// 値の最大値を取得する
        /// </summary>
        /// <param name="valueList">値一覧</param>
        /// <returns>最大値</returns>
        private double MaxValue(List<double> valueList)
        {
            // Returns double.MinValue for an empty list.
            double maxValue = double.MinValue;
            foreach (double value in valueList)
            {
                maxValue = maxValue < value ? value : maxValue;
            }
            return maxValue;
        }
        #endregion

        #region 目盛を計算
        /// <summary>
        /// 値の最大値の値が入りそうな2桁の目盛を作る,補助線分割を見て割り切れないときはさらに調整する
        /// </summary>
        /// <param name="valueList">値一覧</param>
        /// <returns>目盛単位</returns>
        private double JustScaleUnit(List<double> valueList)
        {
            // 自然数の確認
            double maxValue = MaxValue(valueList);
            // An all-zero maximum is replaced by 1 so that the logarithm below is defined.
            maxValue = maxValue == 0 ? 1.0 : maxValue;

            // 値の前2桁が入りそうな目盛を計算する
            int expRank = (int)Math.Round(Math.Log(maxValue, 10) - 0.5);
            // expRank is the power of ten at or just below the maximum, and startMaxScaleUnit is
            // the leading digit plus 0.8, truncated. Example, maximum 73: log10 ≈ 1.86 gives
            // expRank 1 and basePow 10, and startMaxScaleUnit = (int)8.1 = 8.
            double basePow = Math.Pow(10, (double)expRank);
            int startMaxScaleUnit = (int)(0.8 + maxValue / basePow);
            // The loop finds the smallest i that makes 10·startMaxScaleUnit + i divisible by
            // SubLineNum, then spreads that many tenths of basePow across the rings. For the
            // example, 80 is divisible by 5 at i = 0, so the unit is 80·10/10/5 = 16 and the rings
            // read 0 to 80. When SubLineNum is between 1 and 100, a multiple is always found
            // within the loop; otherwise basePow is returned.
            for (int i = 0; i < 100; i++)
            {
                if (((10 * startMaxScaleUnit + i) % SubLineNum) == 0)
                {
                    double singleScaleUnit = (double)(10 * startMaxScaleUnit + i) * basePow / 10.0f / SubLineNum;
                    if (singleScaleUnit != 0.0)
                    {
                        return singleScaleUnit;
                    }
                    else
                    {
                        // 念のため
                        return 1.0 / SubLineNum;
                    }
                }
            }

            // ループを抜けたら計算失敗なので,目盛単位2桁とする
            return basePow;
        }
        #endregion
    }
}
