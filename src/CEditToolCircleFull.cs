/*
 * Draws a solid disc: the outline test keeps pixels whose FCMiscGraph.Pythagorean value from the
 * centre equals m_nRadius exactly, and the fill test keeps every pixel whose value is at or below
 * it.
 */
namespace AltaRex
{
    public class CEditToolCircleFull : CEditToolCircle
    {
        public CEditToolCircleFull(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected):
            base(undoMng, handlerColorSelected)
        {}

        //================ calc pixel in circle
        protected override bool IsPixelInCircleHigh(int nX, int nY, int nXCenter, int nYCenter)
        {
            return FCMiscGraph.Pythagorean(nX, nY, nXCenter, nYCenter) == m_nRadius;
        }

        protected override bool IsPixelInCircleFill(int nX, int nY, int nXCenter, int nYCenter)
        {
            return FCMiscGraph.Pythagorean(nX, nY, nXCenter, nYCenter) <= m_nRadius;
        }
    }
}
