/*
 * Builds the performance page of a report for one target: Preprocessing renders one line or
 * stacked-area chart per performance counter into temporary PNG files, in ascending counter id
 * order. Mainprocessing fills the HTML template block once per chart, registers each PNG with the
 * MHTML file and adds a menu entry. Postprocessing deletes the PNGs and strips the template block,
 * while Remove only strips it. _ChartDataList carries the rendered charts from Preprocessing to
 * the two later steps, so Preprocessing has to run first.
 */
using BomVmCommon;
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using static BomVmCommon.ArchiveDb;

namespace BomVmReportCreater
{
    class SheetPerformancce : Sheet
    {
        /// <summary>
        /// Pairs a chart title with the temporary PNG holding its image; within this class the bare
        /// name means this type, so the creator's own ChartData is always written fully qualified.
        /// </summary>
        class ChartData
        {
            public string ChartName;
            public string ChartFilePath;
            public ChartData(string chartName, string chartFilePath)
            {
                ChartName = chartName;
                ChartFilePath = chartFilePath;
            }
        }

        /// <summary>
        /// Pixel size given to every chart image before it is saved.
        /// </summary>
        private const int CHART_WIDTH = 790;
        private const int CHART_HEIGHT = 160;

        private MhtmlFile _MhtmlFile;
        private ChartDataCreator _ChartDataCreator;
        private Dictionary<string, string> _ObjectionMap;
        private Dictionary<string, string> _StyleMap;
        private Target _Target;
        private List<string> _CounterGroupList;
        /// <summary>
        /// Passed unchanged to CreatePerformaceSeries; the constructor default is -1.
        /// </summary>
        private int _SamplingInterval;
        private List<ChartData> _ChartDataList;

        private DateTime _beginDateTime = DateTime.MinValue;
        private DateTime _endDateTime = DateTime.MaxValue;

        public SheetPerformancce(MhtmlFile mhtmlFile, ChartDataCreator chartDataCreator, Dictionary<string, string> objectionMap, Dictionary<string, string> styleMap, Target target, List<string> counterGroupList = null, int interval = -1)
        {
            _MhtmlFile = mhtmlFile;
            _ChartDataCreator = chartDataCreator;
            _ObjectionMap = objectionMap;
            _StyleMap = styleMap;
            _Target = target;
            _CounterGroupList = counterGroupList;
            _SamplingInterval = interval;

            _ChartDataList = new List<ChartData>();

            // The sheet name is the target's display name, a space and the "Performance.Title"
            // text, or just the trailing space when the map lacks that key.
            Name = target.DisplayName + " " + (objectionMap.ContainsKey("Performance.Title") ? objectionMap["Performance.Title"] : "");
        }

        public override void Preprocessing(DateTime beginDateTime, DateTime endDateTime)
        {
            _beginDateTime = beginDateTime;
            _endDateTime = endDateTime;
            // Counter metadata is looked up later by CounterId for group filtering and chart
            // titles; without it no charts are built.
            List<CounterData> counterDataList = this._ChartDataCreator.Archive.GetPerformanceCounterInfo();
            if (counterDataList == null)
            {
                return;
            }
            Dictionary<ChartDataCreator.PerformaceChartKey, ChartDataCreator.ChartData> seriesMap = this._ChartDataCreator.CreatePerformaceSeries(new List<string>() { this._Target.Name }, null, null, beginDateTime, endDateTime, this._SamplingInterval);
            if (seriesMap == null)
            {
                return;
            }

            List<ChartDataCreator.PerformaceChartKey> chartKeyList = new List<ChartDataCreator.PerformaceChartKey>();
            foreach (KeyValuePair<ChartDataCreator.PerformaceChartKey, ChartDataCreator.ChartData> seriesPair in seriesMap)
            {
                // A null group list means no filtering, so every series is kept.
                if (this._CounterGroupList != null)
                {
                    if (!this._CounterGroupList.Contains(counterDataList.Find(delegate (CounterData obj) { return seriesPair.Key.CounterId == obj.CounterId; }).GroupName))
                    {
                        continue;
                    }
                }

                chartKeyList.Add(seriesPair.Key);
            }

            // Orders keys by CounterId, then puts named instances in ordinal-culture string order
            // ahead of the unnamed one. For example, counter 3 with instances "b", "" and "a"
            // sorts as "a", "b", "". So each chart gets its instance series first and the target's
            // own series last.
            chartKeyList.Sort(delegate (ChartDataCreator.PerformaceChartKey obj1, ChartDataCreator.PerformaceChartKey obj2)
            {
                int ret = (int)(obj1.CounterId - obj2.CounterId);
                if (ret == 0)
                {
                    if (obj1.Instance.Length == 0 && obj2.Instance.Length > 0)
                    {
                        ret = 1;
                    }
                    else if (obj1.Instance.Length > 0 && obj2.Instance.Length == 0)
                    {
                        ret = -1;
                    }
                    else
                    {
                        ret = obj1.Instance.CompareTo(obj2.Instance);
                    }
                }
                return ret;
            }
            );

            // One chart per counter id; every instance series of that counter is added to the same
            // chart.
            Dictionary<ulong, Chart> chartDic = new Dictionary<ulong, Chart>();
            foreach (ChartDataCreator.PerformaceChartKey chartKey in chartKeyList)
            {
                ChartDataCreator.ChartData chartData = seriesMap[chartKey];

                Chart chart;
                if (!chartDic.ContainsKey(chartKey.CounterId))
                {
                    chart = new Chart();
                    CounterData counterData = counterDataList.Find(delegate (CounterData obj) { return chartKey.CounterId == obj.CounterId; });
                    chart.Name = counterData.GroupName + "/" + counterData.CounterName + " (" + counterData.UnitsString + ")";
                    chart.Width = CHART_WIDTH;
                    chart.Height = CHART_HEIGHT;

                    ChartArea chartArea = new ChartArea();
                    // A span above six days shows dates only. For example, seven days gives
                    // "MM/dd", and one day gives "MM/dd HH:mm".
                    if ((this._endDateTime - this._beginDateTime).TotalDays > 6)
                    {
                        chartArea.AxisX.LabelStyle.Format = "MM/dd";
                    }
                    else
                    {
                        chartArea.AxisX.LabelStyle.Format = "MM/dd HH:mm";
                    }
                    chartArea.AxisY.IsStartedFromZero = true;
                    chart.ChartAreas.Add(chartArea);

                    Legend legend = new Legend();
                    chart.Legends.Add(legend);

                    chartDic.Add(chartKey.CounterId, chart);
                }
                else
                {
                    chart = chartDic[chartKey.CounterId];
                }
                // The series with no instance is the counter for the whole target, drawn as a line
                // named after the target; each named instance becomes a stacked area named after
                // the instance.
                if (chartKey.Instance.Length == 0)
                {
                    chartData.ChartSeries.Name = _Target.DisplayName;
                    chartData.ChartSeries.ChartType = SeriesChartType.Line;
                }
                else
                {
                    chartData.ChartSeries.Name = chartKey.Instance;
                    chartData.ChartSeries.ChartType = SeriesChartType.StackedArea;
                }

                chart.Series.Add(chartData.ChartSeries);
            }

            // Counter ids are sorted ascending and then reversed, so the list ends up descending.
            // For example, {3, 7, 5} becomes [7, 5, 3].
            List<ulong> counterIdList = new List<ulong>();
            foreach (ulong counterId in chartDic.Keys)
            {
                counterIdList.Add(counterId);
            }
            counterIdList.Sort();
            counterIdList.Reverse();

            List<Chart> charts = new List<Chart>();
            foreach (ulong counterId in counterIdList)
            {
                charts.Add(chartDic[counterId]);
            }
            chartDic.Clear();

            string fontName = null;
            if (_StyleMap.ContainsKey("Font.Generic"))
            {
                fontName = _StyleMap["Font.Generic"];
            }

            // Renders one chart: it swaps in the configured font at the existing sizes, saves a
            // PNG to a new temp file and records the title and path in _ChartDataList.
            Action<Chart> drawChart = new Action<Chart>(delegate (Chart chart)
            {
                string chartImageFilePath;

                if (fontName != null)
                {
                    chart.Font = new System.Drawing.Font(fontName, chart.Font.Size);
                    foreach (ChartArea chartArea in chart.ChartAreas)
                    {
                        chartArea.AxisX.LabelStyle.Font = new System.Drawing.Font(fontName, chartArea.AxisX.LabelStyle.Font.Size);
                        chartArea.AxisY.LabelStyle.Font = new System.Drawing.Font(fontName, chartArea.AxisY.LabelStyle.Font.Size);
                    }
                    foreach (Legend legend in chart.Legends)
                    {
                        legend.Font = new System.Drawing.Font(fontName, legend.Font.Size);
                    }
                }

                // GetTempFileName creates an empty file with a unique name, and SaveImage then
                // writes the PNG into it; the file stays on disk until Postprocessing.
                chartImageFilePath = Path.GetTempFileName();
                chart.SaveImage(chartImageFilePath, ChartImageFormat.Png);

                _ChartDataList.Add(new ChartData(chart.Name, chartImageFilePath));
            }
            );

            // The loop walks the descending list from its end, so charts are drawn in ascending
            // counter order. For [7, 5, 3], the order is 3, 5, 7. Each chart is disposed right
            // after its image is saved.
            for (int i = charts.Count - 1; i >= 0; i--)
            {
                drawChart(charts[i]);
                charts[i].Dispose();
                charts.RemoveAt(i);
            }

        }

        public override void Mainprocessing(ref string html)
        {
            // With no charts the template block is left untouched, for Postprocessing or Remove to
            // strip.
            if (_ChartDataList.Count == 0)
            {
                return;
            }

            // Singleline lets .* cross line breaks, and the greedy match spans from the first
            // BEGIN marker to the last END marker.
            Match match = Regex.Match(html, "<!-- PERFORMANCECHART_BEGIN -->(.*)<!-- PERFORMANCECHART_END -->", RegexOptions.Singleline);
            if (!match.Success)
            {
                return;
            }
            string innerHtml1 = match.Groups[1].Value;
            string outerHtml1 = innerHtml1.Replace("<![CDATA[Performancce.Target]]>", MhtmlFile.ToEscapeString(_Target.DisplayName));
            // The inner format comment is the per-chart template. Its captured text is repeated
            // once per chart, and the comment itself stays in place.
            Match match1 = Regex.Match(outerHtml1, "<!-- Performancce.Chart.Format.Begin(.*)Performancce.ChartFormat.End -->", RegexOptions.Singleline);
            if (!match1.Success)
            {
                return;
            }
            string innerHtml2 = match1.Groups[1].Value;
            StringBuilder htmlStr = new StringBuilder();
            foreach (var chartData in _ChartDataList)
            {
                // The PNG is registered as an MHTML part, and the img placeholder gets only its
                // file name.
                this._MhtmlFile.Add(chartData.ChartFilePath, "image/png");
                string outerHtml2 = innerHtml2.Replace("<![CDATA[Performancce.Chart.Name]]>", MhtmlFile.ToEscapeString(chartData.ChartName)).Replace("<![CDATA[Performancce.Chart.Image.Label]]>", MhtmlFile.ToEscapeString(chartData.ChartName)).Replace("<![CDATA[Performancce.Chart.Image]]>", Path.GetFileName(chartData.ChartFilePath));

                htmlStr.Append(outerHtml2);
            }
            // Generated chart markup goes just before the format template. Then the filled copy,
            // without the BEGIN and END markers, goes before the original marker block, which
            // stays in html for Postprocessing or Remove to find.
            outerHtml1 = outerHtml1.Insert(match1.Index, htmlStr.ToString());
            html = html.Insert(match.Index, outerHtml1);

            Match matchMenu = Regex.Match(html, "<!-- Menu.Item.Begin(.*)Menu.Item.End -->", RegexOptions.Singleline);
            if (matchMenu.Success)
            {
                // One menu entry for this target is inserted before the menu template, which stays
                // in place for other sheets.
                string innerHtmlMenu = matchMenu.Groups[1].Value.Replace("<![CDATA[Menu.Item]]>", MhtmlFile.ToEscapeString(_Target.DisplayName)).Replace("<![CDATA[Menu.Item.Label]]>", MhtmlFile.ToEscapeString(_Target.DisplayName));
                html = html.Insert(matchMenu.Index, innerHtmlMenu);
            }
        }

        public override void Postprocessing(ref string html)
        {
            // Deletes every temp PNG created in Preprocessing, then removes the template block
            // left in place by Mainprocessing.
            foreach (var chartData in _ChartDataList)
            {
                File.Delete(chartData.ChartFilePath);
            }

            Match match = Regex.Match(html, "<!-- PERFORMANCECHART_BEGIN -->(.*)<!-- PERFORMANCECHART_END -->", RegexOptions.Singleline);
            if (!match.Success)
            {
                return;
            }
            html = html.Remove(match.Index, match.Length);
        }

        /// <summary>
        /// Strips the performance template block the same way as Postprocessing, but does not
        /// delete any chart files.
        /// </summary>
        public override void Remove(ref string html)
        {
            Match match = Regex.Match(html, "<!-- PERFORMANCECHART_BEGIN -->(.*)<!-- PERFORMANCECHART_END -->", RegexOptions.Singleline);
            if (!match.Success)
            {
                return;
            }
            html = html.Remove(match.Index, match.Length);
        }
    }
}
