/*
 * The dialog lets the user choose one of four component kinds through option panels that share one
 * option controller, then hands back the kind, image size and single-direction flag through
 * getters. Choosing an option raises the controller's SelectionChanged, which fills the size boxes
 * with defaults and enables or shows inputs to match the kind. Continue reads the selection again,
 * stores the values and closes with OK. After Cancel the getters keep their constructor defaults:
 * UNKOWN, an empty size and false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Form to select the type of component to create
	/// </summary>
	public class FormCompoSelectType : CBaseForm
	{
		private APLabel lblTitle;
		private APSelectOptionDetail optCompoFlat;
		private APSelectOptionDetail optCompoTile;
		private APSelectOptionDetail optCompoScenery;
		private APSelectOptionDetail optCompoSprite;
		private APButtonText btnAccept;
		private APButtonText btnCancel;
		private APLabel lblImageSize;
		private APTextBox edtImageSizeX;
		private APTextBox edtImageSizeY;
		private APCheckBox chkUnidirect;
		
		/// <summary>
		/// Shared by all four option panels, so the selection is read from one place.
		/// </summary>
		private COptionController m_optionController;
		private CComponent.EType m_nSelection;
		private Size m_szImage;
		private bool m_bUnidirectional;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public FormCompoSelectType()
		{
			m_optionController = new COptionController();
			m_nSelection = CComponent.EType.UNKOWN;

			InitializeComponent();
			// Must follow InitializeComponent, because it uses the option panels created there.
			InitializeComponentCustom();
		}

		/// <summary>
		/// Selected component type
		/// </summary>
		/// <returns>Return the selected component type</returns>
		public CComponent.EType GetSelectionCompoType()
		{
			return m_nSelection;
		}
		/// <summary>
		/// Return selected image size
		/// </summary>
		public Size GetSelectionImgSize()
		{
			return m_szImage;
		}
		/// <summary>
		/// Is unidirectional sprite
		/// </summary>
		public bool GetSelectionUnidirectional()
		{
			return m_bUnidirectional;
		}
		/// <summary>
		/// Dispose of all system resources associated with this component.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Initialize
		private void InitializeComponentCustom()
		{
			optCompoFlat.AttachToController(m_optionController);
			optCompoTile.AttachToController(m_optionController);
			optCompoScenery.AttachToController(m_optionController);
			optCompoSprite.AttachToController(m_optionController);

			// Every selection made through the controller updates the size boxes and checkbox
			// before Continue is pressed.
			m_optionController.SelectionChanged += new COptionController.SelectionChangedEventHandler(OnSelectionChanged);
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Initialize
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCompoSelectType));
			this.optCompoFlat = new AltaRex.Control.APSelectOptionDetail();
			this.optCompoTile = new AltaRex.Control.APSelectOptionDetail();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.btnAccept = new AltaRex.Control.APButtonText();
			this.btnCancel = new AltaRex.Control.APButtonText();
			this.lblImageSize = new AltaRex.Control.APLabel();
			this.edtImageSizeX = new AltaRex.Control.APTextBox();
			this.edtImageSizeY = new AltaRex.Control.APTextBox();
			this.optCompoScenery = new AltaRex.Control.APSelectOptionDetail();
			this.optCompoSprite = new AltaRex.Control.APSelectOptionDetail();
			this.chkUnidirect = new AltaRex.Control.APCheckBox();
			this.SuspendLayout();
			// 
			// optCompoFlat
			// 
			this.optCompoFlat.BackColor = System.Drawing.Color.LightSkyBlue;
			this.optCompoFlat.Location = new System.Drawing.Point(32, 280);
			this.optCompoFlat.Name = "optCompoFlat";
			this.optCompoFlat.OptionDescription = "Create a flat animated image. Flat images are used to display simple foreground v" +
				"isual elements. This component can be moved anywhere over the scene and they are" +
				" always top most. Example: sun, cloud, explosion, fire, visual effect, etc.";
			this.optCompoFlat.OptionImage = ((System.Drawing.Image)(resources.GetObject("optCompoFlat.OptionImage")));
			this.optCompoFlat.OptionTitle = "Flat Image";
			this.optCompoFlat.Size = new System.Drawing.Size(424, 112);
			this.optCompoFlat.TabIndex = 3;
			// 
			// optCompoTile
			// 
			this.optCompoTile.BackColor = System.Drawing.Color.LightSkyBlue;
			this.optCompoTile.Location = new System.Drawing.Point(32, 40);
			this.optCompoTile.Name = "optCompoTile";
			this.optCompoTile.OptionDescription = "Create an isometric map tile. Tiles are what covers the floor of a scene. Example" +
				": grass, rock, street, etc.";
			this.optCompoTile.OptionImage = ((System.Drawing.Image)(resources.GetObject("optCompoTile.OptionImage")));
			this.optCompoTile.OptionTitle = "Map Tile";
			this.optCompoTile.Size = new System.Drawing.Size(424, 112);
			this.optCompoTile.TabIndex = 1;
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(256, 23);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Select the Component type :";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnAccept
			// 
			this.btnAccept.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnAccept.Location = new System.Drawing.Point(328, 552);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(128, 32);
			this.btnAccept.TabIndex = 10;
			this.btnAccept.Text = "Continue >>>";
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnCancel.Location = new System.Drawing.Point(8, 552);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 32);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblImageSize
			// 
			this.lblImageSize.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblImageSize.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImageSize.Location = new System.Drawing.Point(192, 520);
			this.lblImageSize.Name = "lblImageSize";
			this.lblImageSize.Size = new System.Drawing.Size(120, 23);
			this.lblImageSize.TabIndex = 6;
			this.lblImageSize.Text = "Select image size :";
			this.lblImageSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtImageSizeX
			// 
			this.edtImageSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtImageSizeX.Location = new System.Drawing.Point(320, 520);
			this.edtImageSizeX.MaxLength = 3;
			this.edtImageSizeX.Name = "edtImageSizeX";
			this.edtImageSizeX.Size = new System.Drawing.Size(64, 20);
			this.edtImageSizeX.TabIndex = 7;
			this.edtImageSizeX.Text = "";
			this.edtImageSizeX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// edtImageSizeY
			// 
			this.edtImageSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtImageSizeY.Location = new System.Drawing.Point(392, 520);
			this.edtImageSizeY.MaxLength = 3;
			this.edtImageSizeY.Name = "edtImageSizeY";
			this.edtImageSizeY.Size = new System.Drawing.Size(64, 20);
			this.edtImageSizeY.TabIndex = 8;
			this.edtImageSizeY.Text = "";
			this.edtImageSizeY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// optCompoScenery
			// 
			this.optCompoScenery.BackColor = System.Drawing.Color.LightSkyBlue;
			this.optCompoScenery.Location = new System.Drawing.Point(32, 160);
			this.optCompoScenery.Name = "optCompoScenery";
			this.optCompoScenery.OptionDescription = "Create an isometric animated scenery. Scenery is a fixed object used to decorate " +
				"a scene. They can\'t be moved over the scene. Exemple: tree, house, furniture, et" +
				"c.";
			this.optCompoScenery.OptionImage = ((System.Drawing.Image)(resources.GetObject("optCompoScenery.OptionImage")));
			this.optCompoScenery.OptionTitle = "Isometric Scenery";
			this.optCompoScenery.Size = new System.Drawing.Size(424, 112);
			this.optCompoScenery.TabIndex = 2;
			// 
			// optCompoSprite
			// 
			this.optCompoSprite.BackColor = System.Drawing.Color.LightSkyBlue;
			this.optCompoSprite.Location = new System.Drawing.Point(32, 400);
			this.optCompoSprite.Name = "optCompoSprite";
			this.optCompoSprite.OptionDescription = "Create an animated sprite. Sprites are multi-directionel animated object. They c" +
				"an move inside the scene between scenery object. Exemple: people, car, ball, etc" +
				".";
			this.optCompoSprite.OptionImage = ((System.Drawing.Image)(resources.GetObject("optCompoSprite.OptionImage")));
			this.optCompoSprite.OptionTitle = "Animated Sprite";
			this.optCompoSprite.Size = new System.Drawing.Size(424, 112);
			this.optCompoSprite.TabIndex = 4;
			// 
			// chkUnidirect
			// 
			this.chkUnidirect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkUnidirect.ForeColor = System.Drawing.Color.White;
			this.chkUnidirect.Location = new System.Drawing.Point(32, 512);
			this.chkUnidirect.Name = "chkUnidirect";
			this.chkUnidirect.Size = new System.Drawing.Size(152, 24);
			this.chkUnidirect.TabIndex = 5;
			this.chkUnidirect.Text = "Unidirectional sprite";
			this.chkUnidirect.Visible = false;
			// 
			// FormCompoSelectType
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 590);
			this.Controls.Add(this.chkUnidirect);
			this.Controls.Add(this.optCompoSprite);
			this.Controls.Add(this.optCompoScenery);
			this.Controls.Add(this.edtImageSizeY);
			this.Controls.Add(this.edtImageSizeX);
			this.Controls.Add(this.lblImageSize);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAccept);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.optCompoTile);
			this.Controls.Add(this.optCompoFlat);
			this.Name = "FormCompoSelectType";
			this.Text = "FormCompoSelectType";
			this.Load += new System.EventHandler(this.FormCompoSelectType_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormCompoSelectType_Load(object sender, System.EventArgs e)
		{	
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
			Close();
		}
		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			// The type is read from the controller again rather than cached by OnSelectionChanged.
			m_nSelection = GetSelectType();
			switch(m_nSelection)
			{
				case CComponent.EType.FLAT:
				case CComponent.EType.SCENERY:
				{
					// An empty box keeps the dialog open, as Convert.ToInt32 can't read it. The boxes only get
					// text once an option is chosen. MaxLength 3 and the numeric filter keep typed
					// values at 999 or less.
					if(edtImageSizeX.Text.Length == 0 || edtImageSizeY.Text.Length == 0)
					{
						m_nSelection = CComponent.EType.UNKOWN;
						return;
					}
					m_szImage.Width = Convert.ToInt32(edtImageSizeX.Text);
					m_szImage.Height= Convert.ToInt32(edtImageSizeY.Text);
					m_bUnidirectional = false;
					break;
				}
				case CComponent.EType.TILE:
				{
					// Tile size is fixed at 40 by 20, the same values shown in the disabled boxes.
					m_szImage.Width = 40;
					m_szImage.Height= 20;
					m_bUnidirectional = false;
					break;
				}
				case CComponent.EType.SPRITE:
				{
					if(edtImageSizeX.Text.Length == 0 || edtImageSizeY.Text.Length == 0)
					{
						m_nSelection = CComponent.EType.UNKOWN;
						return;
					}
					m_szImage.Width = Convert.ToInt32(edtImageSizeX.Text);
					m_szImage.Height= Convert.ToInt32(edtImageSizeY.Text);
					// The checkbox is visible only for sprites, and only this case reads it.
					m_bUnidirectional = chkUnidirect.Checked;
					break;
				}
				// With nothing selected the size becomes 100 by 50 and m_bUnidirectional keeps its
				// earlier value. The dialog still closes with OK and type UNKOWN.
				default:
				{
					m_szImage.Width = 100;
					m_szImage.Height = 50;
					break;
				}
			}
            // Setting OK lets a ShowDialog caller tell acceptance apart from Cancel before reading
            // the getters.
            DialogResult = DialogResult.OK;
			Close();
		}
		private void OnSelectionChanged(System.Windows.Forms.Control ctrl)
		{
			// When the type is UNKOWN, no case matches and the controls keep their current state.
			CComponent.EType nType = GetSelectType();
			switch(nType)
			{
				case CComponent.EType.FLAT:
				{
					edtImageSizeX.Text = Convert.ToString(60);
					edtImageSizeX.Enabled = true;
					edtImageSizeY.Text = Convert.ToString(30);
					edtImageSizeY.Enabled = true;
					chkUnidirect.Visible = false;
					break;
				}
				case CComponent.EType.TILE:
				{
					edtImageSizeX.Text = Convert.ToString(40);
					edtImageSizeX.Enabled = false;
					edtImageSizeY.Text = Convert.ToString(20);
					edtImageSizeY.Enabled = false;
					chkUnidirect.Visible = false;
					break;
				}
				case CComponent.EType.SCENERY:
				{
					edtImageSizeX.Text = Convert.ToString(60);
					edtImageSizeX.Enabled = true;
					edtImageSizeY.Text = Convert.ToString(30);
					edtImageSizeY.Enabled = true;
					chkUnidirect.Visible = false;
					break;
				}
				case CComponent.EType.SPRITE:
				{
					edtImageSizeX.Text = Convert.ToString(60);
					edtImageSizeX.Enabled = true;
					edtImageSizeY.Text = Convert.ToString(30);
					edtImageSizeY.Enabled = true;
					chkUnidirect.Visible = true;
					break;
				}
			}
		}
		#region Select type

		/// <summary>
		/// Get selected type
		/// </summary>
		/// <returns>Return the selected component type</returns>
		private CComponent.EType GetSelectType()
		{
			// Returns UNKOWN when nothing is selected or when the selected control is none of the
			// four panels.
			if(m_optionController.IsSelected() == true)
			{
				if(m_optionController.IsSelected(optCompoFlat) == true)
				{
					return CComponent.EType.FLAT;
				}
				else if(m_optionController.IsSelected(optCompoTile) == true)
				{
					return CComponent.EType.TILE;
				}
				else if(m_optionController.IsSelected(optCompoScenery) == true)
				{
					return CComponent.EType.SCENERY;
				}
				else if(m_optionController.IsSelected(optCompoSprite) == true)
				{
					return CComponent.EType.SPRITE;
				}
			}
			return CComponent.EType.UNKOWN;
		}
		#endregion
	}
}
