/*
 * Renders movie text with pixel fonts and stores animated movies. CRuntimeFont builds its fonts
 * once and CTextPage draws text with them onto a bitmap. CMovie saves a file holding a header, the
 * info, the licence, a scene count and each scene, and loads them back in the same order through a
 * CBinaryReader. The version in that reader's header then decides whether version-dependent action
 * fields are read. Every action writes a check keyword and its timing, then the subclass adds its
 * own fields, and CreateActionFromType gives an empty action of the right class, ready for Load.
 */
using System;
using System.Collections;

namespace AltaRex
{
	#region AnimMovie

	/// <summary>
	/// A singleton holding the fonts and string formats used to draw movie text; all of them are
	/// built on the first use of Instance.
	/// </summary>
	public class CRuntimeFont
	{
		/// <summary>
		/// Names the font choices that dialog actions store as an int; GetFont sends UNKOWN, and
		/// any value not listed, to the generic font.
		/// </summary>
		public enum EFontSize
		{
			UNKOWN,
			SizeSmall,
			SizeMedium,
			SizeMediumUnderLine,
			SizeMediumBold,
			SizeLarge,
			SizeLargeUnderLine,
			SizeTitle,
			SizeTitleUnderLine,
			SizeXLarge,
		};

		/// <summary>
		/// Double-checked lock: m_instance is set only after InitConst and LoadFont have both
		/// finished, so no thread gets a half-built object. If LoadFont throws, m_instance stays
		/// null and the next access tries again.
		/// </summary>
		public static CRuntimeFont Instance
		{
			get
			{
				if (m_instance==null)
				{
					lock (typeof(CRuntimeFont))
					{
						if (m_instance==null)
						{
							CRuntimeFont inst = new CRuntimeFont();
							inst.InitConst();
							inst.LoadFont();
							m_instance = inst;
						}
					}
				}
				return m_instance;
			}
		}

		public System.Drawing.Font GetFontPixelSmall() { return m_fontPixelS; }
		public System.Drawing.Font GetFontPixelMedium() { return m_fontPixelM; }
		public System.Drawing.Font GetFontPixelMediumUnder() { return m_fontPixelMU; }
		public System.Drawing.Font GetFontPixelMediumBold() { return m_fontPixelMB; }
		public System.Drawing.Font GetFontPixelLarge() { return m_fontPixelL; }
		public System.Drawing.Font GetFontPixelLargeUnder() { return m_fontPixelLU; }
		public System.Drawing.Font GetFontPixelTitle() { return m_fontPixelT; }
		public System.Drawing.Font GetFontPixelTitleUnder() { return m_fontPixelTU; }
		public System.Drawing.Font GetFontPixelXLarge() { return m_fontPixelX; }
		public System.Drawing.Font GetFontGeneric() { return m_fontGeneric; }
		public System.Drawing.StringFormat GetAlignCenter() { return m_sfAlignCenter; }
		public System.Drawing.StringFormat GetAlignMiddle() { return m_sfAlignMiddle; }
		public System.Drawing.StringFormat GetAlignRight() { return m_sfAlignRight; }

		/// <summary>
		/// Each size maps to a prebuilt font that every caller shares, so callers must not dispose
		/// the fonts they get.
		/// </summary>
		public System.Drawing.Font GetFont(EFontSize nFontSize)
		{
			switch (nFontSize)
			{
				case EFontSize.SizeSmall: return GetFontPixelSmall();
				case EFontSize.SizeMedium: return GetFontPixelMedium();
				case EFontSize.SizeMediumUnderLine: return GetFontPixelMediumUnder();
				case EFontSize.SizeMediumBold: return GetFontPixelMediumBold();
				case EFontSize.SizeLarge: return GetFontPixelLarge();
				case EFontSize.SizeLargeUnderLine: return GetFontPixelLargeUnder();
				case EFontSize.SizeTitle: return GetFontPixelTitle();
				case EFontSize.SizeTitleUnderLine: return GetFontPixelTitleUnder();
				case EFontSize.SizeXLarge: return GetFontPixelXLarge();
				default: return GetFontGeneric();
			}
		}

		//--------------------------------------------------------------------------

		static CRuntimeFont m_instance = null;

		/// <summary>
		/// InitConst builds these: center centers text both ways, middle aligns left and centers
		/// vertically, right aligns right and centers vertically.
		/// </summary>
		System.Drawing.StringFormat m_sfAlignCenter;
		System.Drawing.StringFormat m_sfAlignMiddle;
		System.Drawing.StringFormat m_sfAlignRight;

		/// <summary>
		/// The constructor is private, so Instance is the only way to get an object, and the fonts
		/// stay null until LoadFont runs.
		/// </summary>
		CRuntimeFont()
		{ 
			m_fontCollection = new System.Drawing.Text.PrivateFontCollection();
			m_fontPixelS = null;
			m_fontPixelM = null;
			m_fontPixelMU = null;
			m_fontPixelMB = null;
			m_fontPixelL = null;
			m_fontPixelLU = null;
			m_fontPixelT = null;
			m_fontPixelTU = null;
			m_fontPixelX = null;
		} 

		/// <summary>
		/// These initializers run before the constructor body, which then sets the same fonts to
		/// null again.
		/// </summary>
		System.Drawing.Text.PrivateFontCollection m_fontCollection = null;
		System.Drawing.Font m_fontPixelS = null;
		System.Drawing.Font m_fontPixelM = null;
		System.Drawing.Font m_fontPixelMU = null;
		System.Drawing.Font m_fontPixelMB = null;
		System.Drawing.Font m_fontPixelL = null;
		System.Drawing.Font m_fontPixelLU = null;
		System.Drawing.Font m_fontPixelT = null;
		System.Drawing.Font m_fontPixelTU = null;
		System.Drawing.Font m_fontPixelX = null;
		System.Drawing.Font m_fontGeneric = null;

		/// <summary>
		/// Builds every font from the collection's first two families: family0 gives the small,
		/// large, title and extra-large fonts, and family1 gives the three medium styles. Any
		/// failure is wrapped in an ApplicationException, including a missing font file or fewer
		/// than two families.
		/// </summary>
		private void LoadFont()
		{
			try
			{
			// The paths are relative, so the files are looked up in the current directory.
			m_fontCollection.AddFontFile("04B_03__.TTF");
			m_fontCollection.AddFontFile("04B_11__.TTF");
			System.Drawing.FontFamily family0 = GetInstalledFamily(m_fontCollection.Families[0]);
			System.Drawing.FontFamily family1 = GetInstalledFamily(m_fontCollection.Families[1]);
			m_fontPixelS = new System.Drawing.Font(family0, 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelM = new System.Drawing.Font(family1, 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelMU = new System.Drawing.Font(family1, 8.0f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelMB = new System.Drawing.Font(family1, 8.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelL = new System.Drawing.Font(family0, 16.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelLU = new System.Drawing.Font(family0, 16.0f, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelT = new System.Drawing.Font(family0, 24.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelTU = new System.Drawing.Font(family0, 24.0f, System.Drawing.FontStyle.Underline|System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			m_fontPixelX = new System.Drawing.Font(family0, 48.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			// GraphicsUnit.Document is 1/300 inch, so this font is sized by output resolution,
			// unlike the pixel fonts.
			m_fontGeneric = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Document);
			}
			catch (Exception e)
			{
				throw new ApplicationException("Error loading runtime font!", e);
			}
		}

		/// <summary>
		/// libgdiplus measures text drawn with a private collection's family at random sizes; a family
		/// of the same name installed on the system measures right, so it is taken when there is one.
		/// </summary>
		private static System.Drawing.FontFamily GetInstalledFamily(System.Drawing.FontFamily family)
		{
			// Building a FontFamily by name throws ArgumentException when no installed family has
			// that name; the private family is kept in that case.
			try
			{
				return new System.Drawing.FontFamily(family.Name);
			}
			catch (ArgumentException)
			{
				return family;
			}
		}

		/// <summary>
		/// Called by Instance before LoadFont; the string formats don't depend on the fonts.
		/// </summary>
		private void InitConst()
		{
			m_sfAlignCenter = new System.Drawing.StringFormat();
			m_sfAlignCenter.Alignment=System.Drawing.StringAlignment.Center;
			m_sfAlignCenter.LineAlignment=System.Drawing.StringAlignment.Center;
			m_sfAlignMiddle = new System.Drawing.StringFormat();
			m_sfAlignMiddle.Alignment=System.Drawing.StringAlignment.Near;
			m_sfAlignMiddle.LineAlignment=System.Drawing.StringAlignment.Center;
			m_sfAlignRight = new System.Drawing.StringFormat();
			m_sfAlignRight.Alignment=System.Drawing.StringAlignment.Far;
			m_sfAlignRight.LineAlignment=System.Drawing.StringAlignment.Center;
		}
	}

	/// <summary>
	/// A fixed-size 24-bit bitmap filled with a background color, on which text is drawn. The page
	/// owns the bitmap, and GetBmp returns the bitmap itself, not a copy.
	/// </summary>
	public class CTextPage
	{
		public CTextPage(SSize szPage, CAPColor colBackground)
		{
			m_szPage = szPage;
			m_colBackground = colBackground;

			m_bmp = new System.Drawing.Bitmap(m_szPage.m_nSizeX, m_szPage.m_nSizeY, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			Clear();
		}

		public System.Drawing.Bitmap GetBmp() { return m_bmp; }

		/// <summary>
		/// Fills the whole bitmap with the background color, which erases any text drawn earlier.
		/// </summary>
		public void Clear()
		{
			System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(m_bmp);
			gr.Clear(m_colBackground.ToColor());

			gr.Dispose();
		}

		/// <summary>
		/// A new Graphics is opened and disposed on every call, so no drawing state carries over
		/// between calls. The text is wrapped and clipped to rect as sf directs.
		/// </summary>
		public void DrawText(string str, System.Drawing.Rectangle rect, CRuntimeFont.EFontSize nFont, System.Drawing.Brush brush, System.Drawing.StringFormat sf)
		{
			System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(m_bmp);

			gr.DrawString(str, CRuntimeFont.Instance.GetFont(nFont), brush, rect, sf);

			gr.Dispose();
		}

		public void DrawProducedByText()
		{
			// A band 25 pixels high along the bottom edge; on a 320×240 page the rectangle is (0,
			// 215, 320, 25).
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, m_szPage.m_nSizeY-25, m_szPage.m_nSizeX, 25);
			DrawText(FCGlobal.GetProducedByMovieText(), rect, CRuntimeFont.EFontSize.SizeMediumUnderLine, System.Drawing.Brushes.Cyan, CRuntimeFont.Instance.GetAlignCenter());
		}

		public void DrawTitle(string str, int nY, System.Drawing.Brush brush)
		{
			// A band 60 pixels high, centered on nY and as wide as the page; for nY = 100 it runs
			// from y 70 to 130.
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, nY-30, m_szPage.m_nSizeX, 60);
			DrawText(str, rect, CRuntimeFont.EFontSize.SizeTitleUnderLine, brush, CRuntimeFont.Instance.GetAlignCenter());
		}

		public void DrawFullScreen(string str, System.Drawing.Brush brush)
		{
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, m_szPage.m_nSizeX, m_szPage.m_nSizeY);
			DrawText(str, rect, CRuntimeFont.EFontSize.SizeLarge, brush, CRuntimeFont.Instance.GetAlignCenter());
		}

		SSize m_szPage;
		CAPColor m_colBackground;
		System.Drawing.Bitmap m_bmp;
	}

	/// <summary>
	/// A movie made of its info, its licence and an ordered list of scenes. The constructor is
	/// private, so a movie comes only from Load or CreateNew.
	/// </summary>
	public class CMovie
	{
		private CMovie() {}

		public CMovieInfo GetInfo() { return m_info; }
		public CLicenceInfo GetLicence() { return m_licence; }
		public int GetSceneCount() { return m_lstScene.Count; }
		/// <summary>
		/// An index outside the list makes the ArrayList throw. After a header-only load the list
		/// is null.
		/// </summary>
		public CMovieScene GetScene(int i) { return (CMovieScene)m_lstScene[i]; }

		/// <summary>
		/// Returns the index of the new scene, which is added at the end.
		/// </summary>
		public int AddScene(string strSceneName)
		{
			return m_lstScene.Add(new CMovieScene(strSceneName));
		}

		/// <summary>
		/// Indices outside the list are ignored. After a removal, every later scene moves down by
		/// one index.
		/// </summary>
		public void DeleteScene(int i)
		{
			if (i>=0 && i<m_lstScene.Count)
			{
				m_lstScene.RemoveAt(i);
			}
		}

		/// <summary>
		/// Each scene adds its codes to the same list, in scene order.
		/// </summary>
		public ArrayList GetCompoCodeList()
		{
			ArrayList arr = new ArrayList();
			for (int i=0; i<m_lstScene.Count; i++)
			{
				CMovieScene scene = (CMovieScene)m_lstScene[i];
				scene.GetCompoCodeList(arr);
			}
			return arr;
		}

		/// <summary>
		/// Reads into locals and sets the fields only after the whole file has been read, so a read
		/// error leaves the fields as they were. With bHeaderOnly the scenes are skipped and the
		/// scene list ends up null.
		/// </summary>
		public void LoadFromFile(string strFileName, bool bHeaderOnly)
		{
			CMovieInfo info = new CMovieInfo();
			CLicenceInfo license = CLicenceInfo.CreateEmpty();
			ArrayList arr = null;

			// File.OpenRead throws for a missing file before the try block starts, so in that case
			// nothing needs closing.
			System.IO.FileStream fs = System.IO.File.OpenRead(strFileName);
			CBinaryReader reader = new CBinaryReader(fs);
			try
			{

			// Throws CAPException_Load for a different tag, and CAPException_LoadVersion for a
			// version outside 1 to FILE_VERSION. The version kept by the reader is the one the
			// action Load methods check.
			reader.ReadFileHeader(FILE_TAG, FILE_VERSION);

			info.Load(reader);
			license.Load(reader);
			if (!bHeaderOnly)
			{
				arr = new ArrayList();
				int nSceneCount = reader.ReadInt32();
				for (int i=0; i<nSceneCount; i++)
				{
					CMovieScene scene = new CMovieScene();
					scene.Load(reader);
					arr.Add(scene);
				}
			}
			}
			finally
			{
				// Closing the reader also closes fs, and closing a stream a second time is
				// allowed.
				reader.Close();
				fs.Close();
			}

			m_info = info;
			m_licence = license;
			m_lstScene = arr;

			// This check runs after the fields are set, and the comparison ignores case. A file
			// whose name doesn't end with the name built from its own licence code and movie name
			// throws, even though its data was read; for example, "AB12_My_Movie.apm" renamed to
			// anything else.
			if (!strFileName.ToLower().EndsWith(GetMovieFileName().ToLower()))
			{
				throw new CAPException_Load("Invalide movie name!");
			}
		}

		/// <summary>
		/// The file name is appended to strDirectory with no separator added, so strDirectory must
		/// end with one. File.Create replaces any existing file.
		/// </summary>
		public void SaveToFile(string strDirectory)
		{
			System.IO.FileStream fs = System.IO.File.Create(strDirectory + GetMovieFileName());
			CBinaryWriter writer = new CBinaryWriter(fs);
			try
			{

			// This write order has to match the read order in LoadFromFile, field for field.
			writer.WriteFileHeader(FILE_TAG, FILE_VERSION);

			m_info.Save(writer);
			m_licence.Save(writer);

			// The count goes first so the reader knows how many scenes follow.
			writer.Write(m_lstScene.Count);
			for (int i=0; i<m_lstScene.Count; i++)
			{
				CMovieScene scene = (CMovieScene)(m_lstScene[i]);
				scene.Save(writer);
			}

			}
			finally
			{
				writer.Close();
				fs.Close();
			}
		}

		/// <summary>
		/// These go into the header. Version 2 files carry an iso adjustment in the create-actor
		/// and move-actor actions; version 1 files don't.
		/// </summary>
		const string FILE_TAG = "AnimatedPixelsMovie";
		const int FILE_VERSION = 2;

		public string GetMovieFileName()
		{
			return GetMovieFileName(GetLicence().GetCode(), GetInfo().GetName());
		}

		/// <summary>
		/// Only spaces in the movie name are changed, each to an underscore: code "AB12" and name
		/// "My Movie" give "AB12_My_Movie.apm".
		/// </summary>
		public static string GetMovieFileName(string strLicenceCode, string strMovieName)
		{
			return strLicenceCode + "_" + strMovieName.Replace(" ", "_") + ".apm";
		}

		CMovieInfo m_info = null;
		CLicenceInfo m_licence = null;
		ArrayList m_lstScene = null;

		public static CMovie Load(string strFileName, bool bHeaderOnly)
		{
			CMovie mv = new CMovie();
			mv.LoadFromFile(strFileName, bHeaderOnly);
			return mv;
		}

		public static CMovie CreateNew(string strName, string strTitle, string strDesc, string strCategory)
		{
			CMovie mv = new CMovie();
			mv.m_info = new CMovieInfo(strName, strTitle, strDesc, strCategory);
			// The licence is the current author's, so a new movie's file name starts with that
			// author's licence code.
			mv.m_licence = CLicenceManager.Instance.GetAuthor().GetLicenceInfo();
			mv.m_lstScene = new ArrayList();
			return mv;
		}
	}

	/// <summary>
	/// The base of every timed action: a start time, a duration and an editor line. Actions sort by
	/// start time, and subclasses override the type, actor id, Load and Save.
	/// </summary>
	public class CMovieActionBase : System.IComparable
	{
		/// <summary>
		/// The values are explicit numbers, with 5 to 8 left free. CreateActionFromType maps every
		/// listed value except UNKOWN to a class.
		/// </summary>
		public enum EType
		{
			UNKOWN = 0,

			MOVE_FRAMING = 1,
			CREATE_ACTOR = 2,
			MOVE_ACTOR = 3,
			HIDE_ACTOR = 4,

			DIALOG = 9,
		};

		protected int m_iTime;
		protected int m_nDuration;
		protected byte m_nEditLine;

		public CMovieActionBase()
		{ 
			m_iTime = 0;
			m_nDuration = 0;
			m_nEditLine = 0;
		}

		public CMovieActionBase(int iTime, int nDuration)
		{ 
			m_iTime = iTime;
			m_nDuration = nDuration;
			m_nEditLine = 0;
		}

		public virtual EType GetTypeAction() { return EType.UNKOWN; }
		public virtual int GetActorID() { return -1; }

		public int GetTime() { return m_iTime; }
		public void SetTime(int iTime) { m_iTime = iTime; }
		public int GetDuration() { return m_nDuration; }
		public void SetDuration(int nDuration) { m_nDuration = nDuration; }
		public byte GetEditorLine() { return m_nEditLine; }
		public void SetEditorLine(byte nLine) { m_nEditLine = nLine; }

		/// <summary>
		/// A half-open interval: with time 10 and duration 5, the result is true for 10 to 14 and
		/// false at 15. A duration of 0 is never "during".
		/// </summary>
		public bool IsDuring(int iTime) { return (iTime>=m_iTime) && (iTime<(m_iTime+m_nDuration)); }
		/// <summary>
		/// Checked both ways because IsOverlapInternal tests only whether this action's start or
		/// end falls inside the other action.
		/// </summary>
		public bool IsOverlap(CMovieActionBase action) { return IsOverlapInternal(action) || action.IsOverlapInternal(this); }
		/// <summary>
		/// Example: this action starts at 0 for 10 and the other at 5 for 10. Start 0 isn't within
		/// 5 to 14, but the end 10 is greater than 5 and at most 15, so the result is true.
		/// </summary>
		protected bool IsOverlapInternal(CMovieActionBase action) { return (m_iTime >= action.m_iTime && m_iTime < action.m_iTime+action.m_nDuration) || (m_iTime+m_nDuration > action.m_iTime && m_iTime+m_nDuration <= action.m_iTime+action.m_nDuration); }
				
		/// <summary>
		/// Compares start times only, so ArrayList.Sort gives actions that start together no set
		/// order. obj must be a CMovieActionBase or the cast throws.
		/// </summary>
		public int CompareTo(object obj) { return m_iTime.CompareTo(((CMovieActionBase)obj).m_iTime); }

		/// <summary>
		/// Written ahead of every action's base fields, so a read that has lost its place fails at
		/// this point.
		/// </summary>
		private const string BINARY_KEYWORD = "CHKACT";
		
		/// <summary>
		/// Subclasses call this first and then read their own fields, in the same order Save wrote
		/// them.
		/// </summary>
		public virtual void Load(CBinaryReader reader)
		{
			reader.ReadAssertKeyWord(BINARY_KEYWORD, "Invalide binary keyword in CMovieActionBase!");

			m_iTime = reader.ReadInt32();
			m_nDuration = reader.ReadInt32();
			m_nEditLine = reader.ReadByte();
		}

		public virtual void Save(CBinaryWriter writer)
		{
			writer.WriteKeyWord(BINARY_KEYWORD);

			writer.Write(m_iTime);
			writer.Write(m_nDuration);
			writer.Write(m_nEditLine);
		}

		/// <summary>
		/// Returns an empty action for Load to fill; UNKOWN, or any value not listed, gives null.
		/// </summary>
		public static CMovieActionBase CreateActionFromType(EType ty)
		{
			switch (ty)
			{
				case CMovieActionBase.EType.MOVE_FRAMING: return new CMovieActionFraming();
				case CMovieActionBase.EType.CREATE_ACTOR: return new CMovieActionCreateActor();
				case CMovieActionBase.EType.MOVE_ACTOR: return new CMovieActionMoveActor();
				case CMovieActionBase.EType.HIDE_ACTOR: return new CMovieActionHideActor();
				case CMovieActionBase.EType.DIALOG: return new CMovieActionDialog();
			}

			return null;
		}
	}

	public class CMovieActionFraming : CMovieActionBase
	{
		public CMovieActionFraming()
		{ 
		}

		/// <summary>
		/// Moves the view to ptView over the duration.
		/// </summary>
		public CMovieActionFraming(int iTime, int nDuration, SPoint ptView)
			: base(iTime, nDuration)
		{
			m_ptView = ptView;
		}

		public override CMovieActionBase.EType GetTypeAction() { return CMovieActionBase.EType.MOVE_FRAMING; }
		public override int GetActorID() { return 0; }

		public SPoint GetView() { return m_ptView; }
		public void SetView(SPoint ptView) { m_ptView = ptView; }

		SPoint m_ptView;

		public override void Load(CBinaryReader reader)
		{
			base.Load(reader);

			m_ptView.Load(reader);
		}

		public override void Save(CBinaryWriter writer)
		{
			base.Save(writer);

			m_ptView.Save(writer);
		}
	}

	public class CMovieActionCreateActor : CMovieActionBase
	{
		public CMovieActionCreateActor() {}

		/// <summary>
		/// A creation lasts one time unit, with no iso adjustment, no sequence and no continual
		/// animation.
		/// </summary>
		public CMovieActionCreateActor(int iTime, int nActorID, SPoint ptPos) : base(iTime, 1)
		{
			m_nActorID = nActorID;
			m_ptPos = ptPos;
			m_nIsoAjust = 0;
			m_strAnimatedSequence = null;
			m_bContinualAnimation = false;
		}

		public override CMovieActionBase.EType GetTypeAction() { return CMovieActionBase.EType.CREATE_ACTOR; }
		public override int GetActorID() { return m_nActorID; }

		public SPoint GetPos() { return m_ptPos; }
		public void SetPos(SPoint ptPos) { m_ptPos = ptPos; }
		public int GetIsoAjust() { return m_nIsoAjust; }
		public void SetIsoAjust(int nAjust) { m_nIsoAjust = nAjust; }
		public string GetAnimSequence() { return m_strAnimatedSequence; }
		public void SetAnimSequence(string strSeq) { m_strAnimatedSequence = strSeq; }
		public bool GetContinualAnim() { return m_bContinualAnimation; }
		public void SetContinualAnim(bool bContinue) { m_bContinualAnimation = bContinue; }

		int m_nActorID;
		SPoint m_ptPos;
		int m_nIsoAjust;
		string m_strAnimatedSequence;
		bool m_bContinualAnimation;

		public override void Load(CBinaryReader reader)
		{
			base.Load(reader);

			m_nActorID = reader.ReadInt32();
			m_ptPos.Load(reader);
			// The iso adjustment exists only from file version 2; older files give 0. Save always
			// writes it, and matches the version 2 header SaveToFile writes.
			m_nIsoAjust = reader.GetVersion() > 1 ? reader.ReadInt32() : 0;
			// An empty string and null mean the same thing: Save writes null as "", and "" is read
			// back as null.
			m_strAnimatedSequence = reader.ReadString(); if (m_strAnimatedSequence=="") m_strAnimatedSequence=null;
			m_bContinualAnimation = reader.ReadBoolean();
		}

		public override void Save(CBinaryWriter writer)
		{
			base.Save(writer);

			writer.Write(m_nActorID);
			m_ptPos.Save(writer);
			writer.Write(m_nIsoAjust);
			writer.Write(m_strAnimatedSequence==null?"":m_strAnimatedSequence);
			writer.Write(m_bContinualAnimation);
		}
	}

	public class CMovieActionMoveActor : CMovieActionBase
	{
		public CMovieActionMoveActor() {}

		public CMovieActionMoveActor(int iTime, int nDuration, int nActorID, SPoint ptPosTo) : base(iTime, nDuration)
		{
			m_nActorID = nActorID;
			m_ptPosTo = ptPosTo;
			// -1 means no iso adjustment was given, and IsIsoAjustDef reports exactly that.
			m_nIsoAjust = -1;
			SetAnimSequenceAutoSelect();
		}

		public override CMovieActionBase.EType GetTypeAction() { return CMovieActionBase.EType.MOVE_ACTOR; }
		public override int GetActorID() { return m_nActorID; }

		public SPoint GetPosTo() { return m_ptPosTo; }
		public void SetPosTo(SPoint ptPosTo) { m_ptPosTo = ptPosTo; }
		public bool IsIsoAjustDef() { return m_nIsoAjust!=-1; }
		public int GetIsoAjust() { return m_nIsoAjust; }
		public void SetIsoAjust(int nAjust) { m_nIsoAjust = nAjust; }
		public string GetAnimSequence() { return m_strAnimatedSequence; }
		public void SetAnimSequence(string strSeq) { m_strAnimatedSequence = strSeq; }
		public bool IsAnimSequenceAutoSelect() { return m_strAnimatedSequence==null; }
		public void SetAnimSequenceAutoSelect() { m_strAnimatedSequence=null; }

		int m_nActorID;
		SPoint m_ptPosTo;
		int m_nIsoAjust;
		string m_strAnimatedSequence;

		public override void Load(CBinaryReader reader)
		{
			base.Load(reader);

			m_nActorID = reader.ReadInt32();
			m_ptPosTo.Load(reader);
			// A version 1 file gives 0 here, which IsIsoAjustDef counts as given, unlike the -1 a
			// new action starts with.
			m_nIsoAjust = reader.GetVersion() > 1 ? reader.ReadInt32() : 0;
			// An empty string in the file stands for auto-select, which is null in memory.
			m_strAnimatedSequence = reader.ReadString(); if (m_strAnimatedSequence=="") m_strAnimatedSequence=null;
		}

		public override void Save(CBinaryWriter writer)
		{
			base.Save(writer);

			writer.Write(m_nActorID);
			m_ptPosTo.Save(writer);
			writer.Write(m_nIsoAjust);
			writer.Write(m_strAnimatedSequence==null?"":m_strAnimatedSequence);
		}

	}

	public class CMovieActionHideActor : CMovieActionBase
	{
		public CMovieActionHideActor() {}

		/// <summary>
		/// Hiding an actor takes one time unit.
		/// </summary>
		public CMovieActionHideActor(int iTime, int nActorID) : base(iTime, 1)
		{
			m_nActorID = nActorID;
		}

		public override CMovieActionBase.EType GetTypeAction() { return CMovieActionBase.EType.HIDE_ACTOR; }
		public override int GetActorID() { return m_nActorID; }

		int m_nActorID;

		public override void Load(CBinaryReader reader)
		{
			base.Load(reader);

			m_nActorID = reader.ReadInt32();
		}

		public override void Save(CBinaryWriter writer)
		{
			base.Save(writer);

			writer.Write(m_nActorID);
		}
	}

	public class CMovieActionDialog : CMovieActionBase
	{
		public CMovieActionDialog() {}

		public CMovieActionDialog(int iTime, int nDuration, string strText, SPoint ptPos, CRuntimeFont.EFontSize nFont) : base(iTime, nDuration)
		{
			m_strText = strText;
			m_ptPos = ptPos;
			m_nFont = nFont;
			m_nApposCode = 0;
		}

		public override CMovieActionBase.EType GetTypeAction() { return CMovieActionBase.EType.DIALOG; }
		/// <summary>
		/// Dialog text is tied to no actor, so the id is -1.
		/// </summary>
		public override int GetActorID() { return -1; }

		public string GetText() { return m_strText; }
		/// <summary>
		/// The box is the measured text size plus one corner radius in each direction, using the
		/// new font; the caller supplies the measurement. With a Large font (radius 10), text
		/// measuring 100×20 gives a 110×30 box.
		/// </summary>
		public void SetText(string str, CRuntimeFont.EFontSize nFont, SSize szText, int nTextLineHeight)
		{
			m_strText = str;
			m_nFont = nFont;
			m_szTextBox.m_nSizeX = szText.m_nSizeX + GetCornerRadius();
			m_szTextBox.m_nSizeY = szText.m_nSizeY + GetCornerRadius();
			m_nTextLineHeight = nTextLineHeight;
		}
		public SPoint GetPos() { return m_ptPos; }
		public void SetPos(SPoint ptPos) { m_ptPos = ptPos; }
		public void SetApposCode(int n) { m_nApposCode = n; }
		public int GetApposCode() { return m_nApposCode; }
		public CRuntimeFont.EFontSize GetFont() { return m_nFont; }
		public SSize GetTextBoxSize() { return m_szTextBox; }
		public int GetTextLineHeight() { return m_nTextLineHeight; }
		/// <summary>
		/// The radius is 10 for the large styles, 8 for the medium styles, 6 for small and 8 for
		/// any other font.
		/// </summary>
		public int GetCornerRadius() { return (m_nFont == CRuntimeFont.EFontSize.SizeLarge || m_nFont == CRuntimeFont.EFontSize.SizeLargeUnderLine) ? 10 : ((m_nFont == CRuntimeFont.EFontSize.SizeMedium || m_nFont == CRuntimeFont.EFontSize.SizeMediumBold || m_nFont == CRuntimeFont.EFontSize.SizeMediumUnderLine) ? 8 : (m_nFont == CRuntimeFont.EFontSize.SizeSmall ? 6 : 8)); }
		/// <summary>
		/// The border is 3 for the large styles, 2 for the medium styles, 1 for small and 2 for any
		/// other font.
		/// </summary>
		public int GetBorderWidth() { return (m_nFont == CRuntimeFont.EFontSize.SizeLarge || m_nFont == CRuntimeFont.EFontSize.SizeLargeUnderLine) ? 3 : ((m_nFont == CRuntimeFont.EFontSize.SizeMedium || m_nFont == CRuntimeFont.EFontSize.SizeMediumBold || m_nFont == CRuntimeFont.EFontSize.SizeMediumUnderLine) ? 2 : (m_nFont == CRuntimeFont.EFontSize.SizeSmall ? 1 : 2)); }

		string m_strText;
		SPoint m_ptPos;
		CRuntimeFont.EFontSize m_nFont;
		int m_nApposCode;
		/// <summary>
		/// Load and Save pass this value through, which keeps the field's place in the file layout;
		/// no other method here sets it.
		/// </summary>
		int m_nNotUsed;
		SSize m_szTextBox;
		int m_nTextLineHeight;

		public override void Load(CBinaryReader reader)
		{
			base.Load(reader);

			m_strText = reader.ReadString();
			m_ptPos.Load(reader);
			// Any int is accepted here. A value outside the enum gets the generic font and the
			// default radius and border.
			m_nFont = (CRuntimeFont.EFontSize)reader.ReadInt32();
			m_nApposCode = reader.ReadInt32();
			m_nNotUsed = reader.ReadInt32();
			m_szTextBox.Load(reader);
			m_nTextLineHeight = reader.ReadInt32();
		}

		public override void Save(CBinaryWriter writer)
		{
			base.Save(writer);

			// BinaryWriter throws on a null string, so the text must be set before saving.
			writer.Write(m_strText);
			m_ptPos.Save(writer);
			writer.Write((int)m_nFont);
			writer.Write(m_nApposCode);
			writer.Write(m_nNotUsed);
			// The box size is stored as saved; it isn't worked out again from the text on load.
			m_szTextBox.Save(writer);
			writer.Write(m_nTextLineHeight);
		}
	}

	#endregion // AnimMovie
}
