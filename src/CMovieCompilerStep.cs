/*
 * Compiles a movie as a chain of steps, each giving one image per Process call. Process returns
 * the step itself while it has frames left. When it is done it returns the next step with a null
 * image: intro page, credits page, starting text, one scene step per scene, then ending text. The
 * ending step finally returns null to end the chain. Text pages are rendered into a bitmap once at
 * construction and played through a CMovieCompilerTransitionPage, and scene steps add transition
 * pages around a CMovieCompilerScene's frames.
 */
using System.Drawing;
using System.Collections;
using System.Text;

namespace AltaRex
{
	/// <summary>
	/// Callers keep calling Process on the returned step; a null image only marks a hand-over and
	/// should not be treated as a frame.
	/// </summary>
	public abstract class CMovieCompilerStep
	{
		protected CMovie  m_movie;
		protected SSize   m_szMoviePage;
		//
		public abstract CMovieCompilerStep Process(out CAPImage img);

		public CMovieCompilerStep(CMovie movie,SSize szMovie)
		{
			m_movie      = movie;
			m_szMoviePage= szMovie;
		}
	}

//------------------------------------------------------------
	public class CMovieCompilerStepIntro : CMovieCompilerStep
	{
		private CMovieCompilerTransitionPage m_page;

		public CMovieCompilerStepIntro(CMovie movie,SSize szMovie) : base(movie,szMovie)
		{
			m_page = new CMovieCompilerTransitionPage(
						         30,
						         5,
						         false,
						         true,CreateBmp());
		}

		/// <summary>
		/// Warning line at the top, title above the middle, then name, nickname, web site and
		/// e-mail stacked below the middle in 15- and 10-pixel rows.
		/// </summary>
		protected Bitmap CreateBmp()
		{	CTextPage page = new CTextPage(m_szMoviePage,CAPColor.Black);

			page.DrawText(GetWarningText(),
				          new Rectangle(5,0,m_szMoviePage.m_nSizeX-10,20),
				          CRuntimeFont.EFontSize.SizeMedium,
				          Brushes.Red,
				          CRuntimeFont.Instance.GetAlignCenter());




			page.DrawTitle(m_movie.GetInfo().GetTitle(),m_szMoviePage.m_nSizeY/2-40,Brushes.White);
			page.DrawText("Directed by",
						  new Rectangle(0,m_szMoviePage.m_nSizeY/2,m_szMoviePage.m_nSizeX,15),
						  CRuntimeFont.EFontSize.SizeMediumUnderLine,
						  Brushes.Gray,
						  CRuntimeFont.Instance.GetAlignCenter());
			page.DrawText(m_movie.GetLicence().GetName(),
						  new Rectangle(0,m_szMoviePage.m_nSizeY/2+15,m_szMoviePage.m_nSizeX,15),
						  CRuntimeFont.EFontSize.SizeLarge,
						  Brushes.White,
						  CRuntimeFont.Instance.GetAlignCenter());
			page.DrawText(m_movie.GetLicence().GetNickName(),
				          new Rectangle(0,m_szMoviePage.m_nSizeY/2+30,m_szMoviePage.m_nSizeX,10),
						  CRuntimeFont.EFontSize.SizeMedium,
						  Brushes.White,
						  CRuntimeFont.Instance.GetAlignCenter());
			page.DrawText(m_movie.GetLicence().GetWebSite(),
				          new Rectangle(0,m_szMoviePage.m_nSizeY/2+40,m_szMoviePage.m_nSizeX,10),
						  CRuntimeFont.EFontSize.SizeMedium,
						  Brushes.White,
						  CRuntimeFont.Instance.GetAlignCenter());
			page.DrawText(m_movie.GetLicence().GetEMail(),
				          new Rectangle(0,m_szMoviePage.m_nSizeY/2+50,m_szMoviePage.m_nSizeX,10),
						  CRuntimeFont.EFontSize.SizeMedium,
						  Brushes.White,
						  CRuntimeFont.Instance.GetAlignCenter());

			page.DrawProducedByText();
			return (page.GetBmp());
		}

		/// <summary>
		/// Joins the flagged ratings into one sentence. For three flags, items 0 and 1 are joined
		/// by ", " and item 2 is preceded by " and ", giving "offensive language, graphical
		/// violence and explicit sexuality". With two flags only " and " is used. With no flags the
		/// result is empty.
		/// </summary>
		private string GetWarningText()
		{	ArrayList lstWarning = new ArrayList();

			if (m_movie.GetInfo().GetRatingLanguage())
				lstWarning.Add("offensive language");
			if (m_movie.GetInfo().GetRatingViolence())
				lstWarning.Add("graphical violence");
			if (m_movie.GetInfo().GetRatingSexual())
				lstWarning.Add("explicit sexuality");
			if (m_movie.GetInfo().GetRatingGore())
				lstWarning.Add("extreme gore");
			if (lstWarning.Count>0)
			{
				StringBuilder bld = new StringBuilder();
				bld.Append("WARNING : this movie contains scenes of : ");
				for (int icf=0;icf<lstWarning.Count;icf++)
				{
					if (icf>0 && icf<lstWarning.Count-1)
						bld.Append(", ");
					if (icf==lstWarning.Count-1 && lstWarning.Count>1)
						bld.Append(" and ");
					bld.Append((string)lstWarning[icf]);
				}
				return (bld.ToString());
			}
			return("");
		}



		public override CMovieCompilerStep Process(out CAPImage img)
		{	
			if (m_page.IsCompleted())
			{
				img = null;
				return (new CMovieCompilerStepGeneric(m_movie,m_szMoviePage));
			}

			img = m_page.GenerateNext();
			return (this);
		}
	}

//------------------------------------------------------------
	public class CMovieCompilerStepGeneric : CMovieCompilerStep
	{
		private CMovieCompilerTransitionPage m_page;

		/// <summary>
		/// A null bitmap leaves m_page null, and Process then moves straight on to the starting
		/// step.
		/// </summary>
		public CMovieCompilerStepGeneric(CMovie movie,SSize szMovie) : base(movie,szMovie)
		{
			Bitmap bmp = CreateBmp();
			if (bmp!=null)
				m_page = new CMovieCompilerTransitionPage(
						         30,
						         5,
						         true,
						         true,bmp);
			else m_page = null;
		}

		protected Bitmap CreateBmp()
		{  	
			CMovieGenericMaker generic = new CMovieGenericMaker(m_movie);
			CLicenceInfo[] arrLicence  = generic.GetLicenceListOrdered();

			CTextPage page=null;

			// No credits page is made when no licence is found, or when the only one is the
			// movie's own licence.
			if(arrLicence.Length==0 || 
			  (arrLicence.Length==1 && arrLicence[0].GetCode()==m_movie.GetLicence().GetCode()))
				return (null);

			page = new CTextPage(m_szMoviePage,CAPColor.Black);
			page.DrawProducedByText();
			page.DrawTitle("Artiste",30,Brushes.LightGray);

			for (int icf=0;icf<arrLicence.Length;icf++)
			{
				CLicenceInfo licence = arrLicence[icf];

				string strNickName = licence.GetNickName();
				// Name, then the web site on a new line if there is one, else the e-mail, else the
				// name alone.
				string strInfo     = licence.GetName() + 
									 (licence.GetWebSite().Length>0 ?
									 ("\r\n"+licence.GetWebSite()) :
									  (licence.GetEMail().Length>0 ?
									  ("\r\n"+licence.GetEMail()) : ""));

				Rectangle rect      = GetLicenceRect(icf,arrLicence.Length);
				Rectangle rectNick  = new Rectangle(rect.Left,rect.Top,rect.Width,10);
				Rectangle rectLoc   = new Rectangle(rect.Left,rect.Top+10,rect.Width,15);

				page.DrawText(strNickName,
					rectNick,
					CRuntimeFont.EFontSize.SizeMediumBold,
					Brushes.White,
					CRuntimeFont.Instance.GetAlignCenter());
			
				page.DrawText(strInfo,
					rectLoc,
					CRuntimeFont.EFontSize.SizeSmall,
					Brushes.White,
					CRuntimeFont.Instance.GetAlignCenter());
			}
			return (page.GetBmp());
		}

		/// <summary>
		/// Lays out blocks 25 pixels high, filling rows left to right across the columns. For page
		/// height 480, a column holds (480-80)/25 = 16 blocks, so 20 licences need 2 columns.
		/// Licence 5 then lands in column 1, row 2, at y = 2*25+60.
		/// </summary>
		private Rectangle GetLicenceRect(int iLicence,int nNbLicence)
		{
			const int HEIGHT_BLOCK_LICENCE=25;
			int nColumnHeight = (m_szMoviePage.m_nSizeY-80)/HEIGHT_BLOCK_LICENCE;
			int nColumn       = nNbLicence/nColumnHeight + ((nNbLicence%nColumnHeight)>0 ? 1 : 0);
			int nColumnWidth  = (m_szMoviePage.m_nSizeX/nColumn);
			int x = (iLicence % nColumn);
			int y = (iLicence / nColumn);
			return (new Rectangle(x*nColumnWidth,y*HEIGHT_BLOCK_LICENCE+60,nColumnWidth,HEIGHT_BLOCK_LICENCE));
		}

		public override CMovieCompilerStep Process(out CAPImage img)
		{	
			if (m_page==null || m_page.IsCompleted())
			{
				img = null;
				return (new CMovieCompilerStepStarting(m_movie,m_szMoviePage));
			}

			img = m_page.GenerateNext();
			return (this);
		}
	}

//------------------------------------------------------------
	public class CMovieCompilerStepStarting : CMovieCompilerStep
	{
		private CMovieCompilerTransitionPage m_page;

		public CMovieCompilerStepStarting(CMovie movie,SSize szMovie) : base(movie,szMovie)
		{
			// The starting page exists only when the starting dialog text is non-empty.
			if (m_movie.GetInfo().GetStartingDialog().Length>0)
				m_page = new CMovieCompilerTransitionPage(50,
					                                      10,
					                                      true,
					                                      true,CreateBmp());
			else m_page = null;
		}

		protected Bitmap CreateBmp()
		{	CTextPage page = new CTextPage(m_szMoviePage,CAPColor.Black);
			page.DrawFullScreen(m_movie.GetInfo().GetStartingDialog(),Brushes.White);
			return (page.GetBmp());
		}

		public override CMovieCompilerStep Process(out CAPImage img)
		{	
			if (m_page==null || m_page.IsCompleted())
			{	
				img = null;
				return (new CMovieCompilerStepScene(m_movie,m_szMoviePage,0));
			}
			
			img = m_page.GenerateNext();
			return (this);
		}
	}

	//------------------------------------------------------------
	public class CMovieCompilerStepScene : CMovieCompilerStep
	{
		private int m_iScene;
		private CMovieCompilerTransitionPage m_pageTransIn=null;
		private CMovieCompilerTransitionPage m_pageTransOut=null;

		/// <summary>
		/// The last frame shown, used as the still image for the closing transition.
		/// </summary>
		private CAPImage m_imgLast;
		private	CMovieCompilerScene m_compilerScene=null;

		public CMovieCompilerStepScene(CMovie movie,SSize szMovie,int iScene) : base(movie,szMovie)
		{
			m_iScene      = iScene;
			m_pageTransIn = null;
			m_pageTransOut= null;
			m_imgLast     = null;
			// The scene compiler is built and initialised here, so the scene's background is
			// painted when the step is created.
			m_compilerScene = new CMovieCompilerScene(movie.GetScene(iScene));
			m_compilerScene.Initialize();
		}

		private CMovieCompilerStep GetStepNextScene()
		{ 
			// After the last scene index the chain goes to the ending step.
			if (m_iScene<m_movie.GetSceneCount()-1)
				return (new CMovieCompilerStepScene(m_movie,m_szMoviePage,m_iScene+1));
			// goto  ending page
			return (new CMovieCompilerStepEnding(m_movie,m_szMoviePage));
		}

		/// <summary>
		/// Checks run in a fixed order. An empty scene is skipped with no frames. A running opening
		/// transition is played out and then cleared, falling through to scene frames in the same
		/// call. A running closing transition is played out, and when it is complete the next step
		/// is returned.
		/// </summary>
		public override CMovieCompilerStep Process(out CAPImage img)
		{
			if (m_compilerScene.IsSceneEmpty())
			{	
				img = null;
				return (GetStepNextScene());
			}

			if (m_pageTransIn!=null)
				if (!m_pageTransIn.IsCompleted())
				{	
					img = m_pageTransIn.GenerateNext();
					return (this);
				} else m_pageTransIn=null;
		
			if (m_pageTransOut!=null)
				if (!m_pageTransOut.IsCompleted())
				{	img = m_pageTransOut.GenerateNext();
					return (this);
				} else 
				{	m_pageTransOut=null;
					img = null;
					return (GetStepNextScene());
				}

			// Scene frame 0 is not shown directly: it becomes the image of the opening transition,
			// and producing it moves the scene past its first frame.
			if (m_compilerScene.IsFirstScene())
			{	
				CAPImage imgTemp = m_compilerScene.GenerateNext();
				m_pageTransIn    = new CMovieCompilerTransitionPage(6,
					                                                5,
					                                                true,
					                                                false,imgTemp);
				img = m_pageTransIn.GenerateNext(); 
				m_imgLast = img;
				return (this);
			}
								
			// When the scene ends, the closing transition is started from the last shown frame.
			if (m_compilerScene.IsCompleted())
			{	
				m_pageTransOut   = new CMovieCompilerTransitionPage(5,
					                                                5,
					                                                false,
					                                                true,m_imgLast);
				img              = m_pageTransOut.GenerateNext(); 
				return (this);	
			}

			img = m_compilerScene.GenerateNext();
			m_imgLast = img;
			return (this);
		}
	}

//---------------------------------------------------------------
	public class CMovieCompilerStepEnding : CMovieCompilerStep
	{
		private CMovieCompilerTransitionPage m_page;

		public CMovieCompilerStepEnding(CMovie movie,SSize szMovie) : base(movie,szMovie)
		{
			// The ending page exists only when the ending dialog text is non-empty.
			if (m_movie.GetInfo().GetEndingDialog().Length>0)
				m_page = new CMovieCompilerTransitionPage(50,20,true,true,CreateBmp());
			else m_page = null;
		}

		protected Bitmap CreateBmp()
		{	CTextPage page = new CTextPage(m_szMoviePage,CAPColor.Black);
			page.DrawFullScreen(m_movie.GetInfo().GetEndingDialog(),Brushes.White);
			return (page.GetBmp());
		}

		public override CMovieCompilerStep Process(out CAPImage img)
		{		
			if (m_page==null || m_page.IsCompleted())
			{
				img = null;
				// A null step marks the end of the whole movie.
				return (null);
			}
			
			img = m_page.GenerateNext();
			return (this);
		}
	}
}
