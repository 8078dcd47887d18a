/*
 * Shows one editable grid row per monitored instance, checks the addressee and honorific columns,
 * copies them back into the shared InstanceInfo list and stores them in the user settings. The
 * list arrives through ListSelectCompleted, which the form subscribes to itself and which may be
 * raised from another thread. The first delivery redraws the grid on the UI thread, and the Shown
 * handler redraws it again. Accept runs in a fixed order: check, copy the grid into the list, save
 * the settings, close. Export, import and clear change only the grid cells, so their effect
 * reaches the settings only through a later Accept.
 */
using ReportCreater;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace ReportWizard    
{
    /// <summary>
    /// 宛先情報編集フォームのクラスです。
    /// </summary>
    public partial class FormCustomerInfo : Form
    {
        /// <summary>
        /// インスタンス情報リスト一覧を保持します。
        /// </summary>
        private List<InstanceInfo> _instanceInfoList = null;

        /// <summary>
        /// コンテキストメニュー表示時のクリック位置を保持します。
        /// </summary>
        private Point _clickPoint;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public FormCustomerInfo()
        {
            InitializeComponent();
            // Lists arrive from the archive fetches on worker threads, before the form is first
            // shown; with its handle made now, InvokeRequired hands them to the UI thread.
            CreateHandle();
            // Callers hand over the instance list by calling OnListSelectCompleted with a
            // ListSelectCompletedEventArgs. Any other EventArgs type is logged as fatal and
            // ignored by the handler.
            ListSelectCompleted += new EventHandler(FormCustomerInfo_ListSelectCompleted);
        }


        /// <summary>
        /// バージョン情報を設定します。
        /// </summary>
        /// <param name="version">バージョン</param>
        /// <param name="expireDate">有効期限</param>
        public void SetVersionInfoString(string version,string expireDate)
        {
            // Both labels replace the designer's placeholder text with the caller's strings as
            // given.
            labelVersion.Text = version;
            labelExpirationDate.Text = expireDate;
        }

        /// <summary>
        /// DataGridViewを表示します。
        /// </summary>
        private void ReViewList()
        {
            // Rows are cleared first so that repeated calls, from the list handler and from Shown,
            // never duplicate rows. With a null list the grid stays empty.
            dataGridViewEditCustomerInfo.Rows.Clear();
            if (_instanceInfoList == null)
            {
                return;
            }
            foreach(InstanceInfo inst in _instanceInfoList)
            {
                // Cell order must match the designer columns: instance, machine, addressee,
                // honorific. The check, Accept, export and import all read cells by these indexes
                // 0 to 3.
                dataGridViewEditCustomerInfo.Rows.Add(
                    new object[]{
                        inst.InstanceName,
                        inst.MachineName,
                        inst.CustomerName,
                        inst.CustomerHonorific
                    }
                );
            }
        }

        /// <summary>
        /// DataGridViewに入力されている内容のチェックを行います。
        /// </summary>
        /// <returns>
        /// true=OK
        /// false=NG
        /// </returns>
        private bool CheckCustomerInfo()
        {
            // \ と " を入力不可
            foreach (DataGridViewRow row in dataGridViewEditCustomerInfo.Rows) 
            {
                // Null cell values become empty strings so Contains never runs on null. Only the
                // addressee and honorific are actually tested.
                string instancename = (row.Cells[0].Value ?? "").ToString();
                string machinename = (row.Cells[1].Value ?? "").ToString();
                string customername = (row.Cells[2].Value ?? "").ToString();
                string honorific = (row.Cells[3].Value ?? "").ToString();
                // The first row with a backslash or double quote in either editable column fails
                // the whole check. For example, an addressee of A\B returns false at once. An
                // empty grid returns true.
                if (customername.Contains("\\"))
                {
                    return false;
                }
                if (customername.Contains("\""))
                {
                    return false;
                }
                if (honorific.Contains("\\"))
                {
                    return false;
                }
                if (honorific.Contains("\""))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// DataGridViewに表示されている情報をプロパティに保存します。
        /// </summary>
        private void SaveToPropery()
        {
            // The three collections are parallel: entry i of the name list keys entry i of the
            // addressee and honorific lists. Creating any missing one keeps the loops below from
            // touching null.
            if (Properties.Settings.Default.InstanceNameList == null)
            {
                Properties.Settings.Default.InstanceNameList = new System.Collections.Specialized.StringCollection();
            }
            if (Properties.Settings.Default.InstanceCustomerList == null)
            {
                Properties.Settings.Default.InstanceCustomerList = new System.Collections.Specialized.StringCollection();
            }
            if (Properties.Settings.Default.InstanceHonorificList == null)
            {
                Properties.Settings.Default.InstanceHonorificList = new System.Collections.Specialized.StringCollection();
            }
            // インスタンス情報リストをプロパティに保存
            if (_instanceInfoList != null)
            {
                foreach (InstanceInfo inst in _instanceInfoList)
                {
                    // The key joins machine and instance with a backslash. For example, SRV01 and
                    // INST1 give SRV01\INST1.
                    string instancename = inst.MachineName + "\\" + inst.InstanceName;
                    bool exist = false;
                    // 登録済みのインスタンスについては、データを書き換える
                    for (int i = 0; i < Properties.Settings.Default.InstanceNameList.Count; i++)
                    {
                        // The first matching key is overwritten and the scan stops. Writing by
                        // index relies on all three lists having the same length.
                        if (Properties.Settings.Default.InstanceNameList[i] == instancename)
                        {
                            Properties.Settings.Default.InstanceCustomerList[i] = inst.CustomerName;
                            Properties.Settings.Default.InstanceHonorificList[i] = inst.CustomerHonorific;
                            exist = true;
                            break;
                        }
                    }
                    // 過去登録されていないインスタンスについては
                    // 新規データとして登録する
                    if (!exist)
                    {
                        // 宛先名が未入力で敬称が初期値の場合は登録しない
                        if ((inst.CustomerName.Length != 0) || 
                            (inst.CustomerHonorific != Properties.Resources.DefaultHonorific))
                        {
                            // All three lists grow together so their indexes stay aligned. An
                            // instance already stored is overwritten even with an empty name and
                            // the default honorific. A new one with those values is not added.
                            Properties.Settings.Default.InstanceNameList.Add(instancename);
                            Properties.Settings.Default.InstanceCustomerList.Add(inst.CustomerName);
                            Properties.Settings.Default.InstanceHonorificList.Add(inst.CustomerHonorific);
                        }
                    }
                }
            }
            // Without Save the changes live only in memory for this process.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// 必要に応じて、UIスレッドに対して、処理を委譲します。
        /// </summary>
        /// <param name="progressCallback">関数ポインタ</param>
        private void DoNecessaryInvoke(MethodInvoker progressCallback)
        {
            // InvokeRequired is true when the caller is not on the thread that created the form.
            // Invoke then blocks until the callback has run there.
            if (this.InvokeRequired)
            {
                // メインスレッドではないので委譲する
                this.Invoke(progressCallback);
                return;
            }
            else
            {
                // メインスレッドなのでそのまま呼び出す
                progressCallback();
            }
        }

        #region ユーザーハンドラ
        /// <summary>
        /// ListSelectCompleted イベントハンドラ
        /// </summary>
        public event EventHandler ListSelectCompleted;

        /// <summary>
        /// ListSelectCompletedイベントを発生させ、
        /// 選択が完了したことを通知します。
        /// </summary>
        /// <param name="e">パラメータ</param>
        public virtual void OnListSelectCompleted(EventArgs e)
        {
            // With no subscribers, raising does nothing. The constructor always adds the form's
            // own handler.
            if (ListSelectCompleted != null)
            {
                ListSelectCompleted(this, e);
            }
        }
        #endregion
        #region イベントハンドラ

        /// <summary>
        /// リスト取得完了イベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">パラメータ</param>
        private void FormCustomerInfo_ListSelectCompleted(object sender, EventArgs e)
        {
            // The as cast yields null for any other EventArgs type, so a wrong caller is logged
            // instead of throwing.
            ListSelectCompletedEventArgs args = e as ListSelectCompletedEventArgs;
            if (args == null)
            {
                Logger.Fatal("Fatal Error FormCustomerInfo_ListSelectCompleted");
                return;
            }
            // On later deliveries only the reference is replaced and the grid is not redrawn here.
            // The first delivery redraws through DoNecessaryInvoke because the event may come from
            // a worker thread.
            if (_instanceInfoList != null)
            {
                _instanceInfoList = args.InstanceInfoList;
            }
            else
            {
                _instanceInfoList = args.InstanceInfoList;
                MethodInvoker Callback = delegate
                {
                    ReViewList();
                };
                DoNecessaryInvoke(Callback);
            }

        }
        /// <summary>
        /// 表示時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">パラメータ</param>
        private void FormCustomerInfo_Shown(object sender, EventArgs e)
        {
            // Redraws from whatever list is held at that moment, so a list delivered before the
            // form appeared is still displayed.
            ReViewList();
        }

        /// <summary>
        /// 適用ボタン押されたときのイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">パラメータ</param>
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            // DataGridViewの入力チェックを行う
            if (!CheckCustomerInfo())
            {
                // On failure nothing is copied or saved and the form stays open for correction.
                Logger.Warning(Properties.Resources.MsgErrCustomerInfo);
                MessageBox.Show(this,Properties.Resources.MsgErrCustomerInfo,
                    Properties.Resources.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                    );
                return;
            }
            // DataGridViewの表示内容を_instanceInfoListに反映する
            foreach (DataGridViewRow row in dataGridViewEditCustomerInfo.Rows)
            {
                // Grid rows exist only when the list is non-null, since ReViewList adds them from
                // it. Each row updates every InstanceInfo with the same instance and machine pair.
                string instancename = (row.Cells[0].Value ?? "").ToString();
                string machinename = (row.Cells[1].Value ?? "").ToString();
                string customername = (row.Cells[2].Value ?? "").ToString();
                string honorific = (row.Cells[3].Value ?? "").ToString();
                foreach (InstanceInfo inst in _instanceInfoList)
                {
                    if (instancename == inst.InstanceName
                        && machinename == inst.MachineName)
                    {
                        inst.CustomerName = customername;
                        inst.CustomerHonorific = honorific;
                    }
                }
            }

            // Propertyに保存する
            SaveToPropery();
            
            // Closing comes after saving, so the settings are already written when the form goes
            // away.
            Close();
        }

        /// <summary>
        /// DataGridViewのコンテキストメニュー表示位置を取得します。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">パラメータ</param>
        private void dataGridViewEditCustomerInfo_MouseDown(object sender, MouseEventArgs e)
        {
            // MouseDown fires before CellMouseClick. It records the pointer in grid client
            // coordinates for placing the context menu.
            _clickPoint = e.Location;
        }

        /// <summary>
        /// DataGridViewの右クリックされたときのイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">パラメータ</param>
        private void dataGridViewEditCustomerInfo_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only right clicks on cells open the menu. The stored client point is converted to
            // screen coordinates for Show.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            contextMenuStrip.Show(dataGridViewEditCustomerInfo.PointToScreen(_clickPoint));  
        }

        /// <summary>
        /// コンテキストメニューが選択されたときのイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">パラメータ</param>
        private void contextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu is closed before any message box or file dialog so it does not stay open
            // behind them.
            if (e.ClickedItem == toolStripMenuItemClear)
            {
                contextMenuStrip.Close();
                if (MessageBox.Show(Properties.Resources.MsgWarningInitialize,
                    Properties.Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                    == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
                // Resetting touches only the grid cells. The settings keep the old values unless
                // Accept is pressed afterwards.
                foreach (DataGridViewRow row in dataGridViewEditCustomerInfo.Rows)
                {
                    if (row.Cells.Count >= 4)
                    {
                        row.Cells[2].Value = "";
                        row.Cells[3].Value = Properties.Resources.DefaultHonorific;
                    }
                }
            }
            else if (e.ClickedItem == toolStripMenuItemExport)
            {
                contextMenuStrip.Close();
                // The dialog starts in the configured output folder. The suggested name ends in a
                // 14-digit yyyyMMddHHmmss timestamp, so repeated exports get distinct names.
                saveFileDialog.InitialDirectory = Properties.Settings.Default.OutputFolderPath;
                saveFileDialog.Filter = "(*.xml)|*.xml";
                saveFileDialog.FileName = string.Format("ReportCustomerInfo_{0:yyyyMMddHHmmss}.xml", DateTime.Now);

                System.Windows.Forms.DialogResult result = saveFileDialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // Every grid row is written, including unaccepted edits and rows with empty
                // addressees.
                List<CustomerInfo> customerInfoList = new List<CustomerInfo>();
                foreach (DataGridViewRow row in dataGridViewEditCustomerInfo.Rows)
                {
                    string instanceName = (row.Cells[0].Value ?? "").ToString();
                    string machineName = (row.Cells[1].Value ?? "").ToString();
                    string customerName = (row.Cells[2].Value ?? "").ToString();
                    string honorific = (row.Cells[3].Value ?? "").ToString();
                    CustomerInfo customerInfo = new CustomerInfo(instanceName, machineName);
                    customerInfo.CustomerName = customerName;
                    customerInfo.Honorific = honorific;
                    customerInfoList.Add(customerInfo);
                }

                try
                {
                    // A failure is logged with the full exception and shown with its message. The
                    // grid is left unchanged.
                    CustomerInfo.SaveXml(customerInfoList, saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    Logger.Error("{0}\n{1}", Properties.Resources.MsgErrExport, ex.ToString());
                    MessageBox.Show(string.Format("{0}\n{1}", Properties.Resources.MsgErrExport, ex.Message),
                        Properties.Resources.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (e.ClickedItem == toolStripMenuItemImport)
            {
                contextMenuStrip.Close();
                openFileDialog.InitialDirectory = Properties.Settings.Default.OutputFolderPath;
                openFileDialog.Filter = "(*.xml)|*.xml";

                System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                try
                {
                    // For each imported entry, the first row with the same instance and machine
                    // names takes its addressee and honorific. Entries with no matching row are
                    // skipped, and rows missing from the file keep their values. Imported text is
                    // checked only when Accept runs.
                    List<CustomerInfo> customerInfoList = CustomerInfo.LoadXml(openFileDialog.FileName);
                    foreach (CustomerInfo customerInfo in customerInfoList)
                    {
                        foreach (DataGridViewRow row in dataGridViewEditCustomerInfo.Rows)
                        {
                            if (row.Cells.Count < 4)
                            {
                                continue;
                            }
                            // An exception anywhere in the loop ends the import at that point.
                            // Rows already updated keep the imported values.
                            if ((customerInfo.InstanceName == row.Cells[0].Value.ToString())
                                && (customerInfo.MachineName == row.Cells[1].Value.ToString()))
                            {
                                row.Cells[2].Value = customerInfo.CustomerName;
                                row.Cells[3].Value = customerInfo.Honorific;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Import errors are logged and reported the same way as export errors.
                    Logger.Error("{0}\n{1}",Properties.Resources.MsgErrImport, ex.ToString());
                    MessageBox.Show(string.Format("{0}\n{1}",Properties.Resources.MsgErrImport, ex.Message),
                        Properties.Resources.Error,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion
}
}
