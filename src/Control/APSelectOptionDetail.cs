/*
 * Option panel that shows an icon, a title and a description, and becomes the selected panel of
 * its COptionController when clicked. It does not derive from APSelectOption and keeps its own
 * controller field, which stays null until AttachToController is called. On paint it asks the
 * controller whether it is selected and draws either the normal frame or the highlighted frame.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Description résumée de APSelectOptionDetail.
	/// </summary>
	public class APSelectOptionDetail : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Null until AttachToController is called; Paint and Click both check it, so an unattached
		/// panel draws the normal frame and ignores clicks.
		/// </summary>
		private COptionController	m_controller;
		private CDrawRectLarge		m_drawRect;
		private CDrawRectLarge		m_drawRectSel;
		private SolidBrush			m_brush1;
		private SolidBrush			m_brush2;
		private SolidBrush			m_brushSel1;
		private SolidBrush			m_brushSel2;

		private APLabel lblTitle;
		private APLabel lblDescription;
		private System.Windows.Forms.PictureBox imgIcon;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor Destructor

		public APSelectOptionDetail()
		{
			// Cet appel est requis par le concepteur.
			InitializeComponent();

			// Two frame styles: m_drawRect for the normal state and m_drawRectSel, which uses
			// yellow, for the selected state.
			m_brush1	= new SolidBrush( Color.LightSkyBlue );
			m_brush2	= new SolidBrush( Color.SkyBlue );
			m_brushSel1	= new SolidBrush( Color.Yellow );
			m_brushSel2	= new SolidBrush( Color.LightSkyBlue );
			m_drawRect	  = new CDrawRectLarge( 4, m_brush1, m_brush2, null );
			m_drawRectSel = new CDrawRectLarge( 4, m_brushSel1, m_brushSel2, null );
		}

		#endregion
		#region Public

		public void AttachToController( COptionController controller )
		{
			m_controller = controller ;
			// Stores the controller before registering with it, the same order the base option
			// panel uses.
			m_controller.Register( this );
		}

		#endregion

		#region Design

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				m_brush1.Dispose();
				m_brush2.Dispose();
				m_brushSel1.Dispose();
				m_brushSel2.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new APLabel();
			this.lblDescription = new APLabel();
			this.imgIcon = new PictureBox();
			this.SuspendLayout();

			this.lblTitle.Enabled = false;
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(72, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(344, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "label1";
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// lblDescription
			// 
			this.lblDescription.Enabled = false;
			this.lblDescription.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDescription.Location = new System.Drawing.Point(72, 48);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(344, 56);
			this.lblDescription.TabIndex = 1;
			this.lblDescription.Text = "label2";
			this.lblDescription.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// imgIcon
			// 
			this.imgIcon.Enabled = false;
			this.imgIcon.Location = new System.Drawing.Point(8, 8);
			this.imgIcon.Name = "imgIcon";
			this.imgIcon.Size = new System.Drawing.Size(56, 56);
			this.imgIcon.TabIndex = 2;
			this.imgIcon.TabStop = false;
			// 
			// APSelectOptionDetail
			// 
			this.BackColor = System.Drawing.Color.LightBlue;
			this.Controls.Add(this.imgIcon);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblTitle);
			this.Name = "APSelectOptionDetail";
			this.Size = new System.Drawing.Size(424, 112);
			this.Click += new System.EventHandler(this.APSelectOption_Click);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APSelectOption_Paint);
			this.ResumeLayout(false);

		}

		#endregion

		[DefaultValue("..."),
		Browsable(true),
		Description("Option Title."), 
		Category("Appearance")]
		public string OptionTitle
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				lblTitle.Text = value;
			}
		}

		[Description("Option Description."), 
		Category("Appearance"),
		DefaultValue("..."),
		Browsable(true)]
		public string OptionDescription
		{
			get
			{
				return lblDescription.Text;
			}
			set
			{
				lblDescription.Text = value;
			}
		}

		[Description("Option Icone."), 
		Category("Appearance"),
		Browsable(true)]
		public Image OptionImage
		{
			get
			{
				return imgIcon.Image;
			}
			set
			{
				imgIcon.Image = value;
			}
		}

		#endregion
		#region ProcessUIEvent

		private void APSelectOption_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Falls back to the normal frame when there is no controller or the controller reports
			// another panel as selected.
			CDrawRectLarge drawRect =  ( m_controller != null && m_controller.IsSelected( this ) ? m_drawRectSel : m_drawRect );														  
			drawRect.Draw( 0, 0, this.Width, this.Height, this.Parent, e.Graphics );
		}

		private void APSelectOption_Click(object sender, System.EventArgs e)
		{	
			if( m_controller == null )
				return;

			// A click always selects this panel; there is no toggle or hand-off, so clicking an
			// already selected panel just selects it again.
			m_controller.SetCtrlSelected( this );

		}

		#endregion

	}
}
