/*
 * Lets the user choose GIF or AVI and an output path for a movie, then runs a CMovieCompiler and
 * shows its progress. Run validates the input, asks for the one-time agreement, deletes any
 * existing output file, creates the compiler, wires its progress and completion handlers, switches
 * to the processing layout and starts it. A non-null m_compiler is the only in-progress flag: it
 * blocks a second run and closing the form, and OnProgressCompleted clears it after restoring the
 * input layout. Changing the format rewrites the extension in the file name box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormMovieCompiler.
	/// </summary>
	public class FormMovieCompiler : CBaseForm
	{
		//-- Controls

		private AltaRex.Control.APProgressBarPixel	progressBar;
		private AltaRex.Control.APButtonText			btnRun;
		private AltaRex.Control.APButtonText			btnCancel;
		private AltaRex.Control.APLabel lblFileName;
		private AltaRex.Control.APTextBox edtFileName;
		private AltaRex.Control.APLabel lblTile;
		private AltaRex.Control.APButtonText btnBrowseFile;
		private AltaRex.Control.APLabel lblProgress;
		private AltaRex.Control.APButtonText btnViewMovie;
		private AltaRex.Control.APSelectOptionImg optTypeGIF;
		private AltaRex.Control.APSelectOptionImg optTypeAVI;
		private AltaRex.Control.APSelectOptionImg optTypeBMP;
		private AltaRex.Control.APLabel lblMovieType;

		private COptionController						m_optionMovieType;

		//-- Variables

		CMovie					m_movie;
		/// <summary>
		/// Null whenever no compilation is running; InProcess and the Closing handler rely on this.
		/// </summary>
		CMovieCompiler			m_compiler;

		private System.ComponentModel.Container components = null;



		//-- Constructors

		public FormMovieCompiler( CMovie movie )
		{
			m_movie    = movie;
			m_compiler = null;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeComponentCustom();
		}

		//-- Methods
		
		private string GetDefaultFileName( CMovie movie )
		{
			// A movie named "My Movie" with AVI selected gives the compile directory followed by
			// "My_Movie.avi"; the parts are simply joined, so any path separator must come from
			// GetCompilDirectory.
			return FCGlobal.GetCompilDirectory() 
				   +movie.GetInfo().GetName().Replace(" ", "_")
				   +"."
				   +GetSelectedMovieType();
		}

		private void ChangeFileNameExtension(string strType)
		{
			// Everything after the last dot is replaced, so "clip.gif" becomes "clip.avi" when AVI
			// is chosen; text with no dot is left unchanged.
			int iPos = edtFileName.Text.LastIndexOf( "." );
			if ( iPos >= 0 )
			{
				edtFileName.Text = edtFileName.Text.Substring(0,iPos+1)+strType;
			}
		}

		private string GetSelectedMovieType()
		{
			     // The lowercase extension returned here serves as the file extension, the save
			     // dialog filter and the format passed to the compiler; null means no option is
			     // selected.
			     if (m_optionMovieType.IsSelected(optTypeGIF))	return "gif";
			else if (m_optionMovieType.IsSelected(optTypeAVI))	return "avi";
			else if (m_optionMovieType.IsSelected(optTypeBMP))	return "bmp";

			return null;
		}

		private bool ValidateInput()
		{
			// The checks run in this order and stop at the first failure, each showing its own
			// warning.
			if( GetSelectedMovieType()==null )
			{
				MessageBox.Show(this, "You must select a movie type!", "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}

			if(edtFileName.Text.Length==0)
			{
				MessageBox.Show(this, "You must enter a valide file name!", "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}

			// A bare file name has an empty directory part, and a malformed path has none; both
			// are reported as missing, so a full path is required.
			string strDirectory = null;
			try { strDirectory = System.IO.Path.GetDirectoryName(edtFileName.Text); } catch (ArgumentException) {}
			if (!Directory.Exists( strDirectory ))
			{
				MessageBox.Show(this, "Invalid directory or file name!", "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}

			// Confirming the overwrite only lets validation pass; the old file is removed later by
			// DeleteMovieFile.
			if (File.Exists(edtFileName.Text ))
			{
 				if (MessageBox.Show(this, "This file name already exists!\r\nDo you want to overwrite it?", "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
					return false;
			}

			return true;
		}

		private bool DeleteMovieFile( string strFileName )
		{
			// File.Delete does not throw when the file is absent, so a new name succeeds; the
			// Exists re-check sends a file that is still present down the same error path as an
			// exception.
			try
			{
				// Delete file
				File.Delete(strFileName);

				// Check if this file still exits
				if (File.Exists(strFileName))
					throw new System.ApplicationException("File can't be deleted!");

				return true;
			}
			catch(Exception e)
			{
				string strMsg = "The movie file is already in use or can't be deleted. \rPlease close any media player before compiling!\r\r["+e.Message+"]";
				MessageBox.Show(this, strMsg, "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return false;
			}	
		}

		private bool InProcess()
		{
			return !(m_compiler == null);
		}

		/// <summary>
		/// Locks every input while compiling; nProgressMaxValue is the compiler's estimated frame
		/// count and becomes the progress bar maximum.
		/// </summary>
		private void SetLayoutProcessing( int nProgressMaxValue )
		{
			this.lblProgress.Text			= "Start Processing...";

			this.edtFileName.ReadOnly		= true;

			this.btnBrowseFile.Visible		= false;
			this.btnRun.Visible				= false;
			this.btnViewMovie.Visible		= false;

			this.btnCancel.Text				= "Cancel Process";

			this.optTypeGIF.Enabled			= false;
			this.optTypeAVI.Enabled			= false;
			this.optTypeBMP.Enabled			= false;

			this.progressBar.SetValueMax( nProgressMaxValue );
			this.progressBar.StartAnim();

			this.Invalidate(true);
		}

		/// <summary>
		/// bCompileCompleted chooses whether Run or View Movie is shown in the same area: View
		/// Movie appears only after a successful compile, and Run returns after an abort.
		/// </summary>
		private void SetLayoutInput( string strProgressText, bool bCompileCompleted )
		{
			this.lblProgress.Text			= strProgressText;

			this.edtFileName.ReadOnly		= false;

			this.btnBrowseFile.Visible		= true;
			this.btnRun.Visible				= !bCompileCompleted;
			this.btnViewMovie.Visible		= bCompileCompleted;

			this.btnCancel.Text				= "Close";

			this.optTypeGIF.Enabled			= true;
			this.optTypeAVI.Enabled			= true;
			this.optTypeBMP.Enabled			= true;

			this.progressBar.StopAnim();

			this.Invalidate(true);
		}
		
		/// <summary>
		/// For frame 40 with an estimate of 120, the label reads "40 frames completed / 120
		/// frames".
		/// </summary>
		void OnProgressUpdated(int nFrame)
		{
			// Update progress bar
			this.progressBar.SetValue(nFrame);

			// Update label feed back
			this.lblProgress.Text = nFrame + " frames completed / " + this.progressBar.GetValueMax() + " frames";
		}

		/// <summary>
		/// Called once per compilation whatever the outcome; on success it reports the real frame
		/// count, which may differ from the estimate used for the progress bar.
		/// </summary>
		void OnProgressCompleted( CMovieCompiler.EProgressCompleteState nCompleteState, int nFrameCompleted, string strErrorMsg )
		{
			string strMsg;

			if ( nCompleteState==CMovieCompiler.EProgressCompleteState.SUCCESS )
			{
				strMsg = "Movie compilation completed successfully\r\n"+nFrameCompleted.ToString()+" frames compiled";
				MessageBox.Show(this, strMsg, "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

				SetLayoutInput("Movie completed successfully!", true);
			}
			else
			{
				if (nCompleteState == CMovieCompiler.EProgressCompleteState.ERROR)
				{
					strMsg = "Error when compiling movie :" + strErrorMsg;
					MessageBox.Show(this, strMsg, "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
				// Any state other than SUCCESS, ERROR or INIT_ERROR reaches the abort layout
				// without a message.
				if (nCompleteState==CMovieCompiler.EProgressCompleteState.INIT_ERROR )
				{
					strMsg = "The movie codec couldn't be initialized for writing!"
							+"\r\n\r\nFor AVI file format, we strongly suggest the [Microsoft Video 1] codec or the uncompressed format.";
					MessageBox.Show(this, strMsg, "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
	
				SetLayoutInput("Movie compilation aborted!", false);
			}

			// Cleared last, after the layout is restored, so Run, Close and closing the window
			// work again.
			m_compiler = null;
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

		private void InitializeComponentCustom()
		{
			// The controller makes the three options mutually exclusive. AVI must be selected
			// before the default file name is built, because GetDefaultFileName reads the selected
			// type for the extension.
			m_optionMovieType = new COptionController();
			this.optTypeGIF.AttachToController(m_optionMovieType);
			this.optTypeAVI.AttachToController(m_optionMovieType);
			this.optTypeBMP.AttachToController(m_optionMovieType);
			m_optionMovieType.SelectionChanged += new COptionController.SelectionChangedEventHandler(this.optionMovieType_SelectionChange);
			m_optionMovieType.SetCtrlSelected(this.optTypeAVI, false);

			this.lblTile.Text		= "Compiling movie : "+m_movie.GetInfo().GetName();
			this.edtFileName.Text	= GetDefaultFileName(m_movie);
			// BMP stays attached to the controller but is hidden, so the user can pick only GIF or
			// AVI.
			this.optTypeBMP.Visible = false;
		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMovieCompiler));
		    this.progressBar = new AltaRex.Control.APProgressBarPixel();
			this.btnRun = new AltaRex.Control.APButtonText();
			this.btnCancel = new AltaRex.Control.APButtonText();
			this.lblFileName = new AltaRex.Control.APLabel();
			this.edtFileName = new AltaRex.Control.APTextBox();
			this.lblTile = new AltaRex.Control.APLabel();
			this.btnBrowseFile = new AltaRex.Control.APButtonText();
			this.lblProgress = new AltaRex.Control.APLabel();
			this.btnViewMovie = new AltaRex.Control.APButtonText();
			this.lblMovieType = new AltaRex.Control.APLabel();
			this.optTypeGIF = new AltaRex.Control.APSelectOptionImg();
			this.optTypeAVI = new AltaRex.Control.APSelectOptionImg();
			this.optTypeBMP = new AltaRex.Control.APSelectOptionImg();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.BackColor = System.Drawing.Color.Black;
			this.progressBar.Location = new System.Drawing.Point(8, 104);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(424, 48);
			this.progressBar.TabIndex = 0;
			// 
			// btnRun
			// 
			this.btnRun.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnRun.Location = new System.Drawing.Point(120, 168);
			this.btnRun.Name = "btnRun";
			this.btnRun.Size = new System.Drawing.Size(216, 32);
			this.btnRun.TabIndex = 1;
			this.btnRun.Text = "Run Movie Compilation";
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnCancel.Location = new System.Drawing.Point(152, 208);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(152, 32);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Close";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblFileName
			// 
			this.lblFileName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblFileName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFileName.Location = new System.Drawing.Point(8, 64);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(128, 16);
			this.lblFileName.TabIndex = 3;
			this.lblFileName.Text = "Output file name :";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtFileName
			// 
			this.edtFileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtFileName.Location = new System.Drawing.Point(136, 64);
			this.edtFileName.Name = "edtFileName";
			this.edtFileName.Size = new System.Drawing.Size(264, 20);
			this.edtFileName.TabIndex = 4;
			this.edtFileName.Text = "";
			this.edtFileName.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblTile
			// 
			this.lblTile.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.lblTile.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTile.Location = new System.Drawing.Point(8, 8);
			this.lblTile.Name = "lblTile";
			this.lblTile.Size = new System.Drawing.Size(432, 24);
			this.lblTile.TabIndex = 5;
			this.lblTile.Text = "Movie\'s Compilation";
			this.lblTile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnBrowseFile
			// 
			this.btnBrowseFile.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.btnBrowseFile.Location = new System.Drawing.Point(408, 64);
			this.btnBrowseFile.Name = "btnBrowseFile";
			this.btnBrowseFile.Size = new System.Drawing.Size(24, 24);
			this.btnBrowseFile.TabIndex = 6;
			this.btnBrowseFile.Text = "...";
			this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
			// 
			// lblProgress
			// 
			this.lblProgress.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeSmall;
			this.lblProgress.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblProgress.Location = new System.Drawing.Point(8, 152);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(424, 16);
			this.lblProgress.TabIndex = 7;
			this.lblProgress.Text = "xxx";
			this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnViewMovie
			// 
			this.btnViewMovie.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnViewMovie.Location = new System.Drawing.Point(152, 168);
			this.btnViewMovie.Name = "btnViewMovie";
			this.btnViewMovie.Size = new System.Drawing.Size(152, 32);
			this.btnViewMovie.TabIndex = 8;
			this.btnViewMovie.Text = "View Movie";
			this.btnViewMovie.Visible = false;
			this.btnViewMovie.Click += new System.EventHandler(this.btnViewMovie_Click);
			// 
			// lblMovieType
			// 
			this.lblMovieType.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieType.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieType.Location = new System.Drawing.Point(8, 32);
			this.lblMovieType.Name = "lblMovieType";
			this.lblMovieType.Size = new System.Drawing.Size(128, 24);
			this.lblMovieType.TabIndex = 9;
			this.lblMovieType.Text = "Movie format :";
			this.lblMovieType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// optTypeGIF
			// 
			this.optTypeGIF.BorderSize = 4;
			this.optTypeGIF.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optTypeGIF.Location = new System.Drawing.Point(192, 32);
			this.optTypeGIF.Name = "optTypeGIF";
			this.optTypeGIF.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTypeGIF.OptionImage")));
			this.optTypeGIF.Size = new System.Drawing.Size(48, 24);
			this.optTypeGIF.TabIndex = 10;
			// 
			// optTypeAVI
			// 
			this.optTypeAVI.BorderSize = 4;
			this.optTypeAVI.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optTypeAVI.Location = new System.Drawing.Point(136, 32);
			this.optTypeAVI.Name = "optTypeAVI";
			this.optTypeAVI.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTypeAVI.OptionImage")));
			this.optTypeAVI.Size = new System.Drawing.Size(48, 24);
			this.optTypeAVI.TabIndex = 11;
			// 
			// optTypeBMP
			// 
			this.optTypeBMP.BorderSize = 4;
			this.optTypeBMP.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optTypeBMP.Location = new System.Drawing.Point(248, 32);
			this.optTypeBMP.Name = "optTypeBMP";
			this.optTypeBMP.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTypeBMP.OptionImage")));
			this.optTypeBMP.Size = new System.Drawing.Size(48, 24);
			this.optTypeBMP.TabIndex = 12;
			// 
			// FormMovieCompiler
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 248);
			this.Controls.Add(this.optTypeBMP);
			this.Controls.Add(this.optTypeAVI);
			this.Controls.Add(this.optTypeGIF);
			this.Controls.Add(this.lblMovieType);
			this.Controls.Add(this.btnViewMovie);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.btnBrowseFile);
			this.Controls.Add(this.lblTile);
			this.Controls.Add(this.edtFileName);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnRun);
			this.Controls.Add(this.progressBar);
			this.Name = "FormMovieCompiler";
			this.Text = "Movie Producer";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMovieCompiler_Closing);
			this.Load += new System.EventHandler(this.FormMovieCompiler_Load);
			this.ResumeLayout(false);

		}
		#endregion


		private void FormMovieCompiler_Load(object sender, System.EventArgs e)
{
			// Replaces the designer's placeholder progress text and sets up the input layout
			// before the form is first shown.
			SetLayoutInput("", false);
		}

		private void FormMovieCompiler_Closing(object sender, System.ComponentModel.CancelEventArgs e)
{
			// Are we still compiling
			if (InProcess())
			{
				// Applies to every way of closing, including the title bar, for as long as
				// m_compiler is set.
				MessageBox.Show(this, "You must Cancel the Process before closing this window.", "Compiling Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				e.Cancel = true;
				return;
			}

			// Reached only when idle, so the progress bar animation is stopped before the form
			// goes away.
			progressBar.StopAnim();
		}

		private void optionMovieType_SelectionChange(System.Windows.Forms.Control ctrl)
		{
			ChangeFileNameExtension( GetSelectedMovieType() );
		}

		private void btnRun_Click(object sender, System.EventArgs e)
		{
			// Run is hidden while compiling; the InProcess check also stops a second compiler from
			// starting if the handler runs anyway.
			if ( InProcess()
				 || !ValidateInput() )
				return;

			// Agreement must be accepted first
			if (!FormMovieCompilerAgree.AcceptAgreement() )
				return;

			// Let's delete the old movie file
			if (!DeleteMovieFile(edtFileName.Text ))
				return;

			// Start compiling
			m_compiler = new CMovieCompiler( m_movie, GetSelectedMovieType(), edtFileName.Text, this );
			m_compiler.ProgressUpdated += new CMovieCompiler.ProgressUpdateHandler(this.OnProgressUpdated);
			m_compiler.ProgressCompleted += new CMovieCompiler.ProgressCompleteHandler(this.OnProgressCompleted);

			// The layout is switched before StartCompile so the progress bar maximum is already
			// set when the first progress update arrives.
			SetLayoutProcessing( m_compiler.GetEstimatedFrame() );

			m_compiler.StartCompile();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if ( InProcess() )
			{
				if (MessageBox.Show(this, "Are you sure you want to cancel the process?", "Compiling Movie", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
				{
					// m_compiler is not cleared here; only OnProgressCompleted resets it and
					// restores the layout.
					m_compiler.StopCompile();
				}
			}
			else
			{
				this.Close();
			}
		}

		private void btnViewMovie_Click(object sender, System.EventArgs e)
{
			// -- Set up and run the media player
			System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();

			// Opens the output file through the shell with the "open" verb, so the program
			// registered for its extension plays it; ErrorDialog lets the shell report failures in
			// a window owned by this form.
			psi.FileName			= edtFileName.Text;
			psi.WorkingDirectory	= "";			// default set to the current
			psi.WindowStyle			= System.Diagnostics.ProcessWindowStyle.Normal;
			psi.UseShellExecute		= true;
			psi.CreateNoWindow		= false;
			psi.Verb				= "open";
			psi.ErrorDialog			= true;
			psi.ErrorDialogParentHandle = this.Handle;

			try
			{
				System.Diagnostics.Process.Start(psi);
			}
			catch(Exception ex) 
			{
				FCReportCrash.ReportCrash(ex);
				MessageBox.Show(this, "Can't open movie file!", "View Movie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		private void btnBrowseFile_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog fsd = new SaveFileDialog();

			fsd.AddExtension		= true;
			fsd.CheckPathExists		= true;
			fsd.DefaultExt			= GetSelectedMovieType();
			fsd.Title				= "Output movie file name";
			// The first filter pair lists only files with the selected extension and the second
			// lists all files; FilterIndex 1 selects the first.
			fsd.Filter				= GetSelectedMovieType().ToUpper()+" files (*."+GetSelectedMovieType()+"|*."+GetSelectedMovieType()+"|All files (*.*)|*.*";
			fsd.FilterIndex			= 1;
			fsd.RestoreDirectory	= true;

			// The dialog starts in the current path's folder with its base name (an empty or
			// malformed path leaves both unset); AddExtension appends DefaultExt when the user
			// types a name without an extension.
			try
			{
				fsd.InitialDirectory	= System.IO.Path.GetDirectoryName( edtFileName.Text );
				fsd.FileName			= System.IO.Path.GetFileNameWithoutExtension( edtFileName.Text );
			}
			catch (ArgumentException) {}

			if ( fsd.ShowDialog() == DialogResult.OK ) 
			{
				edtFileName.Text = fsd.FileName;
			}
		}
	}
}
