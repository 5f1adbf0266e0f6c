/* Stand-in for Windows' user32.dll, which Mono loads as libuser32.so for the console's
   [DllImport("user32.dll")] SetForegroundWindow. There is no window manager here to hand the
   foreground to, and the caller has already made the window visible, so it only reports success. */
int SetForegroundWindow(void* hWnd)
{
    return 1;
}
