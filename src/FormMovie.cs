/*
 * Runs the movie editor window: it creates or loads a movie, loads the components it uses into a
 * shared cache, and lets the user edit one scene at a time. One selection object holds the current
 * movie, scene, time and action, and is shared with the scene editor, the action list and every
 * edit tool. The scene editor asks this form for a tool through GetSceneTool, and both controls
 * report changes back so the other can repaint. The view filter picks which layers are shown and
 * which stock list is offered. The cache lives from Load until Closing destroys it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AltaRex.Control;

namespace AltaRex
{
	public class FormMovie : CBaseForm{

		/// <summary>
		/// Picked once in the constructor; Load reads it to choose between building a new movie and
		/// asking for an existing one.
		/// </summary>
		bool m_bCreateNew;
		/// <summary>
		/// Shared state for the whole window, passed to the scene editor, the action list, the
		/// tools and the extra commands, so they all see one current movie, scene, time and action.
		/// </summary>
		CEditMovieSelection m_selection;
		/// <summary>
		/// Groups the six view options; the option it holds selected drives SetLayoutView,
		/// GetSelectedViewCompoType and part of GetSceneTool.
		/// </summary>
		COptionController m_optionView;
		
		APButtonText btnClose;
		APSelectOptionImg optViewTitle;
		APSelectOptionImg optViewFlat;
		APSelectOptionImg optViewScenery;
		APSelectOptionImg optViewSprite;
		APSelectOptionImg optViewAll;
		APListBlock lstblkStock;
		APLabel lblInstruc;
		APButtonText btnCompoStockPreview;
		APButtonText btnDialogIns;
		APButtonText btnSave;
		APSceneEdit ctrlEditScene;
		APSceneEditInfoBar ctrlSceneInfoBar;
		APLabel lblStock;
		APSelectOptionImg optGridOn;
		APImage imgBorder1;
		APImage imgBorder2;
		public APActionList ctrlActionList;
		private APSelectOptionImg optViewDialog;
		private APButtonText btnSceneProperties;
		private APButtonText btnMovieProperties;
		private APButtonText btnSceneNext;
		private APButtonText btnScenePrev;
		private APCheckBox chkShowActorName;
		private APCheckBox chkShowCompoFrame;
		private APLabel lblTitle;
		private APButtonText btnCompile;
		private APButtonText btnExtra;
		private APButtonImage btnSceneDelete;
		private APBin ctrlBin;
		private APButtonImage btnZoom;
		private ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The selection must exist before InitializeComponentCustom hands it to the controls, and
		/// the designer controls must exist before they are wired up.
		/// </summary>
		public FormMovie(bool bCreateNew)
		{
			m_bCreateNew = bCreateNew;
			m_selection = new CEditMovieSelection();
			InitializeComponent();
			InitializeComponentCustom();
		}
		
		/// <summary>
		/// Adds one scene so that a current scene exists for SetLayoutScene. Always returns true.
		/// </summary>
		bool OpenCreateNew(){
			
			CMovie movie = CMovie.CreateNew("movie name", "movie title", "movie description", "misc");
			movie.AddScene("scene name");
			m_selection.SetMovie(movie);
			EditMovieProperties();
			
			return true;
		}

		/// <summary>
		/// Returns false when the dialog is cancelled or yields no movie, and Load then closes the
		/// form.
		/// </summary>
		bool OpenLoadExisting(){
			
			FormMovieLoad frmMovieLoad = new FormMovieLoad();
			if(frmMovieLoad.ShowDialog(this) == DialogResult.OK){
				CMovie movie = frmMovieLoad.GetMovieSelected();
				if(movie != null){
					m_selection.SetMovie(movie);
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Backs up the existing movie file before it is overwritten. Any exception is reported and
		/// shown, and false is returned, which btnClose_Click uses to keep the window open.
		/// </summary>
		bool SaveMovie(){
			try{
				FCIOHelper.BackupFile(FCGlobal.GetMovieDirectory()+m_selection.GetCurrentMovie().GetMovieFileName());
				m_selection.GetCurrentMovie().SaveToFile(FCGlobal.GetMovieDirectory());
				MessageBox.Show(this, "Movie saved!", "Saving Movie", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}catch(Exception e){
				FCReportCrash.ReportCrash(e);
				MessageBox.Show(this, "Error when saving movie:\r\n\r\n"+e.ToString(), "Saving Movie", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		/// <summary>
		/// Load errors are reported and turned into null, which the caller counts as a missing
		/// component.
		/// </summary>
		CComponent LoadComponent(string strCompoCode){
			try{
				return CComponent.LoadFromCode(strCompoCode, false);
			}catch(Exception e){
				FCReportCrash.ReportCrash(e);
			}
			return null;
		}
		
		/// <summary>
		/// Creates the cache for this window, then loads each code once, since codes already cached
		/// are skipped. Codes that fail are gathered as full text and shown together in one dialog
		/// after the loop.
		/// </summary>
		void LoadMovieComponents(){
			ArrayList arrCodes = m_selection.GetCurrentMovie().GetCompoCodeList();
			ArrayList arrCompoAbsent = new ArrayList();
			CMovieCompoCache.CreateInstance();
			
			for(int i=0; i<arrCodes.Count; i++){
				string strCompoCode = (string)arrCodes[i];
				if(!CMovieCompoCache.Instance.IsCompoExist(strCompoCode)){
					CComponent compo = LoadComponent(strCompoCode);
					if(compo != null){
						CMovieCompoCache.Instance.AddCompo(compo);
					}else{
						arrCompoAbsent.Add(FCMiscFormat.CompoCodeToFullText(strCompoCode));
					}
				}
			}
			
			if(arrCompoAbsent.Count > 0){
				FormMovieCompoMissing formCompoMissing = new FormMovieCompoMissing(arrCompoAbsent);
				formCompoMissing.ShowDialog();
				formCompoMissing.Dispose();
			}
		}
		
		/// <summary>
		/// The movie's info and licence code go to the dialog; its result is not read here.
		/// </summary>
		void EditMovieProperties(){
			FormMovieProp formMovieProp = new FormMovieProp(m_selection.GetCurrentMovie().GetInfo(), m_selection.GetCurrentMovie().GetLicence().GetCode(), true);
			formMovieProp.ShowDialog();
			formMovieProp.Dispose();
		}
		
		void EditSceneProperties(){
			FormMovieSceneProp formSceneProp = new FormMovieSceneProp(m_selection.GetCurrentScene());
			formSceneProp.ShowDialog();
			formSceneProp.Dispose();
		}

		/// <summary>
		/// Default state: grid snapping on, actor names and frames shown, and the view set to all
		/// layers.
		/// </summary>
		void InitialLayout(){
			SetLayoutMovie();
			SetLayoutScene();
			optGridOn.SetSelected();
			chkShowActorName.Checked = true;
			chkShowCompoFrame.Checked = true;
			m_optionView.SetCtrlSelected(optViewAll);
			
		}
		
		void SetLayoutMovie(){
		}
		/// <summary>
		/// The index is zero-based, hence the +1: the first of 3 scenes, named "Intro", gives
		/// "Scene : Intro (1/3)".
		/// </summary>
		void SetLayoutScene(){
			lblTitle.Text = "Scene : "+m_selection.GetCurrentScene().GetName()+" ("+(m_selection.GetSceneSelected()+1)+"/"+m_selection.GetCurrentMovie().GetSceneCount()+")";
			
			ctrlEditScene.SceneUpdate();
			ctrlActionList.SceneUpdate();
			RefreshCompoStockList();

		}
		/// <summary>
		/// Each view sets a display mask and a sort mask for the scene editor, plus stock and
		/// instruction labels. Sprite view, for example, gives 4+32=36 to display and 39 to sort.
		/// If no option matches, both masks stay 0.
		/// </summary>
		void SetLayoutView(){
			int nLayerToDisp = 0;
			int nSortLayer = 0;
			if(m_optionView.GetCtrlSelected() == optViewTitle){
				nLayerToDisp = 0;
				nSortLayer = 1;
				lstblkStock.Visible = true;
				lblStock.Text = "Tiles stock";
				lblInstruc.Text = "Select a TILE from the stock list, then click directly on the scene to paint the tile.";
				btnDialogIns.Visible = false;
				optGridOn.Visible = false;
				// The tile view hides the grid toggle but forces it selected.
				optGridOn.SetSelected();
			}
			if(m_optionView.GetCtrlSelected() == optViewScenery){
				nLayerToDisp = 2;
				nSortLayer = 3;
				lstblkStock.Visible = true;
				lblStock.Text = "Sceneries stock";
				lblInstruc.Text = "Select a OBJECT from the stock list, then DRAG-IT over the scene to insert a new scenery.";
				btnDialogIns.Visible = false;
				optGridOn.Visible = true;
			}
			if(m_optionView.GetCtrlSelected() == optViewFlat){
				nLayerToDisp = 8+32;
				nSortLayer = 8+32+3;
				lstblkStock.Visible = true;
				lblStock.Text = "Flats img stock";
				lblInstruc.Text = "Select a OBJECT from the stock list, then DRAG-IT over the scene to insert a new actor.";
				btnDialogIns.Visible = false;
				optGridOn.Visible = true;
			}
			if(m_optionView.GetCtrlSelected() == optViewSprite){
				nLayerToDisp = 4+32;
				nSortLayer = 4+32+3;
				lstblkStock.Visible = true;
				lblStock.Text = "Sprites stock";
				lblInstruc.Text = "Select a OBJECT from the stock list, then DRAG-IT over the scene to insert a new actor.";
				btnDialogIns.Visible = false;
				optGridOn.Visible = true;
			}
			if(m_optionView.GetCtrlSelected() == optViewDialog){
				nLayerToDisp = 16+32;
				nSortLayer = 16+32+15;
				lstblkStock.Visible = false;
				lblStock.Text = "";
				lblInstruc.Text = "Click the CREATE DIALOG button to add a new dialog on the scene. To change the dialog position, drag-it over the scene.";
				btnDialogIns.Visible = true;
				optGridOn.Visible = false;
				// The dialog view hides the grid toggle and turns it off.
				optGridOn.SetUnSelected();
			}
			if(m_optionView.GetCtrlSelected() == optViewAll){
				nLayerToDisp = 60;
				nSortLayer = 63;
				lstblkStock.Visible = false;
				lblStock.Text = "";
				lblInstruc.Text = "Click on a object on the scene to select it.";
				btnDialogIns.Visible = false;
				optGridOn.Visible = true;
			}
			// The stock label and preview button follow the list's visibility, so they show in the
			// tile, scenery, flat and sprite views only.
			lblStock.Visible = lstblkStock.Visible;
			btnCompoStockPreview.Visible = lstblkStock.Visible;
			ctrlEditScene.SetViewLayer(nLayerToDisp, nSortLayer);
		}

		/// <summary>
		/// Codes starting with "#" are never looked up in the cache. In that case, or with nothing
		/// selected, the preview is refreshed without data and is not opened.
		/// </summary>
		void RefreshCompoPreview(){
			CMovieCompoStock.CStock stock = (CMovieCompoStock.CStock)lstblkStock.GetSelectedData();
			if(stock != null && stock.GetCompoCode() != null && !stock.GetCompoCode().StartsWith("#")){
				CComponent component = CMovieCompoCache.Instance.GetCompo(stock.GetCompoCode());
				FormImagePreview.ShowPreview(this);
				if(component != null){
					FormImagePreview.RefreshPreview(component.GetData());
				}else{
					FormImagePreview.RefreshPreview();
				}
			}else{
				FormImagePreview.RefreshPreview();
			}
		}

		/// <summary>
		/// The list shows the current scene's stock filtered by the view's type. The dialog and
		/// all-layers views map to UNKOWN, so the list is emptied.
		/// </summary>
		void RefreshCompoStockList(){
			if(GetSelectedViewCompoType() != CComponent.EType.UNKOWN){
				APSubCompoStock.CCompoStockTypeList lstType = new APSubCompoStock.CCompoStockTypeList(m_selection.GetCurrentScene().GetCompoStock(), GetSelectedViewCompoType());
				lstblkStock.SetData(lstType, 0, 99, true, true);
			}else{
				lstblkStock.SetData(null, 0, 0, false, false);
			}
			lstblkStock.Invalidate(true);
		}
		
		/// <summary>
		/// Dialog and all-layers views return UNKOWN.
		/// </summary>
		CComponent.EType GetSelectedViewCompoType(){
			if(m_optionView.GetCtrlSelected() == optViewTitle){
				return CComponent.EType.TILE;
			}
			if(m_optionView.GetCtrlSelected() == optViewFlat){
				return CComponent.EType.FLAT;
			}
			if(m_optionView.GetCtrlSelected() == optViewScenery){
				return CComponent.EType.SCENERY;
			}
			if(m_optionView.GetCtrlSelected() == optViewSprite){
				return CComponent.EType.SPRITE;
			}
			return CComponent.EType.UNKOWN;
		}
				
		/// <summary>
		/// Reads the modifier state at the moment of the call, so Alt must be held when the tool is
		/// requested.
		/// </summary>
		bool CheckAltKey(){
			return ((System.Windows.Forms.Control.ModifierKeys & Keys.Alt) != 0);
		}
		
		
		/// <summary>
		/// Callback for the scene editor. It picks a tool from the hit layer and info type and
		/// switches the view filter to match, so the stock list follows what was clicked. Holding
		/// Alt swaps scenery and sprite tools for their IsoAjust forms. Framing hits leave the view
		/// unchanged. With no matching hit, only the tile view yields a tool, and only once a stock
		/// tile is selected; otherwise null is returned.
		/// </summary>
		public CEditSceneTool GetSceneTool(CEditSceneTool.CToolInfo inf){
			if(inf != null && inf.m_nLayer == 2 && inf is CEditSceneTool.CToolInfoScenery){
				m_optionView.SetCtrlSelected(optViewScenery);
				if(CheckAltKey()){
					return new CEditSceneToolSceneryIsoAjust(inf, m_selection);
				}else{
					return new CEditSceneToolScenery(inf, m_selection);
				}
			}
			if(inf != null && inf.m_nLayer == 8 && inf is CEditSceneTool.CToolInfoActor){
				m_optionView.SetCtrlSelected(optViewFlat);
				return new CEditSceneToolActor(inf, m_selection);
			}
			if(inf != null && inf.m_nLayer == 4 && inf is CEditSceneTool.CToolInfoActor){
				m_optionView.SetCtrlSelected(optViewSprite);
				if(CheckAltKey()){
					return new CEditSceneToolActorIsoAjust(inf, m_selection);
				}else{
					return new CEditSceneToolActor(inf, m_selection);
				}
			}
			if(inf != null && inf.m_nLayer == 16 && inf is CEditSceneTool.CToolInfoDialog){
				m_optionView.SetCtrlSelected(optViewDialog);
				return new CEditSceneToolDialog(inf, m_selection);
			}
			if(inf != null && inf.m_nLayer == 32 && inf is CEditSceneTool.CToolInfoFraming){
				return new CEditSceneToolFraming(inf, m_selection);
			}
			if(m_optionView.GetCtrlSelected() == optViewTitle){
				CMovieCompoStock.CStock stock = (CMovieCompoStock.CStock)lstblkStock.GetSelectedData();
				if(stock == null){
					MessageBox.Show(this, "You must first select a tile from the stock list!", "Select Tile", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return null;
				}else{
					// A stock option of 1 becomes true; any other value becomes false.
					return new CEditSceneToolTile(stock.GetCompoCode(), stock.GetOption()==1, m_selection);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns true once it hands a create tool to the scene editor. Scenery needs the scenery
		/// view. Flat and sprite are interchangeable: a sprite code dragged in the flat view still
		/// gets an actor tool. Any other pairing returns false.
		/// </summary>
		public bool LaunchDragStock(CMovieCompoStock.CStock stock){
			if(GetSelectedViewCompoType() == CComponent.EType.SCENERY && FCMiscFormat.GetComponentType(stock.GetCompoCode()) == CComponent.EType.SCENERY){
				CEditSceneTool tool = new CEditSceneToolSceneryCreate(stock.GetCompoCode(), m_selection);
				ctrlEditScene.SetEditToolFromOutside(tool);
				Invalidate(true);
				return true;
			}
			if((GetSelectedViewCompoType() == CComponent.EType.FLAT || GetSelectedViewCompoType() == CComponent.EType.SPRITE) &&
			   (FCMiscFormat.GetComponentType(stock.GetCompoCode()) == CComponent.EType.FLAT || FCMiscFormat.GetComponentType(stock.GetCompoCode()) == CComponent.EType.SPRITE)){
				CEditSceneTool tool = new CEditSceneToolActorCreate(stock.GetCompoCode(), m_selection);
				ctrlEditScene.SetEditToolFromOutside(tool);
				Invalidate(true);
				return true;
			}
			return false;
		}
		
		
		protected override void Dispose(bool disposing){
			if(disposing){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires the designer controls to the shared selection and to this form's handlers.
		/// GetSceneTool is passed as the editor's tool source, and the info bar is registered on
		/// the scene editor.
		/// </summary>
		void InitializeComponentCustom(){

			m_optionView = new COptionController();
			optViewTitle.AttachToController(m_optionView);
			optViewFlat.AttachToController(m_optionView);
			optViewScenery.AttachToController(m_optionView);
			optViewSprite.AttachToController(m_optionView);
			optViewDialog.AttachToController(m_optionView);
			optViewAll.AttachToController(m_optionView);
			m_optionView.SelectionChanged += new COptionController.SelectionChangedEventHandler(OnViewSelectionChanged);
			
			lstblkStock.InitializeScroll();
			lstblkStock.CreateSubCtrl(typeof(APSubCompoStock), 48);
			lstblkStock.ListSelectChanged += new APListBlock.ListSelectionChangeHandler(OnCompoStockSelectChanged);
			lstblkStock.SetAddNewCaption("Add");
			
			ctrlEditScene.Initialize(new APSceneEdit.GetSceneToolHandler(GetSceneTool), m_selection);
			ctrlEditScene.ActionDataChanged += new APSceneEdit.ActionDataChangedHandler(OnSceneEditDataChanged);
			
			ctrlSceneInfoBar.RegSceneEdit(ctrlEditScene);
			
			ctrlActionList.Initialize(m_selection);
			ctrlActionList.SelectionChanged += new APActionList.SelectionChangedHandler(OnActionListSelectionChanged);
			ctrlActionList.ActionDataChanged += new APActionList.ActionDataChangedHandler(OnActionListDataChanged);
			
			optGridOn.AttachToSelf(new COptionController.SelectionChangedEventHandler(OnGridOnChanged));
			
			APButtonHelp.AddOverCtrl(ctrlActionList, "AltaRex.Help.FormHelpTimeLine");
		}

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMovie));
			this.btnClose = new AltaRex.Control.APButtonText();
			this.optViewTitle = new AltaRex.Control.APSelectOptionImg();
			this.optViewFlat = new AltaRex.Control.APSelectOptionImg();
			this.optViewScenery = new AltaRex.Control.APSelectOptionImg();
			this.optViewSprite = new AltaRex.Control.APSelectOptionImg();
			this.optViewDialog = new AltaRex.Control.APSelectOptionImg();
			this.optViewAll = new AltaRex.Control.APSelectOptionImg();
			this.btnDialogIns = new AltaRex.Control.APButtonText();
			this.imgBorder1 = new AltaRex.APImage();
			this.imgBorder2 = new AltaRex.APImage();
			this.lstblkStock = new AltaRex.Control.APListBlock();
			this.btnCompoStockPreview = new AltaRex.Control.APButtonText();
			this.btnSave = new AltaRex.Control.APButtonText();
			this.ctrlEditScene = new AltaRex.Control.APSceneEdit();
			this.ctrlSceneInfoBar = new AltaRex.Control.APSceneEditInfoBar();
			this.lblStock = new AltaRex.Control.APLabel();
			this.lblInstruc = new AltaRex.Control.APLabel();
			this.optGridOn = new AltaRex.Control.APSelectOptionImg();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.btnSceneProperties = new AltaRex.Control.APButtonText();
			this.ctrlActionList = new AltaRex.Control.APActionList();
			this.btnMovieProperties = new AltaRex.Control.APButtonText();
			this.btnSceneNext = new AltaRex.Control.APButtonText();
			this.btnScenePrev = new AltaRex.Control.APButtonText();
			this.chkShowActorName = new AltaRex.Control.APCheckBox();
			this.chkShowCompoFrame = new AltaRex.Control.APCheckBox();
			this.btnCompile = new AltaRex.Control.APButtonText();
			this.btnExtra = new AltaRex.Control.APButtonText();
			this.btnSceneDelete = new AltaRex.Control.APButtonImage();
			this.ctrlBin = new AltaRex.Control.APBin();
			this.btnZoom = new AltaRex.Control.APButtonImage();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.BorderSize = 4;
			this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(704, 520);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 32);
			this.btnClose.TabIndex = 23;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// optViewTitle
			// 
			this.optViewTitle.BorderSize = 4;
			this.optViewTitle.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optViewTitle.Location = new System.Drawing.Point(8, 56);
			this.optViewTitle.Name = "optViewTitle";
			this.optViewTitle.OptionImage = ((System.Drawing.Image)(resources.GetObject("optViewTitle.OptionImage")));
			this.optViewTitle.Size = new System.Drawing.Size(48, 48);
			this.optViewTitle.TabIndex = 4;
			this.toolTip.SetToolTip(this.optViewTitle, "TILE layer filter");
			// 
			// optViewFlat
			// 
			this.optViewFlat.BorderSize = 4;
			this.optViewFlat.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optViewFlat.Location = new System.Drawing.Point(64, 56);
			this.optViewFlat.Name = "optViewFlat";
			this.optViewFlat.OptionImage = ((System.Drawing.Image)(resources.GetObject("optViewFlat.OptionImage")));
			this.optViewFlat.Size = new System.Drawing.Size(48, 48);
			this.optViewFlat.TabIndex = 5;
			this.toolTip.SetToolTip(this.optViewFlat, "FLAT IMAGE layer filter");
			// 
			// optViewScenery
			// 
			this.optViewScenery.BorderSize = 4;
			this.optViewScenery.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optViewScenery.Location = new System.Drawing.Point(8, 112);
			this.optViewScenery.Name = "optViewScenery";
			this.optViewScenery.OptionImage = ((System.Drawing.Image)(resources.GetObject("optViewScenery.OptionImage")));
			this.optViewScenery.Size = new System.Drawing.Size(48, 48);
			this.optViewScenery.TabIndex = 7;
			this.toolTip.SetToolTip(this.optViewScenery, "SCENERY layer filter");
			// 
			// optViewSprite
			// 
			this.optViewSprite.BorderSize = 4;
			this.optViewSprite.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optViewSprite.Location = new System.Drawing.Point(64, 112);
			this.optViewSprite.Name = "optViewSprite";
			this.optViewSprite.OptionImage = ((System.Drawing.Image)(resources.GetObject("optViewSprite.OptionImage")));
			this.optViewSprite.Size = new System.Drawing.Size(48, 48);
			this.optViewSprite.TabIndex = 8;
			this.toolTip.SetToolTip(this.optViewSprite, "SPRITE layer filter");
			// 
			// optViewDialog
			// 
			this.optViewDialog.BorderSize = 4;
			this.optViewDialog.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optViewDialog.Location = new System.Drawing.Point(120, 56);
			this.optViewDialog.Name = "optViewDialog";
			this.optViewDialog.OptionImage = ((System.Drawing.Image)(resources.GetObject("optViewDialog.OptionImage")));
			this.optViewDialog.Size = new System.Drawing.Size(48, 48);
			this.optViewDialog.TabIndex = 6;
			this.toolTip.SetToolTip(this.optViewDialog, "DIALOG layer filter");
			// 
			// optViewAll
			// 
			this.optViewAll.BorderSize = 4;
			this.optViewAll.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optViewAll.Location = new System.Drawing.Point(120, 112);
			this.optViewAll.Name = "optViewAll";
			this.optViewAll.OptionImage = ((System.Drawing.Image)(resources.GetObject("optViewAll.OptionImage")));
			this.optViewAll.Size = new System.Drawing.Size(48, 48);
			this.optViewAll.TabIndex = 9;
			this.toolTip.SetToolTip(this.optViewAll, "Show All layer filter");
			// 
			// btnDialogIns
			// 
			this.btnDialogIns.BorderSize = 4;
			this.btnDialogIns.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnDialogIns.Location = new System.Drawing.Point(8, 216);
			this.btnDialogIns.Name = "btnDialogIns";
			this.btnDialogIns.Size = new System.Drawing.Size(144, 32);
			this.btnDialogIns.TabIndex = 12;
			this.btnDialogIns.Text = "Create Dialog";
			this.btnDialogIns.Click += new System.EventHandler(this.btnDialogIns_Click);
			// 
			// imgBorder1
			// 
			this.imgBorder1.ImageDisplayType = AltaRex.APImage.EImageDisplayType.TILED_HORIZONTAL;
			this.imgBorder1.ImageShow = ((System.Drawing.Image)(resources.GetObject("imgBorder1.ImageShow")));
			this.imgBorder1.Location = new System.Drawing.Point(0, 0);
			this.imgBorder1.Name = "imgBorder1";
			this.imgBorder1.Size = new System.Drawing.Size(784, 8);
			this.imgBorder1.TabIndex = 10;
			// 
			// imgBorder2
			// 
			this.imgBorder2.ImageDisplayType = AltaRex.APImage.EImageDisplayType.TILED_HORIZONTAL;
			this.imgBorder2.ImageShow = ((System.Drawing.Image)(resources.GetObject("imgBorder2.ImageShow")));
			this.imgBorder2.Location = new System.Drawing.Point(0, 40);
			this.imgBorder2.Name = "imgBorder2";
			this.imgBorder2.Size = new System.Drawing.Size(784, 8);
			this.imgBorder2.TabIndex = 19;
			// 
			// lstblkStock
			// 
			this.lstblkStock.Location = new System.Drawing.Point(8, 192);
			this.lstblkStock.Name = "lstblkStock";
			this.lstblkStock.Size = new System.Drawing.Size(144, 232);
			this.lstblkStock.TabIndex = 11;
			// 
			// btnCompoStockPreview
			// 
			this.btnCompoStockPreview.BorderSize = 4;
			this.btnCompoStockPreview.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnCompoStockPreview.Location = new System.Drawing.Point(8, 440);
			this.btnCompoStockPreview.Name = "btnCompoStockPreview";
			this.btnCompoStockPreview.Size = new System.Drawing.Size(160, 32);
			this.btnCompoStockPreview.TabIndex = 14;
			this.btnCompoStockPreview.Text = "Open Preview";
			this.btnCompoStockPreview.Click += new System.EventHandler(this.btnCompoStockPreview_Click);
			// 
			// btnSave
			// 
			this.btnSave.BorderSize = 4;
			this.btnSave.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnSave.Location = new System.Drawing.Point(704, 480);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(72, 32);
			this.btnSave.TabIndex = 22;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// ctrlEditScene
			// 
			this.ctrlEditScene.BackColor = System.Drawing.Color.Black;
			this.ctrlEditScene.Location = new System.Drawing.Point(176, 56);
			this.ctrlEditScene.Name = "ctrlEditScene";
			this.ctrlEditScene.Size = new System.Drawing.Size(504, 344);
			this.ctrlEditScene.TabIndex = 17;
			// 
			// ctrlSceneInfoBar
			// 
			this.ctrlSceneInfoBar.Location = new System.Drawing.Point(176, 424);
			this.ctrlSceneInfoBar.Name = "ctrlSceneInfoBar";
			this.ctrlSceneInfoBar.Size = new System.Drawing.Size(352, 16);
			this.ctrlSceneInfoBar.TabIndex = 18;
			// 
			// lblStock
			// 
			this.lblStock.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblStock.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.lblStock.Location = new System.Drawing.Point(8, 168);
			this.lblStock.Name = "lblStock";
			this.lblStock.Size = new System.Drawing.Size(160, 23);
			this.lblStock.TabIndex = 10;
			this.lblStock.Text = "Stock List :";
			// 
			// lblInstruc
			// 
			this.lblInstruc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblInstruc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.lblInstruc.Location = new System.Drawing.Point(8, 480);
			this.lblInstruc.Name = "lblInstruc";
			this.lblInstruc.Size = new System.Drawing.Size(160, 72);
			this.lblInstruc.TabIndex = 24;
			this.lblInstruc.Text = "xxx";
			// 
			// optGridOn
			// 
			this.optGridOn.BackColor = System.Drawing.Color.LightBlue;
			this.optGridOn.BorderSize = 4;
			this.optGridOn.ClickAction = AltaRex.Control.APSelectOption.EClickAction.CHECK;
			this.optGridOn.Location = new System.Drawing.Point(704, 376);
			this.optGridOn.Name = "optGridOn";
			this.optGridOn.OptionImage = ((System.Drawing.Image)(resources.GetObject("optGridOn.OptionImage")));
			this.optGridOn.Size = new System.Drawing.Size(32, 32);
			this.optGridOn.TabIndex = 20;
			this.toolTip.SetToolTip(this.optGridOn, "Display Scene grid");
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.lblTitle.Location = new System.Drawing.Point(72, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(616, 32);
			this.lblTitle.TabIndex = 2;
			this.lblTitle.Text = "Scene : XXX";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSceneProperties
			// 
			this.btnSceneProperties.BorderSize = 4;
			this.btnSceneProperties.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.btnSceneProperties.Location = new System.Drawing.Point(704, 104);
			this.btnSceneProperties.Name = "btnSceneProperties";
			this.btnSceneProperties.Size = new System.Drawing.Size(72, 40);
			this.btnSceneProperties.TabIndex = 16;
			this.btnSceneProperties.Text = "Scene\'s property";
			this.btnSceneProperties.Click += new System.EventHandler(this.btnSceneProperties_Click);
			// 
			// ctrlActionList
			// 
			this.ctrlActionList.BackColor = System.Drawing.Color.Black;
			this.ctrlActionList.Location = new System.Drawing.Point(176, 448);
			this.ctrlActionList.Name = "ctrlActionList";
			this.ctrlActionList.Size = new System.Drawing.Size(504, 88);
			this.ctrlActionList.TabIndex = 21;
			// 
			// btnMovieProperties
			// 
			this.btnMovieProperties.BorderSize = 4;
			this.btnMovieProperties.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.btnMovieProperties.Location = new System.Drawing.Point(704, 56);
			this.btnMovieProperties.Name = "btnMovieProperties";
			this.btnMovieProperties.Size = new System.Drawing.Size(72, 40);
			this.btnMovieProperties.TabIndex = 15;
			this.btnMovieProperties.Text = "Movie\'s propertiy";
			this.btnMovieProperties.Click += new System.EventHandler(this.btnMovieProperties_Click);
			// 
			// btnSceneNext
			// 
			this.btnSceneNext.BorderSize = 4;
			this.btnSceneNext.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnSceneNext.Location = new System.Drawing.Point(720, 8);
			this.btnSceneNext.Name = "btnSceneNext";
			this.btnSceneNext.Size = new System.Drawing.Size(56, 32);
			this.btnSceneNext.TabIndex = 3;
			this.btnSceneNext.Text = ">>>";
			this.toolTip.SetToolTip(this.btnSceneNext, "Next Scene");
			this.btnSceneNext.Click += new System.EventHandler(this.btnSceneNext_Click);
			// 
			// btnScenePrev
			// 
			this.btnScenePrev.BorderSize = 4;
			this.btnScenePrev.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnScenePrev.Location = new System.Drawing.Point(8, 8);
			this.btnScenePrev.Name = "btnScenePrev";
			this.btnScenePrev.Size = new System.Drawing.Size(56, 32);
			this.btnScenePrev.TabIndex = 0;
			this.btnScenePrev.Text = "<<<";
			this.toolTip.SetToolTip(this.btnScenePrev, "Previous Scene");
			this.btnScenePrev.Click += new System.EventHandler(this.btnScenePrev_Click);
			// 
			// chkShowActorName
			// 
			this.chkShowActorName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkShowActorName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.chkShowActorName.Location = new System.Drawing.Point(564, 416);
			this.chkShowActorName.Name = "chkShowActorName";
			this.chkShowActorName.Size = new System.Drawing.Size(128, 12);
			this.chkShowActorName.TabIndex = 19;
			this.chkShowActorName.Text = "Show actor Name";
			this.chkShowActorName.CheckedChanged += new System.EventHandler(this.chkShowActorName_CheckedChanged);
			// 
			// chkShowCompoFrame
			// 
			this.chkShowCompoFrame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkShowCompoFrame.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.chkShowCompoFrame.Location = new System.Drawing.Point(564, 428);
			this.chkShowCompoFrame.Name = "chkShowCompoFrame";
			this.chkShowCompoFrame.Size = new System.Drawing.Size(128, 12);
			this.chkShowCompoFrame.TabIndex = 30;
			this.chkShowCompoFrame.Text = "Show all Frames";
			this.chkShowCompoFrame.CheckedChanged += new System.EventHandler(this.chkShowCompoFrame_CheckedChanged);
			// 
			// btnCompile
			// 
			this.btnCompile.BorderSize = 4;
			this.btnCompile.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.btnCompile.Location = new System.Drawing.Point(704, 328);
			this.btnCompile.Name = "btnCompile";
			this.btnCompile.Size = new System.Drawing.Size(72, 40);
			this.btnCompile.TabIndex = 25;
			this.btnCompile.Text = "Produces Movie";
			this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
			// 
			// btnExtra
			// 
			this.btnExtra.BorderSize = 4;
			this.btnExtra.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.btnExtra.Location = new System.Drawing.Point(704, 208);
			this.btnExtra.Name = "btnExtra";
			this.btnExtra.Size = new System.Drawing.Size(72, 40);
			this.btnExtra.TabIndex = 26;
			this.btnExtra.Text = "extra command";
			this.btnExtra.Click += new System.EventHandler(this.btnExtra_Click);
			// 
			// btnSceneDelete
			// 
			this.btnSceneDelete.BorderSize = 4;
			this.btnSceneDelete.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnSceneDelete.ButtonImage")));
			this.btnSceneDelete.Location = new System.Drawing.Point(696, 16);
			this.btnSceneDelete.Name = "btnSceneDelete";
			this.btnSceneDelete.Size = new System.Drawing.Size(22, 22);
			this.btnSceneDelete.TabIndex = 27;
			this.toolTip.SetToolTip(this.btnSceneDelete, "Delete actual Scene");
			this.btnSceneDelete.Click += new System.EventHandler(this.btnSceneDelete_Click);
			// 
			// ctrlBin
			// 
			this.ctrlBin.BinImage = ((System.Drawing.Image)(resources.GetObject("ctrlBin.BinImage")));
			this.ctrlBin.Location = new System.Drawing.Point(704, 416);
			this.ctrlBin.Name = "ctrlBin";
			this.ctrlBin.Size = new System.Drawing.Size(44, 44);
			this.ctrlBin.TabIndex = 28;
			this.toolTip.SetToolTip(this.ctrlBin, "Drags component here to delete");
			// 
			// btnZoom
			// 
			this.btnZoom.BorderSize = 4;
			this.btnZoom.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnZoom.ButtonImage")));
			this.btnZoom.Location = new System.Drawing.Point(744, 376);
			this.btnZoom.Name = "btnZoom";
			this.btnZoom.Size = new System.Drawing.Size(32, 32);
			this.btnZoom.TabIndex = 29;
			this.toolTip.SetToolTip(this.btnZoom, "Open ZOOM tool window");
			this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
			// 
			// FormMovie
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 558);
			this.Controls.Add(this.btnDialogIns);
			this.Controls.Add(this.btnZoom);
			this.Controls.Add(this.ctrlBin);
			this.Controls.Add(this.btnSceneDelete);
			this.Controls.Add(this.btnExtra);
			this.Controls.Add(this.btnCompile);
			this.Controls.Add(this.chkShowCompoFrame);
			this.Controls.Add(this.chkShowActorName);
			this.Controls.Add(this.btnScenePrev);
			this.Controls.Add(this.btnSceneNext);
			this.Controls.Add(this.btnMovieProperties);
			this.Controls.Add(this.ctrlActionList);
			this.Controls.Add(this.btnSceneProperties);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.optGridOn);
			this.Controls.Add(this.lblInstruc);
			this.Controls.Add(this.lblStock);
			this.Controls.Add(this.ctrlSceneInfoBar);
			this.Controls.Add(this.ctrlEditScene);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCompoStockPreview);
			this.Controls.Add(this.lstblkStock);
			this.Controls.Add(this.optViewAll);
			this.Controls.Add(this.optViewDialog);
			this.Controls.Add(this.optViewSprite);
			this.Controls.Add(this.optViewScenery);
			this.Controls.Add(this.optViewFlat);
			this.Controls.Add(this.optViewTitle);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.imgBorder2);
			this.Controls.Add(this.imgBorder1);
			this.Name = "FormMovie";
			this.Text = "Movie Edition Form";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMovie_Closing);
			this.Load += new System.EventHandler(this.FormMovie_Load);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// A failed open calls Close, and the null check keeps layout from running when no movie
		/// was set.
		/// </summary>
		void FormMovie_Load(object sender, EventArgs e){
			if(m_bCreateNew){
				if(!OpenCreateNew()){
					Close();
				}
			}else{
				if(!OpenLoadExisting()){
					Close();
				}
			}
			if(m_selection.GetCurrentMovie() != null){
				LoadMovieComponents();
				InitialLayout();
			}
		}

		/// <summary>
		/// Runs on every close, saved or not, and drops the cache built in LoadMovieComponents.
		/// </summary>
		void FormMovie_Closing(object sender, System.ComponentModel.CancelEventArgs e){
			FormZoom.CloseZoom();
			FormImagePreview.ClosePreview();
			CMovieCompoCache.DestroyInstance();
		}

		
		/// <summary>
		/// While any mouse button is held, command keys are refused (false), so keys cannot act in
		/// the middle of a drag.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData){
			if(System.Windows.Forms.Control.MouseButtons != MouseButtons.None){
				return false;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
		
		/// <summary>
		/// The layout runs before the list refresh, as the list's visibility and type both come
		/// from the same selected view.
		/// </summary>
		void OnViewSelectionChanged(System.Windows.Forms.Control ctrl){
			SetLayoutView();
			RefreshCompoStockList();
			Invalidate(true);
		}

		/// <summary>
		/// 60 is 4+8+16+32, the layer values GetSceneTool checks for sprite, flat, dialog and
		/// framing. A change only on layer 2, with 2 &amp; 60 = 0, leaves the action list as it is.
		/// </summary>
		public void OnSceneEditDataChanged(int nLayerUpdated){
			if((nLayerUpdated & 60) != 0){
				ctrlActionList.AssertSelectedOnScreen();
				ctrlActionList.Refresh();
			}
		}
		
		/// <summary>
		/// A time change needs TimeUpdate before the repaint; a new selected action only needs a
		/// repaint.
		/// </summary>
		public void OnActionListSelectionChanged(bool bTimeChange, bool bActionSelectedChange){
			if(bTimeChange){
				ctrlEditScene.TimeUpdate();
				ctrlEditScene.Invalidate();
			}
			if(bActionSelectedChange){
				ctrlEditScene.Invalidate();
			}
		}

		public void OnActionListDataChanged(){
			ctrlEditScene.Refresh();
		}
		
		void OnCompoStockSelectChanged(int iSelected){
			if(FormImagePreview.IsPreviewOpen()){
				RefreshCompoPreview();
			}
		}
		

		/// <summary>
		/// The new dialog starts at the selected time and the view centre. It is added and selected
		/// only when the editor returns OK; the delete flag is ignored.
		/// </summary>
		void btnDialogIns_Click(object sender, EventArgs e){
			SPoint pointCenter = ctrlEditScene.GetViewCenter();
			CMovieActionDialog actionDialog = new CMovieActionDialog(m_selection.GetTimeSelected(), 40, "Insert Dialog Text here.", pointCenter, CRuntimeFont.EFontSize.SizeMedium);
			APActionViewDialog actionViewDialog = new APActionViewDialog();
			bool bOk;
			bool bDel;
			actionViewDialog.EditView(actionDialog, m_selection.GetCurrentScene(), out bOk, out bDel);
			if(bOk){
				m_selection.GetCurrentScene().GetActionList().AddActionDialog(actionDialog);
				m_selection.SetActionSelected(actionDialog);
				ctrlEditScene.Refresh();
				ctrlActionList.Refresh();
				Invalidate(true);
			}
		}

		void btnCompoStockPreview_Click(object sender, EventArgs e){
			RefreshCompoPreview();
		}

		/// <summary>
		/// Snapping is on only when the handler receives optGridOn itself.
		/// </summary>
		void OnGridOnChanged(System.Windows.Forms.Control ctrl){
			ctrlEditScene.SetSnapToGrid(ctrl == optGridOn);
			ctrlEditScene.Invalidate();
		}
		void chkShowActorName_CheckedChanged(object sender, EventArgs e){
			ctrlEditScene.SetShowActorName(chkShowActorName.Checked);
			ctrlEditScene.Invalidate();
		}
		void chkShowCompoFrame_CheckedChanged(object sender, EventArgs e){
			ctrlEditScene.SetShowCompoFrame(chkShowCompoFrame.Checked);
			ctrlEditScene.Invalidate();
		}
		void btnMovieProperties_Click(object sender, EventArgs e){
			EditMovieProperties();
			SetLayoutMovie();
			Invalidate(true);
		}
		void btnSceneProperties_Click(object sender, EventArgs e){
			EditSceneProperties();
			SetLayoutScene();
			SetLayoutView();
			Invalidate(true);
		}
		/// <summary>
		/// At index 0 the index stays 0, and the scene is re-selected and redrawn whenever
		/// SetSceneSelected returns true.
		/// </summary>
		void btnScenePrev_Click(object sender, EventArgs e){
			int nSceneSelected = m_selection.GetSceneSelected();
			if(nSceneSelected > 0){
				nSceneSelected--;
			}
			if(m_selection.SetSceneSelected(nSceneSelected)){
				SetLayoutScene();
				SetLayoutView();
				Invalidate(true);
			}
		}
		/// <summary>
		/// From the last scene, confirming adds a scene named after the new count (3 scenes give
		/// "New Scene #4"), and AddScene's return value becomes the index to select.
		/// </summary>
		void btnSceneNext_Click(object sender, EventArgs e){

			int nSceneSelected = m_selection.GetSceneSelected();
			if(nSceneSelected >= m_selection.GetCurrentMovie().GetSceneCount()-1){
				if(MessageBox.Show(this, "Do you want to add a new scene?", "Adding scene", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK){
					nSceneSelected = m_selection.GetCurrentMovie().AddScene("New Scene #"+(m_selection.GetCurrentMovie().GetSceneCount()+1));
				}
			}else{
				nSceneSelected++;
			}
				
			if(m_selection.SetSceneSelected(nSceneSelected)){
				SetLayoutScene();
				SetLayoutView();
				Invalidate(true);
			}
		}
		/// <summary>
		/// The last remaining scene cannot be deleted. After deleting the final index, the index is
		/// clamped: deleting index 2 of 3 leaves 2 scenes and selects index 1.
		/// </summary>
		void btnSceneDelete_Click(object sender, EventArgs e){
			if(m_selection.GetCurrentMovie().GetSceneCount() <= 1){
				MessageBox.Show(this, "You can't delete this scene!", "Scene deletion", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if(MessageBox.Show(this, "Are you sure you want to delete this Scene?", "Scene deletion", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK){
				int nSceneSelected = m_selection.GetSceneSelected();
				m_selection.GetCurrentMovie().DeleteScene(nSceneSelected);
				if(nSceneSelected >= m_selection.GetCurrentMovie().GetSceneCount()){
					nSceneSelected = m_selection.GetCurrentMovie().GetSceneCount()-1;
				}
				m_selection.SetSceneSelected(nSceneSelected);
				SetLayoutScene();
				SetLayoutView();
				Invalidate(true);
				MessageBox.Show(this, "Scene deleted!", "Scene deletion", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		
		/// <summary>
		/// The two extra commands share the selection. On OK the selected action is cleared and the
		/// scene and view are laid out again.
		/// </summary>
		void btnExtra_Click(object sender, EventArgs e){
			System.Windows.Forms.Control[] arrCtrl = new System.Windows.Forms.Control[2];
			arrCtrl[0] = new APMovieExtraCopyScenery(m_selection);
			arrCtrl[1] = new APMovieExtraReorgAction(m_selection);
			FormExtra frmExtra = new FormExtra(arrCtrl);
			DialogResult res = frmExtra.ShowDialog(this);
			if(res == DialogResult.OK){
				m_selection.UnSelectAction();
				SetLayoutScene();
				SetLayoutView();
				Invalidate(true);
			}
		}

		void btnZoom_Click(object sender, EventArgs e){
			FormZoom.ShowZoom(ctrlEditScene);
		}

		void btnCompile_Click(object sender, EventArgs e){
			FormMovieCompiler frmCompiler = new FormMovieCompiler(m_selection.GetCurrentMovie());
			frmCompiler.ShowDialog();
			frmCompiler.Dispose();
		}
		void btnSave_Click(object sender, EventArgs e){
			SaveMovie();
		}
		/// <summary>
		/// Yes closes only if the save succeeded; No closes without saving; Cancel does nothing.
		/// </summary>
		void btnClose_Click(object sender, EventArgs e){
			DialogResult res = MessageBox.Show(this, "Do you want to save before closing?", "Closing", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if(res == DialogResult.Yes){
				if(SaveMovie()){
					Close();
				}
			}
			if(res == DialogResult.No){
				Close();
			}
		}

				
	}

}
