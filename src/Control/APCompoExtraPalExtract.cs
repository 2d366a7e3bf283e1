/*
 * Rebuilds a component's palette from the colours most used across its images, without changing
 * the images. After a confirmation, the click handler runs a palette-extract alteration over the
 * component data. It then reduces the tool's colours to the chosen count, merging them if that
 * option is checked, sorts them, and writes them into the component's palette.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APCompoExtraPalExtract.
	/// </summary>
	public class APCompoExtraPalExtract : System.Windows.Forms.UserControl
	{
		private CComponent m_compo;
		private APButtonText btnApply;
		private APLabel lblDesc1;
		private APLabel lblTitle;
		private APLabel lblNoUndo;
		private APCheckBox chkMergeColor;
		private APLabel lblHint;
		private APLabel lblNbColor;
		private System.Windows.Forms.ComboBox cmbNbColor;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public APCompoExtraPalExtract(CComponent compo)
		{
			m_compo = compo;
			if ( compo == null ) this.Enabled = false;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeComponentCustom();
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

		/// <summary>
		/// Runs after InitializeComponent creates the combo box; index 3 selects 32 colours.
		/// </summary>
		private void InitializeComponentCustom()
		{
			cmbNbColor.Items.Add(4);
			cmbNbColor.Items.Add(8);
			cmbNbColor.Items.Add(16);
			cmbNbColor.Items.Add(32);
			cmbNbColor.SelectedIndex = 3;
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
			this.lblNoUndo = new AltaRex.Control.APLabel();
			this.chkMergeColor = new AltaRex.Control.APCheckBox();
			this.lblHint = new AltaRex.Control.APLabel();
			this.lblNbColor = new AltaRex.Control.APLabel();
			this.cmbNbColor = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// btnApply
			// 
			this.btnApply.BorderSize = 4;
			this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 144);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 14;
			this.btnApply.Text = "Extract Palette";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 48);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 24);
			this.lblDesc1.TabIndex = 13;
			this.lblDesc1.Text = "This function will create the component\'s palette with the most used colors from" +
				" all images. No images will be updated.";
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 32);
			this.lblTitle.TabIndex = 12;
			this.lblTitle.Text = "Palette Extraction";
			// 
			// lblNoUndo
			// 
			this.lblNoUndo.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblNoUndo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.lblNoUndo.Location = new System.Drawing.Point(8, 120);
			this.lblNoUndo.Name = "lblNoUndo";
			this.lblNoUndo.Size = new System.Drawing.Size(344, 16);
			this.lblNoUndo.TabIndex = 15;
			this.lblNoUndo.Text = "This operation can\'t be undone! You will lose the current palette\'s colors.";
			// 
			// chkMergeColor
			// 
			this.chkMergeColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkMergeColor.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkMergeColor.Location = new System.Drawing.Point(8, 96);
			this.chkMergeColor.Name = "chkMergeColor";
			this.chkMergeColor.Size = new System.Drawing.Size(328, 16);
			this.chkMergeColor.TabIndex = 16;
			this.chkMergeColor.Text = "Merge palette color (best for TRUE COLOR image).";
			// 
			// lblHint
			// 
			this.lblHint.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblHint.ForeColor = System.Drawing.Color.Silver;
			this.lblHint.Location = new System.Drawing.Point(8, 184);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(344, 24);
			this.lblHint.TabIndex = 17;
			this.lblHint.Text = "! Hint : To reduce your component\'s palette colors, first proceed the Palette Ext" +
				"raction operation, and then run the Matching palette function on all images.";
			// 
			// lblNbColor
			// 
			this.lblNbColor.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblNbColor.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblNbColor.Location = new System.Drawing.Point(8, 80);
			this.lblNbColor.Name = "lblNbColor";
			this.lblNbColor.Size = new System.Drawing.Size(184, 12);
			this.lblNbColor.TabIndex = 18;
			this.lblNbColor.Text = "Number of palette\'s colors :";
			// 
			// cmbNbColor
			// 
			this.cmbNbColor.Location = new System.Drawing.Point(192, 72);
			this.cmbNbColor.Name = "cmbNbColor";
			this.cmbNbColor.Size = new System.Drawing.Size(88, 21);
			this.cmbNbColor.TabIndex = 19;
			// 
			// APCompoExtraPalExtract
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmbNbColor,
																		  this.lblNbColor,
																		  this.lblHint,
																		  this.chkMergeColor,
																		  this.lblNoUndo,
																		  this.btnApply,
																		  this.lblDesc1,
																		  this.lblTitle});
			this.Name = "APCompoExtraPalExtract";
			this.Size = new System.Drawing.Size(360, 216);
			this.ResumeLayout(false);
		}
		#endregion

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// The combo box is editable, so typed text leaves SelectedItem null and the count
			// falls back to 32. The listed items are boxed ints, so the cast holds for them.
			int nNbColors = (cmbNbColor.SelectedItem != null)? (int)cmbNbColor.SelectedItem: 32;
			bool bMergeColor = chkMergeColor.Checked;

			if (MessageBox.Show(this, " The EXTRACT PALETTE operation CAN'T be undone.\r\n If your image is in TRUE COLOR, this process can take a lot of time.\r\n Do you want to continue?", "Extract Palette", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				CAlterCompoPaletteExtract alter;

				using (CCursorVolatileWait curWait = new CCursorVolatileWait())
				{
					alter = new CAlterCompoPaletteExtract();
					// The alteration's palette tool is reduced, sorted and written back only after
					// Alter has run on the data, and these steps must keep that order.
					m_compo.GetData().Alter(alter);
					alter.m_paletteTool.ReducePalette(nNbColors, bMergeColor);
					alter.m_paletteTool.SortPaletteOrder();
					alter.m_paletteTool.SetToCompoPalette(m_compo.GetData().GetPalette());
				}
				MessageBox.Show(this, "Palette Extracting completed.", "Extract Palette", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.ParentForm.DialogResult = DialogResult.Yes;
			}
		}
	}
}
