/*
 * Shows a movie's properties from a CMovieInfo and, when editing is allowed, writes them back. The
 * Load event copies the info's values into the controls, and the edit flag enables or disables
 * every input. Every close goes through the Closing handler. In edit mode it validates first, then
 * either copies the control values back into the shared CMovieInfo or cancels the close. The info
 * object is changed only after validation passes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace AltaRex
{
	public class FormMovieProp : CBaseForm
	{
		/// <summary>
		/// Fixed at construction; it decides both which controls are enabled and whether closing
		/// validates and saves.
		/// </summary>
		bool m_bCanEdit;
		CMovieInfo m_info;
		/// <summary>
		/// Used only to build the movie file path for the code-name collision check.
		/// </summary>
		string m_strMovieLienceCode;

		AltaRex.Control.APButtonText btnClose;
		AltaRex.Control.APTextBox edtCategory;
		AltaRex.Control.APTextBox edtDesc;
		AltaRex.Control.APTextBox edtName;
		AltaRex.Control.APLabel lblCategory;
		AltaRex.Control.APLabel lblDescription;
		AltaRex.Control.APLabel lblName;
		AltaRex.Control.APLabel lblTitle;
		AltaRex.Control.APTextBox edtMovieTitle;
		AltaRex.Control.APLabel lblMovieTitle;
		AltaRex.Control.APTextBox edtStartDialog;
		AltaRex.Control.APLabel lblStartDialog;
		AltaRex.Control.APTextBox edtEndDialog;
		AltaRex.Control.APLabel lblEndDialog;
		System.Windows.Forms.Panel pnlRating;
		AltaRex.Control.APLabel lblRating;
		AltaRex.Control.APCheckBox chkRatingLanguage;
		AltaRex.Control.APCheckBox chkRatingViolence;
		AltaRex.Control.APCheckBox chkRatingSexual;
		AltaRex.Control.APCheckBox chkRatingGore;

		private System.ComponentModel.Container components = null;

		public FormMovieProp(CMovieInfo info, string strMovieLienceCode, bool bCanEdit)
		{
			// These fields must be set before InitializeComponentCustom, which reads m_bCanEdit.
			m_info = info;
			m_strMovieLienceCode = strMovieLienceCode;
			m_bCanEdit = bCanEdit;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must come after InitializeComponent, because the controls it enables are created
			// there.
			InitializeComponentCustom();
		}

		/// <summary>
		/// Runs from the Load handler, so the controls show the info's values even when they are
		/// disabled.
		/// </summary>
		void SetData()
		{
			this.edtName.Text = m_info.GetName();
			this.edtMovieTitle.Text = m_info.GetTitle();
			this.edtDesc.Text = m_info.GetDescription();
			this.edtCategory.Text = m_info.GetCategory();

			this.edtStartDialog.Text = m_info.GetStartingDialog();
			this.edtEndDialog.Text = m_info.GetEndingDialog();

			this.chkRatingLanguage.Checked = m_info.GetRatingLanguage();
			this.chkRatingViolence.Checked = m_info.GetRatingViolence();
			this.chkRatingSexual.Checked = m_info.GetRatingSexual();
			this.chkRatingGore.Checked = m_info.GetRatingGore();
		}

		/// <summary>
		/// Called only from the Closing handler after ValideInput succeeds, so a rejected close
		/// leaves m_info untouched.
		/// </summary>
		void GetData()
		{
			 m_info.SetName(this.edtName.Text);
			m_info.SetTitle(this.edtMovieTitle.Text);
			 m_info.SetDescription(this.edtDesc.Text);
			 m_info.SetCategory(this.edtCategory.Text);
			 m_info.SetStartingDialog(this.edtStartDialog.Text);
			m_info.SetEndingDialog(this.edtEndDialog.Text);

			m_info.SetRatingLanguage(this.chkRatingLanguage.Checked);
			m_info.SetRatingViolence(this.chkRatingViolence.Checked);
			m_info.SetRatingSexual(this.chkRatingSexual.Checked);
			m_info.SetRatingGore(this.chkRatingGore.Checked);
		}

		/// <summary>
		/// Checks run in order, and the first failure shows one warning and stops. For example, a
		/// 5-character code name is reported before the title or file checks run.
		/// </summary>
		bool ValideInput()
		{
			if ( edtName.Text.Length < 6 )
			{
				System.Windows.Forms.MessageBox.Show(this, "The name must be at least 6 characters!", "Movies properties", 
													MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return(false);
			}

			if ( edtMovieTitle.Text.Length < 3 )
			{
				System.Windows.Forms.MessageBox.Show(this, "The movie title must be at least 3 characters!", "Movies properties", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return(false);
			}
			
			if (!ValideFileName() )
			{
				MessageBox.Show(this, "This movie's code name is already used. Please select an other code name.", "Movies properties", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return(false);
			}
			return(true);
		}


		/// <summary>
		/// An unchanged code name skips the disk check, so re-saving an existing movie doesn't
		/// collide with its own file.
		/// </summary>
		bool ValideFileName()
		{
			// the code name hasn't been modified
			if ( edtName.Text == m_info.GetName() )
				return(true);

			string strFileName;
			strFileName = FCGlobal.GetMovieDirectory() + CMovie.GetMovieFileName(m_strMovieLienceCode, edtName.Text);

			// Any existing file with the new code name rejects that name.
			if ( File.Exists(strFileName) )
				return(false);
			else
				return(true);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void InitializeComponentCustom()
		{
			// Disabled inputs still receive values from SetData, so the dialog remains a read-only
			// view.
			this.edtName.Enabled = m_bCanEdit;
			this.edtMovieTitle.Enabled = m_bCanEdit;
			this.edtDesc.Enabled = m_bCanEdit;
			this.edtCategory.Enabled = m_bCanEdit;
			this.edtStartDialog.Enabled = m_bCanEdit;
			this.edtEndDialog.Enabled = m_bCanEdit;
			this.chkRatingLanguage.Enabled = m_bCanEdit;
			this.chkRatingViolence.Enabled = m_bCanEdit;
			this.chkRatingSexual.Enabled = m_bCanEdit;
			this.chkRatingGore.Enabled = m_bCanEdit;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new AltaRex.Control.APButtonText();
			this.edtCategory = new AltaRex.Control.APTextBox();
			this.edtDesc = new AltaRex.Control.APTextBox();
			this.edtName = new AltaRex.Control.APTextBox();
			this.lblCategory = new AltaRex.Control.APLabel();
			this.lblDescription = new AltaRex.Control.APLabel();
			this.lblName = new AltaRex.Control.APLabel();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.edtMovieTitle = new AltaRex.Control.APTextBox();
			this.lblMovieTitle = new AltaRex.Control.APLabel();
			this.edtStartDialog = new AltaRex.Control.APTextBox();
			this.lblStartDialog = new AltaRex.Control.APLabel();
			this.edtEndDialog = new AltaRex.Control.APTextBox();
			this.lblEndDialog = new AltaRex.Control.APLabel();
			this.pnlRating = new System.Windows.Forms.Panel();
			this.chkRatingGore = new AltaRex.Control.APCheckBox();
			this.chkRatingSexual = new AltaRex.Control.APCheckBox();
			this.chkRatingViolence = new AltaRex.Control.APCheckBox();
			this.chkRatingLanguage = new AltaRex.Control.APCheckBox();
			this.lblRating = new AltaRex.Control.APLabel();
			this.pnlRating.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(304, 392);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(104, 32);
			this.btnClose.TabIndex = 14;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// edtCategory
			// 
			this.edtCategory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtCategory.Location = new System.Drawing.Point(128, 144);
			this.edtCategory.MaxLength = 12;
			this.edtCategory.Name = "edtCategory";
			this.edtCategory.Size = new System.Drawing.Size(72, 20);
			this.edtCategory.TabIndex = 8;
			this.edtCategory.Text = "";
			this.edtCategory.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtDesc
			// 
			this.edtDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtDesc.Location = new System.Drawing.Point(128, 88);
			this.edtDesc.MaxLength = 255;
			this.edtDesc.Multiline = true;
			this.edtDesc.Name = "edtDesc";
			this.edtDesc.Size = new System.Drawing.Size(280, 48);
			this.edtDesc.TabIndex = 6;
			this.edtDesc.Text = "";
			this.edtDesc.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtName
			// 
			this.edtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.edtName.Location = new System.Drawing.Point(128, 40);
			this.edtName.MaxLength = 20;
			this.edtName.Name = "edtName";
			this.edtName.Size = new System.Drawing.Size(136, 20);
			this.edtName.TabIndex = 2;
			this.edtName.Text = "";
			this.edtName.TextFilter = AltaRex.Control.APTextBox.EFilter.KEYCODE_ONLY;
			// 
			// lblCategory
			// 
			this.lblCategory.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblCategory.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblCategory.Location = new System.Drawing.Point(24, 144);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(96, 23);
			this.lblCategory.TabIndex = 7;
			this.lblCategory.Text = "Category :";
			this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDescription
			// 
			this.lblDescription.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDescription.Location = new System.Drawing.Point(24, 88);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(96, 23);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Description :";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblName
			// 
			this.lblName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblName.Location = new System.Drawing.Point(24, 40);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(96, 23);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Code Name  :";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(296, 23);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Movie's properties :";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtMovieTitle
			// 
			this.edtMovieTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtMovieTitle.Location = new System.Drawing.Point(128, 64);
			this.edtMovieTitle.MaxLength = 50;
			this.edtMovieTitle.Name = "edtMovieTitle";
			this.edtMovieTitle.Size = new System.Drawing.Size(280, 20);
			this.edtMovieTitle.TabIndex = 4;
			this.edtMovieTitle.Text = "";
			this.edtMovieTitle.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblMovieTitle
			// 
			this.lblMovieTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieTitle.Location = new System.Drawing.Point(24, 64);
			this.lblMovieTitle.Name = "lblMovieTitle";
			this.lblMovieTitle.Size = new System.Drawing.Size(96, 23);
			this.lblMovieTitle.TabIndex = 3;
			this.lblMovieTitle.Text = "Title :";
			this.lblMovieTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtStartDialog
			// 
			this.edtStartDialog.AcceptsReturn = true;
			this.edtStartDialog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtStartDialog.Location = new System.Drawing.Point(128, 176);
			this.edtStartDialog.MaxLength = 255;
			this.edtStartDialog.Multiline = true;
			this.edtStartDialog.Name = "edtStartDialog";
			this.edtStartDialog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.edtStartDialog.Size = new System.Drawing.Size(280, 48);
			this.edtStartDialog.TabIndex = 10;
			this.edtStartDialog.Text = "";
			this.edtStartDialog.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblStartDialog
			// 
			this.lblStartDialog.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblStartDialog.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblStartDialog.Location = new System.Drawing.Point(24, 176);
			this.lblStartDialog.Name = "lblStartDialog";
			this.lblStartDialog.Size = new System.Drawing.Size(96, 32);
			this.lblStartDialog.TabIndex = 9;
			this.lblStartDialog.Text = "Narration introduction :";
			this.lblStartDialog.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtEndDialog
			// 
			this.edtEndDialog.AcceptsReturn = true;
			this.edtEndDialog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtEndDialog.Location = new System.Drawing.Point(128, 232);
			this.edtEndDialog.MaxLength = 255;
			this.edtEndDialog.Multiline = true;
			this.edtEndDialog.Name = "edtEndDialog";
			this.edtEndDialog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.edtEndDialog.Size = new System.Drawing.Size(280, 48);
			this.edtEndDialog.TabIndex = 12;
			this.edtEndDialog.Text = "";
			this.edtEndDialog.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblEndDialog
			// 
			this.lblEndDialog.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblEndDialog.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblEndDialog.Location = new System.Drawing.Point(24, 232);
			this.lblEndDialog.Name = "lblEndDialog";
			this.lblEndDialog.Size = new System.Drawing.Size(96, 32);
			this.lblEndDialog.TabIndex = 11;
			this.lblEndDialog.Text = "Narration ending :";
			this.lblEndDialog.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlRating
			// 
			this.pnlRating.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlRating.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkRatingGore,
																					this.chkRatingSexual,
																					this.chkRatingViolence,
																					this.chkRatingLanguage,
																					this.lblRating});
			this.pnlRating.ForeColor = System.Drawing.Color.Black;
			this.pnlRating.Location = new System.Drawing.Point(24, 296);
			this.pnlRating.Name = "pnlRating";
			this.pnlRating.Size = new System.Drawing.Size(384, 88);
			this.pnlRating.TabIndex = 13;
			// 
			// chkRatingGore
			// 
			this.chkRatingGore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRatingGore.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkRatingGore.Location = new System.Drawing.Point(200, 56);
			this.chkRatingGore.Name = "chkRatingGore";
			this.chkRatingGore.Size = new System.Drawing.Size(160, 24);
			this.chkRatingGore.TabIndex = 4;
			this.chkRatingGore.Text = "Extreme Gore";
			// 
			// chkRatingSexual
			// 
			this.chkRatingSexual.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRatingSexual.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkRatingSexual.Location = new System.Drawing.Point(16, 56);
			this.chkRatingSexual.Name = "chkRatingSexual";
			this.chkRatingSexual.Size = new System.Drawing.Size(160, 24);
			this.chkRatingSexual.TabIndex = 3;
			this.chkRatingSexual.Text = "Explicit Sexuality";
			// 
			// chkRatingViolence
			// 
			this.chkRatingViolence.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRatingViolence.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkRatingViolence.Location = new System.Drawing.Point(200, 32);
			this.chkRatingViolence.Name = "chkRatingViolence";
			this.chkRatingViolence.Size = new System.Drawing.Size(160, 24);
			this.chkRatingViolence.TabIndex = 2;
			this.chkRatingViolence.Text = "Graphical Violence";
			// 
			// chkRatingLanguage
			// 
			this.chkRatingLanguage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRatingLanguage.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.chkRatingLanguage.Location = new System.Drawing.Point(16, 32);
			this.chkRatingLanguage.Name = "chkRatingLanguage";
			this.chkRatingLanguage.Size = new System.Drawing.Size(160, 24);
			this.chkRatingLanguage.TabIndex = 1;
			this.chkRatingLanguage.Text = "Offensive Language";
			// 
			// lblRating
			// 
			this.lblRating.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMediumUnderLine;
			this.lblRating.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblRating.Location = new System.Drawing.Point(8, 8);
			this.lblRating.Name = "lblRating";
			this.lblRating.Size = new System.Drawing.Size(152, 23);
			this.lblRating.TabIndex = 0;
			this.lblRating.Text = "Movie Rating :";
			this.lblRating.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormMovieProp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 430);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlRating,
																		  this.edtEndDialog,
																		  this.edtStartDialog,
																		  this.edtMovieTitle,
																		  this.edtCategory,
																		  this.edtDesc,
																		  this.edtName,
																		  this.lblEndDialog,
																		  this.lblStartDialog,
																		  this.lblMovieTitle,
																		  this.btnClose,
																		  this.lblCategory,
																		  this.lblDescription,
																		  this.lblName,
																		  this.lblTitle});
			this.Name = "FormMovieProp";
			this.Text = "Movie\'s properties";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMovieProp_Closing);
			this.Load += new System.EventHandler(this.FormMovieProp_Load);
			this.pnlRating.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormMovieProp_Load(object sender, System.EventArgs e)
		{
			SetData();
		}

		/// <summary>
		/// In view-only mode the dialog closes without validating or saving.
		/// </summary>
		private void FormMovieProp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( m_bCanEdit )
			{
				if ( ValideInput() )
				{
					GetData();
				}
				else
				{
					// Cancelling keeps the dialog open with the user's entries, so they can
					// correct them.
					e.Cancel = true;
				}
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Closing here raises the Closing event, where validation and saving happen.
			this.Close();
		}
	}
}
