/*
 * Sort comparers for the non-generic IComparer that order values as text, parsed dates, parsed
 * decimals, or German postal-code-plus-city strings by either part. Every comparer follows the
 * same path. A SortOrder of None makes every pair equal. A null or empty value goes to the shared
 * CompareEmpty rule. Only after that are the values converted and compared, with Desc swapping the
 * operands instead of negating the result. The order is held in the protected sortorder field,
 * which the constructor or the SortOrder property sets before sorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Weltato.Common.Collections
{
    /// <summary>
    /// ソート基到内包体
    /// </summary>
    public abstract class SortComparerBase : ISortComparer, IComparer
    {
        /// <summary>
        /// ソートオーダー
        /// </summary>
        protected SortOrder sortorder;

        /// <summary>
        /// ソートオーダーを設定あるいは返します。
        /// </summary>
        /// <value>
        /// Noneのとき、ソートを行わない
        /// Ascのとき、昇順
        /// Descのとき、降順
        /// </value>
        public SortOrder SortOrder
        {
            get { return this.sortorder; }
            set { this.sortorder = value; }
        }

        #region コンストラクタ
        ///
        /// 既定のコンストラクタ
        ///
        public SortComparerBase()
        {

        }

        ///
        /// 引数にソートタイプの設定
        ///
        /// <param name="sortOrder">ソートオーダー</param>
        public SortComparerBase(SortOrder sortOrder)
        {
            this.sortorder = sortOrder;
        }
        #endregion コンストラクタ

        /// <summary>
        /// 大小比較（System.Collections.IComparer デリゲート）の抽象メソッド
        /// </summary>
        public abstract int Compare(object x, object y);

        /// <summary>
        /// どちらかの値が空かどうか判定します
        /// </summary>
        protected bool HasEmptyValue(object x, object y)
        {
            // A value counts as empty when it is null or its ToString() gives an empty string;
            // whitespace is not empty, so " " goes on to the type-specific comparison.
            return (x == null || x.ToString().Equals("") || y == null || y.ToString().Equals(""));
        }

        /// <summary>
        /// 値が空の場合の比較
        /// </summary>
        protected int CompareEmpty(object x, object y)
        {
            // どちらも空
            if ((x == null || x.ToString().Equals("")) &&
               (y == null || y.ToString().Equals(""))) return 0;

            // どちらか一方だけ
            if (x == null || x.ToString().Equals(""))
            {
                // Empty x against non-empty y: in Asc, string.Compare("", "abc") is negative, so
                // the empty value sorts first; in Desc the operands swap, the result is positive,
                // and the empty value sorts last.
                return (this.sortorder == SortOrder.Ascending) ?
                    string.Compare("", y.ToString()) : string.Compare(y.ToString(), "");
            }

            // Mirror of the branch above with y empty, so swapping x and y flips the sign of the
            // result.
            if (y == null || y.ToString().Equals(""))
            {
                return (this.sortorder == SortOrder.Ascending) ?
                    string.Compare(x.ToString(), "") : string.Compare("", x.ToString());
            }

            // Reached only when neither value is empty, which subclasses never pass because they
            // call HasEmptyValue first.
            return 0;
        }
    }

    /// <summary>
    /// 文字列同士の比較を行うIComparerを実装したクラスです。
    /// </summary>
    public class StringComparer : SortComparerBase
    {
        /// <summary>
        /// 大小比較（System.Collections.IComparer デリゲート）の実装
        /// </summary>
        public override int Compare(object x, object y)
        {
            // With None every pair compares equal, so the values play no part in the resulting
            // order.
            if (this.sortorder == SortOrder.None)
            {
                return 0;
            }

            if (HasEmptyValue(x, y))
            {
                return CompareEmpty(x, y);
            }

            // xがyより小さい場合(昇順なら)負の値、
            // xがyより大きい場合(昇順なら)正の値
            return (this.sortorder == SortOrder.Ascending) ?
                string.Compare((string)x, (string)y) : string.Compare((string)y, (string)x);
        }
    }

    /// <summary>
    /// 日時の大小比較を行うIComparerを実装するクラスです。
    /// </summary>
    public class DateComparer : SortComparerBase
    {
        /// <summary>
        /// 大小比較（System.Collections.IComparer デリゲート）の日付型用実装
        /// </summary>
        public override int Compare(object x, object y)
        {
            if (this.sortorder == SortOrder.None)
            {
                return 0;
            }

            if (HasEmptyValue(x, y))
            {
                return CompareEmpty(x, y);
            }

            DateTime antDateTimeVal = DateTime.MinValue;
            DateTime otherDateTimeVal = DateTime.MinValue;
            // Both strings are parsed with the current culture; if either fails to parse, the pair
            // is reported as equal instead of being ordered.
            if (DateTime.TryParse(x.ToString(), out antDateTimeVal) &&
                DateTime.TryParse(y.ToString(), out otherDateTimeVal))
            {
                return (this.sortorder == SortOrder.Ascending) ?
                DateTime.Compare(antDateTimeVal, otherDateTimeVal) : DateTime.Compare(otherDateTimeVal, antDateTimeVal);
            }

            return 0;
        }
    }

    /// <summary>
    /// 数値の大小比較を行うIComparerを実装するクラスです。
    /// </summary>
    public class NumericComparer : SortComparerBase
    {
        /// <summary>
        /// 大小比較（System.Collections.IComparer デリゲート）の数値型用実装
        /// </summary>
        public override int Compare(object x, object y)
        {
            if (this.sortorder == SortOrder.None)
            {
                return 0;
            }

            if (HasEmptyValue(x, y))
            {
                return CompareEmpty(x, y);
            }

            decimal antNum = 0;
            decimal otherNum = 0;
            // Parsing as decimal makes "10" sort after "9" in Asc (decimal.Compare is positive),
            // where plain string comparison would put "10" first; if either value fails to parse,
            // the pair counts as equal.
            if (decimal.TryParse(x.ToString(), out antNum) &&
                decimal.TryParse(y.ToString(), out otherNum))
            {
                return (this.sortorder == SortOrder.Ascending) ?
                decimal.Compare(antNum, otherNum) : decimal.Compare(otherNum, antNum);
            }

            return 0;
        }
    }

    /// <summary>
    /// ドイツ語の郵便番号+都市名のソート(都市ベースの降順/昇順)を行うIComparerを実装するクラスです。
    /// </summary>
    public class GermanPostalCodeCityByCityComparer : SortComparerBase
    {
        /// <summary>
        /// 大小比較（System.Collections.IComparer デリゲート）の実装
        /// </summary>
        public override int Compare(object x, object y)
        {
            if (this.sortorder == SortOrder.None)
            {
                return 0;
            }

            if (HasEmptyValue(x, y))
            {
                return CompareEmpty(x, y);
            }

            // Values must be at least six characters long, since Substring(6) throws
            // ArgumentOutOfRangeException on shorter text; for "12345 Musterstadt" only
            // "Musterstadt" is compared.
            string antString = x.ToString();
            string otherString = y.ToString();

            // 先頭6文字(郵便番号と区切り文字)を飛ばして比較する
            antString = antString.Substring(6);
            otherString = otherString.Substring(6);

            return (this.sortorder == SortOrder.Ascending) ?
            string.Compare(antString, otherString) : string.Compare(otherString, antString);
        }
    }

    /// <summary>
    /// ドイツ語の郵便番号+都市名のソート(郵便番号ベースの降順/昇順)を行うIComparerを実装するクラスです。
    /// </summary>
    public class GermanPostalCodeCityByPostalCodeComparer : NumericComparer
    {
        /// <summary>
        /// 大小比較（System.Collections.IComparer デリゲート）の実装
        /// </summary>
        public override int Compare(object x, object y)
        {
            if (this.sortorder == SortOrder.None)
            {
                return 0;
            }

            if (HasEmptyValue(x, y))
            {
                return CompareEmpty(x, y);
            }

            // The first five characters are taken as the postal code, e.g. "09999 Musterstadt"
            // gives "09999"; values shorter than five characters make Substring throw.
            string antString = x.ToString();
            string otherString = y.ToString();

            // 先頭5桁を抽出して比較する
            antString = antString.Substring(0, 5);
            otherString = otherString.Substring(0, 5);

            // NumericComparer repeats the None and empty checks and applies the Asc/Desc swap
            // itself, so the operands pass in their original order; "09999" against "10000" parses
            // to 9999 and 10000 and gives a negative result in Asc.
            return base.Compare(antString, otherString);
        }
    }
}
