/*
 * Stand-in for Windows' user32.dll (not available on Mono/Linux), over X11.
 * Built as libuser32-stub.so and mapped by <dllmap dll="user32.dll" target="libuser32-stub.so"/> in
 * ReportWizard.exe.config. It holds only the entry points 002 ReportWizard calls at run time, through
 * the Win32API class it compiles from 004's BomEasySettingWizard/Common/WIN32API.cs:
 *
 * EnumWindows: calls the callback with each top-level window of the X server (the children of each
 *   screen's root window, in stacking order) as HWND, until the callback returns 0. Mono's WinForms
 *   makes such a frame window for every form without a parent, shown or not, with the form's client
 *   window (the id Mono gives as Form.Handle) as its only child, and marks the frame with
 *   WM_DELETE_WINDOW in WM_PROTOCOLS: for such a frame the HWND is that child, as on Windows, where
 *   EnumWindows yields the form's Handle; for any other window it is the X window's own id.
 * GetWindowThreadProcessId: the process id of the X client that made the window, from the X-Resource
 *   extension (XResQueryClientIds with XRES_CLIENT_ID_PID_MASK; Mono sets no _NET_WM_PID). Returns
 *   that id as the thread id too (a process's main thread on Linux); 0 and *procId = 0 when the window
 *   or its client's pid is unknown.
 * SendMessage: WM_CLOSE goes out as a WM_PROTOCOLS / WM_DELETE_WINDOW client message to the top-level
 *   window that holds hWnd, as a window manager sends it; Mono's WinForms hands it to the form's
 *   WndProc as WM_SYSCOMMAND (SC_CLOSE) and then WM_CLOSE, also for a form never shown. The X event
 *   is only queued, not waited on. Answers 0.
 *   LVM_GETHEADER answers the header window of a Mono ListView in Details view: Mono makes each
 *   control an X window (its whole window) holding one child, the client window whose id is the
 *   control's Handle and the HWnd of its messages. The list's header and its item area are mapped
 *   children of the list's client window, both at its top-left (0,0), the header stacked over the
 *   higher item area; the answer is the client window of the topmost mapped child at (0,0) that lies
 *   over a higher one there. Where none does (other views, HeaderStyle None: Mono then maps no
 *   header window), no header window is found and it answers 0. Any other message is not sent and
 *   answers 0.
 *
 * Each call opens its own connection to $DISPLAY (a call from an EnumWindows callback shares the
 * outer one). X errors on that connection (a window gone
 * meanwhile) fail the call instead of ending the process; errors on other connections go on to the
 * handler that was set before (Mono's).
 */
#include <stdint.h>
#include <stddef.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/extensions/XRes.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef void *HWND;
typedef intptr_t LRESULT;
typedef int (*EnumerateWindowsCallback)(HWND hWnd, int lParam);

#define WM_CLOSE 0x0010
#define LVM_GETHEADER 0x101F

static Display *own_display;
static int own_depth;
static int own_error;
static XErrorHandler previous_handler;

static int on_x_error(Display *dpy, XErrorEvent *ev)
{
  if (dpy == own_display)
  {
    own_error = ev->error_code;
    return 0;
  }
  return previous_handler ? previous_handler(dpy, ev) : 0;
}

/* A call made from inside another (GetWindowThreadProcessId from an EnumWindows callback) shares
 * the outer call's connection. */
static Display *open_display(void)
{
  if (own_depth == 0)
  {
    Display *dpy = XOpenDisplay(NULL);
    if (dpy == NULL)
      return NULL;
    own_display = dpy;
    previous_handler = XSetErrorHandler(on_x_error);
  }
  own_depth++;
  own_error = 0;
  return own_display;
}

static void close_display(Display *dpy)
{
  XSync(dpy, False);
  if (--own_depth > 0)
    return;
  XErrorHandler current = XSetErrorHandler(previous_handler);
  if (current != on_x_error)
    XSetErrorHandler(current);
  XCloseDisplay(dpy);
  own_display = NULL;
}

/* The only child of w (a Mono control's client window in its whole window), else w itself. */
static Window only_child(Display *dpy, Window w)
{
  Window root, parent, *children = NULL, result = w;
  unsigned int n = 0;
  if (XQueryTree(dpy, w, &root, &parent, &children, &n) && n == 1)
    result = children[0];
  if (children)
    XFree(children);
  return result;
}

/* The form's client window for a Mono form frame (see above), else the window itself. */
static Window form_window(Display *dpy, Window w)
{
  Atom delete_window = XInternAtom(dpy, "WM_DELETE_WINDOW", False);
  Atom *protocols = NULL;
  int count = 0, takes_delete = 0;
  if (XGetWMProtocols(dpy, w, &protocols, &count))
  {
    for (int i = 0; i < count; i++)
      takes_delete |= protocols[i] == delete_window;
    XFree(protocols);
  }
  if (!takes_delete)
    return w;
  return only_child(dpy, w);
}

/* The child of the root window that holds w (w itself when top-level); None when w is unknown. */
static Window top_level_window(Display *dpy, Window w)
{
  for (;;)
  {
    Window root, parent, *children = NULL;
    unsigned int n = 0;
    if (!XQueryTree(dpy, w, &root, &parent, &children, &n))
      return None;
    if (children)
      XFree(children);
    if (parent == root || parent == None)
      return w;
    w = parent;
  }
}

BOOL EnumWindows(EnumerateWindowsCallback lpEnumFunc, int lParam)
{
  Display *dpy = open_display();
  if (dpy == NULL)
    return 0;

  int go_on = 1;
  for (int screen = 0; go_on && screen < ScreenCount(dpy); screen++)
  {
    Window root, parent, *children = NULL;
    unsigned int count = 0;
    if (!XQueryTree(dpy, RootWindow(dpy, screen), &root, &parent, &children, &count))
      continue;
    for (unsigned int i = 0; go_on && i < count; i++)
      go_on = lpEnumFunc((HWND)(uintptr_t)form_window(dpy, children[i]), lParam) != 0;
    if (children)
      XFree(children);
  }
  close_display(dpy);
  return 1;
}

DWORD GetWindowThreadProcessId(HWND hWnd, DWORD *procId)
{
  DWORD pid = 0;
  Display *dpy = open_display();
  if (dpy != NULL)
  {
    XResClientIdSpec spec;
    spec.client = (XID)(uintptr_t)hWnd;
    spec.mask = XRES_CLIENT_ID_PID_MASK;
    long num_ids = 0;
    XResClientIdValue *ids = NULL;
    if (XResQueryClientIds(dpy, 1, &spec, &num_ids, &ids) == Success && own_error == 0)
    {
      for (long i = 0; i < num_ids; i++)
      {
        pid_t p = XResGetClientPid(&ids[i]);
        if (p > 0)
        {
          pid = (DWORD)p;
          break;
        }
      }
      XResClientIdsDestroy(num_ids, ids);
    }
    close_display(dpy);
  }
  if (procId)
    *procId = pid;
  return pid;
}

/* The client window of the list's header (see above); None when none is found. */
static Window header_window(Display *dpy, Window list)
{
  Window root, parent, *children = NULL, header = None;
  unsigned int n = 0;
  if (!XQueryTree(dpy, list, &root, &parent, &children, &n))
    return None;
  int highest_below = 0;
  for (unsigned int i = 0; i < n; i++)
  {
    XWindowAttributes a;
    if (!XGetWindowAttributes(dpy, children[i], &a) || a.map_state == IsUnmapped || a.x != 0 || a.y != 0)
      continue;
    if (a.height < highest_below)
      header = children[i];
    if (a.height > highest_below)
      highest_below = a.height;
  }
  if (children)
    XFree(children);
  return header == None ? None : only_child(dpy, header);
}

LRESULT SendMessage(HWND hWnd, int msg, intptr_t wp, intptr_t lp)
{
  (void)wp;
  (void)lp;
  if (msg == LVM_GETHEADER)
  {
    Display *dpy = open_display();
    if (dpy == NULL)
      return 0;
    Window header = header_window(dpy, (Window)(uintptr_t)hWnd);
    close_display(dpy);
    return (LRESULT)header;
  }
  if (msg != WM_CLOSE)
    return 0;

  Display *dpy = open_display();
  if (dpy == NULL)
    return 0;
  Window target = top_level_window(dpy, (Window)(uintptr_t)hWnd);
  if (target == None || own_error != 0)
  {
    close_display(dpy);
    return 0;
  }
  XEvent ev = {0};
  ev.xclient.type = ClientMessage;
  ev.xclient.window = target;
  ev.xclient.message_type = XInternAtom(dpy, "WM_PROTOCOLS", False);
  ev.xclient.format = 32;
  ev.xclient.data.l[0] = (long)XInternAtom(dpy, "WM_DELETE_WINDOW", False);
  ev.xclient.data.l[1] = CurrentTime;
  XSendEvent(dpy, target, False, NoEventMask, &ev);
  close_display(dpy);
  return 0;
}
