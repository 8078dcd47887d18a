/*
 * Builds an MHTML report for one instance over a period. It loads objection and style maps from
 * the comment template, reads the HTML template beside the executable, and opens the archive
 * helper either locally or through a remote helper. It then builds sheet objects that each fill or
 * cut their own section of the HTML. The selected sheets run in passes: Preprocessing for all,
 * then Mainprocessing, then CDATA placeholder replacement and Postprocessing, before the HTML
 * becomes the first part of the MHTML message and is saved. Creater brackets the run with a
 * ManualResetEvent so WaitForFinished can block until it ends, and another thread can set Abort,
 * which is polled between sheets.
 */
using BomVmCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Threading;

namespace BomVmReportCreater
{
  class ReportCreater
  {
    /**************************************************************************
     * 定数                                                                   *
     **************************************************************************/
    #region 定数
    /// <summary>
    /// HTMLレポートテンプレートのファイル名です（実行ファイルと同じフォルダに置きます）
    /// </summary>
    private const string REPORT_TEMPLATE_FILE = "template_report.html";

    /// <summary>
    /// 出力ファイルの拡張子です
    /// </summary>
    private const string REPORT_FILE_EXTENSION = ".mht";

    /// <summary>
    /// -sheet で指定するシート名です
    /// </summary>
    public const string SHEET_SUMMARY = "Summary";
    public const string SHEET_SYSTEM = "System";
    public const string SHEET_VMLIST = "VMList";
    public const string SHEET_PERFORMANCE = "Performance";
    #endregion


    /**************************************************************************
     * プロパティ変数                                                         *
     **************************************************************************/
    #region プロパティ変数
    private Property _Property;
    /// <summary>
    /// volatile so the worker's reads see a value set from another thread instead of a cached one;
    /// the flag is checked only between sheets, so a sheet already in a step finishes it first.
    /// </summary>
    private volatile bool _Abort;
    private ManualResetEvent _Finished;

    /// <summary>
    /// 中断要求（他のスレッドから設定されます）
    /// </summary>
    public bool Abort
    {
      get { return _Abort; }
      set { _Abort = value; }
    }
    #endregion


    /**************************************************************************
     * コンストラクタ                                                         *
     **************************************************************************/
    #region コンストラクタ
    public ReportCreater(Property property)
    {
      _Property = property;
      _Abort = false;
      // Created signaled, so WaitForFinished returns at once when no run has started.
      _Finished = new ManualResetEvent(true);
    }
    #endregion


    /**************************************************************************
     * 処理API                                                                *
     **************************************************************************/
    #region 処理API
    /// <summary>
    /// Creater() の終了を待ちます
    /// </summary>
    public void WaitForFinished()
    {
      _Finished.WaitOne();
    }

    /// <summary>
    /// レポートを作成します
    /// </summary>
    /// <returns>true: 作成した / false: 中断した</returns>
    public bool Creater()
    {
      // Reset before the run and Set in finally, so waiters are released whether Create returns
      // true, returns false on abort or throws.
      _Finished.Reset();
      try
      {
        return Create();
      }
      finally
      {
        _Finished.Set();
      }
    }
    #endregion


    /**************************************************************************
     * 処理AP                                                                 *
     **************************************************************************/
    #region 処理AP
    private bool Create()
    {
      if (_Property.ConnectionMode == Property.ConnectionType.CM_ARCHIVE_SERVER)
      {
        throw new NotSupportedException(string.Format(Properties.Resources.ERROR_UNSUPPORTED_CONNECTION_MODE, "Archive"));
      }

      var commentTemplate = new CommentTemplate();
      commentTemplate.Load(_Property.CommentTemplateFile);
      var objectionMap = commentTemplate.ObjectionMap;
      var styleMap = commentTemplate.StyleMap;

      string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, REPORT_TEMPLATE_FILE);
      if (!File.Exists(templatePath))
      {
        throw new FileNotFoundException(string.Format(Properties.Resources.ERROR_NO_REPORT_TEMPLATE, templatePath));
      }
      string html = File.ReadAllText(templatePath, Encoding.UTF8);

      // Remote-helper mode connects with server, port, user mode and password; any other mode
      // opens the instance directly by id.
      ArchiveDbHelper archive;
      if (_Property.ConnectionMode == Property.ConnectionType.CM_REMOTE_HELPER)
        archive = new ArchiveDbHelper(_Property.BomInstanceId, _Property.Server, _Property.HelperPort, _Property.UserMode, _Property.Password);
      else
        archive = new ArchiveDbHelper(_Property.BomInstanceId);

      var mhtml = new MhtmlFile();
      // Sheets whose Preprocessing has begun but whose Postprocessing has not finished; the
      // finally block runs Postprocessing on these so their work is undone after an abort or
      // error.
      var pending = new List<Sheet>();
      try
      {
        var chartDataCreator = new ChartDataCreator(archive);
        var targets = archive.GetTargets();
        // A null target list means the query failed, and the helper's last error becomes the
        // exception text.
        if (targets == null)
        {
          throw new Exception(archive.LastErrorMessage);
        }

        System.Drawing.Font font = styleMap.ContainsKey("Font.Generic") ? new System.Drawing.Font(styleMap["Font.Generic"], 9) : null;

        // シートの選択（選択されないシートは HTML から取り除く）
        var sheets = new List<Sheet>();
        var removed = new List<Sheet>();
        (IsSheetSelected(SHEET_SUMMARY) ? sheets : removed).Add(new SheetSummary(mhtml, chartDataCreator, _Property, objectionMap, styleMap, targets, _Property.SamplingInterval, font));
        (IsSheetSelected(SHEET_SYSTEM) ? sheets : removed).Add(new SheetSystem(mhtml, chartDataCreator, objectionMap, styleMap));
        (IsSheetSelected(SHEET_VMLIST) ? sheets : removed).Add(new SheetVmList(mhtml, chartDataCreator, objectionMap, styleMap));
        // 性能のシートは HTML の同じ枠を使うので、1つも選択されないときだけ枠を取り除く
        Sheet performanceRemover = null;
        // One performance sheet per target, selected when Performance is chosen and VmNameList is
        // null or names the target; with targets vm1 and vm2 and VmNameList {vm1}, vm1 is kept and
        // vm2 becomes performanceRemover.
        foreach (var target in targets)
        {
          var sheet = new SheetPerformancce(mhtml, chartDataCreator, objectionMap, styleMap, target, _Property.CounterGroupList, _Property.SamplingInterval);
          if (IsSheetSelected(SHEET_PERFORMANCE)
            && ((_Property.VmNameList == null) || _Property.VmNameList.Contains(target.DisplayName)))
            sheets.Add(sheet);
          else
            performanceRemover = performanceRemover ?? sheet;
        }
        // All performance sheets share one HTML frame, so the first unselected sheet removes it
        // only when no performance sheet was selected.
        if ((performanceRemover != null) && !sheets.Exists(sheet => sheet is SheetPerformancce))
        {
          removed.Add(performanceRemover);
        }
        foreach (var sheet in removed)
        {
          sheet.Remove(ref html);
        }

        foreach (var sheet in sheets)
        {
          if (Abort)
            return false;
          // Added before Preprocessing so a sheet whose Preprocessing throws is still cleaned up
          // in finally.
          pending.Add(sheet);
          sheet.Preprocessing(_Property.PeriodBegin, _Property.PeriodEnd);
        }
        foreach (var sheet in sheets)
        {
          if (Abort)
            return false;
          sheet.Mainprocessing(ref html);
        }

        // <![CDATA[key]]> をオブジェクション、スタイルの値で置き換える
        foreach (var map in new[] { objectionMap, styleMap })
        {
          foreach (var pair in map)
          {
            html = html.Replace("<![CDATA[" + pair.Key + "]]>", pair.Value);
          }
        }

        foreach (var sheet in sheets)
        {
          sheet.Postprocessing(ref html);
          pending.Remove(sheet);
        }
        // Abort is not checked inside the Postprocessing loop, so every sheet finishes its
        // Postprocessing before a late abort returns false.
        if (Abort)
          return false;

        string htmlPath = Path.Combine(mhtml.WorkingDirectory, "index.html");
        File.WriteAllText(htmlPath, html, new UTF8Encoding(false));
        // Inserted at index 0 so the HTML comes ahead of any attachments already in the message.
        mhtml.MhtmlMessage.Attachments.Insert(0, new Attachment(htmlPath, "text/html"));

        // The name is the instance id, an underscore, the begin and end dates as yyyyMMdd joined
        // by a hyphen, then .mht.
        string fileName = string.Format("{0}_{1:yyyyMMdd}-{2:yyyyMMdd}{3}", _Property.BomInstanceId, _Property.PeriodBegin, _Property.PeriodEnd, REPORT_FILE_EXTENSION);
        mhtml.Save(Path.Combine(_Property.OutputDirectory, fileName));
        return true;
      }
      finally
      {
        // 中断・エラー時も一時ファイルを削除する
        foreach (var sheet in pending)
        {
          try
          {
            string scratch = "";
            sheet.Postprocessing(ref scratch);
          }
          catch
          {
          }
        }
        // The message is disposed before its working folder is deleted so the attachment opened
        // from index.html is closed first; a failing delete is ignored.
        mhtml.MhtmlMessage.Dispose();
        try
        {
          Directory.Delete(mhtml.WorkingDirectory, true);
        }
        catch
        {
        }
        archive.Dispose();
      }
    }

    private bool IsSheetSelected(string sheetName)
    {
      // A null SheetList selects every sheet.
      return (_Property.SheetList == null) || _Property.SheetList.Contains(sheetName);
    }
    #endregion
  }
}
