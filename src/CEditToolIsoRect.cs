/*
 * Draws an isometric rectangle as four iso lines between the two dragged corners and two corners
 * computed from them.
 */
namespace AltaRex
{
    public class CEditToolIsoRect : CEditToolArrPt
    {
        public CEditToolIsoRect(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected)
            : base(undoMng, handlerColorSelected)
        { }

        protected override void CalcPointArray(int nX1, int nY1, int nX2, int nY2, CEditToolArrPt.CAddPoint cb)
        {
            int nLeft;
            int nTop;
            int nRight;
            int nBottom;

            // Endpoints are swapped as pairs, so nLeft is the smaller x and keeps its own y in
            // nTop.
            if (nX1 < nX2)
            {
                nLeft = nX1;
                nTop = nY1;
                nRight = nX2;
                nBottom = nY2;
            }
            else
            {
                nLeft = nX2;
                nTop = nY2;
                nRight = nX1;
                nBottom = nY1;
            }

            int nTopRight;
            int nLeftTop;
            int nBottomRight;
            int nLeftBottom;

            // Despite the names, nTopRight and nBottomRight are x values and nLeftTop and
            // nLeftBottom are y values of the computed corners; halves truncate toward zero.
            // Dragging (0,0) to (8,0) gives corners (4,2) and (4,-2), a diamond.
            nTopRight = (nRight / 2) - nTop + nLeft / 2 + nBottom;
            nBottomRight = nLeft / 2 + nTop + nRight / 2 - nBottom;

            nLeftTop = nTopRight / 2 - nLeft/2 + nTop;
            nLeftBottom = -nBottomRight / 2 + nLeft/2 + nTop;

            FCLineCalculator.CalcIsoLine(nLeft, nTop, nBottomRight, nLeftBottom, cb);
            FCLineCalculator.CalcIsoLine(nLeft, nTop, nTopRight, nLeftTop, cb);
            FCLineCalculator.CalcIsoLine(nRight, nBottom, nBottomRight, nLeftBottom, cb);
            FCLineCalculator.CalcIsoLine(nRight, nBottom, nTopRight, nLeftTop, cb);   
        }
    }
}
