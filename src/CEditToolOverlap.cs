/*
 * Edits per-pixel overlap values in one column against a horizontal base row. On release, a drag
 * sets every pixel between the press and release rows to the base row, but only when both rows are
 * at or above it. While m_bClickOnBase is true, moves carry the base to the mouse row instead. The
 * base row and the pending column span are shown as highlights, and IsShowOverlap asks for overlap
 * display.
 */
using System;


using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolOverlap : Control.CImageEditTool
    {
        //=================== attribute
        private int         m_nOverlapBase;
        private bool        m_bClickOnBase;
        private SPoint      m_ptClick;

        //==================== create
        public CEditToolOverlap(CUndoRedoMng undoMng):
            base(undoMng)
        {
            // -1 is replaced in InitTool, and an undefined m_ptClick means no drag is in progress.
            m_nOverlapBase = -1;
            m_bClickOnBase = false;
            m_ptClick.SetUndef();
        }

        //==================== tool method
        public override void InitTool(CAPImage img)
        {
            // Puts the base at 75% of the height minus one: a 64-pixel-high image gives row 47.
            m_nOverlapBase = img.GetSizeY() * 75 / 100 - 1; // 3: standard overlap base
        }

        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            // A press on the base row drags the base instead of setting overlap.
            m_ptClick = new SPoint(nX, nY);
            m_bClickOnBase = (nY == m_nOverlapBase);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            int nUpperY;
            int nLowerY;
            if (!m_ptClick.IsUndef())
            {
                if (!m_bClickOnBase)
                {
                    // The base row becomes the overlap value of every row in the span, and one
                    // undo step is added. A span reaching below the base is rejected with no
                    // change and no undo step.
                    if (GetValideOverlapBound(nY, m_ptClick.m_nY, out nUpperY, out nLowerY))
                    {
                        for (int i = nUpperY; i <= nLowerY; i++)
                        {
                            img.SetOverlap(m_ptClick.m_nX, i, m_nOverlapBase);
                        }

                        //========== add cmd
                        AddUndoImage(img);
                    }
                }
            }

            // The drag ends on every release, whether or not anything was written.
            m_ptClick.SetUndef();
        }

        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            if (!m_ptClick.IsUndef())
            {
                if (m_bClickOnBase)
                {
                    m_nOverlapBase = nY;
                }
            }
        }

        public override void OnPixelMouseOut()
        {
            m_ptClick.SetUndef();
        }

        public override void OnToolOut(CAPImage img)
        {
            //=============== nothing
        }

        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            //=============== overlap base
            if (nY == m_nOverlapBase)
            {
                return true;    //=== all highlight
            }

            //=============== overlap
            int nUpperY;
            int nLowerY;

            // Besides the full-width base row above, the column span below previews exactly what
            // mouse up would write, using the same bound test.
            if (!m_ptClick.IsUndef() && nMouseX >= 0 && nMouseY >= 0)
            {   //============= clicked
                if (!m_bClickOnBase)
                {   //===================== not overlap base
                    if (nX == m_ptClick.m_nX)
                    {   //================== same x colomn
                        if (GetValideOverlapBound(nMouseY, m_ptClick.m_nY, out nUpperY, out nLowerY))
                        {   //================ valid overlap region
                            if (nY >= nUpperY && nY <= nLowerY)
                            {   //============== yes
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        //================ other method
        protected bool GetValideOverlapBound(int nY1, int nY2, out int nUpperY, out int nLowerY)
        {
            nUpperY = Math.Min(nY1, nY2);
            nLowerY = Math.Max(nY1, nY2);
            // Because nUpperY never exceeds nLowerY, this is true exactly when the lower row is
            // not below the base; with base 47, rows 40 and 47 pass and rows 40 and 48 fail.
            return (nLowerY <= m_nOverlapBase && nUpperY <= m_nOverlapBase);
        }

        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolOverlap();
        }

        public override bool IsShowOverlap()
        {
            return true;
        }

    }
}
