/*
 * Builds the summary page of the report: five charts for CPU, memory, network, disk and data
 * store, rendered to PNG files and wired into an HTML template. Preprocessing must run first. It
 * fetches series from ChartDataCreator, keeps the ten largest per performance chart, aligns plot
 * areas, legends and time axes across all five charts so they line up when stacked, and stores the
 * PNG paths in fields. Mainprocessing then attaches those files to the shared MhtmlFile, adds
 * placeholder values to the shared objection map and inserts a menu entry. Postprocessing deletes
 * the temporary PNGs, and Remove cuts the summary section out of the HTML.
 */
using BomVmCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms.DataVisualization.Charting;

namespace BomVmReportCreater
{
    class SheetSummary : Sheet
    {
        /// <summary>
        /// Cap on series per performance chart; the host's own line counts toward it.
        /// </summary>
        public const int MAX_NUMBER_OF_CHART_ITEM = 10;
        private const int CHART_WIDTH = 790;
        private const int CHART_HEIGHT = 160;

        private MhtmlFile _MhtmlFile;
        private ChartDataCreator _ChartDataCreator;
        private Property _Property;
        private Dictionary<string, string> _ObjectionMap;    // 目的語とSpokenTextの辞書
        private Dictionary<string, string> _StyleMap;        // 形容詞とCSSの辞書

        /// <summary>
        /// Used only to turn target ids into legend text through ToDisplayName.
        /// </summary>
        private List<ArchiveDb.Target> _TargetList;
        /// <summary>
        /// Passed unchanged to ChartDataCreator; 0 is the constructor default.
        /// </summary>
        private int _SamplingInterval;
        /// <summary>
        /// When set, only its family name is used; sizes come from each chart element's default
        /// font.
        /// </summary>
        private System.Drawing.Font _Font;

        /// <summary>
        /// Temporary PNG paths, empty until Preprocessing fills them and read by Mainprocessing and
        /// Postprocessing.
        /// </summary>
        private string _chartFileCpu;
        private string _chartFileMemory;
        private string _chartFileNetwork;
        private string _chartFileDisk;
        private string _chartFileDataStore;

        /// <summary>
        /// DisplayName of the target whose Name is empty; stays empty if there is none.
        /// </summary>
        private string _HostName;
        private DateTime _beginDateTime;
        private DateTime _endDateTime;

        public SheetSummary(MhtmlFile mhtmlFile, ChartDataCreator chartDataCreator, Property property, Dictionary<string, string> objectionMap, Dictionary<string, string> styleMap, List<ArchiveDb.Target> targetList, 
            int interval = 0, System.Drawing.Font font = null)
        {
            _MhtmlFile = mhtmlFile;
            _ChartDataCreator = chartDataCreator;
            _Property = property;
            _ObjectionMap = objectionMap;
            _StyleMap = styleMap;
            _TargetList = targetList;
            _SamplingInterval = interval;
            _Font = font;
            _chartFileCpu = "";
            _chartFileMemory = "";
            _chartFileNetwork = "";
            _chartFileDisk = "";
            _chartFileDataStore = "";
            _HostName = "";
            // Placeholder range until Preprocessing stores the requested period.
            _beginDateTime = DateTime.MinValue;
            _endDateTime = DateTime.MaxValue;

            // The sheet's name is the "Menu.Summary" text from the map, or empty when the key is
            // absent.
            this.Name = objectionMap.ContainsKey("Menu.Summary") ? objectionMap["Menu.Summary"] : "";
        }

        public override void Preprocessing(DateTime beginDateTime, DateTime endDateTime) {
            System.Windows.Forms.DataVisualization.Charting.Chart chartCpu = new System.Windows.Forms.DataVisualization.Charting.Chart();
            System.Windows.Forms.DataVisualization.Charting.Chart chartMemory = new System.Windows.Forms.DataVisualization.Charting.Chart();
            System.Windows.Forms.DataVisualization.Charting.Chart chartNetwork = new System.Windows.Forms.DataVisualization.Charting.Chart();
            System.Windows.Forms.DataVisualization.Charting.Chart chartDisk = new System.Windows.Forms.DataVisualization.Charting.Chart();
            System.Windows.Forms.DataVisualization.Charting.Chart chartDataStore = new System.Windows.Forms.DataVisualization.Charting.Chart();

            // Scale factor for every default font size; 1.0 keeps the sizes and only swaps the
            // family.
            float r = 1.0f;
            // Initial chart
            foreach(System.Windows.Forms.DataVisualization.Charting.Chart item in new System.Windows.Forms.DataVisualization.Charting.Chart[] 
                { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                item.Width = CHART_WIDTH;
                item.Height = CHART_HEIGHT;
                // Each replacement font is a new object owned by this method and disposed together
                // with its chart at the end.
                item.Font = (_Font == null) ? item.Font : new System.Drawing.Font(_Font.Name, item.Font.Size * r);
                ChartArea area = new ChartArea();
                area.AxisX.LabelStyle.Font = (_Font == null) ? area.AxisX.LabelStyle.Font : new System.Drawing.Font(_Font.Name, area.AxisX.LabelStyle.Font.Size * r);
                area.AxisX.LabelStyle.Format = "MM/dd HH:mm";
                area.AxisY.LabelStyle.Font = (_Font == null) ? area.AxisY.LabelStyle.Font : new System.Drawing.Font(_Font.Name, area.AxisY.LabelStyle.Font.Size * r);
                // IsStartedFromZero keeps 0 on the Y axis even when every value is high.
                area.AxisY.IsStartedFromZero = true;
                item.ChartAreas.Add(area);
                Legend legend = new Legend();
                legend.Font = (_Font == null) ? legend.Font : new System.Drawing.Font(_Font.Name, legend.Font.Size * r);
                item.Legends.Add(legend);
            }

            // ホスト名取得
            List<ArchiveDb.Target> targets = _ChartDataCreator.Archive.GetTargets();
            // When several targets have an empty Name, the last one wins.
            if (targets != null) {
                foreach (ArchiveDb.Target target in targets) {
                    if (target.Name.Length == 0) {
                        _HostName = target.DisplayName;
                    }
                }
            }

            // CPU, Memory, Network, Disk
            this._beginDateTime = beginDateTime;
            this._endDateTime = endDateTime;
            // All four summary counters are requested in one call; a series whose key has an empty
            // Target is labelled with the host name below.
            Dictionary<ChartDataCreator.PerformaceChartKey, ChartDataCreator.ChartData> charts = _ChartDataCreator.CreatePerformaceSeries(null,
                new List<ulong>() { _Property.SummaryCpuID, _Property.SummaryMemoryID, _Property.SummaryDiskID, _Property.SummaryNetworkID },
                new List<string>() { "" },
                this._beginDateTime,
                this._endDateTime,
                this._SamplingInterval);
            if (charts != null) {
                List<KeyValuePair<ChartDataCreator.PerformaceChartKey, double>> sorter = new List<KeyValuePair<ChartDataCreator.PerformaceChartKey, double>>();
                // y軸データの合計が多い順にソートする
                foreach (KeyValuePair<ChartDataCreator.PerformaceChartKey, ChartDataCreator.ChartData> pair in charts) {
                    ChartDataCreator.PerformaceChartKey key = pair.Key;
                    // y軸データの合計を算出
                    double countValue = 0;

                    foreach (DataPoint point in pair.Value.ChartSeries.Points) {
                        foreach (double value in point.YValues) {
                            countValue += value;
                        }
                    }
                    sorter.Add(new KeyValuePair<ChartDataCreator.PerformaceChartKey,double>(key, countValue));
                }
                // Comparing obj2 to obj1 sorts by total in descending order, so the busiest series
                // are handled first.
                sorter.Sort(delegate(KeyValuePair<ChartDataCreator.PerformaceChartKey, double> obj1, KeyValuePair<ChartDataCreator.PerformaceChartKey, double> obj2) {
                    return obj2.Value.CompareTo(obj1.Value);
                });
                // 合計の多い順に表示用のデータを作成
                foreach (KeyValuePair<ChartDataCreator.PerformaceChartKey, double> pair in sorter) {
                    ChartDataCreator.ChartData chartData = charts[pair.Key];
                    Chart targetChart = null;
                    // The counter id decides which of the four charts receives the series.
                    if (_Property.SummaryCpuID == pair.Key.CounterId) {
                        targetChart = chartCpu;
                    }
                    else if (_Property.SummaryMemoryID == pair.Key.CounterId) {
                        targetChart = chartMemory;
                    }
                    else if (_Property.SummaryDiskID == pair.Key.CounterId) {
                        targetChart = chartDisk;
                    }
                    else if (_Property.SummaryNetworkID == pair.Key.CounterId) {
                        targetChart = chartNetwork;
                    }

                    // 名前はIDで統一しておく
                    if (pair.Key.Target.Length == 0) {
                        chartData.ChartSeries.Name = pair.Key.Target;
                        chartData.ChartSeries.LegendText = this._HostName;
                        chartData.ChartSeries.ChartType = SeriesChartType.Line;
                    }
                    else {
                        chartData.ChartSeries.Name = pair.Key.Target;
                        chartData.ChartSeries.LegendText = ToDisplayName(this._TargetList, pair.Key.Target);
                        chartData.ChartSeries.ChartType = SeriesChartType.StackedArea;
                    }

                    // サマリーに表示する数を制限する
                    if (targetChart.Series.Count < SheetSummary.MAX_NUMBER_OF_CHART_ITEM)
                    {
                        // Inserting at index 0 reverses the order, so the largest ends up last:
                        // totals 50, 30 and 20 leave the collection as 20, 30, 50.
                        targetChart.Series.Insert(0, chartData.ChartSeries);
                    }
                }
            }

            // Data store
            Dictionary<ChartDataCreator.StorageChartKey, ChartDataCreator.ChartData> stores = null;
            // Data store series are neither ranked nor capped; each becomes a line named after its
            // key, in dictionary order.
            stores = _ChartDataCreator.CreateHostStorageSeries(
                null,
                this._beginDateTime,
                this._endDateTime,
                this._SamplingInterval
                );
            if (stores != null) {
                foreach (KeyValuePair<ChartDataCreator.StorageChartKey, ChartDataCreator.ChartData> pair in stores) {
                    ChartDataCreator.StorageChartKey key = pair.Key;
                    ChartDataCreator.ChartData chartData = pair.Value;
                    chartData.ChartSeries.Name = key.Name;
                    chartData.ChartSeries.ChartType = SeriesChartType.Line;

                    chartDataStore.Series.Add(chartData.ChartSeries);
                }
            }


            // Rendering each chart once into a discarded memory stream makes it compute its
            // automatic layout, so the positions and axis limits read below reflect real sizes;
            // spans over six days first switch X labels to the date alone.
            Action<System.Windows.Forms.DataVisualization.Charting.Chart> saveImage = delegate(System.Windows.Forms.DataVisualization.Charting.Chart chart) {
                if ((this._endDateTime - this._beginDateTime).TotalDays > 6) {
                    foreach (ChartArea area in chart.ChartAreas)
                    {
                        area.AxisX.LabelStyle.Format = "MM/dd";
                    }
                    
                }
                using (System.IO.Stream m = new System.IO.MemoryStream()) {
                    chart.SaveImage(m, System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Png);
                    m.Close();
                }
            };
            // メモリに画像を保存
            foreach(System.Windows.Forms.DataVisualization.Charting.Chart item in new System.Windows.Forms.DataVisualization.Charting.Chart[] { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                saveImage(item);
            }

            // レポート等でチャートを別領域に表示する際は、チャートエリアとキャプションの位置を揃えるため
            // InnerPlotPosition, AxisLabelの幅を考慮してチャートとキャプションのサイズを合わせる
            // 参考: http://www.atmarkit.co.jp/fdotnet/dotnettips/941wpf3dchart/wpf3dchart.html
            // キャプションの幅調整
            float left = 0.0f, right = 100.0f;
            float outerRight = 0.0f, outerLeft = 100.0f, legendWidth = 0.0f;
            foreach (System.Windows.Forms.DataVisualization.Charting.Chart chart in new System.Windows.Forms.DataVisualization.Charting.Chart[] { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                foreach (System.Windows.Forms.DataVisualization.Charting.Legend legend in chart.Legends) {
                    if (legendWidth < legend.Position.Width) {
                        legendWidth = legend.Position.Width;
                    }
                }
                foreach (System.Windows.Forms.DataVisualization.Charting.ChartArea area in chart.ChartAreas) {
                    if (left < area.InnerPlotPosition.X) {
                        left = area.InnerPlotPosition.X;
                    }
                    if (right > area.InnerPlotPosition.Right) {
                        right = area.InnerPlotPosition.Right;
                    }
                    if (outerRight < area.Position.X) {
                        outerRight = area.Position.X;
                    }
                    if (outerLeft > area.Position.Right) {
                        outerLeft = area.Position.Right;
                    }
                }
            }
            foreach (System.Windows.Forms.DataVisualization.Charting.Chart chart in new System.Windows.Forms.DataVisualization.Charting.Chart[] { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                foreach (System.Windows.Forms.DataVisualization.Charting.ChartArea area in chart.ChartAreas) {
                    // Fixing these values turns off automatic layout; every area starts at
                    // outerRight and ends where the legend column begins.
                    area.InnerPlotPosition.Auto = false;
                    area.InnerPlotPosition.X = left;
                    area.InnerPlotPosition.Width = (right - left);
                    area.Position.Auto = false;
                    area.Position.X = outerRight;
                    // Example: outerRight 3 and legendWidth 18 give an area width of 79, with
                    // every legend placed at X 82 with width 18.
                    area.Position.Width = (100.0f - outerRight - legendWidth);
                }
                foreach (System.Windows.Forms.DataVisualization.Charting.Legend legend in chart.Legends) {
                    legend.Position.Auto = false;
                    legend.Position.X = (100.0f - legendWidth);
                    legend.Position.Width = (legendWidth);
                }
            }
            // X軸の最大 X軸の最小を統一する
            double xMin = System.Double.MaxValue, xMax = System.Double.MinValue;
            foreach (System.Windows.Forms.DataVisualization.Charting.Chart chart in new System.Windows.Forms.DataVisualization.Charting.Chart[] { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                foreach (System.Windows.Forms.DataVisualization.Charting.ChartArea area in chart.ChartAreas) {
                    xMin = xMin < area.AxisX.Minimum ? xMin : area.AxisX.Minimum;
                    xMax = xMax > area.AxisX.Maximum ? xMax : area.AxisX.Maximum;
                }
            }
            foreach (System.Windows.Forms.DataVisualization.Charting.Chart chart in new System.Windows.Forms.DataVisualization.Charting.Chart[] { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                foreach (System.Windows.Forms.DataVisualization.Charting.ChartArea area in chart.ChartAreas) {
                    area.AxisX.Minimum = xMin;
                    area.AxisX.Maximum = xMax;
                }
            }

            // 画像ファイルに保存
            Action<System.Windows.Forms.DataVisualization.Charting.Chart> saveImageFile = delegate(System.Windows.Forms.DataVisualization.Charting.Chart chart) {
                // GetTempFileName creates an empty .tmp file that SaveImage then overwrites with
                // PNG data; the chart is matched to its field by reference.
                string file = System.IO.Path.GetTempFileName();
                chart.SaveImage(file, System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Png);
                if (System.Object.ReferenceEquals(chart, chartCpu)) {
                    this._chartFileCpu = file;
                }else if (System.Object.ReferenceEquals(chart, chartMemory)) {
                    this._chartFileMemory = file;
                }
                else if (System.Object.ReferenceEquals(chart, chartNetwork)) {
                    this._chartFileNetwork = file;
                }
                else if (System.Object.ReferenceEquals(chart, chartDisk)) {
                    this._chartFileDisk = file;
                }
                else if (System.Object.ReferenceEquals(chart, chartDataStore)) {
                    this._chartFileDataStore = file;
                }
            };
            foreach (System.Windows.Forms.DataVisualization.Charting.Chart item in new System.Windows.Forms.DataVisualization.Charting.Chart[] { chartCpu, chartMemory, chartNetwork, chartDisk, chartDataStore }) {
                saveImageFile(item);
                // Fonts are gathered before Dispose, and only those created above from _Font are
                // disposed here; without _Font the chart's default fonts are left alone.
                List<System.Drawing.Font> fonts = new List<System.Drawing.Font>();
                if (_Font != null) {
                    fonts.Add(item.Font);
                    foreach (ChartArea area in item.ChartAreas) {
                        fonts.Add(area.AxisX.LabelStyle.Font);
                        fonts.Add(area.AxisY.LabelStyle.Font);
                    }
                    foreach (Legend legend in item.Legends) {
                        fonts.Add(legend.Font);
                    }
                }
                item.Dispose();
                foreach (System.Drawing.Font f in fonts) {
                    f.Dispose();
                }
            }
        }

        public override void Mainprocessing(ref string html) {
            // Dictionary.Add throws on an existing key, so this hook can run only once per map and
            // these keys must not already be present.
            _ObjectionMap.Add("Summary.HostName", this._HostName);
            _ObjectionMap.Add("Summary.Period", string.Format("{0:yyyy/MM/dd}～{1:yyyy/MM/dd}", this._beginDateTime, this._endDateTime));
            // Each PNG is copied into the MHTML working directory, and its placeholder receives
            // the bare file name, which matches the part's Content-Location name.
            foreach (string image in new[] { _chartFileCpu, _chartFileMemory, _chartFileNetwork, _chartFileDisk, _chartFileDataStore }) {
                _MhtmlFile.Add(image, "image/png");
                if (image == _chartFileCpu) {
                    _ObjectionMap.Add("Summary.ChartArea.Cpu", System.IO.Path.GetFileName(image));
                }
                else if (image == _chartFileMemory) {
                    _ObjectionMap.Add("Summary.ChartArea.Memory", System.IO.Path.GetFileName(image));
                }
                else if (image == _chartFileNetwork) {
                    _ObjectionMap.Add("Summary.ChartArea.Network", System.IO.Path.GetFileName(image));
                }
                else if (image == _chartFileDisk) {
                    _ObjectionMap.Add("Summary.ChartArea.Disk", System.IO.Path.GetFileName(image));
                }
                else if (image == _chartFileDataStore) {
                    _ObjectionMap.Add("Summary.ChartArea.DataStore", System.IO.Path.GetFileName(image));
                }
            }
            // メニューリストに追加する
            Match match = Regex.Match(html, @"<!-- Menu.Item.Begin(.*)Menu.Item.End -->", RegexOptions.Singleline);
            if (match.Success) {
                // Only the item id is escaped; the label is inserted exactly as it appears in the
                // map.
                var item = match.Groups[1].Value.Replace("<![CDATA[Menu.Item]]>", MhtmlFile.ToEscapeString("Summary"))
                    .Replace("<![CDATA[Menu.Item.Label]]>", (_ObjectionMap.ContainsKey("Menu.Summary") ? _ObjectionMap["Menu.Summary"] : ""));
                // The filled-in copy goes in front of the Begin marker, leaving the template in
                // place for later sheets to fill in the same way.
                html = html.Insert(match.Index, item);
            }
        }

        public override void Postprocessing(ref string html) {
            // The copies made by MhtmlFile.Add stay in its working directory, so deleting these
            // originals leaves the parts for Save intact.
            System.IO.File.Delete(_chartFileCpu);
            System.IO.File.Delete(_chartFileMemory);
            System.IO.File.Delete(_chartFileNetwork);
            System.IO.File.Delete(_chartFileDisk);
            System.IO.File.Delete(_chartFileDataStore);
        }

        public override void Remove(ref string html) {
            Match match;
            // Removes everything from the first SUMMARY_BEGIN marker to the last SUMMARY_END
            // marker, markers included; HTML without the markers is left unchanged.
            match = Regex.Match(html, @"<!-- SUMMARY_BEGIN -->(.*)<!-- SUMMARY_END -->", RegexOptions.Singleline);
            if (match.Success) {
                html = html.Remove(match.Index, match.Length);
            }
        }
    }
}
