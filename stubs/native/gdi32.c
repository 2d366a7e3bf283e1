/*
 * Stand-in for the gdi32.dll and user32.dll functions that AltaRex.Win32 declares, for Mono off
 * Windows (App.config maps both DLL names to libwinstub.so). Not Windows GDI: it draws what the
 * callers ask for on the Graphics they hand in. Under Mono, Graphics.GetHdc() gives libgdiplus's
 * GpGraphics* and marks it busy; each drawing call releases it (GdipReleaseDC), draws with
 * libgdiplus's flat API and locks it again (GdipGetDC).
 * Pens, brushes and the stock objects live in a table here; a font handle is the GpFont* that Mono's
 * Font.ToHfont() returns. Lines are drawn pixel by pixel as GDI's cosmetic pens do (the end point is
 * left out); pen styles other than PS_NULL draw solid.
 * Copies from a window's screen (the zoom window): under Mono's X11 driver a control's Handle is its X
 * window, so GetDC gives a DC of that window on a connection of our own to $DISPLAY, BitBlt reads its
 * pixels with XGetImage (a 24-bit TrueColor visual) into a memory DC's bitmap (a libgdiplus GpBitmap
 * from CreateCompatibleBitmap), and StretchBlt draws that bitmap on a Graphics, nearest-neighbour.
 */
#include <stdint.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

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
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
int GdipDisposeImage(void *image);
int GdipBitmapSetPixel(void *bitmap, int x, int y, uint32_t argb);
int GdipGetInterpolationMode(void *graphics, int *mode);
int GdipSetInterpolationMode(void *graphics, int mode);
int GdipGetPixelOffsetMode(void *graphics, int *mode);
int GdipSetPixelOffsetMode(void *graphics, int mode);
int GdipDrawImageRectRectI(void *graphics, void *image, int dstx, int dsty, int dstwidth, int dstheight,
	int srcx, int srcy, int srcwidth, int srcheight, int srcUnit, const void *attributes, void *callback,
	void *data);

enum { OBJ_FREE, OBJ_PEN, OBJ_BRUSH, OBJ_FONT, OBJ_BITMAP };
enum { PS_NULL = 5, TRANSPARENT = 1, OPAQUE = 2 };
enum { PixelFormat32bppARGB = 0x26200A, UnitPixel = 2, InterpolationModeNearestNeighbor = 5, PixelOffsetModeHalf = 4 };

/* brush: GpBrush* of the colour; a bitmap's GpBitmap* (width x height) */
typedef struct { int kind, color, width, style, height; void *brush; } Obj;
typedef struct { void *hdc; Obj *pen, *brush; void *font; int textcolor, bkmode, x, y; } DcState;
/* A DC of GetDC (window: its X window) or of CreateCompatibleDC (window 0, bitmap: the one selected). */
typedef struct { int used; Window window; Obj *bitmap; } XDc;

#define NOBJ 10000	/* the GDI objects a Windows process may hold */
#define NDC 32
static Obj objs[NOBJ];	/* 0: black pen, 1: white brush, 2: system font (stock objects) */
static DcState dcs[NDC];
static int objNext, dcNext;
static XDc xdcs[NDC];
static Display *display;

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

static XDc *xdc_of(void *h)
{
	XDc *x = (XDc *)h;
	return (x >= xdcs && x < xdcs + NDC && x->used) ? x : NULL;
}

static XDc *xdc_new(Window window)
{
	int i;
	for (i = 0; i < NDC; i++)
		if (!xdcs[i].used) {
			xdcs[i].used = 1; xdcs[i].window = window; xdcs[i].bitmap = NULL;
			return &xdcs[i];
		}
	return NULL;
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
	DcState *d;
	Obj *o = obj_of(h);
	XDc *x = xdc_of(hdc);
	void *old;
	if (x) {	/* a memory DC takes a bitmap */
		if (!o || o->kind != OBJ_BITMAP)
			return NULL;
		old = x->bitmap;
		x->bitmap = o;
		return old;
	}
	d = dc(hdc);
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
		if (dcs[i].pen == o || dcs[i].brush == o || (xdcs[i].used && xdcs[i].bitmap == o))
			return 0;	/* still selected */
	if (o->kind == OBJ_BITMAP)
		GdipDisposeImage(o->brush);
	else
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

/* Copies from a window's screen. */
void *GetDC(void *hwnd)
{
	if (!display)
		display = XOpenDisplay(NULL);
	return display && hwnd ? xdc_new((Window)hwnd) : NULL;
}

int ReleaseDC(void *hwnd, void *hdc)
{
	XDc *x = xdc_of(hdc);
	if (!x || !x->window)
		return 0;
	x->used = 0;
	return 1;
}

void *CreateCompatibleDC(void *hdc) { return xdc_new(0); }

BOOL DeleteDC(void *hdc)
{
	XDc *x = xdc_of(hdc);
	if (!x || x->window)
		return 0;
	x->used = 0;
	return 1;
}

void *CreateCompatibleBitmap(void *hdc, int cx, int cy)
{
	int i;
	for (i = 3; i < NOBJ; i++)
		if (objs[i].kind == OBJ_FREE) {
			if (GdipCreateBitmapFromScan0(cx, cy, 0, PixelFormat32bppARGB, NULL, &objs[i].brush) != 0)
				return NULL;
			objs[i].kind = OBJ_BITMAP; objs[i].width = cx; objs[i].height = cy;
			return &objs[i];
		}
	return NULL;
}

/* From a window DC into a memory DC's bitmap, clipped to the window and to the screen (XGetImage
   refuses a rectangle that lies outside either). */
BOOL BitBlt(void *hdcDest, int x, int y, int cx, int cy, void *hdcSrc, int xSrc, int ySrc, uint32_t rop)
{
	XDc *dst = xdc_of(hdcDest), *src = xdc_of(hdcSrc);
	XWindowAttributes attr;
	XImage *img;
	Window child;
	int rx, ry, x0, y0, x1, y1, i, j;
	if (!dst || !dst->bitmap || !src || !src->window || !XGetWindowAttributes(display, src->window, &attr)
		|| attr.map_state != IsViewable
		|| !XTranslateCoordinates(display, src->window, attr.root, 0, 0, &rx, &ry, &child))
		return 0;
	x0 = xSrc; y0 = ySrc; x1 = xSrc + cx; y1 = ySrc + cy;
	if (x0 < 0) x0 = 0;
	if (y0 < 0) y0 = 0;
	if (x0 < -rx) x0 = -rx;
	if (y0 < -ry) y0 = -ry;
	if (x1 > attr.width) x1 = attr.width;
	if (y1 > attr.height) y1 = attr.height;
	if (x1 > WidthOfScreen(attr.screen) - rx) x1 = WidthOfScreen(attr.screen) - rx;
	if (y1 > HeightOfScreen(attr.screen) - ry) y1 = HeightOfScreen(attr.screen) - ry;
	if (x1 > xSrc + dst->bitmap->width - x) x1 = xSrc + dst->bitmap->width - x;
	if (y1 > ySrc + dst->bitmap->height - y) y1 = ySrc + dst->bitmap->height - y;
	if (x1 <= x0 || y1 <= y0)
		return 1;
	img = XGetImage(display, src->window, x0, y0, x1 - x0, y1 - y0, AllPlanes, ZPixmap);
	if (!img)
		return 0;
	for (j = 0; j < y1 - y0; j++)
		for (i = 0; i < x1 - x0; i++)
			GdipBitmapSetPixel(dst->bitmap->brush, x + x0 - xSrc + i, y + y0 - ySrc + j,
				0xFF000000u | (XGetPixel(img, i, j) & 0xFFFFFF));
	XDestroyImage(img);
	return 1;
}

/* A memory DC's bitmap drawn scaled on the Graphics, each pixel a square block. */
BOOL StretchBlt(void *hdcDest, int xDest, int yDest, int wDest, int hDest,
	void *hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint32_t rop)
{
	XDc *src = xdc_of(hdcSrc);
	int interpolation, offset, ok;
	if (!src || !src->bitmap || !unlock(hdcDest))
		return 0;
	GdipGetInterpolationMode(hdcDest, &interpolation);
	GdipGetPixelOffsetMode(hdcDest, &offset);
	GdipSetInterpolationMode(hdcDest, InterpolationModeNearestNeighbor);
	GdipSetPixelOffsetMode(hdcDest, PixelOffsetModeHalf);
	ok = GdipDrawImageRectRectI(hdcDest, src->bitmap->brush, xDest, yDest, wDest, hDest,
		xSrc, ySrc, wSrc, hSrc, UnitPixel, NULL, NULL, NULL) == 0;
	GdipSetInterpolationMode(hdcDest, interpolation);
	GdipSetPixelOffsetMode(hdcDest, offset);
	relock(hdcDest);
	return ok;
}
