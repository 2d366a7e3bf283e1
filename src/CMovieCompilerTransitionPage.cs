/*
 * Yields a fixed number of frames from one still image, optionally blended with black over the
 * first and last nFrameShade frames. The caller calls GenerateNext until IsCompleted is true. The
 * Bitmap constructor copies the picture into a new CAPImage; the CAPImage constructor uses the
 * given image directly.
 */
using System.Drawing;

namespace AltaRex
{
	/// <summary>
	/// Description résumée de CMovieCompilerTransitionPage.
	/// </summary>
	public class CMovieCompilerTransitionPage
	{
		private bool m_bShadeIn;
		private bool m_bShadeOut;
		CAPImage m_imgInit;
		/// <summary>
		/// Scratch buffer reused for every shaded frame, so a returned image may be overwritten by
		/// the next GenerateNext call.
		/// </summary>
		CAPImage m_imgModif;
		private int m_nFrameCompleted;
		private int m_nFrameTotal;
		private int m_nFrameShade;
		
		public CMovieCompilerTransitionPage(int nFrameTotal, int nFrameShade, bool bShadeIn, bool bShadeOut, Bitmap bmp)
		{
			m_bShadeIn = bShadeIn;
			m_bShadeOut = bShadeOut;
			m_nFrameCompleted = 0;
			m_nFrameTotal = nFrameTotal;
			m_nFrameShade = nFrameShade;
			m_imgInit = new CAPImage(bmp.Width, bmp.Height);
			m_imgModif = new CAPImage(bmp.Width, bmp.Height);
			FCMiscGraph.PasteBitmap(bmp,m_imgInit);
		}

		public CMovieCompilerTransitionPage(int nFrameTotal, int nFrameShade, bool bShadeIn, bool bShadeOut, CAPImage img)
		{
			m_bShadeIn = bShadeIn;
			m_bShadeOut = bShadeOut;
			m_nFrameCompleted = 0;
			m_nFrameTotal = nFrameTotal;
			m_nFrameShade = nFrameShade;
			m_imgInit = img;
			m_imgModif = new CAPImage(m_imgInit.GetSizeX(), m_imgInit.GetSizeY());
		}

		// Méthodes
		public bool IsCompleted()
		{
			return (m_nFrameCompleted >= m_nFrameTotal);
		}

		public CAPImage GenerateNext()
		{
			CAPImage img = m_imgInit;
			if (m_bShadeIn && m_nFrameCompleted < m_nFrameShade)
			{
				// Example: with 5 shade frames, frames 0 to 4 get 0, 20, 40, 60 and 80 percent.
				int nPc = (m_nFrameCompleted * 100) / m_nFrameShade;
				ShadeImage(m_imgInit, m_imgModif, nPc, 0, 0, 0);
				img = m_imgModif;
			}

			if (m_bShadeOut && m_nFrameCompleted >= (m_nFrameTotal - m_nFrameShade))
			{
				// Example: 30 frames with 5 shade frames gives frames 25 to 29 the values 80, 60,
				// 40, 20 and 0; if a frame falls in both ranges, this result replaces the shade-in
				// one.
				int nPc = ((m_nFrameTotal - m_nFrameCompleted - 1) * 100) / m_nFrameShade;
				ShadeImage(m_imgInit, m_imgModif, nPc, 0, 0, 0);
				img = m_imgModif;
			}

			// Signal d'avance
			m_nFrameCompleted++;
			return img;
		}

		// imgIn --> imgOut, 
		private void ShadeImage(CAPImage imgIn, CAPImage imgOut, int nPc, byte nShadeR, byte nShadeG, byte nShadeB)
		{
			for (int y = 0; y < imgIn.GetSizeY(); y++)
			{
				for (int x = 0; x < imgIn.GetSizeX(); x++)
				{
					// Lire le pixel dans l'image d'origine
					byte nR, nG, nB, nA;
					imgIn.GetPixel(x, y, out nR, out nG, out nB, out nA);
					// Only pixels whose alpha byte is 2 are blended; the rest of imgOut is left as
					// it already was.
					if (nA == 2)
					{
						// Avec le pourcentage de dégradé, calculer la nouvelle couleur
						byte nFinalR, nFinalG, nFinalB;
						FCMiscGraph.AlphaBlend(nR, nG, nB, (byte)nPc, nShadeR, nShadeG, nShadeB, out nFinalR, out nFinalG, out nFinalB);
						imgOut.SetPixel(x, y, nFinalR, nFinalG, nFinalB);
					}
				}
			}
		}
	}
}
