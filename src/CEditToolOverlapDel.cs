/*
 * Resets overlap over a dragged rectangle: on release, every pixel inside it gets its own row as
 * its overlap value. CEditToolOverlapSimple treats that value as the end of a row group, so each
 * pixel ends up alone. The preview highlights the filled rectangle, and both release and leaving
 * the image call SetClickPointOut.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    public partial class CEditToolOverlapDel : Control.CImageEditTool
    {
        //======================= attribute
        protected Point     m_ptClick;

        //===================== create
        public CEditToolOverlapDel(CUndoRedoMng undoMng) : 
            base(undoMng)
        {
            SetClickPointOut();
        }

        //======================== tool method
        public override void InitTool(CAPImage img)
        {
        }

        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            m_ptClick = new Point(nX, nY);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            // Only CAPImageIso images are changed; for any other image the release just clears the
            // anchor and adds no undo step.
            if (IsClickPoint() && img is CAPImageIso)
            {
                int nLeft;
                int nTop;
                int nRight;
                int nBottom;

                // Bounds are inclusive, so dragging (2,3) to (4,3) touches three pixels in row 3.
                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nX, nY,
                                                out nLeft, out nTop, out nRight, out nBottom);

                for (int nYCur = nTop; nYCur <= nBottom; nYCur++)
                {
                    for (int nXCur = nLeft; nXCur <= nRight; nXCur++)
                    {
                        img.SetOverlap(nXCur, nYCur, nYCur);
                    }
                }

                //========== add cmd
                AddUndoImage(img);
            }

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
            if (IsClickPoint() && nMouseX >= 0 && nMouseY >= 0)
            {
                int nLeft;
                int nTop;
                int nRight;
                int nBottom;

                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nMouseX, nMouseY,
                                                out nLeft, out nTop, out nRight, out nBottom);

                // The whole rectangle lights up, not just its edges, matching the area mouse up
                // will reset.
                if (nX >= nLeft && nX <= nRight && nY >= nTop && nY <= nBottom )
                {
                    return true;
                }
            }

            return false;
        }

        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolOverlap();
        }

        public override bool IsShowOverlap()
        {
            return true;
        }

        //================ protected method
        protected bool IsClickPoint()
        {
            // int.MinValue in either coordinate means no anchor is set.
            return ((m_ptClick.X != int.MinValue) && (m_ptClick.Y != int.MinValue));
        }

        protected void SetClickPointOut()
        {
            m_ptClick = new Point(int.MinValue, int.MinValue);
        }
    }
}
