/*
 * Tests the movie editor by opening a new FormMovie and driving it the way a user would, then
 * checking the scene's model (scenery, action list, selection) and the pixels it paints. Mouse
 * input is simulated by calling the form's private event handlers by name with built mouse
 * arguments. Modal windows (message boxes, action editors, the extra-commands window) are answered
 * by callbacks, which must be registered before the click that opens the window. The time line
 * helpers turn time units into pixels at 10 per unit, and editor lines into rows 10 pixels tall
 * starting at y 24. Each test calls TestEnv.Init first and closes its form at the end.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The movie editor's tiles, dialogs, framing, time line, extra commands, zoom window and time line
	/// help, driven through FormMovie as the main window opens it; results are checked in the movie.
	/// </summary>
	public class MovieTimelineTests
	{

		#region Helpers

		/// <summary>Answers the next message box with res; its text goes to check.</summary>
		static void AnswerBox(DialogResult res, Action<string> check = null)
		{
			// Must be called before the action that shows the box, since it only arms a handler
			// for the next modal message box.
			TestEnv.OnNextModal(MsgBox, frm =>
			{
				// The text is read before DialogResult is set, because setting DialogResult on a
				// modal form closes it.
				if (check != null) check((string)F(frm, "msgbox_text"));
				frm.DialogResult = res;
			});
		}

		/// <summary>Answers the next message boxes in turn; their texts go to lstText.</summary>
		static void AnswerBoxes(System.Collections.Generic.List<string> lstText, params DialogResult[] arrRes)
		{
			// Answers the boxes in order: arrRes[0] goes to the first box, arrRes[1] to the
			// second, and so on. Boxes shown after the last result are not handled by this chain.
			AnswerFrom(lstText, arrRes, 0);
		}

		/// <summary>
		/// Each handler re-arms the handler for the following box once it has answered its own, so
		/// the boxes are answered one after another. For example, with (OK, Cancel) the first box
		/// gets OK and arms i=1, the second gets Cancel, and at i=2 nothing more is armed.
		/// </summary>
		static void AnswerFrom(System.Collections.Generic.List<string> lstText, DialogResult[] arrRes, int i)
		{
			if (i < arrRes.Length)
				TestEnv.OnNextModal(MsgBox, frm =>
				{
					lstText.Add((string)F(frm, "msgbox_text"));
					frm.DialogResult = arrRes[i];
					AnswerFrom(lstText, arrRes, i + 1);
				});
		}

		/// <summary>Answers the next FormMovieActionView through its action view control.</summary>
		static void OnActionView<T>(Action<Form, T> act) where T : APActionViewBase
		{
			// The editor window keeps its action-specific view in the field m_ctrlSub, which is
			// cast to T and handed to act together with the window.
			TestEnv.OnNextModal(typeof(FormMovieActionView), f => act(f, F<T>(f, "m_ctrlSub")));
		}

		/// <summary>
		/// Always the action list of the scene the editor is currently showing.
		/// </summary>
		static CMovieActionList Actions(FormMovie frm) { return Scene(frm).GetActionList(); }

		/// <summary>
		/// Invokes the named private handler and passes the control itself as the sender.
		/// </summary>
		static void Mouse(object ctrl, string handler, int x, int y) { Call(ctrl, handler, ctrl, M(x, y)); }

		/// <summary>Drags on the scene from one point to another; to the bin when bin is true.</summary>
		static void Drag(FormMovie frm, int x1, int y1, int x2, int y2, bool bin = false)
		{
			// All coordinates are in the scene control's client space.
			object scene = F(frm, "ctrlEditScene");
			// With bin set, the given end point is ignored and replaced by the bin's centre.
			if (bin) BinPoint(frm, scene, out x2, out y2);
			// A move to the start point comes before the press, as a real pointer would; then the
			// press, the move to the end, and the release.
			Mouse(scene, "APSceneEdit_MouseMove", x1, y1);
			Mouse(scene, "APSceneEdit_MouseDown", x1, y1);
			Mouse(scene, "APSceneEdit_MouseMove", x2, y2);
			Mouse(scene, "APSceneEdit_MouseUp", x2, y2);
		}

		static void BinPoint(FormMovie frm, object ctrl, out int x, out int y)
		{
			// The two controls' Left and Top values are compared directly, so the result is only
			// right when they share a parent.
			System.Windows.Forms.Control from = (System.Windows.Forms.Control)ctrl, bin = F<System.Windows.Forms.Control>(frm, "ctrlBin");
			// Bin centre relative to the source control. For example, bin Left 500 and Width 40
			// with the scene at Left 10 gives x = 500 - 10 + 20 = 510.
			x = bin.Left - from.Left + bin.Width / 2;
			y = bin.Top - from.Top + bin.Height / 2;
		}

		/// <summary>Drags on the time line from one point to another; to the bin when bin is true.</summary>
		static void DragAction(FormMovie frm, int x1, int y1, int x2, int y2, bool bin = false)
		{
			// Time line coordinates are client pixels of the action list.
			object lst = F(frm, "ctrlActionList");
			if (bin) BinPoint(frm, lst, out x2, out y2);
			// Unlike Drag, there is no hover move first. The press goes to the list view's
			// handler, while the move and release go to the list's handlers.
			Mouse(lst, "APActionListView_MouseDown", x1, y1);
			Mouse(lst, "APActionList_MouseMove", x2, y2);
			Mouse(lst, "APActionList_MouseUp", x2, y2);
		}

		/// <summary>Clicks the time line's ruler at the given time.</summary>
		static void SetTime(FormMovie frm, int nTime)
		{
			// Row y=5 is the ruler. Time 30 gives x=300, and the ruler click must leave the
			// selected time at exactly nTime.
			DragAction(frm, nTime * 10, 5, nTime * 10, 5);
			Assert.Equal(nTime, Sel(frm).GetTimeSelected());
		}

		/// <summary>The middle of an action's row on the time line (no scroll).</summary>
		static Point ActionPoint(CMovieActionBase action)
		{
			return new Point(action.GetTime() * 10 + 5, 24 + action.GetEditorLine() * 10 + 5);
		}

		/// <summary>The border piece (0..12) placed at pt, or -1 when there is none.</summary>
		static int BorderAt(CMovieScenery border, int x, int y)
		{
			// Scans the border pieces in stored order and returns the option byte of the first
			// piece at exactly that position.
			for (int i = 0; i < border.GetCompoCount(); i++)
			{
				SPoint pt; byte n; int iso;
				border.GetCompoCode(i, out pt, out n, out iso);
				if (pt.m_nX == x && pt.m_nY == y) return n;
			}
			return -1;
		}

		/// <summary>The control as it paints itself.</summary>
		static Bitmap Snap(FormMovie frm, string strCtrl)
		{
			System.Windows.Forms.Control ctrl = F<System.Windows.Forms.Control>(frm, strCtrl);
			// DrawToBitmap renders the control's own painting off screen, so the result does not
			// depend on other windows covering it.
			Bitmap bmp = new Bitmap(ctrl.Width, ctrl.Height);
			ctrl.DrawToBitmap(bmp, new Rectangle(0, 0, ctrl.Width, ctrl.Height));
			return bmp;
		}

		static Form OpenedForm(Type type)
		{
			// Also matches subclasses of type; returns the first match found in
			// Application.OpenForms.
			foreach (Form f in Application.OpenForms) if (type.IsInstanceOfType(f)) return f;
			return null;
		}

		static T Child<T>(System.Windows.Forms.Control parent) where T : System.Windows.Forms.Control
		{
			// Looks only at direct children, not at nested controls.
			foreach (System.Windows.Forms.Control c in parent.Controls) if (c is T) return (T)c;
			return null;
		}

		#endregion

		// --- tiles

		[Fact]
		public void Tiles_PaintWithAndWithoutBorders_AndErase()
		{
			TestEnv.Init();
			// A 40x20 tile; the returned code is what the scenery stores for it.
			string strGrass = TestEnv.SaveCompo(CComponent.EType.TILE, "GRASS1", 40, 20);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewTitle", "GRASS1");
			CMovieScenery back = Scene(frm).GetSceneryBack(), border = Scene(frm).GetSceneryBorder();

			// Painting follows the mouse; the pointer snaps to the grid and the tile hangs above it.
			Click(Row(frm, 2), "APSubCompoStock");
			// The pointer at 203,205 snaps to 200,200, and the tile is placed half its size up and
			// left, at 180,190. The end point 243,225 gives the second tile at 220,210.
			Drag(frm, 203, 205, 243, 225);
			Assert.Equal(strGrass, back.GetCompoCode(new SPoint(180, 190)));
			Assert.Equal(strGrass, back.GetCompoCode(new SPoint(220, 210)));
			Assert.Equal(2, back.GetCompoCount());
			Assert.Equal(0, border.GetCompoCount());
			// 200,40,40 is the colour the saved test components are drawn in, as every pixel check
			// here uses it.
			Assert.Equal(Color.FromArgb(200, 40, 40), Snap(frm, "ctrlEditScene").GetPixel(200, 200));

			// With borders: the eight cells around the tile get the border piece facing it.
			ClickOption(Row(frm, 2), "optTileBorder");
			// Pressing and releasing at one point paints a single tile, here at 380,190.
			Drag(frm, 403, 205, 403, 205);
			Assert.Equal(strGrass, back.GetCompoCode(new SPoint(380, 190)));
			Assert.Equal(8, border.GetCompoCount());
			// The eight neighbour cells sit 40 apart horizontally, 20 apart vertically, and at the
			// 20/10 diagonals. The expected piece codes follow the order of the listed cells.
			Assert.Equal(new[] { 6, 3, 7, 2, 4, 5, 1, 8 }, new[] { BorderAt(border, 340, 190), BorderAt(border, 360, 180),
				BorderAt(border, 380, 170), BorderAt(border, 360, 200), BorderAt(border, 400, 180), BorderAt(border, 380, 210),
				BorderAt(border, 400, 200), BorderAt(border, 420, 190) });
			// Border pieces reuse the code of the tile they surround.
			Assert.Equal(strGrass, border.GetCompoCode(0));

			// A second tile diagonally next to it: no border under it, corner pieces between them.
			Drag(frm, 443, 205, 443, 205);
			Assert.Equal(strGrass, back.GetCompoCode(new SPoint(420, 190)));
			Assert.Equal(-1, BorderAt(border, 420, 190));
			Assert.Equal(9, BorderAt(border, 400, 200));
			Assert.Equal(11, BorderAt(border, 400, 180));

			// Erase takes the tile away; Erase border only the border piece.
			Click(Row(frm, 0), "APSubCompoStock");
			Drag(frm, 443, 205, 443, 205);
			Assert.Null(back.GetCompoCode(new SPoint(420, 190)));
			Assert.NotEqual(Color.FromArgb(200, 40, 40), Snap(frm, "ctrlEditScene").GetPixel(440, 200));
			// Row 1 is Erase border, which removes only border pieces along the drag. The count
			// check below shows the three remaining tiles survive it.
			Click(Row(frm, 1), "APSubCompoStock");
			Drag(frm, 423, 215, 383, 215);
			Assert.Equal(-1, BorderAt(border, 400, 200));
			Assert.Equal(-1, BorderAt(border, 360, 200));
			Assert.Equal(3, back.GetCompoCount());
			frm.Close();
		}

		[Fact]
		public void Tiles_NeedATileFromTheStock_AndOtherViewsPaintNone()
		{
			TestEnv.Init();
			TestEnv.SaveCompo(CComponent.EType.TILE, "GRASS1", 40, 20);
			FormMovie frm = OpenNew();
			// With no stock tile selected, a paint drag brings up a message box instead of
			// painting.
			ClickOption(frm, "optViewTitle");
			string strMsg = null;
			// Armed before the drag, because the drag is what shows the box.
			AnswerBox(DialogResult.OK, s => strMsg = s);
			Drag(frm, 203, 205, 203, 205);
			Assert.Contains("select a tile", strMsg);
			Assert.Equal(0, Scene(frm).GetSceneryBack().GetCompoCount());

			AddStock(frm, "optViewTitle", "GRASS1");
			Click(Row(frm, 2), "APSubCompoStock");
			// In the "all" view the tile tool paints nothing, even with a tile selected.
			ClickOption(frm, "optViewAll");
			Drag(frm, 203, 205, 203, 205);
			Assert.Equal(0, Scene(frm).GetSceneryBack().GetCompoCount());
			frm.Close();
		}

		// --- dialogs

		[Fact]
		public void Dialogs_InsertEditMoveAndDelete()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			ClickOption(frm, "optViewDialog");
			// The inserted dialog takes the selected time, 5.
			SetTime(frm, 5);
			Rectangle rcSub = Rectangle.Empty, rcClose = Rectangle.Empty;
			// Armed before btnDialogIns, whose click opens the dialog editor modally.
			OnActionView<APActionViewDialog>((f, v) =>
			{
				Assert.Equal("Insert Dialog Text here.", v.Controls["edtText"].Text);
				rcSub = v.Bounds;
				rcClose = f.Controls["btnClose"].Bounds;
				v.Controls["edtText"].Text = "Hello\r\nworld";
				// Index 2 maps to SizeLarge, as asserted below; index 0 later maps to SizeSmall.
				F<ComboBox>(v, "cmbFont").SelectedIndex = 2;
				// This option yields placement code 1 on the dialog.
				ClickOption(v, "optApposRg");
				Click(f, "btnClose");
			});
			Click(frm, "btnDialogIns");
			// Checks the editor's layout: the close button sits entirely below the dialog view.
			Assert.True(rcClose.Top >= rcSub.Bottom);
			CMovieActionDialog dialog = (CMovieActionDialog)Actions(frm).GetAction(0);
			Assert.Equal("Hello\r\nworld", dialog.GetText());
			Assert.Equal(5, dialog.GetTime());
			// With no duration set in the editor, a new dialog lasts 40 time units.
			Assert.Equal(40, dialog.GetDuration());
			Assert.Equal(CRuntimeFont.EFontSize.SizeLarge, dialog.GetFont());
			Assert.Equal(1, dialog.GetApposCode());
			// The dialog is placed at the centre of the scene's current view.
			Assert.Equal(((APSceneEdit)F(frm, "ctrlEditScene")).GetViewCenter(), dialog.GetPos());
			Assert.InRange(dialog.GetTextLineHeight(), 10, 30);
			// Two text lines give a box height between two and five line heights.
			Assert.InRange(dialog.GetTextBoxSize().m_nSizeY, 2 * dialog.GetTextLineHeight(), 5 * dialog.GetTextLineHeight());
			// The freshly inserted action becomes the selection.
			Assert.Equal(0, Sel(frm).GetActionSelected());
			SSize sz = dialog.GetTextBoxSize();
			// A pixel inside the box, 5 pixels above its bottom, must be white, so the box is
			// painted over the scene.
			Assert.Equal(Color.White.ToArgb(), Snap(frm, "ctrlEditScene").GetPixel(dialog.GetPos().m_nX + sz.m_nSizeX / 2, dialog.GetPos().m_nY + sz.m_nSizeY - 5).ToArgb());

			// Dragged over the scene it moves by the mouse's move.
			SPoint pt = dialog.GetPos();
			// A drag starting 5,5 inside the box moves it by the mouse's offset, 60,40.
			Drag(frm, pt.m_nX + 5, pt.m_nY + 5, pt.m_nX + 65, pt.m_nY + 45);
			Assert.Equal(new SPoint(pt.m_nX + 60, pt.m_nY + 40), dialog.GetPos());

			// Double-clicked on the time line it opens its editor again.
			OnActionView<APActionViewDialog>((f, v) =>
			{
				Assert.Equal("Hello\r\nworld", v.Controls["edtText"].Text);
				Assert.True(F<APSelectOptionImg>(v, "optApposRg").IsSelected());
				v.Controls["edtText"].Text = "Bye";
				F<ComboBox>(v, "cmbFont").SelectedIndex = 0;
				F<AltaRex.ControlGeneric.APSlideNum>(v, "slideDuration").SetValue(12);
				Click(f, "btnClose");
			});
			object lst = F(frm, "ctrlActionList");
			// The double-click opens the editor of the selected action; the dialog is still
			// selected from its insertion.
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal("Bye", dialog.GetText());
			Assert.Equal(12, dialog.GetDuration());
			Assert.Equal(CRuntimeFont.EFontSize.SizeSmall, dialog.GetFont());

			// Dropped on the bin it is deleted.
			Drag(frm, pt.m_nX + 65, pt.m_nY + 45, 0, 0, true);
			Assert.Equal(0, Actions(frm).GetActionCount());
			Assert.False(Sel(frm).IsActionSelected());
			frm.Close();
		}

		[Fact]
		public void Dialogs_EmptyTextRefused_CancelInsertsNothing_DeleteAsksFirst_AndOnlyShownDuringTheirTime()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			ClickOption(frm, "optViewDialog");
			string strMsg = null;
			bool bStillOpen = false;
			OnActionView<APActionViewDialog>((f, v) =>
			{
				v.Controls["edtText"].Text = "";
				// Armed inside the editor callback, so it answers the box that btnClose raises for
				// the empty text.
				AnswerBox(DialogResult.OK, s => strMsg = s);
				Click(f, "btnClose");
				// Still visible means the close was refused; setting Cancel then dismisses the
				// editor without inserting anything.
				bStillOpen = f.Visible;
				f.DialogResult = DialogResult.Cancel;
			});
			Click(frm, "btnDialogIns");
			Assert.Contains("must enter a dialog text", strMsg);
			Assert.True(bStillOpen);
			Assert.Equal(0, Actions(frm).GetActionCount());

			// Closing with the default text inserts the dialog at the selected time.
			OnActionView<APActionViewDialog>((f, v) => Click(f, "btnClose"));
			Click(frm, "btnDialogIns");
			CMovieActionDialog dialog = (CMovieActionDialog)Actions(frm).GetAction(0);
			SPoint pt = dialog.GetPos();

			// Outside its 40 time units the dialog is not on the scene, so a drag leaves it.
			SetTime(frm, 45);
			Drag(frm, pt.m_nX + 5, pt.m_nY + 5, pt.m_nX + 65, pt.m_nY + 45);
			Assert.Equal(pt, dialog.GetPos());

			// The editor's Delete asks first: Cancel keeps it, OK deletes it.
			object lst = F(frm, "ctrlActionList");
			// The Cancel pass must close the editor itself because the delete was refused; in the
			// OK pass the test does not close it.
			foreach (DialogResult res in new[] { DialogResult.Cancel, DialogResult.OK })
			{
				OnActionView<APActionViewDialog>((f, v) =>
				{
					Assert.True(f.Controls["btnDelete"].Visible);
					AnswerBox(res, s => strMsg = s);
					Click(f, "btnDelete");
					if (res == DialogResult.Cancel) Click(f, "btnClose");
				});
				// Reselected on every pass, because the double-click acts on the selection.
				Sel(frm).SetActionSelected(dialog);
				Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			}
			// strMsg holds the text of the last confirmation shown.
			Assert.Contains("delete this action", strMsg);
			Assert.Equal(0, Actions(frm).GetActionCount());
			frm.Close();
		}

		// --- framing

		[Fact]
		public void Framing_StartPositionThenMovesOverTime()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			// Grid snapping is turned off so drag offsets apply exactly.
			GridOff(frm);
			CMovieScene scene = Scene(frm);
			Assert.Equal(new SPoint(0, 0), scene.GetFramingInitPos());

			// At time 0, dragging the framing's edge sets its start position.
			Drag(frm, 0, 10, 100, 60);
			Assert.Equal(new SPoint(100, 50), scene.GetFramingInitPos());
			Assert.Equal(0, Actions(frm).GetActionCount());

			// Later, the same drag adds a framing move at the selected time.
			SetTime(frm, 30);
			// The offset of 200,20 from 100,50 gives a move to 300,70 at time 30, with a default
			// duration of 10.
			Drag(frm, 100, 60, 300, 80);
			CMovieActionFraming framing = Actions(frm).GetActionFraming(30);
			Assert.Equal(new SPoint(300, 70), framing.GetView());
			Assert.Equal(30, framing.GetTime());
			Assert.Equal(10, framing.GetDuration());
			Assert.Equal(0, Sel(frm).GetActionSelected());
			CMovieCalculator calc = new CMovieCalculator(scene);
			// Just before the move the framing is still at its start position; at the move's own
			// time it already reports the target.
			Assert.Equal(new SPoint(100, 50), calc.GetFramingPos(29));
			Assert.Equal(new SPoint(300, 70), calc.GetFramingPos(30));
			frm.Close();
		}

		[Fact]
		public void Framing_StaysInTheScene_AndAMoveDuringAnotherEditsIt()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			GridOff(frm);
			CMovieScene scene = Scene(frm);
			// The framing size is used to work out the rightmost position allowed.
			SSize sz = scene.GetFramingSize();
			Drag(frm, 0, 10, 100, 60);
			// The offset of -70,-55 from 100,50 would give 30,-5; the framing is kept inside the
			// scene, at 30,0.
			Drag(frm, 100, 60, 30, 5);
			Assert.Equal(new SPoint(30, 0), scene.GetFramingInitPos());

			SetTime(frm, 20);
			Drag(frm, 30, 10, 200, 10);
			SetTime(frm, 25);
			// At time 25 the move from time 20 (duration 10) is still running, so this drag edits
			// it into 250,100 instead of adding a move at 25.
			Drag(frm, 200, 10, 250, 110);
			Assert.Equal(1, Actions(frm).GetActionCount());
			Assert.Equal(new SPoint(250, 100), Actions(frm).GetActionFraming(20).GetView());
			Assert.Null(Actions(frm).GetActionFraming(30));

			// The move's editor shows the distance from where the framing was before it.
			OnActionView<APActionViewFraming>((f, v) =>
			{
				// Distance from the previous position 30,0 to 250,100: sqrt(220² + 100²) =
				// sqrt(58400) ≈ 241.7, shown as 242.
				Assert.Equal("242", v.Controls["lblMoveDistanceValue"].Text);
				// X 2000 is beyond the scene, so it is limited to SCENE_WIDTH minus the framing
				// width.
				v.Controls["edtPosX"].Text = "2000";
				F<AltaRex.ControlGeneric.APSlideNum>(v, "slideDuration").SetValue(4);
				Click(f, "btnClose");
			});
			object lst = F(frm, "ctrlActionList");
			// The framing move is still selected from the drag that created it.
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal(new SPoint(APSceneEdit.SCENE_WIDTH - sz.m_nSizeX, 100), Actions(frm).GetActionFraming(20).GetView());
			Assert.Equal(4, Actions(frm).GetActionFraming(20).GetDuration());
			frm.Close();
		}

		// --- time line

		/// <summary>A movie with a sprite actor created at time 0 (at 190,180) and moved at time 10.</summary>
		static FormMovie OpenWithActor(out CMovieActionCreateActor create, out CMovieActionMoveActor move)
		{
			// A 20x40 sprite, so dropping it at 200,200 places it half its size up and left, at
			// 190,180.
			TestEnv.SaveCompo(CComponent.EType.SPRITE, "MAN001", 20, 40);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewSprite", "MAN001");
			GridOff(frm);
			DragStock(frm, 0, 200, 200);
			SetTime(frm, 10);
			// At time 10 the drag offset of 60,20 moves actor 1 from 190,180 to 250,200.
			Drag(frm, 195, 190, 255, 210);
			create = (CMovieActionCreateActor)Actions(frm).GetActionActor(0, 1);
			move = (CMovieActionMoveActor)Actions(frm).GetActionActor(10, 1);
			return frm;
		}

		[Fact]
		public void TimeLine_SelectTimeDragEditAndDeleteAnAction()
		{
			TestEnv.Init();
			CMovieActionCreateActor create;
			CMovieActionMoveActor move;
			FormMovie frm = OpenWithActor(out create, out move);
			System.Windows.Forms.Control lst = F<System.Windows.Forms.Control>(frm, "ctrlActionList");
			Assert.Equal(Color.Red.ToArgb(), Snap(frm, "ctrlActionList").GetPixel(100, 40).ToArgb());

			// Dragged 10 units right and 2 lines down.
			Point p = ActionPoint(move);
			byte nLine = move.GetEditorLine();
			// 100 pixels right is 10 time units, and 20 pixels down is 2 editor lines.
			DragAction(frm, p.X, p.Y, p.X + 100, p.Y + 20);
			Assert.Equal(20, move.GetTime());
			Assert.Equal(nLine + 2, move.GetEditorLine());
			// The dragged action becomes the selection.
			Assert.Same(move, Actions(frm).GetAction(Sel(frm).GetActionSelected()));

			// Double-click: the move's editor, with its distance and speed.
			OnActionView<APActionViewMoveActor>((f, v) =>
			{
				// From the creation at 190,180 to 250,200: sqrt(60² + 20²) = sqrt(4000) ≈ 63.
				Assert.Equal("63", v.Controls["lblMoveDistanceValue"].Text);
				v.Controls["edtPosX"].Text = "400";
				v.Controls["edtPosY"].Text = "300";
				// The label updates as the fields change: to 400,300 is sqrt(210² + 120²) =
				// sqrt(58500) ≈ 242.
				Assert.Equal("242", v.Controls["lblMoveDistanceValue"].Text);
				F<AltaRex.ControlGeneric.APSlideNum>(v, "slideDuration").SetValue(20);
				// Speed is distance over duration: 241.9 / 20 ≈ 12.1.
				Assert.Equal("12.1", v.Controls["lblSpeedValue"].Text);
				F<ComboBox>(v, "cmbSequence").SelectedIndex = 2;
				Click(f, "btnClose");
			});
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal(new SPoint(400, 300), move.GetPosTo());
			Assert.Equal(20, move.GetDuration());
			// The third sequence entry is stored as the code asserted here.
			Assert.Equal("$Y$_RG", move.GetAnimSequence());

			// Dropped on the bin: only the move goes.
			p = ActionPoint(move);
			// Dropping the move on the bin removes only that action; the creation stays as action
			// 0.
			DragAction(frm, p.X, p.Y, 0, 0, true);
			Assert.Equal(1, Actions(frm).GetActionCount());
			Assert.Same(create, Actions(frm).GetAction(0));
			frm.Close();
		}

		[Fact]
		public void TimeLine_ActionsKeepTheirActorsOrder_AndDeletingACreationDeletesTheActor()
		{
			TestEnv.Init();
			CMovieActionCreateActor create;
			CMovieActionMoveActor move;
			FormMovie frm = OpenWithActor(out create, out move);
			System.Windows.Forms.Control lst = F<System.Windows.Forms.Control>(frm, "ctrlActionList");

			// Every kind of action shows on the time line; a hide's editor changes nothing.
			SetTime(frm, 30);
			// At time 30 the actor sits at 250,200; dropping it on the bin adds a hide action for
			// actor 1 instead of deleting it.
			Drag(frm, 255, 210, 0, 0, true);
			Actions(frm).MoveFraming(40, new SPoint(10, 10));
			Actions(frm).AddActionDialog(new CMovieActionDialog(50, 5, "Hi", new SPoint(5, 5), CRuntimeFont.EFontSize.SizeSmall));
			CMovieActionBase hide = Actions(frm).GetActionActor(30, 1);
			Sel(frm).SetActionSelected(hide);
			// Paints the list once with every kind of action present; only that painting completes
			// is checked.
			Snap(frm, "ctrlActionList");
			string strName = null;
			OnActionView<APActionViewHideActor>((f, v) => { strName = v.Controls["lblActorNameValue"].Text; Click(f, "btnClose"); });
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal(Actions(frm).GetActorName(1), strName);
			Assert.Equal(30, hide.GetTime());
			// Creation, move, hide, framing move and dialog.
			Assert.Equal(5, Actions(frm).GetActionCount());
			DragAction(frm, ActionPoint(hide).X, ActionPoint(hide).Y, 0, 0, true);
			SetTime(frm, 10);

			// A move dragged before its actor's creation comes back right after it.
			Point p = ActionPoint(move);
			// x=5 maps to time 0, the creation's time, so the move is pushed to time 1, just after
			// the creation.
			DragAction(frm, p.X, p.Y, 5, p.Y);
			Assert.Equal(1, move.GetTime());

			// The creation dragged later takes the actor's later actions along.
			p = ActionPoint(create);
			// 50 pixels is 5 units; the creation goes from 0 to 5, and the move follows from 1 to
			// 6.
			DragAction(frm, p.X, p.Y, p.X + 50, p.Y);
			Assert.Equal(5, create.GetTime());
			Assert.Equal(6, move.GetTime());

			// A click on the selected action's strip at the bottom does not move the time.
			Mouse(lst, "APActionListView_MouseDown", 300, lst.Height - 5);
			Assert.Equal(10, Sel(frm).GetTimeSelected());

			// The creation's editor renames the actor and places it.
			OnActionView<APActionViewCreateActor>((f, v) =>
			{
				v.Controls["edtActorName"].Text = "Bob";
				// X 2000 is limited to SCENE_WIDTH minus the sprite's width of 20.
				v.Controls["edtPosX"].Text = "2000";
				v.Controls["edtPosY"].Text = "100";
				Click(f, "btnClose");
			});
			Sel(frm).SetActionSelected(create);
			Call(lst, "APActionList_DoubleClick", lst, EventArgs.Empty);
			Assert.Equal("Bob", Actions(frm).GetActorName(1));
			Assert.Equal(new SPoint(APSceneEdit.SCENE_WIDTH - 20, 100), create.GetPos());

			p = ActionPoint(create);
			// Deleting the creation also removes the actor's move and its stored component,
			// leaving the framing move and the dialog.
			DragAction(frm, p.X, p.Y, 0, 0, true);
			Assert.Equal(2, Actions(frm).GetActionCount());
			Assert.Equal(-1, Actions(frm).GetActionIDActor(6, 1));
			Assert.Null(Actions(frm).GetActorCompoCode(1));
			frm.Close();
		}

		// --- extra commands

		/// <summary>Opens FormExtra through FormMovie's button and runs act on its extra control of type T.</summary>
		static void RunExtra<T>(FormMovie frm, Action<Form, T> act) where T : System.Windows.Forms.Control
		{
			// Armed before btnExtra opens FormExtra modally; act gets the first direct child of
			// type T.
			TestEnv.OnNextModal(typeof(FormExtra), f => act(f, Child<T>(f)));
			Click(frm, "btnExtra");
		}

		/// <summary>A movie whose first scene has a tree, a tile and three sprite actors, and a second scene.</summary>
		static FormMovie OpenForExtra(out string strTree)
		{
			strTree = TestEnv.SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			string strMan = TestEnv.SaveCompo(CComponent.EType.SPRITE, "MAN001", 20, 40);
			string strTile = TestEnv.SaveCompo(CComponent.EType.TILE, "GRASS1", 40, 20);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewScenery", "TREE01");
			GridOff(frm);
			// The 40x40 tree dropped at 200,200 lands at 180,180.
			DragStock(frm, 0, 200, 200);
			CMovieScene scene = Scene(frm);
			scene.GetCompoStock().AddNewStock(strTile);
			// The tile's component is put in the shared cache, since it is added to the scenery
			// directly and not through the stock tools.
			CMovieCompoCache.Instance.AddCompo(CComponent.LoadFromCode(strTile, false));
			scene.GetSceneryBack().AddCompoCode(strTile, new SPoint(40, 50));
			// Border piece with option 3 at 60,60.
			scene.GetSceneryBorder().AddCompoCode(strTile, new SPoint(60, 60), 3, 0);
			CMovieActionList actions = scene.GetActionList();
			// Actor 1 "a" is created at 0 and moved at 20, actor 2 "b" at 5, actor 3 "c" at 40.
			actions.AddCreateActor(0, strMan, "a", new SPoint(10, 10));
			actions.MoveActor(20, 1, new SPoint(50, 50));
			actions.AddCreateActor(5, strMan, "b", new SPoint(10, 10));
			actions.AddCreateActor(40, strMan, "c", new SPoint(10, 10));
			for (int i = 0; i < actions.GetActionCount(); i++) actions.GetAction(i).SetEditorLine(7);
			// btnSceneNext brings up a box that must be answered before it adds and shows the
			// second scene.
			AnswerBox(DialogResult.OK);
			Click(frm, "btnSceneNext");
			// The second scene gets a foreground tree at 500,300, which the copy is expected to
			// replace.
			Scene(frm).GetSceneryFore().AddCompoCode(strTree, new SPoint(500, 300));
			Click(frm, "btnScenePrev");
			// Selects an action so the tests can see whether a command clears the selection.
			Sel(frm).SetActionSelected(0);
			return frm;
		}

		static byte[] Lines(CMovieActionList actions)
		{
			byte[] arr = new byte[actions.GetActionCount()];
			for (int i = 0; i < arr.Length; i++) arr[i] = actions.GetAction(i).GetEditorLine();
			return arr;
		}

		[Fact]
		public void Extra_ReorganizesTheActionLines_AndCopiesSceneryFromAnotherScene()
		{
			TestEnv.Init();
			string strTree;
			FormMovie frm = OpenForExtra(out strTree);
			CMovie movie = Sel(frm).GetCurrentMovie();
			var lstMsg = new System.Collections.Generic.List<string>();

			// Actors whose times overlap get their own line; the others share line 0.
			RunExtra<APMovieExtraReorgAction>(frm, (f, c) => { AnswerBoxes(lstMsg, DialogResult.OK, DialogResult.OK); Click(c, "btnApply"); });
			CMovieActionList actions = Actions(frm);
			Assert.Equal(new byte[] { 0, 1, 0, 0 }, Lines(actions));
			Assert.Equal(2, actions.GetAction(1).GetActorID());
			Assert.False(Sel(frm).IsActionSelected());

			RunExtra<APMovieExtraCopyScenery>(frm, (f, c) =>
			{
				Assert.Equal(new object[] { "1 - scene name", "2 - New Scene #2" }, new ArrayList(F<ComboBox>(c, "cmbSceneSrc").Items).ToArray());
				F<ComboBox>(c, "cmbSceneSrc").SelectedIndex = 0;
				F<ComboBox>(c, "cmbSceneDst").SelectedIndex = 1;
				AnswerBoxes(lstMsg, DialogResult.OK, DialogResult.OK);
				Click(c, "btnApply");
			});
			// The copy's messages follow the two from the reorganization: a confirmation naming
			// the destination, then a report that it completed.
			Assert.Contains("[New Scene #2]", lstMsg[2]);
			Assert.Contains("completed", lstMsg[3]);
			CMovieScene src = movie.GetScene(0), dst = movie.GetScene(1);
			SPoint pt;
			Assert.Equal(1, dst.GetSceneryFore().GetCompoCount());
			Assert.Equal(strTree, dst.GetSceneryFore().GetCompoCode(0, out pt));
			// The destination's own tree at 500,300 is gone; only the copied one at 180,180
			// remains.
			Assert.Equal(new SPoint(180, 180), pt);
			Assert.Equal(src.GetSceneryBack().GetCompoCode(0), dst.GetSceneryBack().GetCompoCode(new SPoint(40, 50)));
			byte nOption; int nIso;
			dst.GetSceneryBorder().GetCompoCode(0, out pt, out nOption, out nIso);
			Assert.Equal(new SPoint(60, 60), pt);
			Assert.Equal(3, nOption);
			Assert.Equal(4, src.GetActionList().GetActionCount());
			// Only scenery is copied; actions stay with the source scene.
			Assert.Equal(0, dst.GetActionList().GetActionCount());

			// A scene copied onto itself keeps its scenery.
			RunExtra<APMovieExtraCopyScenery>(frm, (f, c) =>
			{
				// Scene 2 is both source and destination.
				F<ComboBox>(c, "cmbSceneSrc").SelectedIndex = 1;
				F<ComboBox>(c, "cmbSceneDst").SelectedIndex = 1;
				AnswerBoxes(lstMsg, DialogResult.OK, DialogResult.OK);
				Click(c, "btnApply");
			});
			Assert.Equal(strTree, dst.GetSceneryFore().GetCompoCode(0, out pt));
			Assert.Equal(src.GetSceneryBack().GetCompoCode(0), dst.GetSceneryBack().GetCompoCode(new SPoint(40, 50)));
			Assert.Equal(1, dst.GetSceneryBorder().GetCompoCount());
			frm.Close();
		}

		[Fact]
		public void Extra_NeedBothScenesAndAConfirmation_AndCloseChangesNothing()
		{
			TestEnv.Init();
			string strTree;
			FormMovie frm = OpenForExtra(out strTree);
			CMovieScene dst = Sel(frm).GetCurrentMovie().GetScene(1);
			var lstMsg = new System.Collections.Generic.List<string>();
			RunExtra<APMovieExtraCopyScenery>(frm, (f, c) =>
			{
				// Only a source is chosen, so Apply reports the missing destination.
				F<ComboBox>(c, "cmbSceneSrc").SelectedIndex = 0;
				AnswerBoxes(lstMsg, DialogResult.OK);
				Click(c, "btnApply");
				F<ComboBox>(c, "cmbSceneDst").SelectedIndex = 1;
				// Cancel at the confirmation, which warns that the change cannot be undone, leaves
				// the scenery as it was.
				AnswerBoxes(lstMsg, DialogResult.Cancel);
				Click(c, "btnApply");
				AnswerBoxes(lstMsg, DialogResult.Cancel);
				// The reorganize control also asks before acting; Cancel leaves every line at 7.
				Click(Child<APMovieExtraReorgAction>(f), "btnApply");
				Click(f, "btnClose");
			});
			Assert.Contains("must select the source and destination", lstMsg[0]);
			Assert.Contains("No undo", lstMsg[1]);
			Assert.Contains("reorganize", lstMsg[2]);
			// Three boxes in total prove no completion report was shown.
			Assert.Equal(3, lstMsg.Count);
			SPoint pt;
			dst.GetSceneryFore().GetCompoCode(0, out pt);
			Assert.Equal(new SPoint(500, 300), pt);
			Assert.Equal(0, dst.GetSceneryBack().GetCompoCount());
			Assert.Equal(new byte[] { 7, 7, 7, 7 }, Lines(Actions(frm)));
			Assert.True(Sel(frm).IsActionSelected());
			frm.Close();
		}

		// --- zoom

		static Form Zoom() { return (Form)typeof(FormZoom).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }

		/// <summary>
		/// Zoom reads the window from FormZoom's private static field m_instance, which is null
		/// once the window has closed.
		/// </summary>
		[Fact]
		public void Zoom_FollowsTheSceneZoomsInAndOut_AndClosesWithTheEditor()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			Click(frm, "btnZoom");
			Form zoom = Zoom();
			Assert.True(zoom.Visible);
			object ctrl = F(zoom, "ctrlZoom");
			// The zoom control reads from the editor's scene control.
			Assert.Same(F(frm, "ctrlEditScene"), F(ctrl, "m_ctrlZoom"));
			// The zoom control updates itself on its own background thread.
			Assert.True(((System.Threading.Thread)F(ctrl, "m_thread")).IsAlive);

			int[] arrZoom = new int[4];
			// The zoom level stays within 1 to 8: nine zoom-ins stop at 8, one out gives 7, and
			// nine more outs stop at 1.
			for (int i = 0; i < 9; i++) Click(zoom, "btnZoomIn");
			arrZoom[0] = (int)F(ctrl, "m_nZoom");
			Click(zoom, "btnZoomOut");
			arrZoom[1] = (int)F(ctrl, "m_nZoom");
			for (int i = 0; i < 9; i++) Click(zoom, "btnZoomOut");
			arrZoom[2] = (int)F(ctrl, "m_nZoom");
			Assert.Equal(new[] { 8, 7, 1, 0 }, arrZoom);

			// Resized, the view fills the window above the buttons.
			zoom.ClientSize = new Size(300, 250);
			// The view is 16 pixels narrower and 64 pixels shorter than the client area.
			Assert.Equal(new Size(284, 186), ((System.Windows.Forms.Control)ctrl).Size);
			System.Windows.Forms.Control btnClose = zoom.Controls["btnClose"];
			// The close button keeps an 8-pixel margin from the bottom-right corner.
			Assert.Equal(new Point(300 - btnClose.Width - 8, 250 - btnClose.Height - 8), btnClose.Location);

			// Shown again it keeps its window; closed with the editor it stops and is gone.
			Click(frm, "btnZoom");
			// A second click on btnZoom shows the same window instead of creating a new one.
			Assert.Same(zoom, Zoom());
			System.Threading.Thread thread = (System.Threading.Thread)F(ctrl, "m_thread");
			frm.Close();
			Assert.Null(Zoom());
			// Closing the editor closes the zoom window, clears its instance and ends its thread.
			Assert.False(thread.IsAlive);
			Assert.False(zoom.Visible);
		}

		/// <summary>The widest run of the tree's colour on the zoom control's screen rows, once its update thread has run.</summary>
		static int ZoomRun(System.Windows.Forms.Control ctrlZoom)
		{
			// Pumps messages for 800 ms so the background thread can update and repaint the view
			// before it is read.
			DateTime tEnd = DateTime.Now.AddMilliseconds(800);
			while (DateTime.Now < tEnd)
				Application.DoEvents();
			// The screen itself is copied, so the zoom window must be visible and not covered.
			Rectangle rect = ctrlZoom.RectangleToScreen(ctrlZoom.ClientRectangle);
			int nMax = 0;
			using (Bitmap bmp = new Bitmap(rect.Width, rect.Height))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					g.CopyFromScreen(rect.Location, Point.Empty, rect.Size);
				for (int y = 0; y < bmp.Height; y++)
					for (int x = 0, n = 0; x < bmp.Width; x++)
					{
						// n counts consecutive pixels in the tree's colour on the current row and
						// goes back to 0 on any other colour.
						n = bmp.GetPixel(x, y).ToArgb() == Color.FromArgb(200, 40, 40).ToArgb() ? n + 1 : 0;
						nMax = Math.Max(nMax, n);
					}
			}
			return nMax;
		}

		[Fact]
		public void Zoom_ShowsTheScenePixelsAroundTheMouseMagnified()
		{
			TestEnv.Init();
			TestEnv.SaveCompo(CComponent.EType.SCENERY, "TREE01", 40, 40);
			FormMovie frm = OpenNew();
			AddStock(frm, "optViewScenery", "TREE01");
			GridOff(frm);
			DragStock(frm, 0, 200, 200);
			Click(frm, "btnZoom");
			Form zoom = Zoom();
			// away from the scene, whose window pixels the zoom reads
			zoom.Location = new Point(900, 700);
			System.Windows.Forms.Control ctrlZoom = F<System.Windows.Forms.Control>(zoom, "ctrlZoom");
			// Puts the pointer over the tree's centre, 200,200 in scene coordinates.
			Cursor.Position = F<System.Windows.Forms.Control>(frm, "ctrlEditScene").PointToScreen(new Point(200, 200));
			int nRun1 = ZoomRun(ctrlZoom);
			Click(zoom, "btnZoomIn");
			int nRun2 = ZoomRun(ctrlZoom);
			// At the lowest zoom, a run of at least 30 shows the 40-pixel tree is in view.
			Assert.True(nRun1 >= 30, "zoom 1: " + nRun1);
			// each scene pixel a 2x2 block (the tree's dotted selection border shifts a run by a pixel)
			Assert.InRange(nRun2, 2 * nRun1 - 2, 2 * nRun1 + 2);
			frm.Close();
		}

		// --- time line help

		[Fact]
		public void Help_TheTimeLineButtonOpensItsHelp_UnlessContextHelpIsHidden()
		{
			TestEnv.Init();
			FormMovie frm = OpenNew();
			System.Windows.Forms.Control lst = F<System.Windows.Forms.Control>(frm, "ctrlActionList");
			APButtonHelp btn = Child<APButtonHelp>(lst);
			// The button names the help form it opens.
			Assert.Equal("AltaRex.Help.FormHelpTimeLine", btn.HelpFormName);
			// The button sits in the time line's bottom-right corner.
			Assert.Equal(new Point(lst.Width - btn.Width, lst.Height - btn.Height), btn.Location);
			Call(btn, "APButton_Click", btn, EventArgs.Empty);
			// The help window is found among the open forms, since the button does not return it.
			Form help = OpenedForm(typeof(AltaRex.Help.FormHelpTimeLine));
			Assert.True(help.Visible);
			// The framing image is the same object the shared image resource provides.
			Assert.Same(CImgResource.Instance.GetImgActionFraming(), F<PictureBox>(help, "imgActionFraming").Image);
			Assert.NotNull(F<PictureBox>(help, "imgInstruction1").Image);
			Assert.NotNull(F<PictureBox>(help, "imgEditLine").Image);
			Click(help, "btnClose");
			// Closing removes the help window from the open forms.
			Assert.Null(OpenedForm(typeof(AltaRex.Help.FormHelpTimeLine)));
			frm.Close();

			// A global setting that outlives the form, so it is reset in finally to keep it from
			// leaking into other tests.
			FCGlobal.SetHideContextHelp(true);
			try
			{
				frm = OpenNew();
				// With context help hidden, the time line gets no help button at all.
				Assert.Null(Child<APButtonHelp>(F<System.Windows.Forms.Control>(frm, "ctrlActionList")));
				frm.Close();
			}
			finally
			{
				FCGlobal.SetHideContextHelp(false);
			}
		}
	}
}
