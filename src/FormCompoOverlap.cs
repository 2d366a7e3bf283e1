/*
 * Fills the overlap value of every pixel in an isometric image, either from the lowest qualifying
 * pixel of each column or from a row the user types in. btnApply_Click checks the chosen method,
 * asks for confirmation and passes a base line to RunProcess, which writes the overlap in place. A
 * base line of -1 selects the last-pixel method.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Gif.Components;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormCompoOverlap.
	/// </summary>
	public class FormCompoOverlap : CBaseForm
	{
		private CAPImageIso m_imgIso;
		private AltaRex.Control.COptionController m_option;
		private AltaRex.Control.APButtonText btnApply;
		private AltaRex.Control.APLabel lblDesc2;
		private AltaRex.Control.APLabel lblDesc1;
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APSelectOptionImg optBaseLine;
		private AltaRex.Control.APSelectOptionImg optLastPixel;
		private AltaRex.Control.APLabel lblLastPixel;
		private AltaRex.Control.APLabel lblBaseLine;
		private AltaRex.Control.APLabel lblBaseLineEdit;
		private AltaRex.Control.APTextBox edtBaseLine;
		private AltaRex.Control.APButtonText btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormCompoOverlap(CAPImageIso imgIso)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// A null image disables the whole form, so btnApply_Click is never reached with a null
			// m_imgIso.
			m_imgIso = imgIso;

			// If we have no data...
			if (m_imgIso == null)
				this.Enabled = false;

			InitializeComponentCustom();
		}

		/// <summary>
		/// Each column is scanned bottom-up, and yBase becomes the lowest row whose FromColorCodeF
		/// value is 2. Such pixels get yBase, or nBaseLine when one is given, as their overlap;
		/// pixels below the base line and all other pixels get their own row. Example, height 10,
		/// value-2 pixels at rows 5 to 7: last-pixel mode gives all three overlap 7; with nBaseLine
		/// 6, row 7 keeps 7 and rows 5 and 6 get 6.
		/// </summary>
		private void RunProcess(CAPImageIso img, int nBaseLine)
		{
			for (int x = 0; x < img.GetSizeX(); x++)
			{
				int yBase = int.MinValue;

				for (int y = img.GetSizeY() - 1; y >= 0; y--)
				{
					uint color = img.GetPixel(x, y);

					if (yBase == int.MinValue && CAPColor.FromColorCodeF(color) == 2)
						yBase = y;

					if (CAPColor.FromColorCodeF(color) != 2 ||
						(nBaseLine != -1 && y > nBaseLine) || (yBase == int.MinValue && nBaseLine == -1))
					{
						img.SetOverlap(x, y, y);
					}
					else
					{
						img.SetOverlap(x, y, nBaseLine == -1 ? yBase : nBaseLine);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Defaults the base line to the bottom row, for example 31 for an image 32 pixels high,
		/// which is the largest value btnApply_Click accepts.
		/// </summary>
		private void InitializeComponentCustom()
		{
			m_option = new AltaRex.Control.COptionController();
			this.optLastPixel.AttachToController(m_option);
			this.optBaseLine.AttachToController(m_option);
			
			// Set default value.
			if (m_imgIso != null)
				this.edtBaseLine.Text = (m_imgIso.GetSizeY() - 1).ToString();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCompoOverlap));
			this.btnApply = new AltaRex.Control.APButtonText();
			this.lblDesc2 = new AltaRex.Control.APLabel();
			this.lblDesc1 = new AltaRex.Control.APLabel();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.optBaseLine = new AltaRex.Control.APSelectOptionImg();
			this.optLastPixel = new AltaRex.Control.APSelectOptionImg();
			this.lblLastPixel = new AltaRex.Control.APLabel();
			this.lblBaseLine = new AltaRex.Control.APLabel();
			this.lblBaseLineEdit = new AltaRex.Control.APLabel();
			this.edtBaseLine = new AltaRex.Control.APTextBox();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// btnApply
			// 
			this.btnApply.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 296);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 9;
			this.btnApply.Text = "Apply Automatic Overlap";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblDesc2
			// 
			this.lblDesc2.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc2.Location = new System.Drawing.Point(128, 264);
			this.lblDesc2.Name = "lblDesc2";
			this.lblDesc2.Size = new System.Drawing.Size(224, 24);
			this.lblDesc2.TabIndex = 8;
			this.lblDesc2.Text = "Be careful, if you proceed, all the current overlap will be deleted.";
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 48);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 48);
			this.lblDesc1.TabIndex = 1;
			this.lblDesc1.Text = "This function will automatically generate the overlap layout for SIMPLE image (ex " +
				": house, tree).  Two methods are available for the automatic overlap :";
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Automatic Overlap";
			// 
			// optBaseLine
			// 
			this.optBaseLine.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optBaseLine.Location = new System.Drawing.Point(8, 176);
			this.optBaseLine.Name = "optBaseLine";
			this.optBaseLine.OptionImage = ((System.Drawing.Image)(resources.GetObject("optBaseLine.OptionImage")));
			this.optBaseLine.Size = new System.Drawing.Size(64, 64);
			this.optBaseLine.TabIndex = 4;
			// 
			// optLastPixel
			// 
			this.optLastPixel.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optLastPixel.Location = new System.Drawing.Point(8, 96);
			this.optLastPixel.Name = "optLastPixel";
			this.optLastPixel.OptionImage = ((System.Drawing.Image)(resources.GetObject("optLastPixel.OptionImage")));
			this.optLastPixel.Size = new System.Drawing.Size(64, 64);
			this.optLastPixel.TabIndex = 2;
			// 
			// lblLastPixel
			// 
			this.lblLastPixel.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblLastPixel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblLastPixel.Location = new System.Drawing.Point(80, 104);
			this.lblLastPixel.Name = "lblLastPixel";
			this.lblLastPixel.Size = new System.Drawing.Size(272, 48);
			this.lblLastPixel.TabIndex = 3;
			this.lblLastPixel.Text = "The last pixel of each column will be considerer the overlap base. Best for objec" +
				"ts with dept.";
			// 
			// lblBaseLine
			// 
			this.lblBaseLine.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblBaseLine.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblBaseLine.Location = new System.Drawing.Point(80, 184);
			this.lblBaseLine.Name = "lblBaseLine";
			this.lblBaseLine.Size = new System.Drawing.Size(272, 24);
			this.lblBaseLine.TabIndex = 5;
			this.lblBaseLine.Text = "Select manually the overlap base line of your image. Best for objects with no de" +
				"pth.";
			// 
			// lblBaseLineEdit
			// 
			this.lblBaseLineEdit.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblBaseLineEdit.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblBaseLineEdit.Location = new System.Drawing.Point(80, 216);
			this.lblBaseLineEdit.Name = "lblBaseLineEdit";
			this.lblBaseLineEdit.Size = new System.Drawing.Size(144, 16);
			this.lblBaseLineEdit.TabIndex = 6;
			this.lblBaseLineEdit.Text = "Base line number (Y) :";
			// 
			// edtBaseLine
			// 
			this.edtBaseLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtBaseLine.Location = new System.Drawing.Point(224, 208);
			this.edtBaseLine.Name = "edtBaseLine";
			this.edtBaseLine.Size = new System.Drawing.Size(40, 20);
			this.edtBaseLine.TabIndex = 7;
			this.edtBaseLine.Text = "";
			this.edtBaseLine.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(264, 336);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 32);
			this.btnClose.TabIndex = 10;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// FormCompoOverlap
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 376);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.edtBaseLine,
																		  this.lblBaseLineEdit,
																		  this.lblBaseLine,
																		  this.lblLastPixel,
																		  this.optLastPixel,
																		  this.optBaseLine,
																		  this.btnApply,
																		  this.lblDesc2,
																		  this.lblDesc1,
																		  this.lblTitle});
			this.Name = "FormCompoOverlap";
			this.Text = "Automatic Overlap";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			int nBaseLine = -1;

			if (m_option.GetCtrlSelected() == optLastPixel)
				nBaseLine = -1;
			else if (m_option.GetCtrlSelected() == optBaseLine)
			{
				// The accepted range is 1 to height minus 1, so row 0 and text that fails to parse
				// are both rejected.
				if (FCMiscFormat.StringToInt(edtBaseLine.Text, out nBaseLine) == false ||
					nBaseLine <= 0 || nBaseLine >= m_imgIso.GetSizeY())
				{
					string strError = "You must select a valid base line number between 1 and " + (m_imgIso.GetSizeY() -1).ToString() + ".";
					MessageBox.Show(this, strError, "Automatic Overlap", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			else
			{
				MessageBox.Show(this, "Please select a automatic overlap method!", "Automatic Overlap", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// RunProcess overwrites every pixel's overlap and the dialog closes only after the
			// user confirms; Cancel leaves both the image and the dialog as they were.
			if (MessageBox.Show(this, "Are you sure to apply the Automatic Overlap?", "confirmation",
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK )
			{
				this.RunProcess(this.m_imgIso, nBaseLine);

				MessageBox.Show(this, "Automatic Overlap completed!", "confirmation",
					MessageBoxButtons.OK, MessageBoxIcon.Information);

				this.Close();
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
