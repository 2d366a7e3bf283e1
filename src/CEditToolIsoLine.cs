/*
 * Line tool whose points come from FCLineCalculator.CalcIsoLine. The info bar shows the inherited
 * point count m_nPtCount as the length, or no text when the count is zero or less.
 */
namespace AltaRex
{
    public class CEditToolIsoLine : CEditToolArrPt 
    {
        public CEditToolIsoLine(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected) : 
            base(undoMng, handlerColorSelected)
        {}

        //============= ovveride
        public override string GetInfoBarText(int nX, int nY)
        {
            if (m_nPtCount <= 0)
            {
                return null;
            }
            else
            {
                return ("Length : (" + m_nPtCount.ToString() + ")");
            }
        }

        protected override void CalcPointArray(int nX1, int nY1, int nX2, int nY2, CEditToolArrPt.CAddPoint cb)
        {
            FCLineCalculator.CalcIsoLine(nX1, nY1, nX2, nY2, cb);
        }
    }
}
