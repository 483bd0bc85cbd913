/* Stand-in for the Windows user32.dll and gdi32.dll functions that TALRONIX.Win32 calls
 * (SetWindowLong, ReleaseCapture, SendMessage, SetWindowRgn, CreateRoundRectRgn).
 * Mono has no user32.dll, and its gdi32.dll (libgdiplus) lacks CreateRoundRectRgn; TALRONIX.dll.config
 * maps both names to this library when not on Windows. It does no window work and returns the
 * values of a successful call. */

static int regions = 0;

int SetWindowLong(void *hWnd, int nIndex, int dwNewLong) { return dwNewLong; }

int ReleaseCapture(void) { return 1; }

int SendMessage(void *hWnd, int msg, int wParam, int lParam) { return 0; }

int SetWindowRgn(void *hWnd, int hRgn, int bRedraw) { return 1; }

/* Each call hands out a new non-zero region handle. */
int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h) { return ++regions; }
