/*
 * Renders a raster image as an enlarged, scrollable grid of cells and turns mouse input into pixel
 * coordinates for a pluggable editing tool. Screen points are mapped to pixel indices through the
 * zoom factor and the scroll offsets. Each press, drag and release inside an unmasked pixel is
 * passed to the current tool, and the mask is reapplied after tool actions that change the image.
 * Painting asks the tool for a highlight and a display colour for every visible pixel, and can
 * also mark overlap runs. The info-bar event reports the pixel under the mouse and its colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex.Control
{
	public class APImageEdit : APScrollableControl
	{
		#region events

		/// <summary>
		/// Handlers receive the pixel coordinates, its four channel bytes and the tool's text; when
		/// the point is outside the image, masked, or there is no image, they receive -1, -1, zeros
		/// and null instead.
		/// </summary>
		public delegate void InfoBarChangedHandler(int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, string strToolInfo);
		public event InfoBarChangedHandler InfoBarChanged;

		#endregion

		#region constants

		/// <summary>
		/// Zoom is the side length of one image pixel in screen pixels, so the reachable values are
		/// 4, 8, 12, 16 and 20.
		/// </summary>
		private const int MIN_ZOOM = 4;
		private const int MAX_ZOOM = 20;
		private const int STEP_ZOOM = MIN_ZOOM;

		#endregion

		#region vars

		private CAPImage m_img = null;
		private int m_nZoom;
		private CImageEditTool m_tool;
		/// <summary>
		/// Set only when a press lands on an unmasked pixel; it gates tool move, up and out calls
		/// and edge scrolling, and every mouse-up clears it.
		/// </summary>
		private bool m_bMouseDownInPixel = false;

		/// <summary>
		/// Remembers the last pixel handled by MouseMove, so small moves inside the same cell skip
		/// the tool call and the repaint.
		/// </summary>
		private CLastPoint m_ptLastPixelMove;
		private COutterScrolling m_outterScroll;

		/// <summary>
		/// Copied from the tool in SetTool and read by Draw_Pixel to decide whether overlap markers
		/// are drawn.
		/// </summary>
		private bool m_bShowOverlap;
		private bool m_bMaskUpper;
		private bool m_bMaskLower;

		#endregion

		public APImageEdit()
			: base(true, true)
		{
			// variables

			m_nZoom = MIN_ZOOM;
			m_tool = null;

			m_bMaskUpper = false;
			m_bMaskLower = false;
			m_bShowOverlap = false;

			m_ptLastPixelMove = new CLastPoint();
			m_outterScroll = new COutterScrolling(this);

			// design time

			InitializeComponent();

			// custom inits

			InitializeComponentCustom();
		}

		#region image

		public CAPImage GetImageActual()
		{
			return m_img;
		}
		public void SetImage(CAPImage img)
		{
			// The current tool is detached first so that its OnToolOut runs against the image it
			// was working on, not against the new one.
			SetTool(null);
			m_img = img;
			ApplyMask();
			SetScrollInfo();
		}

		public void PasteImage(CAPImage imgToPast)
		{
			imgToPast.PasteTo(m_img);
			ApplyMask();
		}

		#endregion

		#region masking

		/// <summary>
		/// These setters only store the flag; the image is re-masked at the next ApplyMask call,
		/// but IfPixelMask reads the flags straight away for hit testing and drawing.
		/// </summary>
		public void SetMaskUpper(bool bMask)
		{
			m_bMaskUpper = bMask;
		}
		public void SetMaskLower(bool bMask)
		{
			m_bMaskLower = bMask;
		}

		#endregion

		#region copy / cut

		public CAPImage CopyImage(bool bCut)
		{
			return CopyImage(new Rectangle(0, 0, m_img.GetSizeX(), m_img.GetSizeY()), bCut);
		}
		public CAPImage CopyImage(Rectangle rect, bool bCut)
		{
			//new img

			CAPImage imgCopy = new CAPImage(rect.Width, rect.Height);
			// Drawing at the negated offset puts the rectangle's top-left corner at the copy's
			// origin; a rectangle at (5,3) sends source pixel (5,3) to (0,0).
			m_img.DrawTo(imgCopy, -rect.Left, -rect.Top);

			//cut

			if (bCut)
			{
				// The area is cleared to transparent only after the copy has been taken, so the
				// returned image still holds the cut pixels.
				m_img.DrawRect(rect.Left, rect.Top
					, rect.Width, rect.Height
					, CAPColor.Transparent);
			}

			//ret new img

			return imgCopy;
		}

		#endregion

		#region tool actions

		public CImageEditTool GetToolActual()
		{
			return m_tool;
		}
		/// <summary>
		/// Swaps tools in a fixed order: the old tool leaves and the mask is reapplied, then the
		/// new tool is initialised on the current image, then the overlap display and the cursor
		/// are taken from the new tool, or reset when it is null.
		/// </summary>
		public void SetTool(CImageEditTool tool)
		{
			// leave other if available

			if (m_tool != null)
			{
				m_tool.OnToolOut(m_img);
				ApplyMask();
			}

			// change tool

			m_tool = tool;

			// enter new if available

			if (m_tool != null)
			{
				m_tool.InitTool(m_img);
			}

			// state display

			if (m_tool != null)
				m_bShowOverlap = m_tool.IsShowOverlap();
			else
				m_bShowOverlap = false;

			// refresh cursor

			Cursor = ((m_tool != null) ? m_tool.GetCursor() : Cursors.Default);
		}

		#endregion

		#region other public things

		public void RaiseZoom()
		{
			// Adds one step only below the maximum, so at 20 it stays at 20; the scroll ranges are
			// recomputed because the number of visible pixels changes.
			m_nZoom += (m_nZoom < MAX_ZOOM) ? STEP_ZOOM : 0;
			SetScrollInfo();
			Invalidate();
		}
		public void LowerZoom()
		{
			m_nZoom -= (m_nZoom > MIN_ZOOM) ? STEP_ZOOM : 0;
			SetScrollInfo();
			Invalidate();
		}
		#endregion



		#region private things

		#region view calculating

		protected int GetViewPixelX()
		{
			// Ceiling division that counts a partly visible cell; a width of 17 at zoom 4 gives 4
			// + 1 = 5.
			return (ClientRectangle.Width / m_nZoom) + (((ClientRectangle.Width % m_nZoom) == 0) ? 0 : 1);
		}
		protected int GetViewPixelY()
		{
			return (ClientRectangle.Height / m_nZoom) + (((ClientRectangle.Height % m_nZoom) == 0) ? 0 : 1);
		}

		#endregion

		#region point convert 

		protected bool ScreenToPixel(int nScreenX, int nScreenY, out int nPixelX, out int nPixelY)
		{
			// Integer division truncates toward zero, so -1 / 4 is 0; the -1 correction maps a
			// point just left of or above the origin to -1, which fails the bounds test.
			nPixelX = nScreenX / m_nZoom + ((nScreenX < 0) ? -1 : 0) + GetScrollHValue();
			nPixelY = nScreenY / m_nZoom + ((nScreenY < 0) ? -1 : 0) + GetScrollVValue();
			return (nPixelX >= 0 && nPixelY >= 0 && nPixelX < m_img.GetSizeX() && nPixelY < m_img.GetSizeY());
		}

		protected bool ScreenToPixelMasked(int nScreenX, int nScreenY, out int nPixelX, out int nPixelY)
		{
			return ScreenToPixel(nScreenX, nScreenY, out nPixelX, out nPixelY) && !IfPixelMask(nPixelX, nPixelY);
		}
		/// <summary>
		/// Exact inverse of the cell origin for the current scroll; it does not clip and always
		/// returns true.
		/// </summary>
		protected bool PixelToScreen(int nPixelX, int nPixelY, out int nScreenX, out int nScreenY)
		{
			nScreenX = (nPixelX - GetScrollHValue()) * m_nZoom;
			nScreenY = (nPixelY - GetScrollVValue()) * m_nZoom;
			return true;
		}

		protected void ApplyMask()
		{
			FCIsoMask.ApplyMask(m_img, m_bMaskUpper, m_bMaskLower);
		}
		protected bool IfPixelMask(int nPixelX, int nPixelY)
		{
			return FCIsoMask.IfPixelMask(nPixelX, nPixelY, m_img, m_bMaskUpper, m_bMaskLower);
		}

		#endregion

		#region scroll events callers

		protected void SetScrollInfo()
		{
			// With no image both maximums are 0; otherwise each maximum is the last pixel index
			// and each view size is the visible cell count minus 2.
			SetScrollV(((m_img != null) ? m_img.GetSizeY() - 1 : 0), GetViewPixelY() - 2);
			SetScrollH(((m_img != null) ? m_img.GetSizeX() - 1 : 0), GetViewPixelX() - 2);
		}

		#endregion

		#region mouse event tool calling

		private void CallInfoBarChanged()
		{
			CallInfoBarChanged(-1, -1);
		}
		/// <summary>
		/// Checks the bounds and the mask itself, so callers may pass any coordinates; the tool
		/// text is requested only when a tool is set.
		/// </summary>
		private void CallInfoBarChanged(int nPixelX, int nPixelY)
		{
			if (m_img != null && nPixelX >= 0 && nPixelY >= 0 && nPixelX < m_img.GetSizeX()
				&& nPixelY < m_img.GetSizeY() && !IfPixelMask(nPixelX, nPixelY))
			{
				byte r, g, b, f;
				m_img.GetPixel(nPixelX, nPixelY, out r, out g, out b, out f);

				if (InfoBarChanged != null)
				{
					InfoBarChanged(nPixelX, nPixelY, r, g, b, f, ((m_tool != null) ? m_tool.GetInfoBarText(nPixelX, nPixelY) : null));
				}
			}
			else
			{
				if (InfoBarChanged != null)
				{
					InfoBarChanged(-1, -1, 0, 0, 0, 0, null);
				}
			}
		}

		#endregion

		#region designer

		private System.ComponentModel.Container components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponentCustom()
		{
			// custom events

			ScrollChanged += new EventHandler(APImageEdit_ScrollChange);

			// styles

			SetStyle(ControlStyles.DoubleBuffer
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.UserPaint, true);
		}

		private void InitializeComponent()
		{
			// props

			this.BackColor = Color.Black;

			// events

			this.Name = "APImageEdit";
			this.MouseUp += new MouseEventHandler(APImageEdit_MouseUp);
			this.Paint += new PaintEventHandler(APImageEdit_Paint);
			this.MouseEnter += new EventHandler(APImageEdit_MouseEnter);
			this.MouseMove += new MouseEventHandler(APImageEdit_MouseMove);
			this.MouseLeave += new EventHandler(APImageEdit_MouseLeave);
			this.MouseDown += new MouseEventHandler(APImageEdit_MouseDown);
		}

		#endregion

		#endregion



		#region event handling

		private void APImageEdit_ScrollChange(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void APImageEdit_MouseDown(object sender, MouseEventArgs e)
		{
			if (m_img != null)
			{
				int nPixelX, nPixelY;
				// A press starts a tool stroke only on an unmasked pixel inside the client area;
				// otherwise the drag flag stays false and later moves do not reach the tool.
				if (ClientRectangle.Contains(e.X, e.Y) && ScreenToPixelMasked(e.X, e.Y, out nPixelX, out nPixelY))
				{
					if (m_tool != null)
					{
						m_tool.OnPixelMouseDown(nPixelX, nPixelY, e.Button, m_img);
						ApplyMask();
					}
					CallInfoBarChanged(nPixelX, nPixelY);
					Invalidate();
					m_bMouseDownInPixel = true;
				}
			}
		}
		private void APImageEdit_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_img != null)
			{
				int nPixelX, nPixelY;

				if (ClientRectangle.Contains(e.X, e.Y))
				{
					if (ScreenToPixel(e.X, e.Y, out nPixelX, out nPixelY))
					{
						if (!m_ptLastPixelMove.IsEqual(nPixelX, nPixelY))
						{
							// Moves reach the tool only during a drag that began on a pixel, but
							// the info bar updates on every new pixel, masked or not.
							if (m_tool != null && m_bMouseDownInPixel)
								m_tool.OnPixelMouseMove(nPixelX, nPixelY, m_img);
							CallInfoBarChanged(nPixelX, nPixelY);
							Invalidate();
						}
						m_ptLastPixelMove.SetLast(nPixelX, nPixelY);
					}
					else if (!m_ptLastPixelMove.IsOutside())
					{
						// SetOutside marks the leave, so repeated moves off the image reset the
						// info bar only once.
						m_ptLastPixelMove.SetOutside();
						CallInfoBarChanged();
						Invalidate();
					}
				}
				else
				{
					// Outside the client area during a drag, the outer scroller gets the mouse
					// point and half the zoom plus one (5 at zoom 8); a repaint follows only when
					// it returns true.
					if (m_bMouseDownInPixel && m_outterScroll.OutterScroll(new Point(e.X, e.Y), m_nZoom / 2 + 1))
					{
						Invalidate();
					}
					if (!m_ptLastPixelMove.IsOutside())
					{
						m_ptLastPixelMove.SetOutside();
						CallInfoBarChanged();
						Invalidate();
					}
				}
			}
		}
		private void APImageEdit_MouseUp(object sender, MouseEventArgs e)
		{
			if (m_img != null)
			{
				int nPixelX, nPixelY;

				if (ClientRectangle.Contains(e.X, e.Y))
				{
					if (ScreenToPixel(e.X, e.Y, out nPixelX, out nPixelY))
					{
						// Release on a pixel ends the stroke at that pixel; release off the image
						// or outside the client area calls OnPixelMouseOut instead, each followed
						// by re-masking and a repaint.
						if (m_tool != null && m_bMouseDownInPixel)
						{
							m_tool.OnPixelMouseUp(nPixelX, nPixelY, m_img);
							ApplyMask();
							CallInfoBarChanged(nPixelX, nPixelY);
							Invalidate();
						}
					}
					else if (m_tool != null && m_bMouseDownInPixel)
					{
						m_tool.OnPixelMouseOut();
						ApplyMask();
						CallInfoBarChanged();
						Invalidate();
					}
				}
				else if (m_tool != null && m_bMouseDownInPixel)
				{
					m_tool.OnPixelMouseOut();
					ApplyMask();
					CallInfoBarChanged();
					Invalidate();
				}
			}
			m_bMouseDownInPixel = false;
		}
		private void APImageEdit_MouseEnter(object sender, EventArgs e)
		{
			if (m_img == null)
				return;
		}
		private void APImageEdit_MouseLeave(object sender, EventArgs e)
		{
			if (m_img == null)
				return;
			// Leaving the control clears the info bar, using the no-pixel form of the event.
			CallInfoBarChanged();
			Invalidate();
		}

		private void APImageEdit_Paint(object sender, PaintEventArgs e)
		{
			if (m_img == null)
				return;

			Draw_Pixel(e.Graphics);

		}

		#endregion

		#region drawing

		private void Draw_Pixel(Graphics graph)
		{

			// Wraps the Graphics for this paint pass and is released after the loops finish.
			CGraphicOptimize graphOpt = new CGraphicOptimize(graph);

			// mem for bounding action mousemove loc. to screnable zone
			int nMouseX, nMouseY;
			// view info etc.
			int nScrollX = GetScrollHValue();
			int nScrollY = GetScrollVValue();
			int nViewPixelX = GetViewPixelX();
			int nViewPixelY = GetViewPixelY();
			// borders of screenable pixel
			int nBorderRight = nScrollX + nViewPixelX;
			// The view borders are clamped to the image size, because the rounded-up visible count
			// can run past the last row or column.
			int nBorderBottom = nScrollY + nViewPixelY;
			// PaintBorders (adjust for ex. 17 to 16, while 16 is 16/4=4;and 17/4=4.25=>5)
			if (nBorderRight > m_img.GetSizeX())
				nBorderRight = m_img.GetSizeX();
			if (nBorderBottom > m_img.GetSizeY())
				nBorderBottom = m_img.GetSizeY();

			// proc mouse

			GetActualMousePixel(out nMouseX, out nMouseY);
			// A mouse pixel outside the visible range becomes -1, -1 before it is passed to the
			// tool's highlight and colour queries.
			if ((nMouseX < nScrollX) || (nMouseX > nBorderRight) || (nMouseY < nScrollY) || (nMouseY > nBorderBottom))
			{
				nMouseX = -1;
				nMouseY = -1;
			}

			// clear

			graphOpt.FillRect(0, 0, (nBorderRight - nScrollX) * m_nZoom + 1, (nBorderBottom - nScrollY) * m_nZoom + 1, 128, 128, 128);

			// draw pixels

			for (int c = nScrollY; c < nBorderBottom; c++)
			{
				for (int r = nScrollX; r < nBorderRight; r++)
				{
					if (!IfPixelMask(r, c))
					{
						byte R, G, B, A, Rres, Gres, Bres, Ares;
						bool bHighlight;

						int nScrX, nScrY;
						PixelToScreen(r, c, out nScrX, out nScrY);
						bHighlight = ((m_tool != null) ? m_tool.IsPixelHighlight(r, c, nMouseX, nMouseY) : false);
						// The frame is one pixel larger than the zoom and the fill is inset by one
						// on each side; the grey background fill shows through the gap as a grid.
						// At zoom 8, pixel (2,3) with no scroll gives frame (16,24,9,9) and fill
						// (17,25,7,7).
						Rectangle rectFrame = new Rectangle(nScrX, nScrY, m_nZoom + 1, m_nZoom + 1);
						Rectangle rectPixel = new Rectangle(nScrX + 1, nScrY + 1, m_nZoom - 1, m_nZoom - 1);

						// get pixel color for render

						m_img.GetPixel(r, c, out R, out G, out B, out A);
						// The tool may change the colour shown without changing the image; with no
						// tool the stored colour is used unchanged.
						if (m_tool != null)
							m_tool.GetPixelColor(r, c, nMouseX, nMouseY, R, G, B, A, out Rres, out Gres, out Bres, out Ares);
						else
						{
							Rres = R;
							Gres = G;
							Bres = B;
							Ares = A;
						}

						// draw pixels

						if (CAPColor.CastFlag(Ares) == CAPColor.EFLAG.SOLID)
						{
							// The colour is drawn only when the alpha byte casts to SOLID or
							// TRANS; any other flag leaves the grey background.
							DrawPixel_Solid(rectPixel, Rres, Gres, Bres, graphOpt);
						}
						if (CAPColor.CastFlag(Ares) == CAPColor.EFLAG.TRANS)
						{
							DrawPixel_Trans(rectPixel, r, c, graphOpt);
						}
						if (m_bShowOverlap)
						{
							DrawPixel_Overlap(rectFrame, GetOverlapPixelCode(r, c, m_img), graphOpt);
						}
						if (bHighlight)
						{
							graphOpt.FrameRect(rectFrame, 0xff, 0xff, 0x00);
						}
					}
				}
			}

			// release graph opt.

			graphOpt.Release();
		}

		private void DrawPixel_Solid(Rectangle rectPixel, byte r, byte g, byte b, CGraphicOptimize graphOpt)
		{
			graphOpt.FillRect(rectPixel, r, g, b);
		}
		/// <summary>
		/// Fills the cell with grey and adds a marker: a single point when the inner width is 3 or
		/// less (zoom 4), otherwise a small cross through the centre.
		/// </summary>
		private void DrawPixel_Trans(Rectangle rectPixel, int iPixelX, int iPixelY, CGraphicOptimize graphOpt)
		{
			if ((iPixelX + iPixelY) % 2 == 0)
			{
				byte l = (byte)(100);
				graphOpt.FillRect(rectPixel, l, l, l);
			}
			else
			{
				byte l = (byte)(100);
				graphOpt.FillRect(rectPixel, l, l, l);
			}
			if (rectPixel.Width <= 3)
			{
				/*info small point*/
				graphOpt.Point(rectPixel.X + 1, rectPixel.Y + 1, 128, 128, 128);
			}
			else
			{
				/*info big cross*/
				graphOpt.Line(
					rectPixel.X + rectPixel.Width / 2 - 1, rectPixel.Y + rectPixel.Height / 2 - 1,
					rectPixel.X + rectPixel.Width / 2 + 2, rectPixel.Y + rectPixel.Height / 2 + 2,
					128, 128, 128, 1);
				graphOpt.Line(
					rectPixel.X + rectPixel.Width / 2 + 1, rectPixel.Y + rectPixel.Height / 2 - 1,
					rectPixel.X + rectPixel.Width / 2 - 2, rectPixel.Y + rectPixel.Height / 2 + 2,
					128, 128, 128, 1);
			}
		}
		/// <summary>
		/// Codes 1 to 3 draw cyan shapes from the frame centre: a Y for 1, a vertical bar for 2 and
		/// an inverted Y for 3. Codes 4 and 5 use darker cyan, a bar for 4 and a bar on a base line
		/// for 5; any other code draws nothing.
		/// </summary>
		private void DrawPixel_Overlap(Rectangle rectFrame, byte nOverlapCode, CGraphicOptimize graphOpt)
		{

			switch ((int)nOverlapCode)
			{
				case 0: // not overlapping -> nothing
					break;

				case 1: // overlap top
					Point ptLocFlag = new Point(rectFrame.X + rectFrame.Width / 2, rectFrame.Y + rectFrame.Height / 2);
					graphOpt.SelectPen(0x00, 0xff, 0xff, 1);
					graphOpt.Line(rectFrame.Left, rectFrame.Top, ptLocFlag.X, ptLocFlag.Y);
					graphOpt.Line(rectFrame.Right - 1, rectFrame.Top, ptLocFlag.X, ptLocFlag.Y);
					graphOpt.Line(ptLocFlag.X, ptLocFlag.Y, ptLocFlag.X, rectFrame.Bottom - 1);
					break;

				case 2: // overlap mid
					ptLocFlag = new Point(rectFrame.X + rectFrame.Width / 2, rectFrame.Y + rectFrame.Height / 2);
					graphOpt.SelectPen(0x00, 0xff, 0xff, 1);
					graphOpt.Line(ptLocFlag.X, rectFrame.Top, ptLocFlag.X, rectFrame.Bottom - 1);
					break;

				case 3: // overlap bottom
					ptLocFlag = new Point(rectFrame.X + rectFrame.Width / 2, rectFrame.Y + rectFrame.Height / 2);
					graphOpt.SelectPen(0x00, 0xff, 0xff, 1);
					graphOpt.Line(rectFrame.Left, rectFrame.Bottom - 1, ptLocFlag.X, ptLocFlag.Y);
					graphOpt.Line(rectFrame.Right - 1, rectFrame.Bottom - 1, ptLocFlag.X, ptLocFlag.Y);
					graphOpt.Line(ptLocFlag.X, ptLocFlag.Y, ptLocFlag.X, rectFrame.Top - 1);
					break;

				case 4: // overlapping below drawing area
					ptLocFlag = new Point(rectFrame.X + rectFrame.Width / 2, rectFrame.Y + rectFrame.Height / 2);
					graphOpt.SelectPen(0x00, 0x8b, 0x8b, 1);
					graphOpt.Line(ptLocFlag.X, rectFrame.Top, ptLocFlag.X, rectFrame.Bottom - 1);
					break;
				case 5: // overlapping above drawing area
					ptLocFlag = new Point(rectFrame.X + rectFrame.Width / 2, rectFrame.Y + rectFrame.Height / 2);
					graphOpt.SelectPen(0x00, 0x8b, 0x8b, 1);
					graphOpt.Line(ptLocFlag.X, rectFrame.Top, ptLocFlag.X, rectFrame.Bottom - 2);
					graphOpt.Line(rectFrame.Left, rectFrame.Bottom - 2, rectFrame.Right - 1, rectFrame.Bottom - 2);
					break;
			}
		}
		/// <summary>
		/// GetOverlap gives a row for each pixel, and a pixel counts as overlapping when that row
		/// differs from its own. Such a pixel gets 1 when the row above does not overlap or it is
		/// the top row, 3 when the row below does not overlap or it is the last row (2 if its
		/// target is the next row), and 2 otherwise.
		/// </summary>
		private byte GetOverlapPixelCode(int nPixelX, int nPixelY, CAPImage img)
		{
			if (img.GetOverlap(nPixelX, nPixelY) != nPixelY)
			{
				if (nPixelY <= 0 || img.GetOverlap(nPixelX, nPixelY - 1) == nPixelY - 1)
				{
					return 1;
				}
				if (nPixelY >= m_img.GetSizeY() - 1 || img.GetOverlap(nPixelX, nPixelY + 1) == nPixelY + 1)
				{
					if (img.GetOverlap(nPixelX, nPixelY) == nPixelY + 1)
						return 2;
					else
						return 3;
				}
				return 2;
			}
			else
			{
				// A non-overlapping pixel that the row above points to gets 3; otherwise the
				// upward scan below decides.
				if (nPixelY > 0 && img.GetOverlap(nPixelX, nPixelY - 1) == nPixelY)
					return 3;
				int i;
				// Rows whose value equals their own index, including the starting row, are passed
				// over. The first overlapping row above that points below this row yields 4, one
				// that points exactly to it yields 5, and if none is found the result falls
				// through to 0.
				for (i = nPixelY; i >= 0; i--)
				{
					if (img.GetOverlap(nPixelX, i) != i)
					{
						if (img.GetOverlap(nPixelX, i) > nPixelY)
						{
							return 4;
						}
						if (img.GetOverlap(nPixelX, i) == nPixelY)
						{
							return 5;
						}
					}
				}
			}
			return 0;
		}

		#endregion

		private void GetActualMousePixel(out int nMousePixelX, out int nMousePixelY)
		{
			// Reads the live cursor position instead of an event argument, so painting can
			// highlight the pixel under the mouse even after a scroll or a zoom change.
			Point ptMouseA = PointToClient(MousePosition);
			if (!ScreenToPixel(ptMouseA.X, ptMouseA.Y, out nMousePixelX, out nMousePixelY))
			{
				nMousePixelX = -1;
				nMousePixelY = -1;
			}
		}
	}
}
