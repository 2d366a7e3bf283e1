/*
 * Writes frames to an AVI through an _AviFile_Unused.AviManager and one video stream that
 * Initialize adds to it. AddBitmap writes to that stream and Close closes the manager.
 */
using _AviFile_Unused;

namespace AltaRex
{
    public class CVideoStreamAviTest2 : CVideoStream
    {
        private _AviFile_Unused.AviManager m_aviManager;
        private _AviFile_Unused.VideoStream m_aviStream;

        public CVideoStreamAviTest2(string strFileName)
            : base(strFileName)
        {
            m_aviManager = null;
            m_aviStream = null;
        }

        public override bool Initialize(int nWidth, int nHeight)
        {
            m_aviManager = new _AviFile_Unused.AviManager(this.m_strFileName, false);

            // The third argument comes from the frame size: 320 × 240 gives 320 * 240 * 3 =
            // 230400. It is computed in int, so very large sizes overflow.
            m_aviStream = m_aviManager.AddVideoStream(
                true, 
                10,
                nWidth * nHeight * 3,
                nWidth, 
                nHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            return true;
        }

        public override void AddBitmap(System.Drawing.Bitmap bmp)
        {
            m_aviStream.AddFrame(bmp);
        }

        public override void Close()
        {
            if (m_aviManager != null)
            {
                m_aviManager.Close();
            }
        }
    }
}
