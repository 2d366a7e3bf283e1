/*
 * Draws a bin icon inside a border that lights up while another control drags something over it. A
 * static reference to the most recently constructed bin lets other controls call MouseOverExternal
 * with their own mouse coordinates. The bin converts those coordinates to its top-level control's
 * client space and tests which child lies under the point. It keeps the result as a hover flag and
 * repaints only when the flag changes, and painting swaps in a blended copy of the icon and a
 * yellow border while the flag is set.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APBin.
	/// </summary>
	public class APBin : System.Windows.Forms.Control
	{
		public APBin()
		{
			// Every new bin replaces the static instance, so the static calls reach only the bin
			// constructed last.
			m_instance = this;

			// pen
			m_penNormal = new Pen( Brushes.LightSkyBlue, 3);
			// Both pens are 3 px wide: sky blue for the normal state and yellow while hovering.
			m_penSel = new Pen( Brushes.Yellow, 3);
					
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				m_penNormal.Dispose();
				m_penSel.Dispose();
				if( m_instance == this)
				{
					m_instance = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APSelectOption_Paint);
		}
		#endregion

		/// <summary>
		/// Setting the image also builds the blended hover copy, once per assignment rather than on
		/// every paint. Assigning null clears both images.
		/// </summary>
		[
			DescriptionAttribute("Bin Icon."), 
			BrowsableAttribute(true),
			CategoryAttribute("Appearance")
		]
		public Image BinImage
		{
			get { return m_imgIcon;}
			set 
			{ 
				m_imgIcon = value; 

				m_imgIconHigh = null;
				if( m_imgIcon != null)
				{
					m_imgIconHigh = FCMiscGraph.AlphaBlend( m_imgIcon, 255, 255, 255, 50);
				}
			}
		}

		//-------------------------------------
		//  Draw
		//-------------------------------------

		private void APSelectOption_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

			// image
			if( m_imgIcon != null)
			{
				// The hover state is read from this bin's own flag.
				e.Graphics.DrawImage( (IsDropOverPr()) ? m_imgIconHigh : m_imgIcon, 0, 0);
			}

			// border
			e.Graphics.DrawRectangle( (IsDropOverPr()) ? m_penSel : m_penNormal , 0, 0, Width - 1, Height - 1); 
		}

		//-------------------------------------
		//  External Mouse Over Handling
		//-------------------------------------

		public static bool MouseOverExternal( System.Windows.Forms.Control ctrlExt, MouseEventArgs e)
		{
			// If no bin exists, the call reports false and does nothing else.
			if( m_instance == null)
			{
				return false;
			}

			return m_instance.MouseOverExternalPr( ctrlExt, e);
		}
		private bool MouseOverExternalPr( System.Windows.Forms.Control ctrlExt, MouseEventArgs e)
		{
			// check mouse point is over me, with external control's coorinate
			Point ptScreen = TopLevelControl.PointToClient( ctrlExt.PointToScreen( new Point( e.X, e.Y)));
			// GetChildAtPoint returns only direct children of the top-level control, so a match
			// requires the bin to be one of them.
			System.Windows.Forms.Control ctrlChild = TopLevelControl.GetChildAtPoint( ptScreen);
			bool bOver = (ctrlChild == this);

			SetDropOver( bOver);
			
			// return true if dnd mouse is over me
			return bOver;
		}
		private bool IsDropOverPr()
		{
			return m_bDropOver;
		}
		private void SetDropOver( bool bDropOver)
		{
			// Invalidating only when the flag changes avoids a repaint on every mouse move.
			if( m_bDropOver != bDropOver)
			{
				m_bDropOver = bDropOver;
				Invalidate();
			}
		}
		

		//---------------------------------------------
		//  Static and members
		//---------------------------------------------

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Static side instance
		private static APBin m_instance = null;

        // pen
		private Pen m_penNormal;
		private Pen m_penSel;

		// hover flag
		private bool m_bDropOver = false;

		// icon
		private Image m_imgIcon = null;
		private Image m_imgIconHigh = null;
	}
}
