/*
 * Base for writers that turn a series of bitmaps into a file. Callers get one from GetVideoStream,
 * call Initialize with the frame size, call AddBitmap once per frame, then call Close.
 */
using System.Drawing;

namespace AltaRex
{
    public abstract class CVideoStream
    {
        protected string m_strFileName;

        public abstract bool Initialize(int nWidth, int nHeight);
        public abstract void AddBitmap(Bitmap bmp);
        public abstract void Close();
        
        public CVideoStream(string strFileName)
        {
            m_strFileName = strFileName;
        }

        public static CVideoStream GetVideoStream(string strType, string strFileName)
        {
            // Matching is case-sensitive, so any other type, such as "BMP", gives null.
            switch( strType)
            {
                case "bmp":
                    return new CVideoStreamBmp(strFileName);
                case "gif":
                    return new CVideoStreamGif(strFileName);
                case "avi":
                    return new CVideoStreamAvi(strFileName);
            }
            return null;
        }
    }
}
