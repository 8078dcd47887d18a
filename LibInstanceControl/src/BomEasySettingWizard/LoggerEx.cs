/*
 * Extends the NLog Logger with two kinds of helpers. AttachLogging walks a form's control tree and
 * subscribes handlers that write an Info entry when the user clicks a button or link label,
 * toggles a check box, checks a radio button, selects a tab or combo box entry, or checks a tree
 * node. The message-box helpers log a text at a level and then show it to the user, taking the
 * icon and the Japanese caption from two lookup tables keyed by log level. Validation messages use
 * the fixed Warn level.
 */
namespace BomEasySettingWizard
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;

  using NLog;

  /// <summary>
  /// クラス名  ：ロギング拡張機能を提供する
  /// クラス概要：ロギング拡張機能を提供する
  /// </summary>
  /// <remarks>
  /// システム名：Bom Easy Setting Wizard
  /// 更新内容：新規作成
  /// </remarks>
  internal class LoggerEx : Logger
  {
    /// <summary>
    /// メッセージボックス向けアイコン格納領域
    /// </summary>
    private readonly Dictionary<LogLevel, MessageBoxIcon> LEVEL2ICON = new Dictionary<LogLevel, MessageBoxIcon>() {
      { LogLevel.Off   , MessageBoxIcon.None },
      { LogLevel.Fatal , MessageBoxIcon.Error },
      { LogLevel.Error , MessageBoxIcon.Error },
      { LogLevel.Warn  , MessageBoxIcon.Warning },
      { LogLevel.Info  , MessageBoxIcon.Information },
      { LogLevel.Debug , MessageBoxIcon.Information },
      { LogLevel.Trace , MessageBoxIcon.Information }
    };

    /// <summary>
    /// ロギングレベルから日本語のレベルへの変換表
    /// </summary>
    private readonly Dictionary<LogLevel, string> LEVEL2JPLEVEL = new Dictionary<LogLevel, string>() {
      { LogLevel.Off      , "" },
      { LogLevel.Fatal    , "致命的" },
      { LogLevel.Error    , "エラー" },
      { LogLevel.Warn     , "警告" },
      { LogLevel.Info     , "情報" },
      { LogLevel.Debug    , "デバッグ" },
      { LogLevel.Trace    , "トレース" }
    };

    /// <summary>
    /// バリデーションロギングレベル
    /// </summary>
    private readonly LogLevel ValidateLogLevel = LogLevel.Warn;

    /// <summary>
    /// 指定されたコントロール群以下すべてのロギングをアタッチする
    /// </summary>
    /// <param name="controls"></param>
    public void AttachLogging(Control.ControlCollection controls)
    {
      // Each subscription adds a handler, so attaching twice to the same controls writes every
      // entry twice.
      foreach (var control in controls.Cast<Control>())
      {
        // Only the first matching type applies, and only tab controls and unmatched controls are
        // descended into; children of buttons, tree views, combo boxes and the other matched types
        // are not walked.
        if (control is Button)
        {
          // ボタンクリックイベント
          var button = (Button)control;
          button.Click += LogButtonClick;
        }
        else if (control is CheckBox)
        {
          // チェックボックスイベント
          var checkBox = (CheckBox)control;
          checkBox.CheckedChanged += this.LogCheckBoxCheckedChanged;
        }
        else if (control is RadioButton)
        {
          // ラジオボタンイベント
          var radioButton = (RadioButton)control;
          radioButton.CheckedChanged += this.LogRadioCheckedChanged;
        }
        else if (control is TabControl)
        {
          // タブコントロール
          var tabControl = (TabControl)control;
          tabControl.Selected += this.LogTabControlSelected;
          // A tab control's pages are its Controls, so recursing here reaches the controls on
          // every page, not just the visible one.
          this.AttachLogging(tabControl.Controls);
        }
        else if (control is LinkLabel)
        {
          // リンクラベル
          var linkLabel = (LinkLabel)control;
          // Goes through the public AttacheLinkLabelLogging, which can also be called for a single
          // link label outside this walk.
          this.AttacheLinkLabelLogging(linkLabel);
        }          
        else if (control is TreeView)
        {
          // ツリービューの任意ノードクリック
          var treeView = (TreeView)control;
          treeView.AfterCheck += this.LogTreeViewCheckBoxAfterCheck;
        }
        else if (control is ComboBox)
        {
          // コンボボックスの任意コンポーネントの選択
          var comboBox = (ComboBox)control;
          comboBox.SelectedIndexChanged += this.ComboBoxSelectedIndexChanged;
        }
        else
        {
          // Panels, group boxes and all other controls are treated as containers; a control with
          // no children ends the recursion.
          this.AttachLogging(control.Controls);
        }
      }
    }

    /// <summary>
    /// リンクラベルのロギングを登録する
    /// </summary>
    /// <param name="linkLabel"></param>
    public void AttacheLinkLabelLogging(LinkLabel linkLabel)
    {
      linkLabel.LinkClicked += this.LogLinkLabelLinkClicked;
    }

    /// <summary>
    /// ボタンクリック時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    public void LogButtonClick(object sender, EventArgs eventArgs)
    {
      // The handlers cast sender with as and use it directly, so each must be subscribed only to
      // controls of its own type.
      Button button = sender as Button;
      this.Info("Button clicked Text:{0}, Name:{1}", button.Text, button.Name);
    }

    /// <summary>
    /// ラジオボタンチェック時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    public void LogRadioCheckedChanged(object sender, EventArgs eventArgs)
    {
      RadioButton radioButton = sender as RadioButton;
      // CheckedChanged fires both for the radio button being cleared and for the one being set, so
      // only the newly checked one is logged.
      if (radioButton.Checked)
      {
        this.Info("RadioButton Checked Changed Text:{0}, Name:{1}", radioButton.Text, radioButton.Name);
      }
    }

    /// <summary>
    /// チェックボックスチェック時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    public void LogCheckBoxCheckedChanged(object sender, EventArgs eventArgs)
    {
      var checkBox = sender as CheckBox;
      // Unlike radio buttons, check boxes log both states, as ON or OFF.
      if (checkBox.Checked)
      {
        this.Info("CheckBox ON  Text:{0}, Name:{1}", checkBox.Text, checkBox.Name);
      }
      else
      {
        this.Info("CheckBox OFF Text:{0}, Name:{1}", checkBox.Text, checkBox.Name);
      }
    }

    /// <summary>
    /// タブ切替時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void LogTabControlSelected(object sender, TabControlEventArgs e)
    {
      // The page is formatted through its ToString, together with its index and the action from
      // the event.
      this.Info("TabPage:{0}, TabIndex{1}, Action:{2}", e.TabPage, e.TabPageIndex, e.Action);
    }
    
    /// <summary>
    /// リンクラベルクリック時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void LogLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      LinkLabel linkLabel = sender as LinkLabel;
      this.Info("LinkLabel Clicked Text:{0}, Name:{1}", linkLabel.Text, linkLabel.Name);
    }

    /// <summary>
    /// ツリービューチェックボックスクリック時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void LogTreeViewCheckBoxAfterCheck(object sender, TreeViewEventArgs e)
    {
      // AfterCheck fires after the change, so Checked is the node's new state.
      this.Info("TreeView Node Click Text:{0}, Checkd:{1}", e.Node.Text, e.Node.Checked);
    }

    /// <summary>
    /// 任意のコンボボックスにおけるコンポーネント選択時のロギング
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
    {
      var cb = sender as ComboBox;
      // Logs the box's Text rather than its index.
      this.Info("ComboBox Name:{0}, Selected Name:{1}", cb.Name, cb.Text);
    }

    /// <summary>
    /// 例外時ロギングを出力する（必要に応じてメッセージボックスを表示する）
    /// </summary>
    /// <param name="level"></param>
    /// <param name="message"></param>
    /// <param name="title"></param>
    /// <param name="ex"></param>
    /// <param name="showMessageBox"></param>
    public void LoggingExceptionMessageBox(LogLevel level, string message, string title, System.Exception ex, bool showMessageBox)
    {
      // The entry is written before the box is shown, so it is logged even when no box appears.
      this.Log(level, message, ex);
      if (showMessageBox)
      {
        // ex must not be null when a box is shown, since its Message is appended on a new line;
        // level must be one of the seven levels in LEVEL2ICON or the lookup throws
        // KeyNotFoundException.
        MessageBox.Show(message + Environment.NewLine + ex.Message, title, MessageBoxButtons.OK, this.LEVEL2ICON[level]);
      }
    }
    
    /// <summary>
    /// 例外時ロギングを出力する
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ex"></param>
    /// <param name="showMessageBox"></param>
    public void LoggingExceptionMessageBox(string message, System.Exception ex, bool showMessageBox)
    {
      // Error level, with the Japanese name of Error as the caption.
      this.LoggingExceptionMessageBox(LogLevel.Error, message, this.LEVEL2JPLEVEL[LogLevel.Error], ex, showMessageBox);
    }

    /// <summary>
    /// 例外時ロギングを出力する（メッセージボックスは表示しない）
    /// </summary>
    /// <param name="message"></param>
    /// <param name="ex"></param>
    public void LoggingException(string message, System.Exception ex)
    {
      // Log only, at Error level; no box is shown.
      this.LoggingExceptionMessageBox(message, ex, false);
    }

    /// <summary>
    /// ロギングを出力しながらメッセージボックスを表示する
    /// </summary>
    /// <param name="level"></param>
    /// <param name="text"></param>
    /// <param name="caption"></param>
    /// <param name="buttons"></param>
    /// <param name="icon"></param>
    /// <returns></returns>
    public DialogResult LoggingMessageBox(LogLevel level, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      // Logs at any level but shows the caller's buttons and icon, and returns the user's answer,
      // so callers can branch on Yes or No.
      this.Log(level, text);
      return MessageBox.Show(text, caption, buttons, icon);
    }
    
    /// <summary>
    /// バリデート用のメッセージロギング（ユーザに知らせる場合なので警告が基本）
    /// </summary>
    /// <param name="text"></param>
    /// <param name="caption"></param>
    /// <returns></returns>
    public DialogResult ValidateLoggingMessageBox(string text, string caption)
    {
      // Validation messages are logged at Warn and shown with the warning icon and an OK button.
      return this.LoggingMessageBox(this.ValidateLogLevel, text, caption, MessageBoxButtons.OK, this.LEVEL2ICON[this.ValidateLogLevel]);
    }

    /// <summary>
    /// バリデート用のメッセージロギング（タイトルはレベル名）
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public DialogResult ValidateLoggingMessageBox(string text)
    {
      // Same as the two-argument form but with the Japanese Warn name as caption.
      return this.LoggingMessageBox(this.ValidateLogLevel, text, this.LEVEL2JPLEVEL[this.ValidateLogLevel], MessageBoxButtons.OK, this.LEVEL2ICON[this.ValidateLogLevel]);
    }

    /// <summary>
    /// バリデート用のメッセージロギング（ログ出力のみ）
    /// </summary>
    /// <param name="text"></param>
    public void ValidateLoggingMessage(string text)
    {
      // Writes the validation text at Warn without showing a box.
      this.Log(this.ValidateLogLevel, text);
    }


  }
}
