using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The movie compile: a movie made with the editor's API goes through the compiler's
	/// steps that follow the intro page (its "produced by" text stays encoded) into the GIF, AVI and BMP
	/// streams, which are read back; then FormMovieCompiler from FormMovie, which ends in the error
	/// report of the intro page.
	/// </summary>
	public class MovieCompileTests
	{

		// The test movie: a 10x10 red actor created at (20,20), moved from time 2 to (100,60) in 10
		// frames, hidden at time 14; a dialog from time 4 to 8. The framing 160x120 is zoomed twice.
		static readonly SPoint PT_START = new SPoint(20, 20), PT_END = new SPoint(100, 60), PT_DIALOG = new SPoint(10, 70);
		const int T_MOVE = 2, T_HIDE = 14, T_DIALOG = 4, DUR_DIALOG = 5, ZOOM = 2;
		// The scene's first image is shaded in over 6 frames: scene time t is frame FIRST + t.
		const int FIRST = 5, SCENE_FRAMES = T_HIDE + 1 + 2 * CMovieCompiler.FRAME_SCENE_TRANS;

		static CMovieActionDialog MakeDialog(int iTime, int nDuration, string strText, SPoint pt)
		{
			// as APActionViewDialog sets it, with a fixed text size: libgdiplus's first measures of the
			// pixel fonts can give a height of millions, and so a bitmap that cairo refuses
			CMovieActionDialog dialog = new CMovieActionDialog(iTime, nDuration, strText, pt, CRuntimeFont.EFontSize.SizeMedium);
			dialog.SetText(strText, CRuntimeFont.EFontSize.SizeMedium, new SSize(70, 10), 10);
			return dialog;
		}

		/// <summary>The test movie, saved to movie/ and its components to compo/ as the editor does.</summary>
		static CMovie MakeMovie(string strName)
		{
			CComponent compo = CComponent.CreateNew(CComponent.EType.FLAT, "Hero", "hero", "misc", new Size(10, 10));
			CCompoImgSeq seq = ((CCompoDataFlat)compo.GetData()).GetImgSeq();
			seq.GetAnim(seq.AddAnim("$Y$_UNI")).AddEmptyImage();
			seq.GetAnim("$Y$_UNI").GetImage(0).Fill(CAPColor.FromColor(Color.Red));
			compo.SaveToFile(FCGlobal.GetCompoDirectory());

			CMovie movie = CMovie.CreateNew(strName, "Test", "", "misc");
			movie.AddScene("scene 1");
			CMovieScene scene = movie.GetScene(0);
			scene.GetCompoStock().AddNewStock(compo.GetCode());
			CMovieActionList lst = scene.GetActionList();
			int iActor = lst.GetAction(lst.AddCreateActor(0, compo.GetCode(), "hero", PT_START)).GetActorID();
			lst.MoveActor(T_MOVE, iActor, PT_END);
			lst.HideActor(T_HIDE, iActor);
			lst.AddActionDialog(MakeDialog(T_DIALOG, DUR_DIALOG, "Hello there!", PT_DIALOG));
			movie.SaveToFile(FCGlobal.GetMovieDirectory());
			return movie;
		}

		/// <summary>Reads the movie back and fills the component cache as FormMovie does.</summary>
		static CMovie Reload(CMovie movie)
		{
			movie = CMovie.Load(FCGlobal.GetMovieDirectory() + movie.GetMovieFileName(), false);
			CMovieCompoCache.CreateInstance();
			foreach (string strCode in movie.GetCompoCodeList())
				if (!CMovieCompoCache.Instance.IsCompoExist(strCode))
					CMovieCompoCache.Instance.AddCompo(CComponent.LoadFromCode(strCode, false));
			return movie;
		}

		/// <summary>
		/// CMovieCompiler.Run from the step after the intro page: the compiler's stream, page size and
		/// AddFrame. The frames made must be the compiler's estimate less the intro page.
		/// </summary>
		static int Compile(CMovie movie, string strType, string strFile)
		{
			CMovieCompiler compiler = new CMovieCompiler(movie, strType, strFile, null);
			CVideoStream stream = (CVideoStream)F(compiler, "m_stream");
			SSize sz = (SSize)F(compiler, "m_szMoviePage");
			MethodInfo addFrame = typeof(CMovieCompiler).GetMethod("AddFrame", BF);
			int nFrame = 0;
			Assert.True(stream.Initialize(sz.m_nSizeX, sz.m_nSizeY));
			try
			{
				CMovieCompilerStep step = new CMovieCompilerStepGeneric(movie, sz);
				while (step != null)
				{
					CAPImage img;
					step = step.Process(out img);
					if (img != null)
					{
						addFrame.Invoke(compiler, new object[] { img });
						nFrame++;
					}
				}
			}
			finally
			{
				stream.Close();
			}
			Assert.Equal(compiler.GetEstimatedFrame() - CMovieCompiler.FRAME_PAGE_INTRO, nFrame);
			return nFrame;
		}

		static bool IsRed(Color c) { return c.R > 200 && c.G < 50 && c.B < 50; }
		static bool IsWhite(Color c) { return c.R > 240 && c.G > 240 && c.B > 240; }

		static int Count(Func<int, int, Color> px, int w, int h, Func<Color, bool> test)
		{
			int n = 0;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					if (test(px(x, y))) n++;
			return n;
		}

		/// <summary>
		/// The actor's top-left pixel (and the one up-left of it) in the frame of scene time t: at its
		/// start, halfway along its move (point 5*81/10 = 40 of the line), at its end, then hidden; the
		/// dialog shows from its time to its end only.
		/// </summary>
		static void CheckFrames(Func<int, int, int, Color> px, int w, int h)
		{
			Func<int, SPoint, bool> actorAt = (t, pt) =>
				IsRed(px(FIRST + t, pt.m_nX * ZOOM, pt.m_nY * ZOOM)) && !IsRed(px(FIRST + t, pt.m_nX * ZOOM - 1, pt.m_nY * ZOOM - 1));
			Assert.True(actorAt(0, PT_START));
			Assert.True(actorAt(T_MOVE + 4, new SPoint(60, 40)));
			Assert.True(actorAt(T_MOVE + 9, PT_END));
			Assert.True(actorAt(T_HIDE - 1, PT_END));
			Assert.Equal(10 * ZOOM * 10 * ZOOM, Count((x, y) => px(FIRST + T_HIDE - 1, x, y), w, h, IsRed));
			Assert.Equal(0, Count((x, y) => px(FIRST + T_HIDE, x, y), w, h, IsRed));

			Assert.Equal(0, Count((x, y) => px(FIRST + T_DIALOG - 1, x, y), w, h, IsWhite));
			Assert.True(Count((x, y) => px(FIRST + T_DIALOG, x, y), w, h, IsWhite) > 500);
			Assert.True(IsWhite(px(FIRST + T_DIALOG + DUR_DIALOG - 1, (PT_DIALOG.m_nX + 3) * ZOOM, (PT_DIALOG.m_nY + 8) * ZOOM)));
			Assert.Equal(0, Count((x, y) => px(FIRST + T_DIALOG + DUR_DIALOG, x, y), w, h, IsWhite));
		}

		// --- the three outputs

		[Fact]
		public void Gif_AnimatedFramesShowTheActorAndTheDialog()
		{
			string strData = TestEnv.Init();
			CMovie movie = Reload(MakeMovie("gif movie"));
			string strFile = strData + "produced/movie.gif";
			Assert.Equal(SCENE_FRAMES, Compile(movie, "gif", strFile));

			using (Image gif = Image.FromFile(strFile))
			{
				Assert.Equal(ImageFormat.Gif.Guid, gif.RawFormat.Guid);
				Assert.Equal(new Size(160 * ZOOM, 120 * ZOOM), gif.Size);
				FrameDimension dim = new FrameDimension(gif.FrameDimensionsList[0]);
				Assert.Equal(SCENE_FRAMES, gif.GetFrameCount(dim));
				Hashtable mapFrame = new Hashtable();
				for (int i = 0; i < SCENE_FRAMES; i++)
				{
					// 1/100 s a frame, 10 frames a second (libgdiplus gives the active frame's delay only)
					gif.SelectActiveFrame(dim, i);
					byte[] arrDelay = gif.GetPropertyItem(0x5100).Value;
					Assert.Equal(10, BitConverter.ToInt32(arrDelay, arrDelay.Length == 4 ? 0 : i * 4));
				}
				Func<int, int, int, Color> px = (i, x, y) =>
				{
					if (!mapFrame.ContainsKey(i))
					{
						gif.SelectActiveFrame(dim, i);
						BitmapData data = ((Bitmap)gif).LockBits(new Rectangle(Point.Empty, gif.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
						int[] arrPixel = new int[gif.Width * gif.Height];
						for (int y0 = 0; y0 < gif.Height; y0++)
							System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y0 * data.Stride, arrPixel, y0 * gif.Width, gif.Width);
						((Bitmap)gif).UnlockBits(data);
						mapFrame[i] = arrPixel;
					}
					return Color.FromArgb(((int[])mapFrame[i])[y * gif.Width + x]);
				};
				CheckFrames(px, gif.Width, gif.Height);
				// shaded in from black, shaded out to black
				Assert.Equal(0, Count((x, y) => px(0, x, y), gif.Width, gif.Height, c => c.R + c.G + c.B > 0));
				Assert.Equal(0, Count((x, y) => px(SCENE_FRAMES - 1, x, y), gif.Width, gif.Height, c => c.R + c.G + c.B > 0));
			}
		}

		/// <summary>The AVI's RIFF chunks, walked through the LIST chunks.</summary>
		class CAviChunks
		{
			public byte[] m_data;
			public Hashtable m_mapChunk = new Hashtable();	// fourcc -> offset of its data
			public ArrayList m_lstFrame = new ArrayList();	// '00db' data offsets, in order

			public CAviChunks(string strFile)
			{
				m_data = File.ReadAllBytes(strFile);
				Assert.Equal("RIFF", Cc(0));
				Assert.Equal(m_data.Length - 8, I32(4));
				Assert.Equal("AVI ", Cc(8));
				Walk(12, m_data.Length);
			}

			void Walk(int nPos, int nEnd)
			{
				while (nPos + 8 <= nEnd)
				{
					string cc = Cc(nPos);
					int nSize = I32(nPos + 4);
					if (cc == "LIST") Walk(nPos + 12, nPos + 8 + nSize);
					else if (cc == "00db") m_lstFrame.Add(nPos + 8);
					else m_mapChunk[cc] = nPos + 8;
					nPos += 8 + nSize + (nSize & 1);
				}
				Assert.Equal(nEnd, nPos);
			}

			public string Cc(int n) { return Encoding.ASCII.GetString(m_data, n, 4); }
			public int I32(int n) { return BitConverter.ToInt32(m_data, n); }
			public int Field(string cc, int n) { return I32((int)m_mapChunk[cc] + n); }
		}

		[Fact]
		public void Avi_HeadersAndFramesShowTheActorAndTheDialog()
		{
			string strData = TestEnv.Init();
			CMovie movie = Reload(MakeMovie("avi movie"));
			string strFile = strData + "produced/movie.avi";
			Assert.Equal(SCENE_FRAMES, Compile(movie, "avi", strFile));

			CAviChunks avi = new CAviChunks(strFile);
			int w = 160 * ZOOM, h = 120 * ZOOM;
			// avih: 100000 µs a frame, the frames, one stream, the size
			Assert.Equal(100000, avi.Field("avih", 0));
			Assert.Equal(SCENE_FRAMES, avi.Field("avih", 16));
			Assert.Equal(1, avi.Field("avih", 24));
			Assert.Equal(w, avi.Field("avih", 32));
			Assert.Equal(h, avi.Field("avih", 36));
			// strh: video at 10 frames a second
			Assert.Equal("vids", avi.Cc((int)avi.m_mapChunk["strh"]));
			Assert.Equal(1, avi.Field("strh", 20));
			Assert.Equal(10, avi.Field("strh", 24));
			Assert.Equal(SCENE_FRAMES, avi.Field("strh", 32));
			// strf: the format that CAviBuilder set, uncompressed 32 bits
			Assert.Equal(40, avi.Field("strf", 0));
			Assert.Equal(w, avi.Field("strf", 4));
			Assert.Equal(h, avi.Field("strf", 8));
			Assert.Equal(32, BitConverter.ToInt16(avi.m_data, (int)avi.m_mapChunk["strf"] + 14));
			Assert.Equal(0, avi.Field("strf", 16));
			// the frames and their index
			Assert.Equal(SCENE_FRAMES, avi.m_lstFrame.Count);
			Assert.Equal(w * h * 4, avi.I32((int)avi.m_lstFrame[0] - 4));
			Assert.Equal(SCENE_FRAMES * 16, avi.I32((int)avi.m_mapChunk["idx1"] - 4));

			// bottom-up rows of blue, green, red, unused
			CheckFrames((i, x, y) =>
			{
				int o = (int)avi.m_lstFrame[i] + ((h - 1 - y) * w + x) * 4;
				return Color.FromArgb(avi.m_data[o + 2], avi.m_data[o + 1], avi.m_data[o]);
			}, w, h);
		}

		[Fact]
		public void Bmp_NumberedFilesShowTheActorAndTheDialog()
		{
			string strData = TestEnv.Init();
			CMovie movie = Reload(MakeMovie("bmp movie"));
			Assert.Equal(SCENE_FRAMES, Compile(movie, "bmp", strData + "produced/movie.bmp"));

			string[] arrFile = Directory.GetFiles(strData + "produced/");
			Array.Sort(arrFile);
			Assert.Equal(SCENE_FRAMES, arrFile.Length);
			for (int i = 0; i < SCENE_FRAMES; i++)
				Assert.Equal(strData + "produced/movie_" + i.ToString("00000") + ".bmp", arrFile[i]);

			Hashtable mapFrame = new Hashtable();
			CheckFrames((i, x, y) =>
			{
				if (!mapFrame.ContainsKey(i))
				{
					Bitmap bmp = new Bitmap(arrFile[i]);
					Assert.Equal(ImageFormat.Bmp.Guid, bmp.RawFormat.Guid);
					mapFrame[i] = bmp;
				}
				return ((Bitmap)mapFrame[i]).GetPixel(x, y);
			}, 160 * ZOOM, 120 * ZOOM);
		}

		// --- the rules the compile rests on

		[Fact]
		public void Estimate_CountsEachStep_AndThePageFitsTheLargestFraming()
		{
			string strData = TestEnv.Init();
			CMovie movie = MakeMovie("steps movie");
			movie.GetInfo().SetStartingDialog("Once upon a time");
			movie.GetInfo().SetEndingDialog("The end");
			movie.AddScene("empty scene");
			movie.AddScene("small scene");
			CMovieScene scene = movie.GetScene(2);
			scene.SetFramingSize(new SSize(60, 40));
			scene.SetZoomFactor(3);
			scene.GetActionList().AddActionDialog(MakeDialog(3, 4, "Hi", new SPoint(0, 0)));
			movie.SaveToFile(FCGlobal.GetMovieDirectory());
			movie = Reload(movie);

			int nSmall = 3 + 4 + 2 * CMovieCompiler.FRAME_SCENE_TRANS;
			Assert.Equal(CMovieCompiler.FRAME_PAGE_STARTING + SCENE_FRAMES + nSmall + CMovieCompiler.FRAME_PAGE_ENDING,
						 Compile(movie, "bmp", strData + "produced/steps.bmp"));
			// all frames have the size of the largest framing zoomed: 320x240
			foreach (string strFile in Directory.GetFiles(strData + "produced/"))
				using (Image img = Image.FromFile(strFile))
					Assert.Equal(new Size(160 * ZOOM, 120 * ZOOM), img.Size);
			// the small scene's 180x120 frames are centred: its dialog's corner at (70,60)
			int iFrame = CMovieCompiler.FRAME_PAGE_STARTING + SCENE_FRAMES + FIRST + 3;
			using (Bitmap bmp = new Bitmap(strData + "produced/steps_" + iFrame.ToString("00000") + ".bmp"))
				Assert.True(IsWhite(bmp.GetPixel(70 + 3 * 3, 60 + 8 * 3)));

			// a movie of the small scene alone is as large as the minimum page
			movie.DeleteScene(0);
			movie.DeleteScene(0);
			movie.GetInfo().SetStartingDialog("");
			movie.GetInfo().SetEndingDialog("");
			Assert.Equal(nSmall, Compile(movie, "bmp", strData + "produced/small.bmp"));
			using (Image img = Image.FromFile(strData + "produced/small_00000.bmp"))
				Assert.Equal(new Size(CMovieCompiler.MOVIE_MIN_SIZE_X, CMovieCompiler.MOVIE_MIN_SIZE_Y), img.Size);
		}

		[Fact]
		public void Framing_EndsOnItsTarget()
		{
			string strData = TestEnv.Init();
			CMovie movie = MakeMovie("framing movie");
			// the view moves from (0,0) to (40,20) at times 0 to 9, while the actor moves to (100,60)
			movie.GetScene(0).GetActionList().MoveFraming(0, new SPoint(40, 20));
			movie.SaveToFile(FCGlobal.GetMovieDirectory());
			Compile(Reload(movie), "bmp", strData + "produced/framing.bmp");

			using (Bitmap bmp = new Bitmap(strData + "produced/framing_" + (FIRST + T_HIDE - 1).ToString("00000") + ".bmp"))
			{
				Assert.True(IsRed(bmp.GetPixel((PT_END.m_nX - 40) * ZOOM, (PT_END.m_nY - 20) * ZOOM)));
				Assert.False(IsRed(bmp.GetPixel((PT_END.m_nX - 40) * ZOOM - 1, (PT_END.m_nY - 20) * ZOOM - 1)));
			}
		}

		// --- FormMovieCompiler, from FormMovie's Compile button

		[Fact]
		public void FormMovieCompiler_FromFormMovie_ShowsTheEstimateAndReportsTheIntroError()
		{
			string strData = TestEnv.Init();
			CMovie movie = MakeMovie("form movie");
			string strCrashLog = AppDomain.CurrentDomain.BaseDirectory + "/crash.log";
			long nCrashLog = File.Exists(strCrashLog) ? new FileInfo(strCrashLog).Length : 0;

			TestEnv.OnNextModal(typeof(FormMovieLoad), f =>
			{
				APListBox lb = (APListBox)F(f, "lstBoxMovie");
				foreach (object item in (ArrayList)F(lb, "m_lstItem"))
					if (((string[])F(item, "m_arrValue"))[0] == "form movie")
						lb.SetSelectedKey(F(item, "m_objKey"));
				Click(f, "btnLoad");
			});
			FormMovie frmMovie = new FormMovie(false);
			frmMovie.Show();
			Application.DoEvents();

			int nEstimate = new CMovieCompiler(movie, "gif", strData + "produced/x.gif", null).GetEstimatedFrame();
			string strFileName = null, strProcessing = null, strBox = null, strEnd = null;
			int nMax = -1, nHalf = -1, nFull = -1;
			bool bRunVisible = false, bBrowseShown = false;
			TestEnv.OnNextModal(typeof(FormMovieCompiler), fc =>
			{
				strFileName = ((TextBox)F(fc, "edtFileName")).Text;
				// an emptied file name box still opens the browse dialog
				((TextBox)F(fc, "edtFileName")).Text = "";
				TestEnv.OnNextModal(typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic), fb => { bBrowseShown = true; fb.Close(); });
				Click(fc, "btnBrowseFile");
				((TextBox)F(fc, "edtFileName")).Text = strFileName;
				TestEnv.OnNextModal(typeof(FormMovieCompilerAgree), fa => Click(fa, "btnOK"));
				Click(fc, "btnRun");
				APProgressBarPixel bar = (APProgressBarPixel)F(fc, "progressBar");
				nMax = bar.GetValueMax();
				strProcessing = ((Label)F(fc, "lblProgress")).Text;

				// the progress bar's pixels fill from the left: a row of them, half way and at the end
				bar.StopAnim();
				Func<int, int> litRun = nValue =>
				{
					bar.SetValue(nValue);
					using (Bitmap bmp = new Bitmap(bar.Width, bar.Height))
					{
						bar.DrawToBitmap(bmp, new Rectangle(0, 0, bar.Width, bar.Height));
						int x = 3;
						while (x < bar.Width - 3 && bmp.GetPixel(x, 20).ToArgb() != Color.Black.ToArgb()) x++;
						for (int x1 = x; x1 < bar.Width - 3; x1++)
							if (bmp.GetPixel(x1, 20).ToArgb() != Color.Black.ToArgb()) return -1;
						return x - 3;
					}
				};
				nHalf = litRun(nMax / 2);
				nFull = litRun(nMax);

				TestEnv.OnNextModal(MsgBox, fm =>
				{
					strBox = (string)F(fm, "msgbox_text");
					fm.DialogResult = DialogResult.OK;
					System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
					timer.Interval = 50;
					timer.Tick += delegate
					{
						if (F(fc, "m_compiler") != null) return;
						timer.Stop();
						strEnd = ((Label)F(fc, "lblProgress")).Text;
						bRunVisible = ((APButtonText)F(fc, "btnRun")).Visible;
						Click(fc, "btnCancel");
					};
					timer.Start();
				});
			});
			Click(frmMovie, "btnCompile");
			frmMovie.Close();

			Assert.Equal(FCGlobal.GetCompilDirectory() + "form_movie.avi", strFileName);
			Assert.True(bBrowseShown);
			Assert.Equal(nEstimate, nMax);
			Assert.Equal("Start Processing...", strProcessing);
			Assert.True(nHalf > 0);
			Assert.InRange(nFull - 2 * nHalf, -12, 12);
			// the intro page's hidden text ends the run in the error report
			Assert.StartsWith("Error when compiling movie :", strBox);
			Assert.Contains("GetProducedByMovieText", File.ReadAllText(strCrashLog).Substring((int)nCrashLog));
			Assert.Equal("Movie compilation aborted!", strEnd);
			Assert.True(bRunVisible);
		}
	}
}
