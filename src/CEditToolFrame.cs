/*
 * Abstract base for rectangle-style tools: it holds the anchor point of a drag, previews the
 * outline of the rectangle from that anchor to the mouse, and shows its size in the info bar.
 * Mouse up and the mouse leaving the image both call SetClickPointOut, and the preview and size
 * text appear only while IsClickPoint reports an anchor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    public abstract partial class CEditToolFrame : Control.CImageEditTool 
    {
        //==================== attribute
        protected Point     m_ptClick;

        public CEditToolFrame(CUndoRedoMng undoMng):
            base(undoMng)
        {
            SetClickPointOut();
        }

        //============= tool
  		public override void InitTool(CAPImage img)
		{}

        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            m_ptClick = new Point(nX, nY);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            SetClickPointOut();
        }
        
        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {}
        
        public override void OnPixelMouseOut()
        {
            SetClickPointOut();
        }
        
        public override void OnToolOut(CAPImage img)
        {
            //========== nothing
        }
		
        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            // The anchor must be set and the mouse over the image (non-negative coordinates); the
            // OrderPoint results are then used as left <= right and top <= bottom.
            if (IsClickPoint() && nMouseX >= 0 && nMouseY >= 0)
            {
                int nLeft;
                int nTop;
                int nRight;
                int nBottom;

                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nMouseX, nMouseY,
                                                out nLeft, out nTop, out nRight, out nBottom);

                // Only the four edges light up, corners included, so the inside of the rectangle
                // stays visible.
                if (nX == nLeft || nX == nRight)
                {   //==== vertical sides
                    if (nY >= nTop && nY <= nBottom)
                    {
                        return true;
                    }
                }
                
                if (nY == nTop || nY == nBottom)
                {//========horizontal sides
                    if (nX >= nLeft && nX <= nRight)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override string GetInfoBarText(int nX, int nY)
        {
            if (IsClickPoint())
            {
                return "Size : (" + 
                    FCMiscGraph.CalcDistanceInclude(m_ptClick.X, nX).ToString() + " , " + 
                    FCMiscGraph.CalcDistanceInclude(m_ptClick.Y, nY).ToString() + ")";
            }
            else
            {
                return null;
            }
        }

        //Protected Methods 
        protected bool IsClickPoint()
        {
            // int.MinValue in either coordinate marks the anchor as unset.
            return !(m_ptClick.X == int.MinValue) && !(m_ptClick.Y == int.MinValue);
        }

        protected void SetClickPointOut()
        {
            m_ptClick = new Point(int.MinValue, int.MinValue);
        }

    }
}
