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
            return true;
        }

        public override void AddBitmap(System.Drawing.Bitmap bmp)
        {
        }

        public override void Close()
        {
        }


        private string MakeFileNameShort(String strFileName)
        {
            int nPos = strFileName.LastIndexOf(".");
            if (nPos > 0)
            {
                return strFileName.Substring(0,nPos);
            }

            return strFileName;
        }
    }
}
