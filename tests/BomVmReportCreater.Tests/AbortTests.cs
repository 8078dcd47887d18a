/*
 * Runs BomVmReportCreater.exe under mono as a child process over a month of seeded samples, then
 * checks that sending WM_CLOSE to its windows aborts the run. The constructor fills a new store in
 * a temp folder, and the child finds it through BOMHELPER_STORE_DIR. The test finds the child's
 * windows by enumerating all windows and matching their owning process id, sends WM_CLOSE to each,
 * then checks the output, the exit code and the output folder. Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace BomVmReportCreater.Tests
{
  /// <summary>
  /// Abort of a running report as a parent program does it: BomVmReportCreater.exe runs on a month of
  /// five-minute samples, its hidden window is found and sent WM_CLOSE (on Mono through the user32
  /// stand-in, stubs/user32); the run ends with MSG_BEGIN_ABORT, MSG_END_ABORT and exit code 1.
  /// </summary>
  public class AbortTests : IDisposable
  {
    const string User32 = "libuser32-stub.so";
    delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);
    [DllImport(User32)] static extern bool EnumWindows(EnumWindowsProc callback, int lParam);
    [DllImport(User32)] static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
    [DllImport(User32)] static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Each test instance gets its own folder name, because xUnit builds a new class instance for
    /// every test.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "bomabort-" + Guid.NewGuid().ToString("N"));

    public AbortTests()
    {
      Directory.CreateDirectory(_dir);
      using (var db = new Store(Path.Combine(_dir, "abort.db")))
      {
        db.Exec(File.ReadAllText(Store.FindUp("stubs/BomHelperWrap/BomHelperWrap.sql")));
        const string perf = "INSERT INTO VmPerfDetail(Target, CounterID, Instance, DateTime, Value) VALUES (?, ?, ?, ?, ?)";
        long begin = new DateTimeOffset(new DateTime(2024, 5, 1)).ToUnixTimeSeconds();
        // One sample every 300 seconds for 31 days gives 8928 timestamps, each written for three
        // targets and four counters, about 107 thousand rows. The value t % 7200 cycles from 0 to
        // 7100 every two hours.
        for (long t = begin; t < begin + 31 * 86400; t += 300)
          foreach (var target in new[] { "", "vm-1", "vm-2" })
            foreach (var counter in new[] { 5L, 0x1004bL, 0x20001L, 0x30001L })
              db.Run(perf, target, counter, "", t, (double)(t % 7200));
      }
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    [Fact]
    public void WmCloseAbortsTheRunningReport()
    {
      string bin = AppDomain.CurrentDomain.BaseDirectory;
      var start = new ProcessStartInfo("mono", string.Format("\"{0}\" -c:Local -i:abort -begin:20240501 -end:20240531 -template:\"{1}\" -outdir:\"{2}\"",
        Path.Combine(bin, "BomVmReportCreater.exe"), Path.Combine(bin, "template_comment.xml"), _dir))
      { UseShellExecute = false, RedirectStandardOutput = true };
      start.EnvironmentVariables["BOMHELPER_STORE_DIR"] = _dir;
      using (var child = Process.Start(start))
      {
        // the child's windows, once it has had a second to start watching WM_CLOSE on them
        var windows = new List<IntPtr>();
        // EnumWindows calls this for each top-level window. Returning true continues the
        // enumeration, and only windows owned by the child's process id are collected.
        EnumWindowsProc ofChild = (hWnd, lParam) =>
        {
          uint pid;
          GetWindowThreadProcessId(hWnd, out pid);
          if (pid == child.Id)
            windows.Add(hWnd);
          return true;
        };
        // Polls up to 100 times at 100 ms, about ten seconds, until a window of the child appears,
        // and stops early if the child exits.
        for (int i = 0; i < 100 && windows.Count == 0 && !child.HasExited; i++)
        {
          Thread.Sleep(100);
          EnumWindows(ofChild, 0);
        }
        // After a further second the list is rebuilt, so WM_CLOSE goes to every window the child
        // has by then, not only the first one found.
        Thread.Sleep(1000);
        windows.Clear();
        EnumWindows(ofChild, 0);
        Assert.NotEmpty(windows);
        foreach (var hWnd in windows)
          SendMessage(hWnd, 0x0010 /* WM_CLOSE */, IntPtr.Zero, IntPtr.Zero);

        // Stdout is read to its end before WaitForExit, so the child cannot block on a full
        // redirected pipe. ReadToEnd returns once the child closes its output.
        string output = child.StandardOutput.ReadToEnd();
        Assert.True(child.WaitForExit(60000));
        Assert.Equal(Properties.Resources.MSG_BEGIN_ABORT + "\n" + Properties.Resources.MSG_END_ABORT + "\n", output);
        Assert.Equal(1, child.ExitCode);
        // The aborted run must leave no .mht behind.
        Assert.Empty(Directory.GetFiles(_dir, "*.mht"));
      }
    }
  }
}
