/*
 * Ranks the licences of the components a movie uses, most used first, for the credits page.
 * FillDataMap counts, per licence code, the entries of the component code list after MakeListUniq,
 * and keeps one licence object per code. GetLicenceListOrdered then repeatedly picks and removes
 * the highest count.
 */
using System.Collections;

namespace AltaRex
{
	public class CMovieGenericMaker
	{
		private CMovie m_movie;

		public CMovieGenericMaker(CMovie movie)
		{ 
			m_movie=movie;
		}

		public CLicenceInfo[] GetLicenceListOrdered()
		{
			Hashtable mapCompoUsed = new Hashtable();
			Hashtable mapLicence   = new Hashtable();
			ArrayList lstLicenceOrdered = new ArrayList();

			FillDataMap(mapCompoUsed,mapLicence);
			// Selection by repeated maximum; ties keep whichever code the Hashtable enumerates
			// first.
			while (mapCompoUsed.Count>0)
			{
				string strMostUsedLicence=null;
				int    nMostUsedLicenceCount=0;
				IDictionaryEnumerator dic = mapCompoUsed.GetEnumerator();
				while (dic.MoveNext())
				{	if (nMostUsedLicenceCount<(int)dic.Value)
					{	strMostUsedLicence=(string)dic.Key;
						nMostUsedLicenceCount=(int)dic.Value;
					}
				}
				
				if (strMostUsedLicence!=null)
				{
					lstLicenceOrdered.Add(mapLicence[strMostUsedLicence]);
					mapCompoUsed.Remove(strMostUsedLicence);
				}
				else mapCompoUsed.Clear();
			}
			return ((CLicenceInfo[])lstLicenceOrdered.ToArray(typeof(CLicenceInfo)));
		}

		public void FillDataMap(Hashtable mapCompoUsed,Hashtable mapLicence)
		{
			ArrayList lstCodeCompo = m_movie.GetCompoCodeList();
			FCMiscFormat.MakeListUniq(lstCodeCompo);	
			mapCompoUsed.Clear();
			mapLicence.Clear();

			for (int icf=0;icf<lstCodeCompo.Count;icf++)
			{
				string strCodeCompo = (string)lstCodeCompo[icf];
				if (strCodeCompo!=null && strCodeCompo.Length>0)
				{
					CComponent compo = CMovieCompoCache.Instance.GetCompo(strCodeCompo);
					string strCodeLicence = compo.GetLicence().GetCode();
					if (mapCompoUsed.ContainsKey(strCodeLicence))
						mapCompoUsed[strCodeLicence] = (int)mapCompoUsed[strCodeLicence]+1;
					else mapCompoUsed.Add(strCodeLicence,1);
					if (!mapLicence.ContainsKey(strCodeLicence))
						mapLicence.Add(strCodeLicence,compo.GetLicence()); 
				}
			}
		}
	}
}
