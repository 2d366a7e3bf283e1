/*
 * Drives the editing of one animated component. On load it either creates a new component from a
 * type-selection dialog or takes one picked in a load dialog, then builds a type-specific
 * CEditCompo that owns the sequence and frame lists. Tool option buttons report to m_optionTool,
 * whose SelectionChanged handler installs a new tool on the image edit control; every tool shares
 * the single undo manager. The undo history is reset and seeded with a clone each time a new image
 * is set for editing, and modal dialogs that change the image add further clones. Saving lets the
 * editor veto, backs up the existing file, then writes the component.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AltaRex.Control;

namespace AltaRex
{
    public partial class FormCompo : CBaseForm, IFormCompo
    {
		#region Variables
		// variable d'options
		private bool	m_bCreateNew;
        /// <summary>
        /// Component being edited; null until OpenCreateNew or OpenLoadExisting assigns it, and
        /// saving, properties and the extra dialogs all dereference it.
        /// </summary>
        private CComponent m_compo = null;

        // Store tool option
        private COptionController m_optionTool = null;

        /// <summary>
        /// Type-specific editor chosen from the component type; it stays null until load succeeds,
        /// yet list and preview handlers call it without a check.
        /// </summary>
        private CEditCompo			m_editor	= null;

        // undo/redo buffer
        private CUndoRedoMng m_undoMng = null;

		#endregion
		#region Fonction
        public FormCompo(bool bCreateNew)
        {
            m_bCreateNew = bCreateNew;
            // Must exist before InitializeComponentCustom, which attaches every tool option button
            // to this controller and subscribes OnToolSelectionChanged to it.
            m_optionTool = new COptionController();
            m_editor = null;
            m_undoMng = new CUndoRedoMng(16);

            InitializeComponent();
            // The order matters: InitializeComponent creates the controls, the custom step wires
            // tools, help and list blocks, and the linked step resizes lists from their
            // visibility.
            InitializeComponentCustom();
            InitializeComponentLinked();
        }

		//--------------
        //-- overrides --
        //--------------
        public CComponent GetComponent()
        {
            // The accessors below implement IFormCompo for the editor, which receives this form in
            // CreateEditCompo; GetComponent returns null before a component is loaded.
            return m_compo;
        }
        public CUndoRedoMng GetUndoMng()
        {
            return m_undoMng;
        }
        public APImageEdit GetCtrlImageEdit()
        {
            return this.ctrlImageEdit;
        }
        public APListBlock GetCtrlListSequence()
        {
            return this.lstblkSequence;
        }
        public APListBlock GetCtrlListFrame()
        {
            return this.lstblkFrame;
        }
        public APColorPalette GetCtrlColorPalette()
        {
            return this.ctrlColorPalette;
        }
        public void SetTitle(String str)
		{
            this.lblTitle.Text = str;
		}
		/// <summary>
		/// The overlap tools and the automatic overlap button are shown or hidden as one group.
		/// </summary>
		public void SetOverlapVisible(bool bVisible)
		{
			this.optToolOverlap.Visible = bVisible;
            this.optToolOverlapSimple.Visible = bVisible;
			this.optToolOverlapDel.Visible = bVisible;
            this.btnAutoOverlap.Visible = bVisible;
		}

        /// <summary>
        /// The history is reset before the new image goes in, so undo can never bring back pixels
        /// of the previously edited image.
        /// </summary>
        public void SetEditingImage(CAPImage img)
        {
            // Backup selection for later restore
            m_optionTool.BackupSelected(true);

            // Transfert Image editing to edit control
            m_undoMng.Reset();
            // With a null image no history entry is added, and OnToolSelectionChanged then
            // installs no tool because GetImageActual has nothing.
            this.ctrlImageEdit.SetImage(img);
            if (img != null)
            {
                // A clone of the starting state is the first history entry, so undo can always
                // return to the image as it was when editing began.
                m_undoMng.AddObj(img.Clone());
            }

            // Restore selection
            m_optionTool.RestorSelected(true);
            this.Invalidate(true);

            // Update preview if opened
            if(FormImagePreview.IsPreviewOpen() == true)
            {
                // Relies on m_editor being set; when the preview is open it is refreshed for the
                // new image.
                m_editor.InitPreview();
            }
        }

		//--------
		// private
		//--------
		private bool OpenCreateNew()
		{
            // Returns false on cancel or on an UNKOWN type, which makes FormCompo_Load close the
            // form.
            FormCompoSelectType loc_form = new FormCompoSelectType();
            if (loc_form.ShowDialog(this) == DialogResult.OK)
            {
                CComponent.EType loc_eCompoType = loc_form.GetSelectionCompoType();
                // The editor must be created before CreateNewCompo is called on it, and the layout
                // must be built before the properties dialog, whose closing calls SetFormInfo
                // again.
                if (loc_eCompoType != CComponent.EType.UNKOWN)
                {
                    // Create corresponding component type editor
                    CreateCompoEditor(loc_eCompoType);
                    // Create empty component
                    m_compo = m_editor.CreateNewCompo(loc_form.GetSelectionImgSize(), loc_form.GetSelectionUnidirectional());

                    // Create new/load existing logic
                    InitCompoLayout();

                    // Edit component informations
                    EditCompoProperties();

                    return true;
                }
            }
            return false;
		}
		private bool OpenLoadExisting()
		{
			// A null selection also returns false, closing the form as a cancel would.
			FormCompoLoad loc_form = new FormCompoLoad(true, CComponent.EType.UNKOWN);
			if(loc_form.ShowDialog(this) == DialogResult.OK)
			{
				CComponent loc_compo = loc_form.GetCompoSelected();
				if(loc_compo != null)
				{
                    // Create corresponding component type editor
                    CreateCompoEditor(loc_compo.GetTypeCompo());
                    // Point component file to selected component
                    m_compo = loc_compo;

                    // Create new/load existing logic
                    InitCompoLayout();

					return true;
				}
			}
			return false;
		}

        private void CreateCompoEditor(CComponent.EType nType)
        {
            // Create Edit control
            m_editor = CEditCompo.CreateEditCompo(nType, this);
        }

        private void InitCompoLayout()
        {
            // Prepare display
            m_editor.InitLayout();
            // InitializeComponentLinked runs again because the editor's layout may hide one list.
            // With only sequences visible, that list keeps Top 72 and stretches to the frame list
            // bottom 296 + 192 = 488, giving Height 416.
            m_editor.SetFormInfo();

            InitializeComponentLinked();
        }

        /// <summary>
        /// Returns false when the editor's OnSaved refuses or when backup or writing throws;
        /// btnClose_Click then keeps the form open.
        /// </summary>
        private bool SaveComponent()
        {
            // Save additional data
            if (m_editor.OnSaved() == false)
            {
                return false;
            }

            // The backup uses the full path of the component file, while SaveToFile receives only
            // the directory.
            try
            {
                // Backup existing file
                FCIOHelper.BackupFile(FCGlobal.GetCompoDirectory() + m_compo.GetCompoFileName());

                // Save to compo file
                m_compo.SaveToFile(FCGlobal.GetCompoDirectory());
                MessageBox.Show(this, "Component saved!", "Saving Component", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            catch (System.Exception e)
            {
                // The exception is reported and shown in full instead of being rethrown, so the
                // editing session survives a failed save.
                FCReportCrash.ReportCrash(e);
                MessageBox.Show(this, "Error when saving component:\r\n\r\n" + e.ToString(), "Saving Component", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
        }

		/// <summary>
		/// The dialog result is not checked: SetFormInfo refreshes the form whatever the user
		/// chose.
		/// </summary>
		private void EditCompoProperties()
		{
            FormCompoProp loc_form = new FormCompoProp(m_compo.GetInfo(),
                new SSize(m_compo.GetData().GetSizeX(), m_compo.GetData().GetSizeY()),
                m_compo.GetLicence().GetCode(),
                true);
			loc_form.ShowDialog();
			loc_form.Dispose();

			m_editor.SetFormInfo();
		}

        /// <summary>
        /// OK adds a clone of the current image as a new undo step; Yes restarts editing on the
        /// current image through SetEditingImage, which clears the history; any other result
        /// changes nothing here.
        /// </summary>
        private void OpenFormExtra(System.Windows.Forms.Control[] arrCtrlExtra)
        {
            FormExtra loc_form = new FormExtra(arrCtrlExtra);
            DialogResult loc_ret = loc_form.ShowDialog(this);
            loc_form.Dispose();
            if(loc_ret == DialogResult.OK)
            {
				// Create Undo history
				m_undoMng.AddObj(this.m_editor.GetCurrentImg().Clone());
                this.Invalidate(true);
            }
            if(loc_ret == DialogResult.Yes)
            {
                // User asked to restart on new image
                this.SetEditingImage(this.m_editor.GetCurrentImg());
            }
        }
		#endregion

		#region Event Handler

        private void FormCompo_Load(System.Object sender, System.EventArgs e)
        {
            // Whichever dialog is used, a cancelled or empty choice closes the form right away,
            // before the user can edit.
            if (m_bCreateNew)
            {
                if (OpenCreateNew())
                {
                    return;
                }
                else
                {
                    this.Close();
                }
            }
            else
            {
                if (OpenLoadExisting())
                {
                    return;
                }
                else
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Each selection builds a new tool instance. Colors come through a delegate to the
        /// palette, so the color is read when the tool calls it and palette changes need no
        /// rebuild.
        /// </summary>
        private void OnToolSelectionChanged(System.Windows.Forms.Control ctrl)
        {
            // Create delegate to get color selected
            CImageEditTool.ColorSelectedHandler handlerColSel = new CImageEditTool.ColorSelectedHandler(this.ctrlColorPalette.GetColorSelected);

            // No image loaded, no tool at all...
            if(this.ctrlImageEdit.GetImageActual() == null)
            {
                // Without an image no tool is set, whatever option was clicked.
                this.ctrlImageEdit.SetTool(null);
                return;
            }

            if (ctrl == this.optToolPencil)
            {
                // The pencil variants differ only in the last argument, 1 for the normal pencil
                // and 3 for the large one.
                this.ctrlImageEdit.SetTool(new CEditToolPencil(m_undoMng, handlerColSel, 1));
            }
            else if (ctrl == this.optToolPencilLrg)
            {
                this.ctrlImageEdit.SetTool(new CEditToolPencil(m_undoMng, handlerColSel, 3));
            }
            else if (ctrl == this.optToolLine)
            {
                this.ctrlImageEdit.SetTool(new CEditToolLine(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolIsoLine)
            {
                this.ctrlImageEdit.SetTool(new CEditToolIsoLine(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolPickCol)
            {
                this.ctrlImageEdit.SetTool(new CEditToolPickColor(m_undoMng, this.ctrlColorPalette));
            }
            else if (ctrl == this.optToolFiller)
            {
                this.ctrlImageEdit.SetTool(new CEditToolFiller(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolRectFrame)
            {
                this.ctrlImageEdit.SetTool(new CEditToolRectFrame(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolRectFull)
            {
                this.ctrlImageEdit.SetTool(new CEditToolRectFull(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolIsoRect)
            {
                this.ctrlImageEdit.SetTool(new CEditToolIsoRect(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolCircleFrame)
            {
                this.ctrlImageEdit.SetTool(new CEditToolCircleFrame(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolCircleFull)
            {
                this.ctrlImageEdit.SetTool(new CEditToolCircleFull(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolIsoCircle)
            {
                this.ctrlImageEdit.SetTool(new CEditToolIsoCircle(m_undoMng, handlerColSel));
            }
            else if (ctrl == this.optToolSelect)
            {
                this.ctrlImageEdit.SetTool(new CEditToolSelect(this.m_undoMng));
            }
            else if (ctrl == this.optToolMove)
            {
                // CreateToolMove reads GetToolActual, which is still the previous tool here, so
                // the move tool takes over the selection made by the select tool.
                this.ctrlImageEdit.SetTool(this.CreateToolMove());
            }
            else if (ctrl == this.optToolOverlapSimple)
            {
                this.ctrlImageEdit.SetTool(new CEditToolOverlapSimple(this.m_undoMng));
            }
            else if (ctrl == this.optToolOverlap)
            {
                this.ctrlImageEdit.SetTool(new CEditToolOverlap(this.m_undoMng));
            }
            else if (ctrl == this.optToolOverlapDel)
            {
                this.ctrlImageEdit.SetTool(new CEditToolOverlapDel(this.m_undoMng));
            }
            else if (ctrl == this.optToolSmooth)
            {
                this.ctrlImageEdit.SetTool(new CEditToolSmooth(this.m_undoMng));
            }
            else if (ctrl == this.optToolPenLight)
            {
                // The lighter and darker pens share one class, with +25 and -25 as the adjustment.
                this.ctrlImageEdit.SetTool(new CEditToolColorAjust(this.m_undoMng, 25));
            }
            else if (ctrl == this.optToolPenDark)
            {
                this.ctrlImageEdit.SetTool(new CEditToolColorAjust(this.m_undoMng, -25));
            }
            else
            {
                // An unknown control clears the tool, so a newly added option needs its own branch
                // above.
                this.ctrlImageEdit.SetTool(null);
            }
            this.ctrlImageEdit.Invalidate();
        }
        /// <summary>
        /// Returns a plain move tool unless the current tool is a select tool with an active
        /// selection; then the selected pixels are copied and the move tool starts at the selection
        /// corner, e.g. a selection at (4,6) starts the moved copy at (4,6).
        /// </summary>
        private AltaRex.Control.CImageEditTool CreateToolMove()
        {
            // No selection -> Just move existing pixel
            if (this.ctrlImageEdit.GetToolActual() == null ||
                (this.ctrlImageEdit.GetToolActual() as CEditToolSelect) == null)
            {
                return new CEditToolMove(this.m_undoMng);
            }

            // No selected pixel -> Just move existing pixel
            CEditToolSelect loc_select = (CEditToolSelect)this.ctrlImageEdit.GetToolActual();
            if (loc_select.IsSelection() == false)
            {
                return new CEditToolMove(this.m_undoMng);
            }

            // Make a copy of pixel selection
            Rectangle loc_rectSelect = loc_select.GetSelection();
            CAPImage loc_imgClipboard = this.ctrlImageEdit.CopyImage(loc_rectSelect, true);
            return new CEditToolMove(this.m_undoMng, loc_imgClipboard, loc_rectSelect.Location);
        }

        // -- Sequences control events --
        private void OnListSequenceSelectChanged(int nSelected)
		{
            // The editor reacts first, then an open preview is rebuilt for the newly selected
            // sequence.
            this.m_editor.OnListSequenceChanged();

            // Update preview if opened
            if(FormImagePreview.IsPreviewOpen() == true)
            {
                m_editor.InitPreview();
            }
		}

        private void OnListFrameSelectChanged(int nSelected)
        {
            this.m_editor.OnListFrameChanged();
        }

        private void btnZoomIn_Click(object sender, System.EventArgs e)
        {
            this.ctrlImageEdit.RaiseZoom();
        }

        private void btnZoomOut_Click(object sender, System.EventArgs e)
        {
            this.ctrlImageEdit.LowerZoom();
        }

		/// <summary>
		/// Copies only the selection when the select tool holds one, otherwise the whole image.
		/// </summary>
		private void btnCopy_Click(object sender, System.EventArgs e)
		{
            // Test case : selection exist
            if(this.ctrlImageEdit.GetToolActual() != null &&
                (this.ctrlImageEdit.GetToolActual() as CEditToolSelect) != null)
            {
                // Add selection to clipboard
                CEditToolSelect loc_select = (CEditToolSelect)this.ctrlImageEdit.GetToolActual();
                if(loc_select.IsSelection() == true)
                {
                    Rectangle loc_rectSelect = loc_select.GetSelection();
                    CAPImage loc_imgClipboard = this.ctrlImageEdit.CopyImage(loc_rectSelect, false);
                    FCAPImageCopyPast.CopyToClipboard(loc_imgClipboard);
                    return;
                }
            }

			// Add ENTIRE image in clipboard...
			CAPImage loc_imgClipboard2 = this.ctrlImageEdit.CopyImage(false);
			FCAPImageCopyPast.CopyToClipboard(loc_imgClipboard2);
		}
		private void btnPaste_Click(object sender, System.EventArgs e)
		{
			// New editing image to move
			CAPImage loc_imgNew = FCAPImageCopyPast.PasteFromClipboard();
			// A null result leaves the current tool untouched; otherwise the pasted image becomes
			// a move tool and the move option is marked to match it.
			if(loc_imgNew != null)
			{
				this.ctrlImageEdit.SetTool(new CEditToolMove(this.m_undoMng, loc_imgNew));
				this.ctrlImageEdit.Invalidate();
				this.m_optionTool.SetCtrlSelected(this.optToolMove, false);
			}
		}
		/// <summary>
		/// A select tool built with true replaces the current tool, and the select option is marked
		/// to match.
		/// </summary>
		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			// New editing image to move
            this.ctrlImageEdit.SetTool(new CEditToolSelect(this.m_undoMng, true));
			this.ctrlImageEdit.Invalidate();
			this.m_optionTool.SetCtrlSelected(this.optToolSelect, false);
		}

        private void btnUndo_Click(object sender, System.EventArgs e)
        {
            // Undo returns null when there is nothing to go back to; otherwise its pixels are
            // pasted into the image being edited, with the tool selection backed up and restored
            // around it.
            CAPImage loc_imgUndo = (CAPImage)m_undoMng.Undo();
            if(loc_imgUndo != null)
            {
                // Backup selection for later restore
                m_optionTool.BackupSelected(true);

                // Update actual editing image
                this.ctrlImageEdit.PasteImage(loc_imgUndo);

                // Restore selection
                m_optionTool.RestorSelected(true);
                this.Invalidate(true);
            }
            else
            {
                MessageBox.Show(this, "Undo/Redo buffer empty!", "Undo/Redo", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void btnRedo_Click(object sender, System.EventArgs e)
        {
            // Mirrors undo: a null result means there is no step to redo.
            CAPImage loc_imgRedo = (CAPImage)m_undoMng.Redo();
            if(loc_imgRedo != null)
            {
                // Backup selection for later restore
                m_optionTool.BackupSelected(true);

                // Update actual editing image
                this.ctrlImageEdit.PasteImage(loc_imgRedo);

                // Restore selection
                m_optionTool.RestorSelected(true);
                this.Invalidate(true);
            }
            else
            {
                MessageBox.Show(this, "Undo/Redo buffer empty!", "Undo/Redo", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Returning false while a mouse button is held keeps shortcuts from firing in the middle
        /// of a drag; the key is then neither handled nor passed to the base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // If mouse button active : test must not be interpreted
            if(System.Windows.Forms.Control.MouseButtons != MouseButtons.None)
            {
                return false;
            }

            // Keep to keydown to treat to avoid double exection due to key maintain
            if(msg.Msg == 0x100 || msg.Msg == 0x104)
            {
                if(keyData == Keys.Space)
                {
                    // Space selects the last tool again but does not return, so the base also
                    // processes the key.
                    m_optionTool.SetCtrlSelected(m_optionTool.GetCtrlLast());
                }
                if(keyData == (Keys.Control | Keys.C))
                {
                    btnCopy_Click(null, null);
                    return true;
                }
                if(keyData == (Keys.Control | Keys.V))
                {
                    btnPaste_Click(null, null);
                    return true;
                }
                if(keyData == (Keys.Control | Keys.A))
                {
                    btnSelectAll_Click(null, null);
                    return true;
                }

                // Sequence edit : next/previous sequence
                if(this.lstblkSequence.Visible == true)
                {
                    // Page keys move through sequences and Tab or Ctrl+Tab move through frames,
                    // each only while its list is visible.
                    if(keyData == Keys.PageDown)
                    {
                        this.lstblkSequence.SelectNextData(true);
                        return true;
                    }
                    if(keyData == Keys.PageUp)
                    {
                        this.lstblkSequence.SelectPrevData(true);
                        return true;
                    }
                }
                // Frame edit : next/previous frame
                if(this.lstblkFrame.Visible == true)
                {
                    if(keyData == Keys.Tab)
                    {
                        this.lstblkFrame.SelectNextData(true);
                        return true;
                    }
                    if(keyData == (Keys.Tab | Keys.Control))
                    {
                        this.lstblkFrame.SelectPrevData(true);
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey (ref msg, keyData);
        }

		private void btnProperties_Click(object sender, System.EventArgs e)
		{
			this.EditCompoProperties();
		}

        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            // The preview is opened first so InitPreview has a window to fill.
            FormImagePreview.ShowPreview(this);
            this.m_editor.InitPreview();
        }

		private void btnAutoOverlap_Click(object sender, System.EventArgs e)
		{
			CAPImage loc_imgActual = m_editor.GetCurrentImg();
			// Only isometric images can get automatic overlap; any other image makes the button do
			// nothing.
			if(loc_imgActual != null && (loc_imgActual as CAPImageIso) != null)
			{
				CAPImageIso loc_imgIso = (CAPImageIso)loc_imgActual;
				FormCompoOverlap loc_form = new FormCompoOverlap(loc_imgIso);
				loc_form.ShowDialog();
				loc_form.Dispose();

				// Create Undo history
				m_undoMng.AddObj(m_editor.GetCurrentImg().Clone());
				this.Invalidate(true);
			}
		}

        private void btnImgOperation_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Control[] loc_arrExtra = new System.Windows.Forms.Control[2];
            // Resize works on the whole component, while flip works only on the current image.
            loc_arrExtra[0] = new APCompoExtraResize(this.m_compo);
            loc_arrExtra[1] = new APCompoExtraFlip(this.m_editor.GetCurrentImg());
            OpenFormExtra(loc_arrExtra);
        }

		private void btnTool_Click(object sender, System.EventArgs e)
		{
            System.Windows.Forms.Control[] loc_arrExtra = new System.Windows.Forms.Control[4];
            // The overlap copy also receives the index of the selected frame in the frame list.
            loc_arrExtra[0] = new APCompoExtraOverlapCopy(this.m_editor.GetCurrentImgAnim(), this.lstblkFrame.GetSelectedDataIndex());
            loc_arrExtra[1] = new APCompoExtraOutline(this.m_editor.GetCurrentImg());
            loc_arrExtra[2] = new APCompoExtraPalSet(this.m_editor.GetCurrentImg(), m_compo.GetData().GetPalette());
            loc_arrExtra[3] = new APCompoExtraPalExtract(this.m_compo);
            OpenFormExtra(loc_arrExtra);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			this.SaveComponent();
		}
		
		private void btnClose_Click(object sender, System.EventArgs e)
		{
            // Confirmation to close...
            DialogResult loc_ret = MessageBox.Show(this, "Do you want to save before closing?", "Closing", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes closes only after a successful save; Cancel, or any other result, leaves the
            // form open.
            if(loc_ret == DialogResult.Yes)
            {
                if(SaveComponent() == true)
                {
			        this.Close();
                }
            }
            if(loc_ret == DialogResult.No)
            {
                this.Close();
            }
		}

		private void FormCompo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Close preview if opened
			FormImagePreview.ClosePreview();
		}
		
		#endregion
    }
}
