/*
 * Lists the component files found in the component directory and lets the user preview one or load
 * it, handing the fully loaded component back to the caller. When the form loads, each *.apc file
 * is read header-only, filtered by type and licence, and added to the list with the header object
 * as the item key. Preview and load then reread that file in full from the directory plus the
 * header's file name. A preview window, once open, follows the list selection and closes with the
 * dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormCompoLoad.
	/// </summary>
	public class FormCompoLoad : CBaseForm
	{
		private AltaRex.Control.APLabel lbltitle;
		private AltaRex.Control.APListBox lstBoxCompo;
		private AltaRex.Control.APButtonText btnCancel;
		private AltaRex.Control.APButtonText btnLoad;
		private AltaRex.Control.APButtonText btnPreview;
		private AltaRex.Control.APComponentInfo ctrlCompoInfo;
		private AltaRex.Control.APSelectOptionImg optFlat;
		private AltaRex.Control.APSelectOptionImg optTile;
		private AltaRex.Control.APSelectOptionImg optScenery;
		private AltaRex.Control.APSelectOptionImg optSprite;
		private AltaRex.Control.COptionController m_optionCompoType;
		/// <summary>
		/// m_bLoadFixType is true when the caller passed a concrete type; the type option buttons
		/// are then hidden so the filter cannot change.
		/// </summary>
		private bool m_bLoadOwnOnly, m_bLoadFixType;
		private CComponent.EType m_nCompoType;
		private CComponent m_compoSelected;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Passing CComponent.EType.UNKOWN shows components of every type until the user picks one;
		/// any other value fixes the filter.
		/// </summary>
		public FormCompoLoad(bool bLoadOwnOnly, CComponent.EType nCompoType)
		{
			m_bLoadOwnOnly = bLoadOwnOnly;
			m_bLoadFixType = (nCompoType != CComponent.EType.UNKOWN);
			m_nCompoType = nCompoType;
			m_compoSelected = null;

			InitializeComponent();

			// Must run after InitializeComponent, since it wires up the designer-created option
			// and list controls and reads m_bLoadFixType set above.
			InitializeComponentCustom();
		}
		
		/// <summary>
		/// Returns null unless the dialog was closed through a successful load in btnLoad_Click.
		/// </summary>
		public CComponent GetCompoSelected()
		{
			return m_compoSelected;
		}

		/// <summary>
		/// Rebuilds the list from scratch, so it runs again on every type change. A file that fails
		/// to load shows its own error box and is then skipped, because LoadCompo returns null and
		/// CanDisplay rejects null.
		/// </summary>
		private void LoadCompoList()
		{
			string[] astrFileList = Directory.GetFiles(FCGlobal.GetCompoDirectory(), "*.apc");

			lstBoxCompo.ClearContent();

			if (astrFileList == null)
				return;
			
			for (int i = 0; i < astrFileList.Length; i++)
			{
				string strFilename = astrFileList[i];

				// Load header only of compo.
				CComponent compo = this.LoadCompo(strFilename, true);

				if (this.CanDisplay(compo) == true)
					lstBoxCompo.AddItem(compo, this.MakeCompoField(compo));
			}
		}

		/// <summary>
		/// With own-only on, a component passes the licence check if it is unregistered, a system
		/// component, or has the same licence code as the current author. The type check is skipped
		/// while m_nCompoType is UNKOWN.
		/// </summary>
		private bool CanDisplay(CComponent compo)
		{
			if (compo == null)
				return false;

			// Check Compo Type.
			if (m_nCompoType != CComponent.EType.UNKOWN && m_nCompoType != compo.GetInfo().GetTypeCompo())
				return false;

			// Check Own Only.
			if (m_bLoadOwnOnly == true && !(compo.GetLicence().IsUnreg() || compo.GetLicence().IsSystem() ||
				compo.GetLicence().GetCode() == CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetCode()))
				return false;

			return true;
		}

		/// <summary>
		/// Field order matches the columns defined in InitializeComponentCustom: name, type text,
		/// category, last modification.
		/// </summary>
		private string[] MakeCompoField(CComponent compo)
		{
			string[] astrField = new string[4];

			astrField[0] = compo.GetInfo().GetName();
			astrField[1] = FCToText.CompoTypeToText(compo.GetTypeCompo());
			astrField[2] = compo.GetInfo().GetCategory();
			astrField[3] = compo.GetInfo().GetLastModif();

			return astrField;
		}

		/// <summary>
		/// Any exception is reported and shown to the user, and the method returns null, so every
		/// caller must check for null instead of catching.
		/// </summary>
		private CComponent LoadCompo(string strFileName, bool bHeaderOnly)
		{
			try
			{
				return CComponent.Load(strFileName, bHeaderOnly);
			}
			catch (Exception e)
			{
				FCReportCrash.ReportCrash(e);
				MessageBox.Show(this, "Error loading component [" + strFileName + "]\r\n\r\n" + e.Message,
					"Loading Component", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

		/// <summary>
		/// Takes a header-only component from the list and reloads the whole file so the preview
		/// can show GetData; the preview window is opened first if it is not already shown.
		/// </summary>
		public void ShowCompoPreview(CComponent compoHeader)
		{
			if (compoHeader == null)
				return;

			CComponent compo = LoadCompo(FCGlobal.GetCompoDirectory() + compoHeader.GetCompoFileName(), false);

			if (compo != null)
			{
				if (FormImagePreview.IsPreviewOpen() == false)
					FormImagePreview.ShowPreview(this);
				FormImagePreview.RefreshPreview(compo.GetData());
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

		private void InitializeComponentCustom()
		{
			this.m_optionCompoType = new Control.COptionController();
			this.optFlat.AttachToController(this.m_optionCompoType);
			this.optTile.AttachToController(this.m_optionCompoType);
			this.optScenery.AttachToController(this.m_optionCompoType);
			this.optSprite.AttachToController(this.m_optionCompoType);
			this.m_optionCompoType.SetVisible(!m_bLoadFixType);
			this.m_optionCompoType.SelectionChanged += new Control.COptionController.SelectionChangedEventHandler(this.OnCompoTypeChanged);

			this.lstBoxCompo.InitializeScroll();
			this.lstBoxCompo.DefineNewCol("Component's Name", 270);
			this.lstBoxCompo.DefineNewCol("Type", 140);
			this.lstBoxCompo.DefineNewCol("Category", 110);
			this.lstBoxCompo.DefineNewCol("Last Modif", 80);
			this.lstBoxCompo.ItemDoubleClicked += new EventHandler(this.OnListCompoItemDblClicked);
			this.lstBoxCompo.ItemSelectionChanged += new EventHandler(this. OnListCompoItemSelectionChanged);
			this.ctrlCompoInfo.Visible = false;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCompoLoad));
			this.lstBoxCompo = new AltaRex.Control.APListBox();
			this.btnCancel = new AltaRex.Control.APButtonText();
			this.btnLoad = new AltaRex.Control.APButtonText();
			this.lbltitle = new AltaRex.Control.APLabel();
			this.btnPreview = new AltaRex.Control.APButtonText();
			this.ctrlCompoInfo = new AltaRex.Control.APComponentInfo();
			this.optFlat = new AltaRex.Control.APSelectOptionImg();
			this.optTile = new AltaRex.Control.APSelectOptionImg();
			this.optScenery = new AltaRex.Control.APSelectOptionImg();
			this.optSprite = new AltaRex.Control.APSelectOptionImg();
			this.SuspendLayout();
			// 
			// lstBoxCompo
			// 
			this.lstBoxCompo.BackColor = System.Drawing.Color.Black;
			this.lstBoxCompo.Location = new System.Drawing.Point(8, 64);
			this.lstBoxCompo.Name = "lstBoxCompo";
			this.lstBoxCompo.Size = new System.Drawing.Size(608, 240);
			this.lstBoxCompo.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(544, 456);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 32);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Location = new System.Drawing.Point(448, 456);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(88, 32);
			this.btnLoad.TabIndex = 2;
			this.btnLoad.Text = "Load";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// lbltitle
			// 
			this.lbltitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lbltitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lbltitle.Location = new System.Drawing.Point(8, 8);
			this.lbltitle.Name = "lbltitle";
			this.lbltitle.Size = new System.Drawing.Size(304, 32);
			this.lbltitle.TabIndex = 3;
			this.lbltitle.Text = "Select a Component to Load :";
			this.lbltitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(352, 456);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(88, 32);
			this.btnPreview.TabIndex = 4;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// ctrlCompoInfo
			// 
			this.ctrlCompoInfo.BackColor = System.Drawing.Color.SkyBlue;
			this.ctrlCompoInfo.Location = new System.Drawing.Point(8, 312);
			this.ctrlCompoInfo.Name = "ctrlCompoInfo";
			this.ctrlCompoInfo.Size = new System.Drawing.Size(608, 136);
			this.ctrlCompoInfo.TabIndex = 5;
			// 
			// optFlat
			// 
			this.optFlat.Location = new System.Drawing.Point(416, 8);
			this.optFlat.Name = "optFlat";
			this.optFlat.OptionImage = ((System.Drawing.Image)(resources.GetObject("optFlat.OptionImage")));
			this.optFlat.Size = new System.Drawing.Size(48, 48);
			this.optFlat.TabIndex = 6;
			// 
			// optTile
			// 
			this.optTile.Location = new System.Drawing.Point(472, 8);
			this.optTile.Name = "optTile";
			this.optTile.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTile.OptionImage")));
			this.optTile.Size = new System.Drawing.Size(48, 48);
			this.optTile.TabIndex = 7;
			// 
			// optScenery
			// 
			this.optScenery.Location = new System.Drawing.Point(528, 8);
			this.optScenery.Name = "optScenery";
			this.optScenery.OptionImage = ((System.Drawing.Image)(resources.GetObject("optScenery.OptionImage")));
			this.optScenery.Size = new System.Drawing.Size(48, 48);
			this.optScenery.TabIndex = 8;
			// 
			// optSprite
			// 
			this.optSprite.Location = new System.Drawing.Point(584, 8);
			this.optSprite.Name = "optSprite";
			this.optSprite.OptionImage = ((System.Drawing.Image)(resources.GetObject("optSprite.OptionImage")));
			this.optSprite.Size = new System.Drawing.Size(48, 48);
			this.optSprite.TabIndex = 9;
			// 
			// FormCompoLoad
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 502);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.optSprite,
																		  this.optScenery,
																		  this.optTile,
																		  this.optFlat,
																		  this.ctrlCompoInfo,
																		  this.btnPreview,
																		  this.lbltitle,
																		  this.btnLoad,
																		  this.btnCancel,
																		  this.lstBoxCompo});
			this.MaximizeBox = false;
			this.Name = "FormCompoLoad";
			this.Text = "Load Component";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCompoLoad_Closing);
			this.Load += new System.EventHandler(this.FormCompoLoad_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormCompoLoad_Load(object sender, System.EventArgs e)
		{
			this.LoadCompoList();
		}

		private void FormCompoLoad_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Close preview form if open.
			FormImagePreview.ClosePreview();
		}

		/// <summary>
		/// Up and Down move the list selection whatever control has focus; returning true marks the
		/// key as handled. While a mouse button is held, the method returns false without calling
		/// the base method.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Only if the mouse button is NOT pressed.
			if (MouseButtons != MouseButtons.None)
				return false;

			// WM_KEYDOWN or WM_SYSKEYDOWN.
			if (msg.Msg == 0x0100 || msg.Msg == 0x0104)
			{
				if (keyData == (Keys.Up))
				{
					lstBoxCompo.ScrollSelectedUp();
					lstBoxCompo.Invalidate();
					return true;
				}
				else if (keyData == (Keys.Down))
				{
					lstBoxCompo.ScrollSelectedDown();
					lstBoxCompo.Invalidate();
					return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			// The key is the header-only component stored by LoadCompoList. If the full load
			// fails, the dialog stays open so another item can be picked; LoadCompo has already
			// shown the error.
			if (lstBoxCompo.GetSelectedKey() != null)
			{
				CComponent headerLoaded = (CComponent)lstBoxCompo.GetSelectedKey();
				CComponent compoLoaded = LoadCompo(FCGlobal.GetCompoDirectory() + headerLoaded.GetCompoFileName(), false);

				if (compoLoaded != null)
				{
					m_compoSelected = compoLoaded;
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}

		/// <summary>
		/// A double-click takes the same path as the Load button.
		/// </summary>
		private void OnListCompoItemDblClicked(object sender, EventArgs e)
		{
			btnLoad_Click(sender, e);
		}

		/// <summary>
		/// The preview follows the selection only when it is already open and is never opened from
		/// here; clearing the selection hides the info panel and closes the preview.
		/// </summary>
		private void OnListCompoItemSelectionChanged(object sender, EventArgs e)
		{
			if (lstBoxCompo.GetSelectedKey() != null)
			{
				CComponent compoSelected = (CComponent)lstBoxCompo.GetSelectedKey();
				ctrlCompoInfo.SetData(compoSelected);
				ctrlCompoInfo.Visible = true;

				if (FormImagePreview.IsPreviewOpen() == true)
					ShowCompoPreview(compoSelected);
			}
			else
			{
				ctrlCompoInfo.SetData(null);
				ctrlCompoInfo.Visible = false;

				FormImagePreview.ClosePreview();
			}

			this.ctrlCompoInfo.Invalidate();
		}

		/// <summary>
		/// A control that matches none of the four options leaves m_nCompoType unchanged, but the
		/// list is still rebuilt.
		/// </summary>
		private void OnCompoTypeChanged(System.Windows.Forms.Control ctrl)
		{
			if (ctrl == optFlat)
				m_nCompoType = CComponent.EType.FLAT;
			if (ctrl == optTile)
				m_nCompoType = CComponent.EType.TILE;
			if (ctrl == optScenery)
				m_nCompoType = CComponent.EType.SCENERY;
			if (ctrl == optSprite)
				m_nCompoType = CComponent.EType.SPRITE;

			LoadCompoList();
			this.Invalidate(true);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			if (lstBoxCompo.GetSelectedKey() != null)
			{
				CComponent headerLoaded = (CComponent)lstBoxCompo.GetSelectedKey();

				ShowCompoPreview(headerLoaded);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
