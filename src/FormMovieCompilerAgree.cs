using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormMovieCompilerAgree.
	/// </summary>
	public class FormMovieCompilerAgree : CBaseForm
	{
		//-- Variables

		static bool	m_bAlreadyAgree	= false;

		//-- Controls

		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel lblText;
		private AltaRex.Control.APButtonText btnOK;
		private AltaRex.Control.APButtonText btnClose;

		public static bool AcceptAgreement() 
		{
			// Agreed once -> not need to reestablish
			if (m_bAlreadyAgree)
				return true;

			// Show agreement form
			FormMovieCompilerAgree frmAgree = new FormMovieCompilerAgree();
			// Any result other than OK, including closing through the title bar, counts as
			// refusal.
			DialogResult dr = frmAgree.ShowDialog();
			frmAgree.Dispose();

			if ( dr==DialogResult.OK )
			{
				// The flag is static, so it holds for the rest of the process, and nothing in this
				// form ever resets it.
				m_bAlreadyAgree = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//-- Constructors

		public FormMovieCompilerAgree()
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
			this.lblText = new AltaRex.Control.APLabel();
			this.btnOK = new AltaRex.Control.APButtonText();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(208, 23);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Compilation Agreement";
			// 
			// lblText
			// 
			this.lblText.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblText.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblText.Location = new System.Drawing.Point(24, 40);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(256, 80);
			this.lblText.TabIndex = 1;
			this.lblText.Text = "When producing a movie with AltaRex software, you are agreeing to not alter the " +
				"credit and copyright information contained in the final video file. This would " +
				"result in a copyright infringement. The introduction page and the credit page " +
				"must not be altered in any way.";
			// 
			// btnOK
			// 
			this.btnOK.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnOK.Location = new System.Drawing.Point(192, 136);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 32);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "I agree";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnClose
			// 
			this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(160, 176);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(128, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Cancel";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormMovieCompilerAgree
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(294, 216);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormMovieCompilerAgree";
			this.Text = "Compilation Agreement";
			this.ResumeLayout(false);

		}
		#endregion


		private void btnOK_Click(object sender, System.EventArgs e)
{
			// OK is the only result AcceptAgreement accepts as agreement.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Cancel makes AcceptAgreement return false, so the caller stops before touching any
			// file.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
	}
}
