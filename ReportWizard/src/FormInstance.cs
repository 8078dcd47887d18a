/*
 * Lets the user check instances in a list view whose rows come from a ListSelectCompleted event,
 * which may be raised off the UI thread and is marshalled back before ReViewList rebuilds the
 * rows. Check state lives in InstanceTable, keyed by InstanceInfo, so it survives filtering, and
 * ReViewList reapplies it whenever rows are rebuilt. A message filter catches right-clicks on the
 * list view's header and opens a menu that holds a substring filter for that column. The filter is
 * applied when that menu closes. The Next, Back and Cancel buttons end the dialog with Yes, No or
 * Cancel.
 */
using ReportCreater;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Drawing;
using Weltato.Common.Windows.Controls;
using BomEasySettingWizard.Common;

namespace ReportWizard
{
    ////////////////////////////////////////////////////////////////////////////////
    ////////////////////////////////////////////////////////////////////////////////
    ////////////////////////////////////////////////////////////////////////////////
    //実行インスタンス選択画面
    ////////////////////////////////////////////////////////////////////////////////
    ////////////////////////////////////////////////////////////////////////////////
    ////////////////////////////////////////////////////////////////////////////////
    internal partial class FormInstance : Form, IMessageFilter
    {

        /// <summary>
        /// Members index _filterStringList and must stay in the order of the first three list-view
        /// columns; the log-count column has no member and therefore no filter.
        /// </summary>
        enum ColumnEnum 
        {
            INSTANCE_NAME,      //インスタンス名
            COMPUTER_NAME,      //監視サーバー名
            INSTANCE_TYPE,      //インスタンス種別
        }

        /// <summary>
        /// Raised through OnListSelectCompleted; this form's own handler expects
        /// ListSelectCompletedEventArgs carrying the instance list.
        /// </summary>
        public event EventHandler ListSelectCompleted;

        /// <summary>
        /// Window handle of the list view's header control, read on Load; PreFilterMessage ignores
        /// every message not aimed at it.
        /// </summary>
        private IntPtr _listViewColumnHeaderHandle;
        /// <summary>
        /// One filter per ColumnEnum member; an empty string means that column is not filtered.
        /// </summary>
        private List<string> _filterStringList;
        /// <summary>
        /// Column under the last header right-click; set by PreFilterMessage, then read and cleared
        /// by the menu's Closing handler.
        /// </summary>
        private ColumnHeader _selectedColumnHeader;
        /// <summary>
        /// Full unfiltered instance list from the latest ListSelectCompleted; null until the first
        /// one arrives.
        /// </summary>
        private List<InstanceInfo> _instanceInfoList;
        private ListViewSorter _listViewSorter;
        /// <summary>
        /// Created once and reused, so list notifications can be forwarded to it before it is ever
        /// shown.
        /// </summary>
        private FormCustomerInfo _formCustomerInfo;

        /// <summary>
        /// 一覧表示用のインスタンスリストを取得
        /// </summary>
        public Dictionary<InstanceInfo, InstanceStatus> InstanceTable { get; private set; }

        /// <summary>
        /// 選択したインスタンスのリストを取得
        /// </summary>
        public List<InstanceInfo> SelectedInstanceList
        {
            get
            {
                // Built afresh on every read by scanning InstanceTable, so it includes checked
                // instances that a filter currently hides.
                var selectedInstanceList = new List<InstanceInfo>();
                foreach (var item in InstanceTable)
                { 
                    if(item.Value.Selected) selectedInstanceList.Add(item.Key);
                }
                return selectedInstanceList;
            }
        }

        /// <summary>
        /// 選択したインスタンス名のリストを取得
        /// </summary>
        public List<String> SelectedInstanceNameList
        {
            get
            {
                // Same scan as SelectedInstanceList, returning only the names.
                var instanceNameList = new List<string>();
                foreach (var item in InstanceTable)
                { 
                    if(item.Value.Selected) instanceNameList.Add(item.Key.InstanceName);
                }
                return instanceNameList;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public FormInstance()
        {
            InitializeComponent();
            // Lists arrive from the archive fetches on worker threads, before the form is first
            // shown; with its handle made now, InvokeRequired hands them to the UI thread.
            CreateHandle();
            // Must exist before any row is checked, since ItemChecked writes into it.
            this.InstanceTable = new Dictionary<InstanceInfo, InstanceStatus>();
            // The form handles its own event, so a notification raised through
            // OnListSelectCompleted fills this list.
            this.ListSelectCompleted += new EventHandler(FormInstance_ListSelectCompleted);
            // The filter registered on Load is removed when the form closes.
            this.FormClosed += (s, ev) => Application.RemoveMessageFilter(this);
            // Three empty entries, one per ColumnEnum member, so indexing by the enum never fails
            // and no column starts filtered.
            _filterStringList = new List<string>() { "", "", ""};
            _listViewSorter = new ListViewSorter();
            _listViewSorter.ListView = listViewSelectInstance;
            _formCustomerInfo = new FormCustomerInfo();
        }

        /// <summary>
        /// ラベルのテキストを設定
        /// </summary>
        /// <param name="version"></param>
        /// <param name="expireDate"></param>
        public void SetVersionInfoString(string version, string expireDate)
        {
            // These texts are later copied into the recipient form by buttonCustomer_Click.
            this.labelVersion.Text = version;
            this.labelExpirationDate.Text = expireDate;
        }

        /// <summary>
        /// 一覧を再表示する
        /// </summary>
        private void ReViewList()
        {
            // Rows are never edited in place; every call rebuilds all rows from _instanceInfoList.
            this.listViewSelectInstance.Items.Clear();
            // With no list yet the view is left empty and the count label is not updated.
            if(_instanceInfoList == null) return;
            foreach (var item in _instanceInfoList )
            { 
                // A row stays only if it passes all three filters, each an ordinal, case-sensitive
                // substring test; with only the name filter "01", "SV01" and "X010" stay and
                // "SV02" is dropped.
                if( 0 < _filterStringList[ (int)ColumnEnum.INSTANCE_NAME ].Length )
                    if( false == item.InstanceName.Contains( _filterStringList[ (int)ColumnEnum.INSTANCE_NAME ] ) )
                        continue;
                if( 0 < _filterStringList[ (int)ColumnEnum.COMPUTER_NAME ].Length )
                    if( false == item.MachineName.Contains( _filterStringList[ (int)ColumnEnum.COMPUTER_NAME ] ) )
                        continue;
                if( 0 < _filterStringList[ (int)ColumnEnum.INSTANCE_TYPE ].Length )
                    if( false == item.InstanceType.Contains( _filterStringList[ (int)ColumnEnum.INSTANCE_TYPE ] ) )
                        continue;
                
                ListViewItem lvItem = new ListViewItem();
                lvItem.Checked = false;
                lvItem.Tag = item ;						// 値が格納されているオブジェクトを設定
                lvItem.Text = item.InstanceName;
                lvItem.SubItems.Add( item.MachineName );	// station
                lvItem.SubItems.Add( item.InstanceType );	// manager
                // An unknown log count shows as an empty cell.
                if(null == item.NumOfLog)
                    lvItem.SubItems.Add( "");	// Count

                else
                    lvItem.SubItems.Add( item.NumOfLog.ToString() );	// Count
                // Instances never checked start unchecked; the others take their stored state, so
                // checks survive filtering and rebuilding.
                if(InstanceTable.ContainsKey(item))
                {
                    lvItem.Checked = InstanceTable[item].Selected;
                }
                this.listViewSelectInstance.Items.Add( lvItem );
            }
            // Counts all checked instances, hidden ones included, against the whole list: with 10
            // instances, 3 checked and a filter showing 4 rows, the label ends "3 / 10".
            this.labelNote3.Text = string.Format(Properties.Resources.SelectedCount + " {0} / {1}", SelectedInstanceList.Count, _instanceInfoList.Count);

        }

        /// <summary>
        /// Nextチェック
        /// </summary>
        /// <returns></returns>
        private bool CheckForNext()
        {
            // Only an empty selection blocks; the message is logged as well as shown.
            if(this.SelectedInstanceList.Count <= 0)
            {
                Logger.Warning(Properties.Resources.MsgErrSelectInstance);
                MessageBox.Show(this, 
                                Properties.Resources.MsgErrSelectInstance,
                                Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Invokeかどうか判定して必要に応じて行う
        /// </summary>
        private void DoNecessaryInvoke(MethodInvoker progressCallback)
        {
            // Runs the callback on the UI thread; Invoke blocks the calling thread until the
            // callback has finished, otherwise it runs directly.
            if (this.InvokeRequired)
            {
                this.Invoke(progressCallback);
            }
            else 
            {
                progressCallback();
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////
        #region イベントハンドリング
        ////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////
        #region "IMessageFilter メンバ"
        // IMessageFilter メンバ
        bool IMessageFilter.PreFilterMessage(ref Message msg)
        {
            // メッセージの識別
            if(_listViewColumnHeaderHandle != msg.HWnd) return false;
            
            // マウスクリック
            if (msg.Msg == (int)WM.RBUTTONDOWN)
            {
                // マウス位置
                var mp = Cursor.Position;

                // クライアント座標に変換
                Point p = new Point(msg.LParam.ToInt32() & 0xffff, ((int)msg.LParam >> 16) & 0xffff);

                // リストビュー内マウス座標
                var mpl = new Point(mp.X - this.listViewSelectInstance.PointToScreen(p).X, mp.Y - this.listViewSelectInstance.PointToScreen(p).Y);

                // カラムヘッダ検索
                _selectedColumnHeader = null;
                // Walks the columns summing widths to find the one holding the click; with widths
                // 140, 140, 240 and 55, a click at x=200 misses 0–140, lands in 140–280 (the
                // computer-name column) and leaves col_x at 140.
                int col_x = 0;
                for (int i=0; i<this.listViewSelectInstance.Columns.Count; i++)
                {
                    if (p.X >= col_x && p.X <= (col_x + this.listViewSelectInstance.Columns[i].Width))
                    {
                        _selectedColumnHeader = this.listViewSelectInstance.Columns[i];
                        break;
                    }
                    col_x += this.listViewSelectInstance.Columns[i].Width;
                }
                // Clicks to the right of the last column find nothing and pass through.
                if(_selectedColumnHeader==null) return false;

                // 位置調整
                p.X = col_x;
                // Together with mpl, the menu's top-left ends at the cursor shifted by (col_x −
                // click x, −click y − menu height), which is the column's left edge one menu
                // height above the header; for the click above that is 60 pixels left of the
                // cursor.
                p.Y = -contextMenuStripListViewHeader.Height;
                p = this.listViewSelectInstance.PointToScreen(p);
                p.X += mpl.X;
                p.Y += mpl.Y;

                // 全選択は項目別
                if(_selectedColumnHeader == this.columnHeaderInstanceName)
                {
                    // Select-all and clear are offered only from the instance-name column; every
                    // branch shows the stored filter, or the placeholder text when the filter is
                    // empty.
                    toolStripMenuItemSelectAll.Enabled = true;
                    toolStripMenuItemSelectClear.Enabled = true;
                    toolStripTextBoxFilter.Text = _filterStringList[(int)ColumnEnum.INSTANCE_NAME];
                    if(toolStripTextBoxFilter.Text.Length == 0) toolStripTextBoxFilter.Text = Properties.Resources.DetaultTextFilter;
                }
                else if(_selectedColumnHeader == this.columnHeaderComputerName)
                {
                    toolStripMenuItemSelectAll.Enabled = false;
                    toolStripMenuItemSelectClear.Enabled = false;
                    toolStripTextBoxFilter.Text = _filterStringList[(int)ColumnEnum.COMPUTER_NAME];
                    if(toolStripTextBoxFilter.Text.Length == 0) toolStripTextBoxFilter.Text = Properties.Resources.DetaultTextFilter;
                }
                else if(_selectedColumnHeader == this.columnHeaderInstanceType)
                {
                    toolStripMenuItemSelectAll.Enabled = false;
                    toolStripMenuItemSelectClear.Enabled = false;
                    toolStripTextBoxFilter.Text = _filterStringList[(int)ColumnEnum.INSTANCE_TYPE];
                    if(toolStripTextBoxFilter.Text.Length == 0) toolStripTextBoxFilter.Text = Properties.Resources.DetaultTextFilter;
                }
                else
                { 
                    // The log-count column gets no menu.
                    return false;
                }

                // コンテキストメニュー
                contextMenuStripListViewHeader.Show(p);
                // Returning true consumes the right-click, so the header's default handling does
                // not also run.
                return true;
            }
            else
            {
                // Every other message to the header passes through untouched.
                return false;
            }
        }
        #endregion

        /// <summary>
        /// リスト作成完了イベント
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnListSelectCompleted(EventArgs e)
        {
            // Raises this form's own event first, which rebuilds this list, then forwards the same
            // arguments to the recipient form.
            if (ListSelectCompleted != null)
                ListSelectCompleted(this, e);
            if (_formCustomerInfo != null)
                _formCustomerInfo.OnListSelectCompleted(e);
        }

        /// <summary>
        /// リスト作成完了イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormInstance_ListSelectCompleted(object sender, EventArgs e)
        {
            // Any other argument type is logged as fatal and ignored, leaving the list unchanged.
            var ee = e as ListSelectCompletedEventArgs;
            if(ee == null)
            {
                Logger.Fatal("Fatal Error FormCustomerInfo_ListSelectCompleted");
                return;
            }

            // 一覧保持
           _instanceInfoList = ee.InstanceInfoList;
            
            // リストを表示
            DoNecessaryInvoke(()=>
                {
                    // The list is stored on the raising thread but the rows are built on the UI
                    // thread; because Invoke waits, the event returns only after the list is
                    // shown.
                    ReViewList();
                });
        }

        /// <summary>
        /// フォームロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormInstance_Load(object sender, EventArgs e)
        {
            // メッセージフィルタ登録
            // ・リストビューのカラムヘッダー右クリック用
            Application.AddMessageFilter(this);
            // Reading Handle forces the list view's window to exist, so LVM.GETHEADER can return
            // the header's handle; the filter registered above reacts only to that handle.
            _listViewColumnHeaderHandle = Win32API.SendMessage(this.listViewSelectInstance.Handle, (int)LVM.GETHEADER, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// フォーム表示時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormInstance_Shown(object sender, EventArgs e)
        {
            // Puts keyboard input in the list as soon as the form appears.
            this.listViewSelectInstance.Focus();
        }
        
        /// <summary>
        /// キャンセルボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, which would close a modal form
            // on any click; answering No resets it to None so the form stays open.
            if(MessageBox.Show(this, 
                                Properties.Resources.MsgWarningCancel, 
                                Properties.Resources.Warning , 
                                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Cancel here, No for Back and Yes for Next tell the caller which way the wizard
                // moves.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// 前へボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            // The form object and its InstanceTable remain, so checks made here are still present
            // if the same form is shown again.
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }
        

        /// <summary>
        /// 次へボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            //vSCOUT3.0の警告を表示
            foreach (var info in SelectedInstanceList)
            {

                // Only the first selected instance with either product code prompts, and only
                // once; Yes breaks out to the usual check, No returns and leaves the form open. An
                // empty selection skips the loop and fails CheckForNext.
                if ( info.ProductCode == "15100" || info.ProductCode == "15101" )
                {
                    var dresult = MessageBox.Show(this, 
                                       Properties.Resources.MsgWarningVMware, 
                                       Properties.Resources.Warning , 
                                       MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Warning);

                    if ( dresult != DialogResult.No )
                    {
                        break;
                    }
                    return;
                }
            }
            if(this.CheckForNext())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                this.Close();
            }
        }

        /// <summary>
        /// 一覧チェック状態変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listViewSelectInstance_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Itemに保持されているデータ取得
            var info = e.Item.Tag as InstanceInfo; 
            // Every row built by ReViewList carries its InstanceInfo in Tag; anything else is
            // logged and ignored.
            if(info == null) 
            {
                Logger.Fatal("Fatal Error listViewSelectInstance_ItemChecked");
                return;
            }

            // ステータスを保持
            if (false == InstanceTable.ContainsKey(info))
            {
                // The first check of an instance creates its entry; unchecking keeps the entry
                // with Selected set to false.
                InstanceTable.Add(info, new InstanceStatus());
            }
            InstanceTable[info].Selected = e.Item.Checked;
            // Same count text as in ReViewList, refreshed after each change, including each row
            // touched by select-all or clear.
            this.labelNote3.Text = string.Format(Properties.Resources.SelectedCount + " {0} / {1}", SelectedInstanceList.Count, _instanceInfoList.Count);
        }
        
        /// <summary>
        /// コンテキストメニュークローズ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStripListViewHeader_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Pairs each filterable column's header text with its filter slot; the clicked column
            // is recognised by header text, so these texts must stay distinct.
            Tuple<ColumnEnum, string>[] cols = new Tuple<ColumnEnum, string>[]
                {
                    new Tuple<ColumnEnum, string>(ColumnEnum.INSTANCE_NAME,     this.columnHeaderInstanceName.Text), 
                    new Tuple<ColumnEnum, string>(ColumnEnum.COMPUTER_NAME,     this.columnHeaderComputerName.Text), 
                    new Tuple<ColumnEnum, string>(ColumnEnum.INSTANCE_TYPE,     this.columnHeaderInstanceType.Text) 
                };
            foreach (var col in cols)
            {
                if (_selectedColumnHeader.Text == col.Item2)
                {
                    // Text equal to the placeholder counts as no filter, so an untouched box sets
                    // nothing; the list is rebuilt only when the filter text actually changed.
                    if (_filterStringList[(int)col.Item1] != (this.toolStripTextBoxFilter.Text != Properties.Resources.DetaultTextFilter ? this.toolStripTextBoxFilter.Text : ""))
                    {
                        _filterStringList[(int)col.Item1] = this.toolStripTextBoxFilter.Text != Properties.Resources.DetaultTextFilter ? this.toolStripTextBoxFilter.Text : "";
                        ReViewList();
                    }
                    break;
                }
            }
            // Cleared so that only a new header right-click picks the column for the next menu.
            _selectedColumnHeader = null;
        }

        /// <summary>
        /// コンテキストメニュー選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStripListViewHeader_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Touches only rows visible under the current filters; each change fires ItemChecked,
            // which records it in InstanceTable, so hidden instances keep their state.
            if (e.ClickedItem == this.toolStripMenuItemSelectAll)
            {
                // 一覧を全選択
                foreach (var item in this.listViewSelectInstance.Items)
                {
                    ((ListViewItem)item).Checked = true;
                }
            }
            else if (e.ClickedItem == this.toolStripMenuItemSelectClear)
            {
                // 一覧を全クリア
                foreach (var item in this.listViewSelectInstance.Items)
                {
                    ((ListViewItem)item).Checked = false;
                }
            }
        }

        /// <summary>
        /// テキストボックスキー押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripTextBoxFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter closes the menu, and the Closing handler then applies the typed filter.
            switch (e.KeyChar)
            {
                case '\r':
                case '\n':
                    // エンター押下でメニューを閉じる
                    contextMenuStripListViewHeader.Close();
                    break;
            }
        }

        /// <summary>
        /// テキストボックスクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripTextBoxFilter_Click(object sender, EventArgs e)
        {
            // Clears the placeholder on click so typing starts in an empty box.
            if(this.toolStripTextBoxFilter.Text == Properties.Resources.DetaultTextFilter)
            {
                toolStripTextBoxFilter.Text = "";
            }
        }

        /// <summary>
        /// 宛先情報ボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCustomer_Click(object sender, EventArgs e)
        {
            // 位置合わせ
            _formCustomerInfo.Location = this.Location;
            // Places the recipient form over this one and gives it the same version and expiry
            // text before showing it modally.
            _formCustomerInfo.SetVersionInfoString( labelVersion.Text, labelExpirationDate.Text);

            // モーダル表示
            _formCustomerInfo.ShowDialog();
        }
        #endregion
    }
}
