/*
 * Paints a text button with a bevelled frame. The four corner squares take the parent's background
 * colour, and each edge is a strip BorderSize pixels thick. The interior is filled and the caption
 * is drawn centred in the font chosen by FontSize. PaintButton gets the pressed and hover state
 * and paints the frame, then the text. The frame reads as raised normally and as sunken while the
 * pointer is over the pressed button; a disabled button uses the shadow colour for both edges.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for Button.
	/// </summary>
	public class APButtonText : APButton {

		/// <summary>
		/// Static, so one set of brushes serves every instance: a bright and a dim caption colour,
		/// the interior fill, and the shadow and highlight of the bevel.
		/// </summary>
		private static Brush m_brushTextHight	= new SolidBrush(Color.FromArgb(255,255,255));
		private static Brush m_brushTextLow		= new SolidBrush(Color.FromArgb(200,225,225));
		private static Brush m_brushBack		= new SolidBrush(Color.FromArgb( 80,180,160));
		private static Brush m_brushShadow		= new SolidBrush(Color.FromArgb( 60,140,120));
		private static Brush m_brushHight		= new SolidBrush(Color.FromArgb(120,255,255));

		/// <summary>
		/// Thickness of the edge strips and corner squares, and also the inset of the caption area;
		/// it starts at 4.
		/// </summary>
		private int m_nBorderSize;
		private CRuntimeFont.EFontSize m_nFontSize;

		public APButtonText() {

			m_nBorderSize = 4;
			m_nFontSize	  = CRuntimeFont.EFontSize.SizeLarge;

			InitializeComponent();
			InitializeComponentCustom();
		}

		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}

		void InitializeComponentCustom() {
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent() {
		}
		#endregion

		/// <summary>
		/// Text Size of button text
		/// </summary>
		[Description("Button Text Size")]
		[Browsable(true)]
		[Category("Appearance")]
		public CRuntimeFont.EFontSize FontSize {
			get {
				return m_nFontSize;
			}
			set {
				m_nFontSize = value;
			}
		}

		/// <summary>
		/// Border Size of button
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Button Border Size")]
		public int BorderSize {
			get {
				return m_nBorderSize;
			}
			set {
				m_nBorderSize = value;
			}
		}

		/// <summary>
		/// Paint button by concrete type
		/// </summary>
		protected override void PaintButton(bool bButtonDown, bool bMouseOver, Graphics graph) {
			Paint_LargeBox(bButtonDown, bMouseOver, graph);
			Paint_LargeText(bButtonDown, bMouseOver, graph);
		}

		void Paint_LargeBox(bool bButtonDown, bool bMouseOver, Graphics g) {

			// inside rectancle
			Brush brush = new SolidBrush(Parent.BackColor);
			// Corners are painted in the parent's BackColor, so Parent must be set when painting.
			// With Width 100, Height 40 and border 4, the corner squares sit at (0,0), (96,0),
			// (0,36) and (96,36), each 4 by 4.
			CDrawRectMulti drawBorderInside = new CDrawRectMulti(brush,4);
			drawBorderInside.AddRect(new Rectangle(0		   ,0			   ,m_nBorderSize,m_nBorderSize));
			drawBorderInside.AddRect(new Rectangle(Width -m_nBorderSize,0			   ,m_nBorderSize,m_nBorderSize));
			drawBorderInside.AddRect(new Rectangle(0		   ,Height-m_nBorderSize,m_nBorderSize,m_nBorderSize));
			drawBorderInside.AddRect(new Rectangle(Width -m_nBorderSize,Height-m_nBorderSize,m_nBorderSize,m_nBorderSize));
			drawBorderInside.Draw(g);
			brush.Dispose();

			// define brush
			Brush l_pLeftTop		= Enabled ? (bMouseOver && bButtonDown ? m_brushShadow : m_brushHight ) : m_brushShadow;
			// Highlight and shadow swap only when the pointer is over the button while it is
			// pressed; dragging off a held button shows it raised again.
			Brush l_pRightBottom	= Enabled ? (bMouseOver && bButtonDown ? m_brushHight  : m_brushShadow) : m_brushShadow;

			// create border rectangle
			CDrawRectMulti left_top		= new CDrawRectMulti(l_pLeftTop,2);
			// The strips run between the corners. For the same 100 by 40 button, top is
			// (4,0,92,4), left (0,4,4,32), right (96,4,4,32) and bottom (4,36,92,4).
			CDrawRectMulti right_bottom	= new CDrawRectMulti(l_pRightBottom,2);

			// add
			left_top.AddRect(new Rectangle(m_nBorderSize			,0				,Width -m_nBorderSize*2,m_nBorderSize));
			left_top.AddRect(new Rectangle(0						,m_nBorderSize	,m_nBorderSize,Height-m_nBorderSize*2));

			right_bottom.AddRect(new Rectangle(Width -m_nBorderSize	,m_nBorderSize	,m_nBorderSize,Height-m_nBorderSize*2));
			right_bottom.AddRect(new Rectangle(m_nBorderSize		,Height-m_nBorderSize	,Width -m_nBorderSize*2,m_nBorderSize));

			// draw
			left_top	.Draw(g);
			right_bottom.Draw(g);
		}

		void Paint_LargeText(bool bButtonDown, bool bMouseOver, Graphics g) {
			// Matches the inner edges of the strips: (4,4,92,32) for a 100 by 40 button with
			// border 4.
			Rectangle rctText	= new Rectangle(
				m_nBorderSize,
				m_nBorderSize,
				Width -m_nBorderSize*2,
				Height-m_nBorderSize*2);

			Brush pBrushText	= Enabled ? (bMouseOver ? m_brushTextHight : m_brushTextLow ) : m_brushShadow;

			g.FillRectangle(m_brushBack,rctText);
			// The offset comes after the fill, so only the caption moves, 2 pixels right and down,
			// to match the sunken frame.
			if(bButtonDown) {
				if(bMouseOver)
					rctText.Offset(2,2);
			}
			g.DrawString(Text,CRuntimeFont.Instance.GetFont(m_nFontSize),pBrushText,rctText,CRuntimeFont.Instance.GetAlignCenter());
		}
	}

}
