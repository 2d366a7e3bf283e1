/*
 * Writes a component's images as animated GIF files, one per sequence. Each image is pasted onto
 * one reused bitmap of the size given to Open, and that bitmap is appended as a frame. NewSeq
 * finishes the current file and starts another one named after the new sequence. Close frees the
 * bitmap and finishes the last file.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
	/// <summary>
	/// GIF output formater.
	/// </summary>
	public class CExportCompoFormaterGIF : CExportCompoFormater
	{
		protected Bitmap m_bmp;
		protected string m_strSeqName = null;
		protected Gif.Components.AnimatedGifEncoder m_gifBuilder = null;

		public CExportCompoFormaterGIF(string strFilePath, string strCompoCode) : base(strFilePath, strCompoCode)
		{
		}


		public override void Open(int nX, int nY)
		{
			m_bmp = new Bitmap(nX, nY, PixelFormat.Format32bppArgb);
			base.Open(nX, nY);
		}


		public override void NewSeq(string strSeqName)
		{
			m_strSeqName = strSeqName;

			// Finishing before creating matters here: CreateGifBuilder takes the new file name
			// from m_strSeqName, which was set just above.
			CloseGifBuilder();
			CreateGifBuilder();
		}

		public override void AddImg(CCompoImg compoImg)
		{
			// Components without sequences never call NewSeq, so the first image opens a file that
			// has no sequence suffix.
			if(m_gifBuilder == null)
				CreateGifBuilder();

			compoImg.GetImage().PasteTo(m_bmp);
			// The image's duration is scaled by 100 to get the encoder delay, so a duration of 2
			// gives 200.
			m_gifBuilder.SetDelay(compoImg.GetDuration()*100);
			if (!m_gifBuilder.AddFrame(m_bmp))
				throw new System.ApplicationException("Error adding frame to AnimatedGifEncoder!");
		}

		public override void Close()
		{
			m_bmp.Dispose();
			m_bmp = null;

			CloseGifBuilder();
		}



		private void CreateGifBuilder()
		{
			m_gifBuilder = new Gif.Components.AnimatedGifEncoder(new Gif.Components.CGifPaletteAltaRexs());
			m_gifBuilder.SetRepeat(0);
			m_gifBuilder.SetFrameRate(10);
			m_gifBuilder.SetSize(m_nSizeX, m_nSizeY);
			m_gifBuilder.SetQuality(10);
			if(!m_gifBuilder.Start(GetFileName()))
				throw new System.ApplicationException("Error starting AnimatedGifEncoder!");
		}

		public void CloseGifBuilder()
		{
			if(m_gifBuilder != null)
			{
				m_gifBuilder.Finish();
				m_gifBuilder = null;
			}
		}

		private string GetFileName()
		{
			return m_strFilePath + m_strCompoName + (m_strSeqName != null ? "_" + FormatSeqName(m_strSeqName) : "") + ".gif";
		}

	}
}
