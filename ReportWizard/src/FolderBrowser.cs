/*
 * Wraps the shell folder-browse dialog. A caller sets StartLocation and option bits, calls
 * ShowDialog, and on OK reads DirectoryPath and DisplayPath. ShowDialog resolves the start folder
 * to an item ID list and builds a BROWSEINFO with an unmanaged display-name buffer. It runs the
 * dialog, converts the returned ID list to a path, and frees both ID lists through the shell
 * allocator. Option bits live in publicOptions, changed through SetOptionField and OnlyFilesystem,
 * and are ORed with privateOptions when the dialog is shown. The results stay in fields after the
 * call and are overwritten only by a later successful selection.
 */
using System;
using System.Security;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;
using System.Text;
using System.Runtime.InteropServices;

namespace ReportWizard
{
    /// <summary>
    /// フォルダ選択ダイアログ
    /// </summary>
    class FolderBrowser
    {
        /// <summary>
        /// Shell系のAPIラッパクラス
        /// </summary>
        static class Win32API
        {
            /// <summary>
            /// Win32API用IMalloc
            /// </summary>
            [ComImport]
            [Guid("00000002-0000-0000-C000-000000000046")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            public interface IMalloc
            {
                /// <summary>
                /// IMalloc.Alloc
                /// </summary>
                [PreserveSig()]
                [return: MarshalAs(UnmanagedType.SysUInt)]
                UInt32 Alloc([In, MarshalAs(UnmanagedType.U4)] Int32 cb);

                /// <summary>
                /// IMalloc.Realloc
                /// </summary>
                [PreserveSig()]
                [return: MarshalAs(UnmanagedType.SysUInt)]
                UInt32 Realloc([In, MarshalAs(UnmanagedType.SysUInt)] UInt32 pv, [In, MarshalAs(UnmanagedType.U4)] Int32 cb);

                /// <summary>
                /// IMalloc.Free
                /// </summary>
                [PreserveSig()]
                [return: MarshalAs(UnmanagedType.U4)]
                Int32 Free([In, MarshalAs(UnmanagedType.SysUInt)] IntPtr pv);

                /// <summary>
                /// IMalloc.GetSize
                /// </summary>
                [PreserveSig()]
                [return: MarshalAs(UnmanagedType.SysUInt)]
                UInt32 GetSize([In, MarshalAs(UnmanagedType.SysUInt)] IntPtr pv);

                /// <summary>
                /// IMalloc.DidAlloc
                /// </summary>
                [PreserveSig()]
                [return: MarshalAs(UnmanagedType.I4)]
                Int32 DidAlloc(IntPtr pv);

                /// <summary>
                /// IMalloc.HeapMinimize
                /// </summary>
                void HeapMinimize();
            }

            /// <summary>
            /// Win32API
            /// </summary>
            public class Shell32
            {
                /// <summary>
                /// SHBrowseForFolder
                /// </summary>
                [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Auto)]
                public static extern IntPtr SHBrowseForFolder([In] ref BROWSEINFO lpbi);

                /// <summary>
                /// SHGetMalloc
                /// </summary>
                [DllImport("shell32.dll")]
                public static extern int SHGetMalloc(out IMalloc ppMalloc);

                /// <summary>
                /// SHGetSpecialFolderLocation
                /// </summary>
                [DllImport("shell32.dll", SetLastError = true, CharSet = CharSet.Auto)]
                public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, Int32 nFolder, out IntPtr ppidl);

                /// <summary>
                /// SHGetPathFromIDList
                /// </summary>
                [DllImport("shell32.dll", CharSet = CharSet.Auto)]
                public static extern int SHGetPathFromIDList(IntPtr pidl, [Out]StringBuilder pszPath);

                /// <summary>
                /// BROWSEINFO
                /// </summary>
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
                public struct BROWSEINFO
                {
                    /// <summary>
                    /// HandleRef
                    /// </summary>
                    public IntPtr hwndOwner;

                    /// <summary>
                    /// root
                    /// </summary>
                    public IntPtr pidlRoot;

                    /// <summary>
                    /// displayName
                    /// </summary>
                    public IntPtr pszDisplayName;

                    /// <summary>
                    /// windowTitle
                    /// </summary>
                    public String lpszTitle;

                    /// <summary>
                    /// flags
                    /// </summary>
                    public Int32 ulFlags;

                    /// <summary>
                    /// callbackFunction
                    /// </summary>
                    public IntPtr lpfn;

                    /// <summary>
                    /// callbackData
                    /// </summary>
                    public Int32 lParam;

                    /// <summary>
                    /// image
                    /// </summary>
                    public IntPtr iImage;
                }
            }

            /// <summary>
            /// GetActiveWindow
            /// </summary>
            [DllImport("User32", SetLastError = true, CharSet = CharSet.Auto)]
            public static extern IntPtr GetActiveWindow();
        }

        /// <summary>
        /// フォルダID
        /// </summary>
        public enum FolderID
        {
            /// <summary>デスクトップ</summary>
            Desktop = 0,
            /// <summary>プリンタフォルダ</summary>
            Printers = 4,
            /// <summary>"マイ ドキュメント"フォルダ</summary>
            MyDocuments = 5,
            /// <summary>お気に入り</summary>
            Favorites = 6,
            /// <summary>最近使ったファイル</summary>
            Recent = 8,
            /// <summary>"送る"フォルダ</summary>
            SendTo = 9,
            /// <summary>スタートメニュー</summary>
            StartMenu = 11,
            /// <summary>マイ コンピュータ</summary>
            MyComputer = 17,
            /// <summary>*ネットワーク コンピュータへのショートカット</summary>
            NetworkNeighborhood = 18,
            /// <summary>テンプレート</summary>
            Templates = 21,
            /// <summary>"マイ ピクチャ"フォルダ</summary>
            MyPictures = 39,
            /// <summary>[ネットワーク接続] フォルダ</summary>
            NetAndDialUpConnections = 49,
        }

        /// <summary>
        /// フォルダブラウザオプション
        /// </summary>
        public sealed class FolderBrowserOptions
        {
            /// <summary>
            /// Private constructor: the class only holds constants and is never instantiated.
            /// </summary>
            private FolderBrowserOptions()
            {
            }

            /// <summary>
            /// ブラウズフォルダオプション.新しいダイアログスタイル
            /// </summary>
            public const int NewDialogStyle = 0x40;
        }

        /// <summary>ブラウズフォルダオプション.ファイルシステムのディレクトリのみ返す</summary>
        public const int BIF_RETURNONLYFSDIRS = 0x0001;
        /// <summary>ブラウズフォルダオプション.ドメインより下のネットワークフォルダを含めない</summary>
        public const int BIF_DONTGOBELOWDOMAIN = 0x0002;
        /// <summary>ブラウズフォルダオプション.新しいダイアログスタイル</summary>
        public const int BIF_NEWDIALOGSTYLE = FolderBrowserOptions.NewDialogStyle;

        /// <summary>
        /// 最大パス長
        /// </summary>
        static readonly int MAX_PATH = 260; // = Windows.MAX_PATH

        /// <summary>
        /// ブラウズフォルダオプション
        /// </summary>
        private int publicOptions = 67;

        /// <summary>
        /// 内部用ブラウズフォルダオプション
        /// </summary>
        private int privateOptions;

        /// <summary>
        /// フォルダ選択ダイアログの説明
        /// </summary>
        private string descriptionText = "";

        /// <summary>
        /// 開始位置(どのフォルダを起点に開くか 基本デスクトップ)
        /// </summary>
        private FolderID startLocation;

        /// <summary>
        /// 指定パス
        /// </summary>
        private string directoryPath = String.Empty;

        /// <summary>
        /// 画面表示パス
        /// </summary>
        private string displayPath = String.Empty;

        /// <summary>
        /// Shellのメモリアロケータを取得
        /// </summary>
        /// <returns>IMalloc</returns>
        static Win32API.IMalloc GetSHMalloc()
        {
            // The out parameter receives the shell allocator. The returned status is ignored, so
            // the caller gets whatever the call wrote.
            Win32API.IMalloc iMalloc;
            Win32API.Shell32.SHGetMalloc(out iMalloc);
            return iMalloc;
        }

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <returns>ダイアログ結果</returns>
        public DialogResult ShowDialog()
        {
            // A null owner makes the overload below fall back to the active window.
            return ShowDialog(null);
        }

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <param name="owner">ダイアログ</param>
        /// <returns>ダイアログ結果</returns>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            IntPtr pidlRoot = IntPtr.Zero;
            IntPtr hwndOwner;
            if (owner != null)
            {
                // The owner's handle parents the dialog.
                hwndOwner = owner.Handle;
            }
            else
            {
                // Without an owner, the dialog is parented to the active window of the calling
                // thread. That handle is zero if the thread has no active window.
                hwndOwner = Win32API.GetActiveWindow();
            }

            // Turns the FolderID value into an ID list that roots the dialog, so only that folder
            // and the folders below it appear. The status code is ignored; a zero ID list means
            // failure, and the method returns Cancel without showing anything.
            Win32API.Shell32.SHGetSpecialFolderLocation(hwndOwner, (Int32)this.startLocation, out pidlRoot);
            if (pidlRoot == IntPtr.Zero)
            {
                return DialogResult.Cancel;
            }

            // For example, the default 67 with no private bits gives 67.
            int options = this.publicOptions | this.privateOptions;

            // MTAスレッドの時は新しいダイアログスタイルを使用しない
            if ((options & FolderBrowserOptions.NewDialogStyle) != 0 &&
                (Application.OleRequired() == System.Threading.ApartmentState.MTA))
            {
                // Clears only the NewDialogStyle bit. Application.OleRequired initialises OLE on
                // this thread if needed and reports its apartment state. For example, 67 on an MTA
                // thread becomes 67 & ~0x40 = 3.
                options &= ~FolderBrowserOptions.NewDialogStyle;
            }

            IntPtr pidlRet = IntPtr.Zero;
            Win32API.Shell32.BROWSEINFO bi;
            IntPtr pszDisplayName;
            try
            {
                bi = new Win32API.Shell32.BROWSEINFO();
                // Buffer the dialog fills with the chosen item's display name. It is allocated on
                // every call and freed on both the cancel path and the success path.
                pszDisplayName = Marshal.AllocHGlobal(MAX_PATH * Marshal.SystemDefaultCharSize);
                bi.pidlRoot = pidlRoot;
                bi.hwndOwner = hwndOwner;
                bi.pszDisplayName = pszDisplayName;
                bi.lpszTitle = this.descriptionText;
                bi.ulFlags = options;

                // Blocks until the user closes the dialog. A zero result means the user cancelled.
                pidlRet = Win32API.Shell32.SHBrowseForFolder(ref bi);
                if (pidlRet == IntPtr.Zero)
                {
                    // The buffer is freed here because this early return skips the later free. The
                    // finally block still releases pidlRoot.
                    Marshal.FreeHGlobal(pszDisplayName);
                    return DialogResult.Cancel;
                }

                StringBuilder sb = new StringBuilder(MAX_PATH);

                // A nonzero result means the ID list maps to a file-system path. For folders with
                // no such path the call fails, and directoryPath keeps its previous value.
                if (Win32API.Shell32.SHGetPathFromIDList(pidlRet, sb) != 0)
                {
                    this.directoryPath = sb.ToString();
                }

                if (pszDisplayName != IntPtr.Zero)
                {
                    // The display name is the item's shown name, not its full path.
                    this.displayPath = Marshal.PtrToStringAuto(pszDisplayName);
                }

                Marshal.FreeHGlobal(pszDisplayName);
            }
            finally
            {
                // Runs on every exit after pidlRoot was obtained. pidlRoot is always released, and
                // pidlRet only when the dialog returned one. Both lists belong to the caller and
                // go back through the shell allocator.
                Win32API.IMalloc malloc = GetSHMalloc();
                malloc.Free(pidlRoot);
                if (pidlRet != IntPtr.Zero)
                {
                    malloc.Free(pidlRet);
                }
            }

            // OK is returned whenever the user picked an item, even if no file-system path could
            // be obtained.
            return DialogResult.OK;
        }

        /// <summary>
        /// オプションセット
        /// </summary>
        /// <param name="mask">対象オプション</param>
        /// <param name="turnOn">ONにするか否か</param>
        public void SetOptionField(int mask, bool turnOn)
        {
            // mask may hold several bits, and all of them are switched together. For example,
            // SetOptionField(0x40, false) turns 67 into 3, and setting it again gives 67.
            if (turnOn)
            {
                this.publicOptions |= mask;
            }
            else
            {
                this.publicOptions &= (~mask);
            }
        }

        /// <summary>
        /// ファイルシステムのディレクトリ取得フラグ
        /// </summary>
        [DefaultValue(true)]
        [Category("Navigation")]
        [Description("Only return file system directories. If the user selects folders that are not part of the file system, the OK button is unavailable.")]
        public Boolean OnlyFilesystem
        {
            // Reads bit 0x01 of publicOptions. The initial value 67 has this bit set, which
            // matches the DefaultValue of true.
            get { return ((this.publicOptions & BIF_RETURNONLYFSDIRS) != 0); }
            set { this.SetOptionField(BIF_RETURNONLYFSDIRS, value); }
        }

        /// <summary>
        /// FolderID取得
        /// </summary>
        [DefaultValue(typeof(FolderID), "0")]
        [Category("Navigation")]
        [Description("Location of the root folder from which to start browsing. Only the specified folder and any folders beneath it in the namespace hierarchy appear in the dialog box.")]
        public FolderID StartLocation
        {
            // Defaults to Desktop (0), because the field is never initialised.
            get { return this.startLocation; }
            set
            {
                // The demand throws a SecurityException when the call stack lacks full window
                // permission, and then the start location is left unchanged.
                new UIPermission(UIPermissionWindow.AllWindows).Demand();
                this.startLocation = value;
            }
        }

        /// <summary>
        /// 指定パス取得
        /// </summary>
        [Category("Navigation")]
        [Description("Full path to the folder slected by the user.")]
        public string DirectoryPath
        {
            // Empty until a dialog returns a file-system path. After that it keeps the last
            // successful result.
            get { return this.directoryPath; }
        }

        /// <summary>
        /// 画面表示パス取得
        /// </summary>
        [Category("Navigation")]
        [Description("Display path to the selected by the user.")]
        public string DisplayPath
        {
            // Set from the display-name buffer on every successful ShowDialog. It is empty until
            // the first one.
            get { return this.displayPath; }
        }
    }
}
