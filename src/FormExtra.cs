/*
 * Shows a scrollable dialog that stacks the extra controls passed to its constructor in one
 * column, with the Close button below the last one. Each control is framed by a rectangle drawn by
 * m_drawRect during Paint, 4 pixels outside its bounds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using AltaRex.Control;

namespace AltaRex {
	/// <summary>
	/// Get extra commands from compo dlls
	/// </summary>
	public class FormExtra : CBaseForm {

		//*** controls

		private APButtonText btnClose;					// close

		//*** vars

		System.Windows.Forms.Control[]	m_arrControlExtra;

		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Draws the frames in LightSkyBlue, with 4 passed as its first argument.
        /// </summary>
        private CDrawRectLarge m_drawRect;

        public FormExtra(System.Windows.Forms.Control[] arrControlExtra) {
			m_drawRect = new CDrawRectLarge(4, Brushes.LightSkyBlue, null, this);

			m_arrControlExtra = arrControlExtra;

			InitializeComponent();

			CreateControlExtra(m_arrControlExtra);
		}

		/// <summary>
		/// Stacks the controls from y = 6 with 12 pixels between them. For example, heights 20 and
		/// 30 put them at 6 and 38, and the Close button at 80.
		/// </summary>
		private void CreateControlExtra(System.Windows.Forms.Control[] arrCtrl) {
			int	nTop;

			nTop = 6;

			for (int i = 0 ; i < arrCtrl.Length ; i++) {
				System.Windows.Forms.Control ctrl = arrCtrl[i];

				// set the location
				ctrl.Location = new Point(6,nTop);

				nTop += ctrl.Height + 12;

				Controls.Add(ctrl);
			}

			btnClose.Location = new Point(btnClose.Location.X, nTop);

		}

		protected override void Dispose( bool disposing ) {
			if( disposing )	{
				if (components != null)	{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.BorderSize = 4;
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(288, 440);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 32);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormExtra
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.AutoScrollMargin = new System.Drawing.Size(0, 10);
			this.ClientSize = new System.Drawing.Size(377, 480);
			this.Controls.Add(this.btnClose);
			this.Name = "FormExtra";
			this.Text = "Extra Commands";
			this.Activated += new System.EventHandler(this.FormExtra_Activated);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormCompoExtra_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		#region form event

		/// <summary>
		/// Scrolls back to the top each time the form is activated.
		/// </summary>
		private void FormExtra_Activated(object sender, System.EventArgs e)
		{
			AutoScrollPosition = new Point(0, 0);
		}

		/// <summary>
		/// The frame rectangle grows each control's bounds by 4 pixels on every side, so it
		/// surrounds the control.
		/// </summary>
		private void FormCompoExtra_Paint(object sender, PaintEventArgs e) {
			Rectangle rect;

			if (m_arrControlExtra == null)
				return;

			// show black boxes
			for (int i = 0 ; i < m_arrControlExtra.Length ; i++) {
				System.Windows.Forms.Control ctrl = m_arrControlExtra[i];

				// build rect
				rect = new Rectangle(ctrl.Left-4, ctrl.Top-4, ctrl.Width+8, ctrl.Height+8);

				// draw rect
				m_drawRect.Draw(rect, e.Graphics);
			}
		}
		#endregion

		#region button events

		private void btnClose_Click(object sender, System.EventArgs e) {
			// Closing through the button always reports Cancel to the caller.
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
	}
}
