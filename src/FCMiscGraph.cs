/*
 * Holds static drawing helpers for bitmaps and coordinates. They cover tinting an image toward a
 * color, copying a Bitmap into a CAPImage, distances and ordering of points, clipping a source
 * rectangle against a destination, and tiling a frame border from two strip images.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
	public class FCMiscGraph
	{
		public static void AlphaBlend(byte r1, byte g1, byte b1, byte npc, byte r2, byte g2, byte b2, 
			out byte rNew, out byte gNew, out byte bNew)
		{
			// npc is the percent weight of the first color and is expected to be in 0..100. For
			// example, r1 200, r2 100 and npc 25 give 50 + 75 = 125.
			rNew = (byte)Math.Min(r1 * npc / 100 + r2 * (100 - npc) / 100, 255);
			gNew = (byte)Math.Min(g1 * npc / 100 + g2 * (100 - npc) / 100, 255);
			bNew = (byte)Math.Min(b1 * npc / 100 + b2 * (100 - npc) / 100, 255);
		}

		public static Bitmap AlphaBlend(Image img, byte r, byte g, byte b, byte npc)
		{
			byte rNew, gNew, bNew;

			// The source is copied into a new Bitmap for pixel access. The destination keeps the
			// source size and pixel format, and alpha is copied through unchanged.
			Bitmap bmpSrc = new Bitmap(img);
			Bitmap bmpDst = new Bitmap(img.Width, img.Height, img.PixelFormat);
			BitmapUnsafe bmpuImgSrc = new BitmapUnsafe(bmpSrc);
			BitmapUnsafe bmpuImgDst = new BitmapUnsafe(bmpDst);
			int nImgWidth = bmpSrc.Width;
			int nImgHeight = bmpSrc.Height;
			// Access and Release bracket the pixel loop. NextCol and NextRow move both cursors in
			// step, so the two bitmaps must have the same size.
			bmpuImgSrc.Access();
			bmpuImgDst.Access();
			for (int nH = 0; nH < nImgHeight; nH++)
			{
				for (int nW = 0; nW < nImgWidth; nW++)
				{
					AlphaBlend(bmpuImgSrc.R, bmpuImgSrc.G, bmpuImgSrc.B, npc, r, g, b, out rNew, out gNew, out bNew);
					bmpuImgDst.A = bmpuImgSrc.A;
					bmpuImgDst.R = rNew;
					bmpuImgDst.G = gNew;
					bmpuImgDst.B = bNew;
					bmpuImgSrc.NextCol();
					bmpuImgDst.NextCol();
				}
				bmpuImgSrc.NextRow();
				bmpuImgDst.NextRow();
			}
			bmpuImgDst.Release();
			bmpuImgSrc.Release();
			bmpSrc.Dispose();

			return bmpDst;
		}

		public static void PasteBitmap(Bitmap bitmapSrc, Bitmap bitmapDst)
		{
			Graphics g = Graphics.FromImage(bitmapDst);
			g.DrawImageUnscaled(bitmapSrc, 0, 0);
			g.Dispose();
		}

		public static void PasteBitmap(Bitmap bmpSrc, CAPImage imgDst)
		{
			BitmapUnsafe bmpu = new BitmapUnsafe(bmpSrc);
			int nSizeX = bmpSrc.Width;
			int nSizeY = bmpSrc.Height;
			bmpu.Access();
			for (int nYS = 0; nYS < nSizeY; nYS++)
			{
				for (int nXS = 0; nXS < nSizeX; nXS++)
				{
					// Only fully transparent pixels become CAPColor.Transparent; any other alpha
					// is written as a solid pixel, so partial transparency is lost.
					if (bmpu.A == 0) 
					{
						imgDst.SetPixel(nXS, nYS, CAPColor.Transparent);
					}
					else
					{
						imgDst.SetPixel(nXS, nYS, bmpu.R, bmpu.G, bmpu.B, CAPColor.EFLAG.SOLID);
					}
					// Each pixel's overlap value is set to its own row index.
					imgDst.SetOverlap(nXS, nYS, nYS);
					bmpu.NextCol();
				}
				bmpu.NextRow();
			}
			bmpu.Release();
		}

		public static int Pythagorean(SPoint pt1, SPoint pt2)
		{
			return Pythagorean(pt1.m_nX, pt1.m_nY, pt2.m_nX, pt2.m_nY);
		}

		public static int Pythagorean(int nX1, int nY1, int nX2, int nY2)
		{
			// The Euclidean distance is rounded to an integer; for example, (0,0) to (3,4) gives
			// 5.
			return (int)Math.Round(Math.Sqrt((nX2 - nX1) * (nX2 - nX1) + (nY2 - nY1) * (nY2 - nY1)));
		}

		public static int	CalcDistanceInclude(int n1, int n2)
		{
			// Gives a signed, inclusive count of positions from n1 to n2. For example, 2 to 5
			// gives 4, 5 to 2 gives -4, and equal values give 0.
			return n2 - n1 + ((n2 > n1) ? 1 : (n2 < n1) ? -1 : 0);
		}

		public static void OrderPoint(int nX1, int nY1, int nX2, int nY2, out int nOutX1, out int nOutY1, out int nOutX2, out int nOutY2)
		{
			// X and Y are ordered independently, so the outputs are the top-left and bottom-right
			// corners of the box.
			nOutX1 = (nX1 < nX2) ? nX1 : nX2;
			nOutY1 = (nY1 < nY2) ? nY1 : nY2;
			nOutX2 = (nX1 < nX2) ? nX2 : nX1;
			nOutY2 = (nY1 < nY2) ? nY2 : nY1;
		}

		public static Boolean GetDrawBound(int nPosX, int nPosY, int nSrcX, int nSrcY, int nDstX, int nDstY, 
			out int nStartX, out int nStartY, out int nEndX, out int nEndY)
		{
			nStartX = 0;
			nStartY = 0;
			nEndX = 0;
			nEndY = 0;
			if (nPosX >= nDstX || nPosY >= nDstY) 
			{
				return false;
			}
			if (nPosX + nSrcX <= 0 || nPosY + nSrcY <= 0) 
			{
				return false;
			}
			nStartX = (nPosX < 0) ? nPosX * -1 : 0;
			nStartY = (nPosY < 0) ? nPosY * -1 : 0;
			nEndX = (nPosX + nSrcX > nDstX) ? nDstX - nPosX: nSrcX;
			nEndY = (nPosY + nSrcY > nDstY) ? nDstY - nPosY : nSrcY;
			return true;
		}

		public static void DrawImageFrame(int nPosX, int nPosY, int nWidth, int nHeight, Image imgH, Image imgV, Graphics g)
		{
			// The Graphics.Clip getter returns a copy of the current clip, which is restored at
			// the end and then disposed.
			Region rgnClip = g.Clip; 

			// upper lower
			g.SetClip(new Rectangle(nPosX, nPosY, nWidth, nHeight));
			// The horizontal strip is tiled along the top and bottom edges, and the clip cuts off
			// the last tile at the right edge.
			for (int nPosXS = 0; nPosXS < nWidth; nPosXS += imgH.Width)
			{
				g.DrawImageUnscaled(imgH, nPosX + nPosXS, nPosY);
				g.DrawImageUnscaled(imgH, nPosX + nPosXS, nPosY + nHeight - imgH.Height);
			}
			// left right
			g.SetClip(new Rectangle(nPosX, nPosY + imgH.Height, nWidth, nHeight - imgH.Height * 2));
			// The vertical strip is tiled down the left and right edges between the two horizontal
			// strips, clipped so it does not overrun the bottom strip.
			for (int nPosYS = 0; nPosYS < nHeight - imgH.Height * 2; nPosYS += imgV.Height)
			{
				g.DrawImageUnscaled(imgV, nPosX, nPosY + imgH.Height + nPosYS);
				g.DrawImageUnscaled(imgV, nPosX + nWidth - imgV.Width, nPosY + imgH.Height + nPosYS);
			}
			g.SetClip(rgnClip, System.Drawing.Drawing2D.CombineMode.Replace);
			rgnClip.Dispose();
		}
	}
}
