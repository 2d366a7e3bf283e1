/*
 * Resizes the canvas of every frame of one component. The constructor stores the component and
 * disables the panel for a null or tile component. Load fills the actual-size and new-size boxes
 * from the component data. The Apply click parses the new size, checks it against type limits,
 * requires an alignment, asks for confirmation, turns the alignment into a copy offset with
 * GetCopyPoint, applies a CAlterCompoResize to the data, and sets the parent form's DialogResult
 * to Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

namespace AltaRex.Control
{
	public class APCompoExtraResize : System.Windows.Forms.UserControl
	{
		
		private APButtonText btnApply;
		
		private APLabel lblDesc1;
		
		private APLabel lblTitle;
		
		private APSelectOptionImg optResizeB;
		
		private APSelectOptionImg optResizeC;
		
		private APSelectOptionImg optResizeT;
		
		private APLabel lblNewSize;
		
		private APTextBox edtNewSizeX;
		
		private APTextBox edtNewSizeY;
		
		private APLabel lblNewSizeX;
		
		private APLabel lblActualSizeX;
		
		private APTextBox edtActualSizeY;
		
		private APTextBox edtActualSizeX;
		
		private APLabel lblActualSize;
		
		private APLabel lblResizeAlign;
		
		private System.ComponentModel.Container components = null;
		
		
		private CComponent m_compo;
		
		private COptionController m_option;
		

		public APCompoExtraResize(CComponent compo)
		{
			m_compo = compo;
			
			// A disabled panel also makes Load skip filling the size boxes, so they stay empty.
			if(compo == null || compo.GetTypeCompo() == CComponent.EType.TILE)
			{
				this.Enabled = false;
			}
			
			InitializeComponent();
			
			// Must follow InitializeComponent, because the three option controls it attaches are
			// only created there.
			InitializeComponentCustom();
		}
        
		
		/// <summary>
		/// Returns where the old image's top-left lands in the new canvas; X is always centred and
		/// only Y follows the alignment. Example: 32x32 to 48x40 gives X = 8, and Y = 0 for top, 4
		/// for centre, 8 for bottom. Shrinking gives negative offsets (32 to 16 gives X = -8), and
		/// odd differences truncate (5 / 2 = 2).
		/// </summary>
		private SPoint GetCopyPoint(object objCtrlSelected, int nActualX, int nActualY, int nNewX, int nNewY)
		{
			SPoint		spNewCopy = new SPoint(0, 0);
			
			spNewCopy.m_nX = (nNewX - nActualX) / 2;
			if(objCtrlSelected == this.optResizeT)
			{
				spNewCopy.m_nY = 0;
			}
			if(objCtrlSelected == this.optResizeC)
			{
				spNewCopy.m_nY = (nNewY - nActualY) / 2;
			}
			if(objCtrlSelected == this.optResizeB)
			{
				spNewCopy.m_nY = (nNewY - nActualY);
			}
			
			return(spNewCopy);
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
		
		#region Component Designer generated code
		
		private void InitializeComponentCustom()
		{
			// The three alignment options share this one controller, which btnApply asks for the
			// selected control.
			m_option = new COptionController();
            
			this.optResizeT.AttachToController(m_option);
			this.optResizeC.AttachToController(m_option);
			this.optResizeB.AttachToController(m_option);
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = 
				new System.Resources.ResourceManager(typeof(APCompoExtraResize));
			this.optResizeB = new APSelectOptionImg();
			this.optResizeC = new APSelectOptionImg();
			this.btnApply = new APButtonText();
			this.lblDesc1 = new APLabel();
			this.lblTitle = new APLabel();
			this.optResizeT = new APSelectOptionImg();
			this.lblNewSize = new APLabel();
			this.edtNewSizeX = new APTextBox();
			this.edtNewSizeY = new APTextBox();
			this.lblNewSizeX = new APLabel();
			this.lblActualSizeX = new APLabel();
			this.edtActualSizeY = new APTextBox();
			this.edtActualSizeX = new APTextBox();
			this.lblActualSize = new APLabel();
			this.lblResizeAlign = new APLabel();
			this.SuspendLayout();
            
			// optResizeB
			//
			this.optResizeB.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optResizeB.Location = new System.Drawing.Point(176, 128);
			this.optResizeB.Name = "optResizeB";
			this.optResizeB.OptionImage = ((System.Drawing.Image)(resources.GetObject("optResizeB.OptionImage")));
			this.optResizeB.Size = new System.Drawing.Size(32, 32);
			this.optResizeB.TabIndex = 13;
			// 
			// optResizeC
			// 
			this.optResizeC.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optResizeC.Location = new System.Drawing.Point(136, 128);
			this.optResizeC.Name = "optResizeC";
			this.optResizeC.OptionImage = ((System.Drawing.Image)(resources.GetObject("optResizeC.OptionImage")));
			this.optResizeC.Size = new System.Drawing.Size(32, 32);
			this.optResizeC.TabIndex = 12;
			// 
			// btnApply
			// 
			this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
			this.btnApply.Location = new System.Drawing.Point(128, 168);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(224, 32);
			this.btnApply.TabIndex = 11;
			this.btnApply.Text = "Resize Image";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// lblDesc1
			// 
			this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDesc1.Location = new System.Drawing.Point(8, 48);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(344, 24);
			this.lblDesc1.TabIndex = 10;
			this.lblDesc1.Text = "This function will apply a canvas resize on all images frame of the component. " +
				"This operation can\'t be undone.";
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(336, 32);
			this.lblTitle.TabIndex = 9;
			this.lblTitle.Text = "Image Resize";
			// 
			// optResizeT
			// 
			this.optResizeT.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optResizeT.Location = new System.Drawing.Point(96, 128);
			this.optResizeT.Name = "optResizeT";
			this.optResizeT.OptionImage = ((System.Drawing.Image)(resources.GetObject("optResizeT.OptionImage")));
			this.optResizeT.Size = new System.Drawing.Size(32, 32);
			this.optResizeT.TabIndex = 14;
			// 
			// lblNewSize
			// 
			this.lblNewSize.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblNewSize.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblNewSize.Location = new System.Drawing.Point(8, 104);
			this.lblNewSize.Name = "lblNewSize";
			this.lblNewSize.Size = new System.Drawing.Size(88, 24);
			this.lblNewSize.TabIndex = 15;
			this.lblNewSize.Text = "New size :";
			this.lblNewSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtNewSizeX
			// 
			this.edtNewSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtNewSizeX.Location = new System.Drawing.Point(96, 104);
			this.edtNewSizeX.MaxLength = 3;
			this.edtNewSizeX.Name = "edtNewSizeX";
			this.edtNewSizeX.Size = new System.Drawing.Size(32, 20);
			this.edtNewSizeX.TabIndex = 16;
			this.edtNewSizeX.Text = "";
			this.edtNewSizeX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// edtNewSizeY
			// 
			this.edtNewSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtNewSizeY.Location = new System.Drawing.Point(152, 104);
			this.edtNewSizeY.MaxLength = 3;
			this.edtNewSizeY.Name = "edtNewSizeY";
			this.edtNewSizeY.Size = new System.Drawing.Size(32, 20);
			this.edtNewSizeY.TabIndex = 17;
			this.edtNewSizeY.Text = "";
			this.edtNewSizeY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lblNewSizeX
			// 
			this.lblNewSizeX.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblNewSizeX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblNewSizeX.Location = new System.Drawing.Point(128, 104);
			this.lblNewSizeX.Name = "lblNewSizeX";
			this.lblNewSizeX.Size = new System.Drawing.Size(24, 16);
			this.lblNewSizeX.TabIndex = 18;
			this.lblNewSizeX.Text = "x";
			this.lblNewSizeX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblActualSizeX
			// 
			this.lblActualSizeX.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblActualSizeX.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActualSizeX.Location = new System.Drawing.Point(128, 80);
			this.lblActualSizeX.Name = "lblActualSizeX";
			this.lblActualSizeX.Size = new System.Drawing.Size(24, 16);
			this.lblActualSizeX.TabIndex = 22;
			this.lblActualSizeX.Text = "x";
			this.lblActualSizeX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// edtActualSizeY
			// 
			this.edtActualSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtActualSizeY.Enabled = false;
			this.edtActualSizeY.Location = new System.Drawing.Point(152, 80);
			this.edtActualSizeY.MaxLength = 3;
			this.edtActualSizeY.Name = "edtActualSizeY";
			this.edtActualSizeY.Size = new System.Drawing.Size(32, 20);
			this.edtActualSizeY.TabIndex = 21;
			this.edtActualSizeY.Text = "";
			this.edtActualSizeY.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// edtActualSizeX
			// 
			this.edtActualSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtActualSizeX.Enabled = false;
			this.edtActualSizeX.Location = new System.Drawing.Point(96, 80);
			this.edtActualSizeX.MaxLength = 3;
			this.edtActualSizeX.Name = "edtActualSizeX";
			this.edtActualSizeX.Size = new System.Drawing.Size(32, 20);
			this.edtActualSizeX.TabIndex = 20;
			this.edtActualSizeX.Text = "";
			this.edtActualSizeX.TextFilter = AltaRex.Control.APTextBox.EFilter.NUMERIC_ONLY;
			// 
			// lblActualSize
			// 
			this.lblActualSize.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblActualSize.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActualSize.Location = new System.Drawing.Point(8, 80);
			this.lblActualSize.Name = "lblActualSize";
			this.lblActualSize.Size = new System.Drawing.Size(88, 24);
			this.lblActualSize.TabIndex = 19;
			this.lblActualSize.Text = "Actual size :";
			this.lblActualSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// lblResizeAlign
			// 
			this.lblResizeAlign.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
			this.lblResizeAlign.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblResizeAlign.Location = new System.Drawing.Point(8, 128);
			this.lblResizeAlign.Name = "lblResizeAlign";
			this.lblResizeAlign.Size = new System.Drawing.Size(88, 32);
			this.lblResizeAlign.TabIndex = 23;
			this.lblResizeAlign.Text = "Image alignment";
			this.lblResizeAlign.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APCompoExtraResize
			// 
			this.Controls.Add(this.lblResizeAlign);
			this.Controls.Add(this.lblActualSizeX);
			this.Controls.Add(this.edtActualSizeY);
			this.Controls.Add(this.edtActualSizeX);
			this.Controls.Add(this.lblActualSize);
			this.Controls.Add(this.lblNewSizeX);
			this.Controls.Add(this.edtNewSizeY);
			this.Controls.Add(this.edtNewSizeX);
			this.Controls.Add(this.lblNewSize);
			this.Controls.Add(this.optResizeT);
			this.Controls.Add(this.optResizeB);
			this.Controls.Add(this.optResizeC);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.lblDesc1);
			this.Controls.Add(this.lblTitle);
			this.Name = "APCompoExtraResize";
			this.Size = new System.Drawing.Size(360, 208);
			this.Load += new System.EventHandler(this.APCompoExtraResize_Load);
			this.ResumeLayout(false);
		}
		#endregion
		
		private void APCompoExtraResize_Load(object sender, System.EventArgs e)
		{
			if(this.Enabled && m_compo != null)
			{
				// Both new-size boxes start at the current size, so an unchanged Apply asks for a
				// same-size resize.
				this.edtActualSizeX.Text = m_compo.GetData().GetSizeX().ToString();
				this.edtActualSizeY.Text = m_compo.GetData().GetSizeY().ToString();
				this.edtNewSizeX.Text = m_compo.GetData().GetSizeX().ToString();
				this.edtNewSizeY.Text = m_compo.GetData().GetSizeY().ToString();
			}
		}
		
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			int				nNewX;
			int				nNewY;
			SSize			ssNewSize;
			SPoint			spNewCopy;
			CAlterCompoResize
				myAlterResize;
			
			SSize			ssMinSize = FCGlobal.GetCompoMinSize(m_compo.GetTypeCompo());
			SSize			ssMaxSize = FCGlobal.GetCompoMaxSize(m_compo.GetTypeCompo());
			
			if(m_compo == null)
			{
				return;
			}
			
			// Text that fails to parse returns silently, with no message shown.
			if(false == FCMiscFormat.StringToInt(this.edtNewSizeX.Text, out nNewX) || 
				false == FCMiscFormat.StringToInt(this.edtNewSizeY.Text, out nNewY))
			{
				return;
			}
			
			// Limits come from FCGlobal per component type, and each axis is checked on its own.
			if(nNewX < ssMinSize.m_nSizeX || nNewY < ssMinSize.m_nSizeY)
			{
				MessageBox.Show(this, "Image must not be less than " + 
					ssMinSize.m_nSizeX.ToString() + "x" + ssMinSize.m_nSizeY.ToString() + 
					" pixels.", "Resize Image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			if(nNewX > ssMaxSize.m_nSizeX || nNewY > ssMaxSize.m_nSizeY)
			{
				MessageBox.Show(this, "Image must not be larger than " + 
					ssMaxSize.m_nSizeX.ToString() + "x" + ssMaxSize.m_nSizeY.ToString() + 
					" pixels.", "Resize Image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			if(m_option.GetCtrlSelected() == null)
			{
				MessageBox.Show(this, "You must select a resize image alignment methode.", 
					"Resize Image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			if( MessageBox.Show(this, "The resize operation CAN'T be undone." + 
				"\r\nDo you want to continue?", 
				"Resize Image", 
				MessageBoxButtons.OKCancel, 
				MessageBoxIcon.Question) != DialogResult.OK)
			{
				return;
			}
            
			// The offset uses the size held in the component data, not the text in the read-only
			// actual-size boxes.
			spNewCopy = GetCopyPoint(m_option.GetCtrlSelected(), 
				m_compo.GetData().GetSizeX(), m_compo.GetData().GetSizeY(), nNewX, nNewY);
			myAlterResize = new CAlterCompoResize(new SSize(nNewX, nNewY), spNewCopy);
			
			m_compo.GetData().Alter(myAlterResize);
			
			MessageBox.Show( this, "Image resize completed.", 
				"Resize Image", 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Information);
            
			// Yes tells the parent form that the data was changed.
			this.ParentForm.DialogResult = System.Windows.Forms.DialogResult.Yes;
		}
	}
}
