/*
 * Shows static help text on animation sequences: a general explanation, then bold headings for
 * default and custom sequences, each followed by its text. A close button sits at the bottom.
 * Everything is laid out once in InitializeComponent, and the only behaviour is the button's Click
 * handler, which closes the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Help
{
	/// <summary>
	/// Summary description for FormHelpSequence.
	/// </summary>
	public class FormHelpSequence : CBaseHelpForm
	{
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel lblText1;
		private AltaRex.Control.APLabel lblDefault;
		private AltaRex.Control.APLabel lblTextDefault;
		/// <summary>
		/// Holds the custom-sequence text, placed at y 264, under the lblCustom heading at y 240.
		/// </summary>
		private AltaRex.Control.APLabel apLabel1;
		private AltaRex.Control.APLabel lblCustom;
		private AltaRex.Control.APButtonText btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public FormHelpSequence()
		{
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
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblText1 = new AltaRex.Control.APLabel();
			this.lblDefault = new AltaRex.Control.APLabel();
			this.lblTextDefault = new AltaRex.Control.APLabel();
			this.apLabel1 = new AltaRex.Control.APLabel();
			this.lblCustom = new AltaRex.Control.APLabel();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(240, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Animation Sequence Help";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblText1
			// 
			this.lblText1.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblText1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblText1.Location = new System.Drawing.Point(24, 48);
			this.lblText1.Name = "lblText1";
			this.lblText1.Size = new System.Drawing.Size(296, 88);
			this.lblText1.TabIndex = 1;
			this.lblText1.Text = "An Animation Sequence is a set of image frame. Each sequence represent a particul" +
				"ar animation. There is no link between all the sequence. In the movie editor, yo" +
				"u can select to execute any sequence of a component to display a particular acti" +
				"on.";
			// 
			// lblDefault
			// 
			this.lblDefault.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblDefault.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDefault.Location = new System.Drawing.Point(24, 144);
			this.lblDefault.Name = "lblDefault";
			this.lblDefault.Size = new System.Drawing.Size(144, 24);
			this.lblDefault.TabIndex = 2;
			this.lblDefault.Text = "Default Sequence :";
			this.lblDefault.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTextDefault
			// 
			this.lblTextDefault.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblTextDefault.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTextDefault.Location = new System.Drawing.Point(40, 168);
			this.lblTextDefault.Name = "lblTextDefault";
			this.lblTextDefault.Size = new System.Drawing.Size(280, 64);
			this.lblTextDefault.TabIndex = 3;
			this.lblTextDefault.Text = "When a component is created, some default sequence are automatitly inserted. Thos" +
				"e sequences are used when you move the component in the movie editor.";
			// 
			// apLabel1
			// 
			this.apLabel1.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.apLabel1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.apLabel1.Location = new System.Drawing.Point(40, 264);
			this.apLabel1.Name = "apLabel1";
			this.apLabel1.Size = new System.Drawing.Size(280, 72);
			this.apLabel1.TabIndex = 5;
			this.apLabel1.Text = "In addition to default sequences, you can add your own animation sequences. For e" +
				"xample, you can create a animation sequence for a character who is shaking hand," +
				" or for a car which opens his doors. You can give any name you want to your cust" +
				"om sequence.";
			// 
			// lblCustom
			// 
			this.lblCustom.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblCustom.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblCustom.Location = new System.Drawing.Point(24, 240);
			this.lblCustom.Name = "lblCustom";
			this.lblCustom.Size = new System.Drawing.Size(144, 24);
			this.lblCustom.TabIndex = 4;
			this.lblCustom.Text = "Custom Sequence :";
			this.lblCustom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(232, 344);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 32);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormHelpSequence
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 382);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.apLabel1,
																		  this.lblCustom,
																		  this.lblTextDefault,
																		  this.lblDefault,
																		  this.lblText1,
																		  this.lblTitle});
			this.Name = "FormHelpSequence";
			this.Text = "FormHelpSequence";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Wired to btnClose.Click in InitializeComponent.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
