/*
 * Sorts a ListView by the column whose header is clicked. A click on the same column again turns
 * the order around; a click on another column starts that column in ascending order. Two cells
 * are compared with the comparers of Weltato.Common.Collections: as numbers when both parse as
 * numbers, as dates when both parse as dates, otherwise as text.
 */
using System.Collections;
using System.Windows.Forms;
using Collections = Weltato.Common.Collections;

namespace Weltato.Common.Windows.Controls
{
    /// <summary>
    /// ListView の列ヘッダークリックで並び替えを行います。
    /// </summary>
    public class ListViewSorter
    {
        private ListView _listView;
        private int _column = -1;
        private Collections.SortOrder _sortOrder = Collections.SortOrder.None;

        /// <summary>
        /// 並び替え対象の ListView を設定あるいは返します。
        /// </summary>
        public ListView ListView
        {
            get { return _listView; }
            set
            {
                if (_listView != null)
                {
                    _listView.ColumnClick -= new ColumnClickEventHandler(ListView_ColumnClick);
                }
                _listView = value;
                _column = -1;
                _sortOrder = Collections.SortOrder.None;
                if (_listView != null)
                {
                    _listView.ColumnClick += new ColumnClickEventHandler(ListView_ColumnClick);
                }
            }
        }

        /// <summary>
        /// 列ヘッダーがクリックされたときの処理を行います。
        /// </summary>
        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == _column && _sortOrder == Collections.SortOrder.Ascending)
            {
                _sortOrder = Collections.SortOrder.Descending;
            }
            else
            {
                _sortOrder = Collections.SortOrder.Ascending;
            }
            _column = e.Column;
            _listView.ListViewItemSorter = new ItemComparer(_column, _sortOrder);
            _listView.Sort();
        }

        /// <summary>
        /// 指定列のテキストで ListViewItem を比較します。
        /// </summary>
        private class ItemComparer : IComparer
        {
            private readonly int _column;
            private readonly Collections.SortOrder _sortOrder;

            public ItemComparer(int column, Collections.SortOrder sortOrder)
            {
                _column = column;
                _sortOrder = sortOrder;
            }

            public int Compare(object x, object y)
            {
                string textX = GetText(x as ListViewItem);
                string textY = GetText(y as ListViewItem);

                decimal number;
                System.DateTime date;
                Collections.SortComparerBase comparer;
                if (decimal.TryParse(textX, out number) && decimal.TryParse(textY, out number))
                {
                    comparer = new Collections.NumericComparer();
                }
                else if (System.DateTime.TryParse(textX, out date) && System.DateTime.TryParse(textY, out date))
                {
                    comparer = new Collections.DateComparer();
                }
                else
                {
                    comparer = new Collections.StringComparer();
                }
                comparer.SortOrder = _sortOrder;
                return comparer.Compare(textX, textY);
            }

            private string GetText(ListViewItem item)
            {
                if (item == null || _column >= item.SubItems.Count)
                {
                    return "";
                }
                return item.SubItems[_column].Text;
            }
        }
    }
}
