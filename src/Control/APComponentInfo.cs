/*
 * A panel that displays one component's details and its author's details in a grid of fixed
 * labels, outlined by a one-pixel border. SetData(CComponent) unpacks the component's info and
 * licence and passes them to SetData(CComponentInfo, CLicenceInfo), which either fills all nine
 * value labels or blanks them all. The constructor creates the border pen before the designer
 * layout runs, and the Paint handler redraws the outline on every paint.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.Drawing.Imaging;

using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Shows the informations of a component and of its author.
	/// </summary>
	public class APComponentInfo : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Created once in the constructor and reused by every Paint call.
		/// </summary>
		private System.Drawing.Pen m_penBorder = null;
        private APLabel lblTitle;
        private APLinkLabel lnkLicWebSite;
        private APLinkLabel lnkLicEmail;
        private APLabel lblLicName;
        private APLabel lblLicNickName;
        private APLabel lblTitleLicWebSite;
        private APLabel lblTitleLicEmail;
        private APLabel lblTitleLicName;
        private APLabel lblTitleLicNickName;
        private APLabel lblTitleCompoName;
        private APLabel lblCompoName;
        private APLabel lblTitleCompoType;
        private APLabel lblCompoType;
        private APLabel lblTitleCompoCategory;
        private APLabel lblCompoCategory;
        private APLabel lblTitleCompoDesc;
        private APLabel lblCompoDesc;
        private APLabel lblCompoLastModif;
        private APLabel lblTitleCompoLastModif;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public APComponentInfo()
		{
			// Built before InitializeComponent, which wires up the Paint handler, so the pen
			// already exists when the handler first draws.
			using ( SolidBrush brushBorder = new SolidBrush( Color.FromArgb( 100, 180, 255 ) ) )
			{
				m_penBorder = new Pen( brushBorder, 1 );
			}

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeComponentCustom();
        }


        /// <summary>
        /// A null component clears the panel. Otherwise its info and licence go to the other
        /// overload.
        /// </summary>
        public void SetData( CComponent compo )
        {
            if ( compo != null )
            {
                SetData( compo.GetInfo(), compo.GetLicence() );
            }
            else
            {
                SetData( null, null );
            }
        }

        /// <summary>
        /// Both arguments must be non-null to fill the panel. If either is null, every value field
        /// is blanked, so a component without a licence shows no name either.
        /// </summary>
        public void SetData( CComponentInfo compoInfo, CLicenceInfo lic )
        {
            if ( compoInfo != null && lic != null )
            {
                lblCompoName.Text = compoInfo.GetName();
                lblCompoType.Text = FCToText.CompoTypeToText( compoInfo.GetTypeCompo() );
                lblCompoCategory.Text = compoInfo.GetCategory();
                lblCompoLastModif.Text = compoInfo.GetLastModif();
                lblCompoDesc.Text = compoInfo.GetDescription();
    
                lblLicName.Text = lic.GetName();
                lblLicNickName.Text = lic.GetNickName();
                lnkLicEmail.Text = lic.GetEMail();
                lnkLicWebSite.Text = lic.GetWebSite();

            }
            else
            {
                // Must clear the same labels the fill branch sets. Any label left out keeps the
                // previous selection's text.
                lblCompoName.Text = "";
                lblCompoType.Text = "";
                lblCompoCategory.Text = "";
                lblCompoLastModif.Text = "";
                lblCompoDesc.Text = "";
                
                lblLicName.Text = "";
                lblLicNickName.Text = "";
                lnkLicEmail.Text = "";
                lnkLicWebSite.Text = "";
            }
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Nested components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (m_penBorder != null)
				{
					m_penBorder.Dispose();
					m_penBorder = null;
				}
			}
            base.Dispose( disposing );
		}

  		private void InitializeComponentCustom()
		{
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lnkLicWebSite = new AltaRex.Control.APLinkLabel();
            this.lnkLicEmail = new AltaRex.Control.APLinkLabel();
            this.lblLicName = new AltaRex.Control.APLabel();
            this.lblLicNickName = new AltaRex.Control.APLabel();
            this.lblTitleLicWebSite = new AltaRex.Control.APLabel();
            this.lblTitleLicEmail = new AltaRex.Control.APLabel();
            this.lblTitleLicName = new AltaRex.Control.APLabel();
            this.lblTitleLicNickName = new AltaRex.Control.APLabel();
            this.lblTitle = new AltaRex.Control.APLabel();
            this.lblTitleCompoName = new AltaRex.Control.APLabel();
            this.lblCompoName = new AltaRex.Control.APLabel();
            this.lblTitleCompoType = new AltaRex.Control.APLabel();
            this.lblCompoType = new AltaRex.Control.APLabel();
            this.lblTitleCompoCategory = new AltaRex.Control.APLabel();
            this.lblCompoCategory = new AltaRex.Control.APLabel();
            this.lblTitleCompoDesc = new AltaRex.Control.APLabel();
            this.lblCompoDesc = new AltaRex.Control.APLabel();
            this.lblCompoLastModif = new AltaRex.Control.APLabel();
            this.lblTitleCompoLastModif = new AltaRex.Control.APLabel();
            this.SuspendLayout();
            // 
            // lnkLicWebSite
            // 
            this.lnkLicWebSite.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lnkLicWebSite.Font = new System.Drawing.Font("04b11", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.lnkLicWebSite.Location = new System.Drawing.Point(376, 80);
            this.lnkLicWebSite.Name = "lnkLicWebSite";
            this.lnkLicWebSite.Size = new System.Drawing.Size(224, 16);
            this.lnkLicWebSite.TabIndex = 11;
            this.lnkLicWebSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lnkLicEmail
            // 
            this.lnkLicEmail.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lnkLicEmail.Font = new System.Drawing.Font("04b11", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.lnkLicEmail.Location = new System.Drawing.Point(376, 64);
            this.lnkLicEmail.Name = "lnkLicEmail";
            this.lnkLicEmail.Size = new System.Drawing.Size(224, 16);
            this.lnkLicEmail.TabIndex = 15;
            this.lnkLicEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLicName
            // 
            this.lblLicName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLicName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblLicName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblLicName.Location = new System.Drawing.Point(376, 48);
            this.lblLicName.Name = "lblLicName";
            this.lblLicName.Size = new System.Drawing.Size(224, 16);
            this.lblLicName.TabIndex = 16;
            this.lblLicName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLicNickName
            // 
            this.lblLicNickName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLicNickName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblLicNickName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblLicNickName.Location = new System.Drawing.Point(376, 32);
            this.lblLicNickName.Name = "lblLicNickName";
            this.lblLicNickName.Size = new System.Drawing.Size(128, 16);
            this.lblLicNickName.TabIndex = 13;
            this.lblLicNickName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleLicWebSite
            // 
            this.lblTitleLicWebSite.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleLicWebSite.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleLicWebSite.Location = new System.Drawing.Point(264, 80);
            this.lblTitleLicWebSite.Name = "lblTitleLicWebSite";
            this.lblTitleLicWebSite.Size = new System.Drawing.Size(112, 16);
            this.lblTitleLicWebSite.TabIndex = 18;
            this.lblTitleLicWebSite.Text = "Author web site :";
            this.lblTitleLicWebSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleLicEmail
            // 
            this.lblTitleLicEmail.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleLicEmail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleLicEmail.Location = new System.Drawing.Point(264, 64);
            this.lblTitleLicEmail.Name = "lblTitleLicEmail";
            this.lblTitleLicEmail.Size = new System.Drawing.Size(112, 16);
            this.lblTitleLicEmail.TabIndex = 17;
            this.lblTitleLicEmail.Text = "Author e-mail :";
            this.lblTitleLicEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleLicName
            // 
            this.lblTitleLicName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleLicName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleLicName.Location = new System.Drawing.Point(264, 48);
            this.lblTitleLicName.Name = "lblTitleLicName";
            this.lblTitleLicName.Size = new System.Drawing.Size(112, 16);
            this.lblTitleLicName.TabIndex = 14;
            this.lblTitleLicName.Text = "Author Name :";
            this.lblTitleLicName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleLicNickName
            // 
            this.lblTitleLicNickName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleLicNickName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleLicNickName.Location = new System.Drawing.Point(264, 32);
            this.lblTitleLicNickName.Name = "lblTitleLicNickName";
            this.lblTitleLicNickName.Size = new System.Drawing.Size(112, 16);
            this.lblTitleLicNickName.TabIndex = 12;
            this.lblTitleLicNickName.Text = "Author Nick :";
            this.lblTitleLicNickName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMediumUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(192, 23);
            this.lblTitle.TabIndex = 10;
            this.lblTitle.Text = "Component\'s Informations :";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleCompoName
            // 
            this.lblTitleCompoName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleCompoName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleCompoName.Location = new System.Drawing.Point(8, 32);
            this.lblTitleCompoName.Name = "lblTitleCompoName";
            this.lblTitleCompoName.Size = new System.Drawing.Size(72, 16);
            this.lblTitleCompoName.TabIndex = 19;
            this.lblTitleCompoName.Text = "Name :";
            this.lblTitleCompoName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCompoName
            // 
            this.lblCompoName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCompoName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblCompoName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblCompoName.Location = new System.Drawing.Point(96, 32);
            this.lblCompoName.Name = "lblCompoName";
            this.lblCompoName.Size = new System.Drawing.Size(152, 16);
            this.lblCompoName.TabIndex = 20;
            this.lblCompoName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleCompoType
            // 
            this.lblTitleCompoType.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleCompoType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleCompoType.Location = new System.Drawing.Point(8, 48);
            this.lblTitleCompoType.Name = "lblTitleCompoType";
            this.lblTitleCompoType.Size = new System.Drawing.Size(72, 16);
            this.lblTitleCompoType.TabIndex = 21;
            this.lblTitleCompoType.Text = "Type :";
            this.lblTitleCompoType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCompoType
            // 
            this.lblCompoType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCompoType.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblCompoType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblCompoType.Location = new System.Drawing.Point(96, 48);
            this.lblCompoType.Name = "lblCompoType";
            this.lblCompoType.Size = new System.Drawing.Size(152, 16);
            this.lblCompoType.TabIndex = 22;
            this.lblCompoType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleCompoCategory
            // 
            this.lblTitleCompoCategory.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleCompoCategory.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleCompoCategory.Location = new System.Drawing.Point(8, 64);
            this.lblTitleCompoCategory.Name = "lblTitleCompoCategory";
            this.lblTitleCompoCategory.Size = new System.Drawing.Size(72, 16);
            this.lblTitleCompoCategory.TabIndex = 23;
            this.lblTitleCompoCategory.Text = "Category :";
            this.lblTitleCompoCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCompoCategory
            // 
            this.lblCompoCategory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCompoCategory.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblCompoCategory.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblCompoCategory.Location = new System.Drawing.Point(96, 64);
            this.lblCompoCategory.Name = "lblCompoCategory";
            this.lblCompoCategory.Size = new System.Drawing.Size(152, 16);
            this.lblCompoCategory.TabIndex = 24;
            this.lblCompoCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleCompoDesc
            // 
            this.lblTitleCompoDesc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleCompoDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleCompoDesc.Location = new System.Drawing.Point(8, 96);
            this.lblTitleCompoDesc.Name = "lblTitleCompoDesc";
            this.lblTitleCompoDesc.Size = new System.Drawing.Size(88, 16);
            this.lblTitleCompoDesc.TabIndex = 25;
            this.lblTitleCompoDesc.Text = "Description :";
            this.lblTitleCompoDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCompoDesc
            // 
            this.lblCompoDesc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCompoDesc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblCompoDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblCompoDesc.Location = new System.Drawing.Point(96, 96);
            this.lblCompoDesc.Name = "lblCompoDesc";
            this.lblCompoDesc.Size = new System.Drawing.Size(504, 32);
            this.lblCompoDesc.TabIndex = 26;
            this.lblCompoDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCompoLastModif
            // 
            this.lblCompoLastModif.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCompoLastModif.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblCompoLastModif.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblCompoLastModif.Location = new System.Drawing.Point(96, 80);
            this.lblCompoLastModif.Name = "lblCompoLastModif";
            this.lblCompoLastModif.Size = new System.Drawing.Size(80, 16);
            this.lblCompoLastModif.TabIndex = 27;
            this.lblCompoLastModif.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitleCompoLastModif
            // 
            this.lblTitleCompoLastModif.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblTitleCompoLastModif.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitleCompoLastModif.Location = new System.Drawing.Point(8, 80);
            this.lblTitleCompoLastModif.Name = "lblTitleCompoLastModif";
            this.lblTitleCompoLastModif.Size = new System.Drawing.Size(80, 16);
            this.lblTitleCompoLastModif.TabIndex = 28;
            this.lblTitleCompoLastModif.Text = "Last Modif :";
            this.lblTitleCompoLastModif.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // APComponentInfo
            // 
            this.Controls.Add(this.lblTitleCompoLastModif);
            this.Controls.Add(this.lblCompoLastModif);
            this.Controls.Add(this.lblCompoDesc);
            this.Controls.Add(this.lblTitleCompoDesc);
            this.Controls.Add(this.lblCompoCategory);
            this.Controls.Add(this.lblTitleCompoCategory);
            this.Controls.Add(this.lblCompoType);
            this.Controls.Add(this.lblTitleCompoType);
            this.Controls.Add(this.lblCompoName);
            this.Controls.Add(this.lblTitleCompoName);
            this.Controls.Add(this.lnkLicWebSite);
            this.Controls.Add(this.lnkLicEmail);
            this.Controls.Add(this.lblLicName);
            this.Controls.Add(this.lblLicNickName);
            this.Controls.Add(this.lblTitleLicWebSite);
            this.Controls.Add(this.lblTitleLicEmail);
            this.Controls.Add(this.lblTitleLicName);
            this.Controls.Add(this.lblTitleLicNickName);
            this.Controls.Add(this.lblTitle);
            this.Name = "APComponentInfo";
            this.Size = new System.Drawing.Size(608, 136);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.APComponentInfo_Paint);
            this.ResumeLayout(false);

		}
        #endregion


        /// <summary>
        /// While the control has a parent, it reports the parent's color so the panel blends into
        /// its container. A value set here is kept in the base and shows only when there is no
        /// parent.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                if ( Parent == null ) {
                    return base.BackColor;
                }

                return Parent.BackColor;
            }

            set
            {
                base.BackColor = value;
            }
        }

        private void APComponentInfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
           // With a one-pixel pen, DrawRectangle covers width+1 by height+1 pixels, so 1 is
           // subtracted. At 608x136 the outline spans x 0..607 and y 0..135, the last visible
           // pixels.
           e.Graphics.DrawRectangle( m_penBorder, 0, 0, Width-1, Height-1 );
        }

    }
}
