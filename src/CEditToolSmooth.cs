/*
 * Smoothing brush for the image editor. On press and on each move it replaces the pixel under the
 * pointer with the average colour of its solid neighbours, and on release it records the image for
 * undo. Neighbours outside the image or not flagged SOLID are ignored, and a pixel with no such
 * neighbour is left unchanged. A solid pixel is blended with the average, while a non-solid one
 * takes the average directly and becomes solid.
 */
using System;
using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolSmooth : Control.CImageEditTool
    {
        //===============================
        // Public methods
        //===============================
        public  CEditToolSmooth(CUndoRedoMng undoMng)
                : base(undoMng)
        {
        }

        public  override void   InitTool(CAPImage img)
        {
        }

        //===============================
        // Mouse Events
        //===============================
        public  override void   OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            SmoothPixel(nX, nY, img);
        }

        public  override void   OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            // Undo is recorded once per stroke, on release, not for each smoothed pixel.
            AddUndoImage(img);
        }

        public  override void   OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            SmoothPixel(nX, nY, img);
        }

        public  override void   OnPixelMouseOut()
        {
        }

        public  override void   OnToolOut(CAPImage img)
        {
        }

        //===============================
        // Repaint
        //===============================
        public  override bool   IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            // Only the pixel under the pointer is highlighted, and negative mouse coordinates give
            // no highlight.
            return  (nMouseX >= 0 && nMouseY >= 0 &&
                        (nX == nMouseX && nY == nMouseY));
        }
        
        public  override void   GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            //	Btw, we just redefine these methods to calculate zone drawn
            if( nMouseX >= 0 && nMouseY >= 0 &&
                    (nX == nMouseX && nY == nMouseY))
            {
                rNew = r;
                gNew = g;
                bNew = b;
                fNew = f;
                return;
            }

            rNew = r;
            gNew = g;
            bNew = b;
            fNew = f;
        }

        public  override Cursor GetCursor()
        {
            return  CImgResource.Instance.GetCursorToolPencil();
        }

        //===============================
        // Private methods
        //===============================
        private void SmoothPixel(int nX, int nY, CAPImage img)
        {
            byte r, g, b;
            if( CalculateSmoothPixel(nX, nY, img, out r, out g, out b) )
            {
                // Written as SOLID whatever the pixel's earlier flag, so smoothing a non-solid
                // pixel makes it solid.
                img.SetPixel(nX, nY, r, g, b, CAPColor.EFLAG.SOLID);
            }
        }

        private bool    CalculateSmoothPixel(int nX, int nY, CAPImage img, out byte rNew, out byte gNew, out byte bNew)
        {
            byte r1, g1, b1, f1;
            img.GetPixel(nX, nY, out r1, out g1, out b1, out f1);

            byte r2, g2, b2;
            // At most the eight surrounding pixels are collected, and i counts how many were
            // accepted.
            uint[] arrColor = new uint[8];
            int i = 0;
            AddSmoothPixelSurrond(img, nX - 1, nY - 1, arrColor, ref i);
            AddSmoothPixelSurrond(img, nX - 0, nY - 1, arrColor, ref i);
            AddSmoothPixelSurrond(img, nX + 1, nY - 1, arrColor, ref i);
            AddSmoothPixelSurrond(img, nX - 1, nY    , arrColor, ref i);
            AddSmoothPixelSurrond(img, nX + 1, nY    , arrColor, ref i);
            AddSmoothPixelSurrond(img, nX - 1, nY + 1, arrColor, ref i);
            AddSmoothPixelSurrond(img, nX - 0, nY + 1, arrColor, ref i);
            AddSmoothPixelSurrond(img, nX + 1, nY + 1, arrColor, ref i);

            //	Calculate new color
            int nCnt = i;
            // No solid neighbour (e.g. an isolated pixel) gives false, and the pixel is not
            // touched.
            if( nCnt <= 0 )
            {
                rNew = 0;
                gNew = 0;
                bNew = 0;
                return  false;
            }

            int nR, nG, nB;
            nR = 0;    nG = 0; nB = 0;
            for( i = 0; i < nCnt; i++ )
            {
                nR += CAPColor.FromColorCodeR(arrColor[i]);
                nG += CAPColor.FromColorCodeG(arrColor[i]);
                nB += CAPColor.FromColorCodeB(arrColor[i]);
            }
            // Integer average per channel, rounded down: red values 10, 20 and 31 give 61 / 3 =
            // 20.
            r2 = (byte)Math.Min(nR / nCnt, 255);
            g2 = (byte)Math.Min(nG / nCnt, 255);
            b2 = (byte)Math.Min(nB / nCnt, 255);

            // A solid pixel keeps part of its own colour: it is mixed with the average through
            // FCMiscGraph.AlphaBlend at factor 50.
            if( f1 == (byte)CAPColor.EFLAG.SOLID )
            {
	            FCMiscGraph.AlphaBlend(	r1, g1, b1, 50,
						                r2, g2, b2,
						                out  rNew, out  gNew, out  bNew);
                return  true;
            }

            rNew = r2;
            gNew = g2;
            bNew = b2;
            return  true;
        }

        private void    AddSmoothPixelSurrond(CAPImage img, int nX, int nY, uint[] arrColor, ref int i)
        {
		    // Pixels past the image edge are skipped, so a corner pixel has at most three
		    // neighbours.
		    if( nX < 0 || nY < 0 || nX >= img.GetSizeX() || nY >= img.GetSizeY() )  return;
            if( CAPColor.FromColorCodeF(img.GetPixel(nX, nY)) != (byte)CAPColor.EFLAG.SOLID )   return;

            // Keeps the count within the fixed eight-slot array.
            if( i < arrColor.Length )
            {
                arrColor[i] = img.GetPixel(nX, nY);
                i++;
            }
        }
    }
}
