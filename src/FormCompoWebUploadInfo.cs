/*
 * Modal agreement dialog that collects the uploader's name and e-mail before a component upload.
 * If a licence is registered, both fields are filled from it and locked; otherwise they start with
 * the values last accepted in this process, kept in static fields. Accept checks both lengths,
 * stores the values, builds a body with the licence code and sets DialogResult to OK. Callers read
 * the results through the getters after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
	public class FormCompoWebUploadInfo : CBaseForm
    {
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel apLabel1;
		private AltaRex.Control.APButtonText btnAccept;
		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APLabel lblName;
		private AltaRex.Control.APTextBox edtName;
		private AltaRex.Control.APTextBox edtEMail;
		private AltaRex.Control.APLabel lblEMail;
		private System.Windows.Forms.PictureBox imgUnregist;
		private AltaRex.Control.APLabel lblUnregist;
		private AltaRex.Control.APLinkLabel lnkUnregist;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Static, so the last accepted values carry over to the next dialog instance; they are
		/// used only when no licence is registered.
		/// </summary>
		private static string m_strDefaultName = "";
		private static string m_strDefaultEMail = "";
		/// <summary>
		/// These stay null until Accept succeeds.
		/// </summary>
		private string	m_strName = null;
		private string	m_strEMail = null;
		private string	m_strBody = null;

        public FormCompoWebUploadInfo()
        {
            InitializeComponent();
			InitializeComponentCustom();
        }
		public string GetInputName()
		{
			return m_strName;
		}
		public string GetInputEMail()
		{
			return m_strEMail;
		}
		public string GetInputBody()
		{
			return m_strBody;
		}

		#region Misc
		private void SetDefaultValue()
		{
			// A registered author cannot change the name or e-mail sent with the upload.
			if(CLicenceManager.Instance.IsRegisted())
			{
				// Initialisation des infos de l'auteur
				edtName.Text = CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetName();
				edtEMail.Text = CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetEMail();
				edtName.Enabled = false;
				edtEMail.Enabled = false;
			}
			else
			{
				// Anonyme
				edtName.Text = m_strDefaultName;
				edtEMail.Text = m_strDefaultEMail;
				edtName.Enabled = true;
				edtEMail.Enabled = true;
			}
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
			// The registration notice, link and icon appear only when no licence is registered.
			lblUnregist.Visible = !CLicenceManager.Instance.IsRegisted();
			lnkUnregist.Visible = !CLicenceManager.Instance.IsRegisted();
			imgUnregist.Visible = !CLicenceManager.Instance.IsRegisted();
		}
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCompoWebUploadInfo));

			this.lblTitle = new AltaRex.Control.APLabel();
			this.apLabel1 = new AltaRex.Control.APLabel();
			this.btnAccept = new AltaRex.Control.APButtonText();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.lblName = new AltaRex.Control.APLabel();
			this.edtName = new AltaRex.Control.APTextBox();
			this.edtEMail = new AltaRex.Control.APTextBox();
			this.lblEMail = new AltaRex.Control.APLabel();
			this.imgUnregist = new System.Windows.Forms.PictureBox();
			this.lblUnregist = new AltaRex.Control.APLabel();
			this.lnkUnregist = new AltaRex.Control.APLinkLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(296, 23);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Upload Component Agreement";
			// 
			// apLabel1
			// 
			this.apLabel1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.apLabel1.ForeColor = System.Drawing.Color.White;
			this.apLabel1.Location = new System.Drawing.Point(24, 32);
			this.apLabel1.Name = "apLabel1";
			this.apLabel1.Size = new System.Drawing.Size(280, 56);
			this.apLabel1.TabIndex = 1;
			this.apLabel1.Text = "By uploading your component, you certify that you are the legitimate author of the" +
				" drawing, and you allow the download and use of your component with the respect" +
				" of your copyright information.";
			// 
			// btnAccept
			// 
			this.btnAccept.BorderSize = 4;
			this.btnAccept.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnAccept.Location = new System.Drawing.Point(120, 216);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(184, 32);
			this.btnAccept.TabIndex = 2;
			this.btnAccept.Text = "Accept and Upload";
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// btnClose
			// 
			this.btnClose.BorderSize = 4;
			this.btnClose.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(232, 256);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblName
			// 
			this.lblName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblName.Location = new System.Drawing.Point(8, 104);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(80, 16);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Your Name :";
			// 
			// edtName
			// 
			this.edtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtName.Location = new System.Drawing.Point(88, 96);
			this.edtName.MaxLength = 50;
			this.edtName.Name = "edtName";
			this.edtName.Size = new System.Drawing.Size(208, 20);
			this.edtName.TabIndex = 5;
			this.edtName.Text = "";
			this.edtName.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// edtEMail
			// 
			this.edtEMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtEMail.Location = new System.Drawing.Point(88, 122);
			this.edtEMail.MaxLength = 50;
			this.edtEMail.Name = "edtEMail";
			this.edtEMail.Size = new System.Drawing.Size(208, 20);
			this.edtEMail.TabIndex = 7;
			this.edtEMail.Text = "";
			this.edtEMail.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// lblEMail
			// 
			this.lblEMail.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblEMail.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblEMail.Location = new System.Drawing.Point(8, 130);
			this.lblEMail.Name = "lblEMail";
			this.lblEMail.Size = new System.Drawing.Size(80, 16);
			this.lblEMail.TabIndex = 6;
			this.lblEMail.Text = "Your e-mail :";
			// 
			// imgUnregist
			// 
			this.imgUnregist.Image = ((System.Drawing.Image)(resources.GetObject("imgUnregist.Image")));
			this.imgUnregist.Location = new System.Drawing.Point(8, 152);
			this.imgUnregist.Name = "imgUnregist";
			this.imgUnregist.Size = new System.Drawing.Size(24, 24);
			this.imgUnregist.TabIndex = 16;
			this.imgUnregist.TabStop = false;
			// 
			// lblUnregist
			// 
			this.lblUnregist.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblUnregist.ForeColor = System.Drawing.Color.Red;
			this.lblUnregist.Location = new System.Drawing.Point(32, 152);
			this.lblUnregist.Name = "lblUnregist";
			this.lblUnregist.Size = new System.Drawing.Size(264, 23);
			this.lblUnregist.TabIndex = 15;
			this.lblUnregist.Text = "Register your personal licence to secure those informations to your component.";
			this.lblUnregist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lnkUnregist
			// 
			this.lnkUnregist.Font = new System.Drawing.Font("04b11", 8F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
			this.lnkUnregist.LinkArea = new System.Windows.Forms.LinkArea(0, 34);
			this.lnkUnregist.Location = new System.Drawing.Point(32, 176);
			this.lnkUnregist.Name = "lnkUnregist";
			this.lnkUnregist.Size = new System.Drawing.Size(264, 16);
			this.lnkUnregist.TabIndex = 17;
			this.lnkUnregist.TabStop = true;
			this.lnkUnregist.Text = "http://www.sprite.example/reg.html";
			this.lnkUnregist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormCompoWebUploadInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(314, 296);
			this.Controls.Add(this.lnkUnregist);
			this.Controls.Add(this.imgUnregist);
			this.Controls.Add(this.lblUnregist);
			this.Controls.Add(this.edtEMail);
			this.Controls.Add(this.lblEMail);
			this.Controls.Add(this.edtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.apLabel1);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormCompoWebUploadInfo";
			this.Text = "Upload Component Agreement";
			this.Load += new System.EventHandler(this.FormCompoWebUploadInfo_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Evenements
		private void FormCompoWebUploadInfo_Load(object sender, System.EventArgs e)
		{
			SetDefaultValue();
		}

		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			// Only the length is checked: "A" is rejected and "Al" is accepted, and the e-mail
			// format is never validated.
			if(edtName.Text.Length < 2)
			{
				MessageBox.Show(this, "You must enter a valid name!", "Upload Component Agreement", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if(edtEMail.Text.Length < 2)
			{
				MessageBox.Show(this, "You must enter a valid e-mail!", "Upload Component Agreement", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			m_strName = edtName.Text;
			m_strEMail = edtEMail.Text;
			// Remembered so that the next dialog opened while unregistered starts with these
			// values.
			m_strDefaultName = m_strName;
			m_strDefaultEMail = m_strEMail;

			m_strBody = "Upload from AltaRexs : Licence Code [" + CLicenceManager.Instance.GetAuthor().GetLicenceInfo().GetCode() + "]";
			// On a modal form this closes the dialog and makes ShowDialog return OK.
			DialogResult = DialogResult.OK;
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Cancel makes the caller skip the upload.
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
	}
}
