/*
 * Freehand drawing with a round brush of radius m_nRadius. Mouse down fetches the colour for the
 * pressed button and paints the first point. While that colour is set, each move paints the new
 * point and, when the previous point is known and not adjacent, fills the gap with a line of brush
 * stamps. Mouse up ends the stroke and adds one undo step, while leaving the image only forgets
 * the last point, so the stroke resumes without a line across the gap.
 */
using System.Windows;
using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolPencil : Control.CImageEditTool
    {
        //===================== attribute
        protected Control.CImageEditTool.ColorSelectedHandler m_colorSelectedHandler;
        /// <summary>
        /// Non-null only during a stroke; it is both the paint colour and the flag that lets moves
        /// draw.
        /// </summary>
        private CAPColor            m_colorSelected;
        private CLastPoint          m_ptLast;
        private int                 m_nRadius;

        public CEditToolPencil(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected, int nRadius):
            base(undoMng)
        {
            m_colorSelectedHandler = handlerColorSelected;
            
            m_nRadius = nRadius;

            m_colorSelected = null;
            m_ptLast = new CLastPoint();
            SetClickPointOut();
        }

        public override void InitTool(CAPImage img)
        {}

        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            //======= init color and last point
            m_colorSelected = m_colorSelectedHandler.Invoke((int)nButton == (int)(MouseButtons.Right));
            // Storing the press position first lets the first move draw a gap line from here when
            // needed.
            m_ptLast.SetLast(nX, nY);

            //======== add
            AddPoint(nX, nY, img);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            //============ unselect
            SetClickPointOut();

            //========== add cmd
            AddUndoImage(img);
        }

        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            if (m_colorSelected != null)
            {
                //======= add
                AddPoint(nX, nY, img);

                // Fast moves skip pixels, so CalcLine walks from the last point to this one and
                // stamps the brush at each step through CDrawLine.
                if (!m_ptLast.IsOutside() && !m_ptLast.IsAdjacent(nX, nY))
                {   //=========== add mid point
                    CDrawLine drawLine = new CDrawLine(img, m_colorSelected, m_nRadius);
                    FCLineCalculator.CalcLine(m_ptLast.GetX(), m_ptLast.GetY(), nX, nY, drawLine);
                }
            }

            //================= set last
            m_ptLast.SetLast(nX, nY);
        }
        
        public override void OnPixelMouseOut()
        {
            m_ptLast.SetOutside();
        }

        public override void OnToolOut(CAPImage img)
        {
            //============= nothing
        }

        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            return (nMouseX >= 0 && nMouseY >= 0 && IsPixelInPencil(nX, nY, nMouseX, nMouseY));
        }

        public override void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            // The preview appears only during a stroke: the stroke colour is blended at 75 over
            // the pixel's colour, and the stroke's f byte is used.
            if ((nMouseX >= 0 && nMouseY >= 0) && m_colorSelected != null && IsPixelInPencil(nX, nY, nMouseX, nMouseY))
            {   //============== yes
                FCMiscGraph.AlphaBlend(m_colorSelected.r, m_colorSelected.g, m_colorSelected.b, 
                                    (byte)75, 
                                    r, g, b, 
                                    out rNew, out gNew, out bNew);
                fNew = m_colorSelected.f;
            }
            else
            {   //============ no
                rNew = r;
                gNew = g;
                bNew = b;
                fNew = f;
            }
        }

        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolPencil();
        }

        //================ protected method
        protected void SetClickPointOut()
        {
            // Also ends the stroke, so later moves paint nothing until the next press.
            m_ptLast.SetOutside();
            m_colorSelected = null;
        }
        
        //================= private method
        private void AddPoint(int nX, int nY, CAPImage img)
        {
            AddPoint(nX, nY, img, m_colorSelected, m_nRadius);
        }

        private bool IsPixelInPencil(int nX, int nY, int nXCenter, int nYCenter)
        {
            return IsPixelInPencil(nX, nY, nXCenter, nYCenter, m_nRadius);
        }

        public static void AddPoint(int nX, int nY, CAPImage img, CAPColor col, int nRadius)
        {
            // Radius 1 means a single pixel, not a disc; any other value, including 0, takes the
            // disc path.
            if (nRadius == 1)
            {   //========== single
                AddPointSingle(nX, nY, img, col);
            }
            else
            {
                AddPointRadius(nX, nY, img, col, nRadius);
            }
        }

        private static void AddPointSingle(int nX, int nY, CAPImage img, CAPColor col)
        {
            //===================== set pixel
            img.SetPixel(nX, nY, col);
        }

        private static void AddPointRadius(int nX, int nY, CAPImage img, CAPColor col, int nRadius)
        {
            int nLeftX;
            int nTopY;

            int nLeft;
            int nTop;
            int nRight;
            int nBottom;

            nLeftX = nX - nRadius;
            nTopY = nY - nRadius;
            // The brush box is 2r + 1 pixels wide, anchored at (nX - r, nY - r), and clipped to
            // the image.
            FCMiscGraph.GetDrawBound(nLeftX,
                    nTopY,
                    nRadius * 2 + 1,
                    nRadius * 2 + 1,
                    img.GetSizeX(), img.GetSizeY(),
                    out nLeft, out nTop, out nRight, out nBottom);

            // The loop reads the clipped bounds as offsets inside the box with exclusive ends, as
            // the nLeftX + j addressing shows. Radius 2 at (10,10) gives the box 8..12 on both
            // axes, and a pixel there is kept when its Pythagorean value to (10,10) is at most 2.
            for (int i = nTop; i < nBottom; i++)
            {
                for (int j = nLeft; j < nRight; j++)
                {
                    if (IsPixelInPencil(nLeftX + j, nTopY + i, nX, nY, nRadius))
                    {   //========= draw
                        img.SetPixel(nLeftX + j, nTopY + i, col);
                    }
                }
            }
        }

        private static bool IsPixelInPencil(int nX, int nY, int nXCenter, int nYCenter, int nRadius)
        {
            if (nRadius == 1)
            {
                return (nX == nXCenter && nY == nYCenter);
            }
            else
            {
                // The same test drives both the preview highlight and the painting, so the preview
                // matches what is drawn.
                return FCMiscGraph.Pythagorean(nX, nY, nXCenter, nYCenter) <= nRadius;
            }
        }

        //================================ draw line
        private class CDrawLine : FCLineCalculator.IDrawLineCallBack
        {
            //================== attribute
            private int         m_nRadius;
            private CAPImage    m_img;
            private CAPColor    m_col;

            //================== create
            public CDrawLine(CAPImage img, CAPColor col, int nRadius)
            {
                m_img = img;
                m_col = col;
                m_nRadius = nRadius;
            }

            //================== method
            public void AddPoint(int nX, int nY)
            {
                // Each point of the gap line is stamped with the full brush, so wide brushes leave
                // an unbroken thick stroke.
                CEditToolPencil.AddPoint(nX, nY, m_img, m_col, m_nRadius);
            }
        }
    }
}
