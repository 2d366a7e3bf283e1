/*
 * Provides one floating, always-on-top zoom window for the whole application. ShowZoom creates the
 * window when needed, shows it if it is not yet created, and points its APZoom control at the
 * given control. Loading starts the zoom control's update thread, and closing stops it. Once
 * closed, ZoomClosed clears the shared instance so the next ShowZoom builds a new form. Resizing
 * keeps the buttons along the bottom edge and lets the zoom view fill the rest.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AltaRex.ControlGeneric;
using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormZoom.
	/// </summary>
	public class FormZoom : CBaseForm
	{
		private AltaRex.ControlGeneric.APZoom ctrlZoom;
		private AltaRex.Control.APButtonImage btnZoomOut;
		private AltaRex.Control.APButtonImage btnZoomIn;
		private AltaRex.Control.APButtonText btnClose;

		private System.ComponentModel.Container components = null;


		/// <summary>
		/// The only instance; it is null before the first ShowZoom and again after the window
		/// closes.
		/// </summary>
		private static FormZoom	m_instance = null;


		private FormZoom()
		{
			InitializeComponent();
		}

		//	static method
		public static void ShowZoom( System.Windows.Forms.Control ctrlZoom )
		{
			if ( m_instance == null )
			{
				m_instance = new FormZoom();
			}

			// Created is false only before the first Show, so later calls just retarget the zoom
			// without showing the window again.
			if ( !m_instance.Created )
			{
				m_instance.Show();
			}

			m_instance.SetCtrlZoom( ctrlZoom );
		}

		public static void CloseZoom()
		{
			if ( m_instance != null )
			{
				if ( m_instance.Created )
				{
					m_instance.Close();
				}
			}
		}

		private void SetCtrlZoom( System.Windows.Forms.Control ctrl )
		{
			ctrlZoom.SetCtrlZoom( ctrl );
		}

		/// <summary>
		/// Runs from the Closed event, because a closed modeless form is disposed and cannot be
		/// shown again.
		/// </summary>
		private static void ZoomClosed()
		{
			m_instance = null;
		}

		private void ResizeChildControl()
		{
			Size formSize = this.ClientSize;

			// Keeps an 8-pixel margin; with the design size 208x142, Close goes to (112, 94) and
			// the zoom view becomes 192x78.
			btnClose.Location = new Point( formSize.Width - btnClose.Width - 8, formSize.Height - btnClose.Height - 8 );
			btnZoomOut.Top = formSize.Height - btnZoomOut.Height - 8;
			btnZoomIn.Top = formSize.Height - btnZoomIn.Height - 8;

			ctrlZoom.Size = new Size( formSize.Width - 8 - 8, btnClose.Top - 8 - 8 );
		}

		#region Region Dispose()

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Region InitializeComponent()

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormZoom));
			this.ctrlZoom = new APZoom();
			this.btnZoomOut = new AltaRex.Control.APButtonImage();
			this.btnZoomIn = new AltaRex.Control.APButtonImage();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// ctrlZoom
			// 
			this.ctrlZoom.Location = new System.Drawing.Point(8, 8);
			this.ctrlZoom.Name = "ctrlZoom";
			this.ctrlZoom.Size = new System.Drawing.Size(192, 80);
			this.ctrlZoom.TabIndex = 0;
			// 
			// btnZoomOut
			// 
			this.btnZoomOut.BorderSize = 4;
			this.btnZoomOut.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.ButtonImage")));
			this.btnZoomOut.Location = new System.Drawing.Point(8, 96);
			this.btnZoomOut.Name = "btnZoomOut";
			this.btnZoomOut.Size = new System.Drawing.Size(40, 40);
			this.btnZoomOut.TabIndex = 1;
			this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
			// 
			// btnZoomIn
			// 
			this.btnZoomIn.BorderSize = 4;
			this.btnZoomIn.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.ButtonImage")));
			this.btnZoomIn.Location = new System.Drawing.Point(56, 96);
			this.btnZoomIn.Name = "btnZoomIn";
			this.btnZoomIn.Size = new System.Drawing.Size(40, 40);
			this.btnZoomIn.TabIndex = 2;
			this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(112, 96);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 40);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormZoom
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(208, 142);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnZoomIn);
			this.Controls.Add(this.btnZoomOut);
			this.Controls.Add(this.ctrlZoom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MaximumSize = new System.Drawing.Size(400, 400);
			this.MinimumSize = new System.Drawing.Size(216, 176);
			this.Name = "FormZoom";
			this.Text = "Zoom";
			this.TopMost = true;
			this.Resize += new System.EventHandler(this.FormZoom_Resize);
			this.Load += new System.EventHandler(this.FormZoom_Load);
			this.Closed += new System.EventHandler(this.FormZoom_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormZoom_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		#region	Form event
		private void FormZoom_Load(object sender, System.EventArgs e)
		{
			ctrlZoom.StartUpdateThread();
		}

		private void FormZoom_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The update thread is stopped before the window and its controls are torn down.
			ctrlZoom.StopUpdateThread();

		}

		private void FormZoom_Closed(object sender, System.EventArgs e)
		{
			ZoomClosed();
		}

		private void FormZoom_Resize(object sender, System.EventArgs e)
		{
			ResizeChildControl();
		}
		#endregion
		#region	Control event
		private void btnZoomOut_Click(object sender, System.EventArgs e)
		{
			ctrlZoom.ZoomOut();
		}

		private void btnZoomIn_Click(object sender, System.EventArgs e)
		{
			ctrlZoom.ZoomIn();
		}


		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion
	}
}
