/*
 * Remembers one grid position, or that there is none ("outside"), and tells whether a new position
 * equals it or touches it. A new instance starts outside; SetLast makes a position valid and
 * SetOutside drops it without clearing the coordinates.
 */
namespace AltaRex
{
    public class CLastPoint
    {
        private int m_nX;
        private int m_nY;

        private bool m_bOutside;

        public CLastPoint()
        {
            m_nX = 0;
            m_nY = 0;

            m_bOutside = true;
        }

        public int GetX()
        {
            // While outside, int.MinValue is returned instead of the stored X.
            if (m_bOutside)
            {
                return int.MinValue;
            }
            return m_nX;
        }

        public int GetY()
        {
            if (m_bOutside)
            {
                return int.MinValue;
            }
            return m_nY;
        }

        public void SetLast(int nX, int nY)
        {
            m_nX = nX;
            m_nY = nY;
 
            m_bOutside = false;
        }

        public void SetOutside()
        {
            m_bOutside = true;
        }

        public bool IsOutside()
        {
            return m_bOutside;
        }

        public bool IsEqual(int nX, int nY)
        {
            if (m_bOutside)
            {
                return false;
            }
            return ( (m_nX == nX) && (m_nY == nY) );
        }

        public bool IsAdjacent(int nX, int nY)
        {
            if (m_bOutside)
            {
                return false;
            }
            // Adjacent means within one step on both axes, so diagonals and the same point count:
            // with (5,5) stored, (6,4) gives true and (7,5) gives false.
            return ((m_nX - nX <= 1) && (m_nX - nX >= -1) && (m_nY - nY <= 1) && (m_nY - nY >= -1));
        }
    }
}
