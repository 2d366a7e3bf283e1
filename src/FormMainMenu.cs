/*
 * The main window: the animated logo, the licence panel, and one button for each editor or tool
 * that nothing else opens, each shown modally. On the first run (no data path stored yet) it opens
 * the settings first, then loads the licence again from the chosen data folder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace AltaRex
{
	/// <summary>
	/// The main window, which opens each editor or tool as a modal dialog.
	/// </summary>
	public class FormMainMenu : CBaseForm
	{
		Control.APMainLogo ctrlLogo;
		Control.APLicenceInfo ctrlLicenceInfo;
		Control.APButtonText btnNewCompo;
		Control.APButtonText btnOpenCompo;
		Control.APButtonText btnNewMovie;
		Control.APButtonText btnOpenMovie;
		Control.APButtonText btnExportCompo;
		Control.APButtonText btnWebDownload;
		Control.APButtonText btnWebUpload;
		Control.APButtonText btnSetting;
		Control.APButtonText btnHelp;
		Control.APButtonText btnExit;
		/// <summary>
		/// No code in this file creates this container, so Dispose skips it while it is null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormMainMenu()
		{
			InitializeComponent();
		}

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

		/// <summary>
		/// Adds the button to Controls at once, so the buttons join the form before the logo and
		/// the licence panel. The two columns sit at X 8 and 176 (8 + 160 + 8), and the rows are 40
		/// pixels apart starting at 224.
		/// </summary>
		private Control.APButtonText CreateButton(string strText, int nX, int nY, EventHandler handler)
		{
			Control.APButtonText btn = new AltaRex.Control.APButtonText();
			btn.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			btn.Location = new System.Drawing.Point(nX, nY);
			btn.Size = new System.Drawing.Size(160, 32);
			btn.Text = strText;
			btn.Click += handler;
			this.Controls.Add(btn);
			return btn;
		}

		private void InitializeComponent()
		{
			this.ctrlLogo = new AltaRex.Control.APMainLogo();
			this.ctrlLicenceInfo = new AltaRex.Control.APLicenceInfo();
			this.SuspendLayout();
			// 
			// ctrlLogo
			// 
			this.ctrlLogo.Location = new System.Drawing.Point(0, 0);
			this.ctrlLogo.Name = "ctrlLogo";
			this.ctrlLogo.Size = new System.Drawing.Size(344, 100);
			// 
			// ctrlLicenceInfo
			// 
			this.ctrlLicenceInfo.Location = new System.Drawing.Point(8, 108);
			this.ctrlLicenceInfo.Name = "ctrlLicenceInfo";
			this.ctrlLicenceInfo.Size = new System.Drawing.Size(328, 104);
			// 
			// buttons
			// 
			this.btnNewCompo = CreateButton("New Component", 8, 224, new System.EventHandler(this.btnNewCompo_Click));
			this.btnOpenCompo = CreateButton("Open Component", 176, 224, new System.EventHandler(this.btnOpenCompo_Click));
			this.btnNewMovie = CreateButton("New Movie", 8, 264, new System.EventHandler(this.btnNewMovie_Click));
			this.btnOpenMovie = CreateButton("Open Movie", 176, 264, new System.EventHandler(this.btnOpenMovie_Click));
			this.btnExportCompo = CreateButton("Export Component", 8, 304, new System.EventHandler(this.btnExportCompo_Click));
			this.btnWebDownload = CreateButton("Download Components", 176, 304, new System.EventHandler(this.btnWebDownload_Click));
			this.btnWebUpload = CreateButton("Upload Component", 8, 344, new System.EventHandler(this.btnWebUpload_Click));
			this.btnSetting = CreateButton("Settings", 176, 344, new System.EventHandler(this.btnSetting_Click));
			this.btnHelp = CreateButton("Help", 8, 384, new System.EventHandler(this.btnHelp_Click));
			this.btnExit = CreateButton("Exit", 176, 384, new System.EventHandler(this.btnExit_Click));
			// 
			// FormMainMenu
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 424);
			this.Controls.Add(this.ctrlLicenceInfo);
			this.Controls.Add(this.ctrlLogo);
			this.Name = "FormMainMenu";
			this.Text = "Animated Pixels";
			this.Load += new System.EventHandler(this.FormMainMenu_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMainMenu_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Depends on CLicenceManager already being initialised for the current data folder.
		/// </summary>
		private void RefreshLicence()
		{
			ctrlLicenceInfo.SetData(CLicenceManager.Instance.GetAuthor().GetLicenceInfo());
			ctrlLicenceInfo.SetRegistred(CLicenceManager.Instance.IsRegisted());
		}

		/// <summary>
		/// The licence manager is rebuilt whatever the dialog result.
		/// </summary>
		private void ShowSetting()
		{
			new FormSetting().ShowDialog(this);
			// The licence file lies in the data folder, which may have changed.
			CLicenceManager.InitLicenceManager();
			RefreshLicence();
		}

		/// <summary>
		/// An empty data path marks the first run. Because ShowDialog blocks, the logo animation
		/// starts only after the settings close.
		/// </summary>
		private void FormMainMenu_Load(object sender, System.EventArgs e)
		{
			if (FCGlobal.GetDataPath().Length == 0)
				ShowSetting();
			else
				RefreshLicence();
			ctrlLogo.StartAnim();
		}

		private void FormMainMenu_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ctrlLogo.StopAnim();
		}

		private void btnNewCompo_Click(object sender, EventArgs e)
		{
			// true opens a new component and false loads an existing one, and the same holds for
			// FormMovie.
			new FormCompo(true).ShowDialog(this);
		}

		private void btnOpenCompo_Click(object sender, EventArgs e)
		{
			new FormCompo(false).ShowDialog(this);
		}

		private void btnNewMovie_Click(object sender, EventArgs e)
		{
			new FormMovie(true).ShowDialog(this);
		}

		private void btnOpenMovie_Click(object sender, EventArgs e)
		{
			new FormMovie(false).ShowDialog(this);
		}

		private void btnExportCompo_Click(object sender, EventArgs e)
		{
			FormCompoLoad frmLoad = new FormCompoLoad(true, CComponent.EType.UNKOWN);
			// Export runs only when the dialog returns OK and a component was actually chosen.
			if (frmLoad.ShowDialog(this) == DialogResult.OK && frmLoad.GetCompoSelected() != null)
				new FormCompoExport(frmLoad.GetCompoSelected()).ShowDialog(this);
		}

		private void btnWebDownload_Click(object sender, EventArgs e)
		{
			new FormCompoWeb().ShowDialog(this);
		}

		private void btnWebUpload_Click(object sender, EventArgs e)
		{
			new FormCompoWebUpload().ShowDialog(this);
		}

		private void btnSetting_Click(object sender, EventArgs e)
		{
			ShowSetting();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			new FormMainHelp().ShowDialog(this);
		}

		private void btnExit_Click(object sender, EventArgs e)
		{
			// Closing the form raises Closing, which stops the logo animation.
			Close();
		}
	}
}
