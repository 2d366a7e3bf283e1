namespace AltaRex
{
	/// <summary>
	/// Data of a tile that can be exported.
	/// </summary>
	public class CExportCompoDataTile : CExportCompoData
	{
		private CCompoDataTile m_data;

		public CExportCompoDataTile(CCompoDataTile data)
		{
			m_data = data;
		}

		/// <summary>
		/// A tile has a single image, so no sequence is started and the file name carries no
		/// sequence part.
		/// </summary>
		public override void Export(CExportCompoFormater formater)
		{
			CCompoImg compoImg = m_data.GetCompoImg();
			formater.AddImg(compoImg);
		}

	}
}
