namespace AltaRex
{
    partial class FormCompo
    {
        /// <summary>
        /// Variable requise par le concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponentCustom()
        {
            // Set up tool option system
            this.optToolPencil.AttachToController(this.m_optionTool);
            this.optToolPencil.SetSwitchNext(this.optToolPencilLrg);
            this.optToolPencilLrg.AttachToController(this.m_optionTool);
            this.optToolPencilLrg.SetSwitchNext(this.optToolPencil);
            this.optToolLine.AttachToController(this.m_optionTool);
            this.optToolLine.SetSwitchNext(this.optToolIsoLine);
            this.optToolIsoLine.AttachToController(this.m_optionTool);
            this.optToolIsoLine.SetSwitchNext(this.optToolLine);
            this.optToolPickCol.AttachToController(this.m_optionTool);
            this.optToolFiller.AttachToController(this.m_optionTool);
            this.optToolRectFrame.AttachToController(this.m_optionTool);
            this.optToolRectFrame.SetSwitchNext(this.optToolRectFull);
            this.optToolRectFull.AttachToController(this.m_optionTool);
            this.optToolRectFull.SetSwitchNext(this.optToolIsoRect);
            this.optToolIsoRect.AttachToController(this.m_optionTool);
            this.optToolIsoRect.SetSwitchNext(this.optToolRectFrame);
            this.optToolCircleFrame.AttachToController(this.m_optionTool);
            this.optToolCircleFrame.SetSwitchNext(this.optToolCircleFull);
            this.optToolCircleFull.AttachToController(this.m_optionTool);
            this.optToolCircleFull.SetSwitchNext(this.optToolIsoCircle);
            this.optToolIsoCircle.AttachToController(this.m_optionTool);
            this.optToolIsoCircle.SetSwitchNext(this.optToolCircleFrame);
            this.optToolSelect.AttachToController(this.m_optionTool);
            this.optToolMove.AttachToController(this.m_optionTool);
            this.optToolOverlapSimple.AttachToController(this.m_optionTool);
            this.optToolOverlapSimple.SetSwitchNext(this.optToolOverlap);
            this.optToolOverlap.AttachToController(this.m_optionTool);
            this.optToolOverlap.SetSwitchNext(this.optToolOverlapSimple);
            this.optToolOverlapDel.AttachToController(this.m_optionTool);
            this.optToolSmooth.AttachToController(this.m_optionTool);
            this.optToolSmooth.SetSwitchNext(this.optToolPenLight);
            this.optToolPenLight.AttachToController(this.m_optionTool);
            this.optToolPenLight.SetSwitchNext(this.optToolPenDark);
            this.optToolPenDark.AttachToController(this.m_optionTool);
            this.optToolPenDark.SetSwitchNext(this.optToolSmooth);

            this.m_optionTool.SelectionChanged += OnToolSelectionChanged;

            // Set up help text
            Control.APButtonHelp.AddOverCtrl(this.optToolOverlapSimple, "AltaRex.Help.FormHelpOverlap");
            Control.APButtonHelp.AddOverCtrl(this.optToolOverlap, "AltaRex.Help.FormHelpOverlap");
            Control.APButtonHelp.AddOverCtrl(this.lstblkSequence, "AltaRex.Help.FormHelpSequence");

            // Setup image edit and scrollbar attachment
            this.ctrlImageEdit.InitializeScroll();
            this.ctrlInfoBar.RegImageEdit(this.ctrlImageEdit);

            // Setup image/sequence sub edition controls
            this.lstblkSequence.InitializeScroll();
            this.lstblkSequence.CreateSubCtrl(typeof(Control.APSubEditSequence), 36);
            this.lstblkSequence.ListSelectChanged += OnListSequenceSelectChanged;
            this.lstblkSequence.SetAddNewCaption("Add New Sequence");



            this.lstblkFrame.InitializeScroll();
            this.lstblkFrame.CreateSubCtrl(typeof(Control.APSubEditCompoImg), 32);
            this.lstblkFrame.ListSelectChanged += OnListFrameSelectChanged;
            this.lstblkFrame.SetAddNewCaption("Add New Frame");

        }
        private void InitializeComponentLinked()
        {
            // Update linked ctrl
            if (this.lstblkSequence.Visible == true && this.lstblkFrame.Visible == false)
            {
                this.lstblkSequence.Height = this.lstblkFrame.Bottom - this.lstblkSequence.Top;
            }
            if (this.lstblkSequence.Visible == false && this.lstblkFrame.Visible == true)
            {
                int loc_nBottom = this.lstblkFrame.Bottom;
                this.lstblkFrame.Location = this.lstblkSequence.Location;
                this.lstblkFrame.Height = loc_nBottom - this.lstblkFrame.Top;
            }
            // Update controls linked by visibility
            this.lblblkSequence.Visible = this.lstblkSequence.Visible;
            this.lblblkSequence.Top = this.lstblkSequence.Top - this.lblblkSequence.Height;

            this.lblblkFrame.Visible = this.lstblkFrame.Visible;
            this.lblblkFrame.Top = this.lstblkFrame.Top - this.lblblkFrame.Height;

        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCompo));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.optToolPickCol = new Control.APSelectOptionImg();
            this.optToolPencil = new Control.APSelectOptionImg();
            this.optToolPencilLrg = new Control.APSelectOptionImg();
            this.optToolLine = new Control.APSelectOptionImg();
            this.optToolIsoLine = new Control.APSelectOptionImg();
            this.optToolRectFull = new Control.APSelectOptionImg();
            this.optToolRectFrame = new Control.APSelectOptionImg();
            this.optToolIsoRect = new Control.APSelectOptionImg();
            this.optToolSelect = new Control.APSelectOptionImg();
            this.optToolMove = new Control.APSelectOptionImg();
            this.optToolFiller = new Control.APSelectOptionImg();
            this.optToolCircleFrame = new Control.APSelectOptionImg();
            this.optToolCircleFull = new Control.APSelectOptionImg();
            this.optToolIsoCircle = new Control.APSelectOptionImg();
            this.optToolOverlapSimple = new Control.APSelectOptionImg();
            this.optToolOverlap = new Control.APSelectOptionImg();
            this.optToolOverlapDel = new Control.APSelectOptionImg();
            this.optToolSmooth = new Control.APSelectOptionImg();
            this.optToolPenLight = new Control.APSelectOptionImg();
            this.optToolPenDark = new Control.APSelectOptionImg();
            this.btnZoomIn = new Control.APButtonImage();
            this.btnZoomOut = new Control.APButtonImage();
            this.btnSave = new Control.APButtonText();
            this.btnPreview = new Control.APButtonText();
            this.btnTool = new Control.APButtonText();
            this.btnImgOperation = new Control.APButtonText();
            this.btnProperties = new Control.APButtonText();
            this.btnClose = new Control.APButtonText();
            this.ctrlInfoBar = new Control.APImageEditInfoBar();
            this.ctrlColorPalette = new Control.APColorPalette();
            this.btnCopy = new Control.APButtonText();
            this.btnPaste = new Control.APButtonText();
            this.btnSelectAll = new Control.APButtonText();
            this.lstblkSequence = new Control.APListBlock();
            this.lblblkFrame = new Control.APLabel();
            this.lstblkFrame = new Control.APListBlock();
            this.lblTitle = new Control.APLabel();
            this.btnUndo = new Control.APButtonText();
            this.btnRedo = new Control.APButtonText();
            this.ctrlImageEdit = new Control.APImageEdit();
            this.lblblkSequence = new Control.APLabel();
            this.btnAutoOverlap = new Control.APButtonText();
            this.SuspendLayout();
            // 
            // optToolPickCol
            // 
            this.optToolPickCol.BorderSize = 4;
            this.optToolPickCol.ClickAction = Control.APSelectOption.EClickAction.SELECT;
            this.optToolPickCol.Location = new System.Drawing.Point(56, 40);
            this.optToolPickCol.Name = "optToolPickCol";
            this.optToolPickCol.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolPickCol.OptionImage")));
            this.optToolPickCol.Size = new System.Drawing.Size(40, 40);
            this.optToolPickCol.TabIndex = 9;
            this.toolTip.SetToolTip(this.optToolPickCol, "Color picker tool\r\n");
            // 
            // optToolPencil
            // 
            this.optToolPencil.BorderSize = 4;
            this.optToolPencil.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolPencil.Location = new System.Drawing.Point(8, 88);
            this.optToolPencil.Name = "optToolPencil";
            this.optToolPencil.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolPencil.OptionImage")));
            this.optToolPencil.Size = new System.Drawing.Size(40, 40);
            this.optToolPencil.TabIndex = 1;
            this.toolTip.SetToolTip(this.optToolPencil, "Pencil tool\r\nClick twice to switch the tool");
            // 
            // optToolPencilLrg
            // 
            this.optToolPencilLrg.BorderSize = 4;
            this.optToolPencilLrg.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolPencilLrg.Location = new System.Drawing.Point(8, 88);
            this.optToolPencilLrg.Name = "optToolPencilLrg";
            this.optToolPencilLrg.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolPencilLrg.OptionImage")));
            this.optToolPencilLrg.Size = new System.Drawing.Size(40, 40);
            this.optToolPencilLrg.TabIndex = 2;
            this.toolTip.SetToolTip(this.optToolPencilLrg, "Large pencil tool\r\nClick twice to switch the tool");
            this.optToolPencilLrg.Visible = false;
            // 
            // optToolLine
            // 
            this.optToolLine.BorderSize = 4;
            this.optToolLine.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolLine.Location = new System.Drawing.Point(56, 88);
            this.optToolLine.Name = "optToolLine";
            this.optToolLine.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolLine.OptionImage")));
            this.optToolLine.Size = new System.Drawing.Size(40, 40);
            this.optToolLine.TabIndex = 3;
            this.toolTip.SetToolTip(this.optToolLine, "Line tool : draw a line from any point\r\nClick twice to switch the tool");
            // 
            // optToolIsoLine
            // 
            this.optToolIsoLine.BorderSize = 4;
            this.optToolIsoLine.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolIsoLine.Location = new System.Drawing.Point(56, 88);
            this.optToolIsoLine.Name = "optToolIsoLine";
            this.optToolIsoLine.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolIsoLine.OptionImage")));
            this.optToolIsoLine.Size = new System.Drawing.Size(40, 40);
            this.optToolIsoLine.TabIndex = 30;
            this.toolTip.SetToolTip(this.optToolIsoLine, "Isometric line tool : draw a horizontal or vertical isometric line\r\nClick twice to" +
        " switch the tool");
            this.optToolIsoLine.Visible = false;
            // 
            // optToolRectFull
            // 
            this.optToolRectFull.BorderSize = 4;
            this.optToolRectFull.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolRectFull.Location = new System.Drawing.Point(8, 136);
            this.optToolRectFull.Name = "optToolRectFull";
            this.optToolRectFull.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolRectFull.OptionImage")));
            this.optToolRectFull.Size = new System.Drawing.Size(40, 40);
            this.optToolRectFull.TabIndex = 4;
            this.toolTip.SetToolTip(this.optToolRectFull, "Full rectangle tool\r\nClick twice to switch the tool");
            this.optToolRectFull.Visible = false;
            // 
            // optToolRectFrame
            // 
            this.optToolRectFrame.BorderSize = 4;
            this.optToolRectFrame.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolRectFrame.Location = new System.Drawing.Point(8, 136);
            this.optToolRectFrame.Name = "optToolRectFrame";
            this.optToolRectFrame.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolRectFrame.OptionImage")));
            this.optToolRectFrame.Size = new System.Drawing.Size(40, 40);
            this.optToolRectFrame.TabIndex = 5;
            this.toolTip.SetToolTip(this.optToolRectFrame, "Rectangle tool\r\nClick twice to switch the tool");
            // 
            // optToolIsoRect
            // 
            this.optToolIsoRect.BorderSize = 4;
            this.optToolIsoRect.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolIsoRect.Location = new System.Drawing.Point(8, 136);
            this.optToolIsoRect.Name = "optToolIsoRect";
            this.optToolIsoRect.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolIsoRect.OptionImage")));
            this.optToolIsoRect.Size = new System.Drawing.Size(40, 40);
            this.optToolIsoRect.TabIndex = 31;
            this.toolTip.SetToolTip(this.optToolIsoRect, "Isometric rectangle tool\r\nClick twice to switch the tool");
            this.optToolIsoRect.Visible = false;
            // 
            // optToolSelect
            // 
            this.optToolSelect.BorderSize = 4;
            this.optToolSelect.ClickAction = Control.APSelectOption.EClickAction.SELECT;
            this.optToolSelect.Location = new System.Drawing.Point(8, 232);
            this.optToolSelect.Name = "optToolSelect";
            this.optToolSelect.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolSelect.OptionImage")));
            this.optToolSelect.Size = new System.Drawing.Size(40, 40);
            this.optToolSelect.TabIndex = 10;
            this.toolTip.SetToolTip(this.optToolSelect, "Image selection tool : select a image part for copy-past-move operation");
            // 
            // optToolMove
            // 
            this.optToolMove.BorderSize = 4;
            this.optToolMove.ClickAction = Control.APSelectOption.EClickAction.SELECT;
            this.optToolMove.Location = new System.Drawing.Point(56, 232);
            this.optToolMove.Name = "optToolMove";
            this.optToolMove.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolMove.OptionImage")));
            this.optToolMove.Size = new System.Drawing.Size(40, 40);
            this.optToolMove.TabIndex = 11;
            this.toolTip.SetToolTip(this.optToolMove, "Image move tool : move the selected image part");
            // 
            // optToolFiller
            // 
            this.optToolFiller.BorderSize = 4;
            this.optToolFiller.ClickAction = Control.APSelectOption.EClickAction.SELECT;
            this.optToolFiller.Location = new System.Drawing.Point(8, 184);
            this.optToolFiller.Name = "optToolFiller";
            this.optToolFiller.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolFiller.OptionImage")));
            this.optToolFiller.Size = new System.Drawing.Size(40, 40);
            this.optToolFiller.TabIndex = 8;
            this.toolTip.SetToolTip(this.optToolFiller, "Paint bucket tool : fill a area with the selected color");
            // 
            // optToolCircleFrame
            // 
            this.optToolCircleFrame.BorderSize = 4;
            this.optToolCircleFrame.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolCircleFrame.Location = new System.Drawing.Point(56, 136);
            this.optToolCircleFrame.Name = "optToolCircleFrame";
            this.optToolCircleFrame.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolCircleFrame.OptionImage")));
            this.optToolCircleFrame.Size = new System.Drawing.Size(40, 40);
            this.optToolCircleFrame.TabIndex = 7;
            this.toolTip.SetToolTip(this.optToolCircleFrame, "Circle tool\r\nClick twice to switch the tool");
            // 
            // optToolCircleFull
            // 
            this.optToolCircleFull.BorderSize = 4;
            this.optToolCircleFull.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolCircleFull.Location = new System.Drawing.Point(56, 136);
            this.optToolCircleFull.Name = "optToolCircleFull";
            this.optToolCircleFull.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolCircleFull.OptionImage")));
            this.optToolCircleFull.Size = new System.Drawing.Size(40, 40);
            this.optToolCircleFull.TabIndex = 6;
            this.toolTip.SetToolTip(this.optToolCircleFull, "Full circle tool\r\nClick twice to switch the tool");
            this.optToolCircleFull.Visible = false;
            // 
            // optToolIsoCircle
            // 
            this.optToolIsoCircle.BorderSize = 4;
            this.optToolIsoCircle.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolIsoCircle.Location = new System.Drawing.Point(56, 136);
            this.optToolIsoCircle.Name = "optToolIsoCircle";
            this.optToolIsoCircle.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolIsoCircle.OptionImage")));
            this.optToolIsoCircle.Size = new System.Drawing.Size(40, 40);
            this.optToolIsoCircle.TabIndex = 35;
            this.toolTip.SetToolTip(this.optToolIsoCircle, "Isometric Circle tool\r\nClick twice to switch the tool");
            this.optToolIsoCircle.Visible = false;
            // 
            // optToolOverlapSimple
            // 
            this.optToolOverlapSimple.BorderSize = 4;
            this.optToolOverlapSimple.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolOverlapSimple.Location = new System.Drawing.Point(8, 320);
            this.optToolOverlapSimple.Name = "optToolOverlapSimple";
            this.optToolOverlapSimple.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolOverlapSimple.OptionImage")));
            this.optToolOverlapSimple.Size = new System.Drawing.Size(40, 40);
            this.optToolOverlapSimple.TabIndex = 33;
            this.toolTip.SetToolTip(this.optToolOverlapSimple, "Simple Overlap : simple tool for overlap definition\r\nClick twice to switch the to" +
        "ol");
            // 
            // optToolOverlap
            // 
            this.optToolOverlap.BorderSize = 4;
            this.optToolOverlap.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolOverlap.Location = new System.Drawing.Point(8, 320);
            this.optToolOverlap.Name = "optToolOverlap";
            this.optToolOverlap.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolOverlap.OptionImage")));
            this.optToolOverlap.Size = new System.Drawing.Size(40, 40);
            this.optToolOverlap.TabIndex = 12;
            this.toolTip.SetToolTip(this.optToolOverlap, "Base Overlap : define overlap with a base line\r\nClick twice to switch the tool");
            this.optToolOverlap.Visible = false;
            // 
            // optToolOverlapDel
            // 
            this.optToolOverlapDel.BorderSize = 4;
            this.optToolOverlapDel.ClickAction = Control.APSelectOption.EClickAction.SELECT;
            this.optToolOverlapDel.Location = new System.Drawing.Point(56, 320);
            this.optToolOverlapDel.Name = "optToolOverlapDel";
            this.optToolOverlapDel.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolOverlapDel.OptionImage")));
            this.optToolOverlapDel.Size = new System.Drawing.Size(40, 40);
            this.optToolOverlapDel.TabIndex = 13;
            this.toolTip.SetToolTip(this.optToolOverlapDel, "Delete overlap : delete defined overlap");
            // 
            // optToolSmooth
            // 
            this.optToolSmooth.BorderSize = 4;
            this.optToolSmooth.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolSmooth.Location = new System.Drawing.Point(56, 184);
            this.optToolSmooth.Name = "optToolSmooth";
            this.optToolSmooth.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolSmooth.OptionImage")));
            this.optToolSmooth.Size = new System.Drawing.Size(40, 40);
            this.optToolSmooth.TabIndex = 37;
            this.toolTip.SetToolTip(this.optToolSmooth, "Smoothing tool : slowly merge adjacent pixels color\r\nClick twice to switch the to" +
        "ol");
            // 
            // optToolPenLight
            // 
            this.optToolPenLight.BorderSize = 4;
            this.optToolPenLight.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolPenLight.Location = new System.Drawing.Point(56, 184);
            this.optToolPenLight.Name = "optToolPenLight";
            this.optToolPenLight.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolPenLight.OptionImage")));
            this.optToolPenLight.Size = new System.Drawing.Size(40, 40);
            this.optToolPenLight.TabIndex = 38;
            this.toolTip.SetToolTip(this.optToolPenLight, "Lighter tool : make a pixel color lighter by 25%\r\nClick twice to switch the tool");
            this.optToolPenLight.Visible = false;
            // 
            // optToolPenDark
            // 
            this.optToolPenDark.BorderSize = 4;
            this.optToolPenDark.ClickAction = Control.APSelectOption.EClickAction.SWITCH;
            this.optToolPenDark.Location = new System.Drawing.Point(56, 184);
            this.optToolPenDark.Name = "optToolPenDark";
            this.optToolPenDark.OptionImage = ((System.Drawing.Image)(resources.GetObject("optToolPenDark.OptionImage")));
            this.optToolPenDark.Size = new System.Drawing.Size(40, 40);
            this.optToolPenDark.TabIndex = 39;
            this.toolTip.SetToolTip(this.optToolPenDark, "Darker tool : make pixel color darker by 25%\r\nClick twice to switch the tool");
            this.optToolPenDark.Visible = false;
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.BorderSize = 4;
            this.btnZoomIn.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.ButtonImage")));
            this.btnZoomIn.Location = new System.Drawing.Point(440, 496);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(40, 40);
            this.btnZoomIn.TabIndex = 22;
            this.btnZoomIn.Text = "Zoom In";
            this.toolTip.SetToolTip(this.btnZoomIn, "Image Zoom IN");
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.BorderSize = 4;
            this.btnZoomOut.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.ButtonImage")));
            this.btnZoomOut.Location = new System.Drawing.Point(488, 496);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(40, 40);
            this.btnZoomOut.TabIndex = 23;
            this.btnZoomOut.Text = "Zoom Out";
            this.toolTip.SetToolTip(this.btnZoomOut, "Image Zoom OUT");
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnSave
            // 
            this.btnSave.BorderSize = 4;
            this.btnSave.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnSave.Location = new System.Drawing.Point(600, 520);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 32);
            this.btnSave.TabIndex = 24;
            this.btnSave.Text = "Save";
            this.toolTip.SetToolTip(this.btnSave, "Save Component");
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.BorderSize = 4;
            this.btnPreview.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnPreview.Location = new System.Drawing.Point(104, 520);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(104, 32);
            this.btnPreview.TabIndex = 21;
            this.btnPreview.Text = "Preview";
            this.toolTip.SetToolTip(this.btnPreview, "Open animated component preview");
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnTool
            // 
            this.btnTool.BorderSize = 4;
            this.btnTool.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnTool.Location = new System.Drawing.Point(328, 520);
            this.btnTool.Name = "btnTool";
            this.btnTool.Size = new System.Drawing.Size(104, 32);
            this.btnTool.TabIndex = 34;
            this.btnTool.Text = "Tools";
            this.toolTip.SetToolTip(this.btnTool, "Open EXTRA function menu");
            this.btnTool.Click += new System.EventHandler(this.btnTool_Click);
            // 
            // btnImgOperation
            // 
            this.btnImgOperation.BorderSize = 4;
            this.btnImgOperation.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnImgOperation.Location = new System.Drawing.Point(216, 520);
            this.btnImgOperation.Name = "btnImgOperation";
            this.btnImgOperation.Size = new System.Drawing.Size(104, 32);
            this.btnImgOperation.TabIndex = 40;
            this.btnImgOperation.Text = "Image";
            this.toolTip.SetToolTip(this.btnImgOperation, "Open Image operation menu");
            this.btnImgOperation.Click += new System.EventHandler(this.btnImgOperation_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.BorderSize = 4;
            this.btnProperties.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnProperties.Location = new System.Drawing.Point(672, 8);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new System.Drawing.Size(104, 32);
            this.btnProperties.TabIndex = 20;
            this.btnProperties.Text = "Properties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnClose
            // 
            this.btnClose.BorderSize = 4;
            this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnClose.Location = new System.Drawing.Point(704, 520);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 32);
            this.btnClose.TabIndex = 25;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ctrlInfoBar
            // 
            this.ctrlInfoBar.Location = new System.Drawing.Point(104, 496);
            this.ctrlInfoBar.Name = "ctrlInfoBar";
            this.ctrlInfoBar.Size = new System.Drawing.Size(312, 16);
            this.ctrlInfoBar.TabIndex = 8;
            // 
            // ctrlColorPalette
            // 
            this.ctrlColorPalette.Location = new System.Drawing.Point(8, 368);
            this.ctrlColorPalette.Name = "ctrlColorPalette";
            this.ctrlColorPalette.Size = new System.Drawing.Size(88, 184);
            this.ctrlColorPalette.TabIndex = 14;
            // 
            // btnCopy
            // 
            this.btnCopy.BorderSize = 4;
            this.btnCopy.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnCopy.Location = new System.Drawing.Point(104, 40);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 32);
            this.btnCopy.TabIndex = 15;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.BorderSize = 4;
            this.btnPaste.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnPaste.Location = new System.Drawing.Point(184, 40);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(75, 32);
            this.btnPaste.TabIndex = 16;
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.BorderSize = 4;
            this.btnSelectAll.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnSelectAll.Location = new System.Drawing.Point(264, 40);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(75, 32);
            this.btnSelectAll.TabIndex = 17;
            this.btnSelectAll.Text = "Select";
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // lstblkSequence
            // 
            this.lstblkSequence.Location = new System.Drawing.Point(552, 72);
            this.lstblkSequence.Name = "lstblkSequence";
            this.lstblkSequence.Size = new System.Drawing.Size(208, 200);
            this.lstblkSequence.TabIndex = 28;
            // 
            // lblblkFrame
            // 
            this.lblblkFrame.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
            this.lblblkFrame.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblblkFrame.Location = new System.Drawing.Point(552, 280);
            this.lblblkFrame.Name = "lblblkFrame";
            this.lblblkFrame.Size = new System.Drawing.Size(208, 16);
            this.lblblkFrame.TabIndex = 27;
            this.lblblkFrame.Text = "Animated Frame";
            this.lblblkFrame.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lstblkFrame
            // 
            this.lstblkFrame.Location = new System.Drawing.Point(552, 296);
            this.lstblkFrame.Name = "lstblkFrame";
            this.lstblkFrame.Size = new System.Drawing.Size(208, 192);
            this.lstblkFrame.TabIndex = 29;
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeTitleUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(656, 32);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "xxx";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnUndo
            // 
            this.btnUndo.BorderSize = 4;
            this.btnUndo.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnUndo.Location = new System.Drawing.Point(376, 40);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(75, 32);
            this.btnUndo.TabIndex = 18;
            this.btnUndo.Text = "Undo";
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // btnRedo
            // 
            this.btnRedo.BorderSize = 4;
            this.btnRedo.FontSize = CRuntimeFont.EFontSize.SizeLarge;
            this.btnRedo.Location = new System.Drawing.Point(456, 40);
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.Size = new System.Drawing.Size(75, 32);
            this.btnRedo.TabIndex = 19;
            this.btnRedo.Text = "Redo";
            this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
            // 
            // ctrlImageEdit
            // 
            this.ctrlImageEdit.BackColor = System.Drawing.Color.Black;
            this.ctrlImageEdit.Location = new System.Drawing.Point(104, 80);
            this.ctrlImageEdit.Name = "ctrlImageEdit";
            this.ctrlImageEdit.Size = new System.Drawing.Size(424, 392);
            this.ctrlImageEdit.TabIndex = 26;
            this.ctrlImageEdit.Text = "apImageEdit1";
            // 
            // lblblkSequence
            // 
            this.lblblkSequence.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
            this.lblblkSequence.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblblkSequence.Location = new System.Drawing.Point(552, 56);
            this.lblblkSequence.Name = "lblblkSequence";
            this.lblblkSequence.Size = new System.Drawing.Size(208, 16);
            this.lblblkSequence.TabIndex = 32;
            this.lblblkSequence.Text = "Animated Sequence";
            this.lblblkSequence.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAutoOverlap
            // 
            this.btnAutoOverlap.BorderSize = 4;
            this.btnAutoOverlap.FontSize = CRuntimeFont.EFontSize.SizeMedium;
            this.btnAutoOverlap.Location = new System.Drawing.Point(8, 280);
            this.btnAutoOverlap.Name = "btnAutoOverlap";
            this.btnAutoOverlap.Size = new System.Drawing.Size(88, 32);
            this.btnAutoOverlap.TabIndex = 36;
            this.btnAutoOverlap.Text = "Automatic Overlap";
            this.btnAutoOverlap.Click += new System.EventHandler(this.btnAutoOverlap_Click);
            // 
            // FormCompo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(786, 560);
            this.Controls.Add(this.btnImgOperation);
            this.Controls.Add(this.optToolSmooth);
            this.Controls.Add(this.btnAutoOverlap);
            this.Controls.Add(this.btnTool);
            this.Controls.Add(this.ctrlImageEdit);
            this.Controls.Add(this.btnRedo);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.optToolOverlapDel);
            this.Controls.Add(this.optToolOverlapSimple);
            this.Controls.Add(this.optToolCircleFrame);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lstblkFrame);
            this.Controls.Add(this.lstblkSequence);
            this.Controls.Add(this.optToolFiller);
            this.Controls.Add(this.optToolLine);
            this.Controls.Add(this.optToolIsoLine);
            this.Controls.Add(this.optToolMove);
            this.Controls.Add(this.optToolSelect);
            this.Controls.Add(this.optToolPickCol);
            this.Controls.Add(this.optToolRectFrame);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.ctrlColorPalette);
            this.Controls.Add(this.ctrlInfoBar);
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.optToolPencil);
            this.Controls.Add(this.optToolPencilLrg);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnProperties);
            this.Controls.Add(this.optToolRectFull);
            this.Controls.Add(this.optToolIsoRect);
            this.Controls.Add(this.optToolCircleFull);
            this.Controls.Add(this.lblblkSequence);
            this.Controls.Add(this.lblblkFrame);
            this.Controls.Add(this.optToolOverlap);
            this.Controls.Add(this.optToolPenLight);
            this.Controls.Add(this.optToolPenDark);
            this.Controls.Add(this.optToolIsoCircle);
            this.KeyPreview = true;
            this.Name = "FormCompo";
            this.Text = "Component Edition";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCompo_Closing);
            this.Load += new System.EventHandler(this.FormCompo_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private Control.APSelectOptionImg optToolPickCol;
        private Control.APSelectOptionImg optToolPencil;
        private Control.APSelectOptionImg optToolPencilLrg;
        private Control.APSelectOptionImg optToolLine;
        private Control.APSelectOptionImg optToolIsoLine;
        private Control.APSelectOptionImg optToolRectFrame;
        private Control.APSelectOptionImg optToolRectFull;
        private Control.APSelectOptionImg optToolIsoRect;
        private Control.APSelectOptionImg optToolCircleFrame;
        private Control.APSelectOptionImg optToolCircleFull;
        private Control.APSelectOptionImg optToolIsoCircle;
        private Control.APSelectOptionImg optToolFiller;
        private Control.APSelectOptionImg optToolSelect;
        private Control.APSelectOptionImg optToolMove;
        private Control.APSelectOptionImg optToolOverlapSimple;
        private Control.APSelectOptionImg optToolOverlap;
        private Control.APSelectOptionImg optToolOverlapDel;
        private Control.APImageEditInfoBar ctrlInfoBar;
        private Control.APColorPalette ctrlColorPalette;
        private System.Windows.Forms.ToolTip toolTip;
        private Control.APButtonText btnProperties;
        private Control.APButtonText btnPreview;
        private Control.APButtonImage btnZoomIn;
        private Control.APButtonImage btnZoomOut;
        private Control.APButtonText btnClose;
        private Control.APButtonText btnSave;
        private Control.APButtonText btnCopy;
        private Control.APButtonText btnSelectAll;
        private Control.APButtonText btnPaste;
        private Control.APListBlock lstblkSequence;
        private Control.APLabel lblblkFrame;
        private Control.APListBlock lstblkFrame;
        private Control.APLabel lblTitle;
        private Control.APButtonText btnUndo;
        private Control.APButtonText btnRedo;
        private Control.APImageEdit ctrlImageEdit;
        private Control.APLabel lblblkSequence;
        private Control.APButtonText btnAutoOverlap;
        private Control.APSelectOptionImg optToolSmooth;
        private Control.APSelectOptionImg optToolPenLight;
        private Control.APSelectOptionImg optToolPenDark;
        private Control.APButtonText btnImgOperation;
        private Control.APButtonText btnTool;
    }
}
