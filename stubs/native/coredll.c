/* Stand-in for the phone's coredll.dll, built to libcoredll.so beside SDialer.exe.
   Every function the dialer imports answers neutrally (0, false or nothing), except those that
   report on standard output what the phone would do: CreateProcess, keybd_event and ShowWindow.
   SHGetSpecialFolderPath gives the phone's start-up folder, SetCapture/GetCapture keep a handle
   and Sleep sleeps. GetActiveWindow asks the X server (libX11) for the window that holds the
   input focus and answers its one child, which under Mono is the Form's Handle; else 0. */
#include <stdio.h>
#include <stdint.h>
#include <unistd.h>
#include <X11/Xlib.h>

typedef uint16_t wchar16;

static void *captured = 0;

/* Writes a UTF-16 string from the managed side as UTF-8. */
static void put_utf16(const wchar16 *s)
{
    if (!s)
        return;
    for (; *s; s++) {
        unsigned int c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (c < 0x80)
            putchar(c);
        else if (c < 0x800) {
            putchar(0xC0 | (c >> 6));
            putchar(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            putchar(0xE0 | (c >> 12));
            putchar(0x80 | ((c >> 6) & 0x3F));
            putchar(0x80 | (c & 0x3F));
        } else {
            putchar(0xF0 | (c >> 18));
            putchar(0x80 | ((c >> 12) & 0x3F));
            putchar(0x80 | ((c >> 6) & 0x3F));
            putchar(0x80 | (c & 0x3F));
        }
    }
}

int CreateProcess(const wchar16 *image, const wchar16 *cmdline, void *psaProcess, void *psaThread,
                  int inherit, int create, void *env, void *curdir, void *startinfo, void *pi)
{
    fputs("CreateProcess ", stdout);
    put_utf16(image);
    putchar(' ');
    put_utf16(cmdline);
    putchar('\n');
    fflush(stdout);
    return 1;
}

void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
    printf("keybd_event 0x%02X %d\n", vk, flags);
    fflush(stdout);
}

int ShowWindow(void *hwnd, unsigned int cmd)
{
    printf("ShowWindow %u\n", cmd);
    fflush(stdout);
    return 0;
}

int SHGetSpecialFolderPath(void *owner, wchar16 *path, int folder, int create)
{
    const char *startup = "\\Windows\\StartUp";
    int i;
    for (i = 0; startup[i]; i++)
        path[i] = (wchar16)startup[i];
    path[i] = 0;
    return 1;
}

void *SetCapture(void *hwnd)
{
    void *old = captured;
    captured = hwnd;
    return old;
}

void *GetCapture(void)
{
    return captured;
}

void *GetActiveWindow(void)
{
    static Display *display = 0;
    Window focus, root, parent, *children = 0, active = 0;
    unsigned int count = 0;
    int revert;
    if (!display && !(display = XOpenDisplay(0)))
        return 0;
    XGetInputFocus(display, &focus, &revert);
    if (focus != None && focus != PointerRoot && XQueryTree(display, focus, &root, &parent, &children, &count)) {
        if (count == 1)
            active = children[0];
        if (children)
            XFree(children);
    }
    return (void *)active;
}

void Sleep(int ms)
{
    usleep((useconds_t)ms * 1000);
}

void *FindWindowW(const char *cls, const char *name) { return 0; }
void *GetDesktopWindow(void) { return 0; }
int GetWindowText(void *hwnd, char *text, int max) { return 0; }
int SetForegroundWindow(void *hwnd) { return 0; }
void *SetActiveWindow(void *hwnd) { return 0; }
void *GetForegroundWindow(void) { return 0; }
int SetWindowPos(void *hwnd, int after, int x, int y, int cx, int cy, int flags) { return 0; }
void *GetWindow(void *hwnd, int cmd) { return 0; }
int AllKeys(int all) { return 0; }
int RegisterHotKey(void *hwnd, int id, unsigned int modifiers, unsigned int vk) { return 0; }
int GetAsyncKeyState(int vk) { return 0; }
int SipShowIM(int flag) { return 0; }
int UnregisterFunc1(unsigned int mode, unsigned int key) { return 0; }
int CloseHandle(void *handle) { return 0; }
