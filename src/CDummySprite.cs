using System;
using System.IO;
using System.Drawing;

namespace AltaRex
{
    public class CDummySprite
    {
        CAPImageIso m_img;
        int m_nDirX;
        int m_nDirY;
        SPoint m_ptPos;
        Random m_rnd;

        public SPoint GetPos()
        {
            return m_ptPos;
        }

        public CAPImageIso GetImg()
        {
            return m_img;
        }

        public void DrawTo(CAPImageIso imgIso)
        {
            m_img.DrawTo(imgIso, m_ptPos.m_nX, m_ptPos.m_nY);
        }

        CAPImageIso LoadDummy()
        {
            CAPImageIso imgDummy = null;
            Bitmap img = LoadDefaultBitmap();
            if (img == null) return null;

            imgDummy = new CAPImageIso(img.Width, img.Height);
            FCMiscGraph.PasteBitmap(img, imgDummy);
            for (int nY = 0; nY < imgDummy.GetSizeY(); nY++)
            {
                for (int nX = 0; nX < imgDummy.GetSizeX(); nX++)
                {
                    imgDummy.SetOverlap(nX, nY, imgDummy.GetSizeY() - 1);
                }
            }
            return imgDummy;
        }

        Bitmap LoadDefaultBitmap()
        {
            if (!File.Exists(FCGlobal.GetDummyFileName()))
                return null;
            
            try
            {
                Bitmap img = new Bitmap(FCGlobal.GetDummyFileName());
                if (img.Width <= 5 || img.Height <= 5 || img.Width >= 100 || img.Height >= 100)
                {
                    return null;
                }
                img.MakeTransparent(img.GetPixel(0, 0));
                return img;
            }
            catch (Exception exc)
            {
                FCReportCrash.ReportCrash(exc);
                return null;
            }
        }
    }
}
