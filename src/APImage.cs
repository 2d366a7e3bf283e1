/*
 * A Windows Forms control that paints one image on its surface, either at the top-left corner,
 * centred, or repeated in a single row or column. Setting the image or the display mode stores the
 * value and calls Invalidate, so the Paint handler wired up in InitializeComponent redraws with
 * the new settings. While no image is set, the handler draws nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex
{
	/// <summary>
	/// APImage の概の説明です。
	/// </summary>
	public class APImage : System.Windows.Forms.Control
	{
		/// <summary>
		/// The image to draw. Null means the Paint handler returns at once.
		/// </summary>
		private System.Drawing.Image	m_img;
		private System.ComponentModel.Container components = null;

		public APImage()
		{
			m_img = null;
			// Defaults to drawing the image unscaled at the top-left corner.
			m_nDisplayType = EImageDisplayType.SIMPLE;
			SetStyle( ControlStyles.ResizeRedraw, true );

			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		private void InitializeComponent()
		{
			this.Paint += new PaintEventHandler(APImage_Paint);
		}
		#endregion

		[	CategoryAttribute("Appearance"),
			BrowsableAttribute(true),
		 	DescriptionAttribute("Image Show")	]
		public Image ImageShow
		{
			get { return m_img; }
			set { m_img = value; Invalidate(); }
		}

		public enum EImageDisplayType	{ SIMPLE, CENTER, TILED_HORIZONTAL, TILED_VERTICAL, TILED, STRECH };
		private	EImageDisplayType	m_nDisplayType;

		[	CategoryAttribute("Appearance"),
			BrowsableAttribute(true),
			DescriptionAttribute("Image Display Type")	]
		public EImageDisplayType ImageDisplayType
		{
			get { return m_nDisplayType; }
			set { m_nDisplayType = value; Invalidate(); }
		}

		private void APImage_Paint(object sender, PaintEventArgs e)
		{
			if( m_img == null )
			{
				return;
			}

			switch( m_nDisplayType )
			{
			case EImageDisplayType.SIMPLE:			DrawSimple( m_img, e.Graphics ); break;
			case EImageDisplayType.CENTER:			DrawCenter( m_img, e.Graphics ); break;
			case EImageDisplayType.TILED_HORIZONTAL:DrawTiledHor( m_img, e.Graphics ); break;
			case EImageDisplayType.TILED_VERTICAL:	DrawTiledVer( m_img, e.Graphics ); break;
			}
		}

		private void DrawSimple( Image img, Graphics graph )
		{
			graph.DrawImageUnscaled( img, 0, 0 );
		}

		private void DrawCenter( Image img, Graphics graph )
		{
			// Offsets are integer halves of the spare space. A 100-wide control with a 30-wide
			// image gives x = 35. A larger image gives a negative offset and is clipped on both
			// sides.
			graph.DrawImageUnscaled( img, ( Width - img.Width ) / 2, ( Height - img.Height ) / 2 );
		}

		private void DrawTiledHor( Image img, Graphics graph )
		{
			// The row is centred vertically. Tiles start at x = 0 and step by the image width
			// while x is inside the control, so the last tile may be cut off. For example, width
			// 100 with a 30-wide image draws at 0, 30, 60 and 90.
			int	nY = ( Height - img.Height ) / 2;

			for( int nX = 0; nX < Width; nX += img.Width )
			{
				graph.DrawImageUnscaled( img, nX, nY );
			}
		}

		private void DrawTiledVer( Image img, Graphics graph )
		{
			// This is the horizontal case turned on its side: one centred column stepping by the
			// image height from y = 0.
			int	nX = ( Width - img.Width ) / 2;

			for( int nY = 0; nY < Height; nY += img.Height )
			{
				graph.DrawImageUnscaled( img, nX, nY );
			}
		}
	}
}
