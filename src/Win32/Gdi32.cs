/*
 * Declares the gdi32.dll functions the drawing code calls through P/Invoke, for drawing lines,
 * pixels and text and for copying bitmaps. Brushes, pens, compatible device contexts and bitmaps
 * created here are native handles that callers release with DeleteObject or DeleteDC. Colours are
 * Win32 COLORREF ints, laid out as 0x00BBGGRR.
 */
using System;
using System.Runtime.InteropServices;

namespace AltaRex.Win32
{
	/// <summary>
	/// The gdi32.dll functions that the drawing code calls. Off Windows, App.config maps gdi32.dll to
	/// the native stand-in built from stubs/native.
	/// </summary>
	public static class Gdi32
	{
		public enum TernaryRasterOperations : uint
		{
			/// <summary>
			/// Raster operation that copies the source pixels unchanged.
			/// </summary>
			SRCCOPY = 0x00CC0020,
		}

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(IntPtr hdc, int mode);
		/// <summary>
		/// Passing IntPtr.Zero as lpPoint skips returning the previous position.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lpPoint);
		/// <summary>
		/// GDI draws from the current position up to the end point but not including it, and the
		/// end point becomes the new current position.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool LineTo(IntPtr hdc, int x, int y);
		[DllImport("gdi32.dll")]
		public static extern int SetPixel(IntPtr hdc, int x, int y, int crColor);
		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, int crColor);
		/// <summary>
		/// Bound to the UTF-16 entry point, so nCount counts UTF-16 code units, not bytes.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "TextOutW", CharSet = CharSet.Unicode, ExactSpelling = true)]
		public static extern bool TextOut(IntPtr hdc, int x, int y, string s, int nCount);
		/// <summary>
		/// dwRop is a plain uint here, while StretchBlt takes the enum.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int x, int y, int cx, int cy, IntPtr hdcSrc, int xSrc, int ySrc, uint dwRop);
		[DllImport("gdi32.dll")]
		public static extern bool StretchBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest,
			IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, TernaryRasterOperations dwRop);
		/// <summary>
		/// Returns the previously selected object, which is usually selected back before the new
		/// one is deleted.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObj);
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObj);
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateSolidBrush(int crColor);
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreatePen(int style, int width, int crColor);
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);
		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);
	}
}
