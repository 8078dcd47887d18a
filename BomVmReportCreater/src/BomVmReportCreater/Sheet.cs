/*
 * Base type for sheets that take a begin and end time and rewrite an HTML string passed by
 * reference; its two helpers translate between a target's Name and DisplayName within a list of
 * ArchiveDb.Target.
 */
using System;
using System.Collections.Generic;

namespace BomVmReportCreater
{
  abstract class Sheet
  {
    /**************************************************************************
     * プロパティ変数                                                         *
     **************************************************************************/
    #region プロパティ変数
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; protected set; }
    #endregion


    /**************************************************************************
     * 処理AP                                                                 *
     **************************************************************************/
    #region 処理AP
    public abstract void Preprocessing(DateTime beginDateTime, DateTime endDateTime);
    public abstract void Mainprocessing(ref string html);
    public abstract void Postprocessing(ref string html);
    public abstract void Remove(ref string html);

    protected string ToDisplayName(List<BomVmCommon.ArchiveDb.Target> targetList, string targetName)
    {
      // FindIndex returns the first match, so with duplicate names the earliest target wins; no
      // match gives an empty string.
      int index = targetList.FindIndex(target => target.Name == targetName);
      if (index < 0)
        return "";

      return targetList[index].DisplayName;
    }

    protected string ToName(List<BomVmCommon.ArchiveDb.Target> targetList, string targetDisplayName)
    {
      // The same lookup in reverse: it matches on DisplayName and returns that target's Name, or
      // an empty string when none matches.
      int index = targetList.FindIndex(target => target.DisplayName == targetDisplayName);
      if (index < 0)
        return "";

      return targetList[index].Name;
    }

    #endregion
  }
}
