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

        public CDummySprite()
        {
            m_img = LoadDummy();
            m_rnd = new Random();
            // Starts in the top left corner, walking along one of the four iso diagonals (2:1)
            m_nDirX = (m_rnd.Next(2) == 0) ? -2 : 2;
            m_nDirY = (m_rnd.Next(2) == 0) ? -1 : 1;
            m_ptPos = new SPoint(0, 0);
        }

        /// <summary>
        /// One step of the random walk inside an image of nSizeX x nSizeY: now and then the sprite
        /// turns to another diagonal, and it bounces back on the borders so that it stays inside.
        /// </summary>
        public void Animate(int nSizeX, int nSizeY)
        {
            int nMaxX = nSizeX - m_img.GetSizeX();
            int nMaxY = nSizeY - m_img.GetSizeY();
            if (m_rnd.Next(10) == 0) m_nDirX = -m_nDirX;
            if (m_rnd.Next(10) == 0) m_nDirY = -m_nDirY;
            if (m_ptPos.m_nX + m_nDirX < 0 || m_ptPos.m_nX + m_nDirX > nMaxX) m_nDirX = -m_nDirX;
            if (m_ptPos.m_nY + m_nDirY < 0 || m_ptPos.m_nY + m_nDirY > nMaxY) m_nDirY = -m_nDirY;
            m_ptPos.m_nX = Math.Max(0, Math.Min(m_ptPos.m_nX + m_nDirX, nMaxX));
            m_ptPos.m_nY = Math.Max(0, Math.Min(m_ptPos.m_nY + m_nDirY, nMaxY));
        }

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
            img.Dispose();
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
                Bitmap img;
                // A 32 bpp ARGB copy: libgdiplus (Mono) makes the keyed colour of a 24 bpp bitmap opaque white
                using (Bitmap bmpFile = new Bitmap(FCGlobal.GetDummyFileName()))
                    img = new Bitmap(bmpFile);
                if (img.Width <= 5 || img.Height <= 5 || img.Width >= 100 || img.Height >= 100)
                {
                    img.Dispose();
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
