using System;
using System.Windows.Forms;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The component editor's tools, driven as a user does: FormCompo opened as the main window opens
	/// it, a tool chosen by clicking its option, then the mouse pressed, moved and released on the canvas.
	/// </summary>
	public class ComponentToolTests
	{
		static readonly CAPColor RED = new CAPColor(200, 40, 80, CAPColor.EFLAG.SOLID);
		static readonly CAPColor BLUE = new CAPColor(0, 0, 255, CAPColor.EFLAG.SOLID);

		static void Click(Form frm, string strCtrl) { Call(F(frm, strCtrl), "OnClick", EventArgs.Empty); }

		/// <summary>New component, as the main window's button does: type and default size chosen, properties closed.</summary>
		static FormCompo OpenNew(string strOption, bool bUnidirectional = false)
		{
			TestEnv.Init();
			TestEnv.OnNextModal(typeof(FormCompoSelectType), frm =>
			{
				Click(frm, strOption);
				((CheckBox)F(frm, "chkUnidirect")).Checked = bUnidirectional;
				Call(frm, "btnAccept_Click", null, EventArgs.Empty);
			});
			TestEnv.OnNextModal(typeof(FormCompoProp), frm => frm.Close());
			FormCompo form = new FormCompo(true);
			form.Show();
			Application.DoEvents();
			Assert.NotNull(Img(form));
			return form;
		}

		static CAPImage Img(FormCompo frm) { return frm.GetCtrlImageEdit().GetImageActual(); }

		// The canvas is at zoom 4 and not scrolled: pixel p lies at screen 4p..4p+3.
		static void Mouse(FormCompo frm, string strEvent, int nX, int nY, MouseButtons btn)
		{
			Call(frm.GetCtrlImageEdit(), "On" + strEvent, new MouseEventArgs(btn, 1, nX * 4 + 2, nY * 4 + 2, 0));
		}
		static void Drag(FormCompo frm, int nX1, int nY1, int nX2, int nY2, MouseButtons btn = MouseButtons.Left)
		{
			Mouse(frm, "MouseMove", nX1, nY1, MouseButtons.None);
			Mouse(frm, "MouseDown", nX1, nY1, btn);
			Mouse(frm, "MouseMove", nX2, nY2, btn);
			Application.DoEvents();   // the canvas repaints with the tool's preview
			Mouse(frm, "MouseUp", nX2, nY2, btn);
		}
		static void Tap(FormCompo frm, int nX, int nY, MouseButtons btn = MouseButtons.Left) { Drag(frm, nX, nY, nX, nY, btn); }

		static uint Px(FormCompo frm, int nX, int nY) { return Img(frm).GetPixel(nX, nY); }
		static void AssertPx(FormCompo frm, CAPColor col, int nX, int nY)
		{
			Assert.Equal(nX + "," + nY + ":" + col.GetColorCode().ToString("X8"), nX + "," + nY + ":" + Px(frm, nX, nY).ToString("X8"));
		}
		static void AssertEmpty(FormCompo frm, int nX, int nY) { AssertPx(frm, CAPColor.Transparent, nX, nY); }

		/// <summary>Answers OK to the next n message boxes.</summary>
		static void AnswerBoxes(int n)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms)
					if (MsgBox.IsInstanceOfType(box) && box.DialogResult == DialogResult.None)
					{
						box.DialogResult = DialogResult.OK;
						if (--n == 0)
							timer.Dispose();
						return;
					}
			};
			timer.Start();
		}

		static void Close(FormCompo frm) { frm.Close(); frm.Dispose(); }

		//====================================================================== jobs

		[Fact]
		public void Draw_AllToolsOnAFlatImage()
		{
			FormCompo frm = OpenNew("optCompoFlat");
			frm.GetCtrlColorPalette().SetColorSelectedPrimary(RED);
			frm.GetCtrlColorPalette().SetColorSelectedSecondary(BLUE);

			Click(frm, "optToolPencil");
			Tap(frm, 2, 2);
			AssertPx(frm, RED, 2, 2);
			AssertEmpty(frm, 3, 2);

			Click(frm, "optToolPencil");   // a second click within 5 s switches: large pencil, radius 3
			Tap(frm, 10, 10);
			AssertPx(frm, RED, 10, 13);
			AssertPx(frm, RED, 12, 12);
			AssertEmpty(frm, 13, 13);

			Click(frm, "optToolLine");
			Drag(frm, 0, 20, 10, 25);
			AssertPx(frm, RED, 0, 20);
			AssertPx(frm, RED, 4, 22);
			AssertPx(frm, RED, 6, 23);
			AssertPx(frm, RED, 10, 25);
			AssertEmpty(frm, 4, 21);

			Click(frm, "optToolLine");   // iso line: one row per two columns
			Drag(frm, 20, 10, 28, 10);
			AssertPx(frm, RED, 21, 10);
			AssertPx(frm, RED, 24, 8);
			AssertPx(frm, RED, 28, 6);

			Click(frm, "optToolRectFrame");
			Drag(frm, 35, 6, 30, 2);
			AssertPx(frm, RED, 30, 4);
			AssertPx(frm, RED, 33, 6);
			AssertEmpty(frm, 32, 4);

			Click(frm, "optToolRectFrame");   // full rectangle
			Drag(frm, 40, 2, 44, 6);
			AssertPx(frm, RED, 42, 4);
			AssertEmpty(frm, 45, 4);

			Click(frm, "optToolRectFull");
			Click(frm, "optToolRectFull");   // iso rectangle: a diamond
			Drag(frm, 20, 22, 28, 22);
			AssertPx(frm, RED, 24, 20);
			AssertPx(frm, RED, 24, 24);
			AssertPx(frm, RED, 28, 22);
			AssertEmpty(frm, 24, 22);

			Click(frm, "optToolCircleFrame");
			Drag(frm, 50, 8, 50, 11);
			AssertPx(frm, RED, 53, 8);
			AssertPx(frm, RED, 50, 5);
			AssertEmpty(frm, 50, 8);

			Click(frm, "optToolCircleFrame");   // full circle
			Drag(frm, 50, 20, 50, 23);
			AssertPx(frm, RED, 50, 20);
			AssertPx(frm, RED, 52, 21);
			AssertEmpty(frm, 53, 23);

			Click(frm, "optToolCircleFull");
			Click(frm, "optToolCircleFull");   // iso circle: half as high as wide
			Drag(frm, 40, 20, 44, 20);
			AssertPx(frm, RED, 40, 18);
			AssertPx(frm, RED, 40, 22);
			AssertEmpty(frm, 40, 20);

			Click(frm, "optToolFiller");   // right button: secondary colour, inside the frame only
			Tap(frm, 32, 4, MouseButtons.Right);
			AssertPx(frm, BLUE, 31, 3);
			AssertPx(frm, BLUE, 34, 5);
			AssertPx(frm, RED, 30, 4);
			AssertEmpty(frm, 36, 4);

			Click(frm, "optToolPickCol");
			Tap(frm, 33, 5);
			Assert.True(BLUE.IsEqual(frm.GetCtrlColorPalette().GetColorSelectedPrimary()));

			Click(frm, "optToolSmooth");   // only the three red neighbours count
			Tap(frm, 45, 4);
			AssertPx(frm, RED, 45, 4);

			Click(frm, "optToolSmooth");   // lighter by 25%
			Tap(frm, 2, 2);
			AssertPx(frm, new CAPColor(250, 50, 100, CAPColor.EFLAG.SOLID), 2, 2);

			Click(frm, "optToolPenLight");
			Click(frm, "optToolPenLight");   // darker by 25%
			Tap(frm, 42, 4);
			AssertPx(frm, new CAPColor(150, 30, 60, CAPColor.EFLAG.SOLID), 42, 4);
			Close(frm);
		}

		[Fact]
		public void SelectCopyPasteMove()
		{
			FormCompo frm = OpenNew("optCompoFlat");
			Img(frm).SetPixel(3, 3, RED);
			Img(frm).SetPixel(20, 3, BLUE);

			// A selection moved: it is lifted from its place and dropped where the drag ends.
			Click(frm, "optToolSelect");
			Drag(frm, 5, 4, 2, 2);
			Click(frm, "optToolMove");
			AssertEmpty(frm, 3, 3);
			Drag(frm, 3, 3, 13, 8);
			Click(frm, "optToolPencil");
			AssertPx(frm, RED, 13, 8);
			AssertEmpty(frm, 3, 3);
			AssertPx(frm, BLUE, 20, 3);

			// Select All, Copy, Paste: the whole image comes back as a floating copy at (0,0).
			Click(frm, "btnSelectAll");
			Click(frm, "btnCopy");
			Img(frm).Fill(CAPColor.Transparent);
			Click(frm, "btnPaste");
			Assert.IsType<CEditToolMove>(frm.GetCtrlImageEdit().GetToolActual());
			Drag(frm, 0, 0, 1, 2);
			Click(frm, "optToolPencil");
			AssertPx(frm, RED, 14, 10);
			AssertPx(frm, BLUE, 21, 5);
			AssertEmpty(frm, 13, 8);

			// Move with no selection: the whole image.
			Click(frm, "optToolMove");
			Drag(frm, 5, 5, 4, 5);
			Click(frm, "optToolPencil");
			AssertPx(frm, RED, 13, 10);
			AssertPx(frm, BLUE, 20, 5);
			AssertEmpty(frm, 14, 10);
			Close(frm);
		}

		[Fact]
		public void Overlap_ToolsOnScenery_AutomaticOnSprite()
		{
			FormCompo frm = OpenNew("optCompoScenery");
			CAPImage img = Img(frm);
			Assert.IsType<CAPImageIso>(img);

			Click(frm, "optToolOverlapSimple");
			Drag(frm, 30, 5, 30, 8);
			for (int y = 5; y <= 8; y++)
				Assert.Equal(8, img.GetOverlap(30, y));
			Assert.Equal(4, img.GetOverlap(30, 4));

			Click(frm, "optToolOverlapSimple");   // base overlap: base at 75% of 30 rows - 1
			Drag(frm, 31, 10, 31, 15);
			for (int y = 10; y <= 15; y++)
				Assert.Equal(21, img.GetOverlap(31, y));
			Drag(frm, 31, 22, 31, 23);   // below the base: refused
			Assert.Equal(22, img.GetOverlap(31, 22));

			Click(frm, "optToolOverlapDel");
			Drag(frm, 30, 6, 31, 12);
			for (int y = 6; y <= 12; y++)
			{
				Assert.Equal(y, img.GetOverlap(30, y));
				Assert.Equal(y, img.GetOverlap(31, y));
			}
			Assert.Equal(21, img.GetOverlap(31, 13));
			Close(frm);

			// Automatic overlap, last-pixel method, on a sprite: each column's lowest solid pixel is the base.
			frm = OpenNew("optCompoSprite", true);
			img = Img(frm);
			for (int y = 4; y <= 9; y++)
				img.SetPixel(10, y, RED);
			TestEnv.OnNextModal(typeof(FormCompoOverlap), dlg =>
			{
				Click(dlg, "optLastPixel");
				AnswerBoxes(2);   // "Are you sure", "completed"
				Call(dlg, "btnApply_Click", null, EventArgs.Empty);
			});
			Click(frm, "btnAutoOverlap");
			for (int y = 4; y <= 9; y++)
				Assert.Equal(9, img.GetOverlap(10, y));
			Assert.Equal(3, img.GetOverlap(10, 3));
			Assert.Equal(5, img.GetOverlap(11, 5));
			Close(frm);
		}

		[Fact]
		public void UndoRedo()
		{
			FormCompo frm = OpenNew("optCompoFlat");
			frm.GetCtrlColorPalette().SetColorSelectedPrimary(RED);
			Click(frm, "optToolPencil");
			Tap(frm, 1, 1);
			Click(frm, "optToolRectFrame");
			Drag(frm, 4, 4, 6, 6);

			Click(frm, "btnUndo");
			AssertEmpty(frm, 4, 4);
			AssertPx(frm, RED, 1, 1);
			Click(frm, "btnUndo");
			AssertEmpty(frm, 1, 1);
			AnswerBoxes(1);   // "buffer empty"
			Click(frm, "btnUndo");
			AssertEmpty(frm, 1, 1);

			Click(frm, "btnRedo");
			AssertPx(frm, RED, 1, 1);
			AssertEmpty(frm, 4, 4);
			Click(frm, "btnRedo");
			AssertPx(frm, RED, 6, 5);
			Close(frm);
		}

		//====================================================================== rules the tools rest on

		[Fact]
		public void Draw_RightButtonBordersAndCancel()
		{
			FormCompo frm = OpenNew("optCompoFlat");
			frm.GetCtrlColorPalette().SetColorSelectedPrimary(RED);
			frm.GetCtrlColorPalette().SetColorSelectedSecondary(BLUE);

			Click(frm, "optToolRectFrame");
			Click(frm, "optToolRectFrame");   // full rectangle, right button: secondary colour
			Drag(frm, 10, 10, 12, 12, MouseButtons.Right);
			AssertPx(frm, BLUE, 11, 11);

			// Brushes and circles that reach past the border are clipped to the image.
			Click(frm, "optToolPencil");
			Click(frm, "optToolPencil");
			Tap(frm, 0, 0);
			AssertPx(frm, RED, 0, 3);
			AssertPx(frm, RED, 2, 2);
			AssertEmpty(frm, 3, 3);
			Click(frm, "optToolCircleFrame");
			Drag(frm, 58, 28, 58, 25);
			AssertPx(frm, RED, 55, 28);
			AssertPx(frm, RED, 58, 25);

			// A press and release without a move has no radius: not even the last one's.
			Tap(frm, 30, 15);
			AssertEmpty(frm, 33, 15);
			AssertEmpty(frm, 30, 12);

			// Released off the image: the line is dropped.
			Click(frm, "optToolLine");
			Mouse(frm, "MouseMove", 2, 20, MouseButtons.None);
			Mouse(frm, "MouseDown", 2, 20, MouseButtons.Left);
			Mouse(frm, "MouseMove", 20, 20, MouseButtons.Left);
			Mouse(frm, "MouseMove", 80, 20, MouseButtons.Left);
			Mouse(frm, "MouseUp", 80, 20, MouseButtons.Left);
			AssertEmpty(frm, 10, 20);
			Close(frm);
		}

		[Fact]
		public void Select_ClickClearsSelection_MoveLeftUnusedAddsNoStep()
		{
			FormCompo frm = OpenNew("optCompoFlat");
			frm.GetCtrlColorPalette().SetColorSelectedPrimary(RED);
			Click(frm, "optToolPencil");
			Tap(frm, 3, 3);
			Tap(frm, 20, 3);

			// A click without a drag ends the selection: Move then takes the whole image.
			Click(frm, "optToolSelect");
			Drag(frm, 2, 2, 4, 4);
			Tap(frm, 10, 10);
			Click(frm, "optToolMove");
			Drag(frm, 3, 3, 3, 5);
			Click(frm, "optToolPencil");
			AssertPx(frm, RED, 3, 5);
			AssertPx(frm, RED, 20, 5);
			AssertEmpty(frm, 20, 3);

			// A move tool chosen and left without a press changes nothing and adds no undo step.
			Click(frm, "optToolMove");
			Click(frm, "optToolPencil");
			AssertPx(frm, RED, 20, 5);
			Click(frm, "btnUndo");
			AssertPx(frm, RED, 20, 3);
			AssertEmpty(frm, 20, 5);
			Close(frm);
		}

		[Fact]
		public void Overlap_GroupsWidenAndTheBaseRowDrags()
		{
			FormCompo frm = OpenNew("optCompoScenery");
			CAPImage img = Img(frm);

			// A drag that touches a group takes in the whole group.
			Click(frm, "optToolOverlapSimple");
			Drag(frm, 30, 5, 30, 8);
			Drag(frm, 30, 8, 30, 10);
			for (int y = 5; y <= 10; y++)
				Assert.Equal(10, img.GetOverlap(30, y));

			// A press on the base row (21) carries it to the release row and writes nothing.
			Click(frm, "optToolOverlapSimple");
			Drag(frm, 31, 21, 31, 18);
			for (int y = 18; y <= 21; y++)
				Assert.Equal(y, img.GetOverlap(31, y));
			Drag(frm, 32, 10, 32, 18);
			Assert.Equal(18, img.GetOverlap(32, 10));
			Drag(frm, 33, 10, 33, 19);
			Assert.Equal(10, img.GetOverlap(33, 10));
			Close(frm);
		}
	}
}
