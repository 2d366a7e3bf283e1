/*
 * Shows a read-only dialog that lists the components a loaded movie failed to load. The
 * constructor keeps the caller's list and builds the controls. It then writes one entry per line
 * into the red multiline text box. The Close button only dismisses the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AltaRex.Control;
using System.Text;


namespace AltaRex
{
	#region FormMovieCompoMissing
	public class FormMovieCompoMissing : CBaseForm
	{
		private AltaRex.Control.APLabel lblTitle;
		private System.Windows.Forms.PictureBox imgErr;
		private AltaRex.Control.APLabel lblExplanation;
		private System.Windows.Forms.TextBox edtListError;
		private AltaRex.Control.APButtonText btnClose;
		private ArrayList m_lstError;

		#region INIT

    public FormMovieCompoMissing(ArrayList lstError)
    {
			m_lstError = lstError;
      InitializeComponent();
			// This must run after InitializeComponent, because it writes to edtListError, which is
			// created there.
			DataToForm(); 
    }
    
    private void DataToForm()
    {
	    // A null list leaves the text box empty, so the dialog still opens.
	    if(m_lstError == null)
		    return;
	    
	    StringBuilder sbErr = new StringBuilder();
	    for(int i=0; i<m_lstError.Count; i++)
		  {
			  // Each element is cast to string, so a non-string element throws
			  // InvalidCastException, while a null element adds only a blank line.
			  sbErr.Append((string)(m_lstError[i]) + "\r\n");
		  }
	    
	    edtListError.Text = sbErr.ToString();
    }
		#endregion

		/// <summary>
		///  Okay, I know this is ugly but the 'System.Windows.Forms.Control' are used 
		///  to prevent ambiguity with the 'AltaRex.Control' controls
		/// </summary>
		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMovieCompoMissing));
			this.lblTitle = new AltaRex.Control.APLabel();
			this.imgErr = new System.Windows.Forms.PictureBox();
			this.lblExplanation = new AltaRex.Control.APLabel();
			this.edtListError = new System.Windows.Forms.TextBox();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(56, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(200, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Missing Component!";
			// 
			// imgErr
			// 
			this.imgErr.Image = ((System.Drawing.Image)(resources.GetObject("imgErr.Image")));
			this.imgErr.Location = new System.Drawing.Point(8, 8);
			this.imgErr.Name = "imgErr";
			this.imgErr.Size = new System.Drawing.Size(40, 40);
			this.imgErr.TabIndex = 1;
			this.imgErr.TabStop = false;
			// 
			// lblExplanation
			// 
			this.lblExplanation.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblExplanation.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblExplanation.Location = new System.Drawing.Point(56, 40);
			this.lblExplanation.Name = "lblExplanation";
			this.lblExplanation.Size = new System.Drawing.Size(248, 64);
			this.lblExplanation.TabIndex = 2;
			this.lblExplanation.Text = "Some components linked to your movie haven\'t been loaded. Even if you will be abl" +
				"e to edit your movie, it is recommended to fix those broken links before.  See t" +
				"he list below for more details :";
			// 
			// edtListError
			// 
			this.edtListError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtListError.ForeColor = System.Drawing.Color.Red;
			this.edtListError.Location = new System.Drawing.Point(8, 112);
			this.edtListError.Multiline = true;
			this.edtListError.Name = "edtListError";
			this.edtListError.ReadOnly = true;
			this.edtListError.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.edtListError.Size = new System.Drawing.Size(296, 144);
			this.edtListError.TabIndex = 3;
			this.edtListError.Text = "";
			// 
			// btnClose
			// 
			this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(232, 264);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 32);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormMovieCompoMissing
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 302);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.edtListError);
			this.Controls.Add(this.lblExplanation);
			this.Controls.Add(this.imgErr);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormMovieCompoMissing";
			this.Text = "Missing Component Error";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

	
	}
	#endregion
}
