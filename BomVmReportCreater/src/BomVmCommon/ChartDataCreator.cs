/*
 * Turns archived monitoring rows from ArchiveDb into time-bucketed chart series for four kinds of
 * chart: performance counters, host storage usage, guest storage usage and hardware sensor
 * readings. Each public builder works in the same order. It fetches rows for a time window and
 * fills in any target, counter, instance or storage list the caller left null. It collects the
 * distinct sample times in sorted order and settles on a sampling interval, either the caller's or
 * the most common gap found by CalculateSamplingInterval. It then walks a grid anchored at
 * midnight, averages the samples in each slot into one DataPoint, and returns ChartData keyed by
 * series identity. Performance series are built concurrently through asynchronous delegate calls
 * that share the result dictionary and a completion counter; the other builders run on the calling
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

namespace BomVmCommon {
    /// <summary>
    /// チャート生成用データの作成クラス
    /// </summary>
    public class ChartDataCreator {

        /// <summary>
        /// パフォーマンスデータチャート用の表データキー
        /// </summary>
        public struct PerformaceChartKey {
            /// <summary>
            /// 採取対象名
            /// </summary>
            public string Target;

            /// <summary>
            /// パフォーマンスカウンタID
            /// </summary>
            public ulong CounterId;

            /// <summary>
            /// インスタンス名
            /// </summary>
            public string Instance;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="target"></param>
            /// <param name="counterId"></param>
            /// <param name="instance"></param>
            public PerformaceChartKey(string target, ulong counterId, string instance) {
                // Used as a dictionary key; with no Equals override, two keys match when all three
                // fields are equal under the default struct comparison.
                Target = target;
                CounterId = counterId;
                Instance = instance;
            }
        }

        /// <summary>
        /// ストレージチャート用の表データキー
        /// </summary>
        public struct StorageChartKey {
            /// <summary>
            /// 採取対象名
            /// </summary>
            public string Target;

            /// <summary>
            /// ドライブレター（ゲストの場合は /、ホストの場合は 物理ディスク）
            /// </summary>
            public string Name;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="target"></param>
            /// <param name="name"></param>
            public StorageChartKey(string target, string name) {
                // Host storage series pass an empty Target, so for them only Name tells keys
                // apart.
                Target = target;
                Name = name;
            }
        }

        /// <summary>
        /// センサーチャート用の表データキー
        /// </summary>
        public struct SensorChartKey {
            /// <summary>
            /// センサーグループ名
            /// </summary>
            public string GroupName;

            /// <summary>
            /// センサー名
            /// </summary>
            public string SensorName;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="groupName"></param>
            /// <param name="sensorName"></param>
            public SensorChartKey(string groupName, string sensorName) {
                // The pair identifies one sensor inside its group; the same sensor name in two
                // groups gives two distinct keys.
                GroupName = groupName;
                SensorName = sensorName;
            }
        }

        /// <summary>
        /// ChartDataクラス
        /// </summary>
        public class ChartData {
            /// <summary>
            /// チャートに設定するデータ
            /// </summary>
            public Series ChartSeries;

            /// <summary>
            /// サンプリング間隔
            /// </summary>
            public int SamplingInterval;

            /// <summary>
            /// 開始時刻
            /// </summary>
            public DateTime BeginTime;

            /// <summary>
            /// 終了時刻
            /// </summary>
            public DateTime EndTime;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ChartData() {
                // The default window spans the whole DateTime range; the builders below instead
                // start with MaxValue/MinValue so that the first emitted slot narrows both ends.
                ChartSeries = new Series();
                SamplingInterval = 0;
                BeginTime = DateTime.MinValue;
                EndTime = DateTime.MaxValue;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="series"></param>
            /// <param name="samplingInterval"></param>
            /// <param name="beginTime"></param>
            /// <param name="endTime"></param>
            public ChartData(Series series, int samplingInterval, DateTime beginTime, DateTime endTime) {
                ChartSeries = series;
                SamplingInterval = samplingInterval;
                BeginTime = beginTime;
                EndTime = endTime;
            }
        }

        /// <summary>
        /// パフォーマンスデータチャート用データ作成デリゲート
        /// </summary>
        /// <param name="performaceChartKey">表データキー</param>
        /// <returns>チャート用データ</returns>
        private delegate ChartData CreateChartData(PerformaceChartKey performaceChartKey);

        /// <summary>
        /// ArchiveDb インスタンスを取得・設定する
        /// </summary>
        public ArchiveDb Archive { get; private set; }

        /// <summary>
        /// グラフツールチップを取得・設定する
        /// </summary>
        public string SeriesToolTipsFormat { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="archive">ArchiveDb インスタンス</param>
        public ChartDataCreator(ArchiveDb archive) {
            // フィールド変数を初期化する
            Archive = archive;
            // {0} receives the slot time and {1:f3} the averaged value with three decimals;
            // setting this property to null turns tooltips off in every builder.
            SeriesToolTipsFormat = "時刻：{0}\n値\u3000：{1:f3}";
        }

        /// <summary>
        /// パフォーマンスデータチャート用の表データを作成する
        /// </summary>
        /// <param name="targetList">採取対象リスト</param>
        /// <param name="coutnerIdList">パフォーマンスカウンタIDリスト</param>
        /// <param name="instanceList">インスタンスリスト</param>
        /// <param name="beginDateTime">表示開始日時</param>
        /// <param name="endDateTime">表示終了日時</param>
        /// <param name="samplingInterval">サンプリング間隔</param>
        /// <returns>成功：パフォーマンスデータチャート用の表データ（Dictionary）、失敗：null</returns>
        public Dictionary<PerformaceChartKey, ChartData> CreatePerformaceSeries(List<string> targetList = null,
            List<ulong> coutnerIdList = null,
            List<string> instanceList = null,
            DateTime? beginDateTime = null,
            DateTime? endDateTime = null,
            int samplingInterval = -1) {
            // 変数を初期化する
            Dictionary<PerformaceChartKey, ChartData> retVal = new Dictionary<PerformaceChartKey, ChartData>();
            // Widens the archive query back to a grid slot boundary anchored at midnight, so the
            // first slot is fully populated. Example: begin 10:07, interval 300 s; checkTime steps
            // 00:00, 00:05 … 10:05, 10:10, stops at 10:10 (first grid time after 10:07) and
            // queries from 10:05. A begin exactly on the grid, such as 10:05, also yields 10:05.
            // With no positive interval the query uses the begin time unchanged.
            DateTime? tempBeginDateTime = beginDateTime;
            if (beginDateTime.HasValue && samplingInterval > 0) {
                DateTime checkTime = beginDateTime.Value.Date;
                // Ends because checkTime only grows; the number of steps is the seconds from
                // midnight to the begin time divided by the interval.
                while (true) {
                    if (beginDateTime.Value < checkTime) {
                        tempBeginDateTime = checkTime.AddSeconds(-samplingInterval);
                        break;
                    }
                    checkTime = checkTime.AddSeconds(samplingInterval);
                }
            }

            // パフォーマンスデータ一覧を取得する
            Dictionary<ArchiveDb.CounterKey, List<ArchiveDb.CounterValue>> counterItems = Archive.GetPerformanceTimelines(targetList, coutnerIdList, instanceList, tempBeginDateTime, endDateTime, samplingInterval);
            // A null from the archive is passed on as failure; an empty but non-null result
            // instead ends with an empty dictionary further down.
            if (counterItems == null) {
                return null;
            }
            // 採取対象リストが存在しない場合は作成する
            if (targetList == null) {
                // Missing lists are derived from the returned rows, each value once, in the order
                // first seen.
                targetList = new List<string>();
                foreach (var item in counterItems) {
                    if (!targetList.Contains(item.Key.Target)) {
                        targetList.Add(item.Key.Target);
                    }
                }
            }
            // パフォーマンスカウンタIDリストが存在しない場合は作成する
            if (coutnerIdList == null) {
                coutnerIdList = new List<ulong>();
                foreach (var item in counterItems) {
                    if (!coutnerIdList.Contains(item.Key.CounterId)) {
                        coutnerIdList.Add(item.Key.CounterId);
                    }
                }
            }

            // カウンター毎のインスタンス名一覧を作成する
            Dictionary<ulong, List<string>> instanceListByCounterId = new Dictionary<ulong, List<string>>();
            // Without an instance list, each counter gets only the instances that occur in its
            // rows, across all targets. With one, every counter in the list gets the whole caller
            // list as given, so a key with no rows still yields a series of zeros.
            if (instanceList == null) {
                foreach (var item in counterItems) {
                    if (!instanceListByCounterId.ContainsKey(item.Key.CounterId)) {
                        instanceListByCounterId.Add(item.Key.CounterId, new List<string>());
                    }
                    if (!instanceListByCounterId[item.Key.CounterId].Contains(item.Key.Instance)) {
                        instanceListByCounterId[item.Key.CounterId].Add(item.Key.Instance);
                    }
                }

            } else {
                foreach (var counterId in coutnerIdList) {
                    foreach (var instance in instanceList) {
                        if (!instanceListByCounterId.ContainsKey(counterId)) {
                            instanceListByCounterId.Add(counterId, new List<string>());
                        }
                        instanceListByCounterId[counterId].Add(instance);
                    }
                }
            }

            // 計測時間を作成する
            List<DateTime> timeline = new List<DateTime>();
            // One sorted list of distinct sample times across all series; it sets the default
            // window and feeds interval detection.
            foreach (var item in counterItems) {
                foreach (var value in item.Value) {
                    if (!timeline.Contains(value.Time)) {
                        timeline.Add(value.Time);
                    }
                }
            }
            timeline.Sort();
            // No samples at all gives an empty dictionary, not null.
            if (timeline.Count == 0) {
                return retVal;
            }
            // Any non-positive interval, including the default -1, means the interval is derived
            // from the sample times; a non-positive derived value ends with an empty dictionary.
            if (samplingInterval <= 0) {
                samplingInterval = CalculateSamplingInterval(timeline);
                if (samplingInterval <= 0) {
                    return retVal;
                }
            }

            // パフォーマンスデータチャート用データを作成する
            CreateChartData d = new CreateChartData((key) => {
                ChartData chartData = new ChartData();
                chartData.ChartSeries = new Series();
                chartData.ChartSeries.XValueType = ChartValueType.DateTime;
                chartData.ChartSeries.YValueType = ChartValueType.Double;
                // BeginTime/EndTime start inverted so the min/max checks in the slot loop set them
                // from the first and last emitted slot.
                chartData.SamplingInterval = samplingInterval;
                chartData.BeginTime = DateTime.MaxValue;
                chartData.EndTime = DateTime.MinValue;
                List<ArchiveDb.CounterValue> data = null;
                // The archive key is a different type, so the match is made field by field with a
                // linear search; a key with no rows gets an empty list and therefore a series of
                // zeros.
                foreach (var counterKey in counterItems.Keys) {
                    if (counterKey.Target == key.Target && counterKey.CounterId == key.CounterId && counterKey.Instance == key.Instance) {
                        data = counterItems[counterKey];
                        break;
                    }
                }
                data = data ?? new List<ArchiveDb.CounterValue>();
                // 開始時間と終了時間を求める
                DateTime beginTime = timeline[0];
                DateTime beginDate = beginTime.Date;
                DateTime endTime = timeline[timeline.Count - 1];
                // Without a caller begin time, the start is the grid slot holding the earliest
                // sample. Example: first sample 10:07:30, interval 300 s; 10:05 is the first
                // checkTime with 10:07:30 < checkTime + 300 s, so beginDate becomes 10:05.
                if (!beginDateTime.HasValue) {
                    for (DateTime checkTime = timeline[0].Date; checkTime <= timeline[timeline.Count - 1]; checkTime = checkTime.AddSeconds(samplingInterval)) {
                        if (timeline[0] < checkTime.AddSeconds(samplingInterval)) {
                            beginDate = checkTime;
                            break;
                        }
                    }
                } else {
                    // A caller begin time is used unaligned; the slot loop below snaps it to its
                    // grid slot.
                    beginDate = beginDateTime.Value;
                }
                if (endDateTime.HasValue) {
                    endTime = endDateTime.Value;
                }
                // 計測時間にあわせて配置する
                int dataIndex = 0;
                // Walks from midnight of beginDate in interval steps up to and including endTime,
                // skipping every slot that ends at or before beginDate. Example: beginDate 10:07,
                // interval 300 s; dates up to 10:02 are skipped, and points are emitted at 10:05,
                // 10:10 and so on.
                for (DateTime date = beginDate.Date; date <= endTime; date = date.AddSeconds(samplingInterval)) {
                    if (date <= beginDate.AddSeconds(-samplingInterval)) {
                        continue;
                    }
                    DateTime nextTime = date.AddSeconds(samplingInterval);
                    if (chartData.BeginTime > date) {
                        chartData.BeginTime = date;
                    }
                    if (chartData.EndTime < date) {
                        chartData.EndTime = date;
                    }
                    // 値を検索する
                    double value = 0.0;
                    int valueCount = 0;
                    // dataIndex carries over between slots. Rows earlier than the slot are passed
                    // over, rows in [date, nextTime) are summed, and the first row at or after
                    // nextTime stops the scan and is left for the next slot. This gives correct
                    // sums only when rows arrive in ascending time order, as delivered by the
                    // archive.
                    for (; dataIndex < data.Count; ++dataIndex) {
                        if (date <= data[dataIndex].Time && data[dataIndex].Time < nextTime) {
                            value += data[dataIndex].Value;
                            valueCount++;
                            continue;
                        }
                        if (date <= data[dataIndex].Time) {
                            break;
                        }
                    }
                    // DataPointを作成する
                    double yValue = 0;
                    // A slot with no rows is plotted as 0 rather than left as a gap; otherwise the
                    // value is the mean, for example rows 10 and 20 give 15.
                    if (valueCount > 0) {
                        yValue = value / valueCount;
                    }
                    DataPoint dp = new DataPoint();
                    dp.SetValueXY(date, yValue);
                    // A null format leaves the point without a tooltip.
                    if (SeriesToolTipsFormat != null) {
                        dp.ToolTip = string.Format(SeriesToolTipsFormat, date, yValue);
                    }
                    chartData.ChartSeries.Points.Add(dp);
                }
                return chartData;
            });

            // dataCount is the number of series started. completedCount is raised by each callback
            // on a pool thread. failed records whether any series threw.
            int dataCount = 0;
            int completedCount = 0;
            bool failed = false;
            foreach (var target in targetList) {
                foreach (var counterId in coutnerIdList) {
                    // Counters with no instance entry produce no series at all.
                    if (instanceListByCounterId.ContainsKey(counterId)) {
                        List<string> instances = instanceListByCounterId[counterId];
                        foreach (var instance in instances) {
                            PerformaceChartKey chartKey = new PerformaceChartKey(target, counterId, instance);
                            // BeginInvoke is asynchronous delegate invocation, run on the thread
                            // pool. chartKey is declared inside the loop, so each callback writes
                            // under its own key. The lock guards retVal because Dictionary writes
                            // from several threads at once are not synchronized.
                            d.BeginInvoke(chartKey, (ar) => {
                                try {
                                    ChartData data = d.EndInvoke(ar);
                                    lock (retVal) {
                                        retVal[chartKey] = data;
                                    }
                                } catch (Exception) {
                                    failed = true;
                                } finally {
                                    // Incrementing in finally counts failed series too, so the
                                    // wait loop below still finishes when a series throws.
                                    System.Threading.Interlocked.Increment(ref completedCount);
                                }
                            }, null);
                            // Only this thread changes dataCount, and it is final before the wait
                            // starts, so a comparison with it during the wait loop is a comparison
                            // with the full count.
                            dataCount++;
                        }
                    }
                }
            }
            // Blocks the caller, polling every 100 ms until every started series has reported.
            // With no keys both counters are 0 and the loop exits at once.
            while (true) {
                if (System.Threading.Thread.VolatileRead(ref completedCount) == dataCount) {
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }

            // One failed series discards every result and the method returns null.
            if (failed) {
                return null;
            }
            return retVal;
        }

        /// <summary>
        /// ホストストレージ - 空き容量一覧チャート用の表データを作成する
        /// </summary>
        /// <param name="storageList">ドライブレター（ゲストの場合は /、ホストの場合は 物理ディスク）</param>
        /// <param name="beginDateTime">表示開始日時</param>
        /// <param name="endDateTime">表示終了日時</param>
        /// <param name="samplingInterval">サンプリング間隔</param>
        /// <returns>ホストストレージ - 空き容量一覧チャート用の表データ（Dictionary）、失敗：null</returns>
        public Dictionary<StorageChartKey, ChartData> CreateHostStorageSeries(List<string> storageList = null,
            DateTime? beginDateTime = null,
            DateTime? endDateTime = null,
            int samplingInterval = 0) {
            // 変数を初期化する
            Dictionary<StorageChartKey, ChartData> retVal = new Dictionary<StorageChartKey, ChartData>();
            // Same back-alignment to the midnight-anchored grid as in CreatePerformaceSeries.
            DateTime? tempBeginDateTime = beginDateTime;
            if (beginDateTime.HasValue && samplingInterval > 0) {
                DateTime checkTime = beginDateTime.Value.Date;
                while (true) {
                    if (beginDateTime.Value < checkTime) {
                        tempBeginDateTime = checkTime.AddSeconds(-samplingInterval);
                        break;
                    }
                    checkTime = checkTime.AddSeconds(samplingInterval);
                }
            }

            // ストレージデータ一覧を取得する
            List<ArchiveDb.Storage> hostItems = Archive.GetHostStorageTimelines(tempBeginDateTime, endDateTime);
            // Null from the archive is passed on as failure.
            if (hostItems == null) {
                return null;
            }

            // ストレージリストが存在しない場合は作成する
            if (storageList == null) {
                storageList = new List<string>();
                foreach (var item in hostItems) {
                    if (!storageList.Contains(item.Name)) {
                        storageList.Add(item.Name);
                    }
                }
            }

            // 計測時間を作成する
            List<DateTime> timeline = new List<DateTime>();
            foreach (var item in hostItems) {
                if (!timeline.Contains(item.Time)) {
                    timeline.Add(item.Time);
                }
            }
            timeline.Sort();
            if (timeline.Count == 0) {
                return retVal;
            }
            if (samplingInterval <= 0) {
                samplingInterval = CalculateSamplingInterval(timeline);
                if (samplingInterval <= 0) {
                    return retVal;
                }
            }

            // ホストストレージデータチャート用データを作成する
            foreach (var storage in storageList) {
                // Host storage has no target, so Target is set to an empty string.
                StorageChartKey chartKey = new StorageChartKey("", storage);
                ChartData chartData = new ChartData();
                chartData.ChartSeries = new Series();
                chartData.ChartSeries.XValueType = ChartValueType.DateTime;
                chartData.ChartSeries.YValueType = ChartValueType.Double;
                chartData.SamplingInterval = samplingInterval;
                chartData.BeginTime = DateTime.MaxValue;
                chartData.EndTime = DateTime.MinValue;
                // Rows for this name only, sorted by time so that the forward-only slot scan below
                // visits them in order.
                List<ArchiveDb.Storage> data = hostItems.FindAll((obj) => (obj.Name == storage));
                data.Sort((obj1, obj2) => (obj1.Time.CompareTo(obj2.Time)));
                // 開始時間と終了時間を求める
                DateTime beginTime = timeline[0];
                DateTime beginDate = beginTime.Date;
                DateTime endTime = timeline[timeline.Count - 1];
                if (!beginDateTime.HasValue) {
                    // Default start is the grid slot holding the earliest sample of any storage,
                    // so all host series share the same first point.
                    for (DateTime checkTime = timeline[0].Date; checkTime <= timeline[timeline.Count - 1]; checkTime = checkTime.AddSeconds(samplingInterval)) {
                        if (timeline[0] < checkTime.AddSeconds(samplingInterval)) {
                            beginDate = checkTime;
                            break;
                        }
                    }
                } else {
                    beginDate = beginDateTime.Value;
                }
                if (endDateTime.HasValue) {
                    endTime = endDateTime.Value;
                }
                // 計測時間にあわせて配置する
                int dataIndex = 0;
                // Same slot walk as in CreatePerformaceSeries: midnight-anchored, from the slot
                // containing beginDate through endTime inclusive.
                for (DateTime date = beginDate.Date; date <= endTime; date = date.AddSeconds(samplingInterval)) {
                    if (date <= beginDate.AddSeconds(-samplingInterval)) {
                        continue;
                    }
                    DateTime nextTime = date.AddSeconds(samplingInterval);
                    if (chartData.BeginTime > date) {
                        chartData.BeginTime = date;
                    }
                    if (chartData.EndTime < date) {
                        chartData.EndTime = date;
                    }
                    // 値を検索する
                    double value = 0.0;
                    int valueCount = 0;
                    for (; dataIndex < data.Count; ++dataIndex) {
                        if (date <= data[dataIndex].Time && data[dataIndex].Time < nextTime) {
                            // Converts each row to percent used. Example: FreeSpace 30, Capacity
                            // 120 gives 100 − 25 = 75.
                            value += 100.0 - 100.0 * data[dataIndex].FreeSpace / data[dataIndex].Capacity;
                            valueCount++;
                            continue;
                        }
                        if (date <= data[dataIndex].Time) {
                            break;
                        }
                    }
                    // DataPointを作成する
                    double yValue = 0;
                    if (valueCount > 0) {
                        yValue = value / valueCount;
                    }
                    DataPoint dp = new DataPoint();
                    dp.SetValueXY(date, yValue);
                    if (SeriesToolTipsFormat != null)
                        dp.ToolTip = string.Format(SeriesToolTipsFormat, date, yValue);
                    chartData.ChartSeries.Points.Add(dp);
                }
                // Add throws ArgumentException on a repeated key, which only a caller storage list
                // with a repeated name can produce.
                retVal.Add(chartKey, chartData);
            }
            return retVal;
        }

        /// <summary>
        /// ゲストストレージ - 空き容量チャート用の表データを作成する
        /// </summary>
        /// <param name="targetList">採取対象リスト</param>
        /// <param name="storageList">ドライブレター（ゲストの場合は /、ホストの場合は 物理ディスク）</param>
        /// <param name="beginDateTime">表示開始日時</param>
        /// <param name="endDateTime">表示終了日時</param>
        /// <param name="samplingInterval">サンプリング間隔</param>
        /// <returns>ゲストストレージ - 空き容量チャート用の表データ（Dictionary）、失敗：null</returns>
        public Dictionary<StorageChartKey, ChartData> CreateGuestStrageSeries(List<string> targetList = null,
            List<string> storageList = null,
            DateTime? beginDateTime = null,
            DateTime? endDateTime = null,
            int samplingInterval = 0) {
            // 変数を初期化する
            Dictionary<StorageChartKey, ChartData> retVal = new Dictionary<StorageChartKey, ChartData>();
            // Same back-alignment to the midnight-anchored grid as in the other builders.
            DateTime? tempBeginDateTime = beginDateTime;
            if (beginDateTime.HasValue && samplingInterval > 0) {
                DateTime checkTime = beginDateTime.Value.Date;
                while (true) {
                    if (beginDateTime.Value < checkTime) {
                        tempBeginDateTime = checkTime.AddSeconds(-samplingInterval);
                        break;
                    }
                    checkTime = checkTime.AddSeconds(samplingInterval);
                }
            }

            // ストレージデータ一覧を取得する
            List<ArchiveDb.Storage> guestItems = Archive.GetGuestStorageTimelines(targetList, tempBeginDateTime, endDateTime);
            // Null from the archive is passed on as failure.
            if (guestItems == null) {
                return null;
            }
            // 採取対象リストが存在しない場合は作成する
            if (targetList == null) {
                targetList = new List<string>();
                foreach (var item in guestItems) {
                    if (!targetList.Contains(item.Target)) {
                        targetList.Add(item.Target);
                    }
                }
            }
            // ストレージリストが存在しない場合は作成する
            if (storageList == null) {
                storageList = new List<string>();
                foreach (var item in guestItems) {
                    if (!storageList.Contains(item.Name)) {
                        storageList.Add(item.Name);
                    }
                }
            }

            // 計測時間を作成する
            List<DateTime> timeline = new List<DateTime>();
            foreach (var item in guestItems) {
                if (!timeline.Contains(item.Time)) {
                    timeline.Add(item.Time);
                }
            }
            timeline.Sort();
            if (timeline.Count == 0) {
                return retVal;
            }
            if (samplingInterval <= 0) {
                samplingInterval = CalculateSamplingInterval(timeline);
                if (samplingInterval <= 0) {
                    return retVal;
                }
            }

            // ゲストストレージデータチャート用データを作成する
            foreach (var target in targetList) {
                foreach (var storage in storageList) {
                    // One series per target and storage pair, in list order.
                    StorageChartKey chartKey = new StorageChartKey(target, storage);
                    ChartData chartData = new ChartData();
                    chartData.ChartSeries = new Series();
                    chartData.ChartSeries.XValueType = ChartValueType.DateTime;
                    chartData.ChartSeries.YValueType = ChartValueType.Double;
                    chartData.SamplingInterval = samplingInterval;
                    chartData.BeginTime = DateTime.MaxValue;
                    chartData.EndTime = DateTime.MinValue;
                    // Rows for this target and name only, sorted by time for the forward-only slot
                    // scan.
                    List<ArchiveDb.Storage> data = guestItems.FindAll((obj) => (obj.Target == target && obj.Name == storage));
                    data.Sort((obj1, obj2) => (obj1.Time.CompareTo(obj2.Time)));
                    // 開始時間と終了時間を求める
                    DateTime beginTime = timeline[0];
                    DateTime beginDate = beginTime.Date;
                    DateTime endTime = timeline[timeline.Count - 1];
                    if (!beginDateTime.HasValue) {
                        // Default start is the slot holding the earliest sample across all guests,
                        // not just this pair.
                        for (DateTime checkTime = timeline[0].Date; checkTime <= timeline[timeline.Count - 1]; checkTime = checkTime.AddSeconds(samplingInterval)) {
                            if (timeline[0] < checkTime.AddSeconds(samplingInterval)) {
                                beginDate = checkTime;
                                break;
                            }
                        }
                    } else {
                        beginDate = beginDateTime.Value;
                    }
                    if (endDateTime.HasValue) {
                        endTime = endDateTime.Value;
                    }
                    // 計測時間にあわせて配置する
                    int dataIndex = 0;
                    // Same midnight-anchored slot walk as above.
                    for (DateTime date = beginDate.Date; date <= endTime; date = date.AddSeconds(samplingInterval)) {
                        if (date <= beginDate.AddSeconds(-samplingInterval)) {
                            continue;
                        }
                        DateTime nextTime = date.AddSeconds(samplingInterval);
                        if (chartData.BeginTime > date) {
                            chartData.BeginTime = date;
                        }
                        if (chartData.EndTime < date) {
                            chartData.EndTime = date;
                        }
                        // 値を検索する
                        double value = 0.0;
                        int valueCount = 0;
                        for (; dataIndex < data.Count; ++dataIndex) {
                            if (date <= data[dataIndex].Time && data[dataIndex].Time < nextTime) {
                                // Percent used, computed as in the host builder.
                                value += 100.0 - 100.0 * data[dataIndex].FreeSpace / data[dataIndex].Capacity;
                                valueCount++;
                                continue;
                            }
                            if (date <= data[dataIndex].Time) {
                                break;
                            }
                        }
                        // DataPointを作成する
                        double yValue = 0;
                        if (valueCount > 0) {
                            yValue = value / valueCount;
                        }
                        DataPoint dp = new DataPoint();
                        dp.SetValueXY(date, yValue);
                        if (SeriesToolTipsFormat != null) {
                            dp.ToolTip = string.Format(SeriesToolTipsFormat, date, yValue);
                        }
                        chartData.ChartSeries.Points.Add(dp);
                    }
                    // A repeated target or storage name in a caller list makes Add throw.
                    retVal.Add(chartKey, chartData);
                }
            }
            return retVal;
        }

        /// <summary>
        /// ハードウェアステータス - センサーグループチャート用の表データを作成する
        /// </summary>
        /// <param name="beginDateTime">表示開始日時</param>
        /// <param name="endDateTime">表示終了日時</param>
        /// <param name="samplingInterval">サンプリング間隔</param>
        /// <returns>ハードウェアステータス - センサーグループチャート用の表データ（Dictionary）、失敗：null</returns>
        public Dictionary<SensorChartKey, ChartData> CreateHardwareStatusSeries(DateTime? beginDateTime = null,
            DateTime? endDateTime = null,
            int samplingInterval = 0) {
            // 変数を初期化する
            Dictionary<SensorChartKey, ChartData> retVal = new Dictionary<SensorChartKey, ChartData>();
            // Same back-alignment to the midnight-anchored grid as in the other builders.
            DateTime? tempBeginDateTime = beginDateTime;
            if (beginDateTime.HasValue && samplingInterval > 0) {
                DateTime checkTime = beginDateTime.Value.Date;
                while (true) {
                    if (beginDateTime.Value < checkTime) {
                        tempBeginDateTime = checkTime.AddSeconds(-samplingInterval);
                        break;
                    }
                    checkTime = checkTime.AddSeconds(samplingInterval);
                }
            }

            // センサーデータ一覧を取得する
            Dictionary<DateTime, List<ArchiveDb.Hardware>> dataItems = Archive.GetHardwareTimelines(tempBeginDateTime, endDateTime);
            // Rows come grouped by sample time, one list per time key; null is passed on as
            // failure.
            if (dataItems == null) {
                return null;
            }

            // センサー情報一覧を作成する
            Dictionary<string, List<string>> sensorList = new Dictionary<string, List<string>>();
            // Only sensors that report a non-empty reading at least once are charted. They are
            // grouped by group name in first-seen order.
            foreach (var item in dataItems) {
                foreach (var data in item.Value) {
                    if (data.CurrentReading.Length == 0) {
                        continue;
                    }
                    if (!sensorList.ContainsKey(data.GroupName)) {
                        sensorList.Add(data.GroupName, new List<string>());
                    }
                    if (!sensorList[data.GroupName].Contains(data.Name)) {
                        sensorList[data.GroupName].Add(data.Name);
                    }
                }
            }

            // 計測時間を作成する
            List<DateTime> timeline = new List<DateTime>();
            // The dictionary keys are already distinct; they become the sorted timeline.
            foreach (var item in dataItems) {
                if (!timeline.Contains(item.Key)) {
                    timeline.Add(item.Key);
                }
            }
            timeline.Sort();
            if (timeline.Count == 0) {
                return retVal;
            }
            // Interval detection uses the dictionary's time keys, one per sample round.
            if (samplingInterval <= 0) {
                samplingInterval = CalculateSamplingInterval(timeline);
                if (samplingInterval <= 0) {
                    return retVal;
                }
            }

            // センサーデータチャート用データを作成する
            foreach (var list in sensorList) {
                // One series per sensor name within each group.
                foreach (var sensor in list.Value) {
                    SensorChartKey chartKey = new SensorChartKey(list.Key, sensor);
                    ChartData chartData = new ChartData();
                    chartData.ChartSeries = new Series();
                    chartData.ChartSeries.XValueType = ChartValueType.DateTime;
                    chartData.ChartSeries.YValueType = ChartValueType.Double;
                    chartData.SamplingInterval = samplingInterval;
                    chartData.BeginTime = DateTime.MaxValue;
                    chartData.EndTime = DateTime.MinValue;
                    List<ArchiveDb.Hardware> data = new List<ArchiveDb.Hardware>();
                    // Gathers this sensor's rows from every time bucket. The lookup by check
                    // cannot miss because timeline holds exactly the dictionary's keys. The rows
                    // are then sorted by their own Time before the slot scan.
                    foreach (DateTime check in timeline) {
                        List<ArchiveDb.Hardware> temp = dataItems[check];
                        List<ArchiveDb.Hardware> list2 = temp.FindAll((obj) => (obj.GroupName == list.Key && obj.Name == sensor));
                        data.AddRange(list2);
                    }
                    data.Sort((obj1, obj2) => (obj1.Time.CompareTo(obj2.Time)));
                    // 開始時間と終了時間を求める
                    DateTime beginTime = timeline[0];
                    DateTime beginDate = beginTime.Date;
                    DateTime endTime = timeline[timeline.Count - 1];
                    if (!beginDateTime.HasValue) {
                        // Default start is the slot holding the earliest sample time of any
                        // sensor.
                        for (DateTime checkTime = timeline[0].Date; checkTime <= timeline[timeline.Count - 1]; checkTime = checkTime.AddSeconds(samplingInterval)) {
                            if (timeline[0] < checkTime.AddSeconds(samplingInterval)) {
                                beginDate = checkTime;
                                break;
                            }
                        }
                    } else {
                        beginDate = beginDateTime.Value;
                    }
                    if (endDateTime.HasValue) {
                        endTime = endDateTime.Value;
                    }
                    // 計測時間にあわせて配置する
                    int dataIndex = 0;
                    // Same midnight-anchored slot walk as above.
                    for (DateTime date = beginDate.Date; date <= endTime; date = date.AddSeconds(samplingInterval)) {
                        if (date <= beginDate.AddSeconds(-samplingInterval)) {
                            continue;
                        }
                        DateTime nextTime = date.AddSeconds(samplingInterval);
                        if (chartData.BeginTime > date) {
                            chartData.BeginTime = date;
                        }
                        if (chartData.EndTime < date) {
                            chartData.EndTime = date;
                        }
                        // 値を検索する
                        double value = 0.0;
                        int valueCount = 0;
                        string sencorUnit;
                        for (; dataIndex < data.Count; ++dataIndex) {
                            if (date <= data[dataIndex].Time && data[dataIndex].Time < nextTime) {
                                // The reading text is turned into a number by
                                // Utils.HardwareValueFromCurrentReading; the unit it reports is
                                // not used.
                                value += Utils.HardwareValueFromCurrentReading(data[dataIndex].CurrentReading, out sencorUnit);
                                valueCount++;
                                continue;
                            }
                            if (date <= data[dataIndex].Time) {
                                break;
                            }
                        }
                        // DataPointを作成する
                        double yValue = 0;
                        if (valueCount > 0) {
                            yValue = value / valueCount;
                        }
                        DataPoint dp = new DataPoint();
                        dp.SetValueXY(date, yValue);
                        if (SeriesToolTipsFormat != null) {
                            dp.ToolTip = string.Format(SeriesToolTipsFormat, date, yValue);
                        }
                        chartData.ChartSeries.Points.Add(dp);
                    }
                    // Keys cannot repeat here because group and sensor names come from the rows
                    // without duplicates.
                    retVal.Add(chartKey, chartData);
                }
            }
            return retVal;
        }

        /// <summary>
        /// サンプリング間隔を計算する
        /// </summary>
        /// <param name="timeList">時刻リスト</param>
        /// <returns>サンプリング間隔</returns>
        private int CalculateSamplingInterval(List<DateTime> timeList) {
            // Fewer than two sample times give no gap to measure, so the default of 60 seconds is
            // returned.
            if (timeList.Count >= 2) {
                Dictionary<int, int> seconds = new Dictionary<int, int>();
                // checkTime starts at the first element, so the first gap recorded is always 0.
                DateTime checkTime = timeList[0];
                foreach (var time in timeList) {
                    // Gaps are truncated to whole seconds, for example 59.9 s counts as 59.
                    int sec = (int)((time - checkTime).TotalSeconds);
                    if (seconds.ContainsKey(sec)) {
                        seconds[sec] = seconds[sec] + 1;
                    } else {
                        seconds.Add(sec, 1);
                    }
                    checkTime = time;
                }
                // Sorting the counts puts the highest count last.
                List<int> values = new List<int>();
                foreach (var second in seconds.Values) {
                    values.Add(second);
                }
                values.Sort();
                // Returns the first gap, in the dictionary's enumeration order, whose count equals
                // the highest count and is not 0. Example: times 0, 60, 120, 300 s give gaps 0,
                // 60, 60, 180, counted {0:1, 60:2, 180:1}, so the result is 60. If only the 0 gap
                // reaches the highest count, nothing is returned here.
                foreach (var second in seconds) {
                    if (second.Value == values[values.Count - 1]) {
                        if (second.Key != 0) {
                            return second.Key;
                        }
                    }
                }
            }
            // Fallback of 60 seconds when there are too few times or no non-zero gap has the
            // highest count.
            return 60;
        }
    }
}
