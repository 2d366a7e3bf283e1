using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;

namespace AltaRex.Tests
{
	/// <summary>
	/// The movie editor's tiles, dialogs, framing, time line, extra commands, zoom window and time line
	/// help, driven through FormMovie as the main window opens it; results are checked in the movie.
	/// </summary>
	public class MovieTimelineTests
	{
		const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		static readonly Type MsgBox = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

		#region Helpers
		static object F(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BF | BindingFlags.Static);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BF | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args.Length)
						return m.Invoke(o, args);
			throw new MissingMethodException(o.GetType().Name, name);
		}

		static void Click(object o, string ctrl) { Call(o, ctrl + "_Click", null, EventArgs.Empty); }

		static void ClickOption(object o, string opt)
		{
			object ctrl = F(o, opt);
			Call(ctrl, "APSelectOption_Click", ctrl, EventArgs.Empty);
		}

		static T C<T>(object o, string name) { return (T)F(o, name); }

		/// <summary>Answers the next message box with res; its text goes to check.</summary>
		static void AnswerBox(DialogResult res, Action<string> check = null)
		{
			TestEnv.OnNextModal(MsgBox, frm =>
			{
				if (check != null) check((string)F(frm, "msgbox_text"));
				frm.DialogResult = res;
			});
		}

		/// <summary>Answers the next FormMovieActionView through its action view control.</summary>
		static void OnActionView<T>(Action<Form, T> act) where T : APActionViewBase
		{
			TestEnv.OnNextModal(typeof(FormMovieActionView), f => act(f, C<T>(f, "m_ctrlSub")));
		}

		static string SaveCompo(CComponent.EType type, string name, int w, int h)
		{
			CComponent compo = CComponent.CreateNew(type, name, "desc", "misc", new Size(w, h));
			ArrayList imgs = new ArrayList();
			if (type == CComponent.EType.SCENERY)
			{
				CCompoImgAnim anim = ((CCompoDataScenery)compo.GetData()).GetImgAnim();
				anim.AddEmptyImage();
				imgs.Add(anim.GetCompoImg(0));
			}
			if (type == CComponent.EType.SPRITE)
			{
				CCompoDataSprite data = (CCompoDataSprite)compo.GetData();
				foreach (string seq in new string[] { "$Y$_UP", "$Y$_RG", "$Y$_DN", "$Y$_LF" })
				{
					data.GetImgSeq().AddAnim(seq);
					data.GetImgSeq().GetAnim(seq).AddEmptyImage();
					imgs.Add(data.GetImgSeq().GetAnim(seq).GetCompoImg(0));
				}
			}
			if (type == CComponent.EType.TILE)
				imgs.Add(((CCompoDataTile)compo.GetData()).GetCompoImg());
			foreach (CCompoImg img in imgs)
				img.GetImage().Fill(new CAPColor(200, 40, 40, CAPColor.EFLAG.SOLID));
			compo.SaveToFile(FCGlobal.GetCompoDirectory());
			return compo.GetCode();
		}

		static FormMovie OpenNew()
		{
			TestEnv.OnNextModal(typeof(FormMovieProp), f => Click(f, "btnClose"));
			FormMovie frm = new FormMovie(true);
			frm.Show();
			Application.DoEvents();
			return frm;
		}

		static CEditMovieSelection Sel(FormMovie frm) { return C<CEditMovieSelection>(frm, "m_selection"); }
		static CMovieScene Scene(FormMovie frm) { return Sel(frm).GetCurrentScene(); }
		static CMovieActionList Actions(FormMovie frm) { return Scene(frm).GetActionList(); }

		/// <summary>Adds a component to the scene's stock: the list's Add button and FormCompoLoad.</summary>
		static void AddStock(FormMovie frm, string view, string name)
		{
			ClickOption(frm, view);
			TestEnv.OnNextModal(typeof(FormCompoLoad), f =>
			{
				APListBox lb = C<APListBox>(f, "lstBoxCompo");
				foreach (object item in C<ArrayList>(lb, "m_lstItem"))
					if (((string[])F(item, "m_arrValue"))[0] == name)
						lb.SetSelectedKey(F(item, "m_objKey"));
				Click(f, "btnLoad");
			});
			Click(F(frm, "lstblkStock"), "btnAddNew");
		}

		static APSubCompoStock Row(FormMovie frm, int i)
		{
			return (APSubCompoStock)((Array)F(F(frm, "lstblkStock"), "m_arrSubCtrl")).GetValue(i);
		}

		static MouseEventArgs M(int x, int y) { return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0); }

		static void Mouse(object ctrl, string handler, int x, int y) { Call(ctrl, handler, ctrl, M(x, y)); }

		/// <summary>Drags on the scene from one point to another; to the bin when bin is true.</summary>
		static void Drag(FormMovie frm, int x1, int y1, int x2, int y2, bool bin = false)
		{
			object scene = F(frm, "ctrlEditScene");
			if (bin) BinPoint(frm, scene, out x2, out y2);
			Mouse(scene, "APSceneEdit_MouseMove", x1, y1);
			Mouse(scene, "APSceneEdit_MouseDown", x1, y1);
			Mouse(scene, "APSceneEdit_MouseMove", x2, y2);
			Mouse(scene, "APSceneEdit_MouseUp", x2, y2);
		}

		static void BinPoint(FormMovie frm, object ctrl, out int x, out int y)
		{
			System.Windows.Forms.Control from = (System.Windows.Forms.Control)ctrl, bin = C<System.Windows.Forms.Control>(frm, "ctrlBin");
			x = bin.Left - from.Left + bin.Width / 2;
			y = bin.Top - from.Top + bin.Height / 2;
		}

		/// <summary>Drags on the time line from one point to another; to the bin when bin is true.</summary>
		static void DragAction(FormMovie frm, int x1, int y1, int x2, int y2, bool bin = false)
		{
			object lst = F(frm, "ctrlActionList");
			if (bin) BinPoint(frm, lst, out x2, out y2);
			Mouse(lst, "APActionListView_MouseDown", x1, y1);
			Mouse(lst, "APActionList_MouseMove", x2, y2);
			Mouse(lst, "APActionList_MouseUp", x2, y2);
		}

		/// <summary>Clicks the time line's ruler at the given time.</summary>
		static void SetTime(FormMovie frm, int nTime)
		{
			DragAction(frm, nTime * 10, 5, nTime * 10, 5);
			Assert.Equal(nTime, Sel(frm).GetTimeSelected());
		}

		/// <summary>The middle of an action's row on the time line (no scroll).</summary>
		static Point ActionPoint(CMovieActionBase action)
		{
			return new Point(action.GetTime() * 10 + 5, 24 + action.GetEditorLine() * 10 + 5);
		}

		static void GridOff(FormMovie frm) { ClickOption(frm, "optGridOn"); }
		#endregion

		/// <summary>Drags the stock row from the list and drops it on the scene at (x, y).</summary>
		static void DragStock(FormMovie frm, int iRow, int x, int y)
		{
			APSubCompoStock row = Row(frm, iRow);
			Mouse(row, "APSubCompoStock_MouseDown", 5, 5);
			Mouse(row, "APSubCompoStock_MouseMove", 12, 5);
			object scene = F(frm, "ctrlEditScene");
			Mouse(scene, "APSceneEdit_MouseMove", x, y);
			Mouse(scene, "APSceneEdit_MouseUp", x, y);
		}

		// --- job 8: dialogs

		[Fact]
		public void Dialogs_InsertEditMoveAndDelete()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			ClickOption(frm, "optViewDialog");
			SetTime(frm, 5);
			OnActionView<APActionViewDialog>((f, v) =>
			{
				C<TextBox>(v, "edtText").Text = "Hello\r\nworld";
				C<ComboBox>(v, "cmbFont").SelectedIndex = 2;
				ClickOption(v, "optApposRg");
				Click(f, "btnClose");
			});
			Click(frm, "btnDialogIns");
			CMovieActionDialog dialog = (CMovieActionDialog)Actions(frm).GetAction(0);
			Console.WriteLine("dlg " + dialog.GetPos().m_nX + "," + dialog.GetPos().m_nY + " sz " + dialog.GetTextBoxSize().m_nSizeX + "x" + dialog.GetTextBoxSize().m_nSizeY + " lh " + dialog.GetTextLineHeight());
			Assert.Equal("Hello\r\nworld", dialog.GetText());
			Assert.Equal(5, dialog.GetTime());
			Assert.Equal(40, dialog.GetDuration());
			Assert.Equal(CRuntimeFont.EFontSize.SizeLarge, dialog.GetFont());
			Assert.Equal(1, dialog.GetApposCode());
			Assert.Equal(0, Sel(frm).GetActionSelected());

			SPoint pt = dialog.GetPos();
			Drag(frm, pt.m_nX + 5, pt.m_nY + 5, pt.m_nX + 65, pt.m_nY + 45);
			Assert.Equal(new SPoint(pt.m_nX + 60, pt.m_nY + 40), dialog.GetPos());

			OnActionView<APActionViewDialog>((f, v) =>
			{
				Assert.Equal("Hello\r\nworld", v.Controls["edtText"].Text);
				C<TextBox>(v, "edtText").Text = "Bye";
				C<AltaRex.ControlGeneric.APSlideNum>(v, "slideDuration").SetValue(12);
				Click(f, "btnClose");
			});
			object lst = F(frm, "ctrlActionList");
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal("Bye", dialog.GetText());
			Assert.Equal(12, dialog.GetDuration());

			Drag(frm, pt.m_nX + 65, pt.m_nY + 45, 0, 0, true);
			Assert.Equal(0, Actions(frm).GetActionCount());
			frm.Close();
		}

		// --- job 9: framing

		[Fact]
		public void Framing_StartPositionThenMovesOverTime()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			GridOff(frm);
			CMovieScene scene = Scene(frm);
			SPoint pt0 = scene.GetFramingInitPos();
			SSize sz = scene.GetFramingSize();
			Console.WriteLine("framing " + pt0.m_nX + "," + pt0.m_nY + " " + sz.m_nSizeX + "x" + sz.m_nSizeY);
			Drag(frm, pt0.m_nX, pt0.m_nY + 10, pt0.m_nX + 100, pt0.m_nY + 60);
			Assert.Equal(new SPoint(pt0.m_nX + 100, pt0.m_nY + 50), scene.GetFramingInitPos());
			Assert.Equal(0, Actions(frm).GetActionCount());

			SetTime(frm, 30);
			Drag(frm, pt0.m_nX + 100, pt0.m_nY + 60, pt0.m_nX + 300, pt0.m_nY + 60);
			CMovieActionFraming framing = Actions(frm).GetActionFraming(30);
			Assert.Equal(new SPoint(pt0.m_nX + 300, pt0.m_nY + 50), framing.GetView());
			Assert.Equal(30, framing.GetTime());
			frm.Close();
		}

		// --- job 10: time line

		[Fact]
		public void TimeLine_SelectTimeDragEditAndDeleteAnAction()
		{
			TestEnv.Init();
			SaveCompo(CComponent.EType.SPRITE, "MAN001", 20, 40);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewSprite", "MAN001");
			GridOff(frm);
			DragStock(frm, 0, 200, 200);
			SetTime(frm, 10);
			Drag(frm, 195, 190, 255, 210);
			CMovieActionList actions = Actions(frm);
			CMovieActionMoveActor move = (CMovieActionMoveActor)actions.GetActionActor(10, 1);
			Point p = ActionPoint(move);
			DragAction(frm, p.X, p.Y, p.X + 100, p.Y + 20);
			Console.WriteLine("move " + move.GetTime() + " line " + move.GetEditorLine());
			Assert.Equal(20, move.GetTime());

			OnActionView<APActionViewMoveActor>((f, v) =>
			{
				C<TextBox>(v, "edtPosX").Text = "400";
				C<TextBox>(v, "edtPosY").Text = "300";
				C<AltaRex.ControlGeneric.APSlideNum>(v, "slideDuration").SetValue(25);
				Console.WriteLine("dist " + v.Controls["lblMoveDistanceValue"].Text + " speed " + v.Controls["lblSpeedValue"].Text);
				Click(f, "btnClose");
			});
			object lst = F(frm, "ctrlActionList");
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal(new SPoint(400, 300), move.GetPosTo());
			Assert.Equal(25, move.GetDuration());

			p = ActionPoint(move);
			DragAction(frm, p.X, p.Y, 0, 0, true);
			Assert.Equal(1, actions.GetActionCount());
			frm.Close();
		}

		// --- job 11: extra commands

		[Fact]
		public void Extra_ReorganizeLinesAndCopyScenery()
		{
			TestEnv.Init();
			string strTree = SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewScenery", "TREE01");
			GridOff(frm);
			DragStock(frm, 0, 200, 200);
			CMovieActionList actions = Actions(frm);
			actions.AddCreateActor(0, strTree, "a", new SPoint(10, 10));
			actions.AddCreateActor(5, strTree, "b", new SPoint(10, 10));
			actions.MoveActor(20, 1, new SPoint(50, 50));
			for (int i = 0; i < actions.GetActionCount(); i++) actions.GetAction(i).SetEditorLine(7);
			AnswerBox(DialogResult.OK);
			Click(frm, "btnSceneNext");
			Click(frm, "btnScenePrev");

			TestEnv.OnNextModal(typeof(FormExtra), f =>
			{
				APMovieExtraReorgAction reorg = null;
				foreach (System.Windows.Forms.Control c in f.Controls) if (c is APMovieExtraReorgAction) reorg = (APMovieExtraReorgAction)c;
				AnswerBox(DialogResult.OK, s => AnswerBox(DialogResult.OK));
				Click(reorg, "btnApply");
			});
			Click(frm, "btnExtra");
			for (int i = 0; i < actions.GetActionCount(); i++) Console.WriteLine("line " + actions.GetAction(i).GetActorID() + " " + actions.GetAction(i).GetEditorLine());

			TestEnv.OnNextModal(typeof(FormExtra), f =>
			{
				APMovieExtraCopyScenery copy = null;
				foreach (System.Windows.Forms.Control c in f.Controls) if (c is APMovieExtraCopyScenery) copy = (APMovieExtraCopyScenery)c;
				C<ComboBox>(copy, "cmbSceneSrc").SelectedIndex = 0;
				C<ComboBox>(copy, "cmbSceneDst").SelectedIndex = 1;
				AnswerBox(DialogResult.OK, s => AnswerBox(DialogResult.OK));
				Click(copy, "btnApply");
			});
			Click(frm, "btnExtra");
			Assert.Equal(1, Sel(frm).GetCurrentMovie().GetScene(1).GetSceneryFore().GetCompoCount());
			frm.Close();
		}

		// --- job 12: zoom

		[Fact]
		public void Zoom_FollowsTheSceneAndZoomsInAndOut()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			Click(frm, "btnZoom");
			Form zoom = (Form)typeof(FormZoom).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			object ctrl = F(zoom, "ctrlZoom");
			Assert.Same(F(frm, "ctrlEditScene"), F(ctrl, "m_ctrlZoom"));
			Console.WriteLine("hbmp " + F(ctrl, "m_hBitmap"));
			Click(zoom, "btnZoomIn");
			Click(zoom, "btnZoomIn");
			Assert.Equal(3, F(ctrl, "m_nZoom"));
			Click(zoom, "btnZoomOut");
			Assert.Equal(2, F(ctrl, "m_nZoom"));
			for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
			Console.WriteLine("rect " + F(ctrl, "m_rectView"));
			frm.Close();
			Assert.Null(typeof(FormZoom).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		}

		// --- job 14: time line help

		[Fact]
		public void Help_TimeLineButtonOpensTheHelp()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			APButtonHelp btn = null;
			foreach (System.Windows.Forms.Control c in C<System.Windows.Forms.Control>(frm, "ctrlActionList").Controls) if (c is APButtonHelp) btn = (APButtonHelp)c;
			Call(btn, "APButton_Click", btn, EventArgs.Empty);
			Form help = null;
			foreach (Form f in Application.OpenForms) if (f is AltaRex.Help.FormHelpTimeLine) help = f;
			Assert.NotNull(help);
			Assert.NotNull(C<PictureBox>(help, "imgInstruction1").Image);
			Assert.NotNull(C<PictureBox>(help, "imgActionFraming").Image);
			Click(help, "btnClose");
			frm.Close();
		}

		// --- job 5: tiles

		[Fact]
		public void Tiles_PaintWithAndWithoutBorders_AndErase()
		{
			TestEnv.Init();
			string strGrass = SaveCompo(CComponent.EType.TILE, "GRASS1", 40, 20);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewTitle", "GRASS1");
			CMovieScenery back = Scene(frm).GetSceneryBack(), border = Scene(frm).GetSceneryBorder();
			object scene = F(frm, "ctrlEditScene");

			Click(Row(frm, 2), "APSubCompoStock");
			Drag(frm, 203, 205, 243, 225);
			SPoint pt;
			Assert.Equal(2, back.GetCompoCount());
			Assert.Equal(strGrass, back.GetCompoCode(0, out pt));
			Console.WriteLine("tile0 " + pt.m_nX + "," + pt.m_nY);
			back.GetCompoCode(1, out pt);
			Console.WriteLine("tile1 " + pt.m_nX + "," + pt.m_nY);
			Assert.Equal(0, border.GetCompoCount());

			ClickOption(Row(frm, 2), "optTileBorder");
			Drag(frm, 403, 205, 403, 205);
			Console.WriteLine("border " + border.GetCompoCount());
			for (int i = 0; i < border.GetCompoCount(); i++)
			{
				byte n; int iso;
				border.GetCompoCode(i, out pt, out n, out iso);
				Console.WriteLine(" b " + pt.m_nX + "," + pt.m_nY + " " + n);
			}
			Click(Row(frm, 0), "APSubCompoStock");
			Drag(frm, 403, 205, 403, 205);
			Console.WriteLine("after erase back " + back.GetCompoCount() + " border " + border.GetCompoCount());
			frm.Close();
		}
	}
}
