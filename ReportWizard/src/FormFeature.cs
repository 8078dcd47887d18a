/*
 * Shows a checkable tree of report sheets and keeps parent and child check boxes consistent.
 * Selecting a node shows that sheet's sample image and description. The form reports the user's
 * choice through DialogResult: Yes for Next, No for Back and Cancel for abort. On Load it restores
 * checks from Settings.Default.SelectedFeature and then copies each checked group's state down to
 * its children. Next and Back write the current checks back to that setting before closing.
 * Event-log names arrive later through ItemSelectCompleted, possibly from another thread. Its
 * handler rebuilds the children of the event-log summary node and re-checks any whose generated
 * name is already saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Security.Permissions;
using ReportCreater;
using ReportWizard.Properties;

namespace ReportWizard
{
    /// <summary>
    /// 機能選択用フォーム
    /// </summary>
    internal class FormFeature : Form
    {
        /// <summary>
        /// Designer
        /// </summary>
        private IContainer components;

        /// <summary>
        /// メインパネル
        /// </summary>
        private Panel panelMain;

        /// <summary>
        /// ボタンパネル
        /// </summary>
        private Panel panelButton;

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        private Button buttonCancel;

        /// <summary>
        /// 次へボタン
        /// </summary>
        private Button buttonNext;

        /// <summary>
        /// 前へボタン
        /// </summary>
        private Button buttonPrev;

        /// <summary>
        /// バージョン情報ラベル
        /// </summary>
        private Label labelVersion;

        /// <summary>
        /// タイトルラベル
        /// </summary>
        private Label labelTitle;
        
        /// <summary>
        /// 有効期限ラベル
        /// </summary>
        private Label labelExpirationDate;

        /// <summary>
        /// 注意ラベル1
        /// </summary>
        private Label labelNote1;

        /// <summary>
        /// MAINイメージ
        /// </summary>
        private PictureBox pictureBoxMainIcon;

        /// <summary>
        /// Checkable tree of sheets. A node's Name is the key that is saved to settings and matched
        /// in SetSampleImage. Its Text is only what the user sees.
        /// </summary>
        private TreeView treeViewFeature;
        /// <summary>
        /// Sample sheet image for the selected node. It is set to null for nodes that have no
        /// sample.
        /// </summary>
        private PictureBox pictureBoxSample;
        /// <summary>
        /// Description text for the selected node, always filled from resources by SetSampleImage.
        /// </summary>
        private RichTextBox richTextBoxOutlineText;

        /// <summary>
        /// 選択可能になったときに発生
        /// </summary>
        public event EventHandler ItemSelectCompleted;

        /// <summary>
        /// 機能選択取得
        /// </summary>
        public List<string> SelectedFeatureNameList
        {
            // Builds a new list on every read by walking the whole tree, so repeated reads cost a
            // full traversal each time.
            get
            {
                List<string> selectedFeatureList = new List<string>();
                SelectedFeatureNameListSub(selectedFeatureList, treeViewFeature.Nodes);
                return selectedFeatureList;
            }
        }
        /// <summary>
        /// Depth-first, parent-before-children walk that adds the Name of every checked node at any
        /// depth. For example, a checked group with two checked children yields three names: the
        /// group first, then the children.
        /// </summary>
        private void SelectedFeatureNameListSub(List<string> selectedFeatureList, TreeNodeCollection treeNodeCollection)
        {
            foreach (TreeNode node in treeNodeCollection)
            {
                if (node.Checked)
                {
                    selectedFeatureList.Add(node.Name);
                }
                // Recurses whether or not this node is checked, so checked children under an
                // unchecked parent are still collected.
                this.SelectedFeatureNameListSub(selectedFeatureList, node.Nodes);
            }
        }

        /// <summary>
        /// 機能選択取得(表示名称)
        /// </summary>
        public List<string> SelectedFeatureTextList
        {
            // Same walk as SelectedFeatureNameList, but yields display text, indented to show
            // depth.
            get
            {
                List<string> selectedFeatureList = new List<string>();
                SelectedFeatureTextListSub(0, selectedFeatureList, treeViewFeature.Nodes);
                return selectedFeatureList;
            }
        }
        /// <summary>
        /// level is 0 for root nodes and grows by one per depth. A checked node at level 2 gets two
        /// leading full-width spaces.
        /// </summary>
        private void SelectedFeatureTextListSub(int level, List<string> selectedFeatureList, TreeNodeCollection treeNodeCollection)
        {
            foreach (TreeNode node in treeNodeCollection)
            {
                if (node.Checked)
                {
                    string strText = node.Text;
                    for (int i = 0; i < level; ++i)
                    {
                        // Prepends one full-width space (U+3000) per level, so the indent lines up
                        // with Japanese text.
                        strText = "　" + strText;
                    }

                    selectedFeatureList.Add(strText);
                }
                this.SelectedFeatureTextListSub(level + 1, selectedFeatureList, node.Nodes);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormFeature()
        {
            // Must run first, because the lookups below use tree nodes that it creates.
            this.InitializeComponent();
            // Lists arrive from the archive fetches on worker threads, before the form is first
            // shown; with its handle made now, InvokeRequired hands them to the UI thread.
            CreateHandle();

            // When Property.OTS is false, the SQL Server sheet is taken out of the tree. It then
            // can't be selected, restored from settings or listed as selected.
            if (Property.OTS == false)
            {
                this.treeViewFeature.Nodes["NodeInstanceReport"].Nodes.RemoveByKey("NodeSqlServer");
            }

            // The form subscribes to its own event. A caller that raises OnItemSelectCompleted
            // with ItemSelectCompletedEventArgs therefore fills in the event-log list.
            this.ItemSelectCompleted += new EventHandler(FormFeature_FeatureItemSelectCompleted);
        }

        /// <summary>
        /// バージョンを確認用文字列を設定する
        /// </summary>
        /// <param name="version">バージョン文字列</param>
        /// <param name="expireDate">失効日付文字列</param>
        public void SetVersionInfoString(string version, string expireDate)
        {
            // Both strings are shown as given, in the button panel.
            this.labelVersion.Text = version;
            this.labelExpirationDate.Text = expireDate;
        }

        /// <summary>
        /// Property内容を画面に反映
        /// </summary>
        private void SetFromProperty()
        {
            // With no saved selection, the tree keeps its initial check states.
            if (Settings.Default.SelectedFeature == null)
            {
                return;
            }

            // Each saved name is searched for separately. Names that match no node are ignored. At
            // Load time the event-log summary holds only its searching placeholder, so saved
            // event-log names are matched later in FormFeature_FeatureItemSelectCompleted.
            foreach (string itemName in Settings.Default.SelectedFeature)
            {
                this.SetFromPropertySub(itemName, this.treeViewFeature.Nodes);
            }
        }
        /// <summary>
        /// Depth-first search that checks the first node named itemName and returns true once one
        /// is found. Setting Checked here raises AfterCheck with action Unknown, so no parent or
        /// child syncing happens; FormFeature_Load syncs the children afterwards.
        /// </summary>
        private bool SetFromPropertySub(string itemName, TreeNodeCollection treeNodeCollection)
        {
            bool ret = false;
            foreach (TreeNode node in treeNodeCollection)
            {
                if (node.Name == itemName)
                {
                    node.Checked = true;
                    ret = true;
                }

                // |= keeps the result true whether the match was this node or one of its
                // descendants.
                ret |= this.SetFromPropertySub(itemName, node.Nodes);

                // Stops at the first match, so any later node with the same name stays unchecked.
                if (ret == true)
                {
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 画面内容をProperyに反映
        /// </summary>
        private void SetToProperty()
        {
            // The existing collection is cleared and refilled, so the setting holds exactly the
            // current checks. This only changes the in-memory setting; Save is not called here.
            if (Settings.Default.SelectedFeature != null)
            {
                Settings.Default.SelectedFeature.Clear();
            }
            else
            {
                Settings.Default.SelectedFeature = new System.Collections.Specialized.StringCollection();
            }
            this.SetToPropertySub(this.treeViewFeature.Nodes);
        }
        /// <summary>
        /// Same parent-before-children walk as SelectedFeatureNameListSub. Checked group nodes are
        /// stored too, which lets SetFromProperty restore them.
        /// </summary>
        private void SetToPropertySub(TreeNodeCollection treeNodeCollection)
        {
            foreach (TreeNode node in treeNodeCollection)
            {
                if (node.Checked == true)
                {
                    Settings.Default.SelectedFeature.Add(node.Name);
                }

                this.SetToPropertySub(node.Nodes);
            }
        }
        
        /// <summary>
        /// 子ノードのチェック同期(再帰)
        /// </summary>
        /// <param name="node">基準となるノード</param>
        private void CheckAllChiledNode(TreeNode node)
        {
            // Copies this node's check state to every descendant. The comparison skips children
            // already in that state, so no AfterCheck is raised for them. Assignments that do
            // happen arrive in treeViewFeature_AfterCheck with action Unknown and are ignored
            // there, so this method drives the recursion itself.
            if (node != null && node.Nodes != null)
            {
                foreach (TreeNode cNode in node.Nodes)
                {
                    if (cNode.Checked != node.Checked)
                    {
                        cNode.Checked = node.Checked;
                    }

                    // Recurses even when the child was unchanged, so mismatches deeper down are
                    // still corrected.
                    this.CheckAllChiledNode(cNode);
                }
            }
        }

        /// <summary>
        /// 親ノードのチェック同期(再帰)
        /// </summary>
        /// <param name="node">基準となるノード</param>
        private void CheckAllParentsNode(TreeNode node)
        {
            // Root nodes have no parent, which ends the upward recursion.
            if (node == null || node.Parent == null)
            {
                return;
            }

            // 子要素が全てONだったら親をONにし、１つでもOFFだったらOFFにする
            bool bChecked = true;
            // Scans all siblings, including node itself. For example, if one of the eleven sheets
            // under the instance report is unchecked, the instance report node becomes unchecked.
            foreach (TreeNode cNode in node.Parent.Nodes)
            {
                if (cNode.Checked == false)
                {
                    bChecked = false;
                }
            }

            // The parent is written only when its state actually differs, which avoids extra
            // AfterCheck events.
            if (bChecked == true)
            {
                if (node.Parent.Checked != true)
                {
                    node.Parent.Checked = true;
                }
            }
            else
            {
                if (node.Parent.Checked == true)
                {
                    node.Parent.Checked = false;
                }
            }

            // Moves up one level, because the parent's new state can change the grandparent's.
            CheckAllParentsNode(node.Parent);
        }

        /// <summary>
        /// ノードに対してサンプルイメージを設定する
        /// </summary>
        /// <param name="node">選択されたノード</param>
        private void SetSampleImage(TreeNode node)
        {
            // Chooses by node Name, not Text. Group nodes and the SQL Server sheet show a
            // description with no image.
            switch (node.Name)
            {
                case "NodeInstanceReport":
                    this.pictureBoxSample.Image = null;
                    this.richTextBoxOutlineText.Text = Resources.FeatureInstanceReport;
                    break;

                case "NodeInstanceSummary":
                    this.pictureBoxSample.Image = Resources.SheetSampleInstanceSummary;
                    this.richTextBoxOutlineText.Text = Resources.FeatureSummary;
                    break;

                case "NodeCheckupComparison":
                    this.pictureBoxSample.Image = Resources.SheetSampleCheckupComparison;
                    this.richTextBoxOutlineText.Text = Resources.FeatureCheckupComparison;
                    break;

                case "NodeGraph":
                    this.pictureBoxSample.Image = Resources.SheetSampleGraph;
                    this.richTextBoxOutlineText.Text = Resources.FeatureDetailChart;
                    break;

                case "NodeBasicInfo":
                    this.pictureBoxSample.Image = Resources.SheetSampleBasicInfo;
                    this.richTextBoxOutlineText.Text = Resources.FeatureBasicInfo;
                    break;

                case "NodeDevice":
                    this.pictureBoxSample.Image = Resources.SheetSampleDevice;
                    this.richTextBoxOutlineText.Text = Resources.FeatureDevice;
                    break;

                case "NodeSoftware":
                    this.pictureBoxSample.Image = Resources.SheetSampleSoftware;
                    this.richTextBoxOutlineText.Text = Resources.FeatureSoftware;
                    break;

                case "NodeProcessDetail":
                    this.pictureBoxSample.Image = Resources.SheetSampleProcessDetail;
                    this.richTextBoxOutlineText.Text = Resources.FeatureProcessDetail;
                    break;

                case "NodeSqlServer":
                    this.pictureBoxSample.Image = null;
                    this.richTextBoxOutlineText.Text = Resources.FeatureSqlServer;
                    break;

                case "NodeDiskQuota":
                    this.pictureBoxSample.Image = Resources.SheetSampleDiskQuota;
                    this.richTextBoxOutlineText.Text = Resources.FeatureDiskQuota;
                    break;

                case "NodeEventLogSummary":
                    this.pictureBoxSample.Image = Resources.SheetSampleEventLogSummary;
                    this.richTextBoxOutlineText.Text = Resources.FeatureEventLog;
                    break;

                case "NodeEventLogDetail":
                    this.pictureBoxSample.Image = Resources.SheetSampleSecurityLogDetail;
                    this.richTextBoxOutlineText.Text = Resources.FeatureSecurityLogDetail;
                    break;

                case "NodeWholeReport":
                    this.pictureBoxSample.Image = null;
                    this.richTextBoxOutlineText.Text = Resources.FeatureWholeReport;
                    break;

                case "NodeInstanceOutline":
                    this.pictureBoxSample.Image = Resources.SheetSampleWholeReport;
                    this.richTextBoxOutlineText.Text = Resources.FeatureInstanceOutline;
                    break;

                default:
                    // Event-log children, including the searching placeholder, show the event-log
                    // summary sample because their parent is the summary node.
                    if (node.Parent != null && node.Parent.Name == "NodeEventLogSummary")
                    {
                        // イベントログのサンプル
                        this.pictureBoxSample.Image = Resources.SheetSampleEventLogSummary;
                        this.richTextBoxOutlineText.Text = Resources.FeatureEventLog;
                    }
                    else
                    {
                        // どれでもない場合は、とりあえずクリアしておく
                        this.pictureBoxSample.Image = null;
                        this.richTextBoxOutlineText.Text = "";
                    }
                    break;
            }
        }

        /// <summary>
        /// 選択内容をチェックしてnextに行けるかを確認する
        /// </summary>
        /// <returns>チェック結果でエラーがあればfalseを返す</returns>
        private bool CheckForNext()
        {
            // Any checked node counts, including a group node on its own.
            if (this.SelectedFeatureNameList.Count <= 0)
            {
                // 機能見選択は、本来buttonNextがdissableでありここに来ることはないが念のため
                Logger.Warning(Resources.MsgErrSelectFeature);
                MessageBox.Show(this, Resources.MsgErrSelectFeature,
                                    Resources.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 別スレッド向けのヘルパ
        /// </summary>
        /// <param name="progressCallback">UIスレッドで実行する処理</param>
        private void DoNecessaryInvoke(MethodInvoker progressCallback)
        {
            // Invoke blocks until the UI thread has run the callback. On the UI thread the
            // callback runs directly.
            if (this.InvokeRequired)
            {
                this.Invoke(progressCallback);
            }
            else
            {
                progressCallback();
            }
        }

        /// <summary>
        /// 項目選択が完了した
        /// </summary>
        public virtual void OnItemSelectCompleted(EventArgs e)
        {
            // Raises ItemSelectCompleted on the calling thread. Because of the constructor's
            // subscription, the form's own handler is always among the receivers.
            if (ItemSelectCompleted != null)
            {
                ItemSelectCompleted(this, e);
            }
        }

        /// <summary>
        /// 機能選択が完了したら処理する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void FormFeature_FeatureItemSelectCompleted(object sender, EventArgs e)
        {
            // Only ItemSelectCompletedEventArgs carries EventLogNameList. Any other argument type
            // is logged and ignored.
            ItemSelectCompletedEventArgs param = e as ItemSelectCompletedEventArgs;
            if (param == null)
            {
                Logger.Fatal("Fatal Error FormFeature_FeatureItemSelectCompleted");
                return;
            }

            // Both parent positions are found before the UI-thread work. Either key missing logs a
            // fatal entry and leaves the tree untouched.
            int indexInstanceTree = this.treeViewFeature.Nodes.IndexOfKey("NodeInstanceReport");
            if (indexInstanceTree < 0)
            {
                Logger.Fatal("Fatal Error FormFeature_FeatureItemSelectCompleted Index 1");
                return;
            }

            int indexLogNameTree =
                this.treeViewFeature.Nodes[indexInstanceTree].Nodes.IndexOfKey("NodeEventLogSummary");
            if (indexLogNameTree < 0)
            {
                Logger.Fatal("Fatal Error FormFeature_FeatureItemSelectCompleted Index 2");
                return;
            }

            this.DoNecessaryInvoke(
                    delegate
                    {
                        if (this.treeViewFeature.Nodes[indexInstanceTree] == null ||
                            this.treeViewFeature.Nodes[indexInstanceTree].Nodes[indexLogNameTree] == null)
                        {
                            return;
                        }

                        TreeNode expLogNode = this.treeViewFeature.Nodes[indexInstanceTree].Nodes[indexLogNameTree];
                        // Clearing removes the searching placeholder and any earlier list, so
                        // raising the event again replaces the children instead of appending to
                        // them.
                        expLogNode.Nodes.Clear();
                        
                        foreach (string setEventName in param.EventLogNameList)
                        {
                            TreeNode addLogNameTree = new TreeNode(setEventName);
                            // The key wraps the log name in double underscores: a log named
                            // "System" becomes "__System__". SetToProperty saves this same key and
                            // the loop below matches it.
                            addLogNameTree.Name = String.Format("__{0}__", setEventName);

                            // Restores the saved check. This is needed because SetFromProperty ran
                            // before these nodes existed. The node is not yet in the tree, so
                            // setting Checked raises no AfterCheck.
                            if (Settings.Default.SelectedFeature != null)
                            {
                                foreach (string itemName in Settings.Default.SelectedFeature)
                                {
                                    if (itemName == addLogNameTree.Name)
                                    {
                                        addLogNameTree.Checked = true;
                                        break;
                                    }
                                }
                            }

                            expLogNode.Nodes.Add(addLogNameTree);
                        }
                    }
                );
        }

        /// <summary>
        /// 表示前処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void FormFeature_Load(object sender, EventArgs e)
        {
            // Checks are restored before syncing, so the children follow the restored parent
            // states.
            SetFromProperty();

            // Every lookup is by key. If any node is missing, the indexer yields null, the access
            // throws, and the remaining syncs are skipped.
            try
            {
                // 一括チェックチェック状態の非同期対応
                if (this.treeViewFeature.Nodes["NodeInstanceReport"].Checked == true)
                {
                    this.CheckAllChiledNode(this.treeViewFeature.Nodes["NodeInstanceReport"]);
                }

                // Covers the case where only the event-log summary was saved as checked. When the
                // instance report itself is checked, the previous call already reached these
                // children.
                if (this.treeViewFeature.Nodes["NodeInstanceReport"].Nodes["NodeEventLogSummary"].Checked == true)
                {
                    this.CheckAllChiledNode(this.treeViewFeature.Nodes["NodeInstanceReport"].Nodes["NodeEventLogSummary"]);
                }

                // Same push-down for the whole-report group and its child.
                if (this.treeViewFeature.Nodes["NodeWholeReport"].Checked == true)
                {
                    this.CheckAllChiledNode(this.treeViewFeature.Nodes["NodeWholeReport"]);
                }
            }
            catch
            {
                // 何かしらの原因で失敗したら諦める
            }
        }

        /// <summary>
        /// 表示後処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void FormFeature_Shown(object sender, EventArgs e)
        {
            // デフォルトフォーカスの設定
            this.treeViewFeature.Focus();

            // ツリーを全て展開した状態にする
            this.treeViewFeature.ExpandAll();
        }

        /// <summary>
        /// キャンセルボタンクリック時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The button's own DialogResult of Cancel is applied before this handler runs.
            // Resetting it to None on No is what keeps the form open.
            if (MessageBox.Show(this, Resources.MsgWarningCancel, Resources.Warning, MessageBoxButtons.YesNo)
                == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// 前へボタンクリック時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void buttonPrev_Click(object sender, EventArgs e)
        {
            // Saves before closing, so going back and returning to this step keeps the selections.
            // DialogResult.No tells the caller to move to the previous step.
            SetToProperty();
            DialogResult = DialogResult.No;

            Close();
        }

        /// <summary>
        /// 次へボタンクリック時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // On a failed check the form stays open and the saved setting is left unchanged.
            if (CheckForNext() == false)
            {
                return;
            }

            SetToProperty();
            DialogResult = DialogResult.Yes;
            Close();
        }

        /// <summary>
        /// アイテムのチェック時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void treeViewFeature_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only changes made by mouse or keyboard are synced. Programmatic changes from the
            // sync methods arrive as Unknown, which stops them cascading through this handler.
            // Children are synced first, then ancestors are recomputed from their siblings.
            if (e.Action != TreeViewAction.Unknown)
            {
                // 子要素のチェック状態の同期
                this.CheckAllChiledNode(e.Node);

                // 親要素のチェック状態の同期
                this.CheckAllParentsNode(e.Node);
            }
        }

        /// <summary>
        /// アイテムの選択時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void treeViewFeature_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // After selection SelectedNode is the node just selected.
            this.SetSampleImage(treeViewFeature.SelectedNode);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">明示的な破棄か否か</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, and only if it was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。 
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
           TreeNode treeNode17 = new TreeNode("サマリー情報");
           TreeNode treeNode18 = new TreeNode("過去比較情報");
           TreeNode treeNode19 = new TreeNode("詳細グラフ情報");
           TreeNode treeNode20 = new TreeNode("システム基本情報");
           TreeNode treeNode21 = new TreeNode("ハードウェア情報");
           TreeNode treeNode22 = new TreeNode("ソフトウェア情報");
           TreeNode treeNode23 = new TreeNode("プロセス詳細情報");
           TreeNode treeNode24 = new TreeNode("SQL Server詳細情報");
           TreeNode treeNode25 = new TreeNode("ディスククォータ情報");
           TreeNode treeNode26 = new TreeNode("検索中...");
           TreeNode treeNode27 = new TreeNode("イベントログ・サマリー", new TreeNode[] { treeNode26 });
           TreeNode treeNode28 = new TreeNode("セキュリティログ詳細");
           TreeNode treeNode29 = new TreeNode("インスタンスレポート", new TreeNode[] { treeNode17, treeNode18, treeNode19, treeNode20, treeNode21, treeNode22, treeNode23, treeNode24, treeNode25, treeNode27, treeNode28 });
           TreeNode treeNode30 = new TreeNode("インスタンス概要情報");
           TreeNode treeNode31 = new TreeNode("全体レポート", new TreeNode[] { treeNode30 });
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFeature));
           this.panelMain = new System.Windows.Forms.Panel();
           this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
           this.labelNote1 = new System.Windows.Forms.Label();
           this.labelTitle = new System.Windows.Forms.Label();
           this.panelButton = new System.Windows.Forms.Panel();
           this.labelExpirationDate = new System.Windows.Forms.Label();
           this.labelVersion = new System.Windows.Forms.Label();
           this.buttonCancel = new System.Windows.Forms.Button();
           this.buttonNext = new System.Windows.Forms.Button();
           this.buttonPrev = new System.Windows.Forms.Button();
           this.treeViewFeature = new System.Windows.Forms.TreeView();
           this.pictureBoxSample = new System.Windows.Forms.PictureBox();
           this.richTextBoxOutlineText = new System.Windows.Forms.RichTextBox();
           this.panelMain.SuspendLayout();
           ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
           this.panelButton.SuspendLayout();
           ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSample)).BeginInit();
           this.SuspendLayout();
           // 
           // panelMain
           // 
           this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
           this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
           this.panelMain.Controls.Add(this.pictureBoxMainIcon);
           this.panelMain.Controls.Add(this.labelNote1);
           this.panelMain.Controls.Add(this.labelTitle);
           this.panelMain.Location = new System.Drawing.Point(-1, -1);
           this.panelMain.Name = "panelMain";
           this.panelMain.Size = new System.Drawing.Size(596, 80);
           this.panelMain.TabIndex = 2;
           // 
           // pictureBoxMainIcon
           // 
           this.pictureBoxMainIcon.BackColor = System.Drawing.Color.White;
           this.pictureBoxMainIcon.Image = global::ReportWizard.Properties.Resources.ImageMain;
           this.pictureBoxMainIcon.Location = new System.Drawing.Point(515, 3);
           this.pictureBoxMainIcon.Name = "pictureBoxMainIcon";
           this.pictureBoxMainIcon.Size = new System.Drawing.Size(64, 64);
           this.pictureBoxMainIcon.TabIndex = 318;
           this.pictureBoxMainIcon.TabStop = false;
           // 
           // labelNote1
           // 
           this.labelNote1.Location = new System.Drawing.Point(29, 27);
           this.labelNote1.Name = "labelNote1";
           this.labelNote1.Size = new System.Drawing.Size(480, 36);
           this.labelNote1.TabIndex = 4;
           this.labelNote1.Text = "レポートで出力するシートを選択してください。\r\n\r\nここでシートを指定しても、出力する情報がない場合は出力されません。";
           // 
           // labelTitle
           // 
           this.labelTitle.AutoSize = true;
           this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
           this.labelTitle.Location = new System.Drawing.Point(11, 8);
           this.labelTitle.Name = "labelTitle";
           this.labelTitle.Size = new System.Drawing.Size(217, 19);
           this.labelTitle.TabIndex = 2;
           this.labelTitle.Text = "レポート出力シートの指定";
           // 
           // panelButton
           // 
           this.panelButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
           this.panelButton.Controls.Add(this.labelExpirationDate);
           this.panelButton.Controls.Add(this.labelVersion);
           this.panelButton.Controls.Add(this.buttonCancel);
           this.panelButton.Controls.Add(this.buttonNext);
           this.panelButton.Controls.Add(this.buttonPrev);
           this.panelButton.Location = new System.Drawing.Point(-2, 334);
           this.panelButton.Name = "panelButton";
           this.panelButton.Size = new System.Drawing.Size(596, 44);
           this.panelButton.TabIndex = 3;
           // 
           // labelExpirationDate
           // 
           this.labelExpirationDate.AutoSize = true;
           this.labelExpirationDate.Location = new System.Drawing.Point(13, 21);
           this.labelExpirationDate.Name = "labelExpirationDate";
           this.labelExpirationDate.Size = new System.Drawing.Size(123, 12);
           this.labelExpirationDate.TabIndex = 101;
           this.labelExpirationDate.Text = "有効期限 yyyy/MM/dd";
           // 
           // labelVersion
           // 
           this.labelVersion.AutoSize = true;
           this.labelVersion.Location = new System.Drawing.Point(13, 10);
           this.labelVersion.Name = "labelVersion";
           this.labelVersion.Size = new System.Drawing.Size(126, 12);
           this.labelVersion.TabIndex = 3;
           this.labelVersion.Text = "Version 5.0.2.0 (評価版)";
           // 
           // buttonCancel
           // 
           this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this.buttonCancel.Location = new System.Drawing.Point(481, 10);
           this.buttonCancel.Name = "buttonCancel";
           this.buttonCancel.Size = new System.Drawing.Size(100, 20);
           this.buttonCancel.TabIndex = 100;
           this.buttonCancel.Text = "キャンセル";
           this.buttonCancel.UseVisualStyleBackColor = true;
           this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
           // 
           // buttonNext
           // 
           this.buttonNext.Location = new System.Drawing.Point(361, 10);
           this.buttonNext.Name = "buttonNext";
           this.buttonNext.Size = new System.Drawing.Size(100, 20);
           this.buttonNext.TabIndex = 90;
           this.buttonNext.Text = "次へ(&N) >";
           this.buttonNext.UseVisualStyleBackColor = true;
           this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
           // 
           // buttonPrev
           // 
           this.buttonPrev.Location = new System.Drawing.Point(261, 10);
           this.buttonPrev.Name = "buttonPrev";
           this.buttonPrev.Size = new System.Drawing.Size(100, 20);
           this.buttonPrev.TabIndex = 80;
           this.buttonPrev.Text = "< 戻る(&B)";
           this.buttonPrev.UseVisualStyleBackColor = true;
           this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
           // 
           // treeViewFeature
           // 
           this.treeViewFeature.CheckBoxes = true;
           this.treeViewFeature.Location = new System.Drawing.Point(12, 85);
           this.treeViewFeature.Name = "treeViewFeature";
           treeNode17.Name = "NodeInstanceSummary";
           treeNode17.Text = "サマリー情報";
           treeNode18.Name = "NodeCheckupComparison";
           treeNode18.Text = "過去比較情報";
           treeNode19.Name = "NodeGraph";
           treeNode19.Text = "詳細グラフ情報";
           treeNode20.Name = "NodeBasicInfo";
           treeNode20.Text = "システム基本情報";
           treeNode21.Name = "NodeDevice";
           treeNode21.Text = "ハードウェア情報";
           treeNode22.Name = "NodeSoftware";
           treeNode22.Text = "ソフトウェア情報";
           treeNode23.Name = "NodeProcessDetail";
           treeNode23.Text = "プロセス詳細情報";
           treeNode24.Name = "NodeSqlServer";
           treeNode24.Text = "SQL Server詳細情報";
           treeNode25.Name = "NodeDiskQuota";
           treeNode25.Text = "ディスククォータ情報";
           treeNode26.Name = "NodeSearching";
           treeNode26.Text = "検索中...";
           treeNode27.Name = "NodeEventLogSummary";
           treeNode27.Text = "イベントログ・サマリー";
           treeNode28.Name = "NodeEventLogDetail";
           treeNode28.Text = "セキュリティログ詳細";
           treeNode29.Name = "NodeInstanceReport";
           treeNode29.Text = "インスタンスレポート";
           treeNode30.Name = "NodeInstanceOutline";
           treeNode30.Text = "インスタンス概要情報";
           treeNode31.Name = "NodeWholeReport";
           treeNode31.Text = "全体レポート";
           this.treeViewFeature.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode29,
            treeNode31});
           this.treeViewFeature.Size = new System.Drawing.Size(217, 243);
           this.treeViewFeature.TabIndex = 50;
           this.treeViewFeature.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFeature_AfterCheck);
           this.treeViewFeature.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFeature_AfterSelect);
           // 
           // pictureBoxSample
           // 
           this.pictureBoxSample.Location = new System.Drawing.Point(407, 85);
           this.pictureBoxSample.Name = "pictureBoxSample";
           this.pictureBoxSample.Size = new System.Drawing.Size(180, 240);
           this.pictureBoxSample.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
           this.pictureBoxSample.TabIndex = 51;
           this.pictureBoxSample.TabStop = false;
           // 
           // richTextBoxOutlineText
           // 
           this.richTextBoxOutlineText.BackColor = System.Drawing.SystemColors.Control;
           this.richTextBoxOutlineText.BorderStyle = System.Windows.Forms.BorderStyle.None;
           this.richTextBoxOutlineText.Location = new System.Drawing.Point(235, 86);
           this.richTextBoxOutlineText.Name = "richTextBoxOutlineText";
           this.richTextBoxOutlineText.Size = new System.Drawing.Size(166, 242);
           this.richTextBoxOutlineText.TabIndex = 52;
           this.richTextBoxOutlineText.Text = "";
           // 
           // FormFeature
           // 
           this.AcceptButton = this.buttonNext;
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
           this.CancelButton = this.buttonCancel;
           this.ClientSize = new System.Drawing.Size(592, 373);
           this.Controls.Add(this.richTextBoxOutlineText);
           this.Controls.Add(this.pictureBoxSample);
           this.Controls.Add(this.treeViewFeature);
           this.Controls.Add(this.panelButton);
           this.Controls.Add(this.panelMain);
           this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
           this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
           this.MaximizeBox = false;
           this.Name = "FormFeature";
           this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
           this.Text = "BOM 5.0 レポート作成 ウィザード";
           this.Load += new System.EventHandler(this.FormFeature_Load);
           this.Shown += new System.EventHandler(this.FormFeature_Shown);
           this.panelMain.ResumeLayout(false);
           this.panelMain.PerformLayout();
           ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
           this.panelButton.ResumeLayout(false);
           this.panelButton.PerformLayout();
           ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSample)).EndInit();
           this.ResumeLayout(false);

        }
        #endregion
    }
}
