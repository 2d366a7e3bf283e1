/*
 * Shows a component's properties in a dialog and, when editing is allowed, writes the edited name,
 * description, image scale and category back into the shared component info object as the dialog
 * closes. The constructor stores the info, image size, licence code and edit flag, then builds the
 * controls. The Load event fills the boxes from those fields. Closing runs validation first and
 * copies values back only if it passes; otherwise it cancels the close so the user can correct the
 * input. With editing off, closing neither validates nor saves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace AltaRex
{
	public class FormCompoProp : CBaseForm
	{
		private bool m_bCanEdit;
		private CComponentInfo m_info;
		private SSize          m_szImage;
		private string         m_strCompoLicenceCode;

		private Control.APLabel       lblTitle;
		private Control.APLabel       lblType;
		private Control.APLabel       lblName;
		private Control.APLabel       lblDescription;
		private Control.APLabel       lblCategory;
		private Control.APLabel       lblLastModif;
		private Control.APTextBox     edtType;
		private Control.APTextBox     edtName;
		private Control.APTextBox     edtDesc;
		private Control.APTextBox     edtCategory;
		private Control.APTextBox     edtLastModif;
		private Control.APButtonText  btnClose;
		private Control.APTextBox     edtImageScale;
		private Control.APLabel       lblImageScale;
		private Control.APLabel       lblImageScaleEx;
		private Control.APLabel       lblImageSize;
		private Control.APTextBox     edtImageSizeX;
		private Control.APTextBox     edtImageSizeY;
		private Control.APLabel       lblImageSizeX;
		private System.ComponentModel.Container components = null;

		public	FormCompoProp(    CComponentInfo info, 
								  SSize          szImage, 
								  string         strCompoLicenceCode, 
								  bool           bCanEdit )
		{
			m_bCanEdit            = bCanEdit;
			m_info                = info;
			m_szImage             = szImage;
			m_strCompoLicenceCode = strCompoLicenceCode;
			InitializeComponent();
			// Must follow InitializeComponent, because it enables or disables text boxes that only
			// exist once that call has run.
			InitializeComponentCustom();
		}
		private void SetData()
		{
			edtType.Text         = FCToText.CompoTypeToText( m_info.GetTypeCompo() );
			edtName.Text	     = m_info.GetName();
			edtDesc.Text	     = m_info.GetDescription();
			edtCategory.Text     = m_info.GetCategory();
			edtImageScale.Text   = m_info.GetImageScale().ToString();
			edtImageSizeX.Text   = m_szImage.m_nSizeX.ToString();
			edtImageSizeY.Text   = m_szImage.m_nSizeY.ToString();
			edtLastModif.Text    = m_info.GetLastModif();
		}
		/// <summary>
		/// Writes back only the fields a user can change, so type, image size and last change date
		/// are display-only.
		/// </summary>
		private void GetData()
		{
			int	 nImageScale;
			FCMiscFormat.StringToInt( edtImageScale.Text, out nImageScale );

			m_info.SetName(			edtName.Text	  );
			m_info.SetDescription(	edtDesc.Text	  );
			m_info.SetImageScale(	nImageScale		  );
			m_info.SetCategory(		edtCategory.Text  );
		}
		/// <summary>
		/// Checks stop at the first failure and show one message. Because the length tests come
		/// before the file lookup, a short name never reaches the disk check. The name box
		/// uppercases and caps input at 20 characters, so valid names run from 6 to 20 characters
		/// (for example, "SPRITE"). Categories run from 4 to 12.
		/// </summary>
		private bool ValideInput()
		{
			if( edtName.Text.Length < 6 )
			{
				MessageBox.Show(	this, 
								    "The name must be at least 6 characters!",
								    "Component properties", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation );
				return false;
	        }
			if( edtCategory.Text.Length < 4 )
			{
				MessageBox.Show(	this, 
								    "The category must be at least 4 characters!",
									"Component properties", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation );
				return false;
			}
			if( !ValideFileName() )
			{
				MessageBox.Show(	this, 
									"This component's name is already used. Please select an other name.",
									"Component properties", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation );
				return false;
			}
			return true;
		}
		bool ValideFileName()
		{
			// An unchanged name is accepted, so the component's own existing file is not reported
			// as a clash.
			if( edtName.Text == m_info.GetName() )
				return true;		
			string strPath = FCGlobal.GetCompoDirectory() + CComponent.GetCompoFileName( m_strCompoLicenceCode, edtName.Text );
			return !System.IO.File.Exists( strPath );
		}

		//=======================================================================

		// Nettoyage des ressources utilisées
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
		
		private void InitializeComponentCustom()
		{
			edtName.Enabled        = m_bCanEdit;
			edtDesc.Enabled        = m_bCanEdit;
			edtCategory.Enabled    = m_bCanEdit;
			edtImageScale.Enabled  = m_bCanEdit;
		}
		private void InitializeComponent()
		{
			this.lblTitle = new Control.APLabel();
			this.lblType = new Control.APLabel();
			this.lblName = new Control.APLabel();
			this.lblDescription = new Control.APLabel();
			this.lblCategory = new Control.APLabel();
			this.lblLastModif = new Control.APLabel();
			this.edtType = new Control.APTextBox();
			this.edtName = new Control.APTextBox();
			this.edtDesc = new Control.APTextBox();
			this.edtCategory = new Control.APTextBox();
			this.edtLastModif = new Control.APTextBox();
			this.btnClose = new Control.APButtonText();
			this.edtImageScale = new Control.APTextBox();
			this.lblImageScale = new Control.APLabel();
			this.lblImageScaleEx = new Control.APLabel();
			this.lblImageSize = new Control.APLabel();
			this.edtImageSizeX = new Control.APTextBox();
			this.edtImageSizeY = new Control.APTextBox();
			this.lblImageSizeX = new Control.APLabel();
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
			this.lblTitle.Text = "Component\'s properties :";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblType
			// 
			this.lblType.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblType.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblType.Location = new System.Drawing.Point(24, 48);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(96, 23);
			this.lblType.TabIndex = 1;
			this.lblType.Text = "Type :";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblName
			// 
			this.lblName.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblName.Location = new System.Drawing.Point(24, 72);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(96, 23);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "Name :";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDescription
			// 
			this.lblDescription.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDescription.Location = new System.Drawing.Point(24, 96);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(96, 23);
			this.lblDescription.TabIndex = 5;
			this.lblDescription.Text = "Description :";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCategory
			// 
			this.lblCategory.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblCategory.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblCategory.Location = new System.Drawing.Point(24, 176);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(96, 23);
			this.lblCategory.TabIndex = 10;
			this.lblCategory.Text = "Category :";
			this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLastModif
			// 
			this.lblLastModif.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblLastModif.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblLastModif.Location = new System.Drawing.Point(24, 224);
			this.lblLastModif.Name = "lblLastModif";
			this.lblLastModif.Size = new System.Drawing.Size(96, 23);
			this.lblLastModif.TabIndex = 12;
			this.lblLastModif.Text = "Last Modify :";
			this.lblLastModif.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtType
			// 
			this.edtType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtType.Enabled = false;
			this.edtType.Location = new System.Drawing.Point(128, 48);
			this.edtType.Name = "edtType";
			this.edtType.Size = new System.Drawing.Size(136, 20);
			this.edtType.TabIndex = 2;
			this.edtType.Text = "";
			this.edtType.TextFilter = Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtName
			// 
			this.edtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtName.CharacterCasing = CharacterCasing.Upper;
			this.edtName.Location = new System.Drawing.Point(128, 72);
			this.edtName.MaxLength = 20;
			this.edtName.Name = "edtName";
			this.edtName.Size = new System.Drawing.Size(136, 20);
			this.edtName.TabIndex = 4;
			this.edtName.Text = "";
			this.edtName.TextFilter = Control.APTextBox.EFilter.KEYCODE_ONLY;
			// 
			// edtDesc
			// 
			this.edtDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtDesc.Location = new System.Drawing.Point(128, 96);
			this.edtDesc.MaxLength = 255;
			this.edtDesc.Multiline = true;
			this.edtDesc.Name = "edtDesc";
			this.edtDesc.Size = new System.Drawing.Size(280, 48);
			this.edtDesc.TabIndex = 6;
			this.edtDesc.Text = "";
			this.edtDesc.TextFilter = Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtCategory
			// 
			this.edtCategory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtCategory.Location = new System.Drawing.Point(128, 176);
			this.edtCategory.MaxLength = 12;
			this.edtCategory.Name = "edtCategory";
			this.edtCategory.Size = new System.Drawing.Size(72, 20);
			this.edtCategory.TabIndex = 11;
			this.edtCategory.Text = "";
			this.edtCategory.TextFilter = Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtLastModif
			// 
			this.edtLastModif.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtLastModif.Enabled = false;
			this.edtLastModif.Location = new System.Drawing.Point(128, 224);
			this.edtLastModif.Name = "edtLastModif";
			this.edtLastModif.Size = new System.Drawing.Size(72, 20);
			this.edtLastModif.TabIndex = 13;
			this.edtLastModif.Text = "";
			this.edtLastModif.TextFilter = Control.APTextBox.EFilter.NOFILTER;
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(304, 240);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(104, 32);
			this.btnClose.TabIndex = 14;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// edtImageScale
			// 
			this.edtImageScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtImageScale.Location = new System.Drawing.Point(128, 152);
			this.edtImageScale.MaxLength = 3;
			this.edtImageScale.Name = "edtImageScale";
			this.edtImageScale.Size = new System.Drawing.Size(72, 20);
			this.edtImageScale.TabIndex = 8;
			this.edtImageScale.Text = "";
			this.edtImageScale.TextFilter = Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lblImageScale
			// 
			this.lblImageScale.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblImageScale.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImageScale.Location = new System.Drawing.Point(24, 152);
			this.lblImageScale.Name = "lblImageScale";
			this.lblImageScale.Size = new System.Drawing.Size(96, 23);
			this.lblImageScale.TabIndex = 7;
			this.lblImageScale.Text = "Image Scale :";
			this.lblImageScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblImageScaleEx
			// 
			this.lblImageScaleEx.FontSize = CRuntimeFont.EFontSize.SizeSmall;
			this.lblImageScaleEx.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImageScaleEx.Location = new System.Drawing.Point(208, 152);
			this.lblImageScaleEx.Name = "lblImageScaleEx";
			this.lblImageScaleEx.Size = new System.Drawing.Size(192, 24);
			this.lblImageScaleEx.TabIndex = 9;
			this.lblImageScaleEx.Text = "(enter the height in pixel of a proportional adult character in your drawing)";
			this.lblImageScaleEx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblImageSize
			// 
			this.lblImageSize.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblImageSize.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImageSize.Location = new System.Drawing.Point(24, 200);
			this.lblImageSize.Name = "lblImageSize";
			this.lblImageSize.Size = new System.Drawing.Size(96, 24);
			this.lblImageSize.TabIndex = 15;
			this.lblImageSize.Text = "Image Size :";
			this.lblImageSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtImageSizeX
			// 
			this.edtImageSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtImageSizeX.Enabled = false;
			this.edtImageSizeX.Location = new System.Drawing.Point(128, 200);
			this.edtImageSizeX.Name = "edtImageSizeX";
			this.edtImageSizeX.Size = new System.Drawing.Size(32, 20);
			this.edtImageSizeX.TabIndex = 16;
			this.edtImageSizeX.Text = "";
			this.edtImageSizeX.TextFilter = Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtImageSizeY
			// 
			this.edtImageSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtImageSizeY.Enabled = false;
			this.edtImageSizeY.Location = new System.Drawing.Point(168, 200);
			this.edtImageSizeY.Name = "edtImageSizeY";
			this.edtImageSizeY.Size = new System.Drawing.Size(32, 20);
			this.edtImageSizeY.TabIndex = 17;
			this.edtImageSizeY.Text = "";
			this.edtImageSizeY.TextFilter = Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblImageSizeX
			// 
			this.lblImageSizeX.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblImageSizeX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImageSizeX.Location = new System.Drawing.Point(160, 200);
			this.lblImageSizeX.Name = "lblImageSizeX";
			this.lblImageSizeX.Size = new System.Drawing.Size(8, 24);
			this.lblImageSizeX.TabIndex = 18;
			this.lblImageSizeX.Text = "x";
			this.lblImageSizeX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormCompoProp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 278);
			this.Controls.Add(this.lblImageSizeX);
			this.Controls.Add(this.edtImageSizeY);
			this.Controls.Add(this.edtImageSizeX);
			this.Controls.Add(this.lblImageSize);
			this.Controls.Add(this.lblImageScaleEx);
			this.Controls.Add(this.edtImageScale);
			this.Controls.Add(this.edtLastModif);
			this.Controls.Add(this.edtCategory);
			this.Controls.Add(this.edtDesc);
			this.Controls.Add(this.edtName);
			this.Controls.Add(this.edtType);
			this.Controls.Add(this.lblImageScale);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblLastModif);
			this.Controls.Add(this.lblCategory);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormCompoProp";
			this.Text = "Component\'s properties";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCompoProp_Closing);
			this.Load += new System.EventHandler(this.FormCompoProp_Load);
			this.ResumeLayout(false);

		}

		private void FormCompoProp_Load(object sender, System.EventArgs e)
		{
			SetData();
		}

		private void FormCompoProp_Closing(object sender, CancelEventArgs e)
		{
			// Handles every close path, including the title-bar button, not only btnClose.
			if( m_bCanEdit )
			{
				if( ValideInput() )
				{
					GetData();
				}
				else
				{
					e.Cancel = true;
				}
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

	}
}
