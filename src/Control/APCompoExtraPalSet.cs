/*
 * Recolours one image to the nearest colours of a component palette while leaving the palette
 * itself unchanged. The click handler copies the component palette into a new palette tool and
 * passes the image and the tool to CAlterCompoPaletteSet.SetPalette. It then reports completion
 * and sets the parent form's result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APCompoExtraPalSet.
	/// </summary>
	public class APCompoExtraPalSet : System.Windows.Forms.UserControl
	{
		private CAPImage m_img;
		private CCompoPalette m_compoPalette;
		private APButtonText btnApply;
		private APLabel lblDesc1;
		private APLabel lblTitle;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public APCompoExtraPalSet(CAPImage img, CCompoPalette compoPalette)
		{
			m_img = img;
			m_compoPalette = compoPalette;
			// If either argument is null the panel is disabled, so the click handler never runs
			// without both.
			if (m_img == null || m_compoPalette == null) this.Enabled = false;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnApply = new AltaRex.Control.APButtonText();
			this.lblDesc1 = new AltaRex.Control.APLabel();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// btnApply
			// 
			this.btnApply.BorderSize = 4;
			this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 96);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 20;
			this.btnApply.Text = "Match to Palette";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 48);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 32);
			this.lblDesc1.TabIndex = 19;
			this.lblDesc1.Text = "This function will update colors from the current images to match the component\'" +
				"s palette with the nearest color. The palette will not be changed.";
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(344, 32);
			this.lblTitle.TabIndex = 18;
			this.lblTitle.Text = "Palette Matching";
			// 
			// APCompoExtraPalSet
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnApply,
																		  this.lblDesc1,
																		  this.lblTitle});
			this.Name = "APCompoExtraPalSet";
			this.Size = new System.Drawing.Size(360, 136);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			CPaletteTool palTool;
			using (CCursorVolatileWait curWait = new CCursorVolatileWait())
			{
				palTool = new CPaletteTool();
				// The tool is filled from the palette before SetPalette reads it. No confirmation
				// is asked before the image is changed.
				palTool.SetFromCompoPalette(m_compoPalette);
				CAlterCompoPaletteSet.SetPalette(m_img, palTool);
			}
			MessageBox.Show(this, "Palette matching completed.", "Palette Matching", MessageBoxButtons.OK, MessageBoxIcon.Information);
			this.ParentForm.DialogResult = DialogResult.OK;
		}
	}
}
