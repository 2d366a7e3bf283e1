/*
 * An abstract custom-drawn button base class that turns mouse events into two state flags: pressed
 * and hovered. Each mouse handler updates a flag and calls Invalidate, so OnPaint later redraws
 * through the subclass's PaintButton with the current state. While the mouse is captured,
 * MouseMove hit-tests the pointer against the client area to keep the hover flag accurate.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	public abstract class APButton : System.Windows.Forms.Control
	{
		bool m_bButtonDown;
		bool m_bMouseOver;

		public APButton()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			
			InitializeComponentCustom();

			m_bButtonDown = false;
			m_bMouseOver = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponentCustom()
		{
			// UserPaint and AllPaintingInWmPaint send all drawing through OnPaint. Opaque skips
			// background painting, so every PaintButton implementation must cover the whole client
			// area.
			SetStyle(ControlStyles.UserPaint, true); 
			SetStyle(ControlStyles.AllPaintingInWmPaint, true); 
			SetStyle(ControlStyles.Opaque, true); 
		}

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.APButton_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.APButton_MouseMove);
			this.MouseLeave += new System.EventHandler(this.APButton_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.APButton_MouseDown);
			this.MouseEnter += new System.EventHandler(this.APButton_MouseEnter);

		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			this.PaintButton(m_bButtonDown, m_bMouseOver, e.Graphics);
		}

		private void APButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_bButtonDown = true;
			Invalidate();
		}

		private void APButton_MouseEnter(object sender, System.EventArgs e)
		{
			m_bMouseOver = true;
			Invalidate();
		}

		private void APButton_MouseLeave(object sender, System.EventArgs e)
		{
			m_bMouseOver = false;
			Invalidate();	
		}

		private void APButton_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Hover is re-tested only while the mouse is captured. For example, dragging outside
			// the bounds with the button held sets m_bMouseOver to false while m_bButtonDown stays
			// true.
			if (Capture)
			{
				bool bMoOver = ClientRectangle.Contains(new Point(e.X, e.Y));
				if (bMoOver != m_bMouseOver)
				{
					m_bMouseOver = bMoOver;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The pressed state is cleared on any mouse-up, wherever the pointer is.
		/// </summary>
		private void APButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_bButtonDown = false;
			Invalidate();
		}


		/// <summary>
		/// Subclasses draw every state combination here, using the Graphics object supplied by
		/// OnPaint.
		/// </summary>
		protected abstract void PaintButton(bool bButtonDown, bool bMouseOver, Graphics graph);
	}
}
