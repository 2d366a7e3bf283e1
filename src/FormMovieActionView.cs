/*
 * Hosts a caller-supplied action-editing control in a dialog that grows to fit it, with a Close
 * button and an optional Delete button. The constructor stores the control and the delete
 * permission, builds the designer buttons, adds the control at (8,8), then resizes the form and
 * moves both buttons by the same amount. Close and a confirmed Delete both end the dialog with OK,
 * so callers must call IsActionDeleted to tell them apart.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormMovieActionView.
	/// </summary>
	public class FormMovieActionView : CBaseForm
	{
		//-- Variables

		bool						m_bCanDeleteAction;

		/// <summary>
		/// Set only by a confirmed Delete; read through IsActionDeleted after the dialog closes.
		/// </summary>
		bool						m_bActionDeleted;

		APActionViewBase			m_ctrlSub;

		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APButtonText btnDelete;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//-- Constructors

		public FormMovieActionView( APActionViewBase ctrlSub,
									bool			 bCanDeleteAction)
		{
			m_bCanDeleteAction = bCanDeleteAction;
			m_bActionDeleted   = false;

			m_ctrlSub = ctrlSub;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeComponentCustom();

			// The client area is the control size plus 20 wide and 60 tall; a 274x208 control
			// gives 294x268, the designer size, so the buttons stay where they are.
			ReSizeForm( new Size( m_ctrlSub.Size.Width+20, m_ctrlSub.Size.Height+60 ) );
		}

		//-- Methods
		
		public bool IsActionDeleted()
		{
			return m_bActionDeleted;
		}

		private void ReSizeForm( Size sz )
		{
			// The difference is taken before ClientSize changes, so buttons keep their distance
			// from the bottom-right corner; for example, growing from 294x268 to 334x308 moves
			// Close from (208,232) to (248,272).
			Size szDif = new Size( sz.Width-this.ClientSize.Width,
								   sz.Height-this.ClientSize.Height);

			this.ClientSize = sz;

			btnClose.Location  = btnClose.Location  + szDif;
			btnDelete.Location = btnDelete.Location + szDif;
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

		private void InitializeComponentCustom()
		{
			m_ctrlSub.Location = new Point(8,8);
			this.Controls.Add(m_ctrlSub);

			btnDelete.Visible = m_bCanDeleteAction;
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new AltaRex.Control.APButtonText();
			this.btnDelete = new AltaRex.Control.APButtonText();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(208, 232);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 32);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(64, 232);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(136, 32);
			this.btnDelete.TabIndex = 1;
			this.btnDelete.Text = "Delete Action";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// FormMovieActionView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(294, 268);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnClose);
			this.Name = "FormMovieActionView";
			this.Text = "Edit Movie Action";
			this.ResumeLayout(false);

		}
		#endregion


		private void btnDelete_Click(object sender, System.EventArgs e)
{
			// The button is already hidden when deletion is not allowed; this check also stops the
			// click handler from deleting in that case.
			if (!m_bCanDeleteAction )
				return;

			// Delete the action ??
			if (MessageBox.Show(this, "Are you sure you want to delete this action?", "Action properties", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
			{
				m_bActionDeleted = true;
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// When validation fails the dialog stays open with no result, so the user can correct
			// the content.
			if (m_ctrlSub.ValidateContent())
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}
	}
}
