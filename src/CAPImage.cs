using System;
using System.Linq;
using System.Drawing;
using System.IO;

namespace AltaRex
{ // namespace scope

    /// <summary>
    /// Class of animation object image data.
    /// </summary>
    public class CAPImage
    {

    #region PublicFunction

        /// <summary> This constructor is the initializer of all members. </summary>
        public CAPImage()
        {
            m_nX = 0;
            m_nY = 0;
            m_buf = null;
        } // CAPImage()

        /// <summary>This constructor specifies the initial values.</summary>
        public CAPImage(int nX, int nY)
        {
            m_nX = nX;
            m_nY = nY;
            m_buf = new uint[GetBufSize(m_nX, m_nY)];
            Fill((byte)0, 0, 0, (byte)CAPColor.EFLAG.TRANS);
        } // CAPImage()

        /// <summary>This constructor elims initialization of a buffer object.</summary>
        protected CAPImage(int nX, int nY, bool bNoInit)
        {
            m_nX = nX;
            m_nY = nY;
            m_buf = new uint[GetBufSize(m_nX, m_nY)];
        } // CAPImage()

        /// <summary> Get the width of this image. </summary>
        public int GetSizeX()
        {
            return m_nX;
        } // GetSizeX()

        /// <summary> Get the height of this image. </summary>
        public int GetSizeY()
        {
            return m_nY;
        } // GetSizeY()

        /// <summary>Draw this to the specified bitmap.</summary>
        /// <param name="bmp">Distination bitmap</param>
        /// <param name="nPosX">Position in the distination</param>
        /// <param name="nPosY">Position in the distination</param>
        public virtual void DrawTo(Bitmap bmp, int nPosX, int nPosY)
        {
            uint col;
            int left, top, right, bottom;

            if (!FCMiscGraph.GetDrawBound(nPosX, nPosY, m_nX, m_nY,
                                          bmp.Width, bmp.Height,
                                          out left, out top, out right, out bottom))
            {
                return;
            }

            BitmapUnsafe srch = new BitmapUnsafe(bmp);
            srch.Access();
                                            
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    col = GetPixel(x, y);
                    srch.Seek(nPosX + x, nPosY + y);

                    if (CAPColor.FromColorCodeF(col) == (byte)CAPColor.EFLAG.SOLID)
                    {
                        srch.A = 255;
                        srch.R = CAPColor.FromColorCodeR(col);
                        srch.G = CAPColor.FromColorCodeG(col);
                        srch.B = CAPColor.FromColorCodeB(col);
                    }
                } // for x
            } // for y

            srch.Release();
        } // DrawTo()

        public virtual void DrawTo(CAPImage img, int nPosX, int nPosY)
        {
            DrawTo(img, nPosX, nPosY, 0);
        }

        public virtual void DrawTo(CAPImage img, int nPosX, int nPosY,
                                   int nIsoAjust)
        {
            uint col;
            int left, top, right, bottom;

            if (!FCMiscGraph.GetDrawBound(nPosX, nPosY, m_nX, m_nY,
                                          img.GetSizeX(), img.GetSizeY(),
                                          out left, out top, out right, out bottom))
            {
                return;
            }
                                            
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    col = GetPixel(x, y);

                    if (CAPColor.FromColorCodeF(col) == (byte)CAPColor.EFLAG.SOLID)
                    {
                        img.SetPixel(nPosX + x, nPosY + y, col);
                        img.SetOverlap(nPosX + x, nPosY + y, nPosY + y);
                    }
                } // for x
            } // for y


        } // DrawTo()

        /// <summary>
        /// Paste this to the specified bitmap whose left-top position is (0,0).
        /// </summary>
        /// <param name="bmp">Destination</param>
        public virtual void PasteTo(Bitmap bmp)
        {
            PasteTo(bmp, Color.FromArgb(0,0,0,0));
        } // PasteTo()

        /// <summary>Paste a cast.</summary>
        /// <param name="bmp">Destination</param>
        /// <param name="colTrans">Color of transparancy area.</param>
        public virtual void PasteTo(Bitmap bmp, Color colTrans)
        {
            if (GetSizeX() != bmp.Width || GetSizeY() != bmp.Height)
            {
                return;
            }

            uint col;
            BitmapUnsafe srch = new BitmapUnsafe(bmp);
            srch.Access();
                                            
            for (int y = 0; y < m_nY; y++)
            {
                for (int x = 0; x < m_nX; x++)
                {
                    col = GetPixel(x, y);

                    if (CAPColor.FromColorCodeF(col) == (byte)CAPColor.EFLAG.SOLID)
                    {
                        srch.A = 255;
                        srch.R = CAPColor.FromColorCodeR(col);
                        srch.G = CAPColor.FromColorCodeG(col);
                        srch.B = CAPColor.FromColorCodeB(col);
                    }
                    else
                    {
                        srch.A = colTrans.A;
                        srch.R = colTrans.R;
                        srch.G = colTrans.G;
                        srch.B = colTrans.B;
                    }
                    srch.NextCol();
                } // for x

                srch.NextRow();
            } // for y

            srch.Release();
        } // PasteTo()

        /// <summary>Paste this value to specified image object.</summary> 
        public virtual void PasteTo(CAPImage img)
        {
            if (GetSizeX() == img.GetSizeX()
             && GetSizeY() == img.GetSizeY()
             && m_buf.Length == img.m_buf.Length)
            {
                System.Array.Copy(m_buf, 0, img.m_buf, 0, m_buf.Length);
            }
        } // PasteTo()

        /// <summary>Fill the color in whole of the image.</summary>
        /// <param name="col">Cast information</param>
        public virtual void Fill(CAPColor col)
        {
            Fill(col.r, col.g, col.b, col.f);
        } // Fill()

        /// <summary>Fill the color in whole of the image.</summary>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        /// <param name="f">Flag value</param>
        public virtual void Fill(byte r, byte g, byte b, byte f)
        {
            DrawRect(0, 0, m_nX, m_nY, r, g, b, f);
        } // Fill()

        /// <summary>Draw a rectangle of specified color.</summary>
        /// <param name="nPosX">Left position</param>
        /// <param name="nPosY">Top position</param>
        /// <param name="nWidth">Width of the rect</param>
        /// <param name="nHeight">Height of the rect</param>
        /// <param name="col">Cast information</param>
        public virtual void DrawRect(int nPosX, int nPosY, int nWidth, int nHeight, CAPColor col)
        {
            DrawRect(nPosX, nPosY, nWidth, nHeight, col.r, col.g, col.b, col.f);
        } // DrawRect()

        /// <summary>Draw a rectangle of specified color.</summary>
        /// <param name="nPosX">Left position</param>
        /// <param name="nPosY">Top position</param>
        /// <param name="nWidth">Width of the image</param>
        /// <param name="nHeight">Height of the image</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        /// <param name="f">Flag value</param>
        public virtual void DrawRect(int nPosX, int nPosY, int nWidth, int nHeight, byte r, byte g, byte b, byte f)
        {
            uint col = CAPColor.GetColorCode(r, g, b, f);
            int left, top, right, bottom;

            if (!FCMiscGraph.GetDrawBound(nPosX, nPosY, nWidth, nHeight, m_nX, m_nY,
                                          out left, out top, out right, out bottom))
            {
                return;
            }

            for (int y = top; y < bottom; y++)
            {
                for (int x=left; x < right; x++)
                {
                    SetPixel(nPosX + x, nPosY + y, col);
                    SetOverlap(nPosX + x, nPosY + y, nPosY + y);
                }
            }
        } // DrawRect()

        /// <summary>Get whether or not this image is null all over.</summary>
        public virtual bool IsBlank()
        {
            uint colMask = CAPColor.Mask.GetColorCode();
            uint colTrans = CAPColor.Transparent.GetColorCode();

            for (int i=0; i < m_buf.Length; i++)
            {
                if (m_buf[i] != colMask && m_buf[i] != colTrans)
                {
                    return false;
                }
            }
            return true;
        } // IsBlank()

        /// <summary>Set a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Positin vertically</param>
        /// <param name="col">Cast information</param>
        public void SetPixel(int nX, int nY, CAPColor col)
        {
            SetPixel(nX, nY, col.r, col.g, col.b, col.f);
        } // SetPixel()

        /// <summary>Set a pixel value and set a flag as "solid color".</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Position vertically</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        public void SetPixel(int nX, int nY, byte r, byte g, byte b)
        {
            SetPixel(nX, nY, r, g, b, (byte)CAPColor.EFLAG.SOLID);
        } // SetPixel()

        /// <summary>Set a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Positin vertically</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Bule value</param>
        /// <param name="f">Flag value</param>
        public void SetPixel(int nX, int nY, byte r, byte g, byte b, CAPColor.EFLAG f)
        {
            SetPixel(nX, nY, r, g, b, (byte)f);
        } // SetPixel()

        /// <summary>Set a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Positin vertically</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Bule value</param>
        /// <param name="f">Flag value</param>
        public void SetPixel(int nX, int nY, byte r, byte g, byte b, byte f)
        {
            SetPixel(nX, nY, CAPColor.GetColorCode(r, g, b, f));
        } // SetPixel()

        /// <summary>Set a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Positin vertically</param>
        /// <param name="nColor">Color code of a color value</param>
        public void SetPixel(int nX, int nY, uint nColor)
        {
            m_buf[GetPixelPos(nX, nY)] = nColor;
        } // SetPixel()

        /// <summary>Get a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Position vertically</param>
        public void GetPixel(int nX, int nY, out CAPColor col)
        {
            col = CAPColor.FromColor(GetPixel(nX, nY));
        } // GetPixel()

        /// <summary>Get a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Position vertically</param>
        /// <param name="r">Red value</param>
        /// <param name="g">Green value</param>
        /// <param name="b">Blue value</param>
        /// <param name="f">Flag value</param>
        public void GetPixel(int nX, int nY, out byte r, out byte g, out byte b, out byte f)
        {
            CAPColor.GetColorRGBF(GetPixel(nX, nY), out r, out g, out b, out f);
        } // GetPixel()

        /// <summary>Get a pixel value.</summary>
        /// <param name="nX">Position horizontally</param>
        /// <param name="nY">Positin vertically</param>
        /// <returns>Color code of a color value</returns>
        public uint GetPixel(int nX, int nY)
        {
            return m_buf[GetPixelPos(nX, nY)];
        } // GetPixel()

        /// <summary>Get a pixel by index of 1-dimentional array.</summary>
        protected int GetPixelPos(int nX, int nY)
        {
            return nY * m_nX + nX;
        } // GetPixelPos()

        /// <summary>Get depth of overlaping of this pixel.</summary>
        public virtual int GetOverlap(int nX, int nY)
        {
            return nY;
        } // GetOverlap()

        /// <summary>Set overlaping structure from another pixels to this one.</summary>
        public virtual void SetOverlap(int nX, int nY, int nOverlap)
        {
        } // SetOverlap()

        /// <summary>Get a array size by x-size and y-size.</summary>
        protected int GetBufSize(int nX, int nY)
        {
            return nX * nY;
        } // GetBufSize()

        /// <summary>Duplicate this image.</summary>
        public virtual CAPImage Clone()
        {
            CAPImage img = new CAPImage();
            CloneData(img);
            return img;
        } // Clone()

        /// <summary>Clone own all data.</summary>
        protected void CloneData(CAPImage img)
        {
            img.m_nX = m_nX;
            img.m_nY = m_nY;
            img.m_buf = (uint[]) m_buf.Clone();
        } // CloneData()

        /// <summary>Load and add a file in a binary reader.</summary>
        public virtual void Load(BinaryReader reader)
        {
            byte[] temp = null;

            this.m_nX = reader.ReadInt32();
            this.m_nY = reader.ReadInt32();
 
            int nCompLen = reader.ReadInt32();
            temp = reader.ReadBytes(nCompLen);
            this.m_buf = FCZip.UnzipArrayToUInt(temp);

            if (m_buf == null
             || m_buf.Length != GetBufSize(m_nX, m_nY))
            {
                throw new CAPException_Load("Invalide image buffer size in stream.");
            }
        } // Load()
                
        /// <summary>Store a file in a specified binary writer.</summary>
        public virtual void Save(BinaryWriter writer)
        {
            byte[] temp = FCZip.ZipArray(m_buf);

            writer.Write(this.m_nX);
            writer.Write(this.m_nY);
            writer.Write(temp.Length);
            writer.Write(temp);
        } // Save()
    #endregion // PublicFunction

    #region Members
        protected int m_nX, m_nY;
        protected uint[] m_buf;
    #endregion // Members

    } // CAPImage class

} // AltaRex namespace scope
