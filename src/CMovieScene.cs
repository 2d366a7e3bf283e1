/*
 * Groups one scene: its name, initial framing position and size, zoom factor, component stock,
 * three sceneries and action list. The named constructor builds an empty scene ready for editing,
 * while the parameterless one leaves the parts null for Load to fill. Save writes a keyword, the
 * main properties and then each part in turn, and Load reads them back in the same order.
 */
using System.Collections;

namespace AltaRex
{
	/// <summary>
	/// Summary description for CMovieScene.
	/// </summary>
	public class CMovieScene
	{
		/// <summary>
		/// Parts stay null and the framing values keep their defaults, so Load must follow before
		/// use.
		/// </summary>
		public CMovieScene()
		{
			// Create members
			this.m_strName				= "";
			this.m_nZoomFactor			= 0;
			this.m_CompoStock			= null;
			this.m_SceneryBack			= null;
			this.m_SceneryBorder		= null;
			this.m_SceneryFore			= null;
			this.m_ActionList			= null;
		}

		/// <summary>
		/// Defaults are framing at (0, 0) sized 160 by 120 and zoom factor 2. The action list
		/// already holds the FRAMING actor.
		/// </summary>
		public CMovieScene(string strSceneName)
		{
			// Create an empty scene
			this.m_strName				= strSceneName;
			this.m_ptFramingInit		= new SPoint(0, 0);
			this.m_szFraming			= new SSize(160, 120);
			this.m_nZoomFactor			= 2;
			this.m_CompoStock			= new CMovieCompoStock(true);
			this.m_SceneryBack			= new CMovieScenery(true);
			this.m_SceneryBorder		= new CMovieScenery(true);
			this.m_SceneryFore			= new CMovieScenery(true);
			this.m_ActionList			= new CMovieActionList(true);
		}

		//---

		public	string				GetName					()		{ return this.m_strName; }
		public	void				SetName					(string str)	{ this.m_strName = str; }
		public	SPoint				GetFramingInitPos		()		{ return this.m_ptFramingInit; }
		public	void				SetFramingInitPos		(SPoint pt)	{ this.m_ptFramingInit = pt; }
		public	SSize				GetFramingSize			()			{ return this.m_szFraming; }
		public	void				SetFramingSize			(SSize sz)	{ this.m_szFraming = sz; }
		public	int					GetZoomFactor			()		{ return this.m_nZoomFactor; }
		public	void				SetZoomFactor			(int n)	{ this.m_nZoomFactor = n; }
		public	CMovieCompoStock	GetCompoStock			()		{ return this.m_CompoStock; }
		public	CMovieScenery		GetSceneryBack			()		{ return this.m_SceneryBack; }
		public	CMovieScenery		GetSceneryBorder		()		{ return this.m_SceneryBorder; }
		public	CMovieScenery		GetSceneryFore			()		{ return this.m_SceneryFore; }
		public	CMovieActionList	GetActionList			()		{ return this.m_ActionList; }

		//--- Storage
		
		public void GetCompoCodeList( ArrayList lst )
		{
			// Insert all used compo
			this.m_CompoStock.GetCompoCodeList( lst );
			// Each part appends its codes to the same caller-owned list; nothing here removes
			// duplicates between parts.
			this.m_SceneryBack.GetCompoCodeList( lst );
			this.m_SceneryBorder.GetCompoCodeList( lst );
			this.m_SceneryFore.GetCompoCodeList( lst );
			this.m_ActionList.GetCompoCodeList( lst );
		}

		/// <summary>
		/// Each part is created empty and then reads its own block, so the order here must match
		/// Save exactly.
		/// </summary>
		public void Load( CBinaryReader reader )
		{
			// Check binary keyword
			reader.ReadAssertKeyWord(BINARY_KEYWORD, "Invalide binary keyword in CMovieScene!");

			// Read main properties
			this.m_strName		= reader.ReadString();
			// SPoint and SSize read their own fields from the reader.
			this.m_ptFramingInit = new SPoint();
			this.m_ptFramingInit.Load(reader);
			this.m_szFraming	= new SSize();
			this.m_szFraming.Load(reader);
			this.m_nZoomFactor	= reader.ReadInt32();
			
			this.m_CompoStock = new CMovieCompoStock();
			this.m_CompoStock.Load(reader);
			
			this.m_SceneryBack = new CMovieScenery();
			this.m_SceneryBack.Load(reader);

			this.m_SceneryBorder = new CMovieScenery();
			this.m_SceneryBorder.Load(reader);

			this.m_SceneryFore = new CMovieScenery();
			this.m_SceneryFore.Load(reader);

			this.m_ActionList = new CMovieActionList();
			this.m_ActionList.Load(reader);
		}

		/// <summary>
		/// Writes in this order: keyword, name, framing position, framing size, zoom as Int32,
		/// stock, the back, border and fore sceneries, then the action list.
		/// </summary>
		public void Save( CBinaryWriter writer )
		{
			// Write binary keyword
			writer.WriteKeyWord(BINARY_KEYWORD);

			// Write main properties
			writer.Write(this.m_strName);
			this.m_ptFramingInit.Save(writer);
			this.m_szFraming.Save(writer);
			writer.Write(this.m_nZoomFactor);
			
			this.m_CompoStock.Save(writer);
			this.m_SceneryBack.Save(writer);
			this.m_SceneryBorder.Save(writer);
			this.m_SceneryFore.Save(writer);
			this.m_ActionList.Save(writer);		
		}

		//---

		private const string BINARY_KEYWORD	= "CHKSCE";

		private string				m_strName;
		private SPoint				m_ptFramingInit;
		private SSize				m_szFraming;		// Nb pixel  of the window
		private int					m_nZoomFactor;		// 2^n zoom factor of real-time pixel on screen

		private CMovieCompoStock	m_CompoStock;
		/// <summary>
		/// Three separate scenery layers, saved and loaded in the order back, border, fore.
		/// </summary>
		private CMovieScenery		m_SceneryBack;
		private CMovieScenery		m_SceneryBorder;
		private CMovieScenery		m_SceneryFore;
		private CMovieActionList	m_ActionList;
	}
}
