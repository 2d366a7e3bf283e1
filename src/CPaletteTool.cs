/*
 * Builds a reduced color palette from a stream of packed color codes. AddColor counts exact
 * repeats. Once 1024 entries exist, AddColor instead merges a new color into the nearest entry
 * with the same f component. ReducePalette then repeatedly removes one entry of the closest pair,
 * optionally merging it into the other, until the target size is reached. MapColor maps a color to
 * its exact or nearest entry, SortPaletteOrder reorders entries by a channel-dominance key, and
 * the SetTo and SetFrom methods copy entries to and from a CCompoPalette.
 */
using System;
using System.Collections;

namespace AltaRex
{
	//////////////////////////////////////////////////////////////////////////////////////////
	// Colors palette tool.

	public class CPaletteTool
	{
		private const int MAX_LISTSIZE = 1024;

		/// <summary>
		/// One palette entry: a packed code, its unpacked components and the number of input colors
		/// it stands for. CompareTo orders entries by descending count.
		/// </summary>
		private class CColorTool : IComparable
		{
			private uint m_nColor;
			private CAPColor m_color;
			private int m_nCount;

			public CColorTool(uint nColor)
			{
				m_nColor = nColor;
				m_color = CAPColor.FromColor(nColor);
				m_nCount = 1;
			}

			public uint GetColorCode()
			{
				return m_nColor;
			}

			public CAPColor GetColor()
			{
				return m_color;
			}

			public int GetCount()
			{
				return m_nCount;
			}

			public void IncCount()
			{
				m_nCount++;
			}

			public void MergeColor(CColorTool colorMerge)
			{
				MergeColor(colorMerge.m_nColor, colorMerge.m_nCount);
			}

			public void MergeColor(uint nColorMerge)
			{
				MergeColor(nColorMerge, 1);
			}

			public void MergeColor(uint nColorMerge, int nCountMerge)
			{
				byte rOut = CAPColor.FromColorCodeR(nColorMerge);
				byte gOut = CAPColor.FromColorCodeG(nColorMerge);
				byte bOut = CAPColor.FromColorCodeB(nColorMerge);
				// This is a count-weighted average for each channel with truncating division. For
				// example, r 100 with count 3 merged with r 200 with count 1 gives (300 + 200) / 4
				// = 125. The f component is left unchanged.
				m_color.r = (byte)Math.Min((m_color.r * m_nCount + rOut * nCountMerge) / (m_nCount + nCountMerge), 255);
				m_color.g = (byte)Math.Min((m_color.g * m_nCount + gOut * nCountMerge) / (m_nCount + nCountMerge), 255);
				m_color.b = (byte)Math.Min((m_color.b * m_nCount + bOut * nCountMerge) / (m_nCount + nCountMerge), 255);
				// The code is rebuilt from the averaged components, so IsEqual afterwards matches
				// the averaged color and not either input.
				m_nColor = m_color.GetColorCode();
				m_nCount += nCountMerge;
			}

			public Boolean IsEqual(uint nColor)
			{
				return (m_nColor == nColor);
			}

			public int CompareTo(object obj) 
			{
				int nCount = ((CColorTool)obj).m_nCount;
				// The result is reversed so that a sort puts the most-used entries first.
				return m_nCount < nCount ? 1 : m_nCount > nCount ? -1 : 0;
			}
		}

		//////////////////////////////////////////////////////////////////////
		private ArrayList m_lstColorTool;

		public CPaletteTool()
		{
			m_lstColorTool = new ArrayList();
		}

		public int GetColorCount()
		{
			return m_lstColorTool.Count;
		}

		private CColorTool GetColorTool(int i)
		{
			return (CColorTool)m_lstColorTool[i];
		}

		public uint MapColor(uint nColor)
		{
			// An exact match is tried first, then the nearest entry with the same f component. If
			// neither exists, including when the palette is empty, the input color is returned
			// unchanged.
			int nIndex = FindPaletteIndexExact(nColor);
			if (nIndex == -1)
			{
				nIndex = FindPaletteIndexNear(nColor);
			}
			if (nIndex != -1) 
			{
				return GetColorTool(nIndex).GetColorCode();
			}
			return nColor;
		}

		public void AddColor(uint nColor)
		{
			int nIndex = FindPaletteIndexExact(nColor);
			if (nIndex == -1)
			{
				if (m_lstColorTool.Count < MAX_LISTSIZE)
				{
					// パレットに増やせるとき
					CColorTool colorTool = new CColorTool(nColor);
					m_lstColorTool.Add(colorTool);
				}
				else
				{
					// パレットが増やせないとき、近い色で処理
					nIndex = FindPaletteIndexNear(nColor);	
					// When no entry shares the color's f component, the color is dropped without
					// being counted.
					if (nIndex != -1)
					{
						GetColorTool(nIndex).MergeColor(nColor);
					}
				}
			}
			else
			{
				GetColorTool(nIndex).IncCount();
			}
		}

		public void ReducePalette(int nNbPalette, Boolean bMergePalette)
		{
			int nLastBestDiff = 0;
			// nLastBestDiff carries the distance of the last removed pair into the next pass so
			// that RemoveLessDiffColor can stop its search early.
			while (m_lstColorTool.Count > nNbPalette)
			{
				// The loop stops when no two entries share an f component, so the palette can
				// remain larger than nNbPalette.
				if (!RemoveLessDiffColor(ref nLastBestDiff, bMergePalette))
				{
					break;
				}
			}
		}

		private Boolean RemoveLessDiffColor(ref int nLastBestDiff, Boolean bMergePalette)
		{
			int nIndexBest1 = -1;
			int nIndexBest2 = -1;
			int nDiff = int.MaxValue;
			for (int nLoop1 = 0; nLoop1 < m_lstColorTool.Count; nLoop1++)
			{
				CColorTool colTool1 = (CColorTool)m_lstColorTool[nLoop1];
				for (int nLoop2 = nLoop1 + 1; nLoop2 < m_lstColorTool.Count; nLoop2++)
				{
					CColorTool colTool2 = (CColorTool)m_lstColorTool[nLoop2];
					if (colTool1.GetColor().f == colTool2.GetColor().f)
					{
						int nNewDiff = GetDiff(colTool1, colTool2);
						if (nNewDiff < nDiff)
						{
							nIndexBest1 = nLoop1;
							nIndexBest2 = nLoop2;
							nDiff = nNewDiff;
							// A pair no farther apart than the previously removed pair is accepted
							// at once and ends both loops, instead of scanning on for the true
							// minimum.
							if (nDiff <= nLastBestDiff)
							{
								nLoop1 = m_lstColorTool.Count;
								nLoop2 = m_lstColorTool.Count;
							}
						}
					}
				}
			}
			if (nIndexBest1 != -1 && nIndexBest2 != -1) 
			{
				if (bMergePalette) 
				{
					CColorTool color1 = GetColorTool(nIndexBest1);
					CColorTool color2 = GetColorTool(nIndexBest2);
					// The first entry is merged into the second and then removed, so the second
					// keeps the combined count and the averaged color.
					color2.MergeColor(color1);
				}

				m_lstColorTool.RemoveAt(nIndexBest1);
				nLastBestDiff = nDiff;
				return true;
			}	
			return false;
		}

		public void SetToCompoPalette(CCompoPalette compoPalette)
		{
			CAPColor colorBlack = CAPColor.Black;
			for (int nLoop = 0; nLoop < compoPalette.GetColorCount(); nLoop++) 
			{
				// Target slots beyond the entries are filled with black, entries beyond the target
				// size are ignored, and all names are cleared.
				compoPalette.SetColor(nLoop, (nLoop < GetColorCount()) ? GetColorTool(nLoop).GetColor() : colorBlack);
				compoPalette.SetColorName(nLoop, "");
			}
		}

		public void SetFromCompoPalette(CCompoPalette compoPalette)
		{
			m_lstColorTool.Clear();
			for (int nLoop = 0; nLoop < compoPalette.GetColorCount(); nLoop++) 
			{
				// Each entry is rebuilt through the constructor, so every count restarts at 1.
				m_lstColorTool.Add(new CColorTool(compoPalette.GetColor(nLoop).GetColorCode()));
			}
		}

		public void SortPaletteOrder()
		{
			ArrayList lstSort = new ArrayList();
			Hashtable hashtableSort = new Hashtable();
			for (int nLoop = 0; nLoop < m_lstColorTool.Count; nLoop++)
			{
				CColorTool color = GetColorTool(nLoop);
				// The zero-padded index suffix makes every key unique, so Hashtable.Add does not
				// throw when two entries produce the same color key.
				string strSort = GetColorOrderCode(color.GetColor()) + nLoop.ToString("0000000000");
				lstSort.Add(strSort);
				hashtableSort.Add(strSort, color);
			}
			lstSort.Sort();
			m_lstColorTool.Clear();
			// Reading the sorted keys backwards gives descending key order, so the most
			// red-dominant colors come first, and among equal color keys the later index comes
			// first.
			for (int nLoop = lstSort.Count - 1; nLoop >= 0; nLoop--)
			{
				m_lstColorTool.Add(hashtableSort[lstSort[nLoop]]);
			}
		}

		private int FindPaletteIndexExact(uint nColor)
		{
			// search same.
			for (int nLoop = 0; nLoop < m_lstColorTool.Count; nLoop++)
			{
				CColorTool color = (CColorTool)m_lstColorTool[nLoop];
				if (color.IsEqual(nColor))
				{
					return nLoop;
				}
			}
			return -1;
		}

		private int FindPaletteIndexNear(uint nColor)
		{
			// search near.
			int nIndexBest = -1;
			int nDiff = int.MaxValue;

			CAPColor col = CAPColor.FromColor(nColor);
			for (int nLoop = 0; nLoop < m_lstColorTool.Count; nLoop++)
			{
				CColorTool colTool = (CColorTool)m_lstColorTool[nLoop];
				if (colTool.GetColor().f == col.f)
				{
					int nNewDiff = GetDiff(colTool.GetColor(), col);
					if (nNewDiff < nDiff)
					{
						nIndexBest = nLoop;
						nDiff = nNewDiff;
					}
				}
			}
			return nIndexBest;
		}

		private int GetDiff(CColorTool col1, CColorTool col2)
		{
			return GetDiff(col1.GetColor(), col2.GetColor());
		}

		private int GetDiff(CAPColor col1, CAPColor col2)
		{
			int nDiffR = (int)col1.r - (int)col2.r;
			int nDiffG = (int)col1.g - (int)col2.g;
			int nDiffB = (int)col1.b - (int)col2.b;
			// Squared channel differences are weighted by the sum of both channel values, so the
			// same gap counts more in bright channels. For example, r 10 against 20 gives 100 * 30
			// = 3000, while r 200 against 210 gives 100 * 410 = 41000. The maximum is 3 * 255 *
			// 255 * 510, which fits in an int.
			return nDiffR * nDiffR * (col1.r + col2.r) + nDiffG * nDiffG * (col1.g + col2.g) + nDiffB * nDiffB * (col1.b + col2.b);
		}

		private string GetColorOrderCode(CAPColor color)
		{
			// The key is the red, green and blue dominance buckets at two digits each, followed by
			// the channel sum at three digits. Fixed widths make string order match numeric order.
			return GetColorRatio(color.r, color.g, color.b) + GetColorRatio(color.g, color.r, color.b) +
				GetColorRatio(color.b, color.r, color.g) + (color.r + color.g + color.b).ToString("000");
		}

		private string GetColorRatio(byte r, byte n1, byte n2)
		{
			int nColDiv = n1 + n2;
			// This is one channel as a percent of the other two, bucketed by 50 and capped at 99.
			// For example, r 200, g 50, b 50 gives 200 * 100 / 100 = 200, then 200 / 50 = 4,
			// written as "04". When both other channels are zero, int.MaxValue is capped to "99".
			int nColRatio = (nColDiv > 0) ? r * 100 / nColDiv : int.MaxValue;
			return (Math.Min(nColRatio / 50, 99)).ToString("00");
		}
	}
}
