/*
 * Builds components of every type with known colours and durations, exports them through
 * FormCompoExport to PNG frames or animated GIFs, and reads the files back with System.Drawing.
 * Make, Frames and the expected file lists all count frames in the same order, animation by
 * animation and then frame by frame, so frame k of a component is drawn in COLS[k], lasts k+1 and
 * is the k-th entry of each expected list. Each test calls TestEnv.Init before Make, because Make
 * saves to and loads from the compo folder. The first test goes through the main window and the
 * load dialog and checks that an unregistered user sees the notice, gets no save button and gets
 * no files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The component export: FormCompoExport reached from the main window, its licence
	/// notice, and behind the gate what btnSave_Click runs (ExportCompo) to PNG frames and animated
	/// GIFs, read back from the output folder.
	/// </summary>
	public class CompoExportTests
	{
		/// <summary>
		/// One colour for each frame position; the largest case, the sprite with five frames, uses
		/// the first five.
		/// </summary>
		static readonly Color[] COLS = { Color.FromArgb(255, 0, 0), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 0, 255),
			Color.FromArgb(255, 255, 0), Color.FromArgb(0, 255, 255), Color.FromArgb(255, 0, 255) };

		/// <summary>
		/// Walks the animations in index order and each one's frames in order, which is the order
		/// that k counts in Make and in the expected lists.
		/// </summary>
		static List<CCompoImg> Frames(CCompoImgSeq seq)
		{
			List<CCompoImg> lst = new List<CCompoImg>();
			for (int i = 0; i < seq.GetAnimCount(); i++)
				for (int j = 0; j < seq.GetAnim(i).GetCompoImgCount(); j++)
					lst.Add(seq.GetAnim(i).GetCompoImg(j));
			return lst;
		}

		/// <summary>
		/// A component made as the component editor makes one (its CEditCompo, the name given as
		/// FormCompoProp gives it) with frames added as its lists add them. Frame k is COLS[k] but for
		/// its last pixel, which stays transparent, and lasts k+1 (x100 ms). Saved to the compo folder
		/// and loaded back from there.
		/// </summary>
		static CComponent Make(CComponent.EType nType, string strName, int nX, int nY)
		{
			// Each case adds frames so that the counts the tests expect come out: FLAT gets two
			// frames in its first sequence and one in WALK, SPRITE gets a second left-facing
			// frame, and SCENERY gets two frames. TILE lists only its main image, and one pixel is
			// drawn on border piece 1, while the tests expect a single Tile file.
			CComponent compo = CEditCompo.CreateEditCompo(nType, null).CreateNewCompo(new Size(nX, nY), false);
			compo.GetInfo().SetName(strName);
			List<CCompoImg> lst = new List<CCompoImg>();
			switch (nType)
			{
				case CComponent.EType.FLAT:
					CCompoImgSeq seq = ((CCompoDataFlat)compo.GetData()).GetImgSeq();
					seq.GetAnim(0).AddNextImage();
					seq.GetAnim(seq.AddAnim("WALK")).AddNextImage();
					lst = Frames(seq);
					break;
				case CComponent.EType.SPRITE:
					seq = ((CCompoDataSprite)compo.GetData()).GetImgSeq();
					seq.GetAnim("$Y$_LF").AddNextImage();
					lst = Frames(seq);
					break;
				case CComponent.EType.SCENERY:
					CCompoImgAnim anim = ((CCompoDataScenery)compo.GetData()).GetImgAnim();
					anim.AddNextImage();
					lst.Add(anim.GetCompoImg(0));
					lst.Add(anim.GetCompoImg(1));
					break;
				case CComponent.EType.TILE:
					CCompoDataTile tile = (CCompoDataTile)compo.GetData();
					lst.Add(tile.GetCompoImg());
					tile.GetCompoImgBorder(1).GetImage().SetPixel(0, 0, 9, 9, 9);
					break;
			}
			// All pixels but the last are filled, so the bottom-right one stays transparent. For
			// example, at 6x4 i runs from 0 to 22 and pixel (5,3) is left alone. Frame k gets a
			// duration of k+1.
			for (int k = 0; k < lst.Count; k++)
			{
				for (int i = 0; i < nX * nY - 1; i++)
					lst[k].GetImage().SetPixel(i % nX, i / nX, COLS[k].R, COLS[k].G, COLS[k].B);
				lst[k].SetDuration((byte)(k + 1));
			}
			// The file is saved and then loaded back, so the export works on what the file holds
			// rather than on the object built here.
			compo.SaveToFile(FCGlobal.GetCompoDirectory());
			return CComponent.Load(FCGlobal.GetCompoDirectory() + compo.GetCompoFileName(), false);
		}

		/// <summary>
		/// Behind the licence gate: what btnSave_Click runs once the export is allowed, with the
		/// format chosen by clicking its option. Returns the output folder.
		/// </summary>
		static string Export(CComponent compo, string strOption)
		{
			// Gives each component and format its own folder, e.g. out_FlatoptTypePNG/, so the
			// cases of one test never share files.
			string strOut = FCGlobal.GetDataPath() + "out_" + compo.GetInfo().GetName() + strOption + "/";
			Directory.CreateDirectory(strOut);
			using (FormCompoExport frm = new FormCompoExport(compo))
			using (TestEnv.AnswerMessageBoxes(DialogResult.OK))
			{
				// The format is chosen first, and then ExportCompo is called directly, which
				// passes the licence check in btnSave_Click. It must return true.
				Call(F<APSelectOptionImg>(frm, strOption), "APSelectOption_Click", null, EventArgs.Empty);
				Assert.True((bool)Call(frm, "ExportCompo", compo, strOut));
			}
			return strOut;
		}

		static string[] Names(string strDir)
		{
			// The ordinal sort makes the comparison independent of the order in which the file
			// system lists the files.
			return Directory.GetFiles(strDir).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal).ToArray();
		}

		static void AssertColor(Color colExpected, Color col)
		{
			// Compares the packed ARGB values, since Color.Equals also compares names and would
			// fail between a named colour and a read-back pixel of the same value.
			Assert.Equal(colExpected.ToArgb(), col.ToArgb());
		}

		[Fact]
		public void ExportButtonOpensExportWithLoadedCompoAndLicenceNotice()
		{
			string strData = TestEnv.Init();
			Make(CComponent.EType.FLAT, "Other", 4, 4);
			Make(CComponent.EType.SPRITE, "Hero", 6, 5);
			string strOut = strData + "out/";
			Directory.CreateDirectory(strOut);
			CComponent compo = null;
			// Both flags start at the opposite of the expected value, so the assertions fail if
			// the export form's callback never runs.
			bool bSave = true, bNotice = false;

			using (FormMainMenu frm = new FormMainMenu())
			using (TestEnv.AnswerMessageBoxes(DialogResult.OK))
			{
				frm.Show();
				// The export form's callback is armed inside the load dialog's callback, so it
				// waits only for the form that the loaded component opens.
				TestEnv.OnNextModal(typeof(FormCompoLoad), f =>
				{
					APListBox lst = F<APListBox>(f, "lstBoxCompo");
					foreach (object item in F<IList>(lst, "m_lstItem"))
					{
						object objKey = F<object>(item, "m_objKey");
						if (((CComponent)objKey).GetInfo().GetName() == "Hero")
							lst.SetSelectedKey(objKey);
					}
					TestEnv.OnNextModal(typeof(FormCompoExport), fe =>
					{
						compo = F<CComponent>(fe, "m_compo");
						bSave = F<APButtonText>(fe, "btnSave").Visible;
						bNotice = F<APLabel>(fe, "lblUnregist").Visible && F<PictureBox>(fe, "imgUnregist").Visible;
						// The Export handler itself refuses too.
						F<APTextBox>(fe, "edtFileName").Text = strOut;
						Call(fe, "btnSave_Click", fe, EventArgs.Empty);
						fe.Close();
					});
					Call(f, "btnLoad_Click", f, EventArgs.Empty);
					// If nothing was selected, the dialog is closed so that the modal loop ends
					// instead of waiting.
					if (!lst.IsSelectedKey())
						f.Close();
				});
				Call(frm, "btnExportCompo_Click", frm, EventArgs.Empty);
				frm.Close();
			}

			Assert.Equal("Hero", compo.GetInfo().GetName());
			Assert.Equal(CComponent.EType.SPRITE, compo.GetTypeCompo());
			// Hero's down-facing frame is the third in frame order (UP, RG, DN, LF), so it was
			// filled with COLS[2], solid blue. This confirms the form holds Hero as loaded from
			// its file.
			Assert.Equal(CAPColor.GetColorCode(0, 0, 255, (byte)CAPColor.EFLAG.SOLID), ((CCompoDataSprite)compo.GetData()).GetImgAnimDn().GetImage(0).GetPixel(0, 0));
			Assert.False(bSave);
			Assert.True(bNotice);
			Assert.Empty(Directory.GetFiles(strOut));
		}

		[Fact]
		public void PngOneFilePerFrameOfEachType()
		{
			TestEnv.Init();
			// The expected names are component name, sequence code and a 1-based frame number,
			// where a sequence code $Y$_UNI appears as SYS_UNI. Tile and scenery have no sequence
			// part. Within each case the names are listed in frame order, so astrFiles[k] pairs
			// with COLS[k].
			var cases = new (CComponent.EType, string, int, int, string[])[] {
				(CComponent.EType.FLAT, "Flat", 6, 4, new[] { "Flat_SYS_UNI_1", "Flat_SYS_UNI_2", "Flat_WALK_1" }),
				(CComponent.EType.TILE, "Tile", 40, 20, new[] { "Tile_1" }),
				(CComponent.EType.SCENERY, "Scene", 8, 6, new[] { "Scene_1", "Scene_2" }),
				(CComponent.EType.SPRITE, "Hero", 10, 12, new[] { "Hero_SYS_UP_1", "Hero_SYS_RG_1", "Hero_SYS_DN_1", "Hero_SYS_LF_1", "Hero_SYS_LF_2" }),
			};
			foreach (var (nType, strName, nX, nY, astrFiles) in cases)
			{
				string strOut = Export(Make(nType, strName, nX, nY), "optTypePNG");
				Assert.Equal(astrFiles.Select(s => s + ".png").OrderBy(s => s, StringComparer.Ordinal), Names(strOut));
				for (int k = 0; k < astrFiles.Length; k++)
				{
					using (Bitmap bmp = new Bitmap(strOut + astrFiles[k] + ".png"))
					{
						Assert.Equal(new Size(nX, nY), bmp.Size);
						for (int i = 0; i < nX * nY - 1; i++)
							AssertColor(COLS[k], bmp.GetPixel(i % nX, i / nX));
						// The pixel that Make left unfilled must come back fully transparent.
						Assert.Equal(0, bmp.GetPixel(nX - 1, nY - 1).A);
					}
				}
			}
		}

		[Fact]
		public void GifOneFilePerSequenceWithDurationsAsDelays()
		{
			TestEnv.Init();
			// There is one GIF per sequence, with anFrames giving its frame count. k keeps running
			// across the files, e.g. Flat_SYS_UNI holds k = 0 and 1 and Flat_WALK holds k = 2.
			var cases = new (CComponent.EType, string, int, int, string[], int[])[] {
				(CComponent.EType.FLAT, "Flat", 6, 4, new[] { "Flat_SYS_UNI", "Flat_WALK" }, new[] { 2, 1 }),
				(CComponent.EType.TILE, "Tile", 40, 20, new[] { "Tile" }, new[] { 1 }),
				(CComponent.EType.SCENERY, "Scene", 8, 6, new[] { "Scene" }, new[] { 2 }),
				(CComponent.EType.SPRITE, "Hero", 10, 12, new[] { "Hero_SYS_UP", "Hero_SYS_RG", "Hero_SYS_DN", "Hero_SYS_LF" }, new[] { 1, 1, 1, 2 }),
			};
			foreach (var (nType, strName, nX, nY, astrFiles, anFrames) in cases)
			{
				string strOut = Export(Make(nType, strName, nX, nY), "optTypeGIF");
				Assert.Equal(astrFiles.Select(s => s + ".gif").OrderBy(s => s, StringComparer.Ordinal), Names(strOut));
				int k = 0;
				for (int f = 0; f < astrFiles.Length; f++)
				{
					using (Image img = Image.FromFile(strOut + astrFiles[f] + ".gif"))
					{
						// FrameDimension.Time; libgdiplus gives a GIF of one image only FrameDimension.Page.
						FrameDimension dim = new FrameDimension(img.FrameDimensionsList[0]);
						Assert.Equal(new Size(nX, nY), img.Size);
						Assert.Equal(anFrames[f], img.GetFrameCount(dim));
						for (int i = 0; i < anFrames[f]; i++, k++)
						{
							img.SelectActiveFrame(dim, i);
							// GDI+ lists every frame's delay, libgdiplus the active frame's. Duration
							// k+1 (x100 ms) is a delay of (k+1)*10 hundredths.
							byte[] delays = img.GetPropertyItem(0x5100).Value;
							// Tag 0x5100 holds 4-byte delays in hundredths of a second. For Flat,
							// frames k = 0, 1 and 2 give 10, 20 and 30.
							Assert.Equal((k + 1) * 10, BitConverter.ToInt32(delays, delays.Length > 4 ? i * 4 : 0));
							AssertColor(COLS[k], ((Bitmap)img).GetPixel(0, 0));
							// Checks the first pixel and (nX-2, nY-1), the last filled pixel next
							// to the transparent corner, e.g. (4,3) at 6x4.
							AssertColor(COLS[k], ((Bitmap)img).GetPixel(nX - 2, nY - 1));
						}
					}
				}
			}
		}
	}
}
