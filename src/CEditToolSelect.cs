/*
 * Rectangle selection tool for the image editor. Releasing a drag sets two corner points from the
 * press point and the release point, and the outline of that rectangle is highlighted while a
 * selection exists. A new press clears the previous selection before the base frame tool handles
 * it. When the tool is created with bSelectAll, InitTool selects the whole image. Both corners
 * being equal means there is no selection.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    public partial class CEditToolSelect : CEditToolFrame
    {
        /// <summary>
        /// Inclusive corners; equal corners, as after the reset to (0,0), mean no selection.
        /// </summary>
        private Point   m_ptSelection1;
        private Point   m_ptSelection2;
        private bool    m_bInitSelectAll;

        //===============================
        // Public methods
        //===============================
        public  CEditToolSelect(CUndoRedoMng undoMng)
                        : base(undoMng)
        {
            SetNotSelection();
            m_bInitSelectAll = false;
        }

        public  CEditToolSelect(CUndoRedoMng undoMng, bool bSelectAll)
                        : base(undoMng)
        {
            SetNotSelection();
            m_bInitSelectAll = bSelectAll;
        }

        public  bool    IsSelection()
        {
            // A one-pixel selection, where both corners are the same point, also counts as none.
            return  (m_ptSelection1.X != m_ptSelection2.X) || (m_ptSelection1.Y != m_ptSelection2.Y);
        }

        public  Rectangle   GetSelection()
        {
            // Corners are inclusive, so each size adds 1: corners (2,3) and (5,7) give a 4 × 5
            // rectangle.
            return  new Rectangle(	m_ptSelection1.X, m_ptSelection1.Y,
                                    m_ptSelection2.X - m_ptSelection1.X + 1, m_ptSelection2.Y - m_ptSelection1.Y + 1);
        }

        public  override void   InitTool(CAPImage img)
        {
            if( m_bInitSelectAll )
            {
                m_ptSelection1 = new Point(0, 0);
                // Last valid pixel on each axis, e.g. (63,31) for a 64 × 32 image.
                m_ptSelection2 = new Point(img.GetSizeX() - 1, img.GetSizeY() - 1);
            }
        }

        //===============================
        // Mouse Events
        //===============================
        public  override void   OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            SetNotSelection();

            base.OnPixelMouseDown(nX, nY, nButton, img);
        }

        public  override void   OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            // Corners come from the inherited click point and are read before the base handler
            // runs.
            if( IsClickPoint() )
            {
                int nX1, nY1, nX2, nY2;
                FCMiscGraph.OrderPoint(m_ptClick.X, m_ptClick.Y, nX, nY, out nX1, out nY1, out nX2, out nY2);
                m_ptSelection1 = new Point(nX1, nY1);
                m_ptSelection2 = new Point(nX2, nY2);
            }

            base.OnPixelMouseUp(nX, nY, img);
        }

        public  override void   OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            base.OnPixelMouseMove(nX, nY, img);
        }

        public  override void   OnPixelMouseOut()
        {
            base.OnPixelMouseOut();
        }

        public  override void   OnToolOut(CAPImage img)
        {
        }

        public  override bool   IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            if( IsSelection() )
            {
                // Highlights only the outline: the columns at either corner X within the Y range,
                // and the rows at either corner Y within the X range.
                if( (nX == m_ptSelection1.X || nX == m_ptSelection2.X) && (nY >= m_ptSelection1.Y && nY <= m_ptSelection2.Y) )  return true;
                if( (nY == m_ptSelection1.Y || nY == m_ptSelection2.Y) && (nX >= m_ptSelection1.X && nX <= m_ptSelection2.X) )  return true;

                return false;
            }
            else
            return  base.IsPixelHighlight(nX, nY, nMouseX, nMouseY);
        }

        public  override Cursor GetCursor()
        {
            return  base.GetCursor();
        }

        //===============================
        // Private methods
        //===============================
        private void    SetNotSelection()
        {
            m_ptSelection1 = new Point(0, 0);
            m_ptSelection2 = new Point(0, 0);
        }
    }
}
