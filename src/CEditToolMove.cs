/*
 * Shows a floating image m_img over the edited image at m_ptImagePos, outlines it, and reports its
 * offset from m_ptImageOrg in the info bar. The preview and the final paste agree on which pixels
 * win: only floating pixels whose f byte is 2 replace what lies beneath. When the tool is left,
 * the floating image is drawn into the edited image at its current position and one undo step is
 * added.
 */
using System.Windows.Forms;
using System.Drawing;

namespace AltaRex
{
    public class CEditToolMove : Control.CImageEditTool
    {
        //=========== attribute
        Point           m_ptImageOrg;
        Point           m_ptImagePos;
        Point           m_ptMouseDiff;
        CAPImage        m_img;

        //=========== create
        public CEditToolMove(CUndoRedoMng undoMng):
            this(undoMng, null, new Point(0, 0))
        {}

        public CEditToolMove(CUndoRedoMng undoMng, CAPImage img):
            this(undoMng, img, new Point(0, 0))
        {}

        public CEditToolMove(CUndoRedoMng undoMng, CAPImage img, Point ptPos):
            base(undoMng)
        {
            // A null image is lifted from the whole edited image at the first press.
            m_img = img;
            m_ptImageOrg = ptPos;
            m_ptImagePos = ptPos;
            m_ptMouseDiff = new Point(0, 0);
        }

        //=========== tool method
        public override void InitTool(CAPImage img)
        {
        }
        
        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            if (m_img == null)
            {   //======== lift the whole image
                m_img = new CAPImage(img.GetSizeX(), img.GetSizeY());
                img.DrawTo(m_img, 0, 0);
                img.Fill(CAPColor.Transparent);
            }

            //======== offset of the mouse in the floating image
            m_ptMouseDiff = new Point(nX - m_ptImagePos.X, nY - m_ptImagePos.Y);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
        }

        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            if (m_img != null)
            {
                m_ptImagePos = new Point(nX - m_ptMouseDiff.X, nY - m_ptMouseDiff.Y);
            }
        }
        
        public override void OnPixelMouseOut()
        {
        }

        public override void OnToolOut(CAPImage img)
        {
            // Without a floating image, leaving the tool changes nothing and adds no undo step.
            if (m_img != null)
            {   //======== draw the offline image
                m_img.DrawTo(img, m_ptImagePos.X, m_ptImagePos.Y);
                //========== add cmd
                AddUndoImage(img);
            }
        }

        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            if (m_img == null)
            {
                return false;
            }
            
            // The outline uses inclusive edges: for a 4-pixel-wide image at x = 10, columns 10 and
            // 13 are the sides.
            if (nX == m_ptImagePos.X || nX == m_ptImagePos.X + m_img.GetSizeX() - 1)
            { //=== left or right side
                if (nY >= m_ptImagePos.Y && nY < (m_ptImagePos.Y + m_img.GetSizeY()) )
                {
                    return true;
                }
            }
            if (nY == m_ptImagePos.Y || nY == m_ptImagePos.Y + m_img.GetSizeY() - 1)
            {   //=== up or down side
                if (nX >= m_ptImagePos.X && nX < (m_ptImagePos.X + m_img.GetSizeX()) )
                {
                    return true;
                }
            }
            
            return false;
        }

        public override void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            if (m_img != null)
            {
                // Converts the canvas pixel to floating-image coordinates; pixels outside its
                // bounds fall through to the unchanged colour.
                int nXImage = nX - m_ptImagePos.X;
                int nYImage = nY - m_ptImagePos.Y;

                if (nXImage >= 0 && nXImage < m_img.GetSizeX() && nYImage >= 0 && nYImage < m_img.GetSizeY())
                {
                    byte rImg;
                    byte gImg;
                    byte bImg;
                    byte fImg;
                    m_img.GetPixel(nXImage, nYImage, out rImg, out gImg, out bImg, out fImg);

                    // Only f == 2 pixels cover the canvas; other floating pixels let the
                    // underlying colour show through.
                    if (fImg == 2)
                    {
                        rNew = rImg;
                        gNew = gImg;
                        bNew = bImg;
                        fNew = fImg;

                        return;
                    }
                }
            }

            rNew = r;
            gNew = g;
            bNew = b;
            fNew = f;
        }

        public override string GetInfoBarText(int nX, int nY)
        {
            // No text while the image sits at its start position.
            if (m_ptImagePos.X == m_ptImageOrg.X && m_ptImagePos.Y == m_ptImageOrg.Y)
            {
                return null;
            }
            else
            {
                return "Move : (" +
                    (m_ptImagePos.X - m_ptImageOrg.X).ToString() + " , " +
                    (m_ptImagePos.Y - m_ptImageOrg.Y).ToString() + ")";
            }
        }

        public override Cursor GetCursor()
        {
            return Cursors.SizeAll;
        }
    }
}
