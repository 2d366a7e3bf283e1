using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace AltaRex.Control
{
	/// <summary>
	/// メインに表示するスプライトと文字による飾り
	/// </summary>
	public class APMainLogo : APBackPixel
	{
		private const int	PIXEL_SZ	= 20;
		
		private System.ComponentModel.Container components = null;

		public APMainLogo() : base(PIXEL_SZ, CBaseForm.COLOR_BASEFORM, 100)
		{
			// 
			// required by the Windows.Forms Designer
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
			}
			base.Dispose( disposing );
		}

		#region Designer
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APMainLogo_Paint);
		}
		#endregion

		#region event handler
		private void APMainLogo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawText(e.Graphics);
		}
		#endregion

		#region private method
		private void DrawText(Graphics graph)
		{
			graph.DrawString("Anim", 
				CRuntimeFont.Instance.GetFontPixelXLarge(),
				Brushes.White,
				new Rectangle(0, 15, Width, 40),
				CRuntimeFont.Instance.GetAlignRight());
			graph.DrawString("Pixels", 
				CRuntimeFont.Instance.GetFontPixelXLarge(),
				Brushes.White,
				new Rectangle(0, 40, Width, 65),
				CRuntimeFont.Instance.GetAlignRight());
		}
		#endregion
	}
}
