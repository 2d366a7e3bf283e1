/*
 * Adds a per-pixel depth to CAPImage so that images drawn onto one another hide each other by
 * depth. Depths live in a row-major array of width times height shorts. Drawing onto another
 * CAPImageIso compares depths pixel by pixel, while drawing onto a plain CAPImage uses the base
 * drawing. Clone, PasteTo, Load and Save carry the depth array along with the base image.
 */
using System;
using System.IO;

namespace AltaRex
{
    public class CAPImageIso : CAPImage
    {
        //***************************************************
        // Construction and destruction
        //***************************************************
        public CAPImageIso()
        {
            m_bufOverlap = null;
        }
        public CAPImageIso(int nX, int nY)
            : base(nX,nY,true )
        {
            m_bufOverlap = new short[GetBufOverlapSize(nX,nY)];
            Fill(0,0,0,0x01);
        }
        //***************************************************
        // Drawing
        //***************************************************
        public override void DrawTo(CAPImage img, int nPosX, int nPosY)
        {
            this.DrawTo(img, nPosX, nPosY, 0);
        }
        public override void DrawTo(CAPImage img, int nPosX, int nPosY, int nIsoAjust)
        {
            if (img is CAPImageIso)
            {
                DrawTo((CAPImageIso)img, nPosX, nPosY, nIsoAjust);
            }
            else
            {
                base.DrawTo(img, nPosX, nPosY, nIsoAjust);
            }
        }
        public virtual void DrawTo(CAPImageIso img, int nPosX, int nPosY)
        {
            DrawTo(img, nPosX, nPosY, 0);
        }
        public virtual void DrawTo(CAPImageIso img, int nPosX, int nPosY, int nIsoAjust)
        {
            int nMinX, nMinY, nMaxX, nMaxY; 
            // When the bound call returns false nothing is drawn; otherwise the loops walk source
            // pixels from nMin up to, but not including, nMax.
            if (!FCMiscGraph.GetDrawBound(nPosX,nPosY,m_nX,m_nY,img.GetSizeX(),img.GetSizeY(),out nMinX,out nMinY,out nMaxX,out nMaxY))
            {
                return;
            }
            for (int nY = nMinY; nY < nMaxY; nY++)
            {
                for (int nX = nMinX; nX < nMaxX; nX++)
                {
                    uint pixel = GetPixel(nX,nY);
                    if (CAPColor.FromColorCodeF(pixel) == (uint)CAPColor.EFLAG.SOLID)
                    {
                        // Only SOLID source pixels reach here. The depth is the stored one shifted
                        // by nPosY and nIsoAjust, and it loses only to a deeper SOLID destination
                        // pixel. Example: stored 10 and nPosY 5 give 15; a SOLID destination at 20
                        // keeps its pixel, while one at 12 is overwritten and raised to 15.
                        int overlap = nPosY + GetOverlap(nX,nY) + nIsoAjust;
                        int overlapDst = img.GetOverlap(nPosX+nX,nPosY+nY);
                        uint pixelDst1 = img.GetPixel(nPosX+nX,nPosY+nY);
                        if (overlap < overlapDst && CAPColor.FromColorCodeF(pixelDst1) == (uint)CAPColor.EFLAG.SOLID)
                        {
                            continue;
                        }
                        img.SetPixel(nPosX+nX, nPosY+nY, pixel);
                        // On equal depth the pixel is written but the stored depth stays as it
                        // was.
                        if (overlap > overlapDst)
                        {
                            img.SetOverlap(nPosX+nX,nPosY+nY,overlap);
                        }
                    }
                }
            }
        }

        //***************************************************
        // Util and tools
        //***************************************************
        public override void PasteTo(CAPImage img)
        {
            // A size mismatch does nothing at all.
            if (GetSizeX() == img.GetSizeX() && GetSizeY() == img.GetSizeY())
            {
                base.PasteTo(img);
                if (img is CAPImageIso)
                {
                    Array.Copy(m_bufOverlap, 0, ((CAPImageIso)img).m_bufOverlap, 0, m_bufOverlap.Length);
                }
            }
        }

        public override int GetOverlap(int nX, int nY)
        {
            // Out-of-range coordinates throw from the array instead of clipping.
            return (int)m_bufOverlap[m_nX * nY + nX];
        }
        public override void SetOverlap(int nX, int nY, int nOverlap)
        {
            // Values outside the short range are cut to 16 bits.
            m_bufOverlap[m_nX * nY + nX] = (short)nOverlap;
        }

        protected int GetBufOverlapSize(int nX, int nY)
        {
            return nX*nY;
        }

        public override CAPImage Clone()
        {
            // This constructor leaves the depth array null; CloneData then gives the copy its own
            // array.
            CAPImageIso img  = new CAPImageIso();
            CloneData(img);
            return img;
        }
        protected void CloneData(CAPImageIso img)
        {
            base.CloneData(img);
            img.m_bufOverlap = (short[])m_bufOverlap.Clone();
        }
        public override void Load(System.IO.BinaryReader reader)
        {
            byte[] buf = null;
            base.Load(reader);
            // After the base data come a byte count, then that many bytes of the zipped depth
            // array, the same order Save writes.
            int nLen = reader.ReadInt32();
            buf = reader.ReadBytes(nLen);
            m_bufOverlap = FCMiscFormat.BytesArrayToShortsArray(FCZip.UnzipArray(buf));
            // A missing or wrongly sized array throws, since depth lookups index by width times
            // height.
            if (m_bufOverlap == null || m_bufOverlap.Length != GetBufOverlapSize(m_nX, m_nY))
            {
                throw new CAPException_Load("Invalide overlap buffer size in stream.");
            }
        }
        public override void Save(System.IO.BinaryWriter writer)
        {
            byte[] buf = FCZip.ZipArray(FCMiscFormat.ShortsArrayToBytesArray(m_bufOverlap));
            base.Save(writer);
            writer.Write(buf.Length);
            writer.Write(buf);
        }

        //***************************************************
        // Member variables
        //***************************************************
        protected short[] m_bufOverlap;
    }
    
}
