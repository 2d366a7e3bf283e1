/*
 * Writes frames to an AVI file through AviFile.CAviBuilder. The builder is created only in
 * Initialize, so Initialize must run before AddBitmap.
 */
namespace AltaRex
{
    public class CVideoStreamAvi:CVideoStream
    {
        private AviFile.CAviBuilder m_aviBuilder;

        public CVideoStreamAvi(string strFileName)
            :base(strFileName)
        {
            m_aviBuilder = null;
        }

        public override bool Initialize(int nWidth, int nHeight)
        {
            m_aviBuilder = new AviFile.CAviBuilder(
                this.m_strFileName,
                10,
                nWidth,
                nHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Only an invalid-option error becomes false; any other exception from Create reaches
            // the caller.
            try
            {
                m_aviBuilder.Create();
            }
            catch (AviFile.CAviBuilderException_InvalidOption)
            {
                return false;
            }
            return true;
        }

        public override void AddBitmap(System.Drawing.Bitmap bmp)
        {
            m_aviBuilder.AddFrame(bmp);
        }

        public override void Close()
        {
            // The null check lets Close run even if Initialize never ran.
            if (m_aviBuilder != null)
            {
                m_aviBuilder.Close();
            }
        }
    }
}
