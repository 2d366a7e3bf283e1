/*
 * Shows a movie's info and licence fields as caption and value label pairs in a 528 by 120 panel.
 * SetData is the only code that changes the value labels: callers pass the current movie, or null
 * to blank them. The Paint handler wired up in InitializeComponent draws a frame with the pen
 * built in the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// user controle qd permet d'afficher les information de load du film
	/// </summary>
	public class APMovieInfo : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Pen pour afficher le border
		/// </summary>
		private Pen m_penBorder;
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel lblMovieNameValue;
		private AltaRex.Control.APLabel lbMovieName;
		private AltaRex.Control.APLabel lblMovieTitleValue;
		private AltaRex.Control.APLabel lblMovieTitle;
		private AltaRex.Control.APLabel lblMovieDescValue;
		private AltaRex.Control.APLabel lblMovieDesc;
		private AltaRex.Control.APLabel lblMovieCategoryValue;
		private AltaRex.Control.APLabel lblMovieCategory;
		private AltaRex.Control.APLabel lblLicNameValue;
		private AltaRex.Control.APLabel lblLicNickNameValue;
		private AltaRex.Control.APLabel lblLicName;
		private AltaRex.Control.APLabel lblLicNickName;
		/// <summary>
		/// Nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public APMovieInfo()
		{
			// One pen of width 1 is built once and reused by every Paint call.
			m_penBorder = new Pen(Color.FromArgb(100, 180, 255), 1);

			// Cet appel est requis par le Concepteur de formasulaire Windows.
			InitializeComponent();
		}

		/// <summary>
		/// MAJ des données affichées dans l'user control
		/// </summary>
		/// <param name="movie"></param>
		public void SetData(CMovie movie)
		{
			// A null movie empties all six value labels, so no text from an earlier movie stays on
			// screen.
			if(movie != null)
			{
				lblMovieNameValue.Text	  = movie.GetInfo().GetName();
				lblMovieTitleValue.Text	  = movie.GetInfo().GetTitle();
				lblMovieCategoryValue.Text= movie.GetInfo().GetCategory();
				lblMovieDescValue.Text	  = movie.GetInfo().GetDescription();

				// The author fields come from GetLicence, not GetInfo.
				lblLicNickNameValue.Text   = movie.GetLicence().GetNickName();
				lblLicNameValue.Text	  = movie.GetLicence().GetName();
			}
			else
			{
				lblMovieNameValue.Text	  = "";
				lblMovieTitleValue.Text	  = "";
				lblMovieCategoryValue.Text= "";
				lblMovieDescValue.Text	  = "";

				lblLicNickNameValue.Text  = "";
				lblLicNameValue.Text	  = "";			
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(m_penBorder != null)
				{
					m_penBorder.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMovieNameValue = new AltaRex.Control.APLabel();
			this.lbMovieName = new AltaRex.Control.APLabel();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblMovieTitleValue = new AltaRex.Control.APLabel();
			this.lblMovieTitle = new AltaRex.Control.APLabel();
			this.lblMovieDescValue = new AltaRex.Control.APLabel();
			this.lblMovieDesc = new AltaRex.Control.APLabel();
			this.lblMovieCategoryValue = new AltaRex.Control.APLabel();
			this.lblMovieCategory = new AltaRex.Control.APLabel();
			this.lblLicNameValue = new AltaRex.Control.APLabel();
			this.lblLicNickNameValue = new AltaRex.Control.APLabel();
			this.lblLicName = new AltaRex.Control.APLabel();
			this.lblLicNickName = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// lblMovieNameValue
			// 
			this.lblMovieNameValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMovieNameValue.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieNameValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieNameValue.Location = new System.Drawing.Point(96, 32);
			this.lblMovieNameValue.Name = "lblMovieNameValue";
			this.lblMovieNameValue.Size = new System.Drawing.Size(152, 16);
			this.lblMovieNameValue.TabIndex = 23;
			this.lblMovieNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbMovieName
			// 
			this.lbMovieName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lbMovieName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lbMovieName.Location = new System.Drawing.Point(8, 32);
			this.lbMovieName.Name = "lbMovieName";
			this.lbMovieName.Size = new System.Drawing.Size(88, 16);
			this.lbMovieName.TabIndex = 22;
			this.lbMovieName.Text = "Name :";
			this.lbMovieName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMediumUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(192, 23);
			this.lblTitle.TabIndex = 21;
			this.lblTitle.Text = "Movie\'s Informations :";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMovieTitleValue
			// 
			this.lblMovieTitleValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMovieTitleValue.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieTitleValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieTitleValue.Location = new System.Drawing.Point(96, 64);
			this.lblMovieTitleValue.Name = "lblMovieTitleValue";
			this.lblMovieTitleValue.Size = new System.Drawing.Size(424, 16);
			this.lblMovieTitleValue.TabIndex = 25;
			this.lblMovieTitleValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMovieTitle
			// 
			this.lblMovieTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieTitle.Location = new System.Drawing.Point(8, 64);
			this.lblMovieTitle.Name = "lblMovieTitle";
			this.lblMovieTitle.Size = new System.Drawing.Size(88, 16);
			this.lblMovieTitle.TabIndex = 24;
			this.lblMovieTitle.Text = "Title :";
			this.lblMovieTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMovieDescValue
			// 
			this.lblMovieDescValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMovieDescValue.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieDescValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieDescValue.Location = new System.Drawing.Point(96, 80);
			this.lblMovieDescValue.Name = "lblMovieDescValue";
			this.lblMovieDescValue.Size = new System.Drawing.Size(424, 32);
			this.lblMovieDescValue.TabIndex = 27;
			this.lblMovieDescValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMovieDesc
			// 
			this.lblMovieDesc.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieDesc.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieDesc.Location = new System.Drawing.Point(8, 80);
			this.lblMovieDesc.Name = "lblMovieDesc";
			this.lblMovieDesc.Size = new System.Drawing.Size(88, 16);
			this.lblMovieDesc.TabIndex = 26;
			this.lblMovieDesc.Text = "Description :";
			this.lblMovieDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMovieCategoryValue
			// 
			this.lblMovieCategoryValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMovieCategoryValue.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieCategoryValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieCategoryValue.Location = new System.Drawing.Point(96, 48);
			this.lblMovieCategoryValue.Name = "lblMovieCategoryValue";
			this.lblMovieCategoryValue.Size = new System.Drawing.Size(152, 16);
			this.lblMovieCategoryValue.TabIndex = 29;
			this.lblMovieCategoryValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMovieCategory
			// 
			this.lblMovieCategory.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblMovieCategory.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblMovieCategory.Location = new System.Drawing.Point(8, 48);
			this.lblMovieCategory.Name = "lblMovieCategory";
			this.lblMovieCategory.Size = new System.Drawing.Size(88, 16);
			this.lblMovieCategory.TabIndex = 28;
			this.lblMovieCategory.Text = "Category :";
			this.lblMovieCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLicNameValue
			// 
			this.lblLicNameValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblLicNameValue.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblLicNameValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblLicNameValue.Location = new System.Drawing.Point(368, 48);
			this.lblLicNameValue.Name = "lblLicNameValue";
			this.lblLicNameValue.Size = new System.Drawing.Size(152, 16);
			this.lblLicNameValue.TabIndex = 33;
			this.lblLicNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLicNickNameValue
			// 
			this.lblLicNickNameValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblLicNickNameValue.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblLicNickNameValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblLicNickNameValue.Location = new System.Drawing.Point(368, 32);
			this.lblLicNickNameValue.Name = "lblLicNickNameValue";
			this.lblLicNickNameValue.Size = new System.Drawing.Size(152, 16);
			this.lblLicNickNameValue.TabIndex = 31;
			this.lblLicNickNameValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLicName
			// 
			this.lblLicName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblLicName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblLicName.Location = new System.Drawing.Point(256, 48);
			this.lblLicName.Name = "lblLicName";
			this.lblLicName.Size = new System.Drawing.Size(104, 16);
			this.lblLicName.TabIndex = 32;
			this.lblLicName.Text = "Author Name :";
			this.lblLicName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblLicNickName
			// 
			this.lblLicNickName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblLicNickName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblLicNickName.Location = new System.Drawing.Point(256, 32);
			this.lblLicNickName.Name = "lblLicNickName";
			this.lblLicNickName.Size = new System.Drawing.Size(104, 16);
			this.lblLicNickName.TabIndex = 34;
			this.lblLicNickName.Text = "Author Nick :";
			this.lblLicNickName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APMovieInfo
			// 
			this.Controls.Add(this.lblLicNameValue);
			this.Controls.Add(this.lblLicNickNameValue);
			this.Controls.Add(this.lblLicName);
			this.Controls.Add(this.lblLicNickName);
			this.Controls.Add(this.lblMovieCategoryValue);
			this.Controls.Add(this.lblMovieCategory);
			this.Controls.Add(this.lblMovieDescValue);
			this.Controls.Add(this.lblMovieDesc);
			this.Controls.Add(this.lblMovieTitleValue);
			this.Controls.Add(this.lblMovieTitle);
			this.Controls.Add(this.lblMovieNameValue);
			this.Controls.Add(this.lbMovieName);
			this.Controls.Add(this.lblTitle);
			this.Name = "APMovieInfo";
			this.Size = new System.Drawing.Size(528, 120);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APMovieInfo_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		public override Color BackColor 
		{
			get 
			{
				// While the control has a parent, the getter returns the parent's color, and a
				// color set through the setter does not show.
				if (this.Parent != null)
					return Parent.BackColor;
				return base.BackColor;
			}
			set 
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Affichage du border
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void APMovieInfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Width-1 and Height-1 keep the frame inside the control, because a width-1 pen also
			// draws the pixel at x+width. For 528 by 120, the lines fall on columns 0 and 527 and
			// rows 0 and 119.
			e.Graphics.DrawRectangle(m_penBorder, 0, 0, this.Width-1, this.Height-1);
		}
	}
}
