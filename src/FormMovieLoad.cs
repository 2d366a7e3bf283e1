/*
 * Lets the user choose a saved movie to open. On Load, every .apm file in the movie directory is
 * read header-only, and only movies the current user may see are listed, each row keyed by its
 * header-only CMovie. Selecting a row shows that movie's details in the info panel. The Load
 * button or a double-click reads the chosen file in full and, on success, stores it for
 * GetMovieSelected and closes with OK. A file that fails to load is reported, shown in a message
 * box and skipped.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AltaRex.Control;


namespace AltaRex
{
	#region FormMovieLoad
	public class FormMovieLoad : CBaseForm
	{
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APButtonText btnCancel;
		private AltaRex.Control.APButtonText btnLoad;
		private AltaRex.Control.APListBox lstBoxMovie;
		private AltaRex.Control.APMovieInfo ctrlMovieInfo;
		private CMovie m_movieSelected;

		#region INIT
		public FormMovieLoad()
		{
      m_movieSelected = null;

			InitializeComponent();
			InitializeComponentCustom();
		}
		#endregion

		#region Public Interface

		/// <summary>
		/// Stays null until a full load succeeds, so it is still null after Cancel or after every
		/// load attempt failed.
		/// </summary>
		public CMovie GetMovieSelected()
		{
			return m_movieSelected;
		}
		#endregion

		#region Handlers
		private void LoadMovieList()
		{
			string[] fileEntries = System.IO.Directory.GetFiles(FCGlobal.GetMovieDirectory(), "*.apm");
			// The list is cleared before any file is added, so calling this again never keeps
			// stale rows.
			lstBoxMovie.ClearContent();
			if (fileEntries == null)
				return;

			for (int i = 0; i < fileEntries.Length; i++)
			{
				string filename = fileEntries[i];
				// Only the header is read here, and the full movie is read later in btnLoad_Click.
				// A failed file gives null, which CanDisplay rejects, so the loop just moves on.
				CMovie movie = LoadMovie(filename, true);
				if (CanDisplay(movie))
				{
					lstBoxMovie.AddItem(movie, MakeMovieField(movie));
				}
			}
		}
		/// <summary>
		/// Every exception is sent to FCReportCrash, shown with the file name and turned into null,
		/// so callers test for null instead of catching.
		/// </summary>
		private CMovie LoadMovie(string strFileName, bool bHeaderOnly)
		{
			try
			{
				return CMovie.Load(strFileName, bHeaderOnly);
			}
			catch (Exception e)
			{
				FCReportCrash.ReportCrash(e);
				MessageBox.Show(this, "Error loading movie [" + strFileName + "]" + "\r\n\r\n" + e.Message,
					"Loading Movie", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}


		private bool CanDisplay(CMovie movie)
		{
			if (movie == null)
				return false;
			// A movie is listed when its licence is unregistered or system, or when its code
			// equals the current author's code; any other author's registered movie is hidden.
			return movie.GetLicence().IsUnreg() || movie.GetLicence().IsSystem() || movie.GetLicence().GetCode() == CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetCode();            
		}

		private string[] MakeMovieField(CMovie movie)
		{
			string[] lstVal = new string[4];
			// The slots follow the column order set in InitializeComponentCustom: name, title,
			// then author nickname.
			lstVal[0] = movie.GetInfo().GetName();
			lstVal[1] = movie.GetInfo().GetTitle();
			lstVal[2] = movie.GetLicence().GetNickName();

			return lstVal;
		}
		#endregion

		#region Window Designer Generated Code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponentCustom()
		{
            // This runs after InitializeComponent because the list box must exist first. The
            // column widths 160 + 260 + 100 add up to 520, the list box width.
            lstBoxMovie.InitializeScroll();
            lstBoxMovie.DefineNewCol("Movie's Name", 160);
            lstBoxMovie.DefineNewCol("Title", 260);
            lstBoxMovie.DefineNewCol("Author", 100);
            lstBoxMovie.ItemDoubleClicked += new EventHandler(OnListMovieItemDblClicked);
            lstBoxMovie.ItemSelectionChanged += new EventHandler(OnListMovieItemSelectionChanged);					
		}
		private System.ComponentModel.Container components = null;
		private void InitializeComponent()
		{
            this.lblTitle = new AltaRex.Control.APLabel();
            this.btnCancel = new AltaRex.Control.APButtonText();
            this.btnLoad = new AltaRex.Control.APButtonText();
            this.lstBoxMovie = new AltaRex.Control.APListBox();
            this.ctrlMovieInfo = new AltaRex.Control.APMovieInfo();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(248, 32);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Load Movie";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(472, 432);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 32);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(368, 432);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(88, 32);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // lstBoxMovie
            // 
            this.lstBoxMovie.BackColor = System.Drawing.Color.DarkBlue;
            this.lstBoxMovie.Location = new System.Drawing.Point(8, 40);
            this.lstBoxMovie.Name = "lstBoxMovie";
            this.lstBoxMovie.Size = new System.Drawing.Size(520, 264);
            this.lstBoxMovie.TabIndex = 3;
            // 
            // ctrlMovieInfo
            // 
            this.ctrlMovieInfo.Location = new System.Drawing.Point(8, 312);
            this.ctrlMovieInfo.Name = "ctrlMovieInfo";
            this.ctrlMovieInfo.Size = new System.Drawing.Size(528, 120);
            this.ctrlMovieInfo.TabIndex = 4;
            // 
            // FormMovieLoad
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(554, 472);
            this.Controls.Add(this.ctrlMovieInfo);
            this.Controls.Add(this.lstBoxMovie);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblTitle);
            this.Name = "FormMovieLoad";
            this.Text = "Load Movie";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMovieLoad_Closing);
            this.Load += new System.EventHandler(this.FormMovieLoad_Load);
            this.ResumeLayout(false);

		}
		#endregion

		#region Events Handling
		private void FormMovieLoad_Load(object sender, System.EventArgs e)
		{
			LoadMovieList();
		}

		private void FormMovieLoad_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{		
		}

		private void OnListMovieItemDblClicked(object sender, System.EventArgs e)
		{
			// A double-click takes the same path as the Load button, including its check that a
			// row is selected.
			btnLoad_Click(sender, e);
		}

		private void OnListMovieItemSelectionChanged(object sender, System.EventArgs e)
		{
			// With no selection, the info panel is cleared and hidden instead of showing the
			// previous movie.
			if (lstBoxMovie.GetSelectedKey() != null)
			{
				CMovie moveSel = (CMovie)lstBoxMovie.GetSelectedKey();
				ctrlMovieInfo.SetData(moveSel);
				ctrlMovieInfo.Visible = true;
			}
			else
			{
				ctrlMovieInfo.SetData(null);
				ctrlMovieInfo.Visible = false;
			}
			
			ctrlMovieInfo.Invalidate();
		}

		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			if (lstBoxMovie.GetSelectedKey() != null)
			{
				CMovie moveSel = (CMovie)lstBoxMovie.GetSelectedKey();					
				// The listed header-only object is not reused; the file is read again in full. The
				// path is the directory string followed directly by the file name, with no
				// separator added here.
				CMovie movieLoaded = LoadMovie(FCGlobal.GetMovieDirectory() + moveSel.GetMovieFileName(), false);
				// If the load fails, the dialog stays open and m_movieSelected keeps its old
				// value, so the user can pick another movie.
				if (movieLoaded != null)
				{
					m_movieSelected = movieLoaded;
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}	
		
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}


		#endregion

	}
	#endregion
}
