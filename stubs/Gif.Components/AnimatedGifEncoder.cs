/*
 * Stand-in for Gif.Components, the outside GIF encoder library that AltaRex used (not served by
 * NuGet). Written for this project from its callers (CVideoStreamGif, CExportCompoFormaterGIF,
 * FormTest): only the members they call. It writes an animated GIF89a: a logical screen with the
 * first frame's colour table as the global one, a NETSCAPE2.0 loop block when SetRepeat was given
 * 0 or more, and for each frame a graphic control block (its delay), an image with its own 256-entry
 * colour table from the palette given to the constructor (the first frame's table is the global
 * one) and LZW-compressed indices. Alpha is not written: a pixel keeps its red, green and blue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Gif.Components
{
	/// <summary>Makes the colour table (up to 256 RGB colours) of one frame.</summary>
	public abstract class CGifPalette
	{
		/// <param name="arrPixel">the frame's pixels, 0xRRGGBB</param>
		/// <param name="nSample">quality: 1 reads every pixel, 10 one pixel in 10</param>
		public abstract int[] MakePalette(int[] arrPixel, int nSample);
	}

	/// <summary>The frame's own colours when they are 256 or fewer (pixel art), else CGifPaletteNeuQuant's.</summary>
	public class CGifPaletteAltaRexs : CGifPalette
	{
		public override int[] MakePalette(int[] arrPixel, int nSample)
		{
			HashSet<int> setColor = new HashSet<int>();
			foreach (int col in arrPixel)
			{
				if (setColor.Add(col) && setColor.Count > 256)
					return new CGifPaletteNeuQuant().MakePalette(arrPixel, nSample);
			}
			int[] arrColor = new int[setColor.Count];
			setColor.CopyTo(arrColor);
			return arrColor;
		}
	}

	/// <summary>256 colours learnt from the pixels by a one-dimensional self-organising map.</summary>
	public class CGifPaletteNeuQuant : CGifPalette
	{
		public override int[] MakePalette(int[] arrPixel, int nSample)
		{
			const int N = 256;
			double[,] net = new double[N, 3];
			for (int i = 0; i < N; i++)
				net[i, 0] = net[i, 1] = net[i, 2] = i;

			int nStep = Math.Max(1, Math.Min(nSample, arrPixel.Length / 100 + 1));
			int nLearn = Math.Max(1, arrPixel.Length / nStep);
			for (int t = 0; t < nLearn; t++)
			{
				int col = arrPixel[(int)(((long)t * nStep * 7919) % arrPixel.Length)];
				double r = (col >> 16) & 0xff, g = (col >> 8) & 0xff, b = col & 0xff;
				int iBest = 0;
				double dBest = double.MaxValue;
				for (int i = 0; i < N; i++)
				{
					double d = (net[i, 0] - r) * (net[i, 0] - r) + (net[i, 1] - g) * (net[i, 1] - g) + (net[i, 2] - b) * (net[i, 2] - b);
					if (d < dBest) { dBest = d; iBest = i; }
				}
				double dAlpha = 0.5 * (1.0 - (double)t / nLearn);
				int nRadius = (int)(32 * (1.0 - (double)t / nLearn));
				for (int i = Math.Max(0, iBest - nRadius); i <= Math.Min(N - 1, iBest + nRadius); i++)
				{
					double dRate = dAlpha * (1.0 - (double)Math.Abs(i - iBest) / (nRadius + 1));
					net[i, 0] += dRate * (r - net[i, 0]);
					net[i, 1] += dRate * (g - net[i, 1]);
					net[i, 2] += dRate * (b - net[i, 2]);
				}
			}

			int[] arrColor = new int[N];
			for (int i = 0; i < N; i++)
				arrColor[i] = ((int)Math.Round(net[i, 0]) << 16) | ((int)Math.Round(net[i, 1]) << 8) | (int)Math.Round(net[i, 2]);
			return arrColor;
		}
	}

	public class AnimatedGifEncoder
	{
		private CGifPalette m_palette;
		private int m_nWidth, m_nHeight;
		private int m_nRepeat = -1;
		private int m_nDelay = 0;			// 1/100 s
		private int m_nQuality = 10;
		private Stream m_stream = null;
		private bool m_bFirstFrame = true;

		// LZW output
		private List<byte> m_lstData;
		private int m_nBitBuf, m_nBitCount, m_nCodeSize, m_nNextCode;

		public AnimatedGifEncoder(CGifPalette palette)
		{
			m_palette = palette;
		}

		/// <summary>Number of loops, 0 for ever; without it the GIF plays once.</summary>
		public void SetRepeat(int nIter) { if (nIter >= 0) m_nRepeat = nIter; }

		/// <summary>Delay of the frames added from now on, in milliseconds.</summary>
		public void SetDelay(int nMs) { m_nDelay = (int)Math.Round(nMs / 10.0f); }

		public void SetFrameRate(float fFps) { if (fFps != 0f) m_nDelay = (int)Math.Round(100f / fFps); }

		/// <summary>Size of the frames; the first frame's size when never called.</summary>
		public void SetSize(int nWidth, int nHeight) { if (m_bFirstFrame) { m_nWidth = nWidth; m_nHeight = nHeight; } }

		/// <summary>1 (best) to 30: the pixel sampling of CGifPaletteNeuQuant.</summary>
		public void SetQuality(int nQuality) { m_nQuality = Math.Max(1, nQuality); }

		public bool Start(string strFile)
		{
			try
			{
				m_stream = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.None);
				WriteString("GIF89a");
				m_bFirstFrame = true;
				return true;
			}
			catch (IOException)
			{
				m_stream = null;
				return false;
			}
		}

		public bool AddFrame(Image img)
		{
			if (m_stream == null || img == null)
				return false;
			try
			{
				if (m_bFirstFrame && m_nWidth <= 0)
				{
					m_nWidth = img.Width;
					m_nHeight = img.Height;
				}
				int[] arrPixel = GetPixels(img);
				int[] arrColor = m_palette.MakePalette(arrPixel, m_nQuality);
				byte[] arrIndex = MapPixels(arrPixel, arrColor);

				if (m_bFirstFrame)
				{
					// logical screen: size, global colour table of 256, background 0
					WriteShort(m_nWidth); WriteShort(m_nHeight);
					m_stream.WriteByte(0xF7); m_stream.WriteByte(0); m_stream.WriteByte(0);
					WriteColorTable(arrColor);
					if (m_nRepeat >= 0)
					{
						m_stream.WriteByte(0x21); m_stream.WriteByte(0xFF); m_stream.WriteByte(11);
						WriteString("NETSCAPE2.0");
						m_stream.WriteByte(3); m_stream.WriteByte(1); WriteShort(m_nRepeat); m_stream.WriteByte(0);
					}
				}
				// graphic control: no disposal, no transparency, the delay
				m_stream.WriteByte(0x21); m_stream.WriteByte(0xF9); m_stream.WriteByte(4);
				m_stream.WriteByte(0); WriteShort(m_nDelay); m_stream.WriteByte(0); m_stream.WriteByte(0);
				// image descriptor: whole screen, a local colour table of 256 after the first frame
				m_stream.WriteByte(0x2C);
				WriteShort(0); WriteShort(0); WriteShort(m_nWidth); WriteShort(m_nHeight);
				m_stream.WriteByte((byte)(m_bFirstFrame ? 0 : 0x87));
				if (!m_bFirstFrame)
					WriteColorTable(arrColor);
				WriteLzw(arrIndex);
				m_bFirstFrame = false;
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		public bool Finish()
		{
			if (m_stream == null)
				return false;
			try
			{
				m_stream.WriteByte(0x3B);
				m_stream.Close();
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			finally
			{
				m_stream = null;
			}
		}

		private int[] GetPixels(Image img)
		{
			Bitmap bmp = img as Bitmap;
			bool bCopy = bmp == null || img.Width != m_nWidth || img.Height != m_nHeight;
			if (bCopy)
			{
				bmp = new Bitmap(m_nWidth, m_nHeight, PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(bmp))
					g.DrawImage(img, 0, 0);
			}
			int[] arrPixel = new int[m_nWidth * m_nHeight];
			BitmapData data = bmp.LockBits(new Rectangle(0, 0, m_nWidth, m_nHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < m_nHeight; y++)
				System.Runtime.InteropServices.Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), arrPixel, y * m_nWidth, m_nWidth);
			bmp.UnlockBits(data);
			if (bCopy)
				bmp.Dispose();
			for (int i = 0; i < arrPixel.Length; i++)
				arrPixel[i] &= 0xFFFFFF;
			return arrPixel;
		}

		private static byte[] MapPixels(int[] arrPixel, int[] arrColor)
		{
			Dictionary<int, byte> mapIndex = new Dictionary<int, byte>();
			byte[] arrIndex = new byte[arrPixel.Length];
			for (int i = 0; i < arrPixel.Length; i++)
			{
				int col = arrPixel[i];
				byte idx;
				if (!mapIndex.TryGetValue(col, out idx))
				{
					int dBest = int.MaxValue;
					for (int c = 0; c < arrColor.Length; c++)
					{
						int dr = ((col >> 16) & 0xff) - ((arrColor[c] >> 16) & 0xff);
						int dg = ((col >> 8) & 0xff) - ((arrColor[c] >> 8) & 0xff);
						int db = (col & 0xff) - (arrColor[c] & 0xff);
						int d = dr * dr + dg * dg + db * db;
						if (d < dBest) { dBest = d; idx = (byte)c; }
					}
					mapIndex.Add(col, idx);
				}
				arrIndex[i] = idx;
			}
			return arrIndex;
		}

		private void WriteColorTable(int[] arrColor)
		{
			for (int i = 0; i < 256; i++)
			{
				int col = i < arrColor.Length ? arrColor[i] : 0;
				m_stream.WriteByte((byte)(col >> 16)); m_stream.WriteByte((byte)(col >> 8)); m_stream.WriteByte((byte)col);
			}
		}

		// GIF LZW: 8-bit minimum code size, codes of 9 to 12 bits, a clear code when the table is full.
		private void WriteLzw(byte[] arrIndex)
		{
			const int CLEAR = 256, EOI = 257;
			Dictionary<int, int> mapCode = new Dictionary<int, int>();
			m_lstData = new List<byte>();
			m_nBitBuf = 0; m_nBitCount = 0; m_nCodeSize = 9; m_nNextCode = EOI + 1;

			WriteCode(CLEAR);
			int nPrefix = arrIndex.Length > 0 ? arrIndex[0] : 0;
			for (int i = 1; i < arrIndex.Length; i++)
			{
				int nKey = (nPrefix << 8) | arrIndex[i];
				int nCode;
				if (mapCode.TryGetValue(nKey, out nCode))
				{
					nPrefix = nCode;
					continue;
				}
				WriteCode(nPrefix);
				nPrefix = arrIndex[i];
				if (m_nNextCode < 4096)
					mapCode.Add(nKey, m_nNextCode++);
				else
				{
					WriteCode(CLEAR);
					mapCode.Clear();
					m_nNextCode = EOI + 1;
					m_nCodeSize = 9;
				}
			}
			WriteCode(nPrefix);
			WriteCode(EOI);
			if (m_nBitCount > 0)
				m_lstData.Add((byte)m_nBitBuf);

			m_stream.WriteByte(8);
			for (int i = 0; i < m_lstData.Count; i += 255)
			{
				int n = Math.Min(255, m_lstData.Count - i);
				m_stream.WriteByte((byte)n);
				m_stream.Write(m_lstData.GetRange(i, n).ToArray(), 0, n);
			}
			m_stream.WriteByte(0);
		}

		// Widens the codes once the next free code no longer fits, as the decoder does one code later.
		private void WriteCode(int nCode)
		{
			m_nBitBuf |= nCode << m_nBitCount;
			m_nBitCount += m_nCodeSize;
			while (m_nBitCount >= 8)
			{
				m_lstData.Add((byte)m_nBitBuf);
				m_nBitBuf >>= 8;
				m_nBitCount -= 8;
			}
			if (m_nNextCode > (1 << m_nCodeSize) - 1 && m_nCodeSize < 12)
				m_nCodeSize++;
		}

		private void WriteShort(int n)
		{
			m_stream.WriteByte((byte)n);
			m_stream.WriteByte((byte)(n >> 8));
		}

		private void WriteString(string str)
		{
			foreach (char c in str)
				m_stream.WriteByte((byte)c);
		}
	}
}
