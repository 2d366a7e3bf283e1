/*
 * Copies the per-pixel overlap values of one animation frame onto another frame. The constructor
 * stores the animation and the current frame index. The custom initialisation then fills both
 * drop-downs so the current frame is the source and the next frame is the destination. On click,
 * the chosen indices are checked and confirmed, and RunProcess copies every overlap value from
 * source to destination, overwriting it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APCompoExtraOverlapCopy.
	/// </summary>
	public class APCompoExtraOverlapCopy : System.Windows.Forms.UserControl
	{
		private CCompoImgAnim m_imgAnim;
		private int m_nFrameSelectedIndex;
		private APLabel lblTitle;
		private APLabel lblDesc1;
		private APButtonText btnApply;
		private APLabel lblFrameSrc;
		private System.Windows.Forms.ComboBox cmbFrameSrc;
		private APLabel lblFrameDst;
		private System.Windows.Forms.ComboBox cmbFrameDst;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public APCompoExtraOverlapCopy(CCompoImgAnim imgAnim, int nFrameSelectedIndex)
		{
			m_imgAnim = imgAnim;
			m_nFrameSelectedIndex = nFrameSelectedIndex;
			// The panel is disabled when there is no animation, when it has no frames, or when
			// frame 0 is not an iso image.
			if (m_imgAnim == null || m_imgAnim.GetCompoImgCount() == 0 || !( m_imgAnim.GetCompoImg(0).IsImageIso() )) this.Enabled = false;

			InitializeComponent();
			InitializeComponentCustom();
		}

		private void RunProcess(CAPImageIso imgSrc, CAPImageIso imgDst)
		{
			// Frames of different sizes make the method return without copying anything.
			if (imgSrc.GetSizeX() != imgDst.GetSizeX() || imgSrc.GetSizeY() != imgDst.GetSizeY())
			{
				return;
			}
			for (int nY = 0; nY < imgSrc.GetSizeY(); nY++)
			{
				for (int nX = 0; nX < imgSrc.GetSizeX(); nX++)
				{
					imgDst.SetOverlap(nX, nY, imgSrc.GetOverlap(nX, nY));
				}
			}
		}
		/// <summary>
		/// Entries are labelled from 1 while their indices stay zero-based, so SelectedIndex is the
		/// frame index. A selection past the end is skipped: with 5 frames and frame 4 current, the
		/// destination gets index 5 and stays unselected, at -1.
		/// </summary>
		private void PopulateFrameList(System.Windows.Forms.ComboBox ctrl, int nNbFrame, int nSelected)
		{
			ctrl.Items.Clear();
			for (int nFrame = 1; nFrame <= nNbFrame; nFrame++)
			{
				ctrl.Items.Add( nFrame.ToString() );
			}
			if (nSelected < nNbFrame) ctrl.SelectedIndex = nSelected;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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

		private void InitializeComponentCustom()
		{
			// Must run after InitializeComponent, which creates the two combo boxes.
			if (m_imgAnim != null)
			{
				this.PopulateFrameList(this.cmbFrameSrc, m_imgAnim.GetCompoImgCount(), m_nFrameSelectedIndex);
				this.PopulateFrameList(this.cmbFrameDst, m_imgAnim.GetCompoImgCount(), m_nFrameSelectedIndex + 1);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblDesc1 = new AltaRex.Control.APLabel();
			this.lblFrameSrc = new AltaRex.Control.APLabel();
			this.btnApply = new AltaRex.Control.APButtonText();
			this.cmbFrameSrc = new System.Windows.Forms.ComboBox();
			this.lblFrameDst = new AltaRex.Control.APLabel();
			this.cmbFrameDst = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Copy Overlap";
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 48);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 32);
			this.lblDesc1.TabIndex = 1;
			this.lblDesc1.Text = "This function will copy the overlap layout of one frame over an other. The desti" +
				"nation overlap will be completely overwritten.";
			// 
			// lblFrameSrc
			// 
			this.lblFrameSrc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblFrameSrc.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFrameSrc.Location = new System.Drawing.Point(8, 80);
			this.lblFrameSrc.Name = "lblFrameSrc";
			this.lblFrameSrc.Size = new System.Drawing.Size(160, 24);
			this.lblFrameSrc.TabIndex = 2;
			this.lblFrameSrc.Text = "Source Frame number :";
			this.lblFrameSrc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnApply
			// 
			this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 104);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "Copy Overlap";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// cmbFrameSrc
			// 
			this.cmbFrameSrc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFrameSrc.Location = new System.Drawing.Point(176, 80);
			this.cmbFrameSrc.Name = "cmbFrameSrc";
			this.cmbFrameSrc.Size = new System.Drawing.Size(56, 21);
			this.cmbFrameSrc.TabIndex = 4;
			// 
			// lblFrameDst
			// 
			this.lblFrameDst.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblFrameDst.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFrameDst.Location = new System.Drawing.Point(248, 80);
			this.lblFrameDst.Name = "lblFrameDst";
			this.lblFrameDst.Size = new System.Drawing.Size(32, 24);
			this.lblFrameDst.TabIndex = 5;
			this.lblFrameDst.Text = "To :";
			this.lblFrameDst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbFrameDst
			// 
			this.cmbFrameDst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFrameDst.Location = new System.Drawing.Point(296, 80);
			this.cmbFrameDst.Name = "cmbFrameDst";
			this.cmbFrameDst.Size = new System.Drawing.Size(56, 21);
			this.cmbFrameDst.TabIndex = 6;
			// 
			// APCompoExtraOverlapCopy
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmbFrameDst,
																		  this.lblFrameDst,
																		  this.cmbFrameSrc,
																		  this.btnApply,
																		  this.lblFrameSrc,
																		  this.lblDesc1,
																		  this.lblTitle});
			this.Name = "APCompoExtraOverlapCopy";
			this.Size = new System.Drawing.Size(360, 144);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (m_imgAnim == null) return;

			int nFrameSrc = cmbFrameSrc.SelectedIndex;
			int nFrameDst = cmbFrameDst.SelectedIndex;

			// An unselected list reports -1, which this check turns into a warning instead of a
			// copy.
			if (nFrameSrc < 0 || nFrameSrc >= m_imgAnim.GetCompoImgCount() || nFrameDst < 0 || nFrameDst >= m_imgAnim.GetCompoImgCount())
			{
				MessageBox.Show(this, "You must select the source and destination frame.", "Overlap Copy", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else
			{
				if (MessageBox.Show(this, "Are you sure you want to copy the overlap layout?", "Overlap Copy", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{

					this.RunProcess(m_imgAnim.GetImageIso(nFrameSrc), m_imgAnim.GetImageIso(nFrameDst));
					MessageBox.Show(this, "Overlap Copy completed!", "Overlap Copy", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.ParentForm.DialogResult = DialogResult.OK;
				}
			}
		}
	}
}
