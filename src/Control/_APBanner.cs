/*
 * Draws a fixed banner panel: on each paint it writes two right-aligned lines of white text near
 * the right edge and outlines the control in black.
 */
using System.Drawing;

namespace AltaRex.Control
{
	/// <summary>
	/// Banner
	/// </summary>
	public class _APBanner : APBackPixel
	{
		private System.ComponentModel.Container components = null;

		public _APBanner() : base( 4 , CBaseForm.COLOR_BASEFORM , 100)
		{			
			InitializeComponent();
		}

		#region Dispose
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
		#endregion

		#region Initialize Conponent
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();

			this.Paint += new System.Windows.Forms.PaintEventHandler(this._APBanner_Paint);
		}

		private void _APBanner_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Both lines are anchored at Width-5 with right alignment, so the text stays five
			// pixels from the right edge when the control is resized; the second line sits 7
			// pixels lower.
			e.Graphics.DrawString( "Anim" , CRuntimeFont.Instance.GetFontPixelMedium() , Brushes.White , Width-5 , 8 , CRuntimeFont.Instance.GetAlignRight() );
			e.Graphics.DrawString( "Pixels" , CRuntimeFont.Instance.GetFontPixelMedium() , Brushes.White , Width-5 , 15 , CRuntimeFont.Instance.GetAlignRight() );

			// Width-1 and Height-1 keep the outline's right and bottom edges inside the control's
			// drawable area.
			e.Graphics.DrawRectangle( Pens.Black , 0 , 0 , Width-1 , Height-1 );
		}

		#endregion
	}
}
