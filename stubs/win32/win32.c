/*
 * Stand-in for the Windows-only user32 and comdlg32 calls that the controls library's file dialog makes
 * (FileOpenDialog in 003_A). There is no Windows window manager here: windows are records in a table,
 * and GetOpenFileName runs the dialog's hook as the system dialog would, without showing anything: init,
 * the user's answer, OK, destroy. The user's answer is VOICECHANGER_FILE_DIALOG, "file|type|entry": the file
 * name, the number of the file type chosen (a pair of the dialog's filter, 1 the first; another than the
 * preselected one is notified to the hook as the system dialog does) and the entry chosen in the list the
 * hook added. Parts left out, or the variable unset, keep what the dialog was opened with; an empty file
 * name is a cancel. Mono maps user32.dll and Comdlg32.dll to this library (Controls.dll.config).
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;
typedef int (*HOOK)(intptr_t, int, int, int);

#define MAX_WINDOWS 64
#define MAX_ITEMS 64
typedef struct {
	int used, parent, id;
	RECT rect;                 /* screen coordinates */
	char items[MAX_ITEMS][128];
	int data[MAX_ITEMS], count, cursel, font;
} WINDOW;
static WINDOW windows[MAX_WINDOWS];

static WINDOW *win(intptr_t h) { return h > 0 && h < MAX_WINDOWS && windows[h].used ? &windows[h] : 0; }

static intptr_t create(intptr_t parent, int id, int x, int y, int w, int h)
{
	for (int i = 1; i < MAX_WINDOWS; i++)
		if (!windows[i].used) {
			memset(&windows[i], 0, sizeof windows[i]);
			windows[i].used = 1; windows[i].parent = (int)parent; windows[i].id = id; windows[i].cursel = -1;
			WINDOW *p = win(parent);
			windows[i].rect.left = x + (p ? p->rect.left : 0); windows[i].rect.top = y + (p ? p->rect.top : 0);
			windows[i].rect.right = windows[i].rect.left + w; windows[i].rect.bottom = windows[i].rect.top + h;
			return i;
		}
	return 0;
}

intptr_t GetParent(intptr_t h) { WINDOW *w = win(h); return w ? w->parent : 0; }
int GetWindowRect(intptr_t h, RECT *r) { WINDOW *w = win(h); if (!w) return 0; *r = w->rect; return 1; }
int ScreenToClient(intptr_t h, POINT *p) { WINDOW *w = win(h); if (!w) return 0; p->x -= w->rect.left; p->y -= w->rect.top; return 1; }
int SetWindowPos(intptr_t h, int after, int x, int y, int cx, int cy, int flags)
{
	WINDOW *w = win(h); if (!w) return 0;
	int dx = x - w->rect.left, dy = y - w->rect.top;
	for (int i = 1; i < MAX_WINDOWS; i++)          /* children move with their parent */
		if (windows[i].used && windows[i].parent == h) {
			windows[i].rect.left += dx; windows[i].rect.right += dx; windows[i].rect.top += dy; windows[i].rect.bottom += dy;
		}
	w->rect.left = x; w->rect.top = y; w->rect.right = x + cx; w->rect.bottom = y + cy;
	return 1;
}
intptr_t CreateWindowEx(int ex, const char *cls, const char *name, unsigned style, int x, int y, int w, int h,
	intptr_t parent, int menu, int inst, int param) { return create(parent, menu, x, y, w, h); }
int SetWindowText(intptr_t h, const char *text) { return win(h) != 0; }   /* nothing here shows a window's text */
int DestroyWindow(intptr_t h) { WINDOW *w = win(h); if (!w) return 0; w->used = 0; return 1; }
intptr_t GetDlgItem(intptr_t dlg, int id)
{
	for (int i = 1; i < MAX_WINDOWS; i++) if (windows[i].used && windows[i].parent == dlg && windows[i].id == id) return i;
	return 0;
}

enum { WM_DESTROY = 0x2, WM_SETFONT = 0x30, WM_GETFONT = 0x31, WM_NOTIFY = 0x4E, WM_INITDIALOG = 0x110,
	CB_ADDSTRING = 0x143, CB_GETCURSEL = 0x147, CB_RESETCONTENT = 0x14B, CB_SETCURSEL = 0x14E,
	CB_GETITEMDATA = 0x150, CB_SETITEMDATA = 0x151, CDN_FILEOK = -606, CDN_TYPECHANGE = -607 };

static int send(intptr_t h, int msg, int wp, intptr_t lp)
{
	WINDOW *w = win(h); if (!w) return -1;
	switch (msg) {
	case WM_GETFONT: return w->font;
	case WM_SETFONT: w->font = wp; return 0;
	case CB_RESETCONTENT: w->count = 0; w->cursel = -1; return 0;
	case CB_ADDSTRING:
		if (w->count == MAX_ITEMS) return -1;
		strncpy(w->items[w->count], lp ? (const char *)lp : "", sizeof w->items[0] - 1);
		w->data[w->count] = 0;
		return w->count++;
	case CB_SETITEMDATA: if (wp < 0 || wp >= w->count) return -1; w->data[wp] = (int)lp; return 1;
	case CB_GETITEMDATA: return wp >= 0 && wp < w->count ? w->data[wp] : -1;
	case CB_SETCURSEL: w->cursel = wp >= 0 && wp < w->count ? wp : -1; return w->cursel;
	case CB_GETCURSEL: return w->cursel;
	}
	return 0;
}
int SendMessage(intptr_t h, int msg, int wp, intptr_t lp) { return send(h, msg, wp, lp); }

/* The fields of OPENFILENAME that the stand-in reads, in the layout the caller marshals. */
typedef struct {
	int lStructSize; intptr_t hwndOwner; int hInstance; char *lpstrFilter, *lpstrCustomFilter; int nMaxCustFilter;
	int nFilterIndex; char *lpstrFile; int nMaxFile; char *lpstrFileTitle; int nMaxFileTitle;
	char *lpstrInitialDir, *lpstrTitle; int Flags; short nFileOffset, nFileExtension; char *lpstrDefExt;
	int lCustData; HOOK lpfnHook; char *lpTemplateName; int pvReserved, dwReserved, flagsEx;
} OPENFILENAME;
typedef struct { int hwndFrom, idFrom, code; } NMHDR;
typedef struct { NMHDR hdr; OPENFILENAME *lpOFN; char *pszFile; } OFNOTIFY;

static int lastError;
int CommDlgExtendedError(void) { return lastError; }

/* Sends a notification to the hook. It lives below 2 GB: the hook takes its address as a 32-bit value. */
static void notify(HOOK hook, intptr_t inner, intptr_t dlg, int code, OPENFILENAME *ofn)
{
	OFNOTIFY *n = mmap(0, 4096, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
	if (n == MAP_FAILED) return;
	memset(n, 0, 4096); n->hdr.hwndFrom = (int)dlg; n->hdr.code = code; n->lpOFN = ofn; n->pszFile = ofn->lpstrFile;
	hook(inner, WM_NOTIFY, 0, (int)(intptr_t)n);
	munmap(n, 4096);
}

int GetOpenFileName(OPENFILENAME *ofn)
{
	lastError = 0;
	intptr_t dlg = create(0, 0, 0, 0, 600, 400);
	create(dlg, 0x441, 10, 330, 100, 20);      /* file type label */
	create(dlg, 0x470, 120, 330, 300, 20);     /* file type list */
	intptr_t inner = create(dlg, 0, 0, 0, 600, 320);
	HOOK hook = ofn->lpfnHook;
	hook(inner, WM_INITDIALOG, 0, (int)(intptr_t)ofn);
	char answer[1024] = "", *type = 0, *entry = 0;
	const char *given = getenv("VOICECHANGER_FILE_DIALOG");
	if (given) {
		strncpy(answer, given, sizeof answer - 1);
		if ((type = strchr(answer, '|'))) { *type++ = 0; if ((entry = strchr(type, '|'))) *entry++ = 0; }
		if ((int)strlen(answer) < ofn->nMaxFile) strcpy(ofn->lpstrFile, answer);
	}
	if (type && atoi(type) > 0 && atoi(type) != ofn->nFilterIndex) {
		ofn->nFilterIndex = atoi(type);
		notify(hook, inner, dlg, CDN_TYPECHANGE, ofn);
	}
	for (int i = 1; entry && i < MAX_WINDOWS; i++)     /* the list the hook added to the dialog */
		if (windows[i].used && windows[i].parent == dlg && windows[i].id == 0 && windows[i].count > 0)
			for (int k = 0; k < windows[i].count; k++) if (!strcmp(windows[i].items[k], entry)) windows[i].cursel = k;
	const char *name = ofn->lpstrFile ? ofn->lpstrFile : "";
	size_t len = strlen(name);
	while (len > 0 && name[len - 1] == ' ') len--;
	int ok = len > 0;
	if (ok) {
		notify(hook, inner, dlg, CDN_FILEOK, ofn);
		ofn->lpstrFile[len] = 0;        /* the padding the caller added is not part of the name */
	}
	hook(inner, WM_DESTROY, 0, 0);
	for (int i = 1; i < MAX_WINDOWS; i++) if (windows[i].used && (i == dlg || windows[i].parent == dlg)) windows[i].used = 0;
	return ok;
}
