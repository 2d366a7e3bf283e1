/*
 * Paints a rectangle with a thick border made of four strips, an optional fill and, when a parent
 * control is given, corner squares painted in that control's background colour so the corners look
 * cut away. The Draw overloads only choose which parent to use, the one stored at construction or
 * one passed in, and all lead to DrawInternal. Brushes passed to the constructor are used but
 * never disposed here.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AltaRex
{
    public class CDrawRectLarge
    {
        public CDrawRectLarge(int nBorderWidth, Brush brushBorder, Brush brushInside, System.Windows.Forms.Control ctrlParent)
        {
            m_nBorderWidth = nBorderWidth;
            m_brushInside = brushInside;
            m_brushBorder = brushBorder;
            m_ctrlParent = ctrlParent;
        }

        public int GetBorderWidth()
        {
            return m_nBorderWidth;
        }
        public void SetBorderWidth(int nBorderWidth)
        {
            m_nBorderWidth = nBorderWidth;
        }

        public void Draw(Rectangle rect, System.Drawing.Graphics g)
        {
            DrawInternal(rect.Left, rect.Top, rect.Right, rect.Bottom, m_ctrlParent, g);
        }
        public void Draw(Rectangle rect, System.Windows.Forms.Control ctrlParent, System.Drawing.Graphics g)
        {
            DrawInternal(rect.Left, rect.Top, rect.Right, rect.Bottom, ctrlParent, g);
        }
        public void Draw(int x1, int y1, int x2, int y2, Graphics g)
        {
            DrawInternal(x1, y1, x2, y2, m_ctrlParent, g);
        }
        public void Draw(int x1, int y1, int x2, int y2, System.Windows.Forms.Control ctrlParent, Graphics g)
        {
            DrawInternal(x1, y1, x2, y2, ctrlParent, g);
        }

        /// <summary>
        /// x2 and y2 are the far edges, as Rectangle.Right and Bottom. Example: x1 0, x2 100,
        /// border 4: the corners cover 0 to 3 and 96 to 99, the top strip starts at 4 with width
        /// 92, and the fill starts at 5 with width 90.
        /// </summary>
        void DrawInternal(int x1, int y1, int x2, int y2, System.Windows.Forms.Control ctrlParent, Graphics g)
        {
            int nBorderWidth = m_nBorderWidth;
            CDrawRectMulti multiParent;
            // A null parent skips the corners, leaving whatever was drawn there before.
            if (ctrlParent != null)
            {
                // This brush is created on each call and disposed here, unlike the stored ones.
                SolidBrush brushParent = new SolidBrush(ctrlParent.BackColor);
                multiParent = new CDrawRectMulti(brushParent, 4);
                multiParent.AddRect(new Rectangle(x1, y1, nBorderWidth, nBorderWidth));
                multiParent.AddRect(new Rectangle(x2 - nBorderWidth, y1, nBorderWidth, nBorderWidth));
                multiParent.AddRect(new Rectangle(x1, y2 - nBorderWidth, nBorderWidth, nBorderWidth));
                multiParent.AddRect(new Rectangle(x2 - nBorderWidth, y2 - nBorderWidth, nBorderWidth, nBorderWidth));
                multiParent.Draw(g);
                brushParent.Dispose();
            }

            CDrawRectMulti multiBorder = new CDrawRectMulti(m_brushBorder, 4);
            multiBorder.AddRect(new Rectangle(x1 + nBorderWidth, y1, x2 - x1 - nBorderWidth * 2, nBorderWidth));
            multiBorder.AddRect(new Rectangle(x1 + nBorderWidth, y2 - nBorderWidth, x2 - x1 - nBorderWidth * 2, nBorderWidth));
            multiBorder.AddRect(new Rectangle(x1, y1 + nBorderWidth, nBorderWidth, y2 - y1 - nBorderWidth * 2));
            multiBorder.AddRect(new Rectangle(x2 - nBorderWidth, y1 + nBorderWidth, nBorderWidth, y2 - y1 - nBorderWidth * 2));
            multiBorder.Draw(g);

            if (m_brushInside != null)
            {
                // The fill is inset one pixel more than the border, so a one-pixel ring between
                // the strips and the fill is left untouched.
                g.FillRectangle(m_brushInside, x1 + nBorderWidth + 1, y1 + nBorderWidth + 1, x2 - x1 - nBorderWidth * 2 - 2, y2 - y1 - nBorderWidth * 2 - 2);
            }

        }

        int m_nBorderWidth;
        Brush m_brushBorder;
        Brush m_brushInside;
        System.Windows.Forms.Control m_ctrlParent;
    }
}
