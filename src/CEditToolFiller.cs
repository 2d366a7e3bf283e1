/*
 * Flood-fills the four-connected region of identical colour under the click with the colour chosen
 * for the pressed button. Mouse down does all the work: it reads the clicked pixel, skips the fill
 * when that pixel already has the new colour, runs a breadth-first fill over a queue of points,
 * and records one undo step. FillColor drives the queue while PaintPixel decides on and paints
 * each neighbour.
 */
using System.Collections.Generic;


using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    public class CEditToolFiller : Control.CImageEditTool
	{
        protected Control.CImageEditTool.ColorSelectedHandler m_colorSelectedHandler;

        public CEditToolFiller(CUndoRedoMng undoMng, Control.CImageEditTool.ColorSelectedHandler handlerColorSelected):
            base(undoMng)
        {
            m_colorSelectedHandler = handlerColorSelected;
        }

        public override void InitTool(CAPImage img)
        {}

		public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
		{
            // The handler receives true only for the right button, and the colour it returns is
            // compared as a packed code against the pixel.
            uint nCol = m_colorSelectedHandler.Invoke((int)nButton == (int)(MouseButtons.Right)).GetColorCode();

            //============ mustpaint
            uint nCurCol;
            nCurCol = img.GetPixel(nX, nY);
            // This guard is required: if the new colour equalled the old one, painted pixels would
            // still match nColorCur and the fill would keep revisiting them.
            if (nCol != nCurCol)
            {
                FillColor(img, nCurCol, nCol, nX, nY);

                AddUndoImage(img);
            }
		}
		
		public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
		{}
		
		public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
		{}
		
		public override void OnPixelMouseOut()
		{}

		public override void OnToolOut(CAPImage img)
		{}

        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            return (nMouseX >= 0) && (nMouseY >= 0) && (nX == nMouseX) && (nY == nMouseY);
        }

        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolFiller();
        }

        private void FillColor(CAPImage img, uint nColorCur, uint nColorNew, int nX, int nY)
        {
            Queue q = new Queue(256);

            q.Enqueue(new Point(nX, nY));
            // The seed is painted before the loop because PaintPixel only paints neighbours.
            img.SetPixel(nX, nY, nColorNew);

            while (q.Count > 0)
            {
                Point currentPoint = (Point)q.Dequeue();

                if (PaintPixel(currentPoint.X - 1, currentPoint.Y, img, nColorCur, nColorNew, q))
                {
                    q.Enqueue(new Point(currentPoint.X - 1, currentPoint.Y));
                }

                if (PaintPixel(currentPoint.X + 1, currentPoint.Y, img, nColorCur, nColorNew, q))
                {
                    q.Enqueue(new Point(currentPoint.X + 1, currentPoint.Y));
                }

                if (PaintPixel(currentPoint.X, currentPoint.Y - 1, img, nColorCur, nColorNew, q))
                {
                    q.Enqueue(new Point(currentPoint.X, currentPoint.Y - 1));
                }

                if (PaintPixel(currentPoint.X, currentPoint.Y + 1, img, nColorCur, nColorNew, q))
                {
                    q.Enqueue(new Point(currentPoint.X, currentPoint.Y + 1));
                }
            }
        }

        private bool PaintPixel(int nX, int nY, CAPImage img, uint nColorCur, uint nColorNew, Queue q)
        {   //============= out of bitmap
            // Neighbours outside the image are rejected, which stops the fill at the borders.
            if (nX < 0 || nX >= img.GetSizeX() || nY < 0 || nY >= img.GetSizeY())
            {
                return false;
            }
            
            //=============== not the selected color
            if (img.GetPixel(nX, nY) != nColorCur)
            {
                return false;
            }
            
            //================== if already in the queue
            IEnumerator e = q.GetEnumerator();
            // A point already waiting in the queue is rejected; together with the colour test this
            // keeps each pixel from being queued more than once.
            while (e.MoveNext())
            {
                Point current = (Point)e.Current;

                if (nX == current.X && nY == current.Y)
                {
                    return false;
                }
            }

            //=============== color the pixel and add to the queu
            img.SetPixel(nX, nY, nColorNew);

            // Painting here, before the caller enqueues the point, is what makes later colour
            // tests reject this pixel.
            return true;
        }

	}
}
