/*
 * Shows pointer and pixel details for an image editor. It subscribes to the editor's
 * InfoBarChanged event and rebuilds two stored strings from each update, then invalidates so Paint
 * draws them. A coordinate of -1 on either axis clears both strings. Paint draws a white left and
 * bottom edge, then the two strings at fixed offsets.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using AltaRex;
using AltaRex.Control;

namespace AltaRex.Control
{
	public class APImageEditInfoBar : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		private string m_strInfoPos = "";
		private string m_strInfoColor = "";

		public APImageEditInfoBar()
		{
			InitializeComponent();

			InitializeComponentCustom();
		}

		public void RegImageEdit(APImageEdit ctrlImageEdit)
		{
			// Each call adds another subscription, so registering the same editor twice runs the
			// handler twice per update.
			ctrlImageEdit.InfoBarChanged += new APImageEdit.InfoBarChangedHandler(InfoBarChanged);
		}

		public void InfoBarChanged(int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, string strToolInfo)
		{
			if (nMouseX != -1 && nMouseY != -1)
			{
				m_strInfoPos = "Position : (" + nMouseX.ToString() + " , " + nMouseY.ToString() + ")";
				if (strToolInfo != null)
					m_strInfoPos += " " + strToolInfo;
				// A flag that is neither SOLID nor TRANS leaves the colour text from the previous
				// update unchanged.
				switch (CAPColor.CastFlag(f))
				{
					case CAPColor.EFLAG.SOLID:
						m_strInfoColor = "RGB Color : (" + r + " - " + g + " - " + b + ")";
						break;
					case CAPColor.EFLAG.TRANS:
						m_strInfoColor = "RGB Color : transparent pixel";
						break;
				}
			}
			else
			{
				m_strInfoPos = "";
				m_strInfoColor = "";
			}
			// Painting is deferred, and Paint reads the two stored strings.
			this.Invalidate();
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

		private void InitializeComponentCustom()
		{
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "APImageEditInfoBar";
			this.Size = new System.Drawing.Size(336, 16);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APImageEditInfoBar_Paint);

		}
		#endregion

		private void APImageEditInfoBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.DrawLine(Pens.White, 0, 0, 0, Height - 1);
			e.Graphics.DrawLine(Pens.White, 0, Height - 1, Width - 1, Height - 1);
			e.Graphics.DrawString(m_strInfoPos, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, 5, 2);
			// Colour text starts at x = 180, so a long position or tool string can run into it.
			e.Graphics.DrawString(m_strInfoColor, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, 180, 2);
		}

		public override Color BackColor 
		{ 
			get 
			{
				// While the control has a parent, the getter ignores any value given to the
				// setter.
				if (Parent == null)
					return base.BackColor;
				else
					return Parent.BackColor;
			} 
			set
			{
				base.BackColor = value;
			}
		}
	}
}
