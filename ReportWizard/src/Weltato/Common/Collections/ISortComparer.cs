/*
 * Defines the three sort directions and a non-generic comparer contract that exposes the direction
 * as a read/write property.
 */
using System.Collections;


namespace Weltato.Common.Collections {
	/// <summary>
	/// 並び替え順序定義
	/// </summary>
	public enum SortOrder {
        /// <summary>昇順ソート</summary>
        [System.ComponentModel.Description("Ascending")]
        Ascending,

        /// <summary>降順ソート</summary>
        [System.ComponentModel.Description("Descending")]
        Descending,

        /// <summary>ソートなし</summary>
        [System.ComponentModel.Description("None")]
        None
	};

	/// <summary>
	/// ソート可能なIComparerインターフェイス
	/// </summary>
	public interface ISortComparer : IComparer {
		/// <summary>
		/// 並び替え順序の設定/取得を定義した
		/// SortOrderプロパティを宣言します。
		/// </summary>
		SortOrder SortOrder {
			// Implementers choose how None affects Compare.
			set;
			get;
		}
	}
}
