using System;
using System.Runtime.InteropServices;

namespace AltaRex.Win32
{
	/// <summary>
	/// The user32.dll functions that the drawing code calls, and the COLORREF helper. Off Windows,
	/// App.config maps user32.dll to the native stand-in built from stubs/native.
	/// </summary>
	public static class User32
	{
		/// <summary>
		/// A COLORREF: 0x00BBGGRR.
		/// </summary>
		public static int RGB(byte r, byte g, byte b)
		{
			return r | (g << 8) | (b << 16);
		}

		[DllImport("user32.dll")]
		public static extern int FillRect(IntPtr hdc, ref RECT rc, IntPtr hbr);
		[DllImport("user32.dll")]
		public static extern int FrameRect(IntPtr hdc, ref RECT rc, IntPtr hbr);
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);
	}
}
