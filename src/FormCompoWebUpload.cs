/*
 * Lists the component files that the current user may upload, lets the user preview one, and sends
 * the selected file to the web. The list is filled on form load with header-only loads, keeping
 * only components that are unregistered or carry the current author's licence code; each row's key
 * is the component object itself. Upload, by button or double-click, reads the raw file bytes,
 * shows the agreement dialog, and on OK passes its name, e-mail and body with the bytes to
 * FCNetUpload.UploadFile. Preview reloads the full component and feeds its data to the shared
 * FormImagePreview window, which later selection changes refresh or close. Load and read errors
 * are reported to FCReportCrash and a message box, and callers then get null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    public class FormCompoWebUpload : CBaseForm
    {
		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APButtonText btnUpload;
		private AltaRex.Control.APListBox lstBoxCompo;
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APButtonText btnPreview;

		private System.ComponentModel.Container components = null;

        public FormCompoWebUpload()
        {
            InitializeComponent();
			InitializeComponentCustom();
        }

		#region Misc
		/// <summary>
		/// Indique si la composant peut être affiché dans la liste des transferts
		/// </summary>
		private bool CanDisplay(CComponent compo)
		{
			// LoadCompo returns null after showing its error, so a file that failed to load is
			// left out of the list.
			if(compo == null)
				return false;
			// Les composants non enregistré ou appartenant à l'enregistré en cours
			if(compo.GetLicence().IsUnreg() ||
			   compo.GetLicence().GetCode() == CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetCode())
				return true;
			// Components registered to any other licence code are hidden.
			return false;
		}
		/// <summary>
		/// Création d'un tableau de champs remplie avec les informations du composants pour le ListBox
		/// </summary>
		private string[] MakeCompoField(CComponent compo)
		{
			// The four fields follow the four columns defined in InitializeComponentCustom: name,
			// type text, category, last modification.
			string[] arrCompoField = new string[4];
			arrCompoField[0] = compo.GetInfo().GetName();
			arrCompoField[1] = FCToText.CompoTypeToText(compo.GetTypeCompo());
			arrCompoField[2] = compo.GetInfo().GetCategory();
			arrCompoField[3] = compo.GetInfo().GetLastModif();
			return arrCompoField;
		}
		/// <summary>
		/// Chargement du composant
		/// </summary>
		private CComponent LoadCompo(string strFileName, bool bHeaderOnly)
		{
			try
			{
				// bHeaderOnly is true for list rows and false for preview, where the image data is
				// needed.
				CComponent compo = CComponent.Load(strFileName, bHeaderOnly);
				return compo;
			}
			catch(Exception ex)
			{
				// The error is logged and shown, then null is returned, so every caller must check
				// for null.
				FCReportCrash.ReportCrash(ex);
				MessageBox.Show(this, "Error loading component [" + strFileName + "]\r\n\r\n" + ex.Message, 
					"Web Component Upload", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}
		/// <summary>
		/// Chargement de la liste
		/// </summary>
		private void LoadCompoList()
		{
			// Only .apc files directly in the component directory are listed, since subfolders are
			// not searched.
			string[] arrCompoFile = System.IO.Directory.GetFiles(FCGlobal.GetCompoDirectory(), "*.apc");
			// The list is cleared before the null check, so a reload never keeps old rows.
			lstBoxCompo.ClearContent();
			if(arrCompoFile == null)
				return;
			for(int nInd=0; nInd<arrCompoFile.Length; nInd++)
			{
				string strFileName = arrCompoFile[nInd];
				CComponent compo = LoadCompo(strFileName, true);
				// The header object is stored as the item key, and other handlers read it back
				// with GetSelectedKey and a cast to CComponent.
				if(CanDisplay(compo))
                    lstBoxCompo.AddItem(compo, MakeCompoField(compo));
			}
		}
		/// <summary>
		/// Chargement rapide d'un fichier dans un buffeur
		/// </summary>
		private byte[] LoadFileBuf(string strFileName)
		{
			byte[] arrFileBuf = null;
			System.IO.FileStream fs = null;
			try
			{
				// The buffer is sized from the stream length, so the whole file is held in memory
				// for the upload.
				fs = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				arrFileBuf = new byte[fs.Length];
				fs.Read(arrFileBuf, 0, arrFileBuf.Length);
				return arrFileBuf;
			}
			catch(Exception ex)
			{
				FCReportCrash.ReportCrash(ex);
				MessageBox.Show(this, "Error loading file [" + strFileName + "]\r\n\r\n" + ex.Message, 
					"Web Component Upload", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			finally
			{
				// fs stays null if opening failed, so only an opened stream is closed.
				if(fs != null)
					fs.Close();
			}
		}
		/// <summary>
		/// Affichage de l'aperçu de l'image
		/// </summary>
		public void ShowCompoPreview(CComponent compoHeader)
		{
			if(compoHeader == null)
				return;

			// List keys hold only headers, so the full component is loaded again from the
			// directory plus its file name to get the image data.
			CComponent compo = LoadCompo(FCGlobal.GetCompoDirectory() + compoHeader.GetCompoFileName(), false);

			if(compo != null)
			{
				// An open preview window is reused and only its content is refreshed.
				if(FormImagePreview.IsPreviewOpen() == false)
					FormImagePreview.ShowPreview(this);
				FormImagePreview.RefreshPreview(compo.GetData());
			}
		}
		/// <summary>
		/// Mise à jour de la zone de prévisualisation
		/// </summary>
		public void RefreshCompoView()
		{
			// Changing the selection refreshes only a preview that is already open; clearing the
			// selection closes it.
			if(lstBoxCompo.GetSelectedKey() != null)
			{
				CComponent compo = (CComponent)lstBoxCompo.GetSelectedKey();
				if(FormImagePreview.IsPreviewOpen())
					// Refresh
					ShowCompoPreview(compo);
			}
			else // Désélection
				FormImagePreview.ClosePreview();
		}
		#endregion

		#region Boiler mandatory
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
		#endregion
    
		#region Windows Form Designer generated code
        
		/// <summary>
		/// Initialisation spécifique des composants
		/// </summary>
		private void InitializeComponentCustom()
		{
			// Column widths add up to 600 (270 + 140 + 110 + 80), inside the list's 608-pixel
			// width.
			lstBoxCompo.InitializeScroll();
			lstBoxCompo.DefineNewCol("Component's Name", 270);
			lstBoxCompo.DefineNewCol("Type", 140);
			lstBoxCompo.DefineNewCol("Category", 110);
			lstBoxCompo.DefineNewCol("modif", 80);
			// Double-clicking a row runs the same path as the Upload button.
			lstBoxCompo.ItemDoubleClicked += new EventHandler(OnListCompoItemDblClicked);
			lstBoxCompo.ItemSelectionChanged +=	new EventHandler(OnListCompoItemSelectionChanged);
		}
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.btnUpload = new AltaRex.Control.APButtonText();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.lstBoxCompo = new AltaRex.Control.APListBox();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.btnPreview = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// btnUpload
			// 
			this.btnUpload.BorderSize = 4;
			this.btnUpload.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnUpload.Location = new System.Drawing.Point(456, 384);
			this.btnUpload.Name = "btnUpload";
			this.btnUpload.Size = new System.Drawing.Size(104, 32);
			this.btnUpload.TabIndex = 7;
			this.btnUpload.Text = "Upload";
			this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
			// 
			// btnClose
			// 
			this.btnClose.BorderSize = 4;
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(568, 384);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 32);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lstBoxCompo
			// 
			this.lstBoxCompo.BackColor = System.Drawing.Color.DarkBlue;
			this.lstBoxCompo.Location = new System.Drawing.Point(8, 32);
			this.lstBoxCompo.Name = "lstBoxCompo";
			this.lstBoxCompo.Size = new System.Drawing.Size(608, 336);
			this.lstBoxCompo.TabIndex = 9;
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 16);
			this.lblTitle.TabIndex = 10;
			this.lblTitle.Text = "Upload your component to the Web";
			// 
			// btnPreview
			// 
			this.btnPreview.BorderSize = 4;
			this.btnPreview.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnPreview.Location = new System.Drawing.Point(344, 384);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(104, 32);
			this.btnPreview.TabIndex = 11;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// FormCompoWebUpload
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(642, 424);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lstBoxCompo);
			this.Controls.Add(this.btnUpload);
			this.Controls.Add(this.btnClose);
			this.Name = "FormCompoWebUpload";
			this.Text = "Web Component Upload";
			this.Load += new System.EventHandler(this.FormCompoWebUpload_Load);
			this.Closed += new System.EventHandler(this.FormCompoWebUpload_Closed);
			this.ResumeLayout(false);
		}
		#endregion

		#region Evenements
		private void FormCompoWebUpload_Load(object sender, System.EventArgs e)
		{
			LoadCompoList();
		}

		private void FormCompoWebUpload_Closed(object sender, System.EventArgs e)
		{
			// The preview window is not owned by this form, so it is closed here when the form
			// closes.
			FormImagePreview.ClosePreview();
		}
		private void OnListCompoItemDblClicked(object sender, System.EventArgs e)
		{
			btnUpload_Click(sender, e);
		}
		private void OnListCompoItemSelectionChanged(object sender, System.EventArgs e)
		{
			RefreshCompoView();
		}

		private void btnUpload_Click(object sender, System.EventArgs e)
		{
			if(lstBoxCompo.GetSelectedKey() != null)
			{
				// Only the file name of this header component is used; the bytes are read straight
				// from disk.
				CComponent compoHeader = (CComponent)lstBoxCompo.GetSelectedKey();

				// Chargement de l'image de l'élément
				byte[] arrFileBuf = LoadFileBuf(FCGlobal.GetCompoDirectory() + compoHeader.GetCompoFileName());

				// A null buffer means LoadFileBuf has already shown its error, so nothing more is
				// done.
				if(arrFileBuf != null)
				{
					// Affichage de l'accord
					using(FormCompoWebUploadInfo dlgUpInfo = new FormCompoWebUploadInfo())
					if(dlgUpInfo.ShowDialog() == DialogResult.OK)
					{
						// Upload de l'élément
						if(web.FCNetUpload.UploadFile(dlgUpInfo.GetInputName(), dlgUpInfo.GetInputEMail(), dlgUpInfo.GetInputBody(),
							compoHeader.GetCompoFileName(), arrFileBuf))
						{
							MessageBox.Show(this, "Your component have been uploaded successfully!" +
								"\r\n\r\nYou will receive a confirmation by e-mail in a couple of days.", 
								"Web Component Upload", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else
						{
							MessageBox.Show(this, "Error on uploading your file to the web site.", 
								"Web Component Upload", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			else
			{
				MessageBox.Show(this, "You must select an item from the list!", 
					"Web Component Upload", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// With no selection this does nothing, whereas Upload shows a warning.
			if(lstBoxCompo.GetSelectedKey() != null)
			{
				CComponent compoHeader = (CComponent)lstBoxCompo.GetSelectedKey();
				ShowCompoPreview(compoHeader);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#endregion
	}
}
