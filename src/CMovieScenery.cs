/*
 * Keeps a list of component placements, each a code, a position, an option byte and an iso
 * adjustment, and reads and writes them in a binary format behind a keyword. Placements are found
 * by index or by exact position through SPoint.IsEqual, and lookups by position take the first
 * match. AddCompoCode does not check for an existing placement, so two entries may share a
 * position. The parameterless constructor leaves the list null until Load runs.
 */
using System;
using System.Collections;

namespace AltaRex
{
	// -----------------------------------------------------------------------------
	// CMovieScenery
	// -----------------------------------------------------------------------------
	/// <summary>
	/// Description résumée de CMovieScenery.
	/// </summary>
	public partial class CMovieScenery
	{
		private const string BINARY_KEYWORD = "CHKSCY";
		private partial class CCompoPos
		{
			public string m_strCompoCode;
			public SPoint m_ptPos;
			public byte m_nOption;
			public int m_nIsoAjust;

			public CCompoPos()
			{
				m_strCompoCode = "";
				m_ptPos = new SPoint();
				m_nOption = 0;
				m_nIsoAjust = 0;
			}

			public CCompoPos(string strCompoCode, SPoint pt)
			{
				m_strCompoCode = strCompoCode;
				m_ptPos = pt;
				m_nOption = 0;
				m_nIsoAjust = 0;
			}

			public CCompoPos(string strCompoCode, SPoint pt, byte nOption, int nIsoAjust)
			{
				m_strCompoCode = strCompoCode;
				m_ptPos = pt;
				m_nOption = nOption;
				m_nIsoAjust = nIsoAjust;
			}

			// Méthodes
			public void Load(CBinaryReader reader)
			{
				m_strCompoCode = reader.ReadString();
				m_ptPos.Load(reader);
				m_nOption = reader.ReadByte();
				// Data with reader version 1 or lower has no iso adjustment and gets 0; Save
				// always writes it, so saved data uses the newer layout.
				m_nIsoAjust = (reader.GetVersion() > 1) ? reader.ReadInt32() : 0;
			}

			public void Save(CBinaryWriter writer)
			{
				writer.Write(m_strCompoCode);
				m_ptPos.Save(writer);
				writer.Write(m_nOption);
				writer.Write(m_nIsoAjust);
			}
		}


		// Attributs internes
		private ArrayList m_lstCompoPos;

		// Constructeur
		public CMovieScenery()
		{
			// Load must run before any other member, since they all use the list.
			m_lstCompoPos = null;
		}

		public CMovieScenery(bool bCreateDefault)
		{
			// Creates an empty list whatever bCreateDefault holds.
			m_lstCompoPos = new ArrayList();
		}

		// Méthodes
		public int GetCompoCount()
		{
			return m_lstCompoPos.Count;
		}

		public string GetCompoCode(int iCompoPos)
		{
			CCompoPos item = (CCompoPos)m_lstCompoPos[iCompoPos];
			return item.m_strCompoCode;
		}

		public string GetCompoCode(int iCompoPos, out SPoint ptPos)
		{
			CCompoPos item = (CCompoPos)m_lstCompoPos[iCompoPos];
			ptPos = item.m_ptPos;
			return item.m_strCompoCode;
		}

		public string GetCompoCode(int iCompoPos, out SPoint ptPos, out byte nOption, out int nIsoAjust)
		{
			CCompoPos item = (CCompoPos)m_lstCompoPos[iCompoPos];
			ptPos = item.m_ptPos;
			nOption = item.m_nOption;
			nIsoAjust = item.m_nIsoAjust;
			return item.m_strCompoCode;
		}

		/// <summary>
		/// Returns null when no placement sits at pt.
		/// </summary>
		public string GetCompoCode(SPoint pt)
		{
			int iCompoPos = GetCompoIndexFromPos(pt);
			if (iCompoPos < 0)
				return null;
			return GetCompoCode(iCompoPos);
		}

		public int AddCompoCode(string strCompoCode, SPoint pt)
		{
			return AddCompoCode(strCompoCode, pt, 0, 0);
		}
		public int AddCompoCode(string strCompoCode, SPoint pt, byte nOptionCode, int nIsoAjust)
		{
			// ArrayList.Add returns the new item's index, which equals the count before the add.
			return m_lstCompoPos.Add(new CCompoPos(strCompoCode, pt, nOptionCode, nIsoAjust));
		}

		public void SetCompoPos(int iCompoPos, SPoint ptNew)
		{
			// An index out of range is ignored here, while RemoveCompoIndex lets ArrayList throw
			// instead.
			if (iCompoPos >= 0 && iCompoPos < m_lstCompoPos.Count)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[iCompoPos];
				item.m_ptPos = ptNew;
			}
		}

		public void SetCompoIsoAjust(int iCompoPos, int nNewIsoAjust)
		{
			if (iCompoPos >= 0 && iCompoPos < m_lstCompoPos.Count)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[iCompoPos];
				item.m_nIsoAjust = nNewIsoAjust;
			}
		}

		public void RemoveCompoIndex(int iCompoPos)
		{
			m_lstCompoPos.RemoveAt(iCompoPos);
		}

		/// <summary>
		/// Removes only the first placement at pt.
		/// </summary>
		public void RemoveCompoPos(SPoint pt)
		{
			int iCompoPos = GetCompoIndexFromPos(pt);
			if (iCompoPos >= 0)
				RemoveCompoIndex(iCompoPos);
		}

		public int OverwriteCompoPos(SPoint pt, string strNewCompoCode)
		{
			return OverwriteCompoPos(pt, strNewCompoCode, 0);
		}

		/// <summary>
		/// An existing placement keeps its position and iso adjustment while its code and option
		/// are replaced; a new one gets iso adjustment 0. The two-argument overload resets the
		/// option to 0.
		/// </summary>
		public int OverwriteCompoPos(SPoint pt, string strNewCompoCode, byte nNewOptionCode)
		{
			int iCompoPos = GetCompoIndexFromPos(pt);
			if (iCompoPos >= 0)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[iCompoPos];
				item.m_strCompoCode = strNewCompoCode;
				item.m_nOption = nNewOptionCode;
				return iCompoPos;
			}
			else
				return AddCompoCode(strNewCompoCode, pt, nNewOptionCode, 0);
		}

		private int GetCompoIndexFromPos(SPoint pt)
		{
			for (int i = 0; i < m_lstCompoPos.Count; i++)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[i];
				if (pt.IsEqual(item.m_ptPos))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Matches code and position together; only this class can call it.
		/// </summary>
		private int GetCompoIndexFromCodePos(string strCompoCode, SPoint pt)
		{
			for (int i = 0; i < m_lstCompoPos.Count; i++)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[i];
				if (item.m_strCompoCode == strCompoCode && pt.IsEqual(item.m_ptPos))
					return i;
			}
			return -1;
		}


		/// <summary>
		/// Appends to the caller's list without clearing it, one code per placement, duplicates
		/// included.
		/// </summary>
		public void GetCompoCodeList(ArrayList lst)
		{
			for (int i = 0; i < m_lstCompoPos.Count; i++)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[i];
				lst.Add(item.m_strCompoCode);
			}
		}


		public void Load(CBinaryReader reader)
		{
			// Vérifie la clé!
			reader.ReadAssertKeyWord(BINARY_KEYWORD, "Invalide binary keyword in CMovieScenery!");

			// charge les objets en mémoires
			m_lstCompoPos = new ArrayList();
			// Layout after the keyword: an Int32 count, then each item as a string, a point, a
			// byte and an Int32. Load replaces any list that was already held.
			int nScenaryItem = reader.ReadInt32();
			for (int i = 0; i < nScenaryItem; i++)
			{
				CCompoPos item = new CCompoPos();
				item.Load(reader);
				m_lstCompoPos.Add(item);
			}
		}

		public void Save(CBinaryWriter writer)
		{
			// Ecrit les mots clés
			writer.WriteKeyWord(BINARY_KEYWORD);
			writer.Write(m_lstCompoPos.Count);
			for (int i = 0; i < m_lstCompoPos.Count; i++)
			{
				CCompoPos item = (CCompoPos)m_lstCompoPos[i];
				item.Save(writer);
			}
		}
	}
}
