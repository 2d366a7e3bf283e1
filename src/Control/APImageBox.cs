/*
 * A user control that shows a CAPImage centred on a dark grey surface, inside a dotted white
 * border. SetImage keeps the image and prepares an off-screen 32-bit ARGB bitmap of the same size.
 * Each paint copies the image into that bitmap through PasteTo, draws the bitmap centred, then
 * draws the border and fills the area outside it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	public class APImageBox : System.Windows.Forms.UserControl
	{
		private CAPImage	m_img;
		private Bitmap		m_bitmapBuf;
		private Pen			m_penBorder;
		private Brush		m_brushBack;

		private System.ComponentModel.Container components = null;

		public APImageBox()
		{
			m_img = null;
			m_bitmapBuf = null;
			// A Percent50 hatch in white turns the one-pixel border into a dotted line.
			using( HatchBrush brushHatch = new HatchBrush(HatchStyle.Percent50, Color.White) )
			{
				m_penBorder = new Pen(brushHatch, 1.0F);
			}
			m_brushBack = new SolidBrush(Color.DarkGray);

			InitializeComponent();
			InitializeComponentCustom();
		}

		public void SetImage( CAPImage img )
		{
			m_img = img;
			// The buffer is rebuilt only when the size changes, because CreateBlankBitmap hands
			// back the current buffer when its width and height already match.
			Bitmap bitmapOld = m_bitmapBuf;
			m_bitmapBuf = ( m_img != null ) ? CreateBlankBitmap( m_img.GetSizeX(), m_img.GetSizeY() ) : null;
			if( ( bitmapOld != null ) && ( bitmapOld != m_bitmapBuf ) )
			{
				bitmapOld.Dispose();
			}
			Invalidate();
		}

		private Bitmap CreateBlankBitmap( int nX, int nY )
		{
			if( ( m_bitmapBuf != null ) && ( m_bitmapBuf.Width == nX ) && ( m_bitmapBuf.Height == nY ) )
			{
				return ( m_bitmapBuf );
			}
			Bitmap bitmap = new Bitmap( nX, nY, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			for( int y = 0; y < nY; y++ )
			{
				for( int x = 0; x < nX; x++ )
				{
					bitmap.SetPixel( x, y, Color.DarkGray );
				}
			}
			return ( bitmap );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				m_penBorder.Dispose();
				m_brushBack.Dispose();
				if( m_bitmapBuf != null )
				{
					m_bitmapBuf.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponentCustom()
		{
			// With Opaque set, the framework skips erasing the background, so the Paint handler
			// must cover the whole client area itself.
			SetStyle( ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true );
		}

		#region コンポーネント デザイナで生成されたコード 
		private void InitializeComponent()
		{
			this.Name = "APImageBox";
			this.BackColor = Color.Gray;
			this.Paint += new PaintEventHandler(APImageBox_Paint);
		}
		#endregion

		private void APImageBox_Paint( object sender, PaintEventArgs e )
		{
			if( m_img != null )
			{
				// Example: a 200×150 control with a 32×32 image gives corners (84, 59) and (115,
				// 90), both inclusive.
				int		nX1 = ( Width - m_bitmapBuf.Width ) / 2;
				int		nY1 = ( Height- m_bitmapBuf.Height ) / 2;
				int		nX2 = nX1 + m_bitmapBuf.Width - 1;
				int		nY2 = nY1 + m_bitmapBuf.Height - 1;

				// The buffer is refreshed from the image on every paint, so changes to the image
				// show on the next Invalidate.
				m_img.PasteTo( m_bitmapBuf, Color.Gray );

				e.Graphics.DrawImage( m_bitmapBuf, nX1, nY1 );

				Draw_BackBorder( nX1, nY1, nX2, nY2, e.Graphics ); 
			}
			else
			{
				e.Graphics.FillRectangle( m_brushBack, ClientRectangle );
			}
		}

		private void Draw_BackBorder( int nX1, int nY1, int nX2, int nY2, Graphics graph )
		{
			// The border sits one pixel outside the picture on every side. With the example
			// corners it runs from x = 83 to x = 116.
			graph.DrawRectangle( m_penBorder, nX1 - 1, nY1 - 1, nX2 - nX1 + 2, nY2 - nY1 + 2 );

			// Each strip fills from the control edge up to the border and is skipped when there is
			// no gap to fill.
			if( nX1 > 1 )
			{
				graph.FillRectangle( m_brushBack, 0, 0, nX1 - 1, Height );
			}
			if( nX2 + 2 < Width )
			{
				graph.FillRectangle( m_brushBack, nX2 + 2, 0, Width - nX2 - 2, Height );
			}
			if( nY1 > 1 )
			{
				graph.FillRectangle( m_brushBack, nX1 - 1, 0, nX2 + 1, nY1 - 1 );
			}
			if( nY2 + 2 < Height )
			{
				graph.FillRectangle( m_brushBack, nX1 - 1, nY2 + 2, nX2 + 1, Height - nY2 - 2 );
			}
		}
	}
}
