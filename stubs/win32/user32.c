/* Stand-in for the Windows user32.dll, built as libuser32.dll.so for Mono: a plain desktop with
   one English keyboard layout. SetForegroundWindow sets the window that GetForegroundWindow
   returns (none at first); posting or sending messages, pressing keys and releasing capture
   report success and change nothing; window texts and class names are empty. */
#include <stdint.h>
#include <stddef.h>

static void *foreground = NULL;

void *GetForegroundWindow(void) { return foreground; }

int SetForegroundWindow(void *hWnd) { foreground = hWnd; return 1; }

uint32_t GetWindowThreadProcessId(void *hWnd, uint32_t *processId)
{
    if (processId != NULL)
        *processId = 0;
    return 0;
}

void *GetKeyboardLayout(uint32_t threadId) { return (void *)(intptr_t)0x04090409; }

int PostMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam) { return 1; }

intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }

int ReleaseCapture(void) { return 1; }

void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extraInfo) { }

int GetWindowTextLength(void *hWnd) { return 0; }

int GetWindowText(void *hWnd, uint16_t *text, int maxCount)
{
    if (text != NULL && maxCount > 0)
        text[0] = 0;
    return 0;
}

int GetClassName(void *hWnd, uint16_t *className, int maxCount)
{
    if (className != NULL && maxCount > 0)
        className[0] = 0;
    return 0;
}
