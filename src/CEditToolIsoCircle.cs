/*
 * Tests whether a pixel lies on an isometric circle outline, whose height is half its width. The
 * outline and fill tests return the same answer, so both modes draw the same ring.
 */
using System;


namespace AltaRex
{
    public class CEditToolIsoCircle : CEditToolCircle
    {
        public CEditToolIsoCircle(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected) : 
            base(undoMng, handlerColorSelected)
        {}

        //============== calc pixel in circle
        protected override bool IsPixelInCircleHigh(int nX, int nY, int nXCenter, int nYCenter)
        {
            return IsPixelInCircle(nX, nY, nXCenter, nYCenter);
        }

        protected override bool IsPixelInCircleFill(int nX, int nY, int nXCenter, int nYCenter)
        {
            return IsPixelInCircle(nX, nY, nXCenter, nYCenter);
        }

        //=============== private method
        private bool IsPixelInCircle(int nX, int nY, int nXCenter, int nYCenter)
        {
            double nXDif;
            double nYDifNext;

            nXDif = Math.Abs(nXCenter - nX);
            nYDifNext = Math.Max(nXDif - 1, 0);

            int nYDif;
            // For the pixel's column offset dx, the vertical extent is round(sqrt(r² - dx²));
            // nYDifNext2 is the same for the column one step nearer the centre, and both are
            // halved below.
            nYDif = (int)(Math.Round(Math.Sqrt(m_nRadius * m_nRadius - (nXDif * nXDif))));
            int nYDifNext2;
            nYDifNext2 = (int)(Math.Round(Math.Sqrt(m_nRadius * m_nRadius - (nYDifNext * nYDifNext))));

            nYDif /= 2;
            nYDifNext2 /= 2;
            
            //============== up
            if (nY < nYCenter)
            {   
                //======= normal
                if (nY <= nYCenter - nYDif && nY > nYCenter - nYDifNext2)
                {
                    return true;
                }

                //======== verterx
                if (nY == nYCenter - nYDif && nYDif == nYDifNext2)
                {
                    return true;
                }

                return false;
            }

            //================ down
            if (nY >= nYCenter + nYDif && nY < nYCenter + nYDifNext2)
            {
                return true;
            }

            if (nY == nYCenter + nYDif && nYDif == nYDifNext2)
            {
                return true;
            }

            return false;
        }
    }
}
