/*
 * Encodes frames into an animated GIF with AnimatedGifEncoder, which Initialize sets up with a
 * CGifPaletteAltaRexs instance. A failure to start or to add a frame throws ApplicationException
 * instead of returning false.
 */
using System;
using Gif.Components;

namespace AltaRex
{
    public class CVideoStreamGif:CVideoStream
    {
        private AnimatedGifEncoder m_gifBuilder = null;

        public CVideoStreamGif(string strFileName)
            :base(strFileName)
        {
            m_gifBuilder = null;
        }

        public override bool Initialize(int nWidth, int nHeight)
        {
            m_gifBuilder = new AnimatedGifEncoder(new CGifPaletteAltaRexs());
            // A repeat count of 0 makes the GIF loop forever.
            m_gifBuilder.SetRepeat(0);
            m_gifBuilder.SetFrameRate(10);
            m_gifBuilder.SetSize(nWidth, nHeight);
            m_gifBuilder.SetQuality(10);
            if (!m_gifBuilder.Start(this.m_strFileName))
            {
                throw ( new ApplicationException("Error starting AnimatedGifEncoder!"));
            }
            return true;
        }

        public override void AddBitmap(System.Drawing.Bitmap bmp)
        {
            if (!m_gifBuilder.AddFrame(bmp))
            {
                throw (new ApplicationException("Error adding frame to AnimatedGifEncoder!"));
            }
        }

        public override void Close()
        {
            if (m_gifBuilder != null)
            {
                // Finish completes the GIF output; it is skipped if Initialize never ran.
                m_gifBuilder.Finish();
            }
        }

    }
}
