/*
 * Copies the back, border and fore scenery layers of one scene of the current movie onto another
 * scene, replacing what the destination had. The constructor takes the movie from the editor
 * selection and fills both drop-down lists with its scenes. The Apply click checks both choices,
 * asks for confirmation and then runs RunProcess. RunProcess hands each layer pair to CopyScenery,
 * which empties the destination through ClearScenery before re-adding every source component.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Description résumée de APMovieExtraCopyScenery.
	/// </summary>
	public class APMovieExtraCopyScenery : System.Windows.Forms.UserControl
	{
		private CMovie					m_movie=null;
		private int						m_iSceneCurrent;
        private APLabel lblFrameDst;
        private APButtonText btnApply;
        private APLabel lblFrameSrc;
        private APLabel lblDesc1;
        private APLabel lblTitle;
        private System.Windows.Forms.ComboBox cmbSceneDst;
        private System.Windows.Forms.ComboBox cmbSceneSrc;
	
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Without a movie the whole control is disabled, and the combo boxes stay empty because
		/// InitializeComponentCustom skips them.
		/// </summary>
		public APMovieExtraCopyScenery(CEditMovieSelection selection)
		{
			m_movie				= selection.GetCurrentMovie();
			m_iSceneCurrent		= selection.GetSceneSelected();

			if (m_movie == null)
				Enabled	= false;

			// The designer controls must exist before InitializeComponentCustom fills the combo
			// boxes.
			InitializeComponent();
			InitializeComponentCustom();
		}

		//----------------------------------------------------------------------------
		private void RunProcess(CMovieScene sceneSrc, CMovieScene sceneDst)
		{
			// Each layer is copied on its own, so all three destination layers end up matching the
			// source.
			CopyScenery(sceneSrc.GetSceneryBack(),		sceneDst.GetSceneryBack());
			CopyScenery(sceneSrc.GetSceneryBorder(),	sceneDst.GetSceneryBorder());
			CopyScenery(sceneSrc.GetSceneryFore(),		sceneDst.GetSceneryFore());
		}

		//----------------------------------------------------------------------------
		private void CopyScenery(CMovieScenery scenerySrc, CMovieScenery sceneryDst)
		{
			// A layer copied onto itself already matches its source.
			if (scenerySrc == sceneryDst)
				return;

			// Clearing first makes the destination an exact copy rather than a merge of old and
			// new components.
			ClearScenery(sceneryDst);

			for (int iIndex=0; iIndex<scenerySrc.GetCompoCount(); iIndex++)
			{
				SPoint	position;
				byte	byDir;
				int		iCompoID;

				// Each component is read as its code plus position, direction and ID, and re-added
				// with the same values in the same order.
				string cCompoCode = scenerySrc.GetCompoCode(iIndex, out position, out byDir, out iCompoID);
				sceneryDst.AddCompoCode(cCompoCode, position, byDir, iCompoID);
			}
		}
		
		//----------------------------------------------------------------------------
		private void ClearScenery(CMovieScenery scenery)
		{
			// Removes index 0 until the count reaches zero, so the loop never depends on indexes
			// shifting after a removal.
			while (scenery.GetCompoCount() > 0)
				scenery.RemoveCompoIndex(0);
		}

		//----------------------------------------------------------------------------
		private void PopulateFrameList(System.Windows.Forms.ComboBox cmb)
		{
			cmb.Items.Clear();

			// Item i of the list is scene i, so a combo SelectedIndex can be used directly as a
			// scene index; labels count from 1, so scene index 0 named "Intro" shows as "1 -
			// Intro".
			for (int iIndex=0; iIndex<m_movie.GetSceneCount(); iIndex++)
			{
				CMovieScene scene = m_movie.GetScene(iIndex);
				cmb.Items.Add((iIndex+1)+" - "+scene.GetName());
			}
		}
		//----------------------------------------------------------------------------

		/// <summary>
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		
		#region ComponentCustom
		private void InitializeComponentCustom()
		{
			if (m_movie != null)
			{
				PopulateFrameList(cmbSceneSrc);
				PopulateFrameList(cmbSceneDst);
			}
		}

		#endregion
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne pas modifier
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmbSceneDst = new System.Windows.Forms.ComboBox();
			this.lblFrameDst = new AltaRex.Control.APLabel();
			this.cmbSceneSrc = new System.Windows.Forms.ComboBox();
			this.btnApply = new AltaRex.Control.APButtonText();
			this.lblFrameSrc = new AltaRex.Control.APLabel();
			this.lblDesc1 = new AltaRex.Control.APLabel();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// cmbSceneDst
			// 
			this.cmbSceneDst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSceneDst.Location = new System.Drawing.Point(248, 80);
			this.cmbSceneDst.Name = "cmbSceneDst";
			this.cmbSceneDst.Size = new System.Drawing.Size(104, 21);
			this.cmbSceneDst.TabIndex = 13;
			// 
			// lblFrameDst
			// 
			this.lblFrameDst.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblFrameDst.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFrameDst.Location = new System.Drawing.Point(216, 80);
			this.lblFrameDst.Name = "lblFrameDst";
			this.lblFrameDst.Size = new System.Drawing.Size(32, 24);
			this.lblFrameDst.TabIndex = 12;
			this.lblFrameDst.Text = "To :";
			this.lblFrameDst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbSceneSrc
			// 
			this.cmbSceneSrc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSceneSrc.Location = new System.Drawing.Point(104, 80);
			this.cmbSceneSrc.Name = "cmbSceneSrc";
			this.cmbSceneSrc.Size = new System.Drawing.Size(104, 21);
			this.cmbSceneSrc.TabIndex = 11;
			// 
			// btnApply
			// 
			this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 104);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 10;
			this.btnApply.Text = "Copy Scenery";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblFrameSrc
			// 
			this.lblFrameSrc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblFrameSrc.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFrameSrc.Location = new System.Drawing.Point(8, 80);
			this.lblFrameSrc.Name = "lblFrameSrc";
			this.lblFrameSrc.Size = new System.Drawing.Size(96, 24);
			this.lblFrameSrc.TabIndex = 9;
			this.lblFrameSrc.Text = "Source Scene :";
			this.lblFrameSrc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 40);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 40);
			this.lblDesc1.TabIndex = 8;
			this.lblDesc1.Text = "This function will copy the background tile and scenery of one scene over an other one. The destination scenery will be completely overwritten. Be careful, no undo are" +
				" available.";
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 32);
			this.lblTitle.TabIndex = 7;
			this.lblTitle.Text = "Copy Scene Scenery";
			// 
			// APMovieExtraCopyScenery
			// 
			this.Controls.Add(this.cmbSceneDst);
			this.Controls.Add(this.lblFrameDst);
			this.Controls.Add(this.cmbSceneSrc);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.lblFrameSrc);
			this.Controls.Add(this.lblDesc1);
			this.Controls.Add(this.lblTitle);
			this.Name = "APMovieExtraCopyScenery";
			this.Size = new System.Drawing.Size(360, 144);
			this.ResumeLayout(false);

		}
		#endregion

		//----------------------------------------------------------------------------

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (m_movie == null)	return;
			int iIndexSrc = cmbSceneSrc.SelectedIndex;
			int iIndexDst = cmbSceneDst.SelectedIndex;

			// SelectedIndex is -1 when nothing was picked; the upper bound also rejects a stale
			// index.
			if ((iIndexSrc < 0) || (iIndexSrc >= m_movie.GetSceneCount()) || (iIndexDst < 0) || (iIndexDst >= m_movie.GetSceneCount()))
			{
				MessageBox.Show(this, "You must select the source and destination scene.", "Copy Scenery", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// The copy runs only after the user confirms by naming the destination scene, since
			// the overwrite cannot be undone.
			if (MessageBox.Show(this, "Are you sure you want to copy the scene scenery over the scene [" + m_movie.GetScene(iIndexDst).GetName() + "] ? No undo are available!", "Copy Scenery", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)==DialogResult.OK)
			{
				RunProcess(m_movie.GetScene(iIndexSrc), m_movie.GetScene(iIndexDst));

				MessageBox.Show(this, "Scene Scenery Copy completed!", "Copy Scenery", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Setting the hosting form's DialogResult closes that dialog when it is shown
				// modally.
				ParentForm.DialogResult = DialogResult.OK;
			}
		}
	}
}
