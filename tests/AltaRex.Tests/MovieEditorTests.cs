/*
 * Drives the movie editor through FormMovie, calling its private controls and event handlers by
 * name and then reading back the movie model they edit. A modal dialog blocks the test thread, so
 * each answer is registered beforehand as a 50 ms timer. The timer waits for the matching modal
 * form, acts on it, and may register the next answer, so a run of dialogs is answered in order.
 * Scene and timeline gestures are sent as synthetic mouse events straight to the handlers. The
 * constructor stops any timers still pending and closes any forms a previous test left open.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The movie editor's first jobs, driven through FormMovie as the main window opens it: create and
	/// open a movie, its scenes, the scene's stock, scenery, actors, and save.
	/// </summary>
	public class MovieEditorTests
	{

		/// <summary>A test that failed may have left its windows open: close them first.</summary>
		public MovieEditorTests()
		{
			// The timer list is static and outlives the test instance, so a handler left waiting
			// by a failed test would otherwise answer a dialog of the next test.
			foreach (System.Windows.Forms.Timer timer in s_arrTimer)
				timer.Stop();
			s_arrTimer.Clear();
			// A copy of Application.OpenForms is iterated because closing a form removes it from
			// that collection while the loop runs.
			foreach (Form frm in new ArrayList(Application.OpenForms))
				frm.Close();
		}

		// --- reflection and UI helpers

		static void Text(object frm, string edt, string str) { ((System.Windows.Forms.Control)F(frm, edt)).Text = str; }

		/// <summary>
		/// Message boxes already answered. A closed box can still be listed in OpenForms for a
		/// while, and without this list a later AnswerBox could act on that same box again.
		/// </summary>
		static readonly ArrayList s_arrAnswered = new ArrayList();
		/// <summary>
		/// Timers started by OnModal that have not yet found their form; the constructor stops
		/// whatever is left here.
		/// </summary>
		static readonly ArrayList s_arrTimer = new ArrayList();

		/// <summary>
		/// As TestEnv.OnNextModal, but a message box is answered once only (Mono closes a modal form a
		/// little later), and the constructor stops what a failed test left waiting.
		/// </summary>
		static void OnModal(Type typeForm, Action<Form> act)
		{
			// A Windows Forms timer ticks on the UI thread's message loop, so the callback runs
			// while the modal form pumps messages, even though the code that opened the dialog is
			// still blocked.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			// The timer polls until a matching form appears and has no timeout; a dialog that
			// never opens leaves it running until the next test's constructor stops it.
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// Only modal forms of typeForm or a subclass match, so a non-modal window of the
				// same type is never taken.
				foreach (Form frm in Application.OpenForms)
					if (frm.Modal && typeForm.IsInstanceOfType(frm) && !s_arrAnswered.Contains(frm))
					{
						// The timer is stopped before act runs, because act may open another modal
						// dialog whose message loop would keep ticking this timer and answer
						// twice.
						timer.Stop();
						s_arrTimer.Remove(timer);
						// Only message boxes are recorded. A property dialog that refuses a value
						// stays open, and the next OnModal for its type must match that same
						// instance again.
						if (typeForm == MsgBox)
							s_arrAnswered.Add(frm);
						act(frm);
						return;
					}
			};
			// The timer is kept in the list so the next constructor can stop it if it never fires.
			s_arrTimer.Add(timer);
			timer.Start();
		}

		/// <summary>Answers the next message box with res after check has read its text; then runs next.</summary>
		static void AnswerBox(DialogResult res, Action<string> check = null, Action next = null)
		{
			OnModal(MsgBox, frm =>
			{
				// The text is read before DialogResult is set, because setting it on a modal form
				// ends its loop and closes it.
				if (check != null) check(GetBoxText(frm));
				frm.DialogResult = res;
				// next runs inside the same tick, so the handler for the following dialog is
				// registered before the blocked caller resumes and opens that dialog.
				if (next != null) next();
			});
		}

		static string GetBoxText(Form frm)
		{
			return (string)F(frm, "msgbox_text");
		}

		static string[] Listed(object frm, string lst)
		{
			ArrayList arr = new ArrayList();
			// Reads the list box through its private item list, taking the first column of each
			// row.
			foreach (object item in (ArrayList)F((APListBox)F(frm, lst), "m_lstItem"))
				arr.Add(((string[])F(item, "m_arrValue"))[0]);
			// The names are sorted so the assertions do not depend on the order in which the
			// dialog lists the movies.
			arr.Sort();
			return (string[])arr.ToArray(typeof(string));
		}


		/// <summary>Opens FormMovie as the main window does; answer runs on the first modal form.</summary>
		static FormMovie Open(bool bNew, Type typeModal, Action<Form> answer)
		{
			// The handler is registered before the form exists, because the editor opens its first
			// modal dialog while it is being created or shown, and that call blocks until the
			// dialog is answered.
			OnModal(typeModal, answer);
			FormMovie frm = new FormMovie(bNew);
			frm.Show();
			Application.DoEvents();
			return frm;
		}

		static void Mouse(FormMovie frm, string evt, int x, int y)
		{
			object ctrl = F(frm, "ctrlEditScene");
			// The scene's handler is called directly with the scene as sender, so no real pointer
			// input or Windows Forms hit testing is involved.
			Call(ctrl, "APSceneEdit_Mouse" + evt, ctrl, M(x, y));
		}

		/// <summary>Drags on the scene from one point to another (the bin when bin is true).</summary>
		static void Drag(FormMovie frm, int x1, int y1, int x2, int y2, bool bin = false)
		{
			// With bin set, the target is the bin's centre moved into scene coordinates. For
			// example, a bin at Left 700 and Width 60 with the scene at Left 10 gives x2 = 700 -
			// 10 + 30 = 720.
			if (bin)
			{
				System.Windows.Forms.Control scene = (System.Windows.Forms.Control)F(frm, "ctrlEditScene");
				System.Windows.Forms.Control ctrlBin = (System.Windows.Forms.Control)F(frm, "ctrlBin");
				x2 = ctrlBin.Left - scene.Left + ctrlBin.Width / 2;
				y2 = ctrlBin.Top - scene.Top + ctrlBin.Height / 2;
			}
			// The move before the press places the scene's pointer at the start point, as a real
			// hover would.
			Mouse(frm, "Move", x1, y1);
			Mouse(frm, "Down", x1, y1);
			Mouse(frm, "Move", x2, y2);
			// Painting once in mid-drag runs the scene's paint with the tool being dragged; the
			// bitmap itself is thrown away.
			Shot(frm).Dispose();
			Mouse(frm, "Up", x2, y2);
		}

		/// <summary>The scene as it is painted now (with the tool being dragged).</summary>
		static Bitmap Shot(FormMovie frm)
		{
			System.Windows.Forms.Control scene = (System.Windows.Forms.Control)F(frm, "ctrlEditScene");
			Bitmap bmp = new Bitmap(scene.Width, scene.Height);
			// DrawToBitmap renders the control's paint into the bitmap even when its window is not
			// on screen.
			scene.DrawToBitmap(bmp, new Rectangle(0, 0, scene.Width, scene.Height));
			return bmp;
		}

		/// <summary>Alt-drag: the iso-adjust tool that GetSceneTool hands out while Alt is held.</summary>
		static void AltDrag(FormMovie frm, CEditSceneTool tool, int x, int y1, int y2)
		{
			// Alt is not simulated. Instead, the iso-adjust tool is installed once the pointer is
			// at y1, and the move to y2 sets the iso value. In the scenery test, y 230 to 250
			// gives 20.
			Mouse(frm, "Move", x, y1);
			((APSceneEdit)F(frm, "ctrlEditScene")).SetEditToolFromOutside(tool);
			Mouse(frm, "Move", x, y2);
			Mouse(frm, "Up", x, y2);
		}

		/// <summary>Clicks the time line's ruler at the given time.</summary>
		static void SetTime(FormMovie frm, int nTime)
		{
			object ctrl = F(frm, "ctrlActionList");
			// Ruler times are 10 pixels apart, so time t is clicked at x = 10 * t. y 5 lies above
			// the ticks, which the GDI test reads at y 10 to 15.
			Call(ctrl, "APActionListView_MouseDown", ctrl, M(nTime * 10, 5));
			Call(ctrl, "APActionList_MouseUp", ctrl, M(nTime * 10, 5));
			// This confirms the click selected the time, so the next drag acts at that time.
			Assert.Equal(nTime, Sel(frm).GetTimeSelected());
		}

		// --- create a movie and edit its properties

		[Fact]
		public void CreateMovie_EditsItsPropertiesInFormMovieProp()
		{
			TestEnv.Init();
			// With bNew true, the new movie's properties dialog opens first, and closing it
			// applies the typed values.
			FormMovie frm = Open(true, typeof(FormMovieProp), f =>
			{
				Text(f, "edtName", "MYFILM");
				Text(f, "edtMovieTitle", "My first film");
				((CheckBox)F(f, "chkRatingGore")).Checked = true;
				Click(f, "btnClose");
			});
			CMovieInfo info = Sel(frm).GetCurrentMovie().GetInfo();
			Assert.Equal("MYFILM", info.GetName());
			Assert.Equal("My first film", info.GetTitle());
			Assert.True(info.GetRatingGore());
			Assert.Equal(1, Sel(frm).GetCurrentMovie().GetSceneCount());
			Assert.Equal("Scene : scene name (1/1)", ((System.Windows.Forms.Control)F(frm, "lblTitle")).Text);

			// The button reopens the same dialog on the current movie's info, so the info object
			// read above sees the new description.
			OnModal(typeof(FormMovieProp), f => { Text(f, "edtDesc", "A story"); Click(f, "btnClose"); });
			Click(frm, "btnMovieProperties");
			Assert.Equal("A story", info.GetDescription());
			frm.Close();
		}

		[Fact]
		public void MovieProperties_RefuseShortOrTakenCodeName_AndKeepTheDialogOpen()
		{
			string strData = TestEnv.Init();
			// An empty file under the movie file name for TAKEN1 is enough for that code name to
			// count as taken.
			File.WriteAllText(FCGlobal.GetMovieDirectory() + CMovie.GetMovieFileName(TestEnv.UNREG_CODE, "TAKEN1"), "");
			string[] arrMsg = new string[2];
			bool bStillOpen = false;
			// Each refusal shows a box and leaves the dialog open. SHORT (5 letters) is refused as
			// under 6 and TAKEN1 as used; FREE01 is accepted and closes the dialog.
			FormMovie frm = Open(true, typeof(FormMovieProp), f =>
			{
				Text(f, "edtName", "SHORT");
				// Each box handler is registered before btnClose is clicked, and the next dialog
				// handler only inside the box's answer, so every step fires after the one before
				// it.
				AnswerBox(DialogResult.OK, s => arrMsg[0] = s, () => OnModal(typeof(FormMovieProp), f2 =>
				{
					Text(f2, "edtName", "TAKEN1");
					AnswerBox(DialogResult.OK, s => arrMsg[1] = s, () => OnModal(typeof(FormMovieProp), f3 =>
					{
						bStillOpen = true;
						Text(f3, "edtName", "FREE01");
						Click(f3, "btnClose");
					}));
					Click(f2, "btnClose");
				}));
				Click(f, "btnClose");
			});
			Assert.Contains("at least 6", arrMsg[0]);
			Assert.Contains("already used", arrMsg[1]);
			Assert.True(bStillOpen);
			Assert.Equal("FREE01", Sel(frm).GetCurrentMovie().GetInfo().GetName());
			frm.Close();
		}

		// --- open a movie through FormMovieLoad

		/// <summary>Another author's licence info, as a movie file of theirs holds it.</summary>
		static CLicenceInfo Licence(string code)
		{
			// Five strings in BinaryWriter's length-prefixed UTF-8 form, read back by
			// CLicenceInfo.Load. The code fills the first three and the last two are empty.
			MemoryStream stm = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stm, System.Text.Encoding.UTF8);
			foreach (string str in new string[] { code, code, code, "", "" })
				writer.Write(str);
			writer.Flush();
			stm.Position = 0;
			CLicenceInfo info = CLicenceInfo.CreateEmpty();
			info.Load(new BinaryReader(stm, System.Text.Encoding.UTF8));
			return info;
		}

		static CMovie MakeMovie(string name, CLicenceInfo lic)
		{
			CMovie movie = CMovie.CreateNew(name, name + " title", "desc", "misc");
			// With null, the movie keeps the licence CreateNew gave it, which the load dialog
			// lists as the user's own.
			if (lic != null)
				typeof(CMovie).GetField("m_licence", BF).SetValue(movie, lic);
			movie.AddScene("first");
			return movie;
		}

		[Fact]
		public void OpenMovie_ListsOwnUnregAndSystemMovies_AndShowsMissingComponents()
		{
			TestEnv.Init();
			string strTree = TestEnv.SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			string strGhost = FCMiscFormat.MakeComponentCode(TestEnv.UNREG_CODE, CComponent.EType.SPRITE, "GHOST1");
			CMovie own = MakeMovie("OWNFILM", null);
			CMovieScene scene = own.GetScene(0);
			scene.GetCompoStock().AddNewStock(strTree);
			scene.GetCompoStock().AddNewStock(strGhost);
			scene.GetSceneryFore().AddCompoCode(strTree, new SPoint(100, 60));
			scene.GetActionList().AddCreateActor(0, strGhost, "ghost", new SPoint(300, 200));
			own.SaveToFile(FCGlobal.GetMovieDirectory());
			MakeMovie("SYSFILM", Licence("SYSTEM0000")).SaveToFile(FCGlobal.GetMovieDirectory());
			MakeMovie("HISFILM", Licence("AUTHOR0001")).SaveToFile(FCGlobal.GetMovieDirectory());

			string[] arrListed = null;
			string strMissing = null;
			// This is registered before Open because the missing-components dialog appears during
			// the load that FormMovieLoad's answer starts. GHOST1 has no saved file, while TREE01
			// does.
			OnModal(typeof(FormMovieCompoMissing), f => { strMissing = ((System.Windows.Forms.Control)F(f, "edtListError")).Text; Click(f, "btnClose"); });
			FormMovie frm = Open(false, typeof(FormMovieLoad), f =>
			{
				arrListed = Listed(f, "lstBoxMovie");
				Pick(f, "lstBoxMovie", "OWNFILM");
				Click(f, "btnLoad");
			});
			// The own movie and the SYSTEM0000 one are listed; the AUTHOR0001 movie is not.
			Assert.Equal(new string[] { "OWNFILM", "SYSFILM" }, arrListed);
			Assert.Contains("GHOST1", strMissing);
			Assert.DoesNotContain("TREE01", strMissing);

			CMovieScene loaded = Scene(frm);
			Assert.Equal("OWNFILM", Sel(frm).GetCurrentMovie().GetInfo().GetName());
			Assert.Equal(strTree, loaded.GetSceneryFore().GetCompoCode(0));
			Assert.True(CMovieCompoCache.Instance.IsCompoExist(strTree));
			Assert.False(CMovieCompoCache.Instance.IsCompoExist(strGhost));
			// For a missing code, GetCompo still returns a component named after its type, while
			// IsCompoExist stays false.
			Assert.Equal("##MISSING SPRITE##", CMovieCompoCache.Instance.GetCompo(strGhost).GetInfo().GetName());
			ClickOption(frm, "optViewSprite");
			Assert.Equal("##MISSING SPRITE##", ((System.Windows.Forms.Control)F(Row(frm, 0), "lblCompoName")).Text);
			// Same checks that the row holds the shared missing-component image instance, not a
			// copy.
			Assert.Same(CImgResource.Instance.GetImgCompoMissing(), F(Row(frm, 0), "m_bmpPreview"));
			frm.Close();
		}

		[Fact]
		public void OpenMovie_SkipsAnUnreadableFile_AndCancelClosesTheEditor()
		{
			TestEnv.Init();
			File.WriteAllText(FCGlobal.GetMovieDirectory() + "UNREGI0000_BROKEN.apm", "not a movie");
			string strMsg = null;
			string[] arrListed = null;
			// The error box for the unreadable file comes first, and only after it is answered
			// does the test wait for the load dialog.
			AnswerBox(DialogResult.OK, s => strMsg = s, () =>
				OnModal(typeof(FormMovieLoad), f => { arrListed = Listed(f, "lstBoxMovie"); Click(f, "btnCancel"); }));
			FormMovie frm = new FormMovie(false);
			frm.Show();
			// Several passes of the message loop let the timers and the cancelled load run before
			// the editor's state is checked.
			for (int i = 0; i < 10; i++) Application.DoEvents();
			Assert.Contains("BROKEN", strMsg);
			Assert.Empty(arrListed);
			Assert.Null(Sel(frm).GetCurrentMovie());
			Assert.False(frm.Visible);
		}

		// --- scenes

		[Fact]
		public void Scenes_AddNextPrevPropertiesDelete()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			CMovie movie = Sel(frm).GetCurrentMovie();
			// Moving past the last scene asks first; OK adds "New Scene #2" and selects it, as
			// index 1.
			AnswerBox(DialogResult.OK);
			Click(frm, "btnSceneNext");
			Assert.Equal(2, movie.GetSceneCount());
			Assert.Equal("New Scene #2", movie.GetScene(1).GetName());
			Assert.Equal(1, Sel(frm).GetSceneSelected());
			Assert.Equal("Scene : New Scene #2 (2/2)", ((System.Windows.Forms.Control)F(frm, "lblTitle")).Text);

			// Going next from a scene that is not the last only moves, with no box and no new
			// scene.
			Click(frm, "btnScenePrev");
			Assert.Equal(0, Sel(frm).GetSceneSelected());
			Click(frm, "btnSceneNext");
			Assert.Equal(1, Sel(frm).GetSceneSelected());
			Assert.Equal(2, movie.GetSceneCount());

			OnModal(typeof(FormMovieSceneProp), f =>
			{
				Text(f, "edtSceneName", "Forest");
				Text(f, "edtFramingSizeX", "100");
				Text(f, "edtFramingSizeY", "80");
				Text(f, "edtZoomFactor", "3");
				Click(f, "btnClose");
			});
			Click(frm, "btnSceneProperties");
			CMovieScene scene = movie.GetScene(1);
			Assert.Equal("Forest", scene.GetName());
			Assert.Equal(100, scene.GetFramingSize().m_nSizeX);
			Assert.Equal(80, scene.GetFramingSize().m_nSizeY);
			Assert.Equal(3, scene.GetZoomFactor());

			// Deleting asks through two boxes in a row. After both are answered OK, the remaining
			// first scene is selected.
			AnswerBox(DialogResult.OK, null, () => AnswerBox(DialogResult.OK));
			Click(frm, "btnSceneDelete");
			Assert.Equal(1, movie.GetSceneCount());
			Assert.Equal("scene name", Scene(frm).GetName());
			Assert.Equal(0, Sel(frm).GetSceneSelected());
			frm.Close();
		}

		[Fact]
		public void Scenes_CancelledAddLastSceneDeleteAndBadPropertiesChangeNothing()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			CMovie movie = Sel(frm).GetCurrentMovie();
			// Cancel in the add box leaves the movie with its single scene.
			AnswerBox(DialogResult.Cancel);
			Click(frm, "btnSceneNext");
			Assert.Equal(1, movie.GetSceneCount());

			string strMsg = null;
			// Deleting the only scene is refused with a message.
			AnswerBox(DialogResult.OK, s => strMsg = s);
			Click(frm, "btnSceneDelete");
			Assert.Contains("can't delete", strMsg);
			Assert.Equal(1, movie.GetSceneCount());

			string[] arrMsg = new string[2];
			// Each refused value shows a box and keeps the dialog open. Zoom 0 is outside 1 to 8.
			// Width 300 at zoom 3 is refused with a message naming 640x480. Width 200 at zoom 3 is
			// accepted.
			OnModal(typeof(FormMovieSceneProp), f =>
			{
				Text(f, "edtZoomFactor", "0");
				AnswerBox(DialogResult.OK, s => arrMsg[0] = s, () => OnModal(typeof(FormMovieSceneProp), f2 =>
				{
					Text(f2, "edtZoomFactor", "3");
					Text(f2, "edtFramingSizeX", "300");
					AnswerBox(DialogResult.OK, s => arrMsg[1] = s, () => OnModal(typeof(FormMovieSceneProp), f3 =>
					{
						Text(f3, "edtFramingSizeX", "200");
						Click(f3, "btnClose");
					}));
					Click(f2, "btnClose");
				}));
				Click(f, "btnClose");
			});
			Click(frm, "btnSceneProperties");
			Assert.Contains("between 1 and 8", arrMsg[0]);
			Assert.Contains("640x480", arrMsg[1]);
			Assert.Equal(200, Scene(frm).GetFramingSize().m_nSizeX);
			Assert.Equal(3, Scene(frm).GetZoomFactor());
			frm.Close();
		}

		// --- the scene's stock

		[Fact]
		public void Stock_AddRemoveTileBorderAndPreview_FollowTheScene()
		{
			TestEnv.Init();
			string strTree = TestEnv.SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			string strTile = TestEnv.SaveCompo(CComponent.EType.TILE, "GRASS1", 40, 20);
			FormMovie frm = OpenNew();
			CMovieCompoStock stock = Scene(frm).GetCompoStock();

			AddStock(frm, "optViewScenery", "TREE01");
			Assert.True(stock.IsCodeExist(strTree));
			Assert.True(Row(frm, 0).Visible);
			Assert.Equal("TREE01", ((System.Windows.Forms.Control)F(Row(frm, 0), "lblCompoName")).Text);

			// The row is selected first so the preview button has a component; the preview then
			// holds that component's image animation from the cache.
			Click(Row(frm, 0), "APSubCompoStock");
			Click(frm, "btnCompoStockPreview");
			Assert.True(FormImagePreview.IsPreviewOpen());
			Form preview = (Form)typeof(FormImagePreview).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Same(((CCompoDataScenery)CMovieCompoCache.Instance.GetCompo(strTree).GetData()).GetImgAnim(), F(preview, "m_compoImgAnim"));

			AddStock(frm, "optViewTitle", "GRASS1");
			Assert.Equal("GRASS1", ((System.Windows.Forms.Control)F(Row(frm, 2), "lblCompoName")).Text);
			// The tile border option toggles: the first click sets option 1 and the second sets it
			// back to 0.
			ClickOption(Row(frm, 2), "optTileBorder");
			Assert.Equal(1, stock.GetStock(strTile).GetOption());
			ClickOption(Row(frm, 2), "optTileBorder");
			Assert.Equal(0, stock.GetStock(strTile).GetOption());

			// Another scene shows its own (empty) stock, and coming back shows this one again.
			ClickOption(frm, "optViewScenery");
			// The added scene 2 shows its own empty stock with row 0 hidden, and going back shows
			// scene 1's rows again.
			AnswerBox(DialogResult.OK);
			Click(frm, "btnSceneNext");
			Assert.False(Row(frm, 0).Visible, "scene 2 shows scene 1's stock");
			Click(frm, "btnScenePrev");
			Assert.True(Row(frm, 0).Visible, "scene 1's stock");

			// Deleting the tree removes only its code; the tile stays in the stock.
			Click(Row(frm, 0), "btnDelete");
			Assert.False(stock.IsCodeExist(strTree));
			Assert.True(stock.IsCodeExist(strTile));
			Assert.False(Row(frm, 0).Visible, "deleted row");
			frm.Close();
			// Closing the editor also closes the image preview opened from it.
			Assert.False(FormImagePreview.IsPreviewOpen());
		}

		// --- scenery

		[Fact]
		public void Scenery_PlaceFromStockMoveIsoAdjustAndDeleteOnTheBin()
		{
			TestEnv.Init();
			string strTree = TestEnv.SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewScenery", "TREE01");
			// The pointer's iso cell (20 pixels high, its bottom corner snapped to 200,210) is outlined.
			Mouse(frm, "Move", 200, 205);
			// The outline is yellow at its four corners, bottom (200,210), left (180,200), top
			// (200,190) and right (220,200), so the cell is 40 wide and 20 high.
			using (Bitmap bmp = Shot(frm))
				foreach (Point ptCell in new Point[] { new Point(200, 210), new Point(180, 200), new Point(200, 190), new Point(220, 200) })
					Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(ptCell.X, ptCell.Y).ToArgb());
			GridOff(frm);
			CMovieScenery fore = Scene(frm).GetSceneryFore();

			// With the grid off, the dropped component is centred on the drop point: a 40x40 tree
			// at (200,200) is placed at (180,180).
			DragStock(frm, 0, 200, 200);
			SPoint pt;
			Assert.Equal(1, fore.GetCompoCount());
			Assert.Equal(strTree, fore.GetCompoCode(0, out pt));
			Assert.Equal(new SPoint(180, 180), pt);

			// The drag moves the item by (60,40), so (180,180) becomes (240,220).
			Drag(frm, 190, 190, 250, 230);
			fore.GetCompoCode(0, out pt);
			Assert.Equal(new SPoint(240, 220), pt);

			CEditSceneTool.CToolInfoScenery inf = new CEditSceneTool.CToolInfoScenery();
			inf.m_nLayer = 2;
			inf.m_nCompoIndex = 0;
			AltDrag(frm, new CEditSceneToolSceneryIsoAjust(inf, Sel(frm)), 250, 230, 250);
			byte nOption;
			int nIso;
			fore.GetCompoCode(0, out pt, out nOption, out nIso);
			// The iso drag from y 230 to 250 sets iso 20 and leaves the position unchanged.
			Assert.Equal(20, nIso);
			Assert.Equal(new SPoint(240, 220), pt);

			// Dropping on the bin removes the scenery item.
			Drag(frm, 250, 230, 0, 0, true);
			Assert.Equal(0, fore.GetCompoCount());
			frm.Close();
		}

		// --- actors

		[Fact]
		public void Actors_CreateFromStockMoveIsoAdjustAndHideOnTheBin()
		{
			TestEnv.Init();
			string strMan = TestEnv.SaveCompo(CComponent.EType.SPRITE, "MAN001", 20, 40);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewSprite", "MAN001");
			GridOff(frm);
			CMovieActionList actions = Scene(frm).GetActionList();

			// The scene already counts one actor, so the dropped sprite becomes actor 1.
			DragStock(frm, 0, 200, 200);
			Assert.Equal(2, actions.GetActorCount());
			Assert.Equal(strMan, actions.GetActorCompoCode(1));
			CMovieActionCreateActor create = (CMovieActionCreateActor)actions.GetActionActor(0, 1);
			// The drop is centred: for a 20x40 sprite at (200,200), (200 - 10, 200 - 20) =
			// (190,180).
			Assert.Equal(new SPoint(190, 180), create.GetPos());

			// At time 10 the drag adds a move action of (60,20), to (250,200); the create action
			// keeps its own position.
			SetTime(frm, 10);
			Drag(frm, 195, 190, 255, 210);
			CMovieActionMoveActor move = (CMovieActionMoveActor)actions.GetActionActor(10, 1);
			Assert.Equal(10, move.GetTime());
			Assert.Equal(new SPoint(250, 200), move.GetPosTo());
			Assert.Equal(new SPoint(190, 180), create.GetPos());

			CEditSceneTool.CToolInfoActor inf = new CEditSceneTool.CToolInfoActor();
			inf.m_nLayer = 4;
			inf.m_nActorIndex = 1;
			AltDrag(frm, new CEditSceneToolActorIsoAjust(inf, Sel(frm)), 255, 210, 225);
			// The iso drag from y 210 to 225 sets iso 15 on the move action at time 10.
			Assert.Equal(15, move.GetIsoAjust());

			SetTime(frm, 30);
			// At time 30 the bin hides the actor instead of deleting it: a third action is added.
			Drag(frm, 255, 210, 0, 0, true);
			CMovieActionBase hide = actions.GetActionActor(30, 1);
			Assert.IsType<CMovieActionHideActor>(hide);
			Assert.Equal(3, actions.GetActionCount());

			// A hide during the move replaces it and sorts past a later framing: the index returned is its new place.
			actions.MoveFraming(12, new SPoint(0, 0));
			Assert.IsType<CMovieActionHideActor>(actions.GetAction(actions.HideActor(15, 1)));
			frm.Close();
		}

		// --- save and open again

		[Fact]
		public void Save_BacksUpTheOldFile_AndTheMovieComesBack()
		{
			TestEnv.Init();
			string strTree = TestEnv.SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			string strMan = TestEnv.SaveCompo(CComponent.EType.SPRITE, "MAN001", 20, 40);
			FormMovie frm = Open(true, typeof(FormMovieProp), f => { Text(f, "edtName", "SAVED1"); Click(f, "btnClose"); });
			AddStock(frm, "optViewScenery", "TREE01");
			GridOff(frm);
			DragStock(frm, 0, 200, 200);
			AddStock(frm, "optViewSprite", "MAN001");
			DragStock(frm, 0, 300, 200);
			// Scene 2 is added so that the reload can check the scene count and name.
			AnswerBox(DialogResult.OK);
			Click(frm, "btnSceneNext");

			string strFile = FCGlobal.GetMovieDirectory() + "UNREGI0000_SAVED1.apm";
			string strMsg = null;
			AnswerBox(DialogResult.OK, s => strMsg = s);
			// The first save writes the file with no backup; the second leaves a .bck file next to
			// it.
			Click(frm, "btnSave");
			Assert.Equal("Movie saved!", strMsg);
			Assert.True(File.Exists(strFile));
			Assert.False(File.Exists(strFile + ".bck"));
			AnswerBox(DialogResult.OK);
			Click(frm, "btnSave");
			Assert.True(File.Exists(strFile + ".bck"));
			frm.Close();

			FormMovie frm2 = Open(false, typeof(FormMovieLoad), f => { Pick(f, "lstBoxMovie", "SAVED1"); Click(f, "btnLoad"); });
			CMovie movie = Sel(frm2).GetCurrentMovie();
			Assert.Equal(2, movie.GetSceneCount());
			Assert.Equal("New Scene #2", movie.GetScene(1).GetName());
			CMovieScene scene = movie.GetScene(0);
			Assert.True(scene.GetCompoStock().IsCodeExist(strTree) && scene.GetCompoStock().IsCodeExist(strMan));
			SPoint pt;
			Assert.Equal(strTree, scene.GetSceneryFore().GetCompoCode(0, out pt));
			Assert.Equal(new SPoint(180, 180), pt);
			Assert.Equal(2, scene.GetActionList().GetActorCount());
			Assert.Equal(strMan, scene.GetActionList().GetActorCompoCode(1));
			// Only the create action is stored, at (290,180) for the drop at (300,200).
			Assert.Equal(1, scene.GetActionList().GetActionCount());
			Assert.Equal(new SPoint(290, 180), ((CMovieActionCreateActor)scene.GetActionList().GetAction(0)).GetPos());
			// Loading the movie fills the component cache with its stock's components.
			Assert.True(CMovieCompoCache.Instance.IsCompoExist(strMan));
			frm2.Close();
		}

		[Fact]
		public void Close_WhenSavingFails_KeepsTheEditorOpen()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			// Removing the movie directory makes the save on close fail.
			Directory.Delete(FCGlobal.GetMovieDirectory(), true);
			string strMsg = null;
			// Closing asks whether to save. Yes tries the save, the error box follows, and the
			// editor stays open.
			AnswerBox(DialogResult.Yes, null, () => AnswerBox(DialogResult.OK, s => strMsg = s));
			Click(frm, "btnClose");
			Assert.Contains("Error when saving movie", strMsg);
			Assert.True(frm.Visible);
			// No closes the editor without saving.
			AnswerBox(DialogResult.No);
			Click(frm, "btnClose");
			Assert.False(frm.Visible);
		}
	}
}
