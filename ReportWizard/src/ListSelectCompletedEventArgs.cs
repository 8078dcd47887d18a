/*
 * Event argument that carries the list of InstanceInfo items chosen when a list selection
 * finishes.
 */
using System;
using System.Collections.Generic;

namespace ReportWizard
{
    /// <summary>
    /// リストクラスの選択の終了イベント引数.
    /// </summary>
    internal class ListSelectCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// インスタンス情報のリストの取得.
        /// </summary>
        public List<InstanceInfo> InstanceInfoList { get; private set; }

        /// <summary>
        /// ListSelectCompletedEventArgsクラスのコンストラクタ
        /// </summary>
        /// <param name="instanceInfoList">インスタンス情報のリスト</param>
        public ListSelectCompletedEventArgs(List<InstanceInfo> instanceInfoList)
        {
            // Stores the caller's list reference as given; handlers cannot replace it but can
            // change its contents.
            InstanceInfoList = instanceInfoList;
        }
    }
}
