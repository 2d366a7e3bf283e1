/*
 * Walks every animation of a flat's image sequence in order, handing each animation's code to the
 * formater and then each of its images.
 */
namespace AltaRex
{
	/// <summary>
	/// Data of a flat that can be exported.
	/// </summary>
	public class CExportCompoDataFlat : CExportCompoData
	{
		private CCompoDataFlat m_data;

		public CExportCompoDataFlat(CCompoDataFlat data)
		{
			m_data = data;
		}

		public override void Export(CExportCompoFormater formater)
		{
			for(int i=0; i<m_data.GetImgSeq().GetAnimCount(); i++)
			{
				CCompoImgAnim compoImgAnim = m_data.GetImgSeq().GetAnim(i);
				// NewSeq must come before this animation's AddImg calls, because the formaters
				// build output file names from the last sequence name.
				formater.NewSeq(compoImgAnim.GetCode());
				for(int j=0; j<compoImgAnim.GetCompoImgCount(); j++)
				{
					CCompoImg compoImg = compoImgAnim.GetCompoImg(j);
					formater.AddImg(compoImg);
				}
			}
		}

	}
}
