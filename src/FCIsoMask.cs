/*
 * For each column of an image, computes the rows that fall outside an isometric diamond, then
 * marks or clears those pixels. Each bound combines two diagonal lines that meet at the middle
 * column and is clamped to the image height. ApplyMask paints the pixels above the upper bound and
 * below the lower bound with CAPColor.Mask. RemoveMask turns every mask-flagged pixel back to
 * transparent.
 */
using System;

namespace AltaRex
{
	//////////////////////////////////////////////////////////////////////////////////////////
	// アイソメ用に切られたdefマスクを計算するクラス

	public class FCIsoMask
	{
		public static int GetMaskUpperBound(int nPixelX, CAPImage img)
		{
			int nBoundA;
			int nBoundA1 = -(img.GetSizeX() / 4) + 1;
			int nBoundA2 = (img.GetSizeX() / 4) - 1 + 1;
			nBoundA = (nPixelX / 2) + nBoundA1;
			// For a 40×30 image, column 0 gives max(-9, 10) = 10 and column 20 gives max(1, 0) =
			// 1, so the masked top band is deepest at the edges. The clamp to SizeY masks a column
			// completely when the diagonals pass below the image.
			nBoundA = Math.Min(Math.Max(nBoundA, nPixelX / -2 + nBoundA2), img.GetSizeY());
			return nBoundA;
		}

		public static int GetMaskLowerBound(int nPixelX, CAPImage img)
		{
			int nBoundB;
			int nBoundB1 = img.GetSizeY() - img.GetSizeX() / 4;
			int nBoundB2 = img.GetSizeY() + img.GetSizeX() / 4 + ((img.GetSizeX() % 4 <= 1) ? -1 : 0);
			nBoundB = (nPixelX / 2) + nBoundB1;
			// Holding the result at -1 or above means a column wholly outside the diamond is
			// masked entirely by the downward loop in ApplyMask.
			nBoundB = Math.Max(Math.Min(nBoundB, nPixelX / -2 + nBoundB2), -1);
			return nBoundB;
		}

		public static Boolean IfPixelMask(int nPixelX, int nPixelY, CAPImage img, Boolean bMaskUpper, Boolean bMaskLower)
		{
			if ((bMaskUpper) && (nPixelY < GetMaskUpperBound(nPixelX, img))) 
			{
				return true;
			}
			if ((bMaskLower) && (nPixelY > GetMaskLowerBound(nPixelX, img))) 
			{
				return true;
			}
			return false;
		}

		public static void ApplyMask(CAPImage img, Boolean bMaskUpper, Boolean bMaskLower)
		{
			if (img == null)
			{
				return;
			}
			if (!(bMaskUpper || bMaskLower))
			{
				return;
			}
			for (int nX = 0; nX < img.GetSizeX(); nX++)
			{
				int nStart = bMaskUpper ? GetMaskUpperBound(nX, img) : 0;
				int nEnd = bMaskLower ? GetMaskLowerBound(nX, img) : img.GetSizeY() - 1;
				
				for (int nY = 0; nY < nStart; nY++)
				{
					img.SetPixel(nX, nY, CAPColor.Mask);
				}
				for (int nY = img.GetSizeY() - 1; nY > nEnd; nY--)
				{
					img.SetPixel(nX, nY, CAPColor.Mask);
				}
			}
		}

		public static void RemoveMask(CAPImage img)
		{
			if (img == null)
			{
				return;
			}
			for (int nYS = 0; nYS < img.GetSizeY(); nYS++)
			{
				for (int nXS = 0; nXS < img.GetSizeX(); nXS++)
				{
					// Only the f component is compared, so any pixel carrying the mask flag is
					// cleared whatever its color channels hold.
					if (CAPColor.FromColorCodeF(img.GetPixel(nXS, nYS)) == (byte)CAPColor.EFLAG.MASK) 
					{
						img.SetPixel(nXS, nYS, CAPColor.Transparent);
					}
				}
			}
		}
	}
}
