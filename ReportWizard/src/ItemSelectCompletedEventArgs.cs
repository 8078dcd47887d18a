/*
 * Event argument that carries the list of item names chosen when an item selection finishes.
 */
using System;
using System.Collections.Generic;

namespace ReportWizard
{
    /// <summary>
    /// 項目の選択の終了イベント引数.
    /// </summary>
    internal class ItemSelectCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// 項目名のリストの取得.
        /// </summary>
        public List<string> EventLogNameList { get; private set; }

        /// <summary>
        /// ItemSelectCompletedEventArgsクラスのコンストラクタ
        /// </summary>
        /// <param name="eventLogNameList">項目名のリスト</param>
        public ItemSelectCompletedEventArgs(List<string> eventLogNameList)
        {
            // Stores the caller's list reference as given; handlers cannot replace it but can
            // change its contents.
            EventLogNameList = eventLogNameList;
        }
    }
}
