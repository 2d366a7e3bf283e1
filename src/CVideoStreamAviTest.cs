/*
 * Writes frames to an AVI file with _AviFile_Unused.AviWriter, which Initialize opens at the given
 * frame size. Initialize always reports true, so errors from Open surface as exceptions.
 */
using _AviFile_Unused;

namespace AltaRex
{
    public class CVideoStreamAviTest: CVideoStream
    {
        private _AviFile_Unused.AviWriter m_aviWriter;

        public CVideoStreamAviTest(string strFileName)
            : base(strFileName)
        {
            m_aviWriter = null;
        }

        public override bool Initialize(int nWidth, int nHeight)
        {
            m_aviWriter = new _AviFile_Unused.AviWriter();
            m_aviWriter.Open(this.m_strFileName, 10, nWidth, nHeight);
            return true;
        }

        public override void AddBitmap(System.Drawing.Bitmap bmp)
        {
            m_aviWriter.AddFrame(bmp);
        }

        public override void Close()
        {
            // Does nothing if Initialize never ran.
            if (m_aviWriter != null)
            {
                m_aviWriter.Close();
            }
        }
    }
}
