/*
 * A selectable option control that paints its icon inside a frame, light-sky-blue normally and
 * yellow when IsSelected() is true. Setting OptionImage stores the icon and builds a second copy
 * through FCMiscGraph.AlphaBlend, which is drawn while the mouse is over the control. MouseEnter
 * and MouseLeave flip m_bMouseOver and invalidate, so the next Paint picks the matching image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	public class APSelectOptionImg : AltaRex.Control.APSelectOption
	{
		private bool m_bMouseOver;

		private CDrawRectLarge m_drawRect;
		private CDrawRectLarge m_drawRectSel;

		private Image m_imgIcon = null;
		private Image m_imgIconHigh = null;

		private System.ComponentModel.Container components = null;

		public APSelectOptionImg()
		{
			this.m_bMouseOver=false;
						
			this.m_drawRect = new CDrawRectLarge(4,Brushes.LightSkyBlue, null, null);
			this.m_drawRectSel = new CDrawRectLarge(4, Brushes.Yellow, null, null);

			InitializeComponent();
			InitializeComponentCustom();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Only the derived highlight copy is disposed here, because this control created
				// it; m_imgIcon holds whatever image was assigned and is left alone.
				if(m_imgIconHigh != null)
				{
					m_imgIconHigh.Dispose();
					m_imgIconHigh = null;
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponentCustom()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		private void InitializeComponent()
		{ 
			this.Name="APSelectOptionImg";

			this.Paint += new PaintEventHandler(this.APSelectOption_Paint);
			this.MouseEnter += new EventHandler(this.APSelectOptionImg_MouseEnter);
			this.MouseLeave += new EventHandler(this.APSelectOptionImg_MouseLeave);
		}

		#region Properties
		[Category("Appearance"),Browsable(true), Description("Option Icone.")]
		public Image OptionImage
		{
			get 
			{
				return this.m_imgIcon;
			}

			set 
			{ 
				this.m_imgIcon = value; 
				// The previous highlight copy is disposed before it is replaced, and a null icon
				// leaves a null copy.
				if(this.m_imgIconHigh != null)
					this.m_imgIconHigh.Dispose();
				this.m_imgIconHigh = ((this.m_imgIcon != null)?FCMiscGraph.AlphaBlend(this.m_imgIcon, 255, 255,255, 50):null);
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[Description("Button Border Size")]
		public int BorderSize
		{
			get { return this.m_drawRect.GetBorderWidth(); }
			set 
			{ 
				m_drawRect.SetBorderWidth(value); 
				m_drawRectSel.SetBorderWidth(value);
			}
		}
		#endregion
		private void APSelectOption_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// With no icon, Paint returns before drawing anything, so even the frame is missing.
			if(m_imgIcon == null)
				return;

			CDrawRectLarge drawRect = (IsSelected()?m_drawRectSel:m_drawRect);

			drawRect.Draw(0, 0, this.Width, this.Height, this.Parent, e.Graphics);
			// The icon is offset by the frame's border width so it sits inside the frame;
			// BorderSize sets both frames, so the offset is the same either way.
			e.Graphics.DrawImage((this.m_bMouseOver?this.m_imgIconHigh:m_imgIcon), drawRect.GetBorderWidth(), drawRect.GetBorderWidth());
		}

		private void APSelectOptionImg_MouseEnter(object sender, System.EventArgs e)
		{
			this.m_bMouseOver = true;
			this.Invalidate();
		}

		private void APSelectOptionImg_MouseLeave(object sender, System.EventArgs e)
		{
			this.m_bMouseOver = false;
			this.Invalidate();
		}
	}
}
