/*
 * Stand-in for the Windows user32.dll on Linux, loaded by Mono as libuser32.so for
 * DllImport("user32.dll"). There is no Win32 window manager and no shop program's window here:
 * ShowWindow and SetForegroundWindow change nothing, and every SendMessage / SendMessageTimeout
 * is recorded as one line to the file named by WIN32_STUB_LOG (standard output when unset).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define WM_COPYDATA 0x004A

typedef struct
{
    uintptr_t dwData;
    uint32_t cbData;
    const char *lpData;
} COPYDATASTRUCT;

static void record(const char *call, void *hwnd, uint32_t msg, uintptr_t wparam, const COPYDATASTRUCT *cd)
{
    const char *path = getenv("WIN32_STUB_LOG");
    FILE *out = path != NULL ? fopen(path, "a") : stdout;
    if (out == NULL)
        return;
    fprintf(out, "%s hwnd=%p msg=0x%x wParam=0x%lx", call, hwnd, msg, (unsigned long)wparam);
    if (msg == WM_COPYDATA && cd != NULL)
    {
        /* The JSON spans several lines: line breaks and backslashes are escaped to keep one line. */
        fprintf(out, " dwData=%lu data=", (unsigned long)cd->dwData);
        for (const char *p = cd->lpData; p != NULL && *p; p++)
        {
            if (*p == '\n')
                fputs("\\n", out);
            else if (*p == '\r')
                fputs("\\r", out);
            else if (*p == '\\')
                fputs("\\\\", out);
            else
                fputc(*p, out);
        }
    }
    fputc('\n', out);
    if (out != stdout)
        fclose(out);
    else
        fflush(out);
}

int ShowWindow(void *hwnd, int cmd)
{
    return 1;
}

int SetForegroundWindow(void *hwnd)
{
    return 1;
}

intptr_t SendMessage(void *hwnd, uint32_t msg, uintptr_t wparam, intptr_t lparam)
{
    record("SendMessage", hwnd, msg, wparam, msg == WM_COPYDATA ? (const COPYDATASTRUCT *)lparam : NULL);
    return 0;
}

intptr_t SendMessageTimeout(void *hwnd, uint32_t msg, uintptr_t wparam, const COPYDATASTRUCT *lparam,
                            uint32_t flags, uint32_t timeout, uintptr_t *result)
{
    record("SendMessageTimeout", hwnd, msg, wparam, msg == WM_COPYDATA ? lparam : NULL);
    if (result != NULL)
        *result = 0;
    return 1;
}
