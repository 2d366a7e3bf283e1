/*
 * Scrolls a control while the mouse is beyond its client area, one scroll call per step of
 * distance. OutterScroll finds which side the point lies past and passes the signed distance from
 * that edge to CalcScrollStep. CalcScrollStep compares that distance with the one kept from an
 * earlier call and returns how many whole steps were gained. The kept distance is shared by all
 * four sides, and only moving further away from the control produces scrolling.
 */
using System.Windows.Forms;
using System.Drawing;
using AltaRex.Control;

namespace AltaRex
{
    public class COutterScrolling
    {
        APScrollableControl m_ctrlBase;
        /// <summary>
        /// Signed distance past the edge kept by CalcScrollStep: negative past the left or top
        /// edge, positive past the right or bottom edge.
        /// </summary>
        int m_nLast;

        public COutterScrolling(APScrollableControl ctrlBase)
        {
            m_ctrlBase = ctrlBase;
            m_nLast = 0;
        }

        /// <summary>
        /// ptMouse must use the same coordinates as ClientRectangle, and the edges count as inside.
        /// A point inside the area, or past both axes at a corner, scrolls nothing. True means at
        /// least one scroll call was made.
        /// </summary>
        public bool OutterScroll(Point ptMouse, int nDistStep)
        {
            if ((ptMouse.Y >= m_ctrlBase.ClientRectangle.Top) && (ptMouse.Y <= m_ctrlBase.ClientRectangle.Bottom))
            {
                if (ptMouse.X < m_ctrlBase.ClientRectangle.Left)
                {
                    int nCount = CalcScrollStep(ptMouse.X - m_ctrlBase.ClientRectangle.Left, nDistStep);
                    if (nCount > 0)
                    {
                        for (int i = 0; i < nCount; i++)
                        {
                            m_ctrlBase.ScrollLeft();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (ptMouse.X > m_ctrlBase.ClientRectangle.Right)
                {
                    int nCount = CalcScrollStep(ptMouse.X - m_ctrlBase.ClientRectangle.Right, nDistStep);
                    if (nCount > 0)
                    {
                        for (int i = 0; i < nCount; i++)
                        {
                            m_ctrlBase.ScrollRight();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Reached when Y is outside the vertical range, or when X lies between the left and
            // right edges.
            if ((ptMouse.X >= m_ctrlBase.ClientRectangle.Left) && (ptMouse.X <= m_ctrlBase.ClientRectangle.Right))
            {
                if (ptMouse.Y < m_ctrlBase.ClientRectangle.Top)
                {
                    int nCount = CalcScrollStep(ptMouse.Y - m_ctrlBase.ClientRectangle.Top, nDistStep);
                    if (nCount > 0)
                    {
                        for (int i = 0; i < nCount; i++)
                        {
                            m_ctrlBase.ScrollUp();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (ptMouse.Y > m_ctrlBase.ClientRectangle.Bottom)
                {
                    int nCount = CalcScrollStep(ptMouse.Y - m_ctrlBase.ClientRectangle.Bottom, nDistStep);
                    if (nCount > 0)
                    {
                        for (int i = 0; i < nCount; i++)
                        {
                            m_ctrlBase.ScrollDown();
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Expects a positive nDistStep. With nDistStep 10 and m_nLast 0: nPos -5 returns 0 and
        /// keeps 0; nPos -25 returns (-25 - 0) / (-10) = 2 and stores -25; nPos -20 then stores -20
        /// and returns 0.
        /// </summary>
        private int CalcScrollStep(int nPos, int nDistStep)
        {
            if (nPos < 0)
            {
                // Moving back toward the control, or arriving from the opposite side, only moves
                // the baseline.
                if (nPos > m_nLast || m_nLast > 0)
                {
                    m_nLast = nPos;
                    return 0;
                }
                else
                {
                    // More than one full step is needed. Integer division drops the remainder: -15
                    // from 0 gives 1 and stores -15, so the extra 5 is not carried over.
                    if (nPos < (m_nLast - nDistStep) )
                    {
                        int nCount = (nPos-m_nLast) / (-1 * nDistStep);
                        m_nLast = nPos;
                        return nCount;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else if (nPos > 0)
            {
                if (nPos < m_nLast || m_nLast < 0)
                {
                    m_nLast = nPos;
                    return 0;
                }
                else
                {
                    if (nPos > (m_nLast + nDistStep))
                    {
                        int nCount =  (nPos - m_nLast) / nDistStep;
                        m_nLast = nPos;
                        return nCount;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else // (nPos == 0)
            {
                // A point exactly on the edge leaves m_nLast unchanged.
                return 0;
            }
        }
    }
}
