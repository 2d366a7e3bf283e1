/*
 * Draws through raw Win32 GDI calls on the device context of a Graphics object, caching the
 * brushes and pens it creates. CGraphicOptimize takes the HDC when built and holds it until
 * Release. In between, its drawing methods fetch GDI objects from caches that keep them in
 * most-recently-used order and create new ones only for unseen colour, style and width keys. Fonts
 * aren't cached: each TextOut makes a fresh handle, and the font holder deletes the one it
 * replaces. Release restores the HDC's first objects, deletes the created ones and hands the HDC
 * back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using AltaRex.Win32;

namespace AltaRex
{
    public class CGraphicOptimize
    {
        public CGraphicOptimize(Graphics graph)
        {
            m_graph = graph;
            // While the HDC is held, the Graphics object can't be used for its own drawing;
            // Release ends that period.
            m_hdc = graph.GetHdc();
            m_brushes = new CGdiObjectBrush();
            m_pens = new CGdiObjectPen();
            m_fonts = new CGdiObjectFont();
            InitHdc(m_hdc);
        }

        void InitHdc(IntPtr hdc)
        {
            // Mode 1 is TRANSPARENT, so TextOut leaves the background behind the glyphs untouched.
            Gdi32.SetBkMode(hdc, 1);
        }

        public void Release()
        {
            // The caches release before the HDC is returned because they need it to select back
            // its original objects before deleting their own; a GDI object still selected into a
            // DC can't be deleted.
            m_fonts.Release(m_hdc);
            m_pens.Release(m_hdc);
            m_brushes.Release(m_hdc);
            m_graph.ReleaseHdc(m_hdc);
            m_hdc = IntPtr.Zero;
        }

        public void FillRect(int nX1, int nY1, int nX2, int nY2, byte nColorR, byte nColorG, byte nColorB)
        {
            RECT rect = new RECT(nX1, nY1, nX2, nY2);
            // The brush is passed straight to FillRect rather than selected, and style 0 serves
            // only as part of the cache key. Win32 FillRect leaves out the right and bottom edges.
            User32.FillRect(m_hdc, ref rect, m_brushes.GetBrush(User32.RGB(nColorR, nColorG, nColorB), 0));
        }
        public void FillRect(Rectangle rect, byte nColorR, byte nColorG, byte nColorB)
        {
            FillRect(rect.Left, rect.Top, rect.Right, rect.Bottom, nColorR, nColorG, nColorB);
        }
        public void FrameRect(int nX1, int nY1, int nX2, int nY2, byte nColorR, byte nColorG, byte nColorB)
        {
            RECT rect = new RECT(nX1, nY1, nX2, nY2);
            User32.FrameRect(m_hdc, ref rect, m_brushes.GetBrush(User32.RGB(nColorR, nColorG, nColorB), 0));
        }
        public void FrameRect(Rectangle rect, byte nColorR, byte nColorG, byte nColorB)
        {
            FrameRect(rect.Left, rect.Top, rect.Right, rect.Bottom, nColorR, nColorG, nColorB);
        }

        public void SelectPen(byte nColorR, byte nColorG, byte nColorB, int nWidth)
        {
            // The pen stays selected until another is chosen, and the four-argument Line draws
            // with it.
            m_pens.SelectGdiObject(m_hdc, m_pens.GetPen(User32.RGB(nColorR, nColorG, nColorB), 0, nWidth));
        }
        public void Line(int nX1, int nY1, int nX2, int nY2)
        {
            // Uses whatever pen is selected; without an earlier SelectPen that is the HDC's own
            // pen. LineTo leaves out the end point.
            Gdi32.MoveToEx(m_hdc, nX1, nY1, IntPtr.Zero);
            Gdi32.LineTo(m_hdc, nX2, nY2);
        }
        public void Line(int nX1, int nY1, int nX2, int nY2, byte nColorR, byte nColorG, byte nColorB, int nWidth)
        {
            SelectPen(nColorR, nColorG, nColorB, nWidth);
            Line(nX1, nY1, nX2, nY2);
        }
        public void Point(int nX1, int nY1, byte nColorR, byte nColorG, byte nColorB)
        {
            Gdi32.SetPixel(m_hdc, nX1, nY1, User32.RGB(nColorR, nColorG, nColorB));
        }
        public void TextOut(string strText, int nX1, int nY1,System.Drawing.Font f, byte nColorR, byte nColorG, byte nColorB)
        {
            Gdi32.SetTextColor(m_hdc, User32.RGB(nColorR, nColorG, nColorB));
            // ToHfont makes a new handle on each call, so each TextOut selects a new font and the
            // holder deletes the previous one.
            m_fonts.SelectGdiObject(m_hdc, m_fonts.GetFont(f));
            Gdi32.TextOut(m_hdc, nX1, nY1, strText,strText.Length);
        }
        public void BitBtl(Image img, int nX1, int nY1)
        {
            // A temporary Graphics over img supplies a source HDC; the whole image is copied
            // unscaled to (nX1, nY1), and both are released right after.
            Graphics g = Graphics.FromImage(img);
            IntPtr hdcImg = g.GetHdc();
            Gdi32.BitBlt(m_hdc, nX1, nY1, img.Width, img.Height, hdcImg, 0, 0, (uint)Gdi32.TernaryRasterOperations.SRCCOPY);
            g.ReleaseHdc(hdcImg);
            g.Dispose();
        }

        Graphics m_graph;
        IntPtr m_hdc;
        CGdiObjectBrush m_brushes;
        CGdiObjectPen m_pens;
        CGdiObjectFont m_fonts;
    }

    /// <summary>
    /// Keeps created GDI objects in a doubly linked list with the most recently used at
    /// m_objDataRoot. Subclass lookups scan from the root, so a repeated colour is found first, and
    /// nothing is removed until Release.
    /// </summary>
    public class CGdiObjectCache
    {
        public CGdiObjectCache()
        {
            m_objDataRoot = null;
            m_ptrSelected = IntPtr.Zero;
            m_ptrSelectedBack = IntPtr.Zero;

        }
        protected void AddNewData(CGdiData data)
        {
            if (m_objDataRoot == data)
            {
                return;
            }
            if (m_objDataRoot != null)
            {
                m_objDataRoot.m_prev = data;
            }
            data.m_next = m_objDataRoot;
            data.m_prev = null;
            m_objDataRoot = data;
        }
        /// <summary>
        /// Unlinks data from its neighbours, then pushes it onto the front through AddNewData.
        /// </summary>
        protected void MoveDataFirst(CGdiData data)
        {
            if (m_objDataRoot == data)
            {
                return;
            }
            if (data.m_prev != null)
            {
                data.m_prev.m_next = data.m_next;
            }
            if (data.m_next != null)
            {
                data.m_next.m_prev = data.m_prev;
            }
            AddNewData(data);
        }
        public void SelectGdiObject(IntPtr hdc, IntPtr ptr)
        {
            // Selecting the handle already selected costs no GDI call. Only the first SelectObject
            // result is kept: it is the object the HDC held before this cache touched it, which
            // Release puts back.
            if (ptr != m_ptrSelected)
            {
                IntPtr ptrBack = Gdi32.SelectObject(hdc, ptr);
                if (m_ptrSelectedBack == IntPtr.Zero)
                {
                    m_ptrSelectedBack = ptrBack;
                }
                m_ptrSelected = ptr;
            }
        }
        public void Release(IntPtr hdc)
        {
            if (m_ptrSelectedBack != IntPtr.Zero)
            {
                Gdi32.SelectObject(hdc, m_ptrSelectedBack);
            }
            // Restoring first frees the cached objects from the HDC so DeleteObject can remove
            // them. The brush cache never selects anything through this class, so for brushes
            // Release only deletes.
            for (CGdiData data = m_objDataRoot; data != null; data = data.m_next)
            {
                Gdi32.DeleteObject(data.m_ptrObj);
            }
            m_objDataRoot = null;
        }

        protected class CGdiData
        {
            public CGdiData(IntPtr ptrObj)
            {
                m_ptrObj = ptrObj;
                m_next = null;
                m_prev = null;
            }

            public IntPtr m_ptrObj;
            public CGdiData m_next;
            public CGdiData m_prev;
        }
        protected CGdiData m_objDataRoot;
        IntPtr m_ptrSelected;
        IntPtr m_ptrSelectedBack;
    }
    public class CGdiObjectBrush : CGdiObjectCache
    {
        public CGdiObjectBrush()
        {
        }
        /// <summary>
        /// The returned handle stays owned by the cache, which deletes it in Release. nStyle is not
        /// passed to CreateSolidBrush.
        /// </summary>
        public IntPtr GetBrush(int crColor, int nStyle)
        {
            CGdiDataBrush data = GetExistingDataBrush(crColor, nStyle);
            if (data == null)
            {
                IntPtr ptrBrush = Gdi32.CreateSolidBrush(crColor);
                data = new CGdiDataBrush(crColor, nStyle, ptrBrush);
                AddNewData(data);
            }
            else
            {
                MoveDataFirst(data);
            }
            return data.m_ptrObj;
        }

        CGdiDataBrush GetExistingDataBrush(int crColor, int nStyle)
        {
            CGdiDataBrush data = (CGdiDataBrush)m_objDataRoot;
            while (data != null)
            {
                if (data.m_crColor == crColor && data.m_nStyle == nStyle)
                {
                    return data;
                }
                data = (CGdiDataBrush)data.m_next;
            }
            return null;
        }

        private class CGdiDataBrush : CGdiData
        {
            public CGdiDataBrush(int crColor, int nStyle, IntPtr ptrObj)
                : base(ptrObj)
            {
                m_crColor = crColor;
                m_nStyle = nStyle;
            }
            public int m_crColor;
            public int m_nStyle;
        }
    }
    public class CGdiObjectPen : CGdiObjectCache
    {
        public CGdiObjectPen()
        {
        }
        /// <summary>
        /// Same lookup as GetBrush, keyed by width as well; the handle belongs to the cache.
        /// </summary>
        public IntPtr GetPen(int crColor, int nStyle, int nWidth)
        {
            CGdiDataPen data = GetExistingDataPen(crColor, nStyle, nWidth);
            if (data == null)
            {
                IntPtr ptrPen = Gdi32.CreatePen(nStyle, nWidth, crColor);
                data = new CGdiDataPen(crColor, nStyle, nWidth, ptrPen);
                AddNewData(data);
            }
            else
            {
                MoveDataFirst(data);
            }
            return data.m_ptrObj;
        }

        CGdiDataPen GetExistingDataPen(int crColor, int nStyle, int nWidth)
        {
            CGdiDataPen data = (CGdiDataPen)m_objDataRoot;
            while (data != null)
            {
                if (data.m_crColor == crColor && data.m_nStyle == nStyle && data.m_nWidth == nWidth)
                {
                    return data;
                }
                data = (CGdiDataPen)data.m_next;
            }
            return null;
        }
        private class CGdiDataPen : CGdiData
        {
            public CGdiDataPen(int crColor, int nStyle, int nWidth, IntPtr ptrObj)
                : base(ptrObj)
            {
                m_crColor = crColor;
                m_nStyle = nStyle;
                m_nWidth = nWidth;
            }
            public int m_crColor;
            public int m_nStyle;
            public int m_nWidth;
        }
    }

    /// <summary>
    /// Tracks only the font currently selected and owns it: a different handle replaces and deletes
    /// the previous one, and Release restores the HDC's first font and deletes the current one.
    /// </summary>
    public class CGdiObjectFont
    {
        public CGdiObjectFont()
        {
            m_ptrSelected = IntPtr.Zero;
            m_ptrSelectedBack = IntPtr.Zero;
        }
        public IntPtr GetFont(System.Drawing.Font f)
        {
            return f.ToHfont();
        }

        public void SelectGdiObject(IntPtr hdc, IntPtr ptr)
        {
            if (ptr != m_ptrSelected)
            {
                IntPtr ptrBack = Gdi32.SelectObject(hdc, ptr);
                if (m_ptrSelectedBack == IntPtr.Zero)
                {
                    m_ptrSelectedBack = ptrBack;
                }
                if (m_ptrSelected != IntPtr.Zero)
                {
                    Gdi32.DeleteObject(m_ptrSelected);
                }
                m_ptrSelected = ptr;
            }
        }
        public void Release(IntPtr hdc)
        {
            if (m_ptrSelectedBack != IntPtr.Zero)
            {
                Gdi32.SelectObject(hdc, m_ptrSelectedBack);
            }
            if (m_ptrSelected != IntPtr.Zero)
            {
                Gdi32.DeleteObject(m_ptrSelected);
                m_ptrSelected = IntPtr.Zero;
            }
        }

        IntPtr m_ptrSelected;
        IntPtr m_ptrSelectedBack;
    }
}
