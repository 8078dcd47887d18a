/*
 * Builds one named bar-chart series. AddValue appends a caption, a value and a color to three
 * parallel lists at the same index and returns the instance so calls can chain. ValueSum keeps a
 * running total of the values as they are added.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ReportCreater
{
    class BarChartData
    {
        private double _valueSum;

        public string Name
        {
          get;
          private set;
        }
        public List<string> CaptionList
        {
          get;
          private set;
        }
        public List<double> ValueList
        {
          get;
          private set;
        }
        public List<Color> ColorList
        {
          get;
          private set;
        }

        public BarChartData(string name)
        {
          this.Name = name;
          this.CaptionList = new List<string>();
          this.ValueList = new List<double>();
          this.ColorList = new List<Color>();
          _valueSum = 0.0;
        }

        /// <summary>
        /// 配列の要素を追加する
        /// </summary>
        /// <returns>this</returns>
        public BarChartData AddValue(string caption, double value, Color color)
        {
          this.CaptionList.Add(caption);
          this.ValueList.Add(value);
          this.ColorList.Add(color);
          // Only entries with a non-empty caption count toward the sum: adding ("A", 3) and then
          // ("", 5) gives ValueSum 3 with two entries in each list. A null caption throws here,
          // after the three lists have already grown.
          if (caption.Length > 0) { _valueSum += value; }
          return this;
        }

        public double ValueSum { get { return _valueSum; } }
    }
}
