/*
 * Samples colours from the image. Mouse down remembers the button, and on the press and on each
 * move the pixel under the cursor goes to the palette as the primary colour for the left button or
 * the secondary for the right. The sampled colour and its inverse are kept so the preview can show
 * every pixel of that exact colour inverted, and release or leaving the image clears both.
 */
using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolPickColor : Control.CImageEditTool
    {
        //============================ attribute
        private Control.APColorPalette  m_ctrlColPalette;
        /// <summary>
        /// Kept after release, so moves use the button from the last press.
        /// </summary>
        private MouseButtons        m_nButtonClick;
        private CAPColor            m_colorSelected;
        private CAPColor            m_colorInverted;
        
        //============================ create
        public CEditToolPickColor(CUndoRedoMng undoMng, Control.APColorPalette ctrlColPalette):
            base(undoMng)
        {
            m_ctrlColPalette = ctrlColPalette;
            m_colorSelected = null;
            m_colorInverted = null;
        }

        //============================ tool method
        public override void InitTool(CAPImage img)
        { }
        
        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            m_nButtonClick = nButton;

            SetColorToCtrlPalette(nX, nY, img);

            SetColorSelected(nX, nY, img);
        }
        
        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            UnSelectColor();
        }
        
        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            SetColorToCtrlPalette(nX, nY, img);

            SetColorSelected(nX, nY, img);
        }
        
        public override void OnPixelMouseOut()
        {
            UnSelectColor();
        }

        public override void OnToolOut(CAPImage img)
        {
            //============ nothing
        }
        
        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            return nX == nMouseX && nY == nMouseY;
        }

        public override void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            // The match compares all four bytes, so every pixel of the picked colour lights up
            // across the image, not only the one under the cursor.
            if ((nMouseX >= 0 && nMouseY >= 0) && m_colorSelected != null && r == m_colorSelected.r && g == m_colorSelected.g && b == m_colorSelected.b && f == m_colorSelected.f)
            {
                rNew = m_colorInverted.r;
                gNew = m_colorInverted.g;
                bNew = m_colorInverted.b;
                fNew = m_colorInverted.f;
            }
            else
            {
                rNew = r;
                gNew = g;
                bNew = b;
                fNew = f;
            }
        }
        
        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolPickColor();
        }

        //============================== private method
        private void SetColorToCtrlPalette(int nX, int nY, CAPImage img)
        {
            CAPColor color;
            img.GetPixel(nX, nY, out color);

            // Pixels whose f byte is not 2 are never sent to the palette, though they are still
            // picked for the preview.
            if (color.f == 2)
            {
                // Other buttons, such as the middle one, pick for the preview without changing the
                // palette.
                if ((int)(m_nButtonClick) == (int)(MouseButtons.Left))
                {   //==================== left
                    m_ctrlColPalette.SetColorSelectedPrimary(color);
                }

                if ((int)(m_nButtonClick) == (int)(MouseButtons.Right))
                {   //==================== right
                    m_ctrlColPalette.SetColorSelectedSecondary(color);
                }
            }
        }

        private void SetColorSelected(int nX, int nY, CAPImage img)
        {
            img.GetPixel(nX, nY, out m_colorSelected);
            // Each channel is flipped and f is kept: (10, 200, 255) becomes (245, 55, 0).
            m_colorInverted = new CAPColor((byte)(255 - m_colorSelected.r), 
                                           (byte)(255 - m_colorSelected.g), 
                                           (byte)(255 - m_colorSelected.b), 
                                           m_colorSelected.f);
        }

        private void UnSelectColor()
        {
            // Both are cleared together; the preview tests only m_colorSelected, so the inverse
            // must never be null while that is set.
            m_colorSelected = null;
            m_colorInverted = null;
        }
    }
}
