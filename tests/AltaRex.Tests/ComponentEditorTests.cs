/*
 * Drives the component editor FormCompo and its dialogs the way a user would: a WinForms timer
 * answers each modal form, and the checks are made on the component's data afterwards. OnModal
 * polls the open forms and hands an unanswered modal one of the wanted type to a callback. That
 * callback can arm the next OnModal, so nested dialogs are answered in the order they appear.
 * s_lstAnswered is static and shared by all tests, so a form is handed out at most once. A
 * per-test watchdog cancels any modal form left open over 10 s. OpenNew, SaveNew and RunExtra set
 * up new, saved or tool-driven cases, and the tests cover creation, loading, list blocks,
 * palettes, image tools, preview, save and backup, help windows, file checks, component codes,
 * properties and list limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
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
	/// The component editor (FormCompo) driven as the main window opens it, through its dialogs,
	/// list blocks, palette and extra commands; results are checked in the component's data.
	/// </summary>
	public class ComponentEditorTests : IDisposable
	{
		/// <summary>
		/// Forms are only ever added, never removed, so the list grows over the whole run and no
		/// form is handed to a callback twice.
		/// </summary>
		static readonly List<Form> s_lstAnswered = new List<Form>();

		#region Helpers
		static void Click(object obj, string strHandler)
		{
			Call(obj, strHandler, null, EventArgs.Empty);
		}

		/// <summary>Runs act once a modal form of the type, not yet answered, is open.</summary>
		static void OnModal(Type type, Action<Form> act)
		{
			// A System.Windows.Forms.Timer ticks on the UI thread's message loop, which a modal
			// ShowDialog keeps pumping, so the callback runs while the dialog is open.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form frmFound = null;
				// If several forms match, the last one in OpenForms is taken.
				foreach (Form frm in Application.OpenForms)
					if (frm.Modal && type.IsInstanceOfType(frm) && !s_lstAnswered.Contains(frm))
						frmFound = frm;
				if (frmFound == null)
					return;
				// The timer is stopped and the form recorded before act runs. That way a nested
				// OnModal armed inside act, such as the next answer in AnswerFrom, skips the form
				// that is still open and waits for a new one.
				timer.Stop();
				timer.Dispose();
				s_lstAnswered.Add(frmFound);
				act(frmFound);
			};
			timer.Start();
		}

		/// <summary>A modal form left open 10 s is cancelled, so that a test fails instead of hanging.</summary>
		readonly System.Windows.Forms.Timer m_timerWatchdog = new System.Windows.Forms.Timer();

		public ComponentEditorTests()
		{
			// Records when each modal form is first seen. On later ticks, forms open more than 10
			// s are gathered and then given DialogResult.Cancel, which closes a modal form.
			// Gathering first keeps OpenForms from changing while it is enumerated.
			Dictionary<Form, DateTime> dictSeen = new Dictionary<Form, DateTime>();
			m_timerWatchdog.Interval = 200;
			m_timerWatchdog.Tick += delegate
			{
				List<Form> lstLate = new List<Form>();
				foreach (Form frm in Application.OpenForms)
					if (frm.Modal && !dictSeen.ContainsKey(frm))
						dictSeen[frm] = DateTime.Now;
					else if (frm.Modal && DateTime.Now - dictSeen[frm] > TimeSpan.FromSeconds(10))
						lstLate.Add(frm);
				lstLate.ForEach(frm => frm.DialogResult = DialogResult.Cancel);
			};
			m_timerWatchdog.Start();
		}

		public void Dispose()
		{
			// xUnit makes a new instance for each test and disposes it afterwards, so each test's
			// watchdog stops with it.
			m_timerWatchdog.Dispose();
		}

		/// <summary>Answers the next message boxes in turn; the texts they showed go to lstText.</summary>
		static void Answer(List<string> lstText, params DialogResult[] arrRet)
		{
			AnswerFrom(lstText, arrRet, 0);
		}

		/// <summary>
		/// The next answer is armed before this box's result is set, so a box that opens as this
		/// one closes is already waited for. For example, Answer(lst, OK, OK) answers two boxes in
		/// turn. The text is read while the box is still open.
		/// </summary>
		static void AnswerFrom(List<string> lstText, DialogResult[] arrRet, int i)
		{
			if (i < arrRet.Length)
				OnModal(MsgBox, frm =>
				{
					if (lstText != null)
						lstText.Add(F<string>(frm, "msgbox_text"));
					AnswerFrom(lstText, arrRet, i + 1);
					frm.DialogResult = arrRet[i];
				});
		}

		/// <summary>FormCompo(true): FormCompoSelectType picks the type (and width), FormCompoProp the name.</summary>
		static FormCompo OpenNew(string strOption, string strName, string strSizeX, bool bUnidirectional)
		{
			// The callbacks are registered before the FormCompo is created and shown, since the
			// select-type dialog opens on the way and blocks until it is answered.
			OnModal(typeof(FormCompoSelectType), frm =>
			{
				Click(F<APSelectOptionDetail>(frm, strOption), "APSelectOption_Click");
				if (strSizeX != null)
					F<APTextBox>(frm, "edtImageSizeX").Text = strSizeX;
				F<APCheckBox>(frm, "chkUnidirect").Checked = bUnidirectional;
				// FormCompoProp opens only after btnAccept_Click, so its callback is armed inside
				// this one. Closing it with a valid name accepts the name.
				OnModal(typeof(FormCompoProp), frmProp =>
				{
					F<APTextBox>(frmProp, "edtName").Text = strName;
					frmProp.Close();
				});
				Click(frm, "btnAccept_Click");
			});
			FormCompo frmCompo = new FormCompo(true);
			frmCompo.Show();
			return frmCompo;
		}

		static CEditCompo Editor(FormCompo frm)
		{
			return F<CEditCompo>(frm, "m_editor");
		}

		/// <summary>
		/// Returns the i-th row control of the list block, as laid out on screen.
		/// </summary>
		static APListBlock.CSubCtrl Row(APListBlock lst, int i)
		{
			return F<APListBlock.CSubCtrl[]>(lst, "m_arrSubCtrl")[i];
		}

		/// <summary>Opens FormExtra through a FormCompo button and runs act on its extra control.</summary>
		static void RunExtra<T>(FormCompo frm, string strButton, Action<T> act) where T : System.Windows.Forms.Control
		{
			OnModal(typeof(FormExtra), frmExtra =>
			{
				foreach (System.Windows.Forms.Control ctrl in frmExtra.Controls)
					if (ctrl is T)
						act((T)ctrl);
			});
			Click(frm, strButton);
		}

		/// <summary>
		/// For a licence code, writes the code three times and then two empty strings, and loads
		/// that into a CLicenceInfo set on the component. The tests use SYSTEM0001 for a system
		/// component and AUTHOR0001 for one that the load list leaves out. A scenery gets an empty
		/// image here, and the code test later reads back one frame.
		/// </summary>
		static CComponent SaveNew(CComponent.EType nType, string strName, string strLicCode)
		{
			CComponent compo = CComponent.CreateNew(nType, strName, "a test component", "misc", new Size(8, 6));
			if (strLicCode != null)
			{
				MemoryStream stm = new MemoryStream();
				BinaryWriter w = new BinaryWriter(stm, Encoding.UTF8);
				foreach (string str in new string[] { strLicCode, strLicCode, strLicCode, "", "" })
					w.Write(str);
				stm.Position = 0;
				CLicenceInfo lic = CLicenceInfo.CreateEmpty();
				lic.Load(new BinaryReader(stm, Encoding.UTF8));
				typeof(CComponent).GetField("m_licence", BF).SetValue(compo, lic);
			}
			if (nType == CComponent.EType.SCENERY)
				((CCompoDataScenery)compo.GetData()).GetImgAnim().AddEmptyImage();
			compo.SaveToFile(FCGlobal.GetCompoDirectory());
			return compo;
		}
		#endregion

		/// <summary>
		/// Returns the components behind the list's items, in list order.
		/// </summary>
		static List<CComponent> Items(APListBox lst)
		{
			List<CComponent> lstCompo = new List<CComponent>();
			foreach (object item in F<ArrayList>(lst, "m_lstItem"))
				lstCompo.Add(F<CComponent>(item, "m_objKey"));
			return lstCompo;
		}

		[Fact]
		public void CreateEachTypeThroughSelectTypeAndProperties()
		{
			TestEnv.Init();
			FormCompo frm = OpenNew("optCompoFlat", "MYFLAT", "24", false);
			CComponent compo = frm.GetComponent();
			Assert.Equal(CComponent.EType.FLAT, compo.GetTypeCompo());
			Assert.Equal("MYFLAT", compo.GetInfo().GetName());
			// Typing width 24 gives a flat component of 24x30.
			Assert.Equal(new Size(24, 30), new Size(compo.GetData().GetSizeX(), compo.GetData().GetSizeY()));
			Assert.Same(Editor(frm).GetCurrentImg(), frm.GetCtrlImageEdit().GetImageActual());
			frm.Close();

			frm = OpenNew("optCompoTile", "MYTILE", null, false);
			CCompoDataTile tile = (CCompoDataTile)frm.GetComponent().GetData();
			// With no width typed, a tile is 40 wide and holds 13 pieces, and its frame list is
			// hidden.
			Assert.Equal(13, tile.CountObj());
			Assert.Equal(40, tile.GetSizeX());
			Assert.Same(tile.GetCompoImgBorder(0).GetImage(), frm.GetCtrlImageEdit().GetImageActual());
			Assert.False(frm.GetCtrlListFrame().Visible);
			frm.Close();

			frm = OpenNew("optCompoScenery", "MYSCENERY", null, false);
			Assert.IsType<CAPImageIso>(frm.GetCtrlImageEdit().GetImageActual());
			Assert.False(frm.GetCtrlListSequence().Visible);
			frm.Close();

			frm = OpenNew("optCompoSprite", "MYSPRITE", null, false);
			// A sprite starts with four sequences, the first being $Y$_UP. Made unidirectional, it
			// has only $Y$_UNI.
			Assert.Equal(4, ((CCompoDataSprite)frm.GetComponent().GetData()).GetImgSeq().GetAnimCount());
			Assert.Equal("$Y$_UP", Editor(frm).GetCurrentImgAnim().GetCode());
			frm.Close();

			frm = OpenNew("optCompoSprite", "MYSPRITEUNI", null, true);
			CCompoDataSprite sprite = (CCompoDataSprite)frm.GetComponent().GetData();
			Assert.True(sprite.IsUnidirectional());
			Assert.Equal("$Y$_UNI", sprite.GetImgSeq().GetAnim(0).GetCode());
			Assert.Equal(1, sprite.GetImgSeq().GetAnimCount());
			frm.Close();
		}

		[Fact]
		public void OpenThroughLoadDialogWithTypeFilterAndPreview()
		{
			TestEnv.Init();
			SaveNew(CComponent.EType.FLAT, "OWNFLAT", null);
			// Of the three saved components, the load list is expected to show OWNFLAT and
			// SYSSCENERY but not the one with the AUTHOR0001 licence.
			SaveNew(CComponent.EType.SCENERY, "SYSSCENERY", "SYSTEM0001");
			SaveNew(CComponent.EType.SCENERY, "THEIRSCENERY", "AUTHOR0001");
			List<string> lstAll = new List<string>(), lstScenery = new List<string>();
			bool bPreview = false;
			OnModal(typeof(FormCompoLoad), frm =>
			{
				APListBox lst = F<APListBox>(frm, "lstBoxCompo");
				Items(lst).ForEach(c => lstAll.Add(c.GetInfo().GetName()));
				Click(F<APSelectOptionImg>(frm, "optScenery"), "APSelectOption_Click");
				Items(lst).ForEach(c => lstScenery.Add(c.GetInfo().GetName()));
				// The scenery filter leaves only SYSSCENERY, which is selected and previewed.
				// Loading it closes the preview and opens it in the editor.
				lst.SetSelectedKey(Items(lst)[0]);
				Click(frm, "btnPreview_Click");
				bPreview = FormImagePreview.IsPreviewOpen();
				Click(frm, "btnLoad_Click");
			});
			FormCompo frmCompo = new FormCompo(false);
			frmCompo.Show();

			lstAll.Sort();
			Assert.Equal(new[] { "OWNFLAT", "SYSSCENERY" }, lstAll);
			Assert.Equal(new[] { "SYSSCENERY" }, lstScenery);
			Assert.True(bPreview);
			Assert.False(FormImagePreview.IsPreviewOpen());
			Assert.Equal("SYSSCENERY", frmCompo.GetComponent().GetInfo().GetName());
			Assert.True(frmCompo.GetComponent().GetLicence().IsSystem());
			Assert.Same(Editor(frmCompo).GetCurrentImg(), frmCompo.GetCtrlImageEdit().GetImageActual());
			frmCompo.Close();
		}

		[Fact]
		public void SequencesAndFramesThroughTheListBlocks()
		{
			TestEnv.Init();
			FormCompo frm = OpenNew("optCompoFlat", "SEQFLAT", "10", false);
			APListBlock lstSeq = frm.GetCtrlListSequence(), lstFrame = frm.GetCtrlListFrame();
			CCompoImgSeq seq = ((CCompoDataFlat)frm.GetComponent().GetData()).GetImgSeq();
			// The rows follow each other inside the border (4 pixels), the last one cut to fit
			int nTop = 4;
			// Each row must start where the previous one ended. A gap sets nTop to -1, so the
			// check against Height - 4 fails.
			foreach (APListBlock.CSubCtrl row in F<APListBlock.CSubCtrl[]>(lstFrame, "m_arrSubCtrl"))
				nTop = (row.Top == nTop) ? row.Bottom : -1;
			Assert.Equal(lstFrame.Height - 4, nTop);

			// A new sequence, renamed through its row
			Click(lstSeq, "btnAddNew_Click");
			Assert.Equal(2, seq.GetAnimCount());
			Assert.Equal(1, lstSeq.GetSelectedDataIndex());
			// Typing in the row's text box renames the sequence at once and makes it the current
			// one.
			F<APTextBox>(Row(lstSeq, 1), "edtCode").Text = "WALK";
			CCompoImgAnim anim = seq.GetAnim(1);
			Assert.Equal("WALK", anim.GetCode());
			Assert.Same(anim, Editor(frm).GetCurrentImgAnim());

			// Frames: a new frame copies the last one; duration; reorder; delete
			frm.GetCtrlImageEdit().GetImageActual().SetPixel(2, 3, 255, 0, 0);
			// The red pixel at (2,3) reaches frame 2 through two additions, which shows that each
			// new frame copies the last one.
			Click(lstFrame, "btnAddNew_Click");
			Click(lstFrame, "btnAddNew_Click");
			Assert.Equal(3, anim.GetCompoImgCount());
			Assert.Equal(2, lstFrame.GetSelectedDataIndex());
			Assert.Equal(CAPColor.GetColorCode(255, 0, 0, 2), anim.GetImage(2).GetPixel(2, 3));
			Call(Row(lstFrame, 2), "slideFrameDur_ValueChanged", 12);
			CCompoImg img2 = anim.GetCompoImg(2), img0 = anim.GetCompoImg(0);
			Assert.Equal(12, img2.GetDuration());
			// With frame 2 selected, MoveData on row 0 leaves the former frame 2 first and the
			// former frame 0 last, and the editor shows the moved frame.
			Call(Row(lstFrame, 0), "MoveData");
			Assert.Same(img2, anim.GetCompoImg(0));
			Assert.Same(img0, anim.GetCompoImg(2));
			Assert.Same(img2.GetImage(), frm.GetCtrlImageEdit().GetImageActual());
			// The confirmation box is modal, so its answer is armed before the click. Yes deletes
			// the middle frame, and the former frame 0 becomes frame 1.
			Answer(null, DialogResult.Yes);
			Click(Row(lstFrame, 1), "btnDelete_Click");
			Assert.Equal(2, anim.GetCompoImgCount());
			Assert.Same(img0, anim.GetCompoImg(1));

			// The new sequence can be deleted, the system one can't
			Answer(null, DialogResult.Yes);
			Click(Row(lstSeq, 1), "btnDelete_Click");
			Assert.Equal(1, seq.GetAnimCount());
			// Row 0 is the system sequence: its delete button is hidden, and calling the handler
			// directly still leaves it in place.
			Assert.False(F<APButtonImage>(Row(lstSeq, 0), "btnDelete").Visible);
			Click(Row(lstSeq, 0), "btnDelete_Click");
			Assert.Equal("$Y$_UNI", seq.GetAnim(0).GetCode());
			frm.Close();

			// A tile: its 13 pieces, none added or deleted
			frm = OpenNew("optCompoTile", "SEQTILE", null, false);
			lstSeq = frm.GetCtrlListSequence();
			CCompoDataTile tile = (CCompoDataTile)frm.GetComponent().GetData();
			// Selecting piece 5 shows that piece's image. Its code is $Y$_TIUPRGIN, and no piece
			// can be added or deleted.
			lstSeq.SetSelectedDataIndex(5);
			Assert.Same(tile.GetCompoImgBorder(5).GetImage(), frm.GetCtrlImageEdit().GetImageActual());
			Assert.Equal("$Y$_TIUPRGIN", ((IAPObjectCode)tile.GetObj(5)).GetCode());
			Assert.False(F<APButtonText>(lstSeq, "btnAddNew").Visible);
			Assert.False(lstSeq.CanDeleteData(5));
			frm.Close();
		}

		static uint Code(byte r, byte g, byte b)
		{
			return CAPColor.GetColorCode(r, g, b, (byte)CAPColor.EFLAG.SOLID);
		}

		static int CountSolid(CAPImage img)
		{
			int n = 0;
			for (int y = 0; y < img.GetSizeY(); y++)
				for (int x = 0; x < img.GetSizeX(); x++)
					if (CAPColor.FromColorCodeF(img.GetPixel(x, y)) == (byte)CAPColor.EFLAG.SOLID)
						n++;
			return n;
		}

		[Fact]
		public void PalettePickEditSaveAndLoad()
		{
			string strData = TestEnv.Init();
			FormCompo frm = OpenNew("optCompoFlat", "PALFLAT", null, false);
			APColorPalette ctrlPal = frm.GetCtrlColorPalette();
			CCompoPalette pal = frm.GetComponent().GetData().GetPalette();

			// Pick colour 4 (red), then edit it through the colour dialog opened by a double-click
			Rectangle rect = (Rectangle)Call(ctrlPal, "GetColorTableRect", 4);
			Point pt = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
			Call(ctrlPal, "APColorPalette_MouseDown", ctrlPal, new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
			Assert.Equal(Code(255, 0, 0), ctrlPal.GetColorSelected().GetColorCode());
			// The colour dialog's window is CommonDialog's non-public nested DialogForm. The
			// callback sets the colour on the owning ColorDialog and accepts.
			OnModal(typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic), frmDlg =>
			{
				F<ColorDialog>(frmDlg, "owner").Color = Color.FromArgb(10, 20, 30);
				frmDlg.DialogResult = DialogResult.OK;
			});
			// The double-click handler gets no coordinates, so the cursor is placed on cell 4
			// first.
			Cursor.Position = ctrlPal.PointToScreen(pt);
			Click(ctrlPal, "APColorPalette_DoubleClick");
			Assert.Equal(Code(10, 20, 30), pal.GetColor(4).GetColorCode());
			Assert.Equal(Code(10, 20, 30), ctrlPal.GetColorSelected().GetColorCode());

			// Save it as "MY PAL" and read the file back
			OnModal(typeof(FormPaletteSaveLoad), frmPal =>
			{
				F<APTextBox>(frmPal, "edtPaletteCode").Text = "MY PAL";
				Click(frmPal, "btnSave_Click");
			});
			// The code MY PAL is saved as MY_PAL.app. Its header is read as AnimatedPixelsPalette
			// version 2, followed by 32 colours.
			Click(ctrlPal, "btnSave_Click");
			CCompoPalette palFile = new CCompoPalette();
			using (FileStream fs = File.OpenRead(strData + "palette/MY_PAL.app"))
			{
				CBinaryReader reader = new CBinaryReader(fs);
				reader.ReadFileHeader("AnimatedPixelsPalette", 2);
				palFile.Load(reader);
			}
			Assert.Equal(32, palFile.GetColorCount());
			Assert.Equal(Code(10, 20, 30), palFile.GetColor(4).GetColorCode());

			// Change it, then load the saved palette back through the list
			pal.SetColor(4, CAPColor.Black);
			List<string> lstCodes = new List<string>();
			OnModal(typeof(FormPaletteSaveLoad), frmPal =>
			{
				APListBox lst = F<APListBox>(frmPal, "lstPalette");
				foreach (object item in F<ArrayList>(lst, "m_lstItem"))
					lstCodes.Add((string)F<object>(item, "m_objKey"));
				lst.SetSelectedKey(lstCodes[0]);
				Click(frmPal, "btnLoad_Click");
			});
			Click(ctrlPal, "btnLoad_Click");
			Assert.Equal(new[] { "MY PAL" }, lstCodes);
			Assert.Equal(Code(10, 20, 30), pal.GetColor(4).GetColorCode());
			Assert.Equal(32, pal.GetColorCount());
			frm.Close();
		}

		[Fact]
		public void ImageResizeAndFlipThroughFormExtra()
		{
			TestEnv.Init();
			FormCompo frm = OpenNew("optCompoSprite", "OPSPRITE", "10", false);
			// A sprite typed 10 wide is 10x30, and the single red pixel at (1,2) is traced through
			// each tool.
			frm.GetCtrlImageEdit().GetImageActual().SetPixel(1, 2, 255, 0, 0);

			List<string> lstMsg = new List<string>();
			RunExtra<APCompoExtraFlip>(frm, "btnImgOperation_Click", ctrl =>
			{
				// A vertical flip warns that it resets the overlap: cancelled, nothing changes
				F<APSelectOptionImg>(ctrl, "optFlipVer").SetSelected();
				// The vertical flip's warning is cancelled, so only the horizontal flip applies: x
				// = 1 becomes 10 - 1 - 1 = 8.
				Answer(lstMsg, DialogResult.Cancel);
				Click(ctrl, "btnApply_Click");
				F<APSelectOptionImg>(ctrl, "optFlipHor").SetSelected();
				Answer(lstMsg, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
			});
			CAPImage img = Editor(frm).GetCurrentImg();
			Assert.Equal(Code(255, 0, 0), img.GetPixel(8, 2));
			Assert.StartsWith("Vertical flip will reset the Overlap layout.", lstMsg[0]);
			Assert.Equal(1, CountSolid(img));

			// 10x30 to 20x40, bottom aligned: the drawing moves by (5, 10) in every frame
			RunExtra<APCompoExtraResize>(frm, "btnImgOperation_Click", ctrl =>
			{
				Assert.Equal("10", F<APTextBox>(ctrl, "edtActualSizeX").Text);
				// 4x40 is refused as smaller than 8x8, and 20x40 is then refused with no alignment
				// chosen. The first two messages in lstMsg belong to the flip.
				F<APTextBox>(ctrl, "edtNewSizeX").Text = "4";
				F<APTextBox>(ctrl, "edtNewSizeY").Text = "40";
				Answer(lstMsg, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
				F<APTextBox>(ctrl, "edtNewSizeX").Text = "20";
				Answer(lstMsg, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
				// Bottom alignment to 20x40 moves the drawing right by (20 - 10) / 2 = 5 and down
				// by 40 - 30 = 10, so (8,2) becomes (13,12). Every frame is resized, as the
				// left-facing frame's width shows.
				F<APSelectOptionImg>(ctrl, "optResizeB").SetSelected();
				Answer(lstMsg, DialogResult.OK, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
			});
			Assert.Equal(new[] { "Image must not be less than 8x8 pixels.", "You must select a resize image alignment methode." }, lstMsg.GetRange(2, 2));
			CCompoDataSprite data = (CCompoDataSprite)frm.GetComponent().GetData();
			Assert.Equal(new Size(20, 40), new Size(data.GetSizeX(), data.GetSizeY()));
			img = Editor(frm).GetCurrentImg();
			Assert.Same(img, frm.GetCtrlImageEdit().GetImageActual());
			Assert.Equal(new Size(20, 40), new Size(img.GetSizeX(), img.GetSizeY()));
			Assert.Equal(Code(255, 0, 0), img.GetPixel(13, 12));
			Assert.Equal(1, CountSolid(img));
			Assert.Equal(20, data.GetImgAnimLf().GetImage(0).GetSizeX());
			frm.Close();
		}

		[Fact]
		public void OutlineOverlapCopyAndPaletteToolsThroughFormExtra()
		{
			TestEnv.Init();
			FormCompo frm = OpenNew("optCompoSprite", "TOOLSPRITE", "12", false);
			CAPImage img = frm.GetCtrlImageEdit().GetImageActual();
			img.DrawRect(4, 10, 2, 2, new CAPColor(0, 200, 0, CAPColor.EFLAG.SOLID));
			// Each run picks black, sets whether to remove, and confirms the tool's message box.
			Action<bool> outline = bRemove => RunExtra<APCompoExtraOutline>(frm, "btnTool_Click", ctrl =>
			{
				F<APColorSelector>(ctrl, "ctrlColorSelect").SetColorSelected(CAPColor.Black);
				F<APCheckBox>(ctrl, "chkRemoveOutline").Checked = bRemove;
				Answer(null, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
			});

			// Add: one pixel around the 2x2 drawing (not the corners); again: not doubled
			outline(false);
			outline(false);
			// The 2x2 green square plus eight black edge pixels makes 12 solid pixels. A second
			// run leaves it at 12, and removal brings it back to the square's 4.
			Assert.Equal(12, CountSolid(img));
			foreach (Point pt in new[] { new Point(3, 10), new Point(3, 11), new Point(6, 10), new Point(6, 11), new Point(4, 9), new Point(5, 9), new Point(4, 12), new Point(5, 12) })
				Assert.Equal(Code(0, 0, 0), img.GetPixel(pt.X, pt.Y));
			Assert.Equal(Code(0, 200, 0), img.GetPixel(4, 10));
			// Remove: peeled back to the drawing
			outline(true);
			Assert.Equal(4, CountSolid(img));
			Assert.Equal(Code(0, 200, 0), img.GetPixel(5, 11));

			// Overlap copy: frame 1 gets frame 0's overlap layout
			Click(frm.GetCtrlListFrame(), "btnAddNew_Click");
			CCompoImgAnim anim = Editor(frm).GetCurrentImgAnim();
			// Frame 0's overlap of 99 at (7,20) must appear in frame 1 once it is copied from
			// frame 0 to frame 1.
			anim.GetImageIso(0).SetOverlap(7, 20, 99);
			RunExtra<APCompoExtraOverlapCopy>(frm, "btnTool_Click", ctrl =>
			{
				F<ComboBox>(ctrl, "cmbFrameSrc").SelectedIndex = 0;
				F<ComboBox>(ctrl, "cmbFrameDst").SelectedIndex = 1;
				Answer(null, DialogResult.OK, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
			});
			Assert.Equal(99, anim.GetImageIso(1).GetOverlap(7, 20));

			// Palette matching: an off-palette colour becomes the nearest palette colour
			img = Editor(frm).GetCurrentImg();
			img.SetPixel(0, 0, 210, 5, 5);
			RunExtra<APCompoExtraPalSet>(frm, "btnTool_Click", ctrl =>
			{
				Answer(null, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
			});
			// The off-palette colour 210,5,5 becomes 200,0,0, and the green square stays as it
			// was.
			Assert.Equal(Code(200, 0, 0), img.GetPixel(0, 0));
			Assert.Equal(Code(0, 200, 0), img.GetPixel(4, 10));

			// Palette extraction: the palette is rebuilt from the colours the images use, also two that sort alike
			img.SetPixel(1, 0, 199, 1, 0);
			RunExtra<APCompoExtraPalExtract>(frm, "btnTool_Click", ctrl =>
			{
				Answer(null, DialogResult.OK, DialogResult.OK);
				Click(ctrl, "btnApply_Click");
			});
			CCompoPalette pal = frm.GetComponent().GetData().GetPalette();
			List<uint> lstCol = new List<uint>();
			for (int i = 0; i < pal.GetColorCount(); i++)
				lstCol.Add(pal.GetColor(i).GetColorCode());
			Assert.Contains(Code(200, 0, 0), lstCol);
			Assert.Contains(Code(0, 200, 0), lstCol);
			Assert.Contains(Code(199, 1, 0), lstCol);
			Assert.DoesNotContain(Code(255, 255, 255), lstCol);
			frm.Close();
		}

		[Fact]
		public void PreviewWithTheDummySpriteWalkingOverIsoScenery()
		{
			string strData = TestEnv.Init();
			FormCompo frm = OpenNew("optCompoScenery", "PREVSCENERY", "80", false);
			// A grey scenery: in front of the walker on the right half, behind it on the left one
			CAPImageIso imgScenery = (CAPImageIso)frm.GetCtrlImageEdit().GetImageActual();
			// The scenery is 80x30 and all grey. Overlap 0 on the left half and 1000 on the right
			// decides whether the walker is drawn over it or hidden.
			for (int y = 0; y < 30; y++)
				for (int x = 0; x < 80; x++)
				{
					imgScenery.SetPixel(x, y, 128, 128, 128);
					imgScenery.SetOverlap(x, y, x < 40 ? 0 : 1000);
				}
			// The dummy.bmp shipped is a blank placeholder: a figure on a white ground stands in for it
			string strDirCur = Directory.GetCurrentDirectory();
			Directory.CreateDirectory(strData + "dummy");
			// An 8x12 white image with a 4x10 blue figure, whose 40 pixels are the solid ones
			// counted later.
			using (Bitmap bmp = new Bitmap(8, 12, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					g.FillRectangle(Brushes.Blue, 2, 1, 4, 10);
				}
				bmp.Save(strData + "dummy/dummy.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
			}
			// btnPreview_Click runs while the current directory is the folder holding dummy.bmp.
			// The directory is restored at once so nothing after depends on it.
			Directory.SetCurrentDirectory(strData + "dummy");
			Click(frm, "btnPreview_Click");
			Directory.SetCurrentDirectory(strDirCur);
			Assert.True(FormImagePreview.IsPreviewOpen());
			FormImagePreview frmPrev = (FormImagePreview)typeof(FormImagePreview).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Same(Editor(frm).GetCurrentImgAnim(), F<CCompoImgAnim>(frmPrev, "m_compoImgAnim"));
			F<APSelectOptionImg>(frmPrev, "optDummySprite").SetSelected();

			CDummySprite dummy = F<CDummySprite>(frmPrev, "m_dummySprite");
			CAPImageIso imgDummy = dummy.GetImg();
			Assert.Equal(40, CountSolid(imgDummy));
			// Each step of the walk is drawn in the same pass of the preview's thread
			List<SPoint> lstPos = new List<SPoint>() { dummy.GetPos() };
			// Waits up to 60 rounds of 50 ms for four new walker positions. Holding frmPrev's lock
			// keeps the position and the buffer from changing between the read and the check.
			for (int i = 0; i < 60 && lstPos.Count < 5; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
				lock (frmPrev)
				{
					CAPImage imgBuf = F<CAPImage>(frmPrev, "m_imgBuf");
					SPoint pt = dummy.GetPos();
					if (lstPos[lstPos.Count - 1].IsEqual(pt))
						continue;
					Assert.InRange(pt.m_nX, 0, 80 - imgDummy.GetSizeX());
					Assert.InRange(pt.m_nY, 0, 30 - imgDummy.GetSizeY());
					for (int y = 0; y < imgDummy.GetSizeY(); y++)
						for (int x = 0; x < imgDummy.GetSizeX(); x++)
						{
							uint nPix = imgDummy.GetPixel(x, y);
							// A solid walker pixel is expected only where its x is below 40;
							// everywhere else the buffer must show grey scenery.
							bool bSprite = CAPColor.FromColorCodeF(nPix) == (byte)CAPColor.EFLAG.SOLID && pt.m_nX + x < 40;
							Assert.Equal(bSprite ? nPix : Code(128, 128, 128), imgBuf.GetPixel(pt.m_nX + x, pt.m_nY + y));
						}
					lstPos.Add(pt);
				}
			}
			Assert.Equal(5, lstPos.Count);
			frm.Close();
			Assert.False(FormImagePreview.IsPreviewOpen());
		}

		[Fact]
		public void SaveBacksUpTheOldFileAndTheSavedPixelsComeBack()
		{
			string strData = TestEnv.Init();
			FormCompo frm = OpenNew("optCompoFlat", "SAVEFLAT", "16", false);
			// The file is named after the unregistered code and the component name.
			string strFile = strData + "compo/" + TestEnv.UNREG_CODE + "_SAVEFLAT.apc";
			frm.GetCtrlImageEdit().GetImageActual().SetPixel(1, 1, 255, 0, 0);
			List<string> lstMsg = new List<string>();
			Answer(lstMsg, DialogResult.OK);
			Click(frm, "btnSave_Click");
			// The first save has no earlier file, so no .bck is made.
			Assert.False(File.Exists(strFile + ".bck"));
			// Closing: "Yes" saves again, then closes
			frm.GetCtrlImageEdit().GetImageActual().SetPixel(2, 2, 0, 0, 255);
			// Closing asks whether to save: Yes saves again and OK acknowledges it, after which
			// the form is disposed.
			Answer(lstMsg, DialogResult.Yes, DialogResult.OK);
			Click(frm, "btnClose_Click");
			Assert.True(frm.IsDisposed);
			Assert.Equal(new[] { "Component saved!", "Do you want to save before closing?", "Component saved!" }, lstMsg);

			// The backup holds the first save
			string strDirOld = strData + "old/";
			Directory.CreateDirectory(strDirOld);
			// The backup is copied under the component's own file name, since loading rejects a
			// file whose name doesn't match the component, as a later test shows.
			File.Copy(strFile + ".bck", strDirOld + Path.GetFileName(strFile));
			CAPImage imgOld = ((CCompoDataFlat)CComponent.Load(strDirOld + Path.GetFileName(strFile), false).GetData()).GetImgAnimUni().GetImage(0);
			Assert.Equal(Code(255, 0, 0), imgOld.GetPixel(1, 1));
			Assert.Equal(1, CountSolid(imgOld));

			// Opened again through the editor: both pixels come back
			OnModal(typeof(FormCompoLoad), frmLoad =>
			{
				APListBox lst = F<APListBox>(frmLoad, "lstBoxCompo");
				lst.SetSelectedKey(Items(lst)[0]);
				Click(frmLoad, "btnLoad_Click");
			});
			frm = new FormCompo(false);
			frm.Show();
			CAPImage img = frm.GetCtrlImageEdit().GetImageActual();
			Assert.Equal("SAVEFLAT", frm.GetComponent().GetInfo().GetName());
			Assert.Equal(Code(255, 0, 0), img.GetPixel(1, 1));
			Assert.Equal(Code(0, 0, 255), img.GetPixel(2, 2));
			Assert.Equal(2, CountSolid(img));
			frm.Close();
		}

		[Fact]
		public void ContextHelpWindowsOpenFromTheHelpButtons()
		{
			TestEnv.Init();
			FormCompo frm = OpenNew("optCompoSprite", "HELPSPRITE", null, false);
			foreach (System.Windows.Forms.Control ctrl in new System.Windows.Forms.Control[] { frm.GetCtrlListSequence(), F<APSelectOptionImg>(frm, "optToolOverlap") })
			{
				APButtonHelp btn = null;
				foreach (System.Windows.Forms.Control child in ctrl.Controls)
					if (child is APButtonHelp)
						btn = (APButtonHelp)child;
				Click(btn, "APButton_Click");
				// The help window opened last is the newest entry in OpenForms, and its type name
				// must equal the button's HelpFormName.
				Form frmHelp = Application.OpenForms[Application.OpenForms.Count - 1];
				Assert.Equal(btn.HelpFormName, frmHelp.GetType().FullName);
				Assert.True(frmHelp.Visible);
				Click(frmHelp, "btnClose_Click");
				Assert.True(frmHelp.IsDisposed);
			}
			frm.Close();
		}

		[Fact]
		public void ComponentFileRefusesBadHeaderKeywordCheckKeyAndName()
		{
			TestEnv.Init();
			CComponent compo = SaveNew(CComponent.EType.FLAT, "GOODFLAT", null);
			string strFile = FCGlobal.GetCompoDirectory() + compo.GetCompoFileName();
			byte[] buf = File.ReadAllBytes(strFile);
			// Each call patches a fresh copy of the saved bytes, either at nPos or where strOld is
			// found, writes it over the file and returns what loading throws. The file keeps the
			// last patch until it is restored.
			Func<int, string, string, Exception> loadPatched = (nPos, strOld, strNew) =>
			{
				byte[] bufBad = (byte[])buf.Clone();
				if (strOld != null)
					nPos = Encoding.UTF8.GetString(buf).IndexOf(strOld);
				Encoding.UTF8.GetBytes(strNew).CopyTo(bufBad, nPos);
				File.WriteAllBytes(strFile, bufBad);
				return Record.Exception(() => CComponent.Load(strFile, false));
			};

			// Byte 1 changed gives a load error, and byte 24 set to 3 gives a version error.
			Assert.IsType<CAPException_Load>(loadPatched(1, null, "B"));
			Assert.IsType<CAPException_LoadVersion>(loadPatched(24, null, "\u0003"));
			Exception exc = loadPatched(0, "CHKDAT", "CHKDAX");
			Assert.IsType<CAPException_Load>(exc);
			Assert.Equal("Invalide binary keyword in CCompoData!", exc.Message);
			// The same keyword-patched file still loads when the second argument is true.
			Assert.Equal("GOODFLAT", CComponent.Load(strFile, true).GetInfo().GetName());
			// Changing the description text gives CAPException_Encrypt.
			Assert.IsType<CAPException_Encrypt>(loadPatched(0, "a test component", "a best component"));

			File.WriteAllBytes(strFile, buf);
			File.Copy(strFile, FCGlobal.GetCompoDirectory() + "UNREGI0000_OTHERNAME.apc");
			Assert.Equal("Invalide component name!", Record.Exception(() => CComponent.Load(FCGlobal.GetCompoDirectory() + "UNREGI0000_OTHERNAME.apc", true)).Message);

			// The load dialog shows the error of a broken file and leaves it out of the list
			File.Delete(FCGlobal.GetCompoDirectory() + "UNREGI0000_OTHERNAME.apc");
			File.WriteAllText(FCGlobal.GetCompoDirectory() + "BROKEN.apc", "not a component");
			List<string> lstMsg = new List<string>();
			List<CComponent> lstItems = null;
			// The broken file's error box opens before the load dialog, so the load dialog's
			// callback is armed inside the box's callback. Cancelling the load dialog leaves the
			// editor disposed.
			OnModal(MsgBox, frmMsg =>
			{
				lstMsg.Add(F<string>(frmMsg, "msgbox_text"));
				OnModal(typeof(FormCompoLoad), frmLoad =>
				{
					lstItems = Items(F<APListBox>(frmLoad, "lstBoxCompo"));
					Click(frmLoad, "btnCancel_Click");
				});
				frmMsg.DialogResult = DialogResult.OK;
			});
			FormCompo frm = new FormCompo(false);
			frm.Show();
			Assert.StartsWith("Error loading component [" + FCGlobal.GetCompoDirectory() + "BROKEN.apc]", lstMsg[0]);
			Assert.Equal("GOODFLAT", Assert.Single(lstItems).GetInfo().GetName());
			Assert.True(frm.IsDisposed);
		}

		[Fact]
		public void ComponentCodeFindsTheFileOfItsTypeOnly()
		{
			TestEnv.Init();
			CComponent compo = SaveNew(CComponent.EType.SCENERY, "CODESCENERY", null);
			// The code is the licence code, then 3 for this scenery, then the name. With 4 in the
			// middle no file is found and null is returned, and a code of the wrong shape throws.
			Assert.Equal(TestEnv.UNREG_CODE + "_3_CODESCENERY", compo.GetCode());
			CComponent compoLoaded = CComponent.LoadFromCode(compo.GetCode(), false);
			Assert.Equal(CComponent.EType.SCENERY, compoLoaded.GetTypeCompo());
			Assert.Equal(1, ((CCompoDataScenery)compoLoaded.GetData()).GetImgAnim().GetCompoImgCount());
			Assert.Null(CComponent.LoadFromCode(TestEnv.UNREG_CODE + "_4_CODESCENERY", true));
			Assert.Equal("Invalide component code!", Record.Exception(() => CComponent.LoadFromCode("UNREG_3_X", true)).Message);
		}

		[Fact]
		public void PropertiesRefuseShortOrUsedNamesAndCancelClosesTheEditor()
		{
			TestEnv.Init();
			SaveNew(CComponent.EType.FLAT, "USEDNAME", null);
			List<string> lstMsg = new List<string>();
			OnModal(typeof(FormCompoSelectType), frm =>
			{
				Click(F<APSelectOptionDetail>(frm, "optCompoFlat"), "APSelectOption_Click");
				OnModal(typeof(FormCompoProp), frmProp =>
				{
					// FormCompoProp stays open after each refused Close. A name under 6
					// characters, a name already in use and a category under 4 characters each
					// give one message, until abcd is accepted with FREENAME.
					F<APTextBox>(frmProp, "edtName").Text = "SHORT";
					Answer(lstMsg, DialogResult.OK);
					frmProp.Close();
					F<APTextBox>(frmProp, "edtName").Text = "USEDNAME";
					Answer(lstMsg, DialogResult.OK);
					frmProp.Close();
					F<APTextBox>(frmProp, "edtCategory").Text = "abc";
					F<APTextBox>(frmProp, "edtName").Text = "FREENAME";
					Answer(lstMsg, DialogResult.OK);
					frmProp.Close();
					F<APTextBox>(frmProp, "edtCategory").Text = "abcd";
					frmProp.Close();
				});
				Click(frm, "btnAccept_Click");
			});
			FormCompo frmCompo = new FormCompo(true);
			frmCompo.Show();
			Assert.Equal(new[] { "The name must be at least 6 characters!", "This component's name is already used. Please select an other name.", "The category must be at least 4 characters!" }, lstMsg);
			Assert.Equal("FREENAME", frmCompo.GetComponent().GetInfo().GetName());
			Assert.Equal("abcd", frmCompo.GetComponent().GetInfo().GetCategory());
			frmCompo.Close();

			// Cancelling the type choice leaves the editor disposed with no component.
			OnModal(typeof(FormCompoSelectType), frm => Click(frm, "btnCancel_Click"));
			frmCompo = new FormCompo(true);
			frmCompo.Show();
			Assert.True(frmCompo.IsDisposed);
			Assert.Null(frmCompo.GetComponent());
		}

		[Fact]
		public void ListLimitsKeepSystemSequencesAndTheLastFrame()
		{
			TestEnv.Init();
			FormCompo frm = OpenNew("optCompoSprite", "LIMSPRITE", null, false);
			APListBlock lstSeq = frm.GetCtrlListSequence(), lstFrame = frm.GetCtrlListFrame();
			CCompoImgSeq seq = ((CCompoDataSprite)frm.GetComponent().GetData()).GetImgSeq();
			// The four system sequences have no delete button. Adding until the add button hides
			// gives 12 sequences in all.
			for (int i = 0; i < 4; i++)
				Assert.False(F<APButtonImage>(Row(lstSeq, i), "btnDelete").Visible);
			while (F<APButtonText>(lstSeq, "btnAddNew").Visible)
				Click(lstSeq, "btnAddNew_Click");
			Assert.Equal(12, seq.GetAnimCount());

			// The last frame can't be deleted, and calling DeleteData directly still leaves one
			// frame.
			Assert.False(lstFrame.CanDeleteData(0));
			Assert.False(F<APButtonImage>(Row(lstFrame, 0), "btnDelete").Visible);
			lstFrame.DeleteData(0);
			Assert.Equal(1, Editor(frm).GetCurrentImgAnim().GetCompoImgCount());
			frm.Close();
		}

		[Fact]
		public void PaletteDialogWantsACode()
		{
			string strData = TestEnv.Init();
			// An unrelated text file and an empty OLD_ONE.app are placed in the palette folder.
			// Both dialog modes list only OLD ONE, with the underscore shown as a space.
			File.WriteAllText(strData + "palette/notes.txt", "");
			File.WriteAllText(strData + "palette/OLD_ONE.app", "");
			CCompoPalette pal = new CCompoPalette(true);
			List<string> lstMsg = new List<string>();
			List<string> lstCodes = new List<string>();
			foreach (bool bSave in new[] { true, false })
			{
				FormPaletteSaveLoad frm = new FormPaletteSaveLoad(pal, bSave);
				OnModal(typeof(FormPaletteSaveLoad), frmPal =>
				{
					foreach (object item in F<ArrayList>(F<APListBox>(frmPal, "lstPalette"), "m_lstItem"))
						lstCodes.Add((string)F<object>(item, "m_objKey"));
					Answer(lstMsg, DialogResult.OK);
					Click(frmPal, bSave ? "btnSave_Click" : "btnLoad_Click");
					frmPal.Close();
				});
				frm.ShowDialog();
			}
			// Saving with no code and loading with nothing selected are each refused with a
			// message, and the folder still holds just the two files.
			Assert.Equal(new[] { "You must enter a Palette code to save!", "You must select a Palette code to load!" }, lstMsg);
			Assert.Equal(new[] { "OLD ONE", "OLD ONE" }, lstCodes);
			Assert.Equal(2, Directory.GetFiles(strData + "palette").Length);
		}
	}
}
