/*
 * Writes every image as its own PNG file by pasting it onto a bitmap of the size given to Open and
 * saving that bitmap. Files are numbered from 1 within each sequence.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
	/// <summary>
	/// PNG output formater.
	/// </summary>
	public class CExportCompoFormaterPNG : CExportCompoFormater
	{
		protected Bitmap m_bmp;
		protected string m_strSeqName = null;
		protected int m_nImageIndex = 1;

		public CExportCompoFormaterPNG(string strFilePath, string strCompoCode) : base(strFilePath, strCompoCode)
		{
		}


		public override void NewSeq(string strSeqName)
		{
			m_strSeqName = strSeqName;
			m_nImageIndex = 1;
		}

		public override void Open(int nX, int nY)
		{
			m_bmp = new Bitmap(nX, nY, PixelFormat.Format32bppArgb);
			base.Open(nX, nY);
		}

		public override void AddImg(CCompoImg compoImg)
		{
			compoImg.GetImage().PasteTo(m_bmp);
			m_bmp.Save(GetFileName(), ImageFormat.Png);
			m_nImageIndex++;
		}

		public override void Close()
		{
			m_bmp.Dispose();
			m_bmp = null;
			base.Close();
		}



		private string GetFileName()
		{
			// With path "C:/out/", name "hero", sequence "walk" and index 3, this gives
			// "C:/out/hero_walk_3.png". With no sequence it gives "C:/out/hero_3.png".
			return m_strFilePath + m_strCompoName + (m_strSeqName != null ? "_" + FormatSeqName(m_strSeqName) : "") + "_" + m_nImageIndex.ToString() + ".png";
		}

	}
}
