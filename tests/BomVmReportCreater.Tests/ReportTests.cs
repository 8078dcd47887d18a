/*
 * Seeds a store for instance "report" and runs the report job end to end, then takes the written
 * .mht apart to check its sections, tables and images. Parse builds a Property from fixed
 * instance, template and output folder options plus each case's options, with Local mode unless
 * told otherwise. Report empties the output folder, runs ReportCreater.Creater and hands the one
 * written file to Mhtml, which splits it on its MIME boundary and decodes every part from base64.
 * Other cases check how -begin and -end are resolved, the averaging in ChartDataCreator, and the
 * refusal of Archive mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BomVmCommon;
using Xunit;

namespace BomVmReportCreater.Tests
{
  /// <summary>
  /// The report job as Program.Main joins it: Property.ParseArgument, then ReportCreater.Creater(), on a store
  /// of the BomHelperWrap.dll stand-in: one ESX host ("kumo-esx01") and two VMs, hourly samples on 2024-05-01/02.
  /// </summary>
  public class ReportTests : IDisposable
  {
    const string Instance = "report";
    static readonly DateTime Day1 = new DateTime(2024, 5, 1);
    readonly string _dir = Path.Combine(Path.GetTempPath(), "bomreport-" + Guid.NewGuid().ToString("N"));
    readonly string _out;

    public ReportTests()
    {
      _out = Path.Combine(_dir, "out");
      Directory.CreateDirectory(_out);
      Environment.SetEnvironmentVariable("BOMHELPER_STORE_DIR", _dir);
      using (var db = new Store(Path.Combine(_dir, Instance + ".db")))
      {
        db.Exec(File.ReadAllText(Store.FindUp("stubs/BomHelperWrap/BomHelperWrap.sql")));
        const string inv = "INSERT INTO VmInventory(Target, DateTime, PropertyName, Value) VALUES (?, ?, ?, ?)";
        // two snapshots: the host's memory grows from 64 GB to 128 GB on the second day
        foreach (var day in new[] { 0, 1 })
        {
          // Each snapshot is stamped at local midnight of its day, converted to Unix seconds by
          // Time.
          long t = Time(Day1.AddDays(day));
          db.Run(inv, "", t, "config.name", "kumo-esx01");
          // 64L << 30 is 64 GB. Shifting once more by day gives 64 GB on day 0 and 128 GB on day
          // 1.
          db.Run(inv, "", t, "hardware.memorySize", (64L << 30 << day).ToString());
          db.Run(inv, "vm-1", t, "config.name", "ウェブ01");
          db.Run(inv, "vm-1", t, "runtime.powerState", "1");
          db.Run(inv, "vm-2", t, "config.name", "db02");
          db.Run(inv, "vm-2", t, "runtime.powerState", "0");
        }
        const string perf = "INSERT INTO VmPerfDetail(Target, CounterID, Instance, DateTime, Value) VALUES (?, ?, ?, ?, ?)";
        const string master = "INSERT INTO VmPerfMaster(CounterID, CounterName, GroupString, UnitsString, Summary) VALUES (?, ?, ?, ?, ?)";
        // Counter 5 is registered as usagemhz in group CPU and 0x1004b as consumed in group
        // Memory. These two counters are charted for each target.
        db.Run(master, 5L, "usagemhz", "CPU", "MHz", "average");
        db.Run(master, 0x1004bL, "consumed", "Memory", "KB", "average");
        // 48 hourly samples over the two days for the host (empty target) and both VMs. The CPU
        // value equals the hour index, 0 to 47, and memory is a constant 1000.
        for (int h = 0; h < 48; h++)
          foreach (var target in new[] { "", "vm-1", "vm-2" })
          {
            db.Run(perf, target, 5L, "", Time(Day1.AddHours(h)), (double)h);
            db.Run(perf, target, 0x1004bL, "", Time(Day1.AddHours(h)), 1000.0);
          }
        const string ds = "INSERT INTO VmDatastore(Target, DateTime, Name, Type, Capacity, FreeSpace) VALUES (?, ?, ?, ?, ?, ?)";
        // One datastore for the host on the first day, 100 GB with 40 GB free.
        db.Run(ds, "", Time(Day1), "datastore1", "VMFS", 100L << 30, 40L << 30);
      }
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    [Fact]
    public void ReportJobWritesAllSectionsIntoOneMhtml()
    {
      var mht = Report("-begin:20240501 -end:20240502");

      // The file name is the instance plus the period as yyyyMMdd-yyyyMMdd.
      Assert.Equal(Path.Combine(_out, Instance + "_20240501-20240502.mht"), mht.Path);
      Assert.Equal(new[] { "サマリー", "システム情報", "仮想マシン一覧", "kumo-esx01 パフォーマンス", "ウェブ01 パフォーマンス", "db02 パフォーマンス" }, mht.Sections);
      Assert.Contains("<td>kumo-esx01</td>", mht.Html);
      Assert.Contains("2024/05/01～2024/05/02", mht.Html);
      Assert.Contains("<td>ウェブ01</td><td>パワーオン", mht.Html);
      Assert.Contains("<td>db02</td><td>パワーオフ", mht.Html);
      Assert.Contains("<td>128 GB</td>", mht.Html);
      // 5 summary charts + 2 counters for each of the 3 targets, each a PNG part of the file
      Assert.Equal(11, mht.Images.Count);
      Assert.All(mht.Images, src => Assert.True(mht.IsPng(src), src));
      // With HTML comments removed, no CDATA block starting with Summary., VMList., Menu. or
      // Report. may remain in the page.
      Assert.DoesNotMatch(@"<!\[CDATA\[(Summary|VMList|Menu|Report)\.", Regex.Replace(mht.Html, "<!--.*?-->", "", RegexOptions.Singleline));
    }

    /// <summary>
    /// Expected image counts follow from 5 summary charts plus 2 counters per chosen target.
    /// Summary with db02 gives 5 + 2 = 7, and two targets with only the Memory group give 5 + 2 × 1
    /// = 7. A -vm that matches no target under the Performance sheet leaves no section at all.
    /// </summary>
    [Theory]
    [InlineData("-sheet System VMList", new[] { "システム情報", "仮想マシン一覧" }, 0)]
    [InlineData("-sheet Summary Performance -vm db02", new[] { "サマリー", "db02 パフォーマンス" }, 7)]
    [InlineData("-vm kumo-esx01 ウェブ01 -group Memory", new[] { "サマリー", "システム情報", "仮想マシン一覧", "kumo-esx01 パフォーマンス", "ウェブ01 パフォーマンス" }, 7)]
    [InlineData("-sheet Performance -vm nothing", new string[0], 0)]
    public void SheetVmAndGroupOptionsSelectTheSections(string options, string[] sections, int images)
    {
      var mht = Report("-begin:20240501 -end:20240502 " + options);

      Assert.Equal(sections, mht.Sections);
      Assert.Equal(images, mht.Images.Count);
      // The PERFORMANCECHART_BEGIN marker must be replaced in every case, whatever sheets were
      // picked.
      Assert.DoesNotContain("PERFORMANCECHART_BEGIN", mht.Html);
    }

    [Fact]
    public void PeriodBoundsTheDataAndTheInventory()
    {
      // the first day: the inventory of that day (64 GB), not the newer one
      var first = Report("-begin:20240501 -end:20240501");
      Assert.Contains("<td>64 GB</td>", first.Html);
      Assert.Contains("2024/05/01～2024/05/01", first.Html);

      // a period without data: the sections stay, without rows or performance charts
      var empty = Report("-begin:20230101 -end:20230131");
      // Only the three fixed headings remain, the VM count reads 0, and no host-name row is
      // written.
      Assert.Equal(new[] { "サマリー", "システム情報", "仮想マシン一覧" }, empty.Sections);
      Assert.Contains("仮想マシン数: 0", empty.Html);
      Assert.DoesNotContain("rowspan=\"1\">ホスト名", empty.Html);
    }

    [Fact]
    public void RelativePeriodOptionsAreResolvedFromToday()
    {
      // Traced through the assertions: -0y-1m01 is this year, one month back, day 1. -0y-1mee is
      // the end of that month, one millisecond before the first of this month.
      var property = Parse("-begin:-0y-1m01 -end:-0y-1mee");
      var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
      Assert.Equal(thisMonth.AddMonths(-1), property.PeriodBegin);
      Assert.Equal(thisMonth.AddMilliseconds(-1), property.PeriodEnd);

      // 2024+1m-2d takes today's month and day in 2024, adds a month and subtracts two days.
      // -1y02ee is the end of February last year, one millisecond before March 1.
      property = Parse("-begin:2024+1m-2d -end:-1y02ee");
      Assert.Equal(new DateTime(2024, DateTime.Today.Month, DateTime.Today.Day).AddMonths(1).AddDays(-2), property.PeriodBegin);
      Assert.Equal(new DateTime(DateTime.Today.Year - 1, 3, 1).AddMilliseconds(-1), property.PeriodEnd);
    }

    [Theory]
    [InlineData(7200, 24, 0.5)]   // -sampling:7200: two-hour buckets, averaged
    [InlineData(-1, 48, 0.0)]     // default: the interval of the data (one hour)
    public void SamplingIntervalAveragesTheSamples(int sampling, int points, double first)
    {
      // With 7200 s buckets, the first point averages hours 0 and 1 to 0.5 and the last averages
      // hours 46 and 47 to 46.5, giving 24 points. With -1 each hourly value is its own point, 0
      // first and 47 last, so the last point is 47 - first in both cases.
      var property = Parse("-begin:20240501 -end:20240502 -sampling:" + sampling);
      using (var archive = new ArchiveDbHelper(Instance))
      {
        // One VM, counter 5 and the empty instance give exactly one series, which Single extracts.
        var series = new ChartDataCreator(archive).CreatePerformaceSeries(new List<string> { "vm-1" }, new List<ulong> { 5 }, new List<string> { "" },
          property.PeriodBegin, property.PeriodEnd, property.SamplingInterval).Single().Value.ChartSeries;

        Assert.Equal(points, series.Points.Count);
        // X values are OLE Automation dates, so the first point lies at local midnight of May 1.
        Assert.Equal(Day1.ToOADate(), series.Points[0].XValue);
        Assert.Equal(first, series.Points[0].YValues[0]);
        Assert.Equal(47.0 - first, series.Points[points - 1].YValues[0]);
      }
    }

    [Fact]
    public void ArchiveModeIsReportedUnsupported()
    {
      // The Archive options parse without error. The NotSupportedException comes from Creater and
      // names the mode in its message.
      var archive = new ReportCreater(Parse("-c:Archive -s:PC1 -u:sa -h:srv -wd:pw", ""));
      var e = Assert.Throws<NotSupportedException>(() => archive.Creater());
      Assert.Equal(string.Format(Properties.Resources.ERROR_UNSUPPORTED_CONNECTION_MODE, "Archive"), e.Message);
    }

    // -------------------------------------------------------------------------------------------------------

    private Property Parse(string options, string mode = "-c:Local ")
    {
      string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "template_comment.xml");
      var args = new List<string> { "-i:" + Instance, "-template:" + template, "-outdir:" + _out };
      args.AddRange((mode + options).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
      var property = new Property();
      Assert.True(property.ParseArgument(args.ToArray()), property.LastErrorMessage);
      return property;
    }

    private Mhtml Report(string options)
    {
      // Emptying the folder first lets Single below assert that this run wrote exactly one file.
      foreach (var file in Directory.GetFiles(_out))
        File.Delete(file);
      Assert.True(new ReportCreater(Parse(options)).Creater());
      return new Mhtml(Directory.GetFiles(_out).Single());
    }

    /// <summary>The parts of a written .mht: the HTML root part and the others by Content-Location.</summary>
    private class Mhtml
    {
      public string Path, Html;
      public Dictionary<string, byte[]> Parts = new Dictionary<string, byte[]>();
      public List<string> Sections { get { return Regex.Matches(Html, "<h2>(.*?)</h2>").Cast<Match>().Select(m => m.Groups[1].Value).ToList(); } }
      public List<string> Images { get { return Regex.Matches(Html, "<img src=\"([^\"<]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList(); } }

      public Mhtml(string path)
      {
        Path = path;
        string text = File.ReadAllText(path);
        // The boundary comes from the first boundary="..." parameter. Per MIME, each delimiter is
        // that value with two leading dashes, and Skip(1) drops the text before the first one.
        string boundary = "--" + Regex.Match(text, "boundary=\"([^\"]+)\"").Groups[1].Value;
        foreach (var part in text.Split(new[] { boundary }, StringSplitOptions.None).Skip(1))
        {
          // Headers end at the first blank line. A chunk without one, such as the closing "--"
          // after the last delimiter, is skipped.
          int body = part.IndexOf("\r\n\r\n");
          if (body < 0)
            continue;
          string location = Regex.Match(part, "Content-Location: http://reportmaking/(\\S+)").Groups[1].Value;
          Parts[location] = Convert.FromBase64String(part.Substring(body + 4));
          if (Html == null)
            Html = Encoding.UTF8.GetString(Parts[location]);
        }
      }

      public bool IsPng(string name)
      {
        // True only when a part of that name exists and its first four bytes match the start of
        // the PNG signature.
        return Parts.ContainsKey(name) && Parts[name].Take(4).SequenceEqual(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
      }
    }

    private static long Time(DateTime local)
    {
      // The DateTime is read as local time, so the stored seconds depend on the machine's time
      // zone.
      return new DateTimeOffset(local).ToUnixTimeSeconds();
    }
  }
}
