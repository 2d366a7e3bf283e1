/*
 * Collects line segments and single points and draws them all in one pass with raw GDI calls on
 * the device context behind a Graphics object. The pen's color, width and style are fixed at
 * construction. AddLine and AddPoint append to a list that is created on first use. Draw builds
 * and selects a GDI pen, renders every entry, then restores the previous pen, deletes its own and
 * releases the device context.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;

using AltaRex.Win32;

namespace AltaRex
{
	public class CDrawLineMulti
	{
		/// <summary>
		/// The values are passed straight to CreatePen as its style argument, so they must match
		/// the GDI pen style numbers.
		/// </summary>
		public enum EPenStyle : int
		{
			PS_SOLID        = 0,
			PS_DASH         = 1,     /* -------  */
			PS_DOT          = 2,     /* .......  */
			PS_DASHDOT      = 3,     /* _._._._  */
		}

		private struct CLine
		{
			public int m_nX1;
			public int m_nY1;
			public int m_nX2;
			public int m_nY2;
			
			public CLine(int nX1, int nY1, int nX2, int nY2)
			{
				m_nX1 = nX1;
				m_nY1 = nY1;
				m_nX2 = nX2;
				m_nY2 = nY2;
			}
		}

		ArrayList			m_lst = null;
		Color				m_colorPen;
		int					m_nPenWidth;
		EPenStyle			m_nPenStyle;

		public CDrawLineMulti(Color colorPen, int nPenWidth, EPenStyle nPenStyle)
		{
			m_colorPen = colorPen;
			m_nPenWidth = nPenWidth;
			m_nPenStyle = nPenStyle;
			m_lst = null;
		}

		public void AddLine(int nX1, int nY1, int nX2, int nY2)
		{
			if (m_lst == null)
			{
				m_lst = new ArrayList();
			}
			m_lst.Add(new CLine(nX1, nY1, nX2, nY2));
		}

		public void AddPoint(int nX1, int nY1)
		{
			// Int32.MinValue in the second endpoint marks the entry as a point, and Draw tests for
			// that marker.
			AddLine(nX1, nY1, Int32.MinValue, Int32.MinValue);
		}

		public void Draw(Graphics graph)
		{
			IntPtr hdc = graph.GetHdc();

			int n = User32.RGB(m_colorPen.R, m_colorPen.G, m_colorPen.B);
			IntPtr pen = Gdi32.CreatePen((int)m_nPenStyle, m_nPenWidth, n);
			// The previous pen is kept so it can be selected back before the new pen is deleted,
			// because a GDI object should not be deleted while it is still selected.
			IntPtr oldPen = Gdi32.SelectObject(hdc, pen);

			if (m_lst != null && m_lst.Count > 0)
			{
				for (int nLoop = 0; nLoop < m_lst.Count; nLoop++)
				{
					CLine line = (CLine)m_lst[nLoop];
					if (line.m_nX2 == Int32.MinValue && line.m_nX2 == Int32.MinValue)
					{
						// Points go through SetPixel with the pen color, so pen width and style
						// have no effect on them.
						Gdi32.SetPixel(hdc, line.m_nX1, line.m_nY1, n);
					}
					else
					{
						Gdi32.MoveToEx(hdc, line.m_nX1, line.m_nY1, IntPtr.Zero);
						Gdi32.LineTo(hdc, line.m_nX2, line.m_nY2);
					}
				}
			}

			Gdi32.SelectObject(hdc, oldPen);
			Gdi32.DeleteObject(pen);

			graph.ReleaseHdc(hdc);
		}
	}
}
