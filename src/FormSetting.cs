/*
 * Lets the user choose and prepare the folder that holds components, movies, palettes and output,
 * and stores that choice with the help-button setting through FCGlobal. On load, DataToForm fills
 * the controls from the stored settings, and SetFormLayout then shows the first-run instructions.
 * When the dialog closes with OK, or at any close during first run, ValidateData resolves the path
 * and makes sure the folder and its subfolders exist. FormToData runs only after that succeeds,
 * and any failure cancels the close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;

using System.Resources;
using AltaRex.Control;


namespace AltaRex
{
	/// <summary>
	/// Summary description for FormSetting.
	/// </summary>
	public class FormSetting : CBaseForm
	{
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel lblDataPath;

		private System.ComponentModel.Container components = null;
		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APLabel lblInitInstruct;
		private PictureBox imgInitInstrct;
		private APTextBox edtDataPath;
		private APCheckBox chkHelp;

		/// <summary>
		/// True when no data path was stored. DataToForm sets it before SetFormLayout reads it, so
		/// the Load handler must keep that order; while true, the dialog cannot close without a
		/// valid path.
		/// </summary>
		private bool m_bFirstInit;

		public FormSetting()
		{
			m_bFirstInit = false;

			InitializeComponent();
		}

		//
		// Set the form control layout
		//
		private void SetFormLayout()
		{
			lblInitInstruct.Visible = m_bFirstInit;
			imgInitInstrct.Visible = m_bFirstInit;

			if ( m_bFirstInit )
			{
				lblTitle.Text = "Initial Setting";
			}
		}


		//
		//	Data to Form synchronizing
		//
        private void DataToForm()
		{
			edtDataPath.Text = FCGlobal.GetDataPath();
			chkHelp.Checked	 = FCGlobal.GetHideContextHelp();
			
			// An empty stored path marks the first run, so the default path is offered instead.
			if ( edtDataPath.Text.Length == 0 )
			{
				m_bFirstInit = true;
				edtDataPath.Text = FCGlobal.GetDefaultDataPath();
			}
		}

		//
		//	Form to Data synchronizing
		//
		private void FormToData()
		{
			// The path is resolved again here so the settings always hold the full,
			// slash-terminated form, even if the text box never lost focus.
			FCGlobal.SetDataPath( MakeFullPath( edtDataPath.Text ) );
			FCGlobal.SetHideContextHelp( chkHelp.Checked );

			FCGlobal.SaveSetting();
		}
		/// <summary>
		/// Resolves a relative path against the current directory, turns backslashes into forward
		/// slashes and adds a trailing slash; for example "data" with current directory C:\App
		/// gives "C:/App/data/". Any exception from GetFullPath, such as on empty input, returns
		/// an empty string instead of throwing.
		/// </summary>
		private string MakeFullPath( string strPath )
		{
			try
			{
				strPath = System.IO.Path.GetFullPath( strPath );
				// Later code adds subfolder names straight after this slash and checks
				// EndsWith("/"), so both steps are required.
				strPath = strPath.Replace( "\\", "/" );

				if ( !strPath.EndsWith( "/" ) )
				{
					strPath += "/";
				}

				return strPath;
			}
			catch ( Exception )
			{
				return "";
			}
		}

		//---------------------------------------
		//	Validate value
		//
		private bool ValidateData()
		{
			string strDataPath = MakeFullPath( edtDataPath.Text );
			bool bHelp = chkHelp.Checked;

			// Rejects very short results; a bare drive root such as "C:/" is only three characters
			// and fails here.
			if ( strDataPath.Length < 4 )
			{
				MessageBox.Show( (IWin32Window)this, "Invalid Data path", "Setting Parameters", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return false;
			}

			// Errors from creating or copying directories are shown in full and keep the dialog
			// open.
			try
			{
				if ( !ProcessDataPath( strDataPath ) )
				{
					return false;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( (IWin32Window)this,
					"Error building the Data directory. Please revised your account permission.\r\n" + ex.ToString(), 
					"Setting Parameters", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true only when the folder is ready. For a missing folder, Cancel or a failed
		/// copy returns false and keeps the dialog open. For an existing folder, only missing
		/// subfolders are created and existing content is left alone.
		/// </summary>
		private bool ProcessDataPath( string strPath )
		{
			if ( !System.IO.Directory.Exists( strPath ) )
			{
				if ( MessageBox.Show( (IWin32Window)this, 
						"The directory [" + strPath + "] doesn't exist.\r\n" +
						"Do you want to create the directory with template data?", "Setting Parameters", 
						MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK )
				{
					// The template folders are read from the current working directory, not from
					// the executable's folder.
					if ( CreateDataDir( System.IO.Directory.GetCurrentDirectory(), strPath ) )
					{
						MessageBox.Show( (IWin32Window)this, "Data directory completed!", "Setting Parameters", 
							MessageBoxButtons.OK, MessageBoxIcon.Information );
						return true;
					}

					return false;
				}

				return false;
			}
			else
			{
				// strPath already ends with "/" from MakeFullPath, so plain concatenation names
				// the subfolder.
				if ( !System.IO.Directory.Exists( strPath + "compo" ) )
				{
					System.IO.Directory.CreateDirectory( strPath + "compo" );
				}
				
				if ( !System.IO.Directory.Exists( strPath + "movie" ) )
				{
					System.IO.Directory.CreateDirectory( strPath + "movie" );
				}
				
				if ( !System.IO.Directory.Exists( strPath + "palette" ) )
				{
					System.IO.Directory.CreateDirectory( strPath + "palette" );
				}

				if ( !System.IO.Directory.Exists( strPath + "produced" ) )
				{
					System.IO.Directory.CreateDirectory( strPath + "produced" );
				}
			}

			return true;
		}

		/// <summary>
		/// Always returns true, so any failure reaches ValidateData as an exception. Both paths get
		/// a trailing "/" because the current directory comes without one.
		/// </summary>
		private bool CreateDataDir( string strPathSrc, string strPathDst )
		{
			if ( !strPathSrc.EndsWith( "/" ) )
			{
				strPathSrc += "/";
			}

			if ( !strPathDst.EndsWith( "/" ) )
			{
				strPathDst += "/";
			}

			System.IO.Directory.CreateDirectory( strPathDst );

			FCFileSystem.CopyDirectory( strPathSrc + "compo", strPathDst + "compo" );
			FCFileSystem.CopyDirectory( strPathSrc + "movie", strPathDst + "movie" );
			FCFileSystem.CopyDirectory( strPathSrc + "palette", strPathDst + "palette" );
			FCFileSystem.CopyDirectory( strPathSrc + "produced", strPathDst + "produced" );

			return true;
		}

		#region Region Dispose()

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Region InitializeComponent()

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormSetting));
            this.lblTitle = new AltaRex.Control.APLabel();
            this.lblDataPath = new AltaRex.Control.APLabel();
            this.btnClose = new AltaRex.Control.APButtonText();
            this.edtDataPath = new AltaRex.Control.APTextBox();
            this.chkHelp = new AltaRex.Control.APCheckBox();
            this.lblInitInstruct = new AltaRex.Control.APLabel();
            this.imgInitInstrct = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(288, 24);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "AltaRexs Setting";
            // 
            // lblDataPath
            // 
            this.lblDataPath.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblDataPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblDataPath.Location = new System.Drawing.Point(8, 80);
            this.lblDataPath.Name = "lblDataPath";
            this.lblDataPath.Size = new System.Drawing.Size(88, 16);
            this.lblDataPath.TabIndex = 1;
            this.lblDataPath.Text = "Data Path :";
            // 
            // btnClose
            // 
            this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnClose.Location = new System.Drawing.Point(240, 128);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 32);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // edtDataPath
            // 
            this.edtDataPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.edtDataPath.Location = new System.Drawing.Point(88, 72);
            this.edtDataPath.Name = "edtDataPath";
            this.edtDataPath.Size = new System.Drawing.Size(248, 20);
            this.edtDataPath.TabIndex = 4;
            this.edtDataPath.Text = "";
            this.edtDataPath.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
            this.edtDataPath.Leave += new System.EventHandler(this.edtDataPath_Leave);
            // 
            // chkHelp
            // 
            this.chkHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.chkHelp.Location = new System.Drawing.Point(88, 96);
            this.chkHelp.Name = "chkHelp";
            this.chkHelp.Size = new System.Drawing.Size(248, 24);
            this.chkHelp.TabIndex = 5;
            this.chkHelp.Text = "Hide context help button";
            // 
            // lblInitInstruct
            // 
            this.lblInitInstruct.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblInitInstruct.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblInitInstruct.Location = new System.Drawing.Point(40, 40);
            this.lblInitInstruct.Name = "lblInitInstruct";
            this.lblInitInstruct.Size = new System.Drawing.Size(296, 24);
            this.lblInitInstruct.TabIndex = 6;
            this.lblInitInstruct.Text = "Please, set the directory where all your saved components and movies will be store" +
                "d.  ";
            // 
            // imgInitInstrct
            // 
            this.imgInitInstrct.Image = ((System.Drawing.Image)(resources.GetObject("imgInitInstrct.Image")));
            this.imgInitInstrct.Location = new System.Drawing.Point(8, 40);
            this.imgInitInstrct.Name = "imgInitInstrct";
            this.imgInitInstrct.Size = new System.Drawing.Size(24, 24);
            this.imgInitInstrct.TabIndex = 15;
            this.imgInitInstrct.TabStop = false;
            // 
            // FormSetting
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(346, 168);
            this.Controls.Add(this.imgInitInstrct);
            this.Controls.Add(this.lblInitInstruct);
            this.Controls.Add(this.chkHelp);
            this.Controls.Add(this.edtDataPath);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblDataPath);
            this.Controls.Add(this.lblTitle);
            this.Name = "FormSetting";
            this.Text = "Setting Parameters";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormSetting_Closing);
            this.ResumeLayout(false);

		}
		#endregion


		#region	Region	Form Event

		private void FormSetting_Load(object sender, System.EventArgs e)
		{
			DataToForm();
			
			SetFormLayout();
		}

		private void FormSetting_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A first-run dialog is validated even when it is closed without OK, so it cannot be
			// dismissed without a usable data path.
			if ( this.DialogResult == DialogResult.OK || m_bFirstInit )
			{
				if ( ValidateData() )
				{
					FormToData();
				}
				else
				{
					// Cancelling the close leaves the dialog open so the user can correct the
					// path.
					e.Cancel = true;
				}
			}
		}
		#endregion
		#region	Control event
		private void edtDataPath_Leave(object sender, System.EventArgs e)
		{
			// Shows the user the resolved path as soon as they leave the box.
			edtDataPath.Text = MakeFullPath( edtDataPath.Text );
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal dialog starts the close, which runs
			// FormSetting_Closing and its validation.
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}

}
