/*
 * Saves each frame as its own numbered BMP file, named after the target file, so Close has nothing
 * to finish.
 */
using System;

namespace AltaRex
{
    public class CVideoStreamBmp:CVideoStream
    {
        int m_nFrame;
        string m_strFileNameShort;


        public CVideoStreamBmp(string strFileName)
            :base(strFileName)
        {
            m_nFrame = 0;
            m_strFileNameShort = MakeFileNameShort(strFileName);
        }

        public override bool Initialize(int nWidth, int nHeight)
        {
            // Resets the numbering, so a reused instance starts again at _00000 and overwrites the
            // earlier files.
            m_nFrame = 0;
            return true;
        }

        // "movie.bmp" gives movie_00000.bmp, movie_00001.bmp, ...
        public override void AddBitmap(System.Drawing.Bitmap bmp)
        {
            bmp.Save(m_strFileNameShort + "_" + m_nFrame.ToString("00000") + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
            m_nFrame++;
        }

        public override void Close()
        {
        }


        private string MakeFileNameShort(String strFileName)
        {
            // Uses the last dot anywhere in the path, so "out.v2/movie" becomes "out"; a name
            // whose only dot comes first, such as ".bmp", is kept whole.
            int nPos = strFileName.LastIndexOf(".");
            if (nPos > 0)
            {
                return strFileName.Substring(0,nPos);
            }

            return strFileName;
        }
    }
}
