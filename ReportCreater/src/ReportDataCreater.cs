/*
 * Builds the data behind a machine health report from an archive database. It produces per-watch
 * summaries and diagnoses, comparisons with earlier periods, detail charts, device and software
 * change lists, CPU peak moments, SQL Server figures, disk quotas and event log tallies. Public
 * Create methods read watch definitions, logs, WMI snapshots and event logs through _archiveDb,
 * reduce them with Summarize, Sampling and ToLineChartDataList, and return report-ready objects.
 * CreateReportSummaryData must fill its watch list and summary list in step, because the diagnosis
 * helpers find a summary by its watch's index. Most text comes from the Comment builder's
 * templates, and chart colours come from a per-instance cache, so a name keeps one colour across
 * charts.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ReportCreater
{

	/// <summary>
	/// Keeps only the comment builder, the archive reference and the colour cache between calls, so
	/// one instance can build several reports for different periods. Several public methods return
	/// null or false when the archive yields no data.
	/// </summary>
	class ReportDataCreater
	{
		/// <summary>
		/// Template source for every labelled string and for some unit symbols built here; it is
		/// assigned only inside the class.
		/// </summary>
		public CommentBuilder Comment{get;private set;}
		/// <summary>
		/// Source of the watch definitions, watch logs, NIC and disk lists, WMI snapshots, event
		/// logs and SQL Server table details read here.
		/// </summary>
		private ArchiveDb _archiveDb;
		/// <summary>
		/// Maps a series name to its chart colour. GetProcessDetailsColorFromString fills it on
		/// first request and nothing clears it, so a name keeps the same colour in every chart this
		/// instance draws.
		/// </summary>
		private Dictionary<string,Color> _processDetailColorMap = new Dictionary<string, Color>();

		/// <summary>
		/// Takes the archive to read from; the comment builder is created here so template lookups
		/// work before any Create call.
		/// </summary>
		public ReportDataCreater(ArchiveDb archiveDb)
		{
			Comment = new CommentBuilder();
			this._archiveDb = archiveDb;
		}

		/// <summary>
		/// Summarizes every watch that has log records in the period, then derives CPU, memory,
		/// virtual memory, disk and per-NIC diagnoses from those summaries. Returns null as soon as
		/// any archive query returns null or a summary cannot be built, so the caller gets either a
		/// complete result or nothing. Watches with no records in the period are left out of both
		/// watchInfoList and watchSummaryList.
		/// </summary>
		public ReportSummaryData CreateReportSummaryData(MachineInfo machineInfo, DateTime startDate, DateTime endDate)
		{
			ReportSummaryData ret = new ReportSummaryData(machineInfo, startDate, endDate);
			// The NIC and disk lists feed both the bandwidth caps below and the percentage
			// conversions in GetReportSummary.
			ret.nicInfoList = this._archiveDb.GetNicInfoList(machineInfo.InstanceId);
			if(ret.nicInfoList == null)
				return null;
			ret.diskInfoList = this._archiveDb.GetDiskInfoList(machineInfo.InstanceId);
			if(ret.diskInfoList == null)
				return null;

			List<WatchInfo> watchInfoList = this._archiveDb.GetWatchInfoList(machineInfo.InstanceId);
			if(watchInfoList == null)
				return null;

			// Speeds outside 0..NIC_SPEED_MAX are treated as unknown (0). A zero speed later
			// disables the bandwidth cap and the percentage conversion for that NIC.
			foreach(NicInfo nicInfo in ret.nicInfoList)
			{
				if (0 > nicInfo.Speed || NicInfo.NIC_SPEED_MAX < nicInfo.Speed)
				{
					nicInfo.Speed = 0;
				}
			}

			foreach(WatchInfo watchInfo in watchInfoList)
			{
				// Int64.MaxValue lets every record through. Outlier filtering is done locally
				// below, so the number of dropped records can be reported.
				List<WatchLogRec> watchLog = this._archiveDb.GetWatchLogRecList(watchInfo,startDate,endDate, Int64.MaxValue);
				if(watchLog == null)
					return null;
				if(watchLog.Count>0)
				{
					// Starts uncapped. Only Windows byte-rate counters whose NIC has a known
					// positive speed get a finite cap.
					long maxBandWidthOfNics = Int64.MaxValue;
					// Captures the NIC name between the parentheses of a Network Interface Bytes
					// Received/sec or Bytes Sent/sec counter path.
					Match m = Regex.Match(watchInfo.WatchObjectName,@"\\Network Interface\(([^)]+)\)\\Bytes ((Received)|(Sent))/sec");
					if(watchInfo.WatchKind=="Perf" && m.Success && watchInfo.WatchValueName=="CalculatedValue")
					{
						bool hit = false;
						string nicName = m.Groups[1].Value;
						// Tries an exact name match first. An exact match with zero speed still
						// sets hit, so the looser substring pass is skipped and the cap stays at
						// Int64.MaxValue.
						foreach(NicInfo nicInfo in ret.nicInfoList)
						{
							if(nicName==nicInfo.NicName)
							{
								hit = true;
								if (nicInfo.Speed > 0)
								{
									// The cap is twice the speed divided by 8. For example, a
									// speed of 1,000,000,000 gives 250,000,000, and every record
									// above that is discarded below.
									maxBandWidthOfNics = nicInfo.Speed * 2 / 8;
									break;
								}
							}
						}
						if(!hit)
						{
							// Used only when no NIC has the exact name. A match is either name
							// containing the other, and the first such NIC with a positive speed
							// sets the cap.
							foreach(NicInfo nicInfo in ret.nicInfoList)
							{
								if(nicName.IndexOf(nicInfo.NicName)>=0 || nicInfo.NicName.IndexOf(nicName)>=0)
								{
									hit = true;
									if (nicInfo.Speed > 0)
									{
										maxBandWidthOfNics = nicInfo.Speed * 2 / 8;
										break;
									}
								}
							}
						}
					}
					// Walks backwards so RemoveAt does not shift indices still to be visited. skip
					// counts the removed records and is stored on the summary.
					int skip=0;
					for(int i=watchLog.Count-1;i>=0;i--)
					{
						if(watchLog[i].ArchiveWatchValue > maxBandWidthOfNics)
						{
							skip++;
							watchLog.RemoveAt(i);
						}
					}

					// Added before the summary so watchInfoList and watchSummaryList stay
					// index-aligned. The early return below discards the whole result if the
					// summary cannot be built.
					ret.watchInfoList.Add(watchInfo);
					WatchSummary watchSummary = GetReportSummary(watchLog,machineInfo,watchInfo, ret.nicInfoList, ret.diskInfoList, startDate, endDate);
					if(watchSummary==null)
						return null;

					// For Current Bandwidth counters, the observed maximum replaces the matching
					// NIC's speed, but only when that speed is already positive. Watches later in
					// this loop see the new speed, so their bandwidth caps depend on watch order.
					m = Regex.Match(watchInfo.WatchObjectName,@"\\Network Interface\(([^)]+)\)\\Current Bandwidth");
					if (watchInfo.WatchKind == "Perf" && m.Success && watchInfo.WatchValueName == "CalculatedValue")
					{
						bool hit = false;
						string nicName = m.Groups[1].Value;
						foreach (NicInfo nicInfo in ret.nicInfoList)
						{
							if (nicName == nicInfo.NicName)
							{
								hit = true;
								if (nicInfo.Speed > 0)
								{
									// The maximum is truncated to a long; for example,
									// 999,999,999.6 becomes 999,999,999.
									nicInfo.Speed = (long)watchSummary.ValueMax;
									break;
								}
							}
						}
						if (!hit)
						{
							foreach (NicInfo nicInfo in ret.nicInfoList)
							{
								if (nicName.IndexOf(nicInfo.NicName) >= 0 || nicInfo.NicName.IndexOf(nicName) >= 0)
								{
									hit = true;
									if (nicInfo.Speed > 0)
									{
										nicInfo.Speed = (long)watchSummary.ValueMax;
										break;
									}
								}
							}
						}
					}

					watchSummary.SkipDataCount = skip;
					ret.watchSummaryList.Add(watchSummary);
				}
			}

			// The diagnoses run only after every summary exists, because they look up summaries by
			// watch index.
			ret.CpuDiagnosis = GetDiagnosisCpu(ret.watchInfoList, ret.watchSummaryList);
			ret.MemoryDiagnosis = GetDiagnosisMemory(ret.watchInfoList, ret.watchSummaryList);
			ret.VMemoryDiagnosis = GetDiagnosisVMemory(machineInfo, ret.watchInfoList, ret.watchSummaryList);
			ret.HddStressDiagnosis = GetDiagnosisHddStress(ret.watchInfoList, ret.watchSummaryList, ret.diskInfoList);
			// Adds one used-space diagnosis per disk, keyed by DeviceID. Disks with no matching
			// enabled watch are omitted.
			foreach(DiskInfo diskInfo in ret.diskInfoList)
			{
				DiagnosisData diagnosis = GetDiagnosisHddUsed(ret.watchInfoList, ret.watchSummaryList, diskInfo.DeviceID);
				if (diagnosis != null)
				{
					ret.HddUsedDiagnosisList.Add(diskInfo.DeviceID, diagnosis);
				}
			}
			// Collects the distinct NIC names in first-seen order, so each NIC is diagnosed once
			// below. Names come from Windows Perf counters, Windows Network utilization watches
			// and Linux network watches.
			foreach(WatchInfo watchInfo in ret.watchInfoList)
			{
				if(watchInfo.WatchKind == "Perf")
				{
					if(watchInfo.WatchValueName == "CalculatedValue")
					{
						Match m;
						string nicName=null;
						// Each pattern is tried in turn. When more than one matches, the last
						// successful one supplies the name.
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network Interface\(([^)]+)\)\\Bytes Received/sec");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network Interface\(([^)]+)\)\\Bytes Sent/sec");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network Interface\(([^)]+)\)\\Packets Received Errors");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network Interface\(([^)]+)\)\\Packets Outbound Errors");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						if(nicName!=null && !ret.NicNameList.Contains(nicName))
						{
							ret.NicNameList.Add(nicName);
						}
					}
				}
				else if(watchInfo.WatchKind == "Network")
				{
					if( watchInfo.WatchValueName == "% Network Utilization")
					{
						string nicName = watchInfo.WatchObjectName;
						if(!ret.NicNameList.Contains(nicName))
						{
							ret.NicNameList.Add(nicName);
						}
					}
				}
				else if(watchInfo.WatchKind == "LinuxNetwork")
				{
					if( watchInfo.WatchValueName == "Value")
					{
						Match m;
						string nicName=null;
						// Linux network counters use the \Network(name)\ path form instead of
						// Network Interface, with the same last-match-wins rule.
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network\(([^)]+)\)\\DevRecvBytes");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network\(([^)]+)\)\\DevTransBytes");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network\(([^)]+)\)\\DevRecvErrs");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						m = Regex.Match(watchInfo.WatchObjectName,@"\\Network\(([^)]+)\)\\DevTransErrs");
						if(m.Success)
						{
							nicName=m.Groups[1].Value;
						}
						if(nicName!=null && !ret.NicNameList.Contains(nicName))
						{
							ret.NicNameList.Add(nicName);
						}
					}
				}
			}
			// Each NIC gets up to five diagnoses. ContainsKey keeps a name from being added twice
			// to a map.
			foreach (string nicName in ret.NicNameList)
			{
				DiagnosisData diagnosis = GetDiagnosisNicUsedIn(ret.watchInfoList, ret.watchSummaryList, nicName);
				if (diagnosis != null && !ret.NicUsedInMap.ContainsKey(nicName))
				{
					ret.NicUsedInMap.Add(nicName, diagnosis);
				}
				diagnosis = GetDiagnosisNicUsedOut(ret.watchInfoList, ret.watchSummaryList, nicName);
				if (diagnosis != null && !ret.NicUsedOutMap.ContainsKey(nicName))
				{
					ret.NicUsedOutMap.Add(nicName, diagnosis);
				}
				diagnosis = GetDiagnosisNicUsed(ret.watchInfoList, ret.watchSummaryList, nicName);
				if (diagnosis != null && !ret.NicUsedTotalMap.ContainsKey(nicName))
				{
					ret.NicUsedTotalMap.Add(nicName, diagnosis);
				}
				diagnosis = GetDiagnosisNicErrsIn(ret.watchInfoList, ret.watchSummaryList, nicName);
				if (diagnosis != null && !ret.NicErrsInMap.ContainsKey(nicName))
				{
					ret.NicErrsInMap.Add(nicName, diagnosis);
				}
				diagnosis = GetDiagnosisNicErrsOut(ret.watchInfoList, ret.watchSummaryList, nicName);
				if (diagnosis != null && !ret.NicErrsOutMap.ContainsKey(nicName))
				{
					ret.NicErrsOutMap.Add(nicName, diagnosis);
				}
			}

			return ret;
		}
	
		/// <summary>
		/// Summarizes one watch's records with Summarize, then rescales the result for known
		/// counter kinds so it reads as a percentage or another unit. As a side effect it sets
		/// WatchUnitSymbol on the shared WatchInfo. Only the first matching branch applies, and
		/// unrecognized watches keep the raw summary. ValueLimit ends up as the capacity shown in
		/// text: MB for memory, Mbps for network, and the stored disk size for disks.
		/// </summary>
		private WatchSummary GetReportSummary(List<WatchLogRec> watchLog,MachineInfo machineInfo,WatchInfo watchInfo, List<NicInfo> nicInfoList, List<DiskInfo> diskInfoList, DateTime startDate, DateTime endDate)
		{
			WatchSummary batchSummary = Summarize(watchLog);
			if (watchInfo.WatchKind == "Memory" && watchInfo.WatchValueName == "Available Bytes")
			{
				// Available memory becomes percent used: (limit - average) / limit * 100. For
				// example, a limit of 8,589,934,592 and an average of 2,147,483,648 give 75. The
				// maximum used comes from the minimum available, so ValueMax is derived from
				// ValueMin.
				batchSummary.ValueLimit = machineInfo.VisibleMemorySize*1024;
				if (batchSummary.ValueLimit > 0)
				{
					// Results are clamped to 0..100, so readings above the limit or below zero
					// stay within the percentage range.
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueMin) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					// Without a known memory size no percentage can be computed, so the limit and
					// average are zeroed while ValueMax keeps its raw value.
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				// The limit is reported in MB; for example, 8,589,934,592 / 1,048,576 = 8192.
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "Disk" && watchInfo.WatchValueName == "FreeSpace")
			{
				// Disk capacity is found by DeviceID. If no disk matches, the limit is not set
				// here and the percentage step is skipped unless it is already positive.
				foreach (DiskInfo disk in diskInfoList)
				{
					if (watchInfo.WatchObjectName == disk.DeviceID)
					{
						batchSummary.ValueLimit = disk.Size;
						break;
					}
				}
				if (batchSummary.ValueLimit > 0)
				{
					// Free space becomes percent used in the same way as memory. ValueLimit stays
					// in the disk's own size units, which GetDiagnosisHddUsed formats as GB or MB.
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueMin) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "Disk" && watchInfo.WatchValueName == "PercentFreeSpace")
			{
				foreach (DiskInfo disk in diskInfoList)
				{
					if (watchInfo.WatchObjectName == disk.DeviceID)
					{
						batchSummary.ValueLimit = disk.Size;
						break;
					}
				}
				if (batchSummary.ValueLimit > 0)
				{
					// PercentFreeSpace is already a percentage, so used is 100 minus free, and the
					// disk size only decides whether the conversion runs. For example, an average
					// free of 30 gives 70, and a minimum free of 10 gives a maximum used of 90.
					batchSummary.ValueAvarage = 100 - batchSummary.ValueAvarage;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = 100 - batchSummary.ValueMin;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "Network" && watchInfo.WatchValueName == "% Network Utilization")
			{
				// % Network Utilization is already a percentage, so only the speed is turned into
				// Mbps for the label; for example, 1,000,000,000 becomes 1000.
				foreach (NicInfo nic in nicInfoList)
				{
					if (nic.NicName == watchInfo.WatchObjectName)
					{
						batchSummary.ValueLimit = nic.Speed;
						break;
					}
				}
				batchSummary.ValueLimit /= 1000000;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "Perf" && Regex.IsMatch(watchInfo.WatchObjectName, @"\\Network Interface\([^)]+\)\\Bytes ((Received)|(Sent))/sec") && watchInfo.WatchValueName == "CalculatedValue")
			{
				// Uses the same NIC lookup as the bandwidth cap: exact name first, then substring,
				// taking the first positive speed.
				Match m = Regex.Match(watchInfo.WatchObjectName, @"\\Network Interface\(([^)]+)\)\\Bytes ((Received)|(Sent))/sec");
				if (m.Success)
				{
					bool hit = false;
					string nicName = m.Groups[1].Value;
					foreach (NicInfo nic in nicInfoList)
					{
						if (nicName == nic.NicName)
						{
							hit = true;
							if (nic.Speed > 0)
							{
								batchSummary.ValueLimit = nic.Speed;
								break;
							}
						}
					}
					if (!hit)
					{
						foreach (NicInfo nic in nicInfoList)
						{
							if (nicName.IndexOf(nic.NicName) >= 0 || nic.NicName.IndexOf(nicName) >= 0)
							{
								hit = true;
								if (nic.Speed > 0)
								{
									batchSummary.ValueLimit = nic.Speed;
									break;
								}
							}
						}
					}
				}
				// The speed divided by 8 gives bytes per second, and byte rates become a percent
				// of that. For example, a speed of 100,000,000 gives 12,500,000 bytes/sec, so an
				// average of 1,250,000 becomes 10%.
				long bytespersec = batchSummary.ValueLimit/8;
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = 1.0 * batchSummary.ValueAvarage / bytespersec * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (batchSummary.ValueMax) / bytespersec * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}

					watchInfo.WatchUnitSymbol = "%";
				}
				else {
					// Without a speed, the byte rates are shown as Mbps instead by dividing by
					// 131,072 (1024*1024/8); for example, 1,310,720 becomes 10.
					batchSummary.ValueMax = batchSummary.ValueMax / (1024 * 1024 / 8);
					batchSummary.ValueMin = batchSummary.ValueMin / (1024 * 1024 / 8);
					batchSummary.ValueAvarage = batchSummary.ValueAvarage / (1024 * 1024 / 8);
					watchInfo.WatchUnitSymbol = "Mbps";
				}
				// The speed is turned into Mbps for the label in either case; 0 stays 0.
				batchSummary.ValueLimit /= 1000000;
			}
			else if (watchInfo.WatchKind == "Perf" && Regex.IsMatch(watchInfo.WatchObjectName, @"\\Network Interface\([^)]+\)\\Packets ((Received)|(Outbound)) Errors") && watchInfo.WatchValueName == "CalculatedValue")
			{
				// Error counters are reported as increases per day over the inclusive period. A
				// period from the 1st to the 7th counts as 7 days, so a DifferenceTotal of 14
				// averages 2.
				TimeSpan period = endDate - startDate + TimeSpan.FromDays(1);

				watchInfo.WatchUnitSymbol = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicLossItemUnitsString");
				batchSummary.ValueAvarage= batchSummary.DifferenceTotal / (period.TotalDays);
				// The maximum is the largest single-day increase, but never less than the daily
				// average.
				batchSummary.ValueMax = batchSummary.ValueAvarage;
				foreach(double d in batchSummary.DifferenceList.Values){
					batchSummary.ValueMax = Math.Max(batchSummary.ValueMax, d);
				}
			}
			else if (watchInfo.WatchKind == "LinuxCpu" && Regex.IsMatch(watchInfo.WatchObjectName, @"\\Processor\\LoadAverage((1)|(5)|(15))"))
			{
				// Load-average values are divided by 100 and labelled as a percentage.
				batchSummary.ValueAvarage /= 100;
				batchSummary.ValueMax /= 100;
				batchSummary.ValueMin /= 100;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxMemory" && watchInfo.WatchObjectName == "\\Memory\\MemFree")
			{
				// MemFree is converted exactly like Windows Available Bytes, including the MB
				// limit.
				batchSummary.ValueLimit = machineInfo.VisibleMemorySize*1024;
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueMin) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
					watchInfo.WatchUnitSymbol = "%";
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxMemory" && watchInfo.WatchObjectName == "\\Memory\\MemUsed")
			{
				// MemUsed is already a used amount, so the percentages are average / limit * 100
				// and maximum / limit * 100, without subtracting from the limit.
				batchSummary.ValueLimit = machineInfo.VisibleMemorySize*1024;
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueMax) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxMemory" && watchInfo.WatchObjectName == "\\Memory\\MemUsed%")
			{
				// MemUsed% is already a percentage, so only the limit is set, in MB, for the
				// memory label.
				batchSummary.ValueLimit = machineInfo.VisibleMemorySize*1024;
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxMemory" && watchInfo.WatchObjectName == "\\Memory\\SwapFree")
			{
				// Swap capacity is taken as virtual minus visible memory, both scaled by 1024. A
				// non-positive result zeroes the limit and the average.
				batchSummary.ValueLimit = machineInfo.VirtualMemorySize*1024 - machineInfo.VisibleMemorySize*1024;
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueMin) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxMemory" && watchInfo.WatchObjectName == "\\Memory\\SwapUsed")
			{
				batchSummary.ValueLimit = machineInfo.VirtualMemorySize*1024 - machineInfo.VisibleMemorySize*1024;
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueMax) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxMemory" && watchInfo.WatchObjectName == "\\Memory\\SwapUsed%")
			{
				batchSummary.ValueLimit = machineInfo.VirtualMemorySize*1024 - machineInfo.VisibleMemorySize*1024;
				batchSummary.ValueLimit /= 1024*1024;
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxDiskStress" && Regex.IsMatch(watchInfo.WatchObjectName, @"\\Disk\(.+\)\\IORequests") && Regex.IsMatch(watchInfo.WatchOptionValue,@"-Diff:[0-9]+"))
			{

				// The -Diff:N option gives an interval in seconds, and dividing by it turns a
				// per-interval count into a per-second rate. For example, 600 requests with
				// -Diff:60 gives 10.
				Match m;
				string seconds;
				m = Regex.Match(watchInfo.WatchOptionValue, @"-Diff:([0-9]+)");
				if (m.Success)
				{
					seconds = m.Groups[1].Value;
					batchSummary.ValueAvarage /= double.Parse(seconds);
					batchSummary.ValueMax /= double.Parse(seconds);
					batchSummary.ValueMin /= double.Parse(seconds);
				}
				watchInfo.WatchUnitSymbol = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemUnitsStringLinux");
			}
			else if (watchInfo.WatchKind == "LinuxDisk" && watchInfo.WatchValueName == "MBFree")
			{
				// Linux MBFree and PercentFree are converted like Windows FreeSpace and
				// PercentFreeSpace, matching the disk by DeviceID.
				foreach (DiskInfo disk in diskInfoList)
				{
					if (watchInfo.WatchObjectName == disk.DeviceID)
					{
						batchSummary.ValueLimit = disk.Size;
						break;
					}
				}
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueAvarage) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					else if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = (1.0 * (batchSummary.ValueLimit - batchSummary.ValueMin) / batchSummary.ValueLimit) * 100;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					else if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxDisk" && watchInfo.WatchValueName == "PercentFree")
			{
				foreach (DiskInfo disk in diskInfoList)
				{
					if (watchInfo.WatchObjectName == disk.DeviceID)
					{
						batchSummary.ValueLimit = disk.Size;
						break;
					}
				}
				if (batchSummary.ValueLimit > 0)
				{
					batchSummary.ValueAvarage = 100 - batchSummary.ValueAvarage;
					if (batchSummary.ValueAvarage < 0)
					{
						batchSummary.ValueAvarage = 0;
					}
					if (batchSummary.ValueAvarage > 100)
					{
						batchSummary.ValueAvarage = 100;
					}
					batchSummary.ValueMax = 100 - batchSummary.ValueMin;
					if (batchSummary.ValueMax < 0)
					{
						batchSummary.ValueMax = 0;
					}
					if (batchSummary.ValueMax > 100)
					{
						batchSummary.ValueMax = 100;
					}
				}
				else
				{
					batchSummary.ValueLimit = 0;
					batchSummary.ValueAvarage = 0;
				}
				watchInfo.WatchUnitSymbol = "%";
			}
			else if (watchInfo.WatchKind == "LinuxNetwork")
			{
				Match m;
				// The loop only requires the NIC list to be non-empty. Its body does not use nic
				// and breaks after the first pass in which the -Diff number is found.
				foreach (NicInfo nic in nicInfoList)
				{
					if (Regex.IsMatch(watchInfo.WatchObjectName, @"\\Network\([^)]+\)\\Dev((Recv)|(Trans))Bytes") && Regex.IsMatch(watchInfo.WatchOptionValue, @".*-Diff:.+") )
					{
						m = Regex.Match(watchInfo.WatchOptionValue, @"-Diff:([0-9]+)");
						if (m.Success)
						{
							string seconds = m.Groups[1].Value;
							// Dividing by seconds * 1,000,000 / 8 gives Mbps. For example,
							// 750,000,000 bytes over -Diff:60 is divided by 7,500,000 to give 100.
							batchSummary.ValueAvarage /= double.Parse(seconds) * 1000 * 1000 / 8;
							batchSummary.ValueMax /= double.Parse(seconds) * 1000 * 1000 / 8;
							batchSummary.ValueMin /= double.Parse(seconds) * 1000 * 1000 / 8;
							// The speed comes from GetLinuxNicSpeed in Mbps. With a positive speed
							// the rates become a percent of it; otherwise they stay in Mbps.
							batchSummary.ValueLimit = GetLinuxNicSpeed(nicInfoList, watchInfo.WatchObjectName) / 1000000;
							if (batchSummary.ValueLimit > 0)
							{
								batchSummary.ValueAvarage = 1.0 * (batchSummary.ValueAvarage) / batchSummary.ValueLimit * 100;

								if (batchSummary.ValueAvarage < 0)
								{
									batchSummary.ValueAvarage = 0;
								}
								if (batchSummary.ValueAvarage > 100)
								{
									batchSummary.ValueAvarage = 100;
								}
								batchSummary.ValueMax = (batchSummary.ValueMax) / batchSummary.ValueLimit * 100;
								if (batchSummary.ValueMax < 0)
								{
									batchSummary.ValueMax = 0;
								}
								if (batchSummary.ValueMax > 100)
								{
									batchSummary.ValueMax = 100;
								}

								watchInfo.WatchUnitSymbol = "%";
							}
							else
							{
								watchInfo.WatchUnitSymbol = "Mbps";
							}
							break;
						}
					}
				}
				foreach (NicInfo nic in nicInfoList)
				{
					if (Regex.IsMatch(watchInfo.WatchObjectName, @"\\Network\([^)]+\)\\Dev((Recv)|(Trans))Errs") && watchInfo.WatchOptionValue.Length==0)
					{
						m = Regex.Match(watchInfo.WatchOptionValue, @"-Diff:([0-9]+)");
						if (m.Success)
						{
							string seconds = m.Groups[1].Value;
							batchSummary.ValueAvarage /= double.Parse(seconds)/(3600*24);
						}
						// Linux error counters use the same per-day increase over the inclusive
						// period as the Windows error counters.
						TimeSpan period = endDate - startDate + TimeSpan.FromDays(1);
						batchSummary.ValueAvarage= batchSummary.DifferenceTotal / (period.TotalDays);
						batchSummary.ValueMax = batchSummary.ValueAvarage;
						foreach(double d in batchSummary.DifferenceList.Values){
							batchSummary.ValueMax = Math.Max(batchSummary.ValueMax, d);
						}
						watchInfo.WatchUnitSymbol = "件/日";
						break;
					}
				}
			}

			return batchSummary;

		}

		/// <summary>
		/// Finds the speed of the NIC named inside \Network(...)\ in a Linux counter path, trying
		/// the exact name first, then a name that contains or is contained in it. Returns 0 when
		/// the path does not match or no NIC is found, and callers treat 0 as unknown speed.
		/// </summary>
		private long GetLinuxNicSpeed(List<NicInfo> nicInfoList, string watchObjectName)
		{
			Match m = Regex.Match(watchObjectName, @"\\Network\(([^)]+)\)\\");
			if (m.Success)
			{
				string nicName = m.Groups[1].Value;
				foreach (NicInfo nic in nicInfoList)
				{
					if (nicName == nic.NicName)
					{
						return nic.Speed;
					}
				}
				foreach (NicInfo nic in nicInfoList)
				{
					if (nicName.IndexOf(nic.NicName) >= 0 || nic.NicName.IndexOf(nicName) >= 0)
					{
						return nic.Speed;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Uses the Windows total processor time watch, falling back to Linux 1-, 5- and then
		/// 15-minute load averages. Returns null if none of them has a summary. The diagnosis value
		/// is the period average, already rescaled by GetReportSummary.
		/// </summary>
		protected DiagnosisData GetDiagnosisCpu(List<WatchInfo> watchInfoList,List<WatchSummary> watchSummaryList)
		{
			//CPU Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"CPU"	,"_Total"						,"% Processor Time"	,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxCpu"	,@"\Processor\LoadAverage1"		,	"Value"	,"");
				watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
				if (watchInfo == null || watchSummary == null)
				{
					watchInfo = GetWatchInfo(watchInfoList	,"LinuxCpu"	,@"\Processor\LoadAverage5"		,	"Value"	,"");
					watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
					if (watchInfo == null || watchSummary == null)
					{
						watchInfo = GetWatchInfo(watchInfoList	,"LinuxCpu"	,@"\Processor\LoadAverage15"		,	"Value"	,"");
						watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
					}
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				// The template receives the average and the unit symbol that was set while
				// summarizing.
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemStateFormat"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Prefers Windows Available Bytes, then Linux MemUsed%, MemUsed and MemFree, all of which
		/// GetReportSummary turned into percent used. The text also shows ValueLimit in MB.
		/// </summary>
		protected DiagnosisData GetDiagnosisMemory(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList)
		{
			//Memory Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Memory"	,""						,"Available Bytes"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxMemory"	,@"\Memory\MemUsed%"			,	@"Value"	,"");
				watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
				if (watchInfo == null || watchSummary == null)
				{
					watchInfo = GetWatchInfo(watchInfoList	,"LinuxMemory"	,@"\Memory\MemUsed"				,	@"Value"	,"");
					watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
					if (watchInfo == null || watchSummary == null)
					{
						watchInfo = GetWatchInfo(watchInfoList	,"LinuxMemory"	,@"\Memory\MemFree"				,	@"Value"	,"");
						watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
					}
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemStateFormat"), watchSummary.ValueLimit, "MB", watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}

			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Prefers the Windows committed-bytes percentage, then Linux SwapUsed%, SwapUsed and
		/// SwapFree. Returns null when none of them has a summary.
		/// </summary>
		protected DiagnosisData GetDiagnosisVMemory(MachineInfo machineInfo,List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList)
		{
			//Virtual Memory Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Perf"	,"\\Memory\\% Committed Bytes In Use"						,"CalculatedValue"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxMemory"	,@"\Memory\SwapUsed%"			,	@"Value"	,"");
				watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
				if (watchInfo == null || watchSummary == null)
				{
					watchInfo = GetWatchInfo(watchInfoList	,"LinuxMemory"	,@"\Memory\SwapUsed"			,	@"Value"	,"");
					watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
					if (watchInfo == null || watchSummary == null)
					{
						watchInfo = GetWatchInfo(watchInfoList	,"LinuxMemory"	,@"\Memory\SwapFree"			,	@"Value"	,"");
						watchSummary = GetWatchSummary(watchInfoList,watchSummaryList,watchInfo);
					}
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemStateFormat"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}
			
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Prefers the Windows _Total disk-time watch. Otherwise it walks the disks and, for each,
		/// tries Linux IORequests watches named first by the device name with its trailing digits
		/// removed, then by the full device name. Each name is tried with -Diff intervals of 1, 60,
		/// 3600 and 86400 seconds, and the first disk that yields a summary decides the result.
		/// </summary>
		protected DiagnosisData GetDiagnosisHddStress(List<WatchInfo> watchInfoList,List<WatchSummary> watchSummaryList,List<DiskInfo> diskInfoList)
		{
			//Hdd Stress
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"DiskStress"	,"_Total"											,"% Disk Time"				,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if(watchInfo!=null && watchSummary!=null)
			{
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemStateFormat"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}
			if(watchInfo==null || watchSummary==null)
			{
				foreach (DiskInfo diskInfo in diskInfoList)
				{
					string diskName = diskInfo.DeviceID;
					// The lazy match keeps everything before the first run of digits. For example,
					// /dev/sda1 gives /dev/sda, so a partition is first tried under its whole-disk
					// name.
					Match m = Regex.Match(diskName, @"(.+?)[0-9]+");
					if (m.Success)
					{
						diskName = m.Groups[1].Value;
						watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:1");
						watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
						if (watchInfo == null || watchSummary == null)
						{
							watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:60");
							watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
							if (watchInfo == null || watchSummary == null)
							{
								watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:3600");
								watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
								if (watchInfo == null || watchSummary == null)
								{
									watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:86400");
									watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
								}
							}
						}
					}
					else
					{
						// A device name without digits goes straight to the full-name attempts.
						watchInfo = null;
						watchSummary = null;
					}
					if (watchInfo == null || watchSummary == null)
					{
						diskName = diskInfo.DeviceID;
						watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:1");
						watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
						if (watchInfo == null || watchSummary == null)
						{
							watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:60");
							watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
							if (watchInfo == null || watchSummary == null)
							{
								watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:3600");
								watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
								if (watchInfo == null || watchSummary == null)
								{
									watchInfo = GetWatchInfo(watchInfoList	, "LinuxDiskStress", @"\Disk(" + diskName + @")\IORequests", "Value", @"-Diff:86400");
									watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
								}
							}
						}
					}
					if (watchInfo != null && watchSummary != null)
					{
						// The /dev/ prefix is dropped from the disk name shown in the text.
						text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemStateFormatLinux"),diskName.Replace("/dev/","") ,watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
						diag = watchSummary.ValueAvarage;
						break;
					}
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Looks up the used-space watch for one disk in this order: Windows FreeSpace,
		/// PercentFreeSpace, Linux MBFree, then PercentFree. Returns null when none of them has a
		/// summary.
		/// </summary>
		protected DiagnosisData GetDiagnosisHddUsed(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList, string diskName)
		{
			//Hdd Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Disk"				,diskName	,"FreeSpace"				,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"Disk"			,diskName	,"PercentFreeSpace"			,"");
				watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			}
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxDisk"	,diskName	,"MBFree"				,"");
				watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
				if (watchInfo == null || watchSummary == null)
				{
					watchInfo = GetWatchInfo(watchInfoList	,"LinuxDisk"	,diskName	,"PercentFree"			,"");
					watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				string vuw = "";
				long vu = 0;
				// Capacity is shown in GB from 1 GiB upward and in MB below that, using integer
				// division. For example, 500,107,862,016 gives 465 GB.
				if (watchSummary.ValueLimit >= 1024 * 1024 * 1024)
				{
					vuw = "GB";
					vu = watchSummary.ValueLimit / (1024 * 1024 * 1024);
				}
				else
				{
					vuw = "MB";
					vu = watchSummary.ValueLimit / (1024 * 1024);
				}
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemStateFormat"), vu, vuw, watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}

			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Builds the received-traffic diagnosis for one NIC from Windows Bytes Received/sec first,
		/// then Linux DevRecvBytes at -Diff 1, 60, 3600 and 86400. The second template, which has
		/// no limit, is used when the NIC speed was unknown; in that case the average is in Mbps
		/// rather than percent.
		/// </summary>
		protected DiagnosisData GetDiagnosisNicUsedIn(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList, string nicName)
		{
			//Nic Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Perf"	,"\\Network Interface("+nicName+")\\Bytes Received/sec"	,"CalculatedValue"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevRecvBytes"	,"Value"			,@"-Diff:1");
				watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
				if (watchInfo == null || watchSummary == null)
				{
					watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevRecvBytes"	,"Value"			,@"-Diff:60");
					watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
					if (watchInfo == null || watchSummary == null)
					{
						watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevRecvBytes"	,"Value"			,@"-Diff:3600");
						watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
						if (watchInfo == null || watchSummary == null)
						{
							watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevRecvBytes"	,"Value"			,@"-Diff:86400");
							watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
						}
					}
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				if (watchSummary.ValueLimit > 0)
				{
					text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemStateFormat"), watchSummary.ValueLimit, "Mbps", watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				}
				else
				{
					text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemStateFormat2"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				}
				diag = watchSummary.ValueAvarage;
			}
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Same as GetDiagnosisNicUsedIn but for sent traffic, using Bytes Sent/sec and
		/// DevTransBytes.
		/// </summary>
		protected DiagnosisData GetDiagnosisNicUsedOut(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList, string nicName)
		{
			//Nic Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Perf"	,"\\Network Interface("+nicName+")\\Bytes Sent/sec"	,"CalculatedValue"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevTransBytes"	,"Value"			,@"-Diff:1");
				watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
				if (watchInfo == null || watchSummary == null)
				{
					watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevTransBytes"	,"Value"			,@"-Diff:60");
					watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
					if (watchInfo == null || watchSummary == null)
					{
						watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevTransBytes"	,"Value"			,@"-Diff:3600");
						watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
						if (watchInfo == null || watchSummary == null)
						{
							watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevTransBytes"	,"Value"			,@"-Diff:86400");
							watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
						}
					}
				}
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				if (watchSummary.ValueLimit > 0)
				{
					text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemStateFormat"), watchSummary.ValueLimit, "Mbps", watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				}
				else
				{
					text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemStateFormat2"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				}
				diag = watchSummary.ValueAvarage;
			}
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Reads only the Network-kind utilization watch, with no fallback, so a NIC without such a
		/// watch gets null here.
		/// </summary>
		protected DiagnosisData GetDiagnosisNicUsed(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList, string nicName)
		{
			//Nic Used
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Network"	,nicName	,"% Network Utilization"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				if (watchSummary.ValueLimit > 0)
				{
					text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemStateFormat"), watchSummary.ValueLimit, "Mbps", watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				}
				else
				{
					text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemStateFormat2"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				}
				diag = watchSummary.ValueAvarage;
			}

			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Builds the received-error diagnosis from the Windows Packets Received Errors counter, or
		/// from Linux DevRecvErrs with an empty option. The value is the per-day increase computed
		/// in GetReportSummary.
		/// </summary>
		protected DiagnosisData GetDiagnosisNicErrsIn(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList, string nicName)
		{
			//Nic Errs
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Perf"	,"\\Network Interface("+nicName+")\\Packets Received Errors"	,"CalculatedValue"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevRecvErrs"	,"Value"			,@"");
				watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemStateFormat"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Same as GetDiagnosisNicErrsIn but for outbound errors, using Packets Outbound Errors and
		/// DevTransErrs.
		/// </summary>
		protected DiagnosisData GetDiagnosisNicErrsOut(List<WatchInfo> watchInfoList, List<WatchSummary> watchSummaryList, string nicName)
		{
			//Nic Errs
			WatchInfo watchInfo = GetWatchInfo(watchInfoList	,"Perf"	,"\\Network Interface("+nicName+")\\Packets Outbound Errors"	,"CalculatedValue"			,"");
			WatchSummary watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			string text = null;
			double diag = 0;
			if (watchInfo == null || watchSummary == null)
			{
				watchInfo = GetWatchInfo(watchInfoList	,"LinuxNetwork"	,@"\Network(" + nicName + @")\DevTransErrs"	,"Value"			,@"");
				watchSummary = GetWatchSummary(watchInfoList, watchSummaryList, watchInfo);
			}
			if (watchInfo == null || watchSummary == null)
			{
				return null;
			}
			if (watchInfo != null && watchSummary != null)
			{
				text = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemStateFormat"), watchSummary.ValueAvarage, watchInfo.WatchUnitSymbol);
				diag = watchSummary.ValueAvarage;
			}
			return new DiagnosisData(watchInfo, watchSummary, text, diag);
		}

		/// <summary>
		/// Builds summaries for the current period and the two before it, each found by
		/// GetLastTimesPeriod from the period after it, with a representative date label for each.
		/// Any period without data makes the whole comparison null.
		/// </summary>
		public ReportCheckuComparison CreateCheckupComparison(MachineInfo machineInfo,DateTime startDateCurrent,DateTime endDateCurrent)
		{
			ReportCheckuComparison rc = new ReportCheckuComparison();
			
			DateTime startDateLast;
			DateTime endDateLast;
			DateTime startDateBeforeLast;
			DateTime endDateBeforeLast;
			
			// The periods must be built in this order, because each earlier period is derived from
			// the dates of the one after it.
			rc.ReportSummaryDataCurrent = CreateReportSummaryData(machineInfo,startDateCurrent,endDateCurrent);
			if(rc.ReportSummaryDataCurrent == null)
				return null;
			rc.RepresentativeDateCurrent = GetRepresentativeDate(startDateCurrent,endDateCurrent);

			GetLastTimesPeriod(startDateCurrent,endDateCurrent,out startDateLast,out endDateLast);
			rc.ReportSummaryDataLast = CreateReportSummaryData(machineInfo,startDateLast,endDateLast);
			if(rc.ReportSummaryDataLast == null)
				return null;
			rc.RepresentativeDateLast = GetRepresentativeDate(startDateLast,endDateLast);

			GetLastTimesPeriod(startDateLast,endDateLast,out startDateBeforeLast,out endDateBeforeLast);
			rc.ReportSummaryDataBeforeLast = CreateReportSummaryData(machineInfo,startDateBeforeLast,endDateBeforeLast);
			if(rc.ReportSummaryDataBeforeLast == null)
				return null;
			rc.RepresentativeDateBeforeLast = GetRepresentativeDate(startDateBeforeLast,endDateBeforeLast);
			
			return rc;
		}

		/// <summary>
		/// Returns one entry per watch that has records in the period, each with a sampled line
		/// chart and a raw summary. Unlike CreateReportSummaryData, the bandwidth cap is passed to
		/// the archive query and no unit conversion is applied. It also loads the value-string
		/// dictionary into the caller's object.
		/// </summary>
		public List<ReportDetailData> CreateReportDetailData(MachineInfo machineInfo, DateTime startDate, DateTime endDate, WatchValueString reportWatchValueString)
		{
			reportWatchValueString._reportWatchValueStringDic = this._archiveDb.GetWatchValueString();
			List<ReportDetailData> dataList = new List<ReportDetailData>();
			List<WatchInfo> list = this._archiveDb.GetWatchInfoList(machineInfo.InstanceId);
			if(list==null)
				return null;

			foreach(WatchInfo watchInfo in list)
			{
				long maxBandWidthOfNics = Int64.MaxValue;
				if (watchInfo.WatchKind == "Perf" && Regex.IsMatch(watchInfo.WatchObjectName, @"\\Network Interface\([^)]+\)\\Bytes ((Received)|(Sent))/sec") && watchInfo.WatchValueName == "CalculatedValue")
				{
					List<NicInfo> l = this._archiveDb.GetNicInfoList(machineInfo.InstanceId);
					if (l != null)
					{
						foreach (NicInfo nic in l)
						{
							// Takes the first NIC with a positive speed whose name occurs in the
							// counter path after its first character. The cap is speed * 2 / 8, as
							// in the summary path.
							if (watchInfo.WatchObjectName.IndexOf(nic.NicName) > 0 && nic.Speed > 0)
							{
								maxBandWidthOfNics = nic.Speed * 2 / 8;
								break;
							}
						}
					}
				}
				List<WatchLogRec> watchLog = this._archiveDb.GetWatchLogRecList(watchInfo, startDate, endDate, maxBandWidthOfNics);
				if(watchLog==null)
					return null;
				if(watchLog.Count>0)
				{
					// Values are divided by the watch's scale, and disk stress values above 100
					// are clamped, before sampling onto the fixed interval grid.
					List<LineChartData> data = ToLineChartDataList(watchLog, watchInfo.WatchScale, watchInfo.WatchKind, watchInfo.WatchOptionValue);
					Sampling(startDate,endDate, Property.SamplingInterval, ref data);
					WatchSummary summary = Summarize(watchLog);
					if(summary == null)
						return null;
					ReportDetailData reportDetailData = new ReportDetailData();
					reportDetailData.watchInfo = watchInfo;
					reportDetailData.lineChartDataList = data;
					reportDetailData.watchSummary = summary;
					dataList.Add(reportDetailData);
				}
			}
			return dataList;
		}

		/// <summary>
		/// Reads a fixed list of WMI properties for the period, each labelled from the
		/// SystemBasicInfo templates. Keeps, in list order, only the properties the archive
		/// recorded at least once.
		/// </summary>
		public List<MachineBasicInfo> CreateMachineBasicInfoList(MachineInfo machineInfo, DateTime startDate, DateTime endDate)
		{
			List<MachineBasicInfo> temp = new List<MachineBasicInfo>()
			{
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "ItemComputerName"), @"root\CIMV2", @"Win32_OperatingSystem", "CSName"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "ItemOsName"), @"root\CIMV2", @"Win32_OperatingSystem", "Caption"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "ItemVersion"), @"root\CIMV2", @"Win32_OperatingSystem", "CSDVersion"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "ItemInstallDate"), @"root\CIMV2", @"Win32_OperatingSystem", "InstallDate", null, MachineBasicInfo.FormatType.Date),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "OsSerial"), @"root\CIMV2", @"Win32_OperatingSystem", "SerialNumber"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HardwareVendor"), @"root\CIMV2", @"Win32_ComputerSystem", "Manufacturer"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HardwareModel"), @"root\CIMV2", @"Win32_ComputerSystem", "Model"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HardwareType"), @"root\CIMV2", @"Win32_ComputerSystem", "SystemType"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HardwareSerial"), @"root\CIMV2", @"Win32_ComputerSystemProduct", "IdentifyingNumber"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "Processor"), @"root\CIMV2", @"Win32_Processor", "Name"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "Organization"), @"root\CIMV2", @"Win32_OperatingSystem", "Organization"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "User"), @"root\CIMV2", @"Win32_OperatingSystem", "RegisteredUser"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "PhysicalMemory"), @"root\CIMV2", @"Win32_OperatingSystem", "TotalVisibleMemorySize", "KB"),
				new MachineBasicInfo(Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "VirtualMemory"), @"root\CIMV2", @"Win32_OperatingSystem", "TotalVirtualMemorySize", "KB"),
			};
			List<MachineBasicInfo> ret = new List<MachineBasicInfo>();
			foreach(MachineBasicInfo n in temp)
			{
				// Both the value and the count are queried for each property; a property with
				// count 0 is omitted.
				n.Value=this._archiveDb.GetWmiValue(machineInfo.InstanceId, n.NamespaceName, n.ClassName, n.PropertyName, startDate, endDate);
				n.Count = this._archiveDb.GetWmiCount(machineInfo.InstanceId, n.NamespaceName, n.ClassName, n.PropertyName, startDate, endDate);
				if(n.Count>0)
					ret.Add(n);
			}
			return ret;
		}
		
		/// <summary>
		/// Compares two device lists from the archive, chosen by the final flag, over a window that
		/// starts one day before startDate. Entries only in the first list are marked ADD, entries
		/// in both NO_CAHNGE, and entries only in the second DELETE, using the type's own equality.
		/// The result is sorted by DeviceInfo's own ordering.
		/// </summary>
		public List<DeviceInfo> CreateDeviceInfoList(MachineInfo machineInfo, DateTime startDate, DateTime endDate)
		{
			startDate = startDate.AddDays(-1);
			List<DeviceInfo> ret = new List<DeviceInfo>();
			
			List<DeviceInfo> after  = this._archiveDb.GetDeviceInfoList(machineInfo.InstanceId, startDate, endDate, false);
			List<DeviceInfo> before = this._archiveDb.GetDeviceInfoList(machineInfo.InstanceId, startDate, endDate, true);
			
			foreach(DeviceInfo info in after)
			{
				if(before.Contains(info))
				{
					info.Flag=DeviceInfo.AddDelFlag.NO_CAHNGE;
				}
				else
				{
					info.Flag=DeviceInfo.AddDelFlag.ADD;
				}
				ret.Add(info);
			}
			foreach(DeviceInfo info in before)
			{
				// Checks against ret rather than before, so an entry already added from the first
				// list is not added twice.
				if(!ret.Contains(info))
				{
					info.Flag=DeviceInfo.AddDelFlag.DELETE;
					ret.Add(info);
				}
			}
			ret.Sort();
			return ret;
		}	
		
		/// <summary>
		/// Performs the same add, keep and delete comparison as CreateDeviceInfoList, for software
		/// entries.
		/// </summary>
		public List<SoftwareInfo> CreateSoftwareInfoList(MachineInfo machineInfo, DateTime startDate, DateTime endDate)
		{
			startDate = startDate.AddDays(-1);
			List<SoftwareInfo> ret = new List<SoftwareInfo>();
			
			List<SoftwareInfo> after  = this._archiveDb.GetSoftwareInfoList(machineInfo.InstanceId, startDate, endDate, false);
			List<SoftwareInfo> before = this._archiveDb.GetSoftwareInfoList(machineInfo.InstanceId, startDate, endDate, true);
			
			foreach(SoftwareInfo info in after)
			{
				if(before.Contains(info))
				{
					info.Flag=SoftwareInfo.AddDelFlag.NO_CAHNGE;
				}
				else
				{
					info.Flag=SoftwareInfo.AddDelFlag.ADD;
				}
				ret.Add(info);
			}
			foreach(SoftwareInfo info in before)
			{
				if(!ret.Contains(info))
				{
					info.Flag=SoftwareInfo.AddDelFlag.DELETE;
					ret.Add(info);
				}
			}
			ret.Sort();
			return ret;
		}	
		
		/// <summary>
		/// Finds device and software additions and removals by diffing consecutive archived
		/// snapshots of CIM_LogicalDevice and Win32_Product over the period plus the day before.
		/// Each change carries its snapshot date and an Add or Delete label. Duplicates by the
		/// types' equality are dropped, entries with an empty class or name are removed, and both
		/// lists are sorted. Without device snapshots, both lists come back empty and software is
		/// not queried.
		/// </summary>
		public void CreateDeviceSoftwareDiff(int instanceId,DateTime startDate,DateTime endDate,out List<DeviceInfo> deviceInfoList ,out List<SoftwareInfo> softwareInfoList ){
			deviceInfoList   = new List<DeviceInfo>();
			softwareInfoList = new List<SoftwareInfo>();
			
			WmiValueSetListList listList;
			listList = _archiveDb.GetGeneralWmiData(instanceId, @"root\CIMV2", @"CIM_LogicalDevice", startDate.AddDays(-1), endDate);
			if(listList==null || listList.ListMap.Count==0){
				return;
			}
			List<WmiDiffItem> addList,delList;
			DiffLists(listList.GetList(@"root\CIMV2", @"CIM_LogicalDevice"), out addList ,out delList);
			
			DeviceInfo info;
			foreach(WmiDiffItem item in addList){
				// Device entries have no user field from WMI, so the fourth value is a fixed
				// (N/A).
				info = new DeviceInfo(
					item.ValueSet.Map["CreationClassName"],
					item.ValueSet.Map["Name"],
					item.ValueSet.Map["Description"],
					(string)  "(N/A)",
					string.Format("{0} {1}", item.Date.ToString("MM/dd"), Comment.GetCommentTextString(CommentTemplate.Type.Device, "Add"))
				);
				info.Flag = DeviceInfo.AddDelFlag.ADD;
				if(!deviceInfoList.Contains(info))
					deviceInfoList.Add(info);
			}
			foreach(WmiDiffItem item in delList){
				info = new DeviceInfo(
					item.ValueSet.Map["CreationClassName"],
					item.ValueSet.Map["Name"],
					item.ValueSet.Map["Description"],
					(string)  "(N/A)",
					string.Format("{0} {1}", item.Date.ToString("MM/dd"), Comment.GetCommentTextString(CommentTemplate.Type.Device, "Delete"))
				);
				info.Flag = DeviceInfo.AddDelFlag.DELETE;
				if(!deviceInfoList.Contains(info))
					deviceInfoList.Add(info);
			}
			// Entries with an empty class name are removed only after duplicates have been
			// filtered.
			deviceInfoList = deviceInfoList.FindAll(
				delegate (DeviceInfo deviceInfo)
				{
					return deviceInfo.ClassName.Length>0;
				}
				);
			deviceInfoList.Sort();
			
			
			
			listList = _archiveDb.GetGeneralWmiData(instanceId, @"root\CIMV2", @"Win32_Product", startDate.AddDays(-1), endDate);
			if(listList==null || listList.ListMap.Count==0){
				return;
			}
			DiffLists(listList.GetList(@"root\CIMV2", @"Win32_Product"), out addList ,out delList);
			string userName;
			SoftwareInfo softwareInfo;
			foreach(WmiDiffItem item in addList){
				// The installing user is searched in event logs from one day before to one day
				// after the snapshot date.
				userName = GetWorkingUserFromEventLog(instanceId, item.ValueSet.Map["Name"], item.Date.AddDays(-1), item.Date.AddDays(1));
				
				softwareInfo = new SoftwareInfo(
					item.ValueSet.Map["Name"],
					item.ValueSet.Map["Vendor"],
					item.ValueSet.Map["Version"],
					userName,
					item.ValueSet.Map["InstallDate"],
					string.Format("{0} {1}", item.Date.ToString("MM/dd"), Comment.GetCommentTextString(CommentTemplate.Type.Software, "Add"))
				);
				softwareInfo.Flag = SoftwareInfo.AddDelFlag.ADD;
				if(softwareInfo.InstallDateDateTime>DateTime.MinValue){
					softwareInfo.Status = string.Format("{0} {1}", item.Date.ToString("MM/dd"), Comment.GetCommentTextString(CommentTemplate.Type.Software, "Add"));
				}
				if(!softwareInfoList.Contains(softwareInfo))
					softwareInfoList.Add(softwareInfo);
			}
			foreach(WmiDiffItem item in delList){
				userName = GetWorkingUserFromEventLog(instanceId, item.ValueSet.Map["Name"], item.Date.AddDays(-1), item.Date.AddDays(1));
				
				softwareInfo = new SoftwareInfo(
					item.ValueSet.Map["Name"],
					item.ValueSet.Map["Vendor"],
					item.ValueSet.Map["Version"],
					userName,
					item.ValueSet.Map["InstallDate"],
					string.Format("{0} {1}", item.Date.ToString("MM/dd"), Comment.GetCommentTextString(CommentTemplate.Type.Software, "Delete"))
				);
				softwareInfo.Flag = SoftwareInfo.AddDelFlag.DELETE;
				if(!softwareInfoList.Contains(softwareInfo))
					softwareInfoList.Add(softwareInfo);
			}
			softwareInfoList = softwareInfoList.FindAll(
				delegate (SoftwareInfo software)
				{
					return software.Name.Length>0;
				}
				);
			softwareInfoList.Sort();
		}
		
		/// <summary>
		/// One added or removed WMI instance, together with the archive time of the snapshot in
		/// which the change was seen.
		/// </summary>
		private class WmiDiffItem{
			public DateTime Date;
			public WmiValueSetListList.WmiValueSetList.WmiValueSet ValueSet;
			public WmiDiffItem(DateTime Date, WmiValueSetListList.WmiValueSetList.WmiValueSet ValueSet){
				this.Date=Date;
				this.ValueSet=ValueSet;
			}
		}
		/// <summary>
		/// Compares each snapshot with the one before it. An instance in the newer snapshot with no
		/// equal in the older one is an addition; one in the older snapshot with no equal in the
		/// newer one is a removal. Both are dated with the newer snapshot's time, so snapshots
		/// {x,y} then {y,z} give add z and delete x. Fewer than two snapshots give two empty lists.
		/// </summary>
		private void DiffLists(List<WmiValueSetListList.WmiValueSetList> wmiValueSetListList, out List<WmiDiffItem> addList, out List<WmiDiffItem> delList){
			addList = new List<WmiDiffItem>();
			delList = new List<WmiDiffItem>();
			if(wmiValueSetListList==null || wmiValueSetListList.Count<2){
				return;
			}
			WmiValueSetListList.WmiValueSetList last = null;
			foreach(WmiValueSetListList.WmiValueSetList list in wmiValueSetListList){
				if(last==null){
					last=list;
				}else{
					bool flag;
					bool flag2;
					foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet ValueSet in list.List){
						flag = false;
						foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet lastValueSet in last.List){
							flag2 = true;
							// Two value sets count as equal when every key of the newer one has
							// the same value in the older one; keys found only in the older one
							// are not compared.
							foreach(KeyValuePair<string, string> kv in ValueSet.Map){
								if(lastValueSet.Map[kv.Key]!=kv.Value){
									flag2 = false;
									break;
								}
							}
							if(flag2){
								flag = true;
								break;
							}
						}
						if(!flag){
							addList.Add(new WmiDiffItem(list.ArchiveTime, ValueSet));
						}
					}
					foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet lastValueSet in last.List){
						flag = false;
						foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet ValueSet in list.List){
							flag2 = true;
							foreach(KeyValuePair<string, string> kv in ValueSet.Map){
								if(lastValueSet.Map[kv.Key]!=kv.Value){
									flag2 = false;
									break;
								}
							}
							if(flag2){
								flag = true;
								break;
							}
						}
						if(!flag){
							delList.Add(new WmiDiffItem(list.ArchiveTime, lastValueSet));
						}
					}
					last=list;
				}
			}
		}
		/// <summary>
		/// Returns the user of the first event, across every log in the window, whose message
		/// contains the keyword, whose source is MsiInstaller and whose user is not SYSTEM; source
		/// and user are compared case-insensitively. Returns (N/A) when no event matches.
		/// </summary>
		private string GetWorkingUserFromEventLog(int instanceId,string keyword,DateTime startDate,DateTime endDate)
		{
			List<string> eventLogNameList = this._archiveDb.GetEventLogNameList(startDate, endDate);
			foreach(string eventLogName in eventLogNameList)
			{
				List<EventLogInfo> eventLogList = this._archiveDb.GetEventLogList(instanceId, eventLogName, startDate,endDate);
				if(eventLogList==null || eventLogList.Count==0)
					continue;
				foreach(EventLogInfo info in eventLogList){
					if(info.Message.Contains(keyword) && info.User.ToUpper()!="SYSTEM" && info.Source.ToUpper()=="MSIINSTALLER"){
						return info.User;
					}
				}
			}
			return "(N/A)";
		}

		/// <summary>
		/// Builds stacked CPU, memory and IO charts of the top processes plus a network chart, and
		/// picks up to six CPU peak moments with their top processes. Returns false, with every
		/// output null, when there is no process data. Peaks come from cutting the time range into
		/// about sixty windows, keeping the windows whose average total CPU exceeds the overall
		/// average, and taking the busiest snapshot in each.
		/// </summary>
		public bool CreateProcessDetailDataList(MachineInfo machineInfo, DateTime startDate, DateTime endDate,
		        out LineChart chartCpu,
		        out LineChart chartMemory,
		        out LineChart chartIo,
		        out LineChart chartNetwork,
		        out List<ProcessDetailInfoList> processDetailInfoListList)
		{
			chartCpu = null;
			chartMemory = null;
			chartIo = null;
			chartNetwork = null;
			processDetailInfoListList = null;
			
			// Each trace line carries the wall-clock time, so the log shows how long each stage
			// took.
			Logger.Trace("{0} GetProcessDetailDataList", DateTime.Now.ToString("HH:mm:ss.fff"));
			List<ProcessDataMap> processDataMapList = this._archiveDb.GetProcessDetailDataList(machineInfo.InstanceId, startDate, endDate);
			if(processDataMapList==null || processDataMapList.Count==0)
				return false;
			
			Logger.Trace("{0} GetProcessDetailLineChart CPU", DateTime.Now.ToString("HH:mm:ss.fff"));
			chartCpu = GetProcessDetailLineChart(startDate,endDate,processDataMapList,ProcessDetailChartType.CT_CPU);
			Logger.Trace("{0} GetProcessDetailLineChart MEMORY", DateTime.Now.ToString("HH:mm:ss.fff"));
			chartMemory = GetProcessDetailLineChart(startDate,endDate,processDataMapList,ProcessDetailChartType.CT_MEMORY);
			Logger.Trace("{0} GetProcessDetailLineChart IO", DateTime.Now.ToString("HH:mm:ss.fff"));
			chartIo = GetProcessDetailLineChart(startDate,endDate,processDataMapList,ProcessDetailChartType.CT_IO);
			Logger.Trace("{0} GetNetworkDataBytesChart", DateTime.Now.ToString("HH:mm:ss.fff"));
			// The network chart is built from watches, not process data, and is null when no
			// network utilization watch has records.
			chartNetwork = GetNetworkDataBytesChart(machineInfo,startDate,endDate);
			
			Logger.Trace("{0} Create CPU Used List", DateTime.Now.ToString("HH:mm:ss.fff"));
			// Total CPU per snapshot is the sum over processes, leaving out the _Total and Idle
			// entries.
			List<KeyValue<DateTime,double>> totalCpuValueList = new List<KeyValue<DateTime,double>>();
			processDataMapList.ForEach(
				delegate (ProcessDataMap data)
				{
					double tempCpuUsed = 0;
					foreach(KeyValuePair<string, ProcessDataMap.ProcessDataList> pair2 in data.Map)
					{
						if(pair2.Key != "_Total" && pair2.Key != "Idle")
						{
							tempCpuUsed += pair2.Value.GetTotalCpuUsed();
						}
					}
					totalCpuValueList.Add(new KeyValue<DateTime, double>(data.Date, tempCpuUsed));
				}
			);
			
			
			// Sorted by time so the window scan below can consume points with one forward index.
			totalCpuValueList.Sort(
				delegate (KeyValue<DateTime, double> data1, KeyValue<DateTime,double> data2)
				{
					return data1.Key > data2.Key ? 1 : data1.Key < data2.Key ? -1 : 0;
				}
			);
			
			
			Logger.Trace("{0} Calculate Average", DateTime.Now.ToString("HH:mm:ss.fff"));
			// The overall average ignores snapshots with a total of zero or less; for example,
			// totals 0, 40 and 60 average 50.
			double average = 0;
			int num=0;
			foreach(KeyValue<DateTime,double> value in totalCpuValueList)
			{
				if (value.Value > 0)
				{
					average += value.Value;
					num++;
				}
			}
			if(num >0)
			{
				average /= num;
			}
			
			
			Logger.Trace("{0} Calculate Max/Min Date", DateTime.Now.ToString("HH:mm:ss.fff"));
			// The list has one entry per snapshot, and the early return guarantees at least one.
			DateTime startTime = totalCpuValueList[0].Key;
			DateTime endTime = totalCpuValueList[totalCpuValueList.Count-1].Key;
			
			TimeSpan span = endTime-startTime;
			// The window length is the range in minutes divided by 60, truncated to whole minutes,
			// with a floor of one minute; for example, a 24-hour range gives 24-minute windows.
			span = new TimeSpan(0, (int)(span.TotalMinutes/60), 0);
			if (span.TotalMinutes < 1)
			{
				span = new TimeSpan(0, 1, 0);
			};
			
			
			Logger.Trace("{0} Calculate Over Average DateTime", DateTime.Now.ToString("HH:mm:ss.fff"));
			List<KeyValuePair<DateTime,double>> overAverageList = new List<KeyValuePair<DateTime, double>>();
			int index = 0;
			Predicate<ProcessDataMap> predicate = null;
			// index carries over between windows, so each point is counted in exactly one window.
			for(DateTime i = startTime; i<endTime; i+=span){
				double value = 0;
				int count = 0;
				for(;totalCpuValueList.Count > index && totalCpuValueList[index].Key < i+span;index++){
					value+=totalCpuValueList[index].Value;
					count++;
				}
				if(count>0)
					value/=count;
				
				if(value>average)
				{
					// The predicate is created once and reused. The delegate captures the loop
					// variable i itself, so it always filters by the current window.
					if (predicate == null)
					{
						predicate = new Predicate<ProcessDataMap>(delegate(ProcessDataMap processData)
						                                          {
						                                          	return i <= processData.Date && processData.Date < i + span;
						                                          });
					}
					List<ProcessDataMap> hitDataMapList = processDataMapList.FindAll(predicate);
					DateTime maxValueDateTime = DateTime.MinValue;
					double maxValue = Double.MinValue;
					foreach(ProcessDataMap data in hitDataMapList)
					{
						double tempValue=0;
						foreach(KeyValuePair<string, ProcessDataMap.ProcessDataList> pair2 in data.Map)
						{
							if(pair2.Key != "_Total" && pair2.Key != "Idle")
							{
								tempValue += pair2.Value.GetTotalCpuUsed();
							}
						}
						if(maxValue < tempValue)
						{
							maxValueDateTime = data.Date;
							maxValue = tempValue;
						}
					}
					// Only windows in which a snapshot was found contribute a peak.
					if(maxValueDateTime != DateTime.MinValue){
						overAverageList.Add(new KeyValuePair<DateTime, double>(maxValueDateTime,maxValue));
					}
				}
			}

			Logger.Trace("{0} Sort DateTime", DateTime.Now.ToString("HH:mm:ss.fff"));
			// Peaks are ordered by CPU, highest first, so the busiest moments are kept when the
			// list is cut at six.
			overAverageList.Sort(
				delegate (KeyValuePair<DateTime, double> obj1,KeyValuePair<DateTime, double> obj2) {
					double value1 = obj1.Value;
					double value2 = obj2.Value;
					if (value1 > value2) {
						return -1;
					} else if (value1 < value2) {
						return 1;
					} else {
						return 0;
					}
				}
			);
			
			
			Logger.Trace("{0} Extractione", DateTime.Now.ToString("HH:mm:ss.fff"));
			processDetailInfoListList = new List<ProcessDetailInfoList>();
			foreach(KeyValuePair<DateTime, double> overAverageData in overAverageList){
				DateTime overAverageDateTime = overAverageData.Key;
				ProcessDetailInfoList hitProcessDetailInfoList = new ProcessDetailInfoList("", overAverageDateTime);
				foreach(ProcessDataMap processData in processDataMapList){
					if(overAverageDateTime != processData.Date)
						continue;
					
					List<KeyValuePair<string,ProcessDataMap.ProcessDataList>> pairList = new List<KeyValuePair<string, ProcessDataMap.ProcessDataList>>();
					foreach(KeyValuePair<string,ProcessDataMap.ProcessDataList> pair in processData.Map)
					{
						pairList.Add(pair);
					}
					pairList.Sort(
						delegate (KeyValuePair<string,ProcessDataMap.ProcessDataList> obj1,KeyValuePair<string,ProcessDataMap.ProcessDataList> obj2)
						{
							double cpuValueNum1 = obj1.Value.GetTotalCpuUsed();
							double cpuValueNum2 = obj2.Value.GetTotalCpuUsed();
							if(cpuValueNum1 > cpuValueNum2){
								return -1;
							}
							if(cpuValueNum1 < cpuValueNum2){
								return 1;
							}
							return 0;
						}
					);
					
					
					// When both Idle and _Total are present, a Total row comes first. It sums CPU
					// and IO over real processes and takes memory from _Total.
					if(processData.Map.ContainsKey("Idle") && processData.Map.ContainsKey("_Total"))
					{
						string totalName="Total";
						double totalCpuValue = 0;
						double totalIODataBytes = 0;
						foreach(KeyValuePair<string, ProcessDataMap.ProcessDataList> pair2 in processData.Map)
						{
							if(pair2.Key != "_Total" && pair2.Key != "Idle")
							{
								totalCpuValue += pair2.Value.GetTotalCpuUsed();
								totalIODataBytes += pair2.Value.GetTotalIODataBytes();
							}
						}
						
						double totalMemoryUsed = processData.Map["_Total"].GetTotalMemoryUsed();
						
						hitProcessDetailInfoList.Add(totalName, totalCpuValue, totalMemoryUsed, totalIODataBytes);
					}
					
					
					// Processes follow in CPU order until the list holds six rows, counting the
					// Total row.
					foreach(KeyValuePair<string,ProcessDataMap.ProcessDataList> pair in pairList)
					{
						string processName = pair.Key;
						ProcessDataMap.ProcessDataList data = pair.Value;
						if(processName == "Idle" || processName == "_Total")
						{
							continue;
						}
						
						double cpuUsed = data.GetTotalCpuUsed();
						double memoryUsed = data.GetTotalMemoryUsed();
						double ioDataBytes = data.GetTotalIODataBytes();
						hitProcessDetailInfoList.Add(processName, cpuUsed, memoryUsed, ioDataBytes);
						
						if(hitProcessDetailInfoList.List.Count >= 6){
							break;
						}
					}
					
					// A peak is kept only if its second row has positive CPU; when a Total row was
					// added, that row is the busiest process.
					if(hitProcessDetailInfoList.List.Count >= 2 && hitProcessDetailInfoList.List[1].CpuUsed > 0)
					{
						processDetailInfoListList.Add(hitProcessDetailInfoList);
					}
					// Each peak time belongs to one snapshot, so the search stops at the first
					// match.
					break;
				}
				if(processDetailInfoListList.Count >= 6){
					break;
				}
			}
			
			// After sorting by the list type's own order, each peak gets a label cycled from
			// NUMBER_LIST, which is drawn on the CPU chart at the peak time.
			processDetailInfoListList.Sort();
			int forNum=0;
			foreach(ProcessDetailInfoList data in processDetailInfoListList){
				data.Name = Property.NUMBER_LIST[forNum % Property.NUMBER_LIST.Length];
				chartCpu.DrawString(data.Date, 0, data.Name, Color.Black, chartCpu.Width/60);
				forNum++;
			}
			
			Logger.Trace("{0} finished", DateTime.Now.ToString("HH:mm:ss.fff"));
			return true;
		}

		/// <summary>
		/// Draws a stacked line chart of the five processes with the largest total of the chosen
		/// metric, plus an Other line holding the all-process total. Each process line is the
		/// running sum of its own values and those of the lines before it, so values 5 and 3 at one
		/// time plot at 5 and 8. A process missing from a snapshot counts as 0 there.
		/// </summary>
		private LineChart GetProcessDetailLineChart(DateTime startDate,DateTime endDate, List<ProcessDataMap> processDataMapList, ProcessDetailChartType chartType)
		{
			int chartMaxLineNum = 5;
			
			Logger.Trace("{0} get max used", DateTime.Now.ToString("HH:mm:ss.fff"));
			List<ProcessNameValue> retMaxValueList = new List<ProcessNameValue>();
			foreach(ProcessDataMap processData in processDataMapList){
				foreach(KeyValuePair<string,ProcessDataMap.ProcessDataList> pair in processData.Map)
				{
					double value=0;
					switch(chartType){
						case ProcessDetailChartType.CT_CPU   : value = pair.Value.GetTotalCpuUsed();      break;
						case ProcessDetailChartType.CT_MEMORY: value = pair.Value.GetTotalMemoryUsed();   break;
						case ProcessDetailChartType.CT_IO    : value = pair.Value.GetTotalIODataBytes(); break;
					}
					bool isHit=false;
					// Uses a linear search per name. Totals accumulate across all snapshots,
					// including _Total and Idle, which are skipped when the lines are built.
					foreach(ProcessNameValue oldData in retMaxValueList){
						if(oldData.Name == pair.Key){
							oldData.Value+=value;
							isHit=true;
							break;
						}
					}
					if(!isHit){
						retMaxValueList.Add(new ProcessNameValue(pair.Key, value));
					}
				}
			}
			
			Logger.Trace("{0} sort max used", DateTime.Now.ToString("HH:mm:ss.fff"));
			retMaxValueList.Sort(
				delegate (ProcessNameValue obj1, ProcessNameValue obj2) {
					double value1 = obj1.Value;
					double value2 = obj2.Value;
					if (value1 > value2) {
						return -1;
					} else if (value1 < value2) {
						return 1;
					} else {
						return 0;
					}
				}
			);
			
			Logger.Trace("{0} change format", DateTime.Now.ToString("HH:mm:ss.fff"));
			List<LineChartInfo> retLineChartInfoList = new List<LineChartInfo>();
			foreach(ProcessNameValue maxValueData in retMaxValueList){
				string processName = maxValueData.Name;
				if(processName=="_Total" || processName=="Idle")
					continue;
				
				Logger.Trace("{0} change format {1} change", DateTime.Now.ToString("HH:mm:ss.fff"), processName);
				List<LineChartData> retLineChartDataList = new List<LineChartData>();
				foreach(ProcessDataMap processData in processDataMapList){
					if(processData.Map.ContainsKey(processName)){
						double value = 0;
						switch(chartType){
							case ProcessDetailChartType.CT_CPU   : value = processData.Map[processName].GetTotalCpuUsed();      break;
							case ProcessDetailChartType.CT_MEMORY: value = processData.Map[processName].GetTotalMemoryUsed();   break;
							case ProcessDetailChartType.CT_IO    : value = processData.Map[processName].GetTotalIODataBytes(); break;
						}
						retLineChartDataList.Add(new LineChartData(processData.Date, value));
					}else{
						retLineChartDataList.Add(new LineChartData(processData.Date, 0));
					}
				}
				
				Logger.Trace("{0} change format {1} add 1", DateTime.Now.ToString("HH:mm:ss.fff"),processName);
				// Adds the previous line's value at each matching date. Both lists follow
				// processDataMapList order, so a single forward index finds the matches.
				if (retLineChartInfoList.Count > 0) {
					int index = 0;
					foreach(LineChartData oldChartData in retLineChartInfoList[retLineChartInfoList.Count-1].ItemList){
						for(;retLineChartDataList.Count>index;index++){
							LineChartData retLineChartData = retLineChartDataList[index];
							if(retLineChartData.Date == oldChartData.Date){
								retLineChartData.Value += oldChartData.Value;
								break;
							}
						}
					}
				}
				
				Logger.Trace("{0} change format {1} add 2", DateTime.Now.ToString("HH:mm:ss.fff"),processName);
				Color color = GetProcessDetailsColorFromString(processName);
				retLineChartInfoList.Add(new LineChartInfo(retLineChartDataList, color, 2, color, color, processName));
				// Stops after five process lines.
				if(retLineChartInfoList.Count >= chartMaxLineNum){
					break;
				}
			}

			Logger.Trace("{0} get total", DateTime.Now.ToString("HH:mm:ss.fff"));
			// The Other line always covers every snapshot, unlike the process lines, which are
			// limited to five.
			List<LineChartData> totalList = new List<LineChartData>();
			foreach(ProcessDataMap processData in processDataMapList){
				switch(chartType){
					case ProcessDetailChartType.CT_CPU   : {
						double value=0;
						foreach(KeyValuePair<string, ProcessDataMap.ProcessDataList> pair2 in processData.Map)
						{
							if(pair2.Key != "_Total" && pair2.Key != "Idle")
							{
								value += pair2.Value.GetTotalCpuUsed();
							}
						}
						totalList.Add(new LineChartData(processData.Date, value));
						if(totalList[totalList.Count-1].Value < 0){
							totalList[totalList.Count-1].Value = 0;
						}
					}; break;
					case ProcessDetailChartType.CT_MEMORY: {
						// The memory total uses the _Total entry's value instead of a sum over
						// processes, so each snapshot must contain _Total.
						totalList.Add(new LineChartData(processData.Date, processData.Map["_Total"].GetTotalMemoryUsed()));
						if(totalList[totalList.Count-1].Value < 0){
							totalList[totalList.Count-1].Value = 0;
						}
					}; break;
					case ProcessDetailChartType.CT_IO    : {
						double value=0;
						foreach(KeyValuePair<string, ProcessDataMap.ProcessDataList> pair2 in processData.Map)
						{
							if(pair2.Key != "_Total" && pair2.Key != "Idle")
							{
								value += pair2.Value.GetTotalIODataBytes();
							}
						}
						totalList.Add(new LineChartData(processData.Date, value));
						if(totalList[totalList.Count-1].Value < 0){
							totalList[totalList.Count-1].Value = 0;
						}
					}; break;
				}
			}
			Color totalColor = GetProcessDetailsColorFromString("Other");
			retLineChartInfoList.Add(new LineChartInfo(totalList, totalColor, 2, totalColor, totalColor, "Other"));
			
			Logger.Trace("{0} sampling", DateTime.Now.ToString("HH:mm:ss.fff"));
			// Every line is resampled onto the same interval grid before drawing.
			Sampling(startDate, endDate, Property.SamplingInterval, ref retLineChartInfoList);
			
			Logger.Trace("{0} draw chart", DateTime.Now.ToString("HH:mm:ss.fff"));
			LineChart line = new LineChart(2048,650);
			line.CaptionColor         = Property.ColorText;
			line.ScaleSpaceCoefficient= 0.06f;
			line.BackGroundColor      = Property.ColorBack;
			line.BackColor1           = Property.ColorLineChartBack1;
			line.BackColor2           = Property.ColorLineChartBack2;
			line.FontName             = Property.FontName;
			// Ranges longer than seven days get a day-of-week date format with wider date spacing.
			if( retLineChartInfoList.Count>0 &&
				retLineChartInfoList[0].ItemList.Count>0 &&
			    (
			     retLineChartInfoList[0].ItemList[retLineChartInfoList[0].ItemList.Count-1].Date -
			     retLineChartInfoList[0].ItemList[0].Date
			    ) > TimeSpan.FromDays(7)){
				line.DateTimeFormat = "MM/dd(ddd)";
				line.DateSpaceCoefficient = 0.2f;
			}
			// Reversed so the Other total comes first and the last cumulative process line comes
			// last when the list is passed to Draw.
			retLineChartInfoList.Reverse();
			line.Draw(retLineChartInfoList, 1, true);
			
			Logger.Trace("{0} finished", DateTime.Now.ToString("HH:mm:ss.fff"));
			return line;
		}

		/// <summary>
		/// Charts total network utilization across NICs as a single Total line. The line starts
		/// with the first NIC's values, and each later NIC's values are added at equal timestamps.
		/// Only enabled % Network Utilization watches with records count. Returns null when there
		/// are no watches or no data.
		/// </summary>
		private LineChart GetNetworkDataBytesChart(MachineInfo machineInfo,DateTime startDate,DateTime endDate)
		{
			Logger.Trace("{0} GetWatchInfoList", DateTime.Now.ToString("HH:mm:ss.fff"));
			List<WatchInfo> watchInfoList = this._archiveDb.GetWatchInfoList(machineInfo.InstanceId);
			if(watchInfoList==null){
				return null;
			}
			Logger.Trace("{0} Extraction", DateTime.Now.ToString("HH:mm:ss.fff"));
			Dictionary<string,List<WatchLogRec>> nicDataBytesDic = new Dictionary<string,List<WatchLogRec>>();
			
			foreach(WatchInfo watchInfo in watchInfoList)
			{
				if(watchInfo.WatchOn && watchInfo.WatchKind == "Network" && watchInfo.WatchValueName =="% Network Utilization") 
				{
					List<WatchLogRec> watchLog = this._archiveDb.GetWatchLogRecList(watchInfo, startDate, endDate, Int64.MaxValue);
					if(watchLog==null || watchLog.Count==0){
						continue;
					}
					// A later watch for the same NIC replaces the earlier log.
					if(nicDataBytesDic.ContainsKey(watchInfo.WatchObjectName))
					{
						nicDataBytesDic[watchInfo.WatchObjectName]=watchLog;
					}
					else
					{
						nicDataBytesDic.Add(watchInfo.WatchObjectName,watchLog);
					}
				}
			}
			if(nicDataBytesDic.Count==0){
				return null;
			}
			List<LineChartInfo> lineChartInfoList = new List<LineChartInfo>();
			foreach(KeyValuePair<string,List<WatchLogRec>> pair in nicDataBytesDic)
			{
				Logger.Trace("{0} change format {1} change", DateTime.Now.ToString("HH:mm:ss.fff"), pair.Key);
				List<LineChartData> retLineChartDataList = ToLineChartDataList(pair.Value);
				List<LineChartData> rawLineChartDataList = ToLineChartDataList(pair.Value);
				
				Logger.Trace("{0} change format {1} add 1", DateTime.Now.ToString("HH:mm:ss.fff"), pair.Key);
				int index=0;
				if (lineChartInfoList.Count > 0) {
					foreach(LineChartData oldChartData in lineChartInfoList[lineChartInfoList.Count-1].ItemList){
						for(;retLineChartDataList.Count>index;index++){
							LineChartData retLineChartData = retLineChartDataList[index];
							if(retLineChartData.Date == oldChartData.Date){
								retLineChartData.Value += oldChartData.Value;
								break;
							}
						}
					}
				}
				
				Logger.Trace("{0} change format {1} add 2", DateTime.Now.ToString("HH:mm:ss.fff"), pair.Key);
				// After the first NIC, Total exists, and each of its points gains the current
				// NIC's raw value at the same time, or 0 when that NIC has no such point. Points
				// present only in later NICs are not added.
				LineChartInfo info = lineChartInfoList.Find(delegate(LineChartInfo obj){return obj.Name=="Total";});
				if(info==null){
					Color color = GetProcessDetailsColorFromString("Other");
					lineChartInfoList.Add(new LineChartInfo(retLineChartDataList, color, 2, color, color, "Total"));
				}else{
					info.ItemList.ForEach(
						delegate (LineChartData item){
							item.Value += (rawLineChartDataList.Find(delegate (LineChartData item2){return item.Date == item2.Date;}) ?? new LineChartData(DateTime.Now, 0)).Value;
						}
					);
				}
			}
			
			Logger.Trace("{0} sampling", DateTime.Now.ToString("HH:mm:ss.fff"));
			Sampling(startDate, endDate, Property.SamplingInterval, ref lineChartInfoList);
			
			Logger.Trace("{0} draw chart", DateTime.Now.ToString("HH:mm:ss.fff"));
			LineChart line = new LineChart(2048,650);
			line.CaptionColor         = Property.ColorText;
			line.BackGroundColor      = Property.ColorBack;
			line.BackColor1           = Property.ColorLineChartBack1;
			line.BackColor2           = Property.ColorLineChartBack2;
			line.FontName             = Property.FontName;
			if( lineChartInfoList.Count>0 &&
				lineChartInfoList[0].ItemList.Count>0 &&
			    (
			     lineChartInfoList[0].ItemList[lineChartInfoList[0].ItemList.Count-1].Date -
			     lineChartInfoList[0].ItemList[0].Date
			    ) > TimeSpan.FromDays(7)){
				line.DateTimeFormat = "MM/dd(ddd)";
				line.DateSpaceCoefficient = 0.2f;
			}
			lineChartInfoList.Reverse();
			line.Draw(lineChartInfoList, 1, true);
			
			Logger.Trace("{0} finished", DateTime.Now.ToString("HH:mm:ss.fff"));
			return line;
		}

		/// <summary>
		/// Returns the cached colour for a name, or assigns the next colour from COLOR_LIST in
		/// order of first request, wrapping around; with four colours, the fifth name reuses the
		/// first. The lock makes the lookup and the insertion a single step.
		/// </summary>
		private Color GetProcessDetailsColorFromString(string str)
		{
			lock(this._processDetailColorMap){
				if(this._processDetailColorMap.ContainsKey(str))
				{
					return this._processDetailColorMap[str];
				}
				else
				{
					Color color = Property.COLOR_LIST[this._processDetailColorMap.Count % Property.COLOR_LIST.Length];
					this._processDetailColorMap.Add(str,color);
					return color;
				}
			}
		}
		
		/// <summary>
		/// Collects SQL Server process summaries and table sizes for the period, then table sizes
		/// for the two earlier periods found by GetLastTimesPeriod. Returns null when no instance
		/// has data. Earlier periods are formatted against the current period's tables, so the same
		/// table names appear in all three.
		/// </summary>
		public SQLServerInfoList CreateSqlServerReport(MachineInfo machineInfo, DateTime startDate, DateTime endDate)
		{
			SQLServerInfoList list = new SQLServerInfoList();
			list.DataList = this.GetSqlServerInfo(machineInfo.InstanceId, startDate, endDate);
			list.StartDate = startDate;
			list.EndDate = endDate;
			if(list.DataList==null || list.DataList.Count==0)
				return null;
			
			foreach(SqlServerInfo sqlServerInfo in list.DataList)
			{
				string instanceName = sqlServerInfo.ServiceName;
				// Named instances use the part after MSSQL$ as the instance name; any other
				// service name is used unchanged.
				Match m = Regex.Match(instanceName,@"^MSSQL\$(.*)$");
				if(m.Success)
				{
					instanceName = m.Groups[1].Value;
				}
				SqlServerTableDetails sqlServerTableDetails = this._archiveDb.GetSqlServerTableDetails(machineInfo.InstanceId,instanceName, startDate, endDate);
				if(sqlServerTableDetails!=null)
				{
					sqlServerTableDetails = this.GetFormattedSqlServerTableDetails(sqlServerTableDetails, null);
					if(sqlServerTableDetails!=null)
						list.TableDetailsList.Add(sqlServerTableDetails);
				}
			}
			{
				DateTime startDateLast;
				DateTime endDateLast;
				// Only the current TableDetailsList drives the earlier lookups, so an instance
				// without current table data gets none for the earlier periods either.
				GetLastTimesPeriod(startDate, endDate, out startDateLast, out endDateLast);
				list.DataListLast = this.GetSqlServerInfo(machineInfo.InstanceId, startDateLast, endDateLast);
				list.StartDateLast = startDateLast;
				list.EndDateLast = endDateLast;
				foreach(SqlServerTableDetails sqlServerTableDetails2 in list.TableDetailsList)
				{
					SqlServerTableDetails sqlServerTableDetails = this._archiveDb.GetSqlServerTableDetails(machineInfo.InstanceId,sqlServerTableDetails2.InstanceName, startDateLast, endDateLast);
					if(sqlServerTableDetails!=null)
					{
						sqlServerTableDetails = this.GetFormattedSqlServerTableDetails(sqlServerTableDetails, sqlServerTableDetails2);
						if(sqlServerTableDetails!=null)
							list.TableDetailsListLast.Add(sqlServerTableDetails);
					}
				}
				{
					DateTime startDateBeforeLast;
					DateTime endDateBeforeLast;
					GetLastTimesPeriod(startDateLast, endDateLast, out startDateBeforeLast, out endDateBeforeLast);
					list.StartDateBeforeLast = startDateBeforeLast;
					list.EndDateBeforeLast = endDateBeforeLast;
					foreach(SqlServerTableDetails sqlServerTableDetails2 in list.TableDetailsList)
					{
						SqlServerTableDetails sqlServerTableDetails = this._archiveDb.GetSqlServerTableDetails(machineInfo.InstanceId,sqlServerTableDetails2.InstanceName, startDateBeforeLast, endDateBeforeLast);
						if(sqlServerTableDetails!=null)
						{
							sqlServerTableDetails = this.GetFormattedSqlServerTableDetails(sqlServerTableDetails, sqlServerTableDetails2);
							if(sqlServerTableDetails!=null)
								list.TableDetailsListBeforeLast.Add(sqlServerTableDetails);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Finds enabled Process watches for SQL Server services whose option names a service, and
		/// groups them by object name. For each group it picks the CPU, working-set and IO watches
		/// and the matching Databases(_Total) data file size counter, then summarizes and samples
		/// each one found. Instances with no summary at all are left out. Returns null when there
		/// are no watches or no SQL Server process watches.
		/// </summary>
		private List<SqlServerInfo> GetSqlServerInfo(int instanceId,DateTime startDate, DateTime endDate)
		{
			List<WatchInfo> infoList = this._archiveDb.GetWatchInfoList(instanceId);
			if(infoList==null)
				return null;
		
			// The patterns are unanchored, so the object name may contain MSSQLSERVER or MSSQL$
			// followed by text anywhere.
			List<WatchInfo> resultList = GetWatchInfoList(infoList,@"Process",@"(MSSQLSERVER)|(MSSQL\$.+)",null,@".*-SpecifyServiceName.*");
			if(resultList==null || resultList.Count==0)
				return null;
			
			List<string> watchObjectNameList = new List<string>();
			foreach(WatchInfo info in resultList)
			{
				if(!watchObjectNameList.Contains(info.WatchObjectName))
					watchObjectNameList.Add(info.WatchObjectName);
			}
			List<SqlServerInfo> ret = new List<SqlServerInfo>();
			foreach(string watchObjectName in watchObjectNameList)
			{
				SqlServerInfo sqlServerInfo = new SqlServerInfo(watchObjectName);
				foreach(WatchInfo info in resultList)
				{
					if(info.WatchObjectName != watchObjectName)
						continue;
					// When several watches share a value name, the last one wins.
					if(info.WatchValueName=="% Processor Time"){
						sqlServerInfo.CpuWatchInfo=info;
					}
					if(info.WatchValueName=="Working Set"){
						sqlServerInfo.MemoryWatchInfo=info;
					}
					if(info.WatchValueName=="IO Data Bytes/sec"){
						sqlServerInfo.IoDataBytesWatchInfo=info;
					}
				}
				foreach(WatchInfo info in infoList)
				{
					if(!info.WatchOn || 
					   info.WatchKind != "Perf" ||
					   info.WatchValueName != "CalculatedValue")
						continue;
					Regex regex = new Regex(@"\\(.+):Databases\(_Total\)\\Data File\(s\) Size \(KB\)");
					Match m = regex.Match(info.WatchObjectName);
					if(m.Success)
					{
						string instanceName = m.Groups[1].Value;
						// Names are compared case-insensitively, and the MSSQLSERVER service also
						// pairs with the counter prefix SQLSERVER.
						if(watchObjectName.ToUpper()==instanceName.ToUpper() || watchObjectName.ToUpper()=="MSSQLSERVER" && instanceName.ToUpper()=="SQLSERVER")
							sqlServerInfo.DataFileSizeWatchInfo = info;
					}
				}
				if(sqlServerInfo.CpuWatchInfo!=null)
				{
					// A summary is set only for a non-empty log, while the chart list is built and
					// sampled either way.
					List<WatchLogRec> log = this._archiveDb.GetWatchLogRecList(sqlServerInfo.CpuWatchInfo,startDate,endDate, Int64.MaxValue);
					if(log != null && log.Count>0)
						sqlServerInfo.CpuSummary=this.Summarize(log);
					sqlServerInfo.CpuLineChartDataList = ToLineChartDataList(log);
					Sampling(startDate, endDate, Property.SamplingInterval, ref sqlServerInfo.CpuLineChartDataList);
				}
				if(sqlServerInfo.MemoryWatchInfo!=null)
				{
					List<WatchLogRec> log = this._archiveDb.GetWatchLogRecList(sqlServerInfo.MemoryWatchInfo,startDate,endDate, Int64.MaxValue);
					if(log != null && log.Count>0)
						sqlServerInfo.MemorySummary=this.Summarize(log);
					sqlServerInfo.MemoryLineChartDataList = ToLineChartDataList(log);
					Sampling(startDate, endDate, Property.SamplingInterval, ref sqlServerInfo.MemoryLineChartDataList);
				}
				if(sqlServerInfo.IoDataBytesWatchInfo!=null)
				{
					List<WatchLogRec> log = this._archiveDb.GetWatchLogRecList(sqlServerInfo.IoDataBytesWatchInfo,startDate,endDate, Int64.MaxValue);
					if(log != null && log.Count>0)
						sqlServerInfo.IoDataBytesSummary=this.Summarize(log);
					sqlServerInfo.IoDataBytesLineChartDataList = ToLineChartDataList(log);
					Sampling(startDate, endDate, Property.SamplingInterval, ref sqlServerInfo.IoDataBytesLineChartDataList);
				}
				if(sqlServerInfo.DataFileSizeWatchInfo!=null)
				{
					List<WatchLogRec> log = this._archiveDb.GetWatchLogRecList(sqlServerInfo.DataFileSizeWatchInfo,startDate,endDate, Int64.MaxValue);
					if(log != null && log.Count>0)
						sqlServerInfo.DataFileSizeSummary=this.Summarize(log);
					sqlServerInfo.DataFileSizeLineChartDataList = ToLineChartDataList(log);
					Sampling(startDate, endDate, Property.SamplingInterval, ref sqlServerInfo.DataFileSizeLineChartDataList);
				}
				// The instance is kept when at least one of its four summaries exists.
				if(sqlServerInfo!=null)
				{
					if(	sqlServerInfo.CpuSummary==null &&
						sqlServerInfo.MemorySummary==null &&
						sqlServerInfo.IoDataBytesSummary==null &&
					    sqlServerInfo.DataFileSizeSummary==null
					)
					{}
					else
					{
						ret.Add(sqlServerInfo);
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Copies table details database by database, ordered by reserved size, largest first. With
		/// no model, each database keeps its five largest tables by name and adds the rest under
		/// Other. With a model, tables named in the model's same database keep their names and all
		/// others become Other.
		/// </summary>
		public SqlServerTableDetails GetFormattedSqlServerTableDetails(SqlServerTableDetails sqlServerTableDetails,SqlServerTableDetails sqlServerTableDetailsModel)
		{
			SqlServerTableDetails ret = new SqlServerTableDetails(sqlServerTableDetails.Date);
			ret.InstanceName = sqlServerTableDetails.InstanceName;
			List<string> dbNameList = sqlServerTableDetails.GetDbNameList(false);
			foreach(string dbName in dbNameList)
			{
				List<SqlServerTableDetails.TableDetail> modelTableDetailList = null;
				if(sqlServerTableDetailsModel!=null)
				{
					modelTableDetailList = sqlServerTableDetailsModel.GetTableDetailList(dbName,false);
				}
				
				List<SqlServerTableDetails.TableDetail> tableDetailList = sqlServerTableDetails.GetTableDetailList(dbName,false);
				
				tableDetailList.Sort(
					delegate (SqlServerTableDetails.TableDetail obj1,SqlServerTableDetails.TableDetail obj2)
					{
						if(obj1.ReservedSize>obj2.ReservedSize)
							return -1;
						if(obj1.ReservedSize<obj2.ReservedSize)
							return 1;
						return 0;
					}
				);
				
				foreach(SqlServerTableDetails.TableDetail tableDetail in tableDetailList)
				{
					if(modelTableDetailList==null)
					{
						// The first five rows of a database keep their table names; every later
						// row goes in as Other.
						if(ret.Map.ContainsKey(tableDetail.DbName) && ret.Map[tableDetail.DbName].Count >= 5)
						{
							ret.Add(tableDetail.DbName, "Other", tableDetail.TableType, tableDetail.Rows, tableDetail.ReservedSize, tableDetail.DataSize, tableDetail.IndexSize, tableDetail.UnusedSize);
						}
						else
						{
							ret.Add(tableDetail.DbName, tableDetail.TableName, tableDetail.TableType, tableDetail.Rows, tableDetail.ReservedSize, tableDetail.DataSize, tableDetail.IndexSize, tableDetail.UnusedSize);
						}
					}
					else
					{
						// A table keeps its name only if the model has a table with the same name
						// in this database.
						bool isHit = false;
						foreach(SqlServerTableDetails.TableDetail modelTableDetail in modelTableDetailList)
						{
							if(modelTableDetail.TableName==tableDetail.TableName)
							{
								ret.Add(tableDetail.DbName, tableDetail.TableName, tableDetail.TableType, tableDetail.Rows, tableDetail.ReservedSize, tableDetail.DataSize, tableDetail.IndexSize, tableDetail.UnusedSize);
								isHit=true;
								break;
							}
						}
						if(!isHit)
						{
							ret.Add(tableDetail.DbName, "Other", tableDetail.TableType, tableDetail.Rows, tableDetail.ReservedSize, tableDetail.DataSize, tableDetail.IndexSize, tableDetail.UnusedSize);
						}
					}
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Builds per-domain and per-user quota totals per disk from the Win32_DiskQuota value set
		/// that GetLastWmiValueSet returns for the period. Returns false when the disk list or
		/// quota data is missing. Records with the same user, volume, usage and limits are counted
		/// once.
		/// </summary>
		public bool CreateDiskQuotaInfoList(MachineInfo machineInfo, DateTime startDate, DateTime endDate, out List<DiskQuotaDomainInfo> diskQuotaDomainInfoList, out List<DiskQuotaUserInfo> diskQuotaUserInfoList)
		{
			diskQuotaDomainInfoList = new List<DiskQuotaDomainInfo>();
			diskQuotaUserInfoList = new List<DiskQuotaUserInfo>();
			
			List<DiskInfo> diskInfoList = this._archiveDb.GetDiskInfoList(machineInfo.InstanceId);
			if(diskInfoList==null)
				return false;
			
			WmiValueSetListList wmiValueSetListList = this._archiveDb.GetGeneralWmiData( machineInfo.InstanceId,@"root\CIMV2","Win32_DiskQuota",startDate,endDate);
			if(wmiValueSetListList==null || wmiValueSetListList.ListMap.Count == 0)
				return false;
			
			
			// These patterns pull the domain and name from the User reference string, and the
			// drive from the QuotaVolume reference string.
			Regex userNameRe   = new Regex("Domain=\"([^\"]*)\",Name=\"([^\"]*)\"");
			Regex deviceIdName = new Regex("DeviceID=\"([^\"]*)\"");
			List<WmiValueSetListList.WmiValueSetList.WmiValueSet> wmiDiskQuotaList = new List<WmiValueSetListList.WmiValueSetList.WmiValueSet>();
			// De-duplication compares five fields with a linear scan, so the first of several
			// identical records is the one kept.
			foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet valueSet in wmiValueSetListList.GetLastWmiValueSet(@"root\CIMV2","Win32_DiskQuota").List)
			{
				bool isHit = false;
				foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet wmiDiskQuota in wmiDiskQuotaList){
					if( valueSet.Map["User"]           == wmiDiskQuota.Map["User"] &&
					    valueSet.Map["QuotaVolume"]    == wmiDiskQuota.Map["QuotaVolume"] &&
					    valueSet.Map["DiskSpaceUsed"]  == wmiDiskQuota.Map["DiskSpaceUsed"] &&
					    valueSet.Map["WarningLimit"]   == wmiDiskQuota.Map["WarningLimit"] &&
					    valueSet.Map["Limit"]          == wmiDiskQuota.Map["Limit"]
					   )
					{
						isHit=true;
						break;
					}
				}
				if(!isHit){
					wmiDiskQuotaList.Add(valueSet);
				}
			}

			foreach(WmiValueSetListList.WmiValueSetList.WmiValueSet valueSet in wmiDiskQuotaList)
			{
				Match m;
				m=userNameRe.Match(valueSet.Map["User"]);
				if(!m.Success)
					continue;
				string domain   = m.Groups[1].Value;
				string userName = m.Groups[2].Value;

				m=deviceIdName.Match(valueSet.Map["QuotaVolume"]);
				if(!m.Success)
					continue;
				string diskName = m.Groups[1].Value;

				// UInt64.Parse throws on a value that is not an unsigned integer, which aborts the
				// whole method.
				ulong diskSpaceUsed   = UInt64.Parse(valueSet.Map["DiskSpaceUsed"]);
				ulong warningLimit    = UInt64.Parse(valueSet.Map["WarningLimit"]);
				ulong limit           = UInt64.Parse(valueSet.Map["Limit"]);

				DiskInfo diskInfo = null;
				foreach(DiskInfo tempDiskInfo in diskInfoList)
				{
					if(tempDiskInfo.DeviceID==diskName)
					{
						diskInfo = tempDiskInfo;
						break;
					}
				}

				// Skips quotas on unknown disks and limits of 0 or ulong.MaxValue, so only bounded
				// quotas are totalled.
				if(diskInfo==null || !(0<limit && limit<ulong.MaxValue))
					continue;

				bool DRFlag = false;
				// Domain totals also receive the disk size, which user totals do not.
				foreach(DiskQuotaDomainInfo retInfo in diskQuotaDomainInfoList)
				{
					if(retInfo.Domain == domain && retInfo.Disk == diskName)
					{
						retInfo.Add(diskSpaceUsed, warningLimit, limit, (ulong)diskInfo.Size);
						DRFlag=true;
						break;
					}
				}
				if(!DRFlag)
				{
					DiskQuotaDomainInfo retInfo = new DiskQuotaDomainInfo(domain,diskName);
					retInfo.Add(diskSpaceUsed, warningLimit, limit, (ulong)diskInfo.Size);

					diskQuotaDomainInfoList.Add(retInfo);
				}

				bool UNFlag=false;
				// User entries are keyed by user name and disk only, so equal names from different
				// domains share one entry, which keeps the first domain seen.
				foreach(DiskQuotaUserInfo retInfo in diskQuotaUserInfoList)
				{
					if( retInfo.User == userName && retInfo.Disk == diskName )
					{
						retInfo.Add(diskSpaceUsed, warningLimit, limit);
						UNFlag=true;
						break;
					}
				}
				if(!UNFlag)
				{
					DiskQuotaUserInfo retInfo = new DiskQuotaUserInfo(domain,userName,diskName);
					retInfo.Add(diskSpaceUsed, warningLimit, limit);

					diskQuotaUserInfoList.Add(retInfo);
				}
			}

			return true;	
		}

		/// <summary>
		/// Counts events per source and type, folds the smallest sources into one bucket, and
		/// returns the list reversed. The events are loaded only when the caller passes null, and
		/// the ref hands them back so later calls can reuse them. Sources are grouped
		/// case-insensitively but keep the spelling of the first event seen.
		/// </summary>
		public List<EventLogNum> GetEventLogNumList(MachineInfo machineInfo, string logName, DateTime startDate,DateTime endDate,ref List<EventLogInfo> eventLogLogList)
		{
			Dictionary<string, EventLogNum> eventLogNumMap = new Dictionary<string,EventLogNum>();
			
			if(eventLogLogList == null)
			{
				eventLogLogList = this._archiveDb.GetEventLogList(machineInfo.InstanceId, logName, startDate,endDate);
				if(eventLogLogList == null)
					return new List<EventLogNum>();
			}
			foreach(EventLogInfo eventLogInfo in eventLogLogList)
			{
				if( !eventLogNumMap.ContainsKey( eventLogInfo.Source.ToLower() ) )
				{
					eventLogNumMap.Add(eventLogInfo.Source.ToLower(), new EventLogNum(eventLogInfo.Source));
				}

				// Types are matched against localized literal names, and any other value counts as
				// Others.
				switch(eventLogInfo.EventType)
				{
					case "重大"			:eventLogNumMap[eventLogInfo.Source.ToLower()].Critical		+=1;break;
					case "エラー"		:eventLogNumMap[eventLogInfo.Source.ToLower()].Error		+=1;break;
					case "警告"			:eventLogNumMap[eventLogInfo.Source.ToLower()].Warning		+=1;break;
					case "情報"			:eventLogNumMap[eventLogInfo.Source.ToLower()].Information	+=1;break;
					case "詳細"			:eventLogNumMap[eventLogInfo.Source.ToLower()].Verbose		+=1;break;
					case "成功の監査"	:eventLogNumMap[eventLogInfo.Source.ToLower()].SuccessAudit	+=1;break;
					case "失敗の監査"	:eventLogNumMap[eventLogInfo.Source.ToLower()].FailureAudit	+=1;break;
					default				:eventLogNumMap[eventLogInfo.Source.ToLower()].Others		+=1;break;
				}
			}
			{
				List<EventLogNum> ret = new List<EventLogNum>(eventLogNumMap.Values);
				ret.Sort();
				{
					List<EventLogNum> ret2 = new List<EventLogNum>();
					ret2.Add(new EventLogNum("その他"));
					{
						// Walking the sorted list, sources are merged into the bucket while the
						// running total is at most 1% of all events. With 1000 events and counts
						// 3, 4, 2 and 5, the running totals 3, 7 and 9 are merged and 14 is kept.
						// Because the total only grows, every later source is kept too.
						uint total=0;
						foreach(EventLogNum eventLogNum in ret)
						{
							total += eventLogNum.GetSum();
							if(100.0*total/eventLogLogList.Count<=1){
								ret2[0].Critical		+= eventLogNum.Critical;
								ret2[0].Error			+= eventLogNum.Error;
								ret2[0].Warning			+= eventLogNum.Warning;
								ret2[0].Information		+= eventLogNum.Information;
								ret2[0].Verbose			+= eventLogNum.Verbose;
								ret2[0].SuccessAudit	+= eventLogNum.SuccessAudit;
								ret2[0].FailureAudit	+= eventLogNum.FailureAudit;
							}
							else{
								ret2.Add(eventLogNum);
							}
						}
						// The bucket is dropped when nothing was folded into it.
						if(ret2[0].GetSum()==0){
							ret2.RemoveAt(0);
						}
						ret2.Reverse();
						return ret2;
					}
				}
			}
		}

		/// <summary>
		/// Groups Critical, Error and failure-audit events by source and event id. Each group keeps
		/// the first message seen, the earliest and latest times, and a count. These are the same
		/// literals GetEventLogNumList maps to those counters. Events are loaded when the caller
		/// passes null, and the result is sorted by the type's own order, then reversed.
		/// </summary>
		public List<EventErrorLogInfo> GetEventErrorLogList(MachineInfo machineInfo, string logName, DateTime startDate, DateTime endDate, ref List<EventLogInfo> eventLogLogList)
		{
			Dictionary<EventLogInfoKey, EventErrorLogInfo> dic = new Dictionary<EventLogInfoKey, EventErrorLogInfo>();
			
			if(eventLogLogList == null)
			{
				eventLogLogList = this._archiveDb.GetEventLogList(machineInfo.InstanceId,logName,startDate,endDate);
			}
			// Only the Critical, Error and failure-audit literals are grouped; every other event
			// is ignored.
			foreach(EventLogInfo eventLogInfo in eventLogLogList)
			{
				if( eventLogInfo.EventType == "重大" || eventLogInfo.EventType == "エラー" || eventLogInfo.EventType == "失敗の監査")
				{
					EventLogInfoKey key = new EventLogInfoKey(eventLogInfo.Source, eventLogInfo.EventId);
					if(!dic.ContainsKey(key))
					{
						dic.Add(key, new EventErrorLogInfo(eventLogInfo.Source,eventLogInfo.EventId,eventLogInfo.Time) );
						dic[key].Message = eventLogInfo.Message.Trim();
					}
					if(dic[key].DateTimeFirst>eventLogInfo.Time)
					{
						dic[key].DateTimeFirst = eventLogInfo.Time;
					}
					if(dic[key].DateTimeLast<eventLogInfo.Time)
					{
						dic[key].DateTimeLast = eventLogInfo.Time;
					}
					dic[key].Count+=1;
				}
			}
			
			List<EventErrorLogInfo> ret = new List<EventErrorLogInfo>(dic.Values);
			ret.Sort();
			ret.Reverse();
			return ret;
		}

		/// <summary>
		/// Groups one log's events by a key made of security category type, user, computer, a path
		/// or user field from the message, and the message's first label. Each group records its
		/// first and last time and a count. Categories are matched against localized literal names;
		/// unknown ones are logged and typed NONE.
		/// </summary>
		public List<EventLogDetail> CreateEventLogDetail(MachineInfo machineInfo, string logName, DateTime startDate, DateTime endDate)
		{
			List<EventLogDetail> ret = new List<EventLogDetail>();
			// Each pattern captures the rest of a labelled line and needs a newline after it, so a
			// field on the message's last line without one is not captured.
			Regex filePathRegex = new Regex(@"(?:(?:ワークステーション名)|(?:ソース ワークステーション)|(?:パス)|(?:オブジェクトの名前)|(?:イメージ ファイル名)):(.*)\n");
			Regex userNameRegex = new Regex(@"(?:(?:ユーザー名)):(.*)\n");
			// Captures the message text up to its first colon or newline; this becomes the mode
			// part of the key.
			Regex modeRegex = new Regex(@"^([^:\n]*?)(?:(?::)|(?:\n)|(?:$))");
			
			Dictionary<EventLogDetailKey, EventLogDetail> dic = new Dictionary<EventLogDetailKey, EventLogDetail>();
			List<EventLogInfo> eventLogLogList = this._archiveDb.GetEventLogList(machineInfo.InstanceId,logName,startDate,endDate);
			foreach(EventLogInfo info in eventLogLogList)
			{
				SecurityLogType type = SecurityLogType.NONE;
				string filePath="";
				string mode="";
				{
					switch(info.Category){
						case "アカウント ログオン":
						case "ログオン/ログオフ":
						case "ログオン":
						case "ログオフ":
						case "特殊なログオン":
							// Logon-related categories become LOGOFF_LOG when the message contains
							// the logoff literal, and LOGON_LOG otherwise.
							if(info.Message.Contains("ログオフ"))
							{
								type = SecurityLogType.LOGOFF_LOG;
								break;
							}
							type = SecurityLogType.LOGON_LOG;
							break;
						case "オブジェクト アクセス":
						case "SAM":
						case "ハンドル操作":
						case "ファイル システム":
						case "その他のオブジェクト アクセス イベント":
							type = SecurityLogType.FILE_ACCESS_LOG;
							break;
						case "詳細追跡":
						case "プロセス作成":
						case "プロセス終了":
							type = SecurityLogType.PROCESS_LOG;
							break;
						case "アカウント管理":
						case "ポリシーの変更":
						case "システム イベント":
						case "特権の使用":
						case "ポリシーの変更の監査":
						case "重要な特権の使用":
						case "セキュリティ状態の変更":
							type = SecurityLogType.ADMIN_OPERATION_LOG;
							break;
						case "資格情報の確認":
						case "フィルタリング プラットフォームの接続":
						case "その他のアカウント管理イベント":
							type = SecurityLogType.NONE;
							break;
						default :
							Logger.Debug("unknown category [{0}]",info.Category);
							type = SecurityLogType.NONE;
							break;
					}
				}
				
				
				MatchCollection mc = filePathRegex.Matches(info.Message);
				if(mc.Count>0)
				{
					// When several labelled lines match, the last non-blank value wins.
					foreach(Match m in mc)
					{
						if(m.Groups[1].Value.Trim().Length>0)
						{
							filePath= m.Groups[1].Value.Trim();
						}
					}
				}else{
					{
						// The user-name line is used only when none of the path labels appear.
						Match m = userNameRegex.Match(info.Message);
						if( m.Success )
						{
							filePath= m.Groups[1].Value.Trim();
						}
					}
				}
				
				Match modeMatch = modeRegex.Match( info.Message );
				if(modeMatch.Success)
				{
					mode = modeMatch.Groups[1].Value.Trim();
				}
				// A null user or computer becomes an empty string, so the key always holds values.
				EventLogDetailKey key = new EventLogDetailKey(type, info.User??"", info.Computer??"", filePath, mode);
				if(!dic.ContainsKey(key)){
					dic.Add(key,new EventLogDetail(key,info.Time,info.Time));
				}
				EventLogDetail value = dic[key];
				if(value.DateTimeFirst>info.Time){
					value.DateTimeFirst = info.Time;
				}
				if(value.DateTimeLast<info.Time){
					value.DateTimeLast = info.Time;
				}
				value.NumOfTimes++;
			}
			foreach(EventLogDetail sl in dic.Values)
				ret.Add(sl);
			
			ret.Sort();
			ret.Reverse();
			return ret;
		}

		/// <summary>
		/// Returns the last enabled watch that matches all four criteria, or null when none does. A
		/// null criterion matches anything, while an empty string must match exactly.
		/// </summary>
		protected WatchInfo GetWatchInfo(List<WatchInfo> watchInfoList,string watchKind,string watchObjectName,string watchValueName,string watchOptionName)
		{
			WatchInfo ret=null;
			for(int i=0;i<watchInfoList.Count;i++)
			{
				WatchInfo watchInfo = watchInfoList[i];
				
				if( (watchInfo.WatchKind == watchKind           || watchKind==null) &&
				    (watchInfo.WatchObjectName == watchObjectName || watchObjectName==null) &&
				    (watchInfo.WatchValueName == watchValueName || watchValueName==null) &&
				    (watchInfo.WatchOptionValue == watchOptionName|| watchOptionName==null) &&
				    watchInfo.WatchOn)
				{
					ret = watchInfo;
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns every enabled watch whose fields match the given patterns, in list order. The
		/// patterns are unanchored, and a null pattern matches anything.
		/// </summary>
		protected List<WatchInfo> GetWatchInfoList(List<WatchInfo> watchInfoList,string watchKindRegex,string watchObjectNameRegex,string watchValueNameRegex,string watchOptionNameRegex)
		{
			List<WatchInfo> ret = new List<WatchInfo>();
			
			foreach(WatchInfo watchInfo in watchInfoList)
			{
				if( (watchKindRegex==null || Regex.IsMatch(watchInfo.WatchKind, watchKindRegex)) &&
				    (watchObjectNameRegex==null || Regex.IsMatch(watchInfo.WatchObjectName, watchObjectNameRegex)) &&
				    (watchValueNameRegex==null || Regex.IsMatch(watchInfo.WatchValueName, watchValueNameRegex)) &&
				    (watchOptionNameRegex==null || Regex.IsMatch(watchInfo.WatchOptionValue, watchOptionNameRegex)) &&
				    watchInfo.WatchOn)
				{
					ret.Add(watchInfo);
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Finds a watch's summary by the watch's position in watchInfoList, so the two lists must
		/// be parallel, as CreateReportSummaryData builds them. Returns null for a null or absent
		/// watch.
		/// </summary>
		protected WatchSummary GetWatchSummary(List<WatchInfo> watchInfoList,List<WatchSummary> watchSummaryList,WatchInfo watchInfo)
		{
			WatchSummary ret = null;
			if(watchInfo==null)
				return null;
			for(int i=0;i<watchInfoList.Count;i++)
			{
				if(watchInfo.Equals(watchInfoList[i]))
				{
					ret = watchSummaryList[i];
					break;
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Computes the count, the maximum and minimum with their times, the mean, and per-day
		/// increases of the value. Ties for maximum or minimum go to the later record. Only rises
		/// between consecutive differing values count as increases: 10, 15, 12, 20 adds 5 and 8 for
		/// a DifferenceTotal of 13, each credited to the later record's day.
		/// </summary>
		private WatchSummary Summarize(List<WatchLogRec> watchLog)
		{
			WatchSummary summary = new WatchSummary();
			
			double max = double.MinValue;
			double min = double.MaxValue;
			double average = 0;
			DateTime maxTime = DateTime.MinValue;
			DateTime minTime = DateTime.MaxValue;
			// double.MinValue marks that no earlier value exists yet.
			double lastValue = double.MinValue;
			
			foreach(WatchLogRec rec in watchLog)
			{
				double value = rec.ArchiveWatchValue;
				if (max <= value)
				{
					max = value;
					maxTime = rec.ArchiveWatchTime;
				}
				if (min >= value)
				{
					min = value;
					minTime = rec.ArchiveWatchTime;
				}
				average += value;
				if(lastValue == double.MinValue)
				{
					lastValue = value;
				}
				else if(lastValue != value)
				{
					double differenceValue = Math.Max(0, value - lastValue);
					if(summary.DifferenceList.ContainsKey(rec.ArchiveWatchTime.Date))
					{
						summary.DifferenceList[rec.ArchiveWatchTime.Date] += differenceValue;
					}
					else
					{
						summary.DifferenceList[rec.ArchiveWatchTime.Date] = differenceValue;
					}
					summary.DifferenceTotal+=differenceValue;
				}
				lastValue = value;
			}
			if (watchLog.Count > 0)
			{
				average = 1.0 * average / watchLog.Count;
			}
			summary.ValueCount = watchLog.Count;
			summary.ValueMax = max;
			// An empty log gives ValueMin 0, a mean of 0 and ValueMax double.MinValue, with the
			// times left at DateTime.MinValue and DateTime.MaxValue.
			summary.ValueMin = min == double.MaxValue ? 0 : min;
			summary.ValueMaxTime = maxTime;
			summary.ValueMinTime = minTime;
			summary.ValueAvarage = average;
			return summary;
		}

		/// <summary>
		/// Gives the period just before the given one, ending the day before startDate. Spans under
		/// 27 or over 31 days keep the same length, so March 1 to 7 gives February 22 to 28 in a
		/// non-leap year. Spans of 27 to 31 days are treated as calendar months starting one month
		/// before startDate, so April 1 to 30 gives March 1 to 31.
		/// </summary>
		public void GetLastTimesPeriod(DateTime startDate, DateTime endDate, out DateTime startDateLast, out DateTime endDateLast)
		{
			endDateLast = startDate.AddDays(-1);
			TimeSpan span = endDate - startDate;
			if (span < TimeSpan.FromDays(27))
			{
			    startDateLast = endDateLast.AddDays(-span.TotalDays);
			}
			else if (span > TimeSpan.FromDays(31))
			{
				startDateLast = endDateLast.AddDays(-span.TotalDays);
			}
			else
			{
				startDateLast = startDate.AddMonths(-1);
			}
		}

		/// <summary>
		/// Formats endDate with the day, month or year template when the span is under 27 days, up
		/// to 31 days, or longer; a 29-day span, for example, uses the month format.
		/// </summary>
		public string GetRepresentativeDate(DateTime startDate, DateTime endDate)
		{
			TimeSpan span = endDate - startDate;
			if (span < TimeSpan.FromDays(27))
			{
				return endDate.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "DateTimeFormatDay"));
			}
			else if (span <= TimeSpan.FromDays(31))
			{
				return endDate.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "DateTimeFormatMonth"));
			}
			else
			{
				return endDate.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "DateTimeFormatYear"));
			}
		}
		
		/// <summary>
		/// A plain conversion with scale 1 and no clamping.
		/// </summary>
		private List<LineChartData> ToLineChartDataList(List<WatchLogRec> watchLogRecList)
		{
			return ToLineChartDataList(watchLogRecList, 1, "", "");
		}

		/// <summary>
		/// Turns records into chart points divided by scale, so 2048 with scale 1024 gives 2.
		/// Before scaling, DiskStress values above 100, and LinuxDiskStress values above 100 with a
		/// -Diff option, are set to 100.
		/// </summary>
		private List<LineChartData> ToLineChartDataList(List<WatchLogRec> watchLogRecList, double scale, string watchKind = "", string watchOptionValue = "")
		{
			List<LineChartData> ret = new List<LineChartData>();
			foreach (WatchLogRec rec in watchLogRecList)
			{
				double value = rec.ArchiveWatchValue;
				if((watchKind!="" && watchKind=="DiskStress" && rec.ArchiveWatchValue>100) ||
				   (watchKind!="" && watchKind=="LinuxDiskStress" && watchOptionValue.Contains(@"-Diff") &&rec.ArchiveWatchValue>100)){
					value = 100;
				}
				ret.Add(new LineChartData(rec.ArchiveWatchTime, 1.0*value / scale));
			}
			return ret;
		}
		
		/// <summary>
		/// Resamples every line through the single-list overload; the ref replaces each line's
		/// ItemList.
		/// </summary>
		private void Sampling(DateTime startDate, DateTime endDate, double samplingInterval,ref List<LineChartInfo> lineChartInfoList)
		{
			foreach(LineChartInfo lineChartInfo in lineChartInfoList)
			{
				Sampling(startDate,endDate,samplingInterval,ref lineChartInfo.ItemList);
			}
		}

		/// <summary>
		/// Replaces the list with one point per samplingInterval minutes, from the start of
		/// startDate's day to the end of endDate's day. Each point is the mean of the input points
		/// in its interval, or 0 when none fall there; a one-day range with a 60-minute interval
		/// gives 24 points. Each interval scans the whole input list.
		/// </summary>
		private void Sampling(DateTime startDate, DateTime endDate, double samplingInterval,ref List<LineChartData> lineChartDataList)
		{
			List<LineChartData> tempLineChartDataList = new List<LineChartData>();
			for(DateTime temp = startDate.Date; temp < endDate.AddDays(1).Date; temp = temp.AddMinutes(samplingInterval))
			{
				int count=0;
				double summaryValue=0;
				foreach(LineChartData data in lineChartDataList)
				{
					if(temp <= data.Date && data.Date < temp.AddMinutes(samplingInterval))
					{
						count++;
						summaryValue+=data.Value;
					}
				}
				if(count>0)
					summaryValue/=count;
				tempLineChartDataList.Add(new LineChartData(temp,summaryValue));
			}
			lineChartDataList = tempLineChartDataList;
		}

		/// <summary>
		/// A process name with its running metric total, used to rank processes in
		/// GetProcessDetailLineChart.
		/// </summary>
		private class ProcessNameValue
		{
			public string Name;
			public double Value;
			public ProcessNameValue(string Name,double Value)
			{
				this.Name = Name;
				this.Value = Value;
			}
		}
		
		/// <summary>
		/// Selects which per-process metric GetProcessDetailLineChart reads and how its Other total
		/// is built.
		/// </summary>
		private enum ProcessDetailChartType{
			CT_CPU,
			CT_MEMORY,
			CT_IO,
		}
	}
}
