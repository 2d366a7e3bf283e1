/*
 * Rectangle drawing tools for the image editor. On a press, CEditToolRect records the start point
 * and asks the colour handler for the colour, telling it whether the right button was used. While
 * dragging, the preview blends that colour over the pixels inside the rectangle from the start
 * point to the mouse. On release, the tool writes the colour into those pixels and records undo.
 * Which pixels belong to the rectangle is left to IsPixelInRect: CEditToolRectFrame keeps only the
 * outline, CEditToolRectFull the whole area, and the base version accepts none.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    public partial class CEditToolRect : Control.CImageEditTool
    {
        /// <summary>
        /// Called on each press to get the colour for this drag; a null result means the drag draws
        /// nothing.
        /// </summary>
        protected ColorSelectedHandler  m_colorSelectedHandler  = null;

        protected CAPColor m_colorSelected = null;
        /// <summary>
        /// Start of the current drag; int.MinValue on both axes means no drag is in progress.
        /// </summary>
        protected Point m_ptClick;

        //===============================
        // Public methods
        //===============================
        public  CEditToolRect(CUndoRedoMng undoMng, ColorSelectedHandler    handlerColorSelected)
                        : base(undoMng)
        {
            m_colorSelectedHandler	= handlerColorSelected;
            SetClickPointOut();
        }

        public override void    InitTool(CAPImage img)
        {
        }

        //===============================
        // Mouse Events
        //===============================
        public  override void   OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            m_colorSelected = m_colorSelectedHandler.Invoke(nButton == MouseButtons.Right);
            m_ptClick = new Point(nX, nY);
        }

        public  override void   OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            //	Update click points & draw
            if( IsClickPoint() && m_colorSelected != null )
            {
                int nX1, nY1, nX2, nY2;
                // Ordered by FCMiscGraph.OrderPoint before the loops, which run from nX1 to nX2
                // and from nY1 to nY2 inclusive.
                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nX, nY, out nX1, out nY1, out nX2, out nY2);
                for( int y = nY1; y <= nY2; y++ ) for( int x = nX1; x <= nX2; x++ )
                {
                    if( IsPixelInRect(x, y, nX1, nY1, nX2, nY2) )
                    {
                        img.SetPixel(x, y, m_colorSelected);
                    }
                }

                //	Update undo redo
                AddUndoImage(img);
            }

            // Reset after every release, so the next drag needs a new press and a new colour.
            SetClickPointOut();
        }

        public  override void   OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
        }

        public  override void   OnPixelMouseOut()
        {
            // Leaving the image cancels the drag and drops its colour.
            SetClickPointOut();
        }

        public  override void   OnToolOut(CAPImage img)
        {
        }

        //===============================
        // Repaint
        //===============================
        public  override bool   IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            // While dragging, the outline of the rectangle from the start point to the mouse is
            // highlighted, for both the frame and the full tool.
            if( IsClickPoint() && nMouseX >= 0 && nMouseY >= 0 )
            {
                int nX1, nY1, nX2, nY2;
                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nMouseX, nMouseY, out nX1, out nY1, out nX2, out nY2);

                if( (nX == nX1 || nX == nX2) && (nY >= nY1 && nY <= nY2) )   return true;
                if( (nY == nY1 || nY == nY2) && (nX >= nX1 && nX <= nX2) )   return true;
            }

            return false;
        }

        public  override void   GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            if( IsClickPoint() && m_colorSelected != null && nMouseX >= 0 && nMouseY >= 0 )
            {
                int nX1, nY1, nX2, nY2;
                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nMouseX, nMouseY, out nX1, out nY1, out nX2, out nY2);

                if( IsPixelInRect(nX, nY, nX1, nY1, nX2, nY2) )
                {
                    // Preview only: pixels in the rectangle show the selected colour mixed over
                    // the current one at factor 75, with the flag taken from the selected colour,
                    // while the image itself changes only on release.
                    FCMiscGraph.AlphaBlend(	m_colorSelected.r, m_colorSelected.g, m_colorSelected.b, 75,
                                            r, g, b,
                                            out rNew,	out gNew,	out bNew);
                    fNew = m_colorSelected.f;
                    return;
                }
            }
            
            rNew = r;
            gNew = g;
            bNew = b;
            fNew = f;
        }

        public  override string GetInfoBarText(int nX, int nY)
        {
		    // No size is shown unless a drag is in progress.
		    if( !IsClickPoint() )   return null;

            return  "Size : (" + 
                    FCMiscGraph.CalcDistanceInclude(m_ptClick.X, nX) + " , " + 
                    FCMiscGraph.CalcDistanceInclude(m_ptClick.Y, nY) + ")";
        }

        //===============================
        // To define new tools
        //===============================
        protected virtual bool  IsPixelInRect(int nX, int nY, int nX1, int nY1, int nX2, int nY2)
        {
            // The base version accepts no pixel, so it draws nothing; derived tools override it to
            // define their shape.
            return false;
        }

        //===============================
        // Tools
        //===============================
        protected bool  IsClickPoint()
        {
            return  (m_ptClick.X != int.MinValue && m_ptClick.Y != int.MinValue);;
        }

        protected void  SetClickPointOut()
        {
            m_ptClick = new Point(int.MinValue, int.MinValue);
            m_colorSelected = null;
        }
    }

    public class CEditToolRectFrame : CEditToolRect
    {
        //===============================
        // Public methods
        //===============================
        public  CEditToolRectFrame(CUndoRedoMng undoMng, ColorSelectedHandler   handlerColorSelected)
                : base(undoMng, handlerColorSelected)
        {
        }

        public  override Cursor GetCursor()
        {
            return  CImgResource.Instance.GetCursorToolPencil();
        }

        //===============================
        // Private methods
        //===============================
        protected override bool    IsPixelInRect(int nX, int nY, int nX1, int nY1, int nX2, int nY2)
        {
            // Outline only: a pixel counts when it lies on either vertical edge within the Y range
            // or on either horizontal edge within the X range, so a one-pixel-high drag gives a
            // single line.
            return  ((nX == nX1 || nX == nX2) && (nY >= nY1 && nY <= nY2)) || 
                    ((nY == nY1 || nY == nY2) && (nX >= nX1 && nX <= nX2));
        }
    }

    public class CEditToolRectFull : CEditToolRect
    {
        //===============================
        // Public methods
        //===============================
        public  CEditToolRectFull(CUndoRedoMng undoMng, ColorSelectedHandler   handlerColorSelected)
                : base(undoMng, handlerColorSelected)
        {
        }

        public  override Cursor GetCursor()
        {
            return  CImgResource.Instance.GetCursorToolPencil();
        }

        //===============================
        // Private methods
        //===============================
        protected override bool    IsPixelInRect(int nX, int nY, int nX1, int nY1, int nX2, int nY2)
        {
            // Every pixel with both coordinates inside the inclusive bounds, e.g. (2,5)-(4,6)
            // fills 3 × 2 = 6 pixels.
            return  (nX >= nX1 && nX <= nX2) && (nY >= nY1 && nY <= nY2);
        }
    }
}
