/*
 * A fixed help dialog showing a heading, a line inviting the user to contact support, the support
 * address as a link label, and a Close button that closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace AltaRex
{
	public class FormMainHelp : CBaseForm
	{
		Control.APLabel apLabel1;
		Control.APButtonText btnClose;
		Control.APLabel lblSupport;
		Control.APLinkLabel lblLinkSupport;
		private System.ComponentModel.Container components = null;
		
		public FormMainHelp()
		{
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
		
		private void InitializeComponent()
		{
			this.apLabel1 = new AltaRex.Control.APLabel();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.lblSupport = new AltaRex.Control.APLabel();
			this.lblLinkSupport = new AltaRex.Control.APLinkLabel();
			this.SuspendLayout();
			// 
			// apLabel1
			// 
			this.apLabel1.FontSize = CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.apLabel1.ForeColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.apLabel1.Location = new System.Drawing.Point(8, 8);
			this.apLabel1.Name = "apLabel1";
			this.apLabel1.Size = new System.Drawing.Size(224, 32);
			this.apLabel1.TabIndex = 0;
			this.apLabel1.Text = "You need help?";
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(248, 192);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 32);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblSupport
			// 
			this.lblSupport.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblSupport.ForeColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.lblSupport.Location = new System.Drawing.Point(8, 64);
			this.lblSupport.Name = "lblSupport";
			this.lblSupport.Size = new System.Drawing.Size(312, 24);
			this.lblSupport.TabIndex = 2;
			this.lblSupport.Text = "For any question or to report a problem, don't hesitate to contact Altarexs sup" +
				"port at :";
			// 
			// lblLinkSupport
			// 
			this.lblLinkSupport.Font = new System.Drawing.Font("04b11", 8F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
			this.lblLinkSupport.LinkArea = new System.Windows.Forms.LinkArea(0, 24);
			this.lblLinkSupport.Location = new System.Drawing.Point(144, 88);
			this.lblLinkSupport.Name = "lblLinkSupport";
			this.lblLinkSupport.Size = new System.Drawing.Size(176, 23);
			this.lblLinkSupport.TabIndex = 3;
			this.lblLinkSupport.TabStop = true;
			this.lblLinkSupport.Text = "help@spritetools.example";
			this.lblLinkSupport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormMainHelp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(338, 232);
			this.Controls.Add(this.lblLinkSupport);
			this.Controls.Add(this.lblSupport);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.apLabel1);
			this.Name = "FormMainHelp";
			this.Text = "Main Help";
			this.ResumeLayout(false);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
