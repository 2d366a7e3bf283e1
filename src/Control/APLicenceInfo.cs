/*
 * Shows a licence holder's nickname, real name, e-mail and web site in labels and link labels, and
 * swaps the title for a red unregistered warning when asked. Callers fill it through SetData and
 * SetRegistred; the two can be called in any order. The control paints its own one-pixel border
 * and takes its parent's background colour.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Description résumée de APLicenceInfo.
	/// </summary>
	public class APLicenceInfo : System.Windows.Forms.UserControl
	{
		//-----------------------------------------------------
		private Pen m_penBorder;
		private APLabel lblTitle;
		private APLabel lblTitleNickName;
		private APLabel lblTitleName;
		private APLabel lblTitleEmail;
		private APLabel lblTitleWebSite;
		private APLabel lblNickName;
		private APLabel lblName;
		private APLabel lblUnregistred;
        private APLinkLabel lnkEmail;
        private APLinkLabel lnkWebSite;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public APLicenceInfo()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
		    // Keeps the warning hidden until SetRegistred decides which of the title and warning
		    // is shown.
		    InitializeComponentCustom();

			// Colour of the frame drawn in the Paint handler around the whole control.
			m_penBorder = new Pen(new SolidBrush(Color.FromArgb(100,180,255)), 1.0f);
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}

        //----------------------------------------------------------------------------
        // Methods
        //----------------------------------------------------------------------------
		public void SetData(CLicenceInfo licence)
		{
			// Copies the licence fields into the value labels; the title labels beside them stay
			// fixed.
			lblNickName.Text = licence.GetNickName();
			lblName.Text = licence.GetName();
			lnkEmail.Text = licence.GetEMail();
			lnkWebSite.Text = licence.GetWebSite();
		}

		/// <summary>
		/// Shows exactly one of the title and the warning, never both.
		/// </summary>
		public void SetRegistred(bool bRegistred)
		{
			lblTitle.Visible = bRegistred;
			lblUnregistred.Visible = !bRegistred;

			// Moves the warning onto the title's spot (8, 8) so it takes the title's place instead
			// of sitting beside it.
			lblUnregistred.Location = lblTitle.Location;
	    }
        
		//----------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblTitleNickName = new AltaRex.Control.APLabel();
			this.lblTitleName = new AltaRex.Control.APLabel();
			this.lblTitleEmail = new AltaRex.Control.APLabel();
			this.lblTitleWebSite = new AltaRex.Control.APLabel();
            this.lblUnregistred = new AltaRex.Control.APLabel();
            this.lblNickName = new AltaRex.Control.APLabel();
            this.lblName = new AltaRex.Control.APLabel();
            this.lnkEmail = new AltaRex.Control.APLinkLabel();
            this.lnkWebSite = new AltaRex.Control.APLinkLabel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMediumUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(152, 23);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Licence\'s Informations";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleNickName
            // 
            this.lblTitleNickName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleNickName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTitleNickName.Location = new System.Drawing.Point(8, 32);
            this.lblTitleNickName.Name = "lblTitleNickName";
            this.lblTitleNickName.Size = new System.Drawing.Size(72, 16);
            this.lblTitleNickName.TabIndex = 1;
            this.lblTitleNickName.Text = "Nick Name :";
            this.lblTitleNickName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleName
            // 
            this.lblTitleName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTitleName.Location = new System.Drawing.Point(8, 48);
            this.lblTitleName.Name = "lblTitleName";
            this.lblTitleName.Size = new System.Drawing.Size(72, 16);
            this.lblTitleName.TabIndex = 2;
            this.lblTitleName.Text = "Real Name :";
            this.lblTitleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleEmail
            // 
            this.lblTitleEmail.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleEmail.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTitleEmail.Location = new System.Drawing.Point(8, 64);
            this.lblTitleEmail.Name = "lblTitleEmail";
            this.lblTitleEmail.Size = new System.Drawing.Size(72, 16);
            this.lblTitleEmail.TabIndex = 3;
            this.lblTitleEmail.Text = "E-mail :";
            this.lblTitleEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleWebSite
            // 
            this.lblTitleWebSite.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleWebSite.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTitleWebSite.Location = new System.Drawing.Point(8, 80);
            this.lblTitleWebSite.Name = "lblTitleWebSite";
            this.lblTitleWebSite.Size = new System.Drawing.Size(72, 16);
            this.lblTitleWebSite.TabIndex = 4;
            this.lblTitleWebSite.Text = "Web site :";
            this.lblTitleWebSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUnregistred
            // 
			this.lblUnregistred.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblUnregistred.ForeColor = System.Drawing.Color.Red;
            this.lblUnregistred.Location = new System.Drawing.Point(160, 8);
            this.lblUnregistred.Name = "lblUnregistred";
            this.lblUnregistred.Size = new System.Drawing.Size(168, 23);
            this.lblUnregistred.TabIndex = 9;
            this.lblUnregistred.Text = "UNREGISTRED USER";
            this.lblUnregistred.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblUnregistred.Visible = false;
            // 
            // lblNickName
            // 
            this.lblNickName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNickName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblNickName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblNickName.Location = new System.Drawing.Point(80, 32);
            this.lblNickName.Name = "lblNickName";
            this.lblNickName.Size = new System.Drawing.Size(128, 16);
            this.lblNickName.TabIndex = 1;
            this.lblNickName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName
            // 
            this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblName.Location = new System.Drawing.Point(80, 48);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(240, 16);
            this.lblName.TabIndex = 2;
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkEmail
            // 
            this.lnkEmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lnkEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Underline);
            this.lnkEmail.Location = new System.Drawing.Point(80, 64);
            this.lnkEmail.Name = "lnkEmail";
            this.lnkEmail.Size = new System.Drawing.Size(240, 16);
            this.lnkEmail.TabIndex = 2;
            this.lnkEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkWebSite
            // 
            this.lnkWebSite.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lnkWebSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Underline);
            this.lnkWebSite.Location = new System.Drawing.Point(80, 80);
            this.lnkWebSite.Name = "lnkWebSite";
            this.lnkWebSite.Size = new System.Drawing.Size(240, 16);
            this.lnkWebSite.TabIndex = 1;
            this.lnkWebSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // APLicenceInfo
            // 
            this.Controls.Add(this.lnkWebSite);
            this.Controls.Add(this.lnkEmail);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblNickName);
            this.Controls.Add(this.lblUnregistred);
            this.Controls.Add(this.lblTitleWebSite);
            this.Controls.Add(this.lblTitleEmail);
            this.Controls.Add(this.lblTitleName);
            this.Controls.Add(this.lblTitleNickName);
            this.Controls.Add(this.lblTitle);
            this.Name = "APLicenceInfo";
            this.Size = new System.Drawing.Size(328, 104);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.APLicenceInfo_Paint);
            this.ResumeLayout(false);

		}
        //----------------------------------------------------------------------------
        #region ComponentCustom
        private void InitializeComponentCustom()
        {
			lblUnregistred.Visible = false;
        }
        #endregion
        //----------------------------------------------------------------------------
        #region Accesseurs

        public override System.Drawing.Color BackColor
        {
            get
            {
                // Follows the parent's colour while hosted, so the panel blends into whatever
                // contains it; a set value only shows once the control has no parent.
                if (Parent != null)
                    return Parent.BackColor;

                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        #endregion
		//----------------------------------------------------------------------------
		#region Events
		private void APLicenceInfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			// Width-1 and Height-1 keep the right and bottom edges inside the client area: a 328 x
			// 104 control gets a frame from (0, 0) to (327, 103).
			g.DrawRectangle(m_penBorder, 0, 0, Width-1, Height-1);
		}
		#endregion
	}
}
