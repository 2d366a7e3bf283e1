namespace AltaRex
{
	/// <summary>
	/// Data of a scenary that can be exported.
	/// </summary>
	public class CExportCompoDataScenary : CExportCompoData
	{
		private CCompoDataScenery m_data;

		public CExportCompoDataScenary(CCompoDataScenery data)
		{
			m_data = data;
		}

		/// <summary>
		/// All frames of the one animation go out as a single unnamed sequence, numbered in order.
		/// </summary>
		public override void Export(CExportCompoFormater formater)
		{
			for(int i=0; i<m_data.GetImgAnim().GetCompoImgCount(); i++)
			{
				CCompoImg compoImg = m_data.GetImgAnim().GetCompoImg(i);
				formater.AddImg(compoImg);
			}
		}

	}
}
