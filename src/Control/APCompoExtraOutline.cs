/*
 * Draws or erases a one-pixel outline of a chosen colour where a drawing meets the area outside
 * it, editing the image in place. The click handler reads the colour and the remove option.
 * ApplyOutline then sweeps every row both ways and every column both ways, passing each pixel and
 * its neighbour to OutlinePixel. OutlinePixel bounds-checks the neighbour and dispatches to the
 * add or remove rule. Because every sweep writes into the same image, each sweep sees the pixels
 * changed by the sweeps before it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APCompoExtraOutline.
	/// </summary>
	public class APCompoExtraOutline : System.Windows.Forms.UserControl
	{
		private APButtonText btnApply;
		private APLabel lblDesc1;
		private APLabel lblTitle;
		private APCheckBox chkRemoveOutline;
		private CAPImage m_img;
		private APLabel lblColor;
		private APColorSelector ctrlColorSelect;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A null image leaves the whole panel disabled, so its button cannot be clicked.
		/// </summary>
		public APCompoExtraOutline(CAPImage img)
		{
			m_img = img;
			if (m_img == null) this.Enabled = false;
			InitializeComponent();
		}

		private void ApplyOutline(CAPImage img, CAPColor colOutline, bool bRemoveOutline)
		{
			// First horizontal to right
			for (int y = 0; y < img.GetSizeY(); y++)
			{
				for (int x = 0; x < img.GetSizeX(); x++)
				{
					OutlinePixel(x, y, x + 1, y, img, colOutline, bRemoveOutline);
				}
				// Second horizontal to left
				for (int x = img.GetSizeX() - 1; x >= 0; x--)
				{
					OutlinePixel(x, y, x - 1, y, img, colOutline, bRemoveOutline);
				}
			}
			// First vertical to down
			for (int x = 0; x < img.GetSizeX(); x++)
			{
				for (int y = 0; y < img.GetSizeY(); y++)
				{
					OutlinePixel(x, y, x, y + 1, img, colOutline, bRemoveOutline);
				}
				// Second vertical to up
				for (int y = img.GetSizeY() - 1; y >= 0; y--)
				{
					OutlinePixel(x, y, x, y - 1, img, colOutline, bRemoveOutline);
				}
			}
		}

		private bool OutlinePixel(int nXCur, int nYCur, int nXNext, int nYNext, CAPImage img, CAPColor colOutline, bool bRemoveOutline)
		{
			// Neighbours beyond the image edge are skipped, so inside pixels on the image border
			// never receive an outline.
			if (nXNext < 0 || nXNext >= img.GetSizeX() || nYNext < 0 || nYNext >= img.GetSizeY()) return false;
			if (bRemoveOutline) return OutlinePixelRemove(nXCur, nYCur, nXNext, nYNext, img, colOutline);
			return OutlinePixelAdd(nXCur, nYCur, nXNext, nYNext, img, colOutline);
		}

		// Add if Next pixel is transparent (nice for moutse selection)
		private bool OutlinePixelAdd(int nXCur, int nYCur, int nXNext, int nYNext, CAPImage img, CAPColor colOutline)
		{
			CAPColor pixCur, pixNext;
			img.GetPixel(nXCur, nYCur, out pixCur);
			img.GetPixel(nXNext, nYNext, out pixNext);
			// The empty pixel beside the drawing is painted, so the outline surrounds the drawing;
			// a neighbour that already has the outline colour leaves the pixel unchanged.
			if (pixCur.f == (byte)CAPColor.EFLAG.TRANS && pixNext.f == (byte)CAPColor.EFLAG.SOLID)
			{
				if (!pixNext.IsEqual(colOutline))
				{
					img.SetPixel(nXCur, nYCur, colOutline);
					return true;
				}
			}
			return false;
		}

		// Remove if Next pixel is outline's color
		private bool OutlinePixelRemove(int nXCur, int nYCur, int nXNext, int nYNext, CAPImage img, CAPColor colOutline)
		{
			CAPColor pixCur, pixNext;
			img.GetPixel(nXCur, nYCur, out pixCur);
			img.GetPixel(nXNext, nYNext, out pixNext);
			if (pixCur.f == (byte)CAPColor.EFLAG.TRANS && pixNext.f == (byte)CAPColor.EFLAG.SOLID)
			{
				// Only a drawn neighbour that matches the outline colour is cleared to
				// transparent; the inside pixel is never changed.
				if (pixNext.IsEqual(colOutline))
				{
					img.SetPixel(nXNext, nYNext, CAPColor.Transparent);
					return true;
				}
			}
			return false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if( components != null )
					components.Dispose();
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
			this.chkRemoveOutline = new AltaRex.Control.APCheckBox();
			this.ctrlColorSelect = new AltaRex.Control.APColorSelector();
			this.lblColor = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// btnApply
			// 
			this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 152);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 6;
			this.btnApply.Text = "Apply Outline";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 48);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 40);
			this.lblDesc1.TabIndex = 5;
			this.lblDesc1.Text = "This function will automatically generate an outline border around your drawing." +
				"  If an outline of the specific color already exist, it will not create a doubl" +
				"e border.";
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 32);
			this.lblTitle.TabIndex = 4;
			this.lblTitle.Text = "Automatic Outline";
			// 
			// chkRemoveOutline
			// 
			this.chkRemoveOutline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRemoveOutline.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkRemoveOutline.Location = new System.Drawing.Point(8, 128);
			this.chkRemoveOutline.Name = "chkRemoveOutline";
			this.chkRemoveOutline.Size = new System.Drawing.Size(344, 24);
			this.chkRemoveOutline.TabIndex = 7;
			this.chkRemoveOutline.Text = "Instead, remove Outline of the specific color (hyr).";
			// 
			// ctrlColorSelect
			// 
			this.ctrlColorSelect.Location = new System.Drawing.Point(80, 88);
			this.ctrlColorSelect.Name = "ctrlColorSelect";
			this.ctrlColorSelect.Size = new System.Drawing.Size(64, 32);
			this.ctrlColorSelect.TabIndex = 8;
			// 
			// lblColor
			// 
			this.lblColor.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblColor.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblColor.Location = new System.Drawing.Point(8, 88);
			this.lblColor.Name = "lblColor";
			this.lblColor.Size = new System.Drawing.Size(64, 32);
			this.lblColor.TabIndex = 9;
			this.lblColor.Text = "Outline color :";
			this.lblColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APCompoExtraOutline
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblColor,
																		  this.ctrlColorSelect,
																		  this.chkRemoveOutline,
																		  this.btnApply,
																		  this.lblDesc1,
																		  this.lblTitle});
			this.Name = "APCompoExtraOutline";
			this.Size = new System.Drawing.Size(360, 192);
			this.ResumeLayout(false);
		}
		#endregion
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			CAPColor colOutline = ctrlColorSelect.GetColorSelected();
			// A null colour does nothing and shows no message. Setting the parent form's
			// DialogResult closes that form when it is shown modally.
			if (m_img != null && colOutline != null)
			{
				bool bRemoveOutline = chkRemoveOutline.Checked;
				ApplyOutline(m_img, colOutline, bRemoveOutline);
				MessageBox.Show(this, bRemoveOutline ? "Outline removed!" : "Outline completed!", "Automatic Outline", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.ParentForm.DialogResult = DialogResult.OK;
			}
		}
	}
}
