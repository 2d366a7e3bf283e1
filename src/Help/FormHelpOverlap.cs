/*
 * Shows a fixed overlap tutorial. The constructor builds four pictures, loaded from the form's
 * embedded resources, and places each one beside the instruction label it illustrates. A close
 * button sits below them, and its Click handler closes the window. All layout is set once in
 * InitializeComponent and never changes afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Help
{
	/// <summary>
	/// Summary description for FormHelpOverlap.
	/// </summary>
	public class FormHelpOverlap : CBaseHelpForm
	{
		/// <summary>
		/// Each picture sits at x 312, level with its label. For example, imgOverlap2 and
		/// lblInstruction2 both start at y 128. imgOverlap3 is larger (128 by 152), has no border
		/// and starts at x 280.
		/// </summary>
		private System.Windows.Forms.PictureBox imgOverlap1;
		private System.Windows.Forms.PictureBox imgOverlap2;
		private System.Windows.Forms.PictureBox imgOverlap3;
		private System.Windows.Forms.PictureBox imgOverlap4;
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel lblInstruction1;
		private AltaRex.Control.APLabel lblInstruction2;
		private AltaRex.Control.APLabel lblInstruction3;
		private AltaRex.Control.APLabel lblInstruction4;
		private AltaRex.Control.APButtonText btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormHelpOverlap()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormHelpOverlap));
			this.imgOverlap1 = new System.Windows.Forms.PictureBox();
			this.imgOverlap2 = new System.Windows.Forms.PictureBox();
			this.imgOverlap3 = new System.Windows.Forms.PictureBox();
			this.imgOverlap4 = new System.Windows.Forms.PictureBox();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblInstruction1 = new AltaRex.Control.APLabel();
			this.lblInstruction2 = new AltaRex.Control.APLabel();
			this.lblInstruction3 = new AltaRex.Control.APLabel();
			this.lblInstruction4 = new AltaRex.Control.APLabel();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// imgOverlap1
			// 
			this.imgOverlap1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgOverlap1.Image = ((System.Drawing.Image)(resources.GetObject("imgOverlap1.Image")));
			this.imgOverlap1.Location = new System.Drawing.Point(312, 48);
			this.imgOverlap1.Name = "imgOverlap1";
			this.imgOverlap1.Size = new System.Drawing.Size(63, 75);
			this.imgOverlap1.TabIndex = 0;
			this.imgOverlap1.TabStop = false;
			// 
			// imgOverlap2
			// 
			this.imgOverlap2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgOverlap2.Image = ((System.Drawing.Image)(resources.GetObject("imgOverlap2.Image")));
			this.imgOverlap2.Location = new System.Drawing.Point(312, 128);
			this.imgOverlap2.Name = "imgOverlap2";
			this.imgOverlap2.Size = new System.Drawing.Size(63, 75);
			this.imgOverlap2.TabIndex = 1;
			this.imgOverlap2.TabStop = false;
			// 
			// imgOverlap3
			// 
			this.imgOverlap3.Image = ((System.Drawing.Image)(resources.GetObject("imgOverlap3.Image")));
			this.imgOverlap3.Location = new System.Drawing.Point(280, 208);
			this.imgOverlap3.Name = "imgOverlap3";
			this.imgOverlap3.Size = new System.Drawing.Size(128, 152);
			this.imgOverlap3.TabIndex = 2;
			this.imgOverlap3.TabStop = false;
			// 
			// imgOverlap4
			// 
			this.imgOverlap4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgOverlap4.Image = ((System.Drawing.Image)(resources.GetObject("imgOverlap4.Image")));
			this.imgOverlap4.Location = new System.Drawing.Point(312, 360);
			this.imgOverlap4.Name = "imgOverlap4";
			this.imgOverlap4.Size = new System.Drawing.Size(63, 75);
			this.imgOverlap4.TabIndex = 3;
			this.imgOverlap4.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(288, 32);
			this.lblTitle.TabIndex = 4;
			this.lblTitle.Text = "Overlap Tutorial";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInstruction1
			// 
			this.lblInstruction1.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblInstruction1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInstruction1.Location = new System.Drawing.Point(24, 48);
			this.lblInstruction1.Name = "lblInstruction1";
			this.lblInstruction1.Size = new System.Drawing.Size(288, 72);
			this.lblInstruction1.TabIndex = 5;
			this.lblInstruction1.Text = "Overlap is used to define the object isometric dimensional shape. Without overlap" +
				", all objects are flat tile and will be displayed one over the other.";
			this.lblInstruction1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInstruction2
			// 
			this.lblInstruction2.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblInstruction2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInstruction2.Location = new System.Drawing.Point(24, 128);
			this.lblInstruction2.Name = "lblInstruction2";
			this.lblInstruction2.Size = new System.Drawing.Size(288, 72);
			this.lblInstruction2.TabIndex = 6;
			this.lblInstruction2.Text = "To create the overlap, first move the baseline to the root of the object by drag" +
				" and drop.";
			this.lblInstruction2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInstruction3
			// 
			this.lblInstruction3.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblInstruction3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInstruction3.Location = new System.Drawing.Point(16, 208);
			this.lblInstruction3.Name = "lblInstruction3";
			this.lblInstruction3.Size = new System.Drawing.Size(264, 152);
			this.lblInstruction3.TabIndex = 7;
			this.lblInstruction3.Text = "Then, define each rows of the object that belong the to same plan as the baseline" +
				". In this example, the entire overlap of the tree is linked at his root.";
			this.lblInstruction3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInstruction4
			// 
			this.lblInstruction4.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblInstruction4.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInstruction4.Location = new System.Drawing.Point(16, 360);
			this.lblInstruction4.Name = "lblInstruction4";
			this.lblInstruction4.Size = new System.Drawing.Size(288, 72);
			this.lblInstruction4.TabIndex = 8;
			this.lblInstruction4.Text = "With correctly defined overlap, all objects can be precisely displayed in the rig" +
				"ht order.";
			this.lblInstruction4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(312, 440);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 32);
			this.btnClose.TabIndex = 9;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormHelpOverlap
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 478);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.lblInstruction4,
																		  this.lblInstruction3,
																		  this.lblInstruction2,
																		  this.lblInstruction1,
																		  this.lblTitle,
																		  this.imgOverlap4,
																		  this.imgOverlap3,
																		  this.imgOverlap2,
																		  this.imgOverlap1});
			this.Name = "FormHelpOverlap";
			this.Text = "Overlap Tutorial";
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
