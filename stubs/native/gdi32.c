/*
 * Stand-in for the gdi32.dll and user32.dll functions that AltaRex.Win32 declares, for Mono off
 * Windows (App.config maps both DLL names to libwinstub.so). Not Windows GDI: it draws what the
 * callers ask for on the Graphics they hand in. Under Mono, Graphics.GetHdc() gives libgdiplus's
 * GpGraphics* and marks it busy; each drawing call releases it (GdipReleaseDC), draws with
 * libgdiplus's flat API and locks it again (GdipGetDC).
 * Pens, brushes and the stock objects live in a table here; a font handle is the GpFont* that Mono's
 * Font.ToHfont() returns. Lines are drawn pixel by pixel as GDI's cosmetic pens do (the end point is
 * left out); pen styles other than PS_NULL draw solid. Nothing copies from a window's screen: GetDC,
 * CreateCompatibleDC and CreateCompatibleBitmap hand out nothing, BitBlt and StretchBlt do nothing.
 */
#include <stdint.h>
#include <stdlib.h>

typedef int BOOL;
typedef struct { float X, Y, Width, Height; } RectF;
typedef struct { int left, top, right, bottom; } RECT;

int GdipGetDC(void *graphics, void **hdc);
int GdipReleaseDC(void *graphics, void *hdc);
int GdipCreateSolidFill(uint32_t argb, void **brush);
int GdipDeleteBrush(void *brush);
int GdipFillRectangleI(void *graphics, void *brush, int x, int y, int width, int height);
int GdipDrawString(void *graphics, const uint16_t *str, int length, const void *font,
	const RectF *layout, const void *format, const void *brush);
int GdipMeasureString(void *graphics, const uint16_t *str, int length, const void *font,
	const RectF *layout, const void *format, RectF *box, int *fitted, int *lines);
int GdipStringFormatGetGenericTypographic(void **format);

enum { OBJ_FREE, OBJ_PEN, OBJ_BRUSH, OBJ_FONT };
enum { PS_NULL = 5, TRANSPARENT = 1, OPAQUE = 2 };

typedef struct { int kind, color, width, style; void *brush; } Obj;	/* brush: GpBrush* of the colour */
typedef struct { void *hdc; Obj *pen, *brush; void *font; int textcolor, bkmode, x, y; } DcState;

#define NOBJ 10000	/* the GDI objects a Windows process may hold */
#define NDC 32
static Obj objs[NOBJ];	/* 0: black pen, 1: white brush, 2: system font (stock objects) */
static DcState dcs[NDC];
static int objNext, dcNext;

static uint32_t argb(int cr)
{
	return 0xFF000000u | (cr & 0xFF) << 16 | (cr & 0xFF00) | (cr >> 16 & 0xFF);
}

static Obj *obj_of(void *h)
{
	Obj *o = (Obj *)h;
	return (o >= objs && o < objs + NOBJ) ? o : NULL;
}

static Obj *obj_new(int kind, int color, int width, int style)
{
	int k, i;
	for (k = 0; k < NOBJ - 3; k++) {
		i = 3 + (objNext + k) % (NOBJ - 3);
		if (objs[i].kind == OBJ_FREE && GdipCreateSolidFill(argb(color), &objs[i].brush) == 0) {
			objs[i].kind = kind; objs[i].color = color; objs[i].width = width; objs[i].style = style;
			objNext = i - 2;
			return &objs[i];
		}
	}
	return NULL;
}

/* The state of a hdc, made with the stock objects the first time the hdc is seen. */
static DcState *dc(void *hdc)
{
	int i;
	DcState *d;
	if (!hdc)
		return NULL;
	if (!objs[0].kind) {
		objs[0].kind = OBJ_PEN; objs[0].width = 1; GdipCreateSolidFill(argb(0), &objs[0].brush);
		objs[1].kind = OBJ_BRUSH; objs[1].color = 0xFFFFFF; GdipCreateSolidFill(argb(0xFFFFFF), &objs[1].brush);
		objs[2].kind = OBJ_FONT;
	}
	for (i = 0; i < NDC; i++)
		if (dcs[i].hdc == hdc)
			return &dcs[i];
	d = &dcs[dcNext++ % NDC];
	d->hdc = hdc; d->pen = &objs[0]; d->brush = &objs[1]; d->font = NULL;
	d->textcolor = 0; d->bkmode = OPAQUE; d->x = d->y = 0;
	return d;
}

/* Drawing on the Graphics: release the hdc lock before, take it again after. */
static int unlock(void *hdc) { return hdc && GdipReleaseDC(hdc, hdc) == 0; }
static void relock(void *hdc) { void *h; GdipGetDC(hdc, &h); }

int SetBkMode(void *hdc, int mode)
{
	DcState *d = dc(hdc);
	int old;
	if (!d)
		return 0;
	old = d->bkmode;
	d->bkmode = mode;
	return old;
}

int SetTextColor(void *hdc, int cr)
{
	DcState *d = dc(hdc);
	int old;
	if (!d)
		return -1;	/* CLR_INVALID */
	old = d->textcolor;
	d->textcolor = cr;
	return old;
}

void *CreatePen(int style, int width, int cr) { return obj_new(OBJ_PEN, cr, width < 1 ? 1 : width, style); }
void *CreateSolidBrush(int cr) { return obj_new(OBJ_BRUSH, cr, 0, 0); }

void *SelectObject(void *hdc, void *h)
{
	DcState *d = dc(hdc);
	Obj *o = obj_of(h);
	void *old;
	if (!d || !h || (o && o->kind == OBJ_FREE))
		return NULL;
	if (o && o->kind == OBJ_PEN) {
		old = d->pen; d->pen = o;
	} else if (o && o->kind == OBJ_BRUSH) {
		old = d->brush; d->brush = o;
	} else {	/* a font: the stock one or a GpFont* from Font.ToHfont() */
		old = d->font ? d->font : (void *)&objs[2];
		d->font = (o && o->kind == OBJ_FONT) ? NULL : h;
	}
	return old;
}

BOOL DeleteObject(void *h)
{
	Obj *o = obj_of(h);
	int i;
	if (!o || o < objs + 3 || o->kind == OBJ_FREE)
		return 0;
	for (i = 0; i < NDC; i++)
		if (dcs[i].pen == o || dcs[i].brush == o)
			return 0;	/* still selected */
	GdipDeleteBrush(o->brush);
	o->kind = OBJ_FREE;
	return 1;
}

BOOL MoveToEx(void *hdc, int x, int y, void *ptOld)
{
	DcState *d = dc(hdc);
	if (!d)
		return 0;
	if (ptOld) {
		((int *)ptOld)[0] = d->x;
		((int *)ptOld)[1] = d->y;
	}
	d->x = x;
	d->y = y;
	return 1;
}

/* From the current point to (x, y), the end point left out. */
BOOL LineTo(void *hdc, int x, int y)
{
	DcState *d = dc(hdc);
	int dx, dy, sx, sy, err, e2, w, px, py;
	if (!d || !unlock(hdc))
		return 0;
	px = d->x; py = d->y;
	dx = abs(x - px); dy = -abs(y - py);
	sx = px < x ? 1 : -1; sy = py < y ? 1 : -1;
	err = dx + dy;
	w = d->pen->width;
	while (d->pen->style != PS_NULL && (px != x || py != y)) {
		GdipFillRectangleI(hdc, d->pen->brush, px - (w - 1) / 2, py - (w - 1) / 2, w, w);
		e2 = 2 * err;
		if (e2 >= dy) { err += dy; px += sx; }
		if (e2 <= dx) { err += dx; py += sy; }
	}
	relock(hdc);
	d->x = x;
	d->y = y;
	return 1;
}

int SetPixel(void *hdc, int x, int y, int cr)
{
	void *brush;
	if (!unlock(hdc))
		return -1;
	GdipCreateSolidFill(argb(cr), &brush);
	GdipFillRectangleI(hdc, brush, x, y, 1, 1);
	GdipDeleteBrush(brush);
	relock(hdc);
	return cr & 0xFFFFFF;
}

BOOL TextOutW(void *hdc, int x, int y, const uint16_t *s, int n)
{
	static void *format;
	DcState *d = dc(hdc);
	RectF at = { (float)x, (float)y, 0, 0 }, box;
	void *brush;
	if (!d || !d->font || !unlock(hdc))
		return 0;
	if (!format)
		GdipStringFormatGetGenericTypographic(&format);
	if (d->bkmode == OPAQUE && GdipMeasureString(hdc, s, n, d->font, &at, format, &box, NULL, NULL) == 0)
		GdipFillRectangleI(hdc, objs[1].brush, x, y, (int)(box.Width + 0.5f), (int)(box.Height + 0.5f));
	GdipCreateSolidFill(argb(d->textcolor), &brush);
	GdipDrawString(hdc, s, n, d->font, &at, format, brush);
	GdipDeleteBrush(brush);
	relock(hdc);
	return 1;
}

/* user32: FillRect and FrameRect with a brush; right and bottom lie outside the rectangle. */
int FillRect(void *hdc, const RECT *rc, void *hbr)
{
	Obj *o = obj_of(hbr);
	if (!o || o->kind != OBJ_BRUSH || !unlock(hdc))
		return 0;
	if (rc->right > rc->left && rc->bottom > rc->top)
		GdipFillRectangleI(hdc, o->brush, rc->left, rc->top, rc->right - rc->left, rc->bottom - rc->top);
	relock(hdc);
	return 1;
}

int FrameRect(void *hdc, const RECT *rc, void *hbr)
{
	Obj *o = obj_of(hbr);
	int w = rc->right - rc->left, h = rc->bottom - rc->top;
	if (!o || o->kind != OBJ_BRUSH || !unlock(hdc))
		return 0;
	if (w > 0 && h > 0) {
		GdipFillRectangleI(hdc, o->brush, rc->left, rc->top, w, 1);
		GdipFillRectangleI(hdc, o->brush, rc->left, rc->bottom - 1, w, 1);
		GdipFillRectangleI(hdc, o->brush, rc->left, rc->top, 1, h);
		GdipFillRectangleI(hdc, o->brush, rc->right - 1, rc->top, 1, h);
	}
	relock(hdc);
	return 1;
}

/* Copies from a window's screen: no window DC is handed out here. */
void *GetDC(void *hwnd) { return NULL; }
int ReleaseDC(void *hwnd, void *hdc) { return 0; }
void *CreateCompatibleDC(void *hdc) { return NULL; }
void *CreateCompatibleBitmap(void *hdc, int cx, int cy) { return NULL; }
BOOL DeleteDC(void *hdc) { return 0; }
BOOL BitBlt(void *hdcDest, int x, int y, int cx, int cy, void *hdcSrc, int xSrc, int ySrc, uint32_t rop) { return 0; }
BOOL StretchBlt(void *hdcDest, int xDest, int yDest, int wDest, int hDest,
	void *hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint32_t rop) { return 0; }
