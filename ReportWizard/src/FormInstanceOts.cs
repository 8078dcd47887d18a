/*
 * Lets the user check which instances to build reports for, in a checked list that can be filtered
 * by column. The instance list arrives through the ListSelectCompleted event and gets UserInfoData
 * attached. ReViewList then rebuilds the visible rows from that list and the per-column filter
 * strings. Check state lives in InstanceTable, which survives rebuilds, so rows hidden by a filter
 * keep their selection and still count toward SelectedInstanceList. A thread-wide message filter
 * catches right clicks on the list header and opens a menu; closing that menu commits the column's
 * filter, and the buttons close the form with Yes, No or Cancel for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ReportCreater;
using ReportWizard.Properties;
using Weltato.Common.Windows.Controls;
using BomEasySettingWizard.Common;

namespace ReportWizard
{
    /// <summary>
    /// 	レポートを作成するインスタンスを指定する提供 Windows フォーム クラス。
    /// </summary>
    /// <remarks>
    /// 	レポートを作成するインスタンスを指定する Windows フォームです。
    /// 	UserInfoData をセットして、このフォームを表示させると、
    /// 	受け取ったインスタンスの一覧を表示し、チェックされたインスタンスを InstanceTable に保持します。
    /// </remarks>
    internal partial class FormInstanceOts : Form, IMessageFilter
    {
#region 自フォーム用ユーザー定義列挙型
        /// <summary>
        /// 	インスタンスリストビューのサブアイテムのインデックス
        /// </summary>
        private enum ColumnEnum : int
        {
            /// <summary>
            /// Values double as indexes into _filterStringList, so the six entries made in the
            /// constructor must stay in step with this enum; the log-count column has no entry and
            /// so cannot be filtered.
            /// </summary>
            USER_ID = 0,
            CONTRACT_NUMBER = 1,
            COMPANY_NAME = 2,
            COMPUTER_NAME = 3,
            SEAL_NUMBER = 4,
            OUTPUT_MONTH = 5
        }
#endregion

#region プロパティ
        /// <summary>
        ///     渡された UserInfoData
        /// </summary>
        /// <remarks>
        ///     使用許諾契約の多い UserInfoData を渡してください。
        /// </remarks>
        public UserInfoExcel UserInfoData;
        /// <summary>
        /// Header control handle, fetched with LVM_GETHEADER in FormInstance_Load; PreFilterMessage
        /// compares every message's window against it, and it stays IntPtr.Zero until Load runs.
        /// </summary>
        private IntPtr _listViewColumnHeaderHandle;
        /// <summary>
        /// One filter string per ColumnEnum value, where empty means no filter for that column; a
        /// row is shown only if every non-empty filter is a substring of its column's value.
        /// </summary>
        private List<string> _filterStringList;
        /// <summary>
        /// Column whose header was right-clicked; PreFilterMessage sets it before the menu opens,
        /// and the menu's Closing handler reads it and then clears it.
        /// </summary>
        private ColumnHeader _selectedColumnHeader;

        /// <summary>
        /// 	InstanceInfo（key） とインスタンスのステータス（Value）を格納するディクショナリを取得します。
        /// </summary>
        public Dictionary<InstanceInfo, InstanceStatus> InstanceTable { get; private set; }

        /// <summary>
        /// 	選択されたインスタンスのリストを取得します。
        /// </summary>
        public List<InstanceInfo> SelectedInstanceList
        {
            // Builds a new list on every read by walking the whole table, so it includes checked
            // instances hidden by the current filter; the order follows the dictionary's
            // enumeration.
            get
            {
                List<InstanceInfo> selectedInstanceList = new List<InstanceInfo>();
                foreach (KeyValuePair<InstanceInfo, InstanceStatus> kvp in InstanceTable)
                {
                    if (kvp.Value.Selected)
                    {
                        selectedInstanceList.Add(kvp.Key);
                    }
                }
                return selectedInstanceList;
            }
        }

        /// <summary>
        /// 	選択されたインスタンス名のリストを取得します。
        /// </summary>
        public List<string> SelectedInstanceNameList
        {
            // Same walk as SelectedInstanceList, but returns InstanceName instead of the object.
            get
            {
                List<string> selectedInstanceNameList = new List<string>();
                foreach (KeyValuePair<InstanceInfo, InstanceStatus> kvp in InstanceTable)
                {
                    if (kvp.Value.Selected)
                    {
                        selectedInstanceNameList.Add(kvp.Key.InstanceName);
                    }
                }
                return selectedInstanceNameList;
            }
        }

        /// <summary>
        /// Full list from the last ListSelectCompleted; it is null until then, and ReViewList then
        /// shows an empty list.
        /// </summary>
        private List<InstanceInfo> _instanceInfoList;
        private ListViewSorter _listViewSorter;
#endregion

#region フォームのイベント実装
        /// <summary>
        /// 	指定されたインスタンスの情報を作成し終えた時に発生するイベント
        /// </summary>
        public event EventHandler ListSelectCompleted;
        #endregion

#region フォームのイベント実装

#region コンストラクタ
        /// <summary>
        /// 	FormInstanceOts クラスのコンストラクタです。
        /// </summary>
        public FormInstanceOts()
        {
            this.InitializeComponent();
            // Lists arrive from the archive fetches on worker threads, before the form is first
            // shown; with its handle made now, InvokeRequired hands them to the UI thread.
            CreateHandle();
            this.InstanceTable = new Dictionary<InstanceInfo, InstanceStatus>();
            // The form subscribes to its own event, so OnListSelectCompleted is how callers hand
            // it data, and the args must be ListSelectCompletedEventArgs.
            this.ListSelectCompleted += this.FormInstance_ListSelectCompleted;
            // The filter registered on Load is removed when the form closes.
            this.FormClosed += (s, ev) => Application.RemoveMessageFilter(this);
            // Six empty strings, one per ColumnEnum value, so every column starts unfiltered.
            this._filterStringList = new List<string> { "", "", "", "", "", "" };
            this._listViewSorter = new ListViewSorter();
            this._listViewSorter.ListView = this.listViewSelectInstance;
        }
        #endregion
        #region 公開メソッド

        public void SetVersionInfoString(string version, string expireDate)
        {
            this.labelVersion.Text = version;
            this.labelExpirationDate.Text = expireDate;
        }

        /// <summary>
        /// Drops and re-adds every row from _instanceInfoList, so checkmarks have to come back from
        /// InstanceTable rather than from the old items.
        /// </summary>
        private void ReViewList()
        {
            this.listViewSelectInstance.Items.Clear();
            if (this._instanceInfoList == null)
                return;
            foreach (InstanceInfo instance in this._instanceInfoList)
            {
                var cols = new[]
                {
                    new {ID = ColumnEnum.USER_ID, Value = instance.UserId},
                    new {ID = ColumnEnum.CONTRACT_NUMBER, Value = instance.ContractNumber},
                    new {ID = ColumnEnum.COMPANY_NAME, Value = instance.CompanyName},
                    new {ID = ColumnEnum.COMPUTER_NAME, Value = instance.ComputerName},
                    new {ID = ColumnEnum.SEAL_NUMBER, Value = instance.SealNumber},
                    new {ID = ColumnEnum.OUTPUT_MONTH, Value = instance.OutputMonth},
                };
                // Filters combine with AND and use String.Contains, which is case-sensitive: with
                // "A1" on user ID and "12" on output month, a row is kept only if both values
                // contain their filter.
                var filtered = false;
                foreach (var col in cols)
                {
                    if (this._filterStringList[(int)col.ID].Length > 0)
                    {
                        if (!col.Value.Contains(this._filterStringList[(int)col.ID]))
                        {
                            filtered = true;
                            break;
                        }
                    }
                }
                if (filtered)
                    continue;
                ListViewItem listViewItem = new ListViewItem();
                listViewItem.Checked = false;
                listViewItem.Tag = instance;
                // Text starts null; the loop puts the user ID in Text and appends the remaining
                // values as subitems.
                listViewItem.Text = null;

                foreach (var col in cols)
                {
                    if (col.ID == ColumnEnum.USER_ID)
                    {
                        listViewItem.Text = col.Value;
                    }
                    else
                    {
                        listViewItem.SubItems.Add(col.Value);
                    }
                }
                // Log count is shown as text, or blank when NumOfLog is null; no filter applies to
                // it.
                if (instance.NumOfLog == null)
                {
                    listViewItem.SubItems.Add("");
                }
                else
                {
                    listViewItem.SubItems.Add(instance.NumOfLog.ToString());
                }
                // Only instances that have raised ItemChecked are in the table; any other row
                // starts unchecked.
                if (InstanceTable.ContainsKey(instance))
                {
                    listViewItem.Checked = InstanceTable[instance].Selected;
                }
                this.listViewSelectInstance.Items.Add(listViewItem);
            }
            // Shows every selected instance over the full list, not over the visible rows: three
            // checked out of ten reads 3 / 10 even if a filter leaves only two rows showing.
            this.labelNote3.Text = string.Format(Resources.SelectedCount + " {0} / {1}",
                this.SelectedInstanceList.Count, this._instanceInfoList.Count);
        }

        private bool CheckForNext()
        {
            // Counts selections across the whole table, so a checked instance hidden by a filter
            // is enough to pass.
            if (0 >= this.SelectedInstanceList.Count)
            {
                Logger.Warning(Resources.MsgErrSelectInstance);
                MessageBox.Show(this, Resources.MsgErrSelectInstance, Resources.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
            }
            return true;
        }

        /// <summary>
        /// Invoke blocks the caller until the delegate has run on the UI thread; when already on
        /// the UI thread, the delegate runs directly.
        /// </summary>
        private void DoNecessaryInvoke(MethodInvoker progressCallback)
        {
            // コントロールのコールやイベント呼出しは必要ならば Invoke
            if (this.InvokeRequired)
            {
                this.Invoke(progressCallback);
            }
            else
            {
                progressCallback();
            }
        }
        #endregion
        #region 親メソッドオーバーライド
        /// <summary>
        /// Registered with Application.AddMessageFilter, so it sees messages for every window on
        /// the thread. Only right-button-down on the list header is handled, and returning true
        /// there swallows the message once the menu is shown.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (this._listViewColumnHeaderHandle == m.HWnd)
            {
                switch (m.Msg)
                {
                    case (int)WM.RBUTTONDOWN:
                        var pos = Cursor.Position;
                        // LParam carries the click in header client coordinates, with x in the low
                        // 16 bits and y in the high 16 bits.
                        var clickPos = new Point((Int32)m.LParam & 0xFFFF, ((Int32)m.LParam >> 16) & 0xFFFF);
                        Logger.Debug("{0} => {1} =? {2}", clickPos, listViewSelectInstance.PointToScreen(clickPos), pos);
                        // Offset between the real cursor and the click point mapped as if it were
                        // in list-view coordinates; it is added back below so the menu lines up
                        // with the cursor.
                        var relativePos = new Point(pos.X - this.listViewSelectInstance.PointToScreen(clickPos).X, pos.Y - this.listViewSelectInstance.PointToScreen(clickPos).Y);
                        this._selectedColumnHeader = null;
                        Int32 startPos = 0;
                        // Hit-tests by summing column widths in collection order, with inclusive
                        // bounds. With widths 100, 80 and 200, x = 150 fails 0–100 and matches
                        // 100–180, the contract number column; x = 100 goes to the first column.
                        for (Int32 i = 0; i < this.listViewSelectInstance.Columns.Count; i++)
                        {
                            if (startPos <= clickPos.X && clickPos.X <= startPos + this.listViewSelectInstance.Columns[i].Width)
                            {
                                this._selectedColumnHeader = this.listViewSelectInstance.Columns[i];
                                break;
                            }
                            startPos += this.listViewSelectInstance.Columns[i].Width;
                        }
                        // A click past the last column opens no menu and leaves the message to the
                        // header.
                        if (this._selectedColumnHeader == null)
                            return false;
                        // Anchors the menu at the column's left edge, one menu height above the
                        // list's top, then shifts it by the cursor offset.
                        clickPos.X = startPos;
                        clickPos.Y = -this.contextMenuStripListViewHeader.Height;
                        clickPos = this.listViewSelectInstance.PointToScreen(clickPos);
                        clickPos.X += relativePos.X;
                        clickPos.Y += relativePos.Y;
                        // Maps header text back to a ColumnEnum; only the user ID column enables
                        // select all and clear all.
                        var columns = new[]
                        {
                            new { ID = ColumnEnum.USER_ID, Value = this.columnHeaderUserID.Text, SelectAll = true, SelectClear = true },
                            new { ID = ColumnEnum.CONTRACT_NUMBER, Value = this.columnHeaderContractNumber.Text, SelectAll = false, SelectClear = false },
                            new { ID = ColumnEnum.COMPANY_NAME, Value = this.columnHeaderCompanyName.Text, SelectAll = false, SelectClear = false },
                            new { ID = ColumnEnum.COMPUTER_NAME, Value = this.columnHeaderComputerName.Text, SelectAll = false, SelectClear = false },
                            new { ID = ColumnEnum.SEAL_NUMBER, Value = this.columnHeaderSealNumber.Text, SelectAll = false, SelectClear = false },
                            new { ID = ColumnEnum.OUTPUT_MONTH, Value = this.columnHeaderOutputMonth.Text, SelectAll = false, SelectClear = false },
                        };
                        var found = false;
                        foreach (var col in columns)
                        {
                            if (this._selectedColumnHeader.Text == col.Value)
                            {
                                this.toolStripMenuItemSelectAll.Enabled = col.SelectAll;
                                this.toolStripMenuItemSelectClear.Enabled = col.SelectClear;
                                this.toolStripTextBoxFilter.Text = this._filterStringList[(int)col.ID];
                                // An empty filter shows the placeholder text instead; the Click
                                // handler clears it, and the Closing handler treats it as empty.
                                if (this.toolStripTextBoxFilter.Text.Length == 0)
                                {
                                    this.toolStripTextBoxFilter.Text = Resources.DetaultTextFilter;
                                }
                                found = true;
                                break;
                            }
                        }
                        // The log-count header is not in the table, so right-clicking it opens
                        // nothing.
                        if (!found)
                            return false;
                        this.contextMenuStripListViewHeader.Show(clickPos);
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        ///     指定されたインスタンスの情報を作成し終えた時に呼ばれるメソッド
        /// </summary>
        /// <param name="e">イベントのデータ</param>
        public virtual void OnListSelectCompleted(EventArgs e)
        {
            // 誰かイベント購読してる？
            if (this.ListSelectCompleted != null)
            {
                // ここへ来たら、誰かイベント購読してる
                this.ListSelectCompleted(this, e);
            }
        }
        #endregion
        #region イベントハンドラ

        /// <summary>
        /// 	指定されたインスタンスの情報を作成し終えた時に呼ばれるメソッド
        /// </summary>
        /// <param name="sender">イベントを送信したオブジェクト</param>
        /// <param name="e">イベントのデータ</param>
        private void FormInstance_ListSelectCompleted(object sender, EventArgs e)
        {
            // Needs ListSelectCompletedEventArgs; any other args are logged and ignored, leaving
            // the list as it was.
            ListSelectCompletedEventArgs args = e as ListSelectCompletedEventArgs;
            if (args == null)
            {
                Logger.Fatal("Fatal Error FormCustomerInfo_ListSelectCompleted");
                return;
            }
            // Attaches UserInfoData to each instance, so UserInfoData should be set before the
            // event is raised; FormInstance_Shown repeats this step.
            this._instanceInfoList = args.InstanceInfoList;
            foreach (InstanceInfo instanceInfo in this._instanceInfoList)
            {
                instanceInfo.SetUserInfoExcel(this.UserInfoData);
            }

            // The event may be raised off the UI thread, so the rebuild is marshaled to it.
            this.DoNecessaryInvoke(
                delegate()
                {
                    this.ReViewList();
                });
        }

        private void FormInstance_Load(object sender, EventArgs e)
        {
            // The filter and the header handle must both be in place before a right click can be
            // matched; reading listViewSelectInstance.Handle creates the list's window if needed,
            // so the header handle can be fetched here.
            Application.AddMessageFilter(this);
            this._listViewColumnHeaderHandle = Win32API.SendMessage(this.listViewSelectInstance.Handle, Win32API.LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
        }

        private void FormInstance_Shown(object sender, EventArgs e)
        {
            // Attaches UserInfoData again to cover a list delivered before UserInfoData was set,
            // then rebuilds the rows.
            if (_instanceInfoList != null)
            {
                foreach (var instanceInfo in this._instanceInfoList)
                {
                    instanceInfo.SetUserInfoExcel(this.UserInfoData);
                }
            }
            ReViewList();
            this.listViewSelectInstance.Focus();
        }

        /// <summary>
        /// 	キャンセルボタンをクリックされたときのイベントハンドラ
        /// </summary>
        /// <param name="sender">ボタンボタンが投げてきたポインタ</param>
        /// <param name="e">何か</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show(this, Resources.MsgWarningCancel, Resources.Warning,
                MessageBoxButtons.YesNo);
            // Yes closes with Cancel. No resets DialogResult to None, which keeps a modal form
            // open, because the button's own DialogResult of Cancel has already been applied to
            // the form.
            if (DialogResult.Yes == res)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            else
            {
                this.DialogResult = DialogResult.None;
                return;
            }
        }

        /// <summary>
        /// 	戻るボタンをクリックされたときのイベントハンドラ
        /// </summary>
        /// <param name="sender">戻るボタンが投げてきたポインタ</param>
        /// <param name="e">何か</param>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            // No means go back; the caller tells back, next and cancel apart by DialogResult No,
            // Yes and Cancel.
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// 	次へボタンをクリックされたときのイベントハンドラ
        /// </summary>
        /// <param name="sender">次へボタンが投げてきたポインタ</param>
        /// <param name="e">何か</param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Closes with Yes only if at least one instance is checked; otherwise the error box
            // shows and the form stays open.
            if (this.CheckForNext())
            {
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
        }

        private void listViewSelectInstance_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            InstanceInfo instanceInfo = e.Item.Tag as InstanceInfo;
            if (instanceInfo == null)
            {
                Logger.Fatal("Fatal Error listViewSelectInstance_ItemChecked");
                return;
            }
            // Table entries are created lazily, on the first check event for each instance.
            if (!this.InstanceTable.ContainsKey(instanceInfo))
            {
                this.InstanceTable.Add(instanceInfo, new InstanceStatus());
            }
            // This handler also fires for checks set in code, so select all and clear all update
            // the table row by row.
            this.InstanceTable[instanceInfo].Selected = e.Item.Checked;
            this.labelNote3.Text = string.Format(Resources.SelectedCount + " {0} / {1}",
                this.SelectedInstanceList.Count, this._instanceInfoList.Count);
        }

        private void contextMenuStripListViewHeader_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            var cols = new[]
            {
                new { ID = ColumnEnum.USER_ID, Value = this.columnHeaderUserID.Text },
                new { ID = ColumnEnum.CONTRACT_NUMBER, Value = this.columnHeaderContractNumber.Text },
                new { ID = ColumnEnum.COMPANY_NAME, Value = this.columnHeaderCompanyName.Text },
                new { ID = ColumnEnum.COMPUTER_NAME, Value = this.columnHeaderComputerName.Text },
                new { ID = ColumnEnum.SEAL_NUMBER, Value = this.columnHeaderSealNumber.Text },
                new { ID = ColumnEnum.OUTPUT_MONTH, Value = this.columnHeaderOutputMonth.Text },
            };
            foreach (var col in cols)
            {
                // Relies on PreFilterMessage having set _selectedColumnHeader before the menu
                // opened.
                if (this._selectedColumnHeader.Text == col.Value)
                {
                    // The placeholder counts as an empty filter, and the list is rebuilt only when
                    // the value changed, so closing without edits keeps the current rows.
                    if (this._filterStringList[(int)col.ID] != (this.toolStripTextBoxFilter.Text != Resources.DetaultTextFilter ? this.toolStripTextBoxFilter.Text : ""))
                    {
                        this._filterStringList[(int)col.ID] = (this.toolStripTextBoxFilter.Text != Resources.DetaultTextFilter ? this.toolStripTextBoxFilter.Text : "");
                        this.ReViewList();
                    }
                    break;
                }
            }
            // Cleared so that each menu opening starts from a fresh hit test.
            this._selectedColumnHeader = null;
        }

        private void contextMenuStripListViewHeader_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Changes only the rows currently visible, so instances hidden by a filter keep their
            // state; each change goes through listViewSelectInstance_ItemChecked.
            if (e.ClickedItem == this.toolStripMenuItemSelectAll)
            {
                foreach (ListViewItem item in this.listViewSelectInstance.Items)
                {
                    item.Checked = true;
                }
            }
            else if (e.ClickedItem == this.toolStripMenuItemSelectClear)
            {
                foreach (ListViewItem item in this.listViewSelectInstance.Items)
                {
                    item.Checked = false;
                }
            }
        }

        private void toolStripTextBoxFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Enter closes the menu, which commits the filter through the Closing handler.
                case '\n':
                case '\r':
                    this.contextMenuStripListViewHeader.Close();
                    break;
                default:
                    break;
            }
        }

        private void toolStripTextBoxFilter_Click(object sender, EventArgs e)
        {
            // Clears the placeholder on click so typing starts from an empty box.
            if (this.toolStripTextBoxFilter.Text == Resources.DetaultTextFilter)
            {
                this.toolStripTextBoxFilter.Text = "";
            }
        }
        #endregion
        #endregion
    }
}
