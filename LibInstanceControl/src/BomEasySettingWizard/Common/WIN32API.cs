/*
 * Declares Win32 interop for the wizard. user32 calls find, activate and inspect windows; shell32
 * calls run a folder-browse dialog, with the IMalloc COM interface used to free its results;
 * kernel32 calls attach to consoles and send control events. The contents are extern declarations,
 * enums, structs, a COM interface and delegates, and their layouts and values must match the
 * native definitions.
 */
namespace BomEasySettingWizard.Common
{

  using System;
  using System.Runtime.InteropServices;
  using System.Text;

  /// <summary>
  /// クラス名  ：APIを提供するクラス
  /// クラス概要：Win32API
  /// </summary>
  /// <remarks>
  /// システム名：Bom Easy Setting Wizard
  /// 更新内容：新規作成
  /// </remarks>
  internal class Win32API
  {
    /// <summary>
    /// EnumWindows calls this once per top-level window with the lParam it was given, and returning
    /// zero stops the enumeration. The delegate instance must stay referenced until EnumWindows
    /// returns.
    /// </summary>
    public delegate int EnumerateWindowsCallback(IntPtr hWnd, int lParam);

    [DllImport("user32.dll")]
    public static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

    /// <summary>ListView のヘッダー コントロールのハンドルを取得するメッセージ</summary>
    public const int LVM_GETHEADER = 0x101F;

    ///-------------------------------------------------------------------
    /// <summary>指定したウィンドウのクライアント領域の座標を取得する</summary>
    /// <param name="hWnd">ウィンドウのハンドル</param>
    /// <param name="lpRect">クライアント領域の座標が格納されるRECT構造体</param>
    /// <returns>成功=true,失敗=false</returns>
    ///-------------------------------------------------------------------
    [DllImport("user32.dll")]
    public static extern bool GetClientRect(IntPtr hWnd, out RECT32 lpRect);

    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    public static extern bool IsIconic(IntPtr hWnd);

    /// <summary>
    /// Returns the id of the thread that created the window and writes the owning process id into
    /// procId.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern UInt32 GetWindowThreadProcessId(IntPtr hWnd, ref UInt32 procId);

    [DllImport("user32.dll")]
    public static extern int EnumWindows(EnumerateWindowsCallback lpEnumFunc, int lParam);

    /// <summary>
    /// The values match the Windows CTRL_*_EVENT codes, which is why 3 and 4 are skipped.
    /// GenerateConsoleCtrlEvent takes this enum directly.
    /// </summary>
    public enum XConsoleEvent
    {
      CTRL_C = 0,
      CTRL_BREAK = 1,
      CTRL_CLOSE = 2,
      CTRL_LOGOFF = 5,
      CTRL_SHUTDOWN = 6
    }

    /// <summary>
    /// Four ints in native RECT order. From GetClientRect, right and bottom equal the width and
    /// height because the client origin is 0,0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT32
    {
      public int left;
      public int top;
      public int right;
      public int bottom;
    }

    /// <summary>
    /// クラス名  ：Shell32
    /// クラス概要：Shell32
    /// </summary>
    /// <remarks>
    /// システム名：Bom Easy Setting Wizard
    /// 更新内容：新規作成
    /// </remarks>
    public class Shell32
    {
      public delegate int BFFCALLBACK(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);

      [Flags]
      public enum BffStyles
      {
        RestrictToFilesystem = 0x0001,
        RestrictToDomain = 0x0002,
        RestrictToSubfolders = 0x0008,
        ShowTextBox = 0x0010,
        ValidateSelection = 0x0020,
        NewDialogStyle = 0x0040,
        BrowseForComputer = 0x1000,
        BrowseForPrinter = 0x2000,
        BrowseForEverything = 0x4000,
      }

      /// <summary>
      /// Field order and sizes follow the native BROWSEINFO, so moving a field would misalign what
      /// SHBrowseForFolder reads. pszDisplayName is a raw pointer, so the caller must supply its
      /// own character buffer.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, Pack = 8)]
      public struct BROWSEINFO
      {
        public IntPtr hwndOwner;
        public IntPtr pidlRoot;
        public IntPtr pszDisplayName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszTitle;
        public int ulFlags;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public BFFCALLBACK lpfn;
        public IntPtr lParam;
        public int iImage;
      }

      /// <summary>
      /// SHGetMallocを呼び出すためのインポート (リソース解放用のIMallocを取得するのに使う)
      /// </summary>
      /// <param name="ppMalloc"></param>
      /// <returns></returns>
      [DllImport("Shell32.dll")]
      public static extern int SHGetMalloc(out IMalloc ppMalloc);

      [DllImport("Shell32.dll")]
      public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

      /// <summary>
      /// Path needs room for a full path, MAX_PATH or 260 characters, before the call. The function
      /// writes the path into it and returns nonzero on success.
      /// </summary>
      [DllImport("Shell32.dll")]
      public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);

      [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
      public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO bi);
    }

    /// <summary>
    /// The GUID is the IMalloc interface id, and the method order must match its vtable.
    /// PreserveSig keeps raw return values instead of turning HRESULTs into exceptions.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("00000002-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMalloc
    {
      [PreserveSig]
      IntPtr Alloc([In] Int32 cb);

      [PreserveSig]
      IntPtr Realloc([In] IntPtr pv, [In] Int32 cb);

      [PreserveSig]
      void Free([In] IntPtr pv);

      [PreserveSig]
      Int32 GetSize([In] IntPtr pv);

      [PreserveSig]
      Int32 DidAlloc(IntPtr pv);

      [PreserveSig]
      void HeapMinimize();
    }

    /// <summary>
    /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error after a false
    /// return.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool GenerateConsoleCtrlEvent(XConsoleEvent sigevent, int dwProcessGroupId);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool FreeConsole();

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool AttachConsole(int dwProcessId);

    /// <summary>
    /// Returns the number of processes attached to the console. If that number exceeds
    /// dwProcessCount, the array was too small for the full list.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern int GetConsoleProcessList([In, Out] int[] lpdwProcessList, int dwProcessCount);

  }

  /// <summary>
  /// ウィンドウ メッセージ
  /// </summary>
  internal enum WM
  {
    RBUTTONDOWN = 0x0204
  }

  /// <summary>
  /// ListView メッセージ
  /// </summary>
  internal enum LVM
  {
    GETHEADER = 0x101F
  }
}
