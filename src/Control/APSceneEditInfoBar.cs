/*
 * Formats values from APSceneEdit's InfoBarChanged event into three cached strings, and the Paint
 * handler draws them at fixed x offsets. RegSceneEdit must be called first, or the bar stays
 * blank.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace AltaRex.Control
{
	public class APSceneEditInfoBar : System.Windows.Forms.UserControl
	{
		private string m_strTime              = "";
		private string m_strInfoPos           = "";
		private string m_strInfoIso           = "";


		private System.ComponentModel.Container components = null;

		public APSceneEditInfoBar()
		{
			//
			// Windows.Forms class composition를 위해 필요합니다.
			//
			InitializeComponent();
			InitializeComponentCustom();
		}
		// Scene Edit 와 연결한다.
		public void RegSceneEdit ( APSceneEdit ctrlSceneEdit )
		{
			ctrlSceneEdit.InfoBarChanged += new APSceneEdit.InfoBarChangedHandler ( InfoBarChanged );
		}
		public void InfoBarChanged ( int iTime, int nScreenX, int nScreenY, int nIsoX, int nIsoY )
		{
			m_strTime = "Displayed Time : " + FCToText.TimeToText ( iTime );

			// A -1 in either screen coordinate means there is no pointer position, so both
			// position strings are cleared.
			if ( nScreenX != -1 && nScreenY != -1 )
			{
				m_strInfoPos = "Position : Screen("+nScreenX.ToString()+" , "+nScreenY.ToString()+")" ;
				m_strInfoIso = "Isometric("+nIsoX.ToString()+" , "+nIsoY.ToString()+")" ;
			}
			else
			{
				m_strInfoPos = "";
				m_strInfoIso = "";
			}

			// The cached strings are drawn by the Paint handler, not here.
			Invalidate();

		}
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		private void InitializeComponentCustom()
		{

		}
		private void InitializeComponent()
		{
			this.Name = "APImageSceneInfoBar";
			this.Size = new System.Drawing.Size(336, 16);
			this.Paint += new System.Windows.Forms.PaintEventHandler(APImageEditInfoBar_Paint);

		}

		private void APImageEditInfoBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {

			// Only the left and bottom edges are drawn, inset by one pixel so they stay visible.
			e.Graphics.DrawLine ( Pens.White, 0, 0, 0, Height-1 );
			e.Graphics.DrawLine ( Pens.White, 0, Height-1, Width-1, Height-1 );
			e.Graphics.DrawString ( m_strTime, CRuntimeFont.Instance.GetFontPixelMedium(), Brushes.Red, 5, 2 );
			e.Graphics.DrawString ( m_strInfoIso, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, 150, 2 );
			e.Graphics.DrawString ( m_strInfoPos, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, 250, 2 );
		}

		public override Color BackColor 
		{
			get
			{
				// A stored colour is used only while the control has no parent.
				if ( Parent ==null )
				{
					return base.BackColor;
				}
				else
				{
					return Parent.BackColor;
				}
			}
			set
			{
				base.BackColor = value;
			}
		}

		
	}
}
