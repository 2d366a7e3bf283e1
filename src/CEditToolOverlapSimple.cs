/*
 * Groups a run of pixels in one column so they share an overlap value. On release, the dragged
 * span is widened to cover every group it touches, where a pixel whose overlap equals its own row
 * ends a group. Every pixel in the widened span then gets the span's lowest row as its value. The
 * preview shows only the raw dragged span.
 */
using System;


using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolOverlapSimple : Control.CImageEditTool
    {
        //======================== attribute
        private SPoint      m_ptClick;

        //======================= create
        public CEditToolOverlapSimple(CUndoRedoMng undoMng):
            base(undoMng)
        {
            m_ptClick.SetUndef();
        }

        //========================= tool method
        public override void InitTool(CAPImage img)
        {
        }

        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            m_ptClick = new SPoint(nX, nY);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            int nUpperY;
            int nLowerY;

            if (!m_ptClick.IsUndef())
            {
                // Suppose every pixel in the column has its own row as overlap: dragging 5..8
                // stays 5..8 and all four get 8. A later drag over 6..7 widens again to 5..8,
                // since row 4 ends the group above and row 8 ends this one.
                GetValideOverlapBound(nY, m_ptClick.m_nY, out nUpperY, out nLowerY);
                nUpperY = GetOverlapRowUpperBound(m_ptClick.m_nX, nUpperY, img);
                nLowerY = GetOverlapRowLowerBound(m_ptClick.m_nX, nLowerY, img);

                for (int i = nUpperY; i <= nLowerY; i++)
                {
                    img.SetOverlap(m_ptClick.m_nX, i, nLowerY);
                }

                //========== add cmd
                AddUndoImage(img);
            }

            // Every release ends the drag, and an undo step is added only when a drag was in
            // progress.
            m_ptClick.SetUndef();
        }

        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            //========================== nothing
        }

        public override void OnPixelMouseOut()
        {
            m_ptClick.SetUndef();
        }

        public override void OnToolOut(CAPImage img)
        {
            //======================== nothing
        }

        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            int nUpperY;
            int nLowerY;

            if (!m_ptClick.IsUndef() && nMouseX >= 0 && nMouseY >= 0)
            {   //============= clicked
                if (nX == m_ptClick.m_nX)
                {   //================== same x colomn
                    GetValideOverlapBound(nMouseY, m_ptClick.m_nY, out nUpperY, out nLowerY);
                    if (nY >= nUpperY && nY <= nLowerY)
                    {   //============= yes
                        return true;
                    }
                }
            }

            return false;
        }

        //=============== other methods
        protected void GetValideOverlapBound(int nY1, int nY2, out int nUpperY, out int nLowerY)
        {
            nUpperY = Math.Min(nY1, nY2);
            nLowerY = Math.Max(nY1, nY2);
        }

        private int GetOverlapRowUpperBound(int nX, int nY, CAPImage img)
        {
            while (true)
            {   //================== find
                nY--;
                if (nY < 0)
                {
                    // Reaching the top edge means the group starts at row 0.
                    return 0;
                }

                // A pixel above whose overlap is its own row closes the previous group, so ours
                // begins one row lower.
                if (img.GetOverlap(nX, nY) == nY)
                {   //============= not in our row
                    return nY + 1;
                }
            }
        }

        private int GetOverlapRowLowerBound(int nX, int nY, CAPImage img)
        {
            // The lower row counts as a group end when it already marks one; otherwise the search
            // walks down to the next end, or to the last row.
            if (img.GetOverlap(nX, nY) == nY)
            {   //=========== current y in row
                return nY;
            }

            while (true)
            {   //=================== find
                nY++;
                if (nY >= img.GetSizeY())
                {
                    return img.GetSizeY() - 1;
                }

                if (img.GetOverlap(nX, nY) == nY)
                {   //================== found
                    return nY;
                }
            }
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
