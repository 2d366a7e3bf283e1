/*
 * Straight line tool whose points come from FCLineCalculator.CalcLine through the CalcPointArray
 * override. The info bar shows the inherited m_nPtCount as the length, or nothing when it is zero
 * or less.
 */
namespace AltaRex
{
    public class CEditToolLine : CEditToolArrPt
    {
        public CEditToolLine(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected) : 
            base(undoMng, handlerColorSelected)
        {}

        //=============== ovveride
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
            FCLineCalculator.CalcLine(nX1, nY1, nX2, nY2, cb);
        }
    }
}
