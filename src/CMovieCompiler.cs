/*
 * Compiles a CMovie into a video stream on a worker thread and reports progress to a UI control.
 * At construction the movie is measured once, setting the page size and an estimated frame count.
 * StartCompile runs Run, which opens the stream at that page size and walks a chain of steps
 * starting with the intro step. Each Process call returns the next step and possibly an image,
 * which is centred on a page-sized bitmap and appended. StopCompile sets the stop counter that the
 * loop polls, and aborts the thread if it does not end in time.
 */
using System;
using System.Drawing;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using System.Windows.Forms;

namespace AltaRex
{
	/// <summary>
	/// Description résumée de CMovieCompiler.
	/// </summary>
	public partial class CMovieCompiler
	{
		/// <summary>
		/// Lower bound of the page: even if every scene framing is smaller, frames are at least
		/// 200x200.
		/// </summary>
		public const int MOVIE_MIN_SIZE_X = 200;
		public const int MOVIE_MIN_SIZE_Y = 200;

		public const int FRAME_PAGE_INTRO = 30;
		public const int FRAME_PAGE_GENERIC = 30;
		public const int FRAME_PAGE_STARTING = 50;
		public const int FRAME_PAGE_ENDING = 50;
		public const int FRAME_SCENE_TRANS = 5;

		public enum EProgressCompleteState {SUCCESS, USER_ABORT, ERROR, INIT_ERROR};
		public delegate void ProgressUpdateHandler(int nFrame);
		public delegate void ProgressCompleteHandler(EProgressCompleteState nCompleteState, int nFrameCompleted, string strError);
		public ProgressUpdateHandler ProgressUpdated;
		public ProgressCompleteHandler ProgressCompleted;

		// Attributs internes
		private CMovie m_movie;
		CVideoStream m_stream;
		private int m_nEstimatedFrame;
		private SSize m_szMoviePage;

		private System.Windows.Forms.Control m_ctrlBase;
		private Thread m_thread;
		/// <summary>
		/// Zero while compiling; any nonzero value makes Run leave its loop after the current step,
		/// and StopCompile raises it on each polling round.
		/// </summary>
		private int m_nStopThread;


		// Constructeur
		public CMovieCompiler(CMovie movie, string strVideoType, string strFileName, System.Windows.Forms.Control ctrlBase)
		{
			// Initialise les attributs
			m_movie = movie;
			m_stream = CVideoStream.GetVideoStream(strVideoType, strFileName);
			m_ctrlBase = ctrlBase;
			m_thread = null;

			// Effectue une estimation
			EstimateProcess();
		}

		// Méthodes
		public int GetEstimatedFrame()
		{
			return m_nEstimatedFrame;
		}

		// The page holds the largest scene framing zoomed; the frames are those the steps make
		private void EstimateProcess()
		{
			m_szMoviePage = new SSize(MOVIE_MIN_SIZE_X, MOVIE_MIN_SIZE_Y);
			m_nEstimatedFrame = FRAME_PAGE_INTRO;

			// The generic page is counted only when the licence list has two or more entries, or
			// one entry whose code differs from the movie's own licence.
			CLicenceInfo[] arrLicence = new CMovieGenericMaker(m_movie).GetLicenceListOrdered();
			if (!(arrLicence.Length==0 ||
				 (arrLicence.Length==1 && arrLicence[0].GetCode()==m_movie.GetLicence().GetCode())))
				m_nEstimatedFrame += FRAME_PAGE_GENERIC;
			if (m_movie.GetInfo().GetStartingDialog().Length>0)
				m_nEstimatedFrame += FRAME_PAGE_STARTING;

			for (int i=0; i<m_movie.GetSceneCount(); i++)
			{
				CMovieScene scene = m_movie.GetScene(i);
				// Example: framing 150x100 with zoom 2 gives 300x200, so a 200x200 page grows to
				// 300x200.
				m_szMoviePage.m_nSizeX = Math.Max(m_szMoviePage.m_nSizeX, scene.GetFramingSize().m_nSizeX*scene.GetZoomFactor());
				m_szMoviePage.m_nSizeY = Math.Max(m_szMoviePage.m_nSizeY, scene.GetFramingSize().m_nSizeY*scene.GetZoomFactor());

				// an empty scene makes no frame; the others add their shading in and out
				int nMaxTime, nMaxEditorLine;
				scene.GetActionList().GetActionOuterBound(out nMaxTime, out nMaxEditorLine);
				// Example: nMaxTime 40 adds 40 + 2*5 = 50 frames.
				if (nMaxTime>0)
					m_nEstimatedFrame += nMaxTime + 2*FRAME_SCENE_TRANS;
			}

			if (m_movie.GetInfo().GetEndingDialog().Length>0)
				m_nEstimatedFrame += FRAME_PAGE_ENDING;
		}

		public void StartCompile()
		{
			// A second call while a thread is set does nothing; StopCompile resets the field to
			// null so compiling can start again.
			if (m_thread != null)
				return;

			m_thread = new Thread(new ThreadStart(Run));
			m_nStopThread = 0;
			m_thread.Start();
		}

		public void StopCompile()
		{
			if (m_thread == null)
				return;

			// Polls up to 50 times at 100 ms, about 5 seconds, for Run to see the nonzero flag,
			// then aborts the thread.
			while (m_thread.IsAlive && m_nStopThread < 50)
			{
				Interlocked.Increment(ref m_nStopThread);
				Thread.Sleep(100);
			}
			if (m_thread.IsAlive)
				m_thread.Abort();
			m_thread = null;
		}

		
		// Thread!
		private void Run()
		{
        	int nFrameCompleted = 0;
        	CMovieCompilerStep step = null;
        	try
        	{
				// Initialize le stream
				if (!m_stream.Initialize(m_szMoviePage.m_nSizeX, m_szMoviePage.m_nSizeY))
				{
					CallProgressCompleted(EProgressCompleteState.INIT_ERROR, nFrameCompleted, "Initialization error");
					return;
				}

				step = new CMovieCompilerStepIntro(m_movie, m_szMoviePage);
				// Ends when a step returns null, meaning all steps are done, or when the stop flag
				// is set; a non-null step after the loop therefore means an early stop.
				while (step != null && m_nStopThread == 0)
				{
					if (step != null)
					{
						CAPImage img;
						step = step.Process(out img);
						if (img != null)
						{
							AddFrame(img);
							// Only steps that return an image count as frames, but a progress
							// update is posted on every pass.
							nFrameCompleted++;
						}
					}

					// Signal d'avance
					CallProgressUpdated(nFrameCompleted);
				}

			}
			catch (ThreadAbortException)
			{
				// Thrown by the Abort in StopCompile, so it is reported as a user abort.
				CallProgressCompleted(EProgressCompleteState.USER_ABORT, nFrameCompleted, "User abort!");
				return;
			}
			catch(Exception theException) //catches ALL exceptions
			{
				FCReportCrash.ReportCrash(theException);
				CallProgressCompleted(EProgressCompleteState.ERROR, nFrameCompleted, theException.ToString());
				return;
			}
			finally
			{
				// Runs on every exit from the try, including the initialization failure, so the
				// stream is closed once compiling ends.
				m_stream.Close();
			}

			if (step == null)
				CallProgressCompleted(EProgressCompleteState.SUCCESS, nFrameCompleted, null);
			else
				CallProgressCompleted(EProgressCompleteState.USER_ABORT, nFrameCompleted, "User abort!");
		}

		private void CallProgressUpdated(int nFrame)
		{
			if (ProgressUpdated != null)
				m_ctrlBase.BeginInvoke(ProgressUpdated, new object[1]{nFrame});
		}


		private void CallProgressCompleted(EProgressCompleteState nCompleteState, int nFrameCompleted, string strError)
		{
			if (ProgressCompleted != null)
				m_ctrlBase.BeginInvoke(ProgressCompleted, new object[3]{nCompleteState, nFrameCompleted, strError});
		}


		private void AddFrame(CAPImage img)
		{
			Bitmap bmp = new Bitmap(m_szMoviePage.m_nSizeX, m_szMoviePage.m_nSizeY);
			// Centres the image: a 300x200 page and a 150x100 image give an offset of (75, 50).
			img.DrawTo(bmp, (bmp.Width - img.GetSizeX())/2, (bmp.Height - img.GetSizeY())/2);
			m_stream.AddBitmap(bmp);
		}
	}
}
