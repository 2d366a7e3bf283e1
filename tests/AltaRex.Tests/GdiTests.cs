using System;
using System.Drawing;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;

namespace AltaRex.Tests
{
	/// <summary>
	/// The drawing done through AltaRex.Win32 (gdi32/user32; off Windows the stand-in in stubs/native):
	/// the component editor's canvas, the movie timeline's ruler, then the GDI rules
	/// that CGraphicOptimize and CDrawLineMulti rest on, read back from a bitmap.
	/// </summary>
	public class GdiTests
	{
		static Bitmap Draw(System.Windows.Forms.Control ctrl)
		{
			Bitmap bmp = new Bitmap(ctrl.Width, ctrl.Height);
			ctrl.DrawToBitmap(bmp, new Rectangle(0, 0, ctrl.Width, ctrl.Height));
			return bmp;
		}

		static void AssertColor(Bitmap bmp, int x, int y, int r, int g, int b)
		{
			Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), bmp.GetPixel(x, y).ToArgb());
		}

		/// <summary>Black 16x16 bitmap drawn on through CGraphicOptimize.</summary>
		static Bitmap Optimized(Action<CGraphicOptimize> draw)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Black);
				CGraphicOptimize opt = new CGraphicOptimize(g);
				draw(opt);
				opt.Release();
			}
			return bmp;
		}

		[Fact]
		public void ImageEditPaintsPixelsAtTheirCanvasPlace()
		{
			TestEnv.Init();
			CAPImage img = new CAPImage(4, 4);
			img.SetPixel(1, 2, 200, 10, 30, CAPColor.EFLAG.SOLID);
			APImageEdit ctrl = new APImageEdit();
			ctrl.Size = new Size(40, 40);
			ctrl.SetImage(img);
			Bitmap bmp = Draw(ctrl);
			// zoom 4: pixel (1, 2) fills (5, 9)-(7, 11); the grid line around it stays grey
			AssertColor(bmp, 5, 9, 200, 10, 30);
			AssertColor(bmp, 7, 11, 200, 10, 30);
			AssertColor(bmp, 4, 8, 128, 128, 128);
			AssertColor(bmp, 8, 12, 128, 128, 128);
			// transparent pixel (0, 0): dark grey with the small grey point
			AssertColor(bmp, 1, 1, 100, 100, 100);
			AssertColor(bmp, 2, 2, 128, 128, 128);
		}

		[Fact]
		public void TimelineRulerDraws()
		{
			TestEnv.Init();
			TestEnv.OnNextModal(typeof(FormMovieProp), frm => frm.Close());
			FormMovie frmMovie = new FormMovie(true);
			frmMovie.Show();
			try
			{
				Application.DoEvents();
				Bitmap bmp = Draw(frmMovie.ctrlActionList);
				// time 0: a long tick (y 10..15), time 1: a short one (y 13..15)
				Color colTick = bmp.GetPixel(0, 15);
				Assert.True(colTick.ToArgb() == Color.DarkCyan.ToArgb() || colTick.ToArgb() == Color.Cyan.ToArgb());
				Assert.Equal(colTick, bmp.GetPixel(0, 10));
				Assert.Equal(colTick, bmp.GetPixel(10, 13));
				Assert.NotEqual(colTick, bmp.GetPixel(10, 12));
			}
			finally
			{
				frmMovie.Close();
			}
		}

		[Fact]
		public void FillRectLeavesRightAndBottomOut()
		{
			TestEnv.Init();
			Bitmap bmp = Optimized(opt => opt.FillRect(2, 3, 5, 7, 200, 10, 30));
			AssertColor(bmp, 2, 3, 200, 10, 30);
			AssertColor(bmp, 4, 6, 200, 10, 30);
			AssertColor(bmp, 5, 6, 0, 0, 0);
			AssertColor(bmp, 4, 7, 0, 0, 0);
			AssertColor(bmp, 1, 3, 0, 0, 0);
		}

		[Fact]
		public void FrameRectDrawsTheInsideBorderOnly()
		{
			TestEnv.Init();
			// the highlight of a zoom-4 pixel: its frame rectangle is 5x5, on the grid lines around it
			Bitmap bmp = Optimized(opt => opt.FrameRect(new Rectangle(4, 4, 5, 5), 0xff, 0xff, 0x00));
			foreach (Point pt in new Point[] { new Point(4, 4), new Point(8, 4), new Point(4, 8), new Point(8, 8), new Point(6, 4), new Point(4, 6), new Point(8, 6), new Point(6, 8) })
				AssertColor(bmp, pt.X, pt.Y, 255, 255, 0);
			AssertColor(bmp, 6, 6, 0, 0, 0);
			AssertColor(bmp, 9, 6, 0, 0, 0);
			AssertColor(bmp, 6, 9, 0, 0, 0);
			AssertColor(bmp, 3, 4, 0, 0, 0);
		}

		[Fact]
		public void LineLeavesItsEndPointOut()
		{
			TestEnv.Init();
			Bitmap bmp = Optimized(opt =>
			{
				opt.Line(1, 2, 5, 2, 0, 255, 255, 1);
				opt.Line(1, 5, 4, 8, 0, 139, 139, 1);
			});
			for (int x = 1; x < 5; x++)
				AssertColor(bmp, x, 2, 0, 255, 255);
			AssertColor(bmp, 5, 2, 0, 0, 0);
			for (int i = 0; i < 3; i++)
				AssertColor(bmp, 1 + i, 5 + i, 0, 139, 139);
			AssertColor(bmp, 4, 8, 0, 0, 0);
		}

		[Fact]
		public void SelectedPenChangesWithEachColour()
		{
			TestEnv.Init();
			// the overlap marks select a pen and draw several lines with it
			Bitmap bmp = Optimized(opt =>
			{
				opt.SelectPen(0x00, 0xff, 0xff, 1);
				opt.Line(1, 1, 1, 5);
				opt.Line(2, 1, 2, 5);
				opt.SelectPen(0x00, 0x8b, 0x8b, 1);
				opt.Line(3, 1, 3, 5);
				opt.Point(6, 6, 1, 2, 3);
			});
			AssertColor(bmp, 1, 4, 0, 255, 255);
			AssertColor(bmp, 2, 1, 0, 255, 255);
			AssertColor(bmp, 3, 4, 0, 139, 139);
			AssertColor(bmp, 6, 6, 1, 2, 3);
			AssertColor(bmp, 1, 5, 0, 0, 0);
		}

		[Fact]
		public void DrawLineMultiDrawsLinesAndPointsInItsColour()
		{
			TestEnv.Init();
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Black);
				CDrawLineMulti lines = new CDrawLineMulti(Color.FromArgb(200, 10, 30), 1, CDrawLineMulti.EPenStyle.PS_SOLID);
				lines.AddLine(3, 2, 3, 8);
				lines.AddPoint(10, 10);
				lines.Draw(g);
				new CDrawLineMulti(Color.Cyan, 1, CDrawLineMulti.EPenStyle.PS_SOLID).Draw(g);
				g.FillRectangle(Brushes.White, 12, 12, 2, 2);
			}
			AssertColor(bmp, 3, 2, 200, 10, 30);
			AssertColor(bmp, 3, 7, 200, 10, 30);
			AssertColor(bmp, 3, 8, 0, 0, 0);
			AssertColor(bmp, 10, 10, 200, 10, 30);
			AssertColor(bmp, 13, 13, 255, 255, 255);
		}

		[Fact]
		public void TextOutWritesInItsColourRightOfItsPlace()
		{
			TestEnv.Init();
			Bitmap bmp = Optimized(opt =>
			{
				opt.FillRect(0, 0, 16, 16, 0, 0, 80);
				opt.TextOut("H", 4, 0, new Font(FontFamily.GenericSansSerif, 10, GraphicsUnit.Pixel), 255, 255, 255);
			});
			int nText = 0;
			for (int y = 0; y < 16; y++)
				for (int x = 0; x < 16; x++)
				{
					Color col = bmp.GetPixel(x, y);
					if (x < 4)
						Assert.Equal(Color.FromArgb(0, 0, 80).ToArgb(), col.ToArgb());
					else if (col.R > 200 && col.G > 200)
						nText++;
				}
			Assert.True(nText > 5, "text pixels: " + nText);
			// transparent background mode: the fill stays around the letter
			AssertColor(bmp, 15, 15, 0, 0, 80);
		}
	}
}
