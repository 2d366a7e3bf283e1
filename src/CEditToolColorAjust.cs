/*
 * Brightens or darkens pixels under the cursor by a signed percentage fixed at construction. Mouse
 * down and each mouse move rescale the pixel at the cursor in place, and mouse up records the
 * result as one undo step. The preview runs the same scaling on the hovered pixel only, so the
 * user sees the outcome before clicking.
 */
using System;


using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolColorAjust : Control.CImageEditTool
    {
        //=================== attribute
        private int              m_nPcAjust;

        //=================== create
        public CEditToolColorAjust(CUndoRedoMng undoMng, int nPcAjust):
            base(undoMng)
        {
            m_nPcAjust = nPcAjust;
        }

        //=============== tool method
        public override void InitTool(CAPImage img)
        {}

        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            //================ ajust color
            AjustColor(nX, nY, img);
        }

        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            //=============== add undo image
            AddUndoImage(img);
        }

        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            //============ ajust color
            AjustColor(nX, nY, img);
        }

        public override void OnPixelMouseOut()
        { //====== nothing
        }

        public override void OnToolOut(CAPImage img)
        {
            //============== nothing
        }

        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            return (nMouseX >= 0) && (nMouseY >= 0) && (nX == nMouseX) && (nY == nMouseY);
        }

        public override void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            // Negative mouse coordinates mean no pixel is hovered, so nothing is previewed.
            if ((nMouseX >= 0) && (nMouseY >= 0) && (nX == nMouseX) && (nY == nMouseY))
            {   //======= inside
                GetAjustColor(r, g, b, f, m_nPcAjust, out rNew, out gNew,out bNew,out fNew);
            }
            else
            {   //======== outside
                rNew = r;
                gNew = g;
                bNew = b;
                fNew = f;
            }
        }

        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolPencil();
        }

        //================ private method
        private void AjustColor(int nX, int nY, CAPImage img)
        {
            byte rOld;
            byte gOld;
            byte bOld;
            byte fOld;
            img.GetPixel(nX, nY, out rOld, out gOld, out bOld, out fOld);

            byte rNew;
            byte gNew;
            byte bNew;
            byte fNew;
            // Each call scales the current value again, so passing over a pixel twice compounds:
            // with +20, 100 becomes 120 and then 144.
            GetAjustColor(rOld, gOld, bOld, fOld, m_nPcAjust, out rNew, out gNew, out bNew, out fNew);

            img.SetPixel(nX, nY, rNew, gNew, bNew, fNew);
        }

        private void GetAjustColor(byte r, byte g, byte b, byte f, int nAjust, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            // Only pixels whose f byte is 2 are rescaled; every other f value passes through
            // unchanged, and f itself is never altered.
            if (f == 2)
            {
                rNew = CalcAjust(r, nAjust);
                gNew = CalcAjust(g, nAjust);
                bNew = CalcAjust(b, nAjust);
                fNew = f;
            }
            else
            {
                rNew = r;
                gNew = g;
                bNew = b;
                fNew = f;
            }
        }

        private byte CalcAjust(byte n, int nAjust)
        {
            // Integer scaling by (100 + nAjust) / 100, clamped to 0..255 before the byte cast: 200
            // with +20 gives 240, with +50 gives 300 which clamps to 255, and any nAjust at or
            // below -100 gives 0.
            return (byte)(Math.Max(Math.Min(n * (100 + nAjust) / 100, 255), 0));
        }
    }
}
