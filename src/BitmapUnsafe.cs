/*
 * Gives pointer-level read and write access to a Bitmap's pixels. Access locks the whole bitmap as
 * 32-bit ARGB and puts a cursor on the first pixel. Seek, NextCol and NextRow move the cursor, R,
 * G, B and A read or write the bytes under it, and Release unlocks. The cursor is only valid
 * between Access and Release.
 */
using System.Drawing;
using System.Drawing.Imaging;


namespace AltaRex
{
    public class BitmapUnsafe
    {
        public unsafe BitmapUnsafe(Bitmap bitmap)
        {
            m_bitmap = bitmap;
            m_data = null;
            m_ptrDataBase = null;
            m_ptrDataCur = null;
        }
        public unsafe void Access()
        {
            Rectangle rect = new Rectangle(0, 0, m_bitmap.Width, m_bitmap.Height);
            // Locking as Format32bppArgb makes each pixel 4 bytes, whatever the bitmap's own
            // format, which matches the fixed column size set just below.
            m_data = m_bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            m_nRowMemSz = m_data.Stride;
            m_nColMemSz = 4;
            m_dataWidth = m_data.Width;
            m_ptrDataBase = (byte*)(void*)m_data.Scan0;
            m_ptrDataCur = m_ptrDataBase;
        }
        public unsafe void Release()
        {
            m_bitmap.UnlockBits(m_data);
            m_data = null;
            m_ptrDataBase = null;
            m_ptrDataCur = null;
        }

        public unsafe void Seek(int nX, int nY)
        {
            // Example: stride 48, Seek(2, 3) puts the cursor at byte 2*4 + 3*48 = 152 from the
            // first pixel.
            m_ptrDataCur = m_ptrDataBase + nX * m_nColMemSz + nY * m_nRowMemSz;
        }
        public unsafe void NextCol()
        {
            m_ptrDataCur = m_ptrDataCur + m_nColMemSz;
        }
        public unsafe void NextRow()
        {
            // Skips only the row padding, so it needs one NextCol per pixel of the row first.
            // Width 10, stride 48: ten NextCol calls reach byte 40 and this adds 8.
            m_ptrDataCur = m_ptrDataCur + (m_nRowMemSz - m_dataWidth * 4);
        }

        public unsafe byte R
        {
            // In memory the bytes run B, G, R, A, so red sits at offset 2.
            get { return *(m_ptrDataCur + 2); } set { *(m_ptrDataCur + 2) = value; }
        }
        public unsafe byte G
        {
            get { return *(m_ptrDataCur + 1); } set { *(m_ptrDataCur + 1) = value; }
        }
        public unsafe byte B
        {
            get { return *(m_ptrDataCur); } set { *(m_ptrDataCur) = value; }
        }
        public unsafe byte A
        {
            get { return *(m_ptrDataCur + 3); } set { *(m_ptrDataCur + 3) = value; }
        }

        // member variables
        private Bitmap m_bitmap;
        private BitmapData m_data;
        
        private int m_nRowMemSz;
        private int m_nColMemSz;

        private unsafe byte* m_ptrDataBase;
        private unsafe byte* m_ptrDataCur;
        private int m_dataWidth;
    }
}
