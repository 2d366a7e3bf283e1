/*
 * Dialog that lets the user pick an output folder and either PNG or GIF, then exports the
 * component it was built with. Export is offered only when the component's licence code matches
 * the author's and the licence manager reports registration. Otherwise the Export button is hidden
 * and a notice with a link is shown. On Export, the folder text is normalized and checked, then
 * handed to ExportCompo, which pairs the chosen formater with a data wrapper for the component's
 * type and runs Open, Export and Close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace AltaRex
{
	/// <summary>
	/// Form that manage the selection of the component to export, the output folder
	/// and the output format.
	/// </summary>
	public class FormCompoExport : CBaseForm
	{
		private AltaRex.Control.APButtonText btnSave;
		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APSelectOptionImg optTypeGIF;
		private AltaRex.Control.APSelectOptionImg optTypePNG;
		private AltaRex.Control.APLabel lblExportType;
		private AltaRex.Control.APButtonText btnBrowseFile;
		private AltaRex.Control.APLabel lblTitleDesc;
		private AltaRex.Control.APLabel lblTile;
		private AltaRex.Control.APTextBox edtFileName;
		private AltaRex.Control.APLabel lblFileName;
		private System.Windows.Forms.PictureBox imgUnregist;
		private AltaRex.Control.APLabel lblUnregist;
		private AltaRex.Control.APLinkLabel lblUnregistLink;

		/// <summary>
		/// Static, so the last folder the user entered outlives this dialog instance and pre-fills
		/// the next one.
		/// </summary>
		static private string m_strLastFileName = null;

		private AltaRex.Control.COptionController m_optionExportType;
		private CComponent m_compo;

		/// <summary>
		/// Set once in the constructor. It drives both what InitializeComponentCustom shows and the
		/// early return in btnSave_Click.
		/// </summary>
		private bool m_bIsAllowExport;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		
		public FormCompoExport(CComponent compo)
		{
			m_compo = compo;
			// A null component short-circuits to false before any licence call. False hides the
			// Export button and makes btnSave_Click return without exporting.
			m_bIsAllowExport = (m_compo != null && m_compo.GetLicence().GetCode() == CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetCode() && CLicenceManager.Instance.IsRegisted());


			
			InitializeComponent();
			// Must run after InitializeComponent, because it sets visibility and options on the
			// controls created there.
			InitializeComponentCustom();
		}


		private CExportCompoFormater GetFormater(string strFilePath, string strCompoCode)
		{
			// Returns null when neither option is selected, and ExportCompo reports that case as
			// an error.
			if(m_optionExportType.IsSelected(optTypePNG))
			{
				return new CExportCompoFormaterPNG(strFilePath, strCompoCode);
			}
			else	if(m_optionExportType.IsSelected(optTypeGIF))
			{
				return new CExportCompoFormaterGIF(strFilePath, strCompoCode);
			}
			return null;
		}

		private CExportCompoData GetExportData(CComponent compo)
		{
			// Each case assumes GetData returns the data class matching that type and casts to it.
			// Other types give null.
			switch(compo.GetTypeCompo())
			{
				case CComponent.EType.TILE:
					return new CExportCompoDataTile((CCompoDataTile)compo.GetData());
				case CComponent.EType.SCENERY:
					return new CExportCompoDataScenary((CCompoDataScenery)compo.GetData());
				case CComponent.EType.SPRITE:
					return new CExportCompoDataSprite((CCompoDataSprite)compo.GetData());
				case CComponent.EType.FLAT:
					return new CExportCompoDataFlat((CCompoDataFlat)compo.GetData());
				default:
					return null;
			}
		}


		private bool ExportCompo(CComponent compo, string strFilePath)
		{
			CExportCompoFormater formater = GetFormater(strFilePath, compo.GetInfo().GetName());
			CExportCompoData expData = GetExportData(compo);

			// Both null checks run before Open, so an unsupported format or component type writes
			// no file.
			if(formater == null)
			{
				MessageBox.Show(this, "CExportCompoFormater error!", "Export Component",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if(expData == null)
			{
				MessageBox.Show(this, "CExportCompoData error!", "Export Component",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			try 
			{
				// Open, Export, Close must run in this order. Close runs even if Export throws,
				// so the bitmap and any open GIF encoder are released.
				formater.Open(compo.GetData().GetSizeX(), compo.GetData().GetSizeY());
				try
				{
					expData.Export(formater);
				}
				finally
				{
					formater.Close();
				}
				return true;
			} 
			catch(Exception ex) 
			{
				// Any exception from Open, Export or Close ends up here and is shown with its full
				// text. The method then returns false, so the dialog stays open.
				MessageBox.Show(this, "Exception Error : " + ex.ToString(), "Export Component",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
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


		#region Initialization 

		/// <summary>
		/// Custom GUI initialization function
		/// </summary>
		private void InitializeComponentCustom()
		{
			// When export is not allowed, the notice and link are shown and Export is hidden; when
			// it is allowed, the reverse.
			imgUnregist.Visible = !m_bIsAllowExport;
			lblUnregist.Visible = !m_bIsAllowExport;
			lblUnregistLink.Visible = !m_bIsAllowExport;
			btnSave.Visible = m_bIsAllowExport;

			m_optionExportType = new AltaRex.Control.COptionController();
			optTypePNG.AttachToController(m_optionExportType);
			optTypeGIF.AttachToController(m_optionExportType);
			// PNG is the selected format each time the dialog opens.
			m_optionExportType.SetCtrlSelected(optTypePNG, true);

			// The first time, this falls back to the compile directory; after that it uses the
			// folder saved by the last Export click.
			edtFileName.Text = (m_strLastFileName != null ? m_strLastFileName : FCGlobal.GetCompilDirectory());
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCompoExport));
			this.btnSave = new AltaRex.Control.APButtonText();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.optTypeGIF = new AltaRex.Control.APSelectOptionImg();
			this.optTypePNG = new AltaRex.Control.APSelectOptionImg();
			this.lblExportType = new AltaRex.Control.APLabel();
			this.btnBrowseFile = new AltaRex.Control.APButtonText();
			this.lblTile = new AltaRex.Control.APLabel();
			this.lblTitleDesc = new AltaRex.Control.APLabel();
			this.edtFileName = new AltaRex.Control.APTextBox();
			this.lblFileName = new AltaRex.Control.APLabel();
			this.imgUnregist = new System.Windows.Forms.PictureBox();
			this.lblUnregist = new AltaRex.Control.APLabel();
			this.lblUnregistLink = new AltaRex.Control.APLinkLabel();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.BorderSize = 4;
			this.btnSave.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnSave.Location = new System.Drawing.Point(264, 160);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 32);
			this.btnSave.TabIndex = 10;
			this.btnSave.Text = "Export";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.BorderSize = 4;
			this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(352, 160);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 32);
			this.btnClose.TabIndex = 11;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// optTypeGIF
			// 
			this.optTypeGIF.BorderSize = 4;
			this.optTypeGIF.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optTypeGIF.Location = new System.Drawing.Point(184, 72);
			this.optTypeGIF.Name = "optTypeGIF";
			this.optTypeGIF.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTypeGIF.OptionImage")));
			this.optTypeGIF.Size = new System.Drawing.Size(48, 24);
			this.optTypeGIF.TabIndex = 4;
			// 
			// optTypePNG
			// 
			this.optTypePNG.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(100)), ((System.Byte)(180)), ((System.Byte)(210)));
			this.optTypePNG.BorderSize = 4;
			this.optTypePNG.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optTypePNG.Location = new System.Drawing.Point(120, 72);
			this.optTypePNG.Name = "optTypePNG";
			this.optTypePNG.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTypePNG.OptionImage")));
			this.optTypePNG.Size = new System.Drawing.Size(56, 24);
			this.optTypePNG.TabIndex = 3;
			// 
			// lblExportType
			// 
			this.lblExportType.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblExportType.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblExportType.Location = new System.Drawing.Point(8, 72);
			this.lblExportType.Name = "lblExportType";
			this.lblExportType.Size = new System.Drawing.Size(112, 24);
			this.lblExportType.TabIndex = 2;
			this.lblExportType.Text = "Export format :";
			this.lblExportType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnBrowseFile
			// 
			this.btnBrowseFile.BorderSize = 4;
			this.btnBrowseFile.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.btnBrowseFile.Location = new System.Drawing.Point(408, 104);
			this.btnBrowseFile.Name = "btnBrowseFile";
			this.btnBrowseFile.Size = new System.Drawing.Size(24, 24);
			this.btnBrowseFile.TabIndex = 7;
			this.btnBrowseFile.Text = "...";
			this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
			// 
			// lblTile
			// 
			this.lblTile.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTile.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTile.Location = new System.Drawing.Point(8, 8);
			this.lblTile.Name = "lblTile";
			this.lblTile.Size = new System.Drawing.Size(432, 24);
			this.lblTile.TabIndex = 0;
			this.lblTile.Text = "Component Export Option :";
			this.lblTile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitleDesc
			// 
			this.lblTitleDesc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblTitleDesc.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitleDesc.Location = new System.Drawing.Point(8, 32);
			this.lblTitleDesc.Name = "lblTitleDesc";
			this.lblTitleDesc.Size = new System.Drawing.Size(432, 24);
			this.lblTitleDesc.TabIndex = 1;
			this.lblTitleDesc.Text = "This function will export all the animation sequences of the current component int" +
				"o multiple image files.";
			this.lblTitleDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtFileName
			// 
			this.edtFileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtFileName.Location = new System.Drawing.Point(120, 104);
			this.edtFileName.Name = "edtFileName";
			this.edtFileName.Size = new System.Drawing.Size(280, 20);
			this.edtFileName.TabIndex = 6;
			this.edtFileName.Text = "";
			this.edtFileName.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblFileName
			// 
			this.lblFileName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblFileName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFileName.Location = new System.Drawing.Point(8, 104);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(112, 16);
			this.lblFileName.TabIndex = 5;
			this.lblFileName.Text = "Output folder :";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imgUnregist
			// 
			this.imgUnregist.Image = ((System.Drawing.Image)(resources.GetObject("imgUnregist.Image")));
			this.imgUnregist.Location = new System.Drawing.Point(8, 144);
			this.imgUnregist.Name = "imgUnregist";
			this.imgUnregist.Size = new System.Drawing.Size(24, 24);
			this.imgUnregist.TabIndex = 35;
			this.imgUnregist.TabStop = false;
			// 
			// lblUnregist
			// 
			this.lblUnregist.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblUnregist.ForeColor = System.Drawing.Color.Red;
			this.lblUnregist.Location = new System.Drawing.Point(32, 144);
			this.lblUnregist.Name = "lblUnregist";
			this.lblUnregist.Size = new System.Drawing.Size(312, 23);
			this.lblUnregist.TabIndex = 8;
			this.lblUnregist.Text = "Only components registered with a personal licence can be exported. Visit the web" +
				" site to obtain a personal licence.";
			this.lblUnregist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUnregistLink
			// 
			this.lblUnregistLink.Font = new System.Drawing.Font("04b11", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
			this.lblUnregistLink.LinkArea = new System.Windows.Forms.LinkArea(0, 26);
			this.lblUnregistLink.Location = new System.Drawing.Point(32, 168);
			this.lblUnregistLink.Name = "lblUnregistLink";
			this.lblUnregistLink.Size = new System.Drawing.Size(216, 16);
			this.lblUnregistLink.TabIndex = 9;
			this.lblUnregistLink.TabStop = true;
			this.lblUnregistLink.Text = "http://www.sprite.example/";
			this.lblUnregistLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormCompoExport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 200);
			this.Controls.Add(this.lblUnregistLink);
			this.Controls.Add(this.lblUnregist);
			this.Controls.Add(this.imgUnregist);
			this.Controls.Add(this.optTypePNG);
			this.Controls.Add(this.optTypeGIF);
			this.Controls.Add(this.lblExportType);
			this.Controls.Add(this.btnBrowseFile);
			this.Controls.Add(this.lblTitleDesc);
			this.Controls.Add(this.lblTile);
			this.Controls.Add(this.edtFileName);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSave);
			this.Name = "FormCompoExport";
			this.Text = "Export Component";
			this.Load += new System.EventHandler(this.FormCompoExport_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// EventHandler
		/// </summary>
		private void FormCompoExport_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// EventHandler
		/// Browse the file system to select the output folder.
		/// </summary>
		private void btnBrowseFile_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();

			dialog.Description = "Select the export folder.";
			dialog.ShowNewFolderButton = true;
			dialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			// Forward slashes in the box are turned into backslashes before the text seeds the
			// dialog's starting folder.
			dialog.SelectedPath = edtFileName.Text.Replace("/", "\\");

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				edtFileName.Text = dialog.SelectedPath;
			}
		}

		/// <summary>
		/// EventHandler
		/// Export the selected component.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Slashes are normalized to '/' and one is appended if missing, so the formaters can
			// append file names directly: "C:\out" becomes "C:/out/".
			string strFilePath = edtFileName.Text.Replace("\\", "/");
			if(!m_bIsAllowExport)
				return;

			if(!strFilePath.EndsWith("/"))
				strFilePath += "/";
			if(!System.IO.Directory.Exists(strFilePath))
			{
				MessageBox.Show(this, "Output directory doesn't exist!", "Export Component",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
				
			if(ExportCompo(m_compo, strFilePath))
			{
				MessageBox.Show(this, "Export completed!", "Export Component", 
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				// The dialog closes only on success. On failure the user can change the folder or
				// format and try again.
				Close();
			}

			// Reached after any export attempt, whether it succeeded or failed, but not when the
			// folder is missing. It stores the raw box text, not the normalized path.
			m_strLastFileName = edtFileName.Text;
		}

		/// <summary>
		/// EventHandler
		/// Close the export form.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}


	}
}
