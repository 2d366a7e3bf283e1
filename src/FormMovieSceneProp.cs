/*
 * Shows and edits the name, framing size and zoom factor of the movie scene handed to the
 * constructor, writing changes straight into that object. On Load the scene's values are copied
 * into the text boxes. Every way of closing the form raises Closing, which runs the validation
 * first: if any check fails a warning is shown and the close is cancelled, otherwise the edited
 * values are written back to the scene.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormMovieSceneProp.
	/// </summary>
	public class FormMovieSceneProp : CBaseForm
	{
		private AltaRex.Control.APLabel	lblTitle;
		private AltaRex.Control.APButtonText	btnClose;

		private AltaRex.Control.APLabel	lblFramingSize;
		private AltaRex.Control.APTextBox	edtFramingSizeX;
		private AltaRex.Control.APTextBox	edtFramingSizeY;
		private AltaRex.Control.APLabel	lblFramingSizeBy;
		private AltaRex.Control.APLabel	lblSceneName;
		private AltaRex.Control.APTextBox	edtSceneName;
		private AltaRex.Control.APTextBox	edtZoomFactor;
		private AltaRex.Control.APLabel	lblZoomFactor;

		/// <summary>
		/// Caller-owned scene; GetData changes it in place, so the caller sees the edits without
		/// any return value.
		/// </summary>
		private CMovieScene	m_scene;
		private System.ComponentModel.Container components = null;

		public FormMovieSceneProp( CMovieScene scene )
		{
			m_scene = scene;
			InitializeComponent();
		}


		private void SetData()
		{
			edtSceneName.Text = m_scene.GetName();
			edtFramingSizeX.Text = m_scene.GetFramingSize().m_nSizeX.ToString();
			edtFramingSizeY.Text = m_scene.GetFramingSize().m_nSizeY.ToString();
			edtZoomFactor.Text = m_scene.GetZoomFactor().ToString();
		}

		/// <summary>
		/// Runs only after ValideInput returned true, so the parses succeed here; a value that does
		/// not parse is skipped without a message.
		/// </summary>
		private void GetData()
		{
			m_scene.SetName( edtSceneName.Text );
			int	nValX,nValY;
			if( FCMiscFormat.StringToInt( edtFramingSizeX.Text, out nValX ) && 
				FCMiscFormat.StringToInt( edtFramingSizeY.Text, out nValY ) )
			{				
				m_scene.SetFramingSize( new SSize(nValX,nValY) );
			}

			int	nZoomFactor;
			if( FCMiscFormat.StringToInt( edtZoomFactor.Text, out nZoomFactor ) )
			{
				m_scene.SetZoomFactor( nZoomFactor );
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, which shows a warning and returns
		/// false. This order matters because the framing-size checks below read nValX, nValY and
		/// nZoomFactor, which are only set once their parses have passed.
		/// </summary>
		private bool ValideInput()
		{
			if( edtSceneName.Text.Length<3 )
			{
				MessageBox.Show( this, "The name must be at least 3 characters!","Scene properties", MessageBoxButtons.OK , MessageBoxIcon.Warning );
				return false;
			}

			int	nValX,nValY;
			if( false==FCMiscFormat.StringToInt( edtFramingSizeX.Text, out nValX ) || 
				false==FCMiscFormat.StringToInt( edtFramingSizeY.Text, out nValY ) )
			{				
				MessageBox.Show( this, "Invalide framing size format!","Scene properties", MessageBoxButtons.OK , MessageBoxIcon.Warning );
				return false;
			}

			int	nZoomFactor;
			if( false==FCMiscFormat.StringToInt( edtZoomFactor.Text, out nZoomFactor ) )
			{
				MessageBox.Show( this, "Invalide Zoom Factor format!","Scene properties", MessageBoxButtons.OK , MessageBoxIcon.Warning );
				return false;
			}	
			// The zoom box has MaxLength 1, so this range check mainly rejects 0 and 9.
			if( nZoomFactor<1 || nZoomFactor>8 )
			{
				MessageBox.Show( this, "The Zoom Factor must be between 1 and 8!","Scene properties", MessageBoxButtons.OK , MessageBoxIcon.Warning );
				return false;
			}

			if( nValX<32 || nValY<24 )
			{
				MessageBox.Show( this, "Minimum framing size is 30x24!","Scene properties", MessageBoxButtons.OK , MessageBoxIcon.Warning );
				return false;
			}

			// The framing size times the zoom must fit 640x480; for example 100x80 at zoom 6 gives
			// 600x480 and passes, while zoom 7 gives 700 wide and is rejected.
			if( nValX*nZoomFactor>640 || nValY*nZoomFactor>480 )
			{
				MessageBox.Show( this, "Maximum zoomed framing size is 640x480!\r\nLower the Zoom Factor to allow bigger framing.","Scene properties", MessageBoxButtons.OK , MessageBoxIcon.Warning );
				return false;
			}

			return true;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new AltaRex.Control.APLabel();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.lblFramingSize = new AltaRex.Control.APLabel();
			this.edtFramingSizeX = new AltaRex.Control.APTextBox();
			this.edtFramingSizeY = new AltaRex.Control.APTextBox();
			this.lblFramingSizeBy = new AltaRex.Control.APLabel();
			this.lblSceneName = new AltaRex.Control.APLabel();
			this.edtSceneName = new AltaRex.Control.APTextBox();
			this.edtZoomFactor = new AltaRex.Control.APTextBox();
			this.lblZoomFactor = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(296, 23);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Scene\'s properties :";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(280, 240);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(104, 32);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblFramingSize
			// 
			this.lblFramingSize.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblFramingSize.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFramingSize.Location = new System.Drawing.Point(24, 72);
			this.lblFramingSize.Name = "lblFramingSize";
			this.lblFramingSize.Size = new System.Drawing.Size(104, 23);
			this.lblFramingSize.TabIndex = 3;
			this.lblFramingSize.Text = "Framing Size :";
			this.lblFramingSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtFramingSizeX
			// 
			this.edtFramingSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtFramingSizeX.Location = new System.Drawing.Point(128, 72);
			this.edtFramingSizeX.MaxLength = 3;
			this.edtFramingSizeX.Name = "edtFramingSizeX";
			this.edtFramingSizeX.Size = new System.Drawing.Size(32, 20);
			this.edtFramingSizeX.TabIndex = 4;
			this.edtFramingSizeX.Text = "";
			this.edtFramingSizeX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// edtFramingSizeY
			// 
			this.edtFramingSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtFramingSizeY.Location = new System.Drawing.Point(184, 72);
			this.edtFramingSizeY.MaxLength = 3;
			this.edtFramingSizeY.Name = "edtFramingSizeY";
			this.edtFramingSizeY.Size = new System.Drawing.Size(32, 20);
			this.edtFramingSizeY.TabIndex = 6;
			this.edtFramingSizeY.Text = "";
			this.edtFramingSizeY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lblFramingSizeBy
			// 
			this.lblFramingSizeBy.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblFramingSizeBy.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFramingSizeBy.Location = new System.Drawing.Point(168, 72);
			this.lblFramingSizeBy.Name = "lblFramingSizeBy";
			this.lblFramingSizeBy.Size = new System.Drawing.Size(16, 23);
			this.lblFramingSizeBy.TabIndex = 5;
			this.lblFramingSizeBy.Text = "x";
			this.lblFramingSizeBy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSceneName
			// 
			this.lblSceneName.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblSceneName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblSceneName.Location = new System.Drawing.Point(24, 40);
			this.lblSceneName.Name = "lblSceneName";
			this.lblSceneName.Size = new System.Drawing.Size(104, 23);
			this.lblSceneName.TabIndex = 1;
			this.lblSceneName.Text = "Scene Name :";
			this.lblSceneName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtSceneName
			// 
			this.edtSceneName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtSceneName.Location = new System.Drawing.Point(128, 40);
			this.edtSceneName.MaxLength = 20;
			this.edtSceneName.Name = "edtSceneName";
			this.edtSceneName.Size = new System.Drawing.Size(152, 20);
			this.edtSceneName.TabIndex = 2;
			this.edtSceneName.Text = "";
			this.edtSceneName.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtZoomFactor
			// 
			this.edtZoomFactor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtZoomFactor.Location = new System.Drawing.Point(128, 104);
			this.edtZoomFactor.MaxLength = 1;
			this.edtZoomFactor.Name = "edtZoomFactor";
			this.edtZoomFactor.Size = new System.Drawing.Size(32, 20);
			this.edtZoomFactor.TabIndex = 9;
			this.edtZoomFactor.Text = "";
			this.edtZoomFactor.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lblZoomFactor
			// 
			this.lblZoomFactor.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblZoomFactor.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblZoomFactor.Location = new System.Drawing.Point(24, 104);
			this.lblZoomFactor.Name = "lblZoomFactor";
			this.lblZoomFactor.Size = new System.Drawing.Size(104, 23);
			this.lblZoomFactor.TabIndex = 8;
			this.lblZoomFactor.Text = "Zoom Factor :";
			this.lblZoomFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormMovieSceneProp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 278);
			this.Controls.Add(this.edtZoomFactor);
			this.Controls.Add(this.lblZoomFactor);
			this.Controls.Add(this.edtSceneName);
			this.Controls.Add(this.edtFramingSizeY);
			this.Controls.Add(this.edtFramingSizeX);
			this.Controls.Add(this.lblSceneName);
			this.Controls.Add(this.lblFramingSizeBy);
			this.Controls.Add(this.lblFramingSize);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormMovieSceneProp";
			this.Text = "FormMovieSceneProp";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMovieSceneProp_Closing);
			this.Load += new System.EventHandler(this.FormMovieSceneProp_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormMovieSceneProp_Load(object sender, System.EventArgs e)
		{
			SetData();
		}

		/// <summary>
		/// Cancelling here keeps the dialog open with the user's text intact so it can be
		/// corrected.
		/// </summary>
		private void FormMovieSceneProp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( ValideInput()==true )
			{
				GetData();
			}
			else
			{
				e.Cancel = true;
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
