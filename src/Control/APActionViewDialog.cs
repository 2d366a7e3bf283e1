/*
 * Edits a dialog action: a speech bubble's text, font size, bubble style and display duration. The
 * constructor fills the font table first, because InitializeComponentCustom lists that table in
 * the font combo box and attaches the three style options to one shared COptionController. Two
 * pairs of mappings translate between control state and stored values: combo index to font size,
 * and selected option control to an integer style code from 0 to 2. On save, the text's rendered
 * size is measured with the panel's own window graphics and stored together with the text.
 * DrawView paints a shortened, single-line preview of the text in the timeline.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	///////////////////////////////////////////////////////////////////////////////
	public class APActionViewDialog : APActionViewBase, APActionList.IActionView
	{
		////////////////////////////////////////////////////////////////////////
		private COptionController m_optionStyle;
		
		////////////////////////////////////////////////////////////////////////		
		private APLabel lblTitle;
		private APLabel lblDurationValue;
		private AltaRex.ControlGeneric.APSlideNum slideDuration;
		private APLabel lblDuration;
		private APLabel lblText;
		private APLabel lblFont;
		private System.Windows.Forms.ComboBox cmbFont;
		private APTextBox edtText;
		private APSelectOptionImg optApposLf;
		private APSelectOptionImg optApposRg;
		private APSelectOptionImg optApposNo;
		private APLabel lblStyle;
		/// <summary>
		/// The order of this table defines the combo indices: 0 is small, 1 is medium and 2 is
		/// large.
		/// </summary>
		private CFontInfo[] m_arrFontInfo;

		////////////////////////////////////////////////////////////////////////
		private System.ComponentModel.Container components = null;

		////////////////////////////////////////////////////////////////////////
		public APActionViewDialog()
		{
			// Must come before InitializeComponentCustom, which reads m_arrFontInfo to fill the
			// combo box.
			InitializeFontInfo();
			InitializeComponent();
			InitializeComponentCustom();
		}

		////////////////////////////////////////////////////////////////////////
		protected override void SetDataToFrom(CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionDialog dialogX=(CMovieActionDialog)action;

			edtText.Text=dialogX.GetText();
			slideDuration.SetValue(dialogX.GetDuration());
			// A font that is not in the table falls back to index 0, the small font.
			cmbFont.SelectedIndex=FontToComboSelect(dialogX.GetFont());
			// A style code outside 0 to 2 maps to null, and that null is passed to the controller
			// as the selection.
			m_optionStyle.SetCtrlSelected(ApposCodeToOptionStyle(dialogX.GetApposCode()));
		}

		////////////////////////////////////////////////////////////////////////
		protected override bool SetFormToData(CMovieActionBase action, CMovieScene scene)
		{
			CMovieActionDialog dialogX=(CMovieActionDialog)action;

			//get text size
			Graphics grp=System.Drawing.Graphics.FromHwnd(this.Handle);
			int nHeight;

			string strText=edtText.Text;
			// Expects a valid combo index; SetDataToFrom always selects one, at least index 0.
			CRuntimeFont.EFontSize font=ComboSelectToFont(cmbFont.SelectedIndex);

			// The measured size, and the height returned through nHeight, are stored with the
			// text, so the action keeps dimensions that match the chosen font.
			SSize size=FCDialogHelper.CalculateTextSize(strText,font,grp,out nHeight);
			grp.Dispose();

			//get data and set
			dialogX.SetText(edtText.Text,font,size,nHeight);
			dialogX.SetDuration(slideDuration.GetValue());
			dialogX.SetApposCode(OptionStyleToApposCode(m_optionStyle.GetCtrlSelected()));
			
			return(true);
		}

		////////////////////////////////////////////////////////////////////////
		protected override bool CanDeleteAction(CMovieActionBase action, CMovieScene scene)
		{
			// Deletion is allowed only when the scene's action list returns an ID other than -1
			// for this action.
			if(scene.GetActionList().GetActionID(action) == -1)
			{
				return(false);
			}
			else
			{
				return(true);
			}
		}

		////////////////////////////////////////////////////////////////////////
		private CRuntimeFont.EFontSize ComboSelectToFont(int nSelected)
		{
			// nSelected must lie within the font table, from 0 to 2.
			return(m_arrFontInfo[nSelected].m_nFont);
		}

		////////////////////////////////////////////////////////////////////////
		private int FontToComboSelect(CRuntimeFont.EFontSize nFont)
		{
			// A linear search where the first match wins; if no entry matches, it returns 0.
			for(int n=0;n<m_arrFontInfo.Length;n++)
			{
				if(nFont==m_arrFontInfo[n].m_nFont)
				{
					return(n);
				}
			}

			return(0);
		}

		////////////////////////////////////////////////////////////////////////
		private int OptionStyleToApposCode(System.Windows.Forms.Control ctrlSelected)
		{
			// Compares control references: optApposLf gives 0, optApposRg gives 1 and optApposNo
			// gives 2. Anything else, including no selection, gives 0, so the stored code always
			// stays between 0 and 2.
			if(ctrlSelected==optApposLf)
			{
				return(0);
			}
			else if(ctrlSelected==optApposRg)
			{
				return(1);
			}
			else if(ctrlSelected==optApposNo)
			{
				return(2);
			}
			else
			{
				return(0);
			}
		}

		////////////////////////////////////////////////////////////////////////
		private System.Windows.Forms.Control ApposCodeToOptionStyle(int nApposCode)
		{
			// For codes 0 to 2 this is the inverse of OptionStyleToApposCode.
			if(nApposCode==0)
			{
				return(optApposLf);
			}
			else if(nApposCode==1)
			{
				return(optApposRg);
			}
			else if(nApposCode==2)
			{
				return(optApposNo);
			}
			else
			{
				return(null);
			}
		}

		////////////////////////////////////////////////////////////////////////
		private void InitializeFontInfo()
		{
			//set font infos
			m_arrFontInfo=new CFontInfo[3];

			m_arrFontInfo[0]=new CFontInfo(CRuntimeFont.EFontSize.SizeSmall,"Pixel - Smal");
			m_arrFontInfo[1]=new CFontInfo(CRuntimeFont.EFontSize.SizeMedium,"Pixel - Medium");
			m_arrFontInfo[2]=new CFontInfo(CRuntimeFont.EFontSize.SizeLarge,"Pixel - Large");
		}

		////////////////////////////////////////////////////////////////////////
		public void DrawView(CMovieActionBase action, System.Drawing.Rectangle rect, CMovieScene scene, System.Drawing.Graphics graph)
		{
			CMovieActionDialog actionX=(CMovieActionDialog)action;

			//create label text
			string strNameText="";

			// Text longer than 12 characters is cut to its first 12 plus an ellipsis; for example,
			// "Hello there, friend" becomes "Hello there,...".
			if(actionX.GetText().Length>12)
			{
				strNameText=actionX.GetText().Substring(0,12)+"...";
			}
			else
			{
				strNameText=actionX.GetText();
			}

			// Line breaks become spaces so the preview stays on one row; because this happens
			// after the cut, each break counts as two of the 12 characters.
			strNameText=strNameText.Replace("\r\n"," ");

			string strText="dialog ["+strNameText+"] "+"at ("+actionX.GetPos().m_nX+","+actionX.GetPos().m_nY+")";

			// The icon and text use the same offsets as the other action rows: the icon at the
			// top-left corner, and the text 12 pixels right and 2 pixels down.
			graph.DrawImageUnscaled(CImgResource.Instance.GetImgActionDialog(),rect.Left,rect.Top); 
			
			graph.DrawString(
				strText,
				CRuntimeFont.Instance.GetFontPixelSmall(),
				System.Drawing.Brushes.White,
				rect.Left+12,
				rect.Top+2);
		}

		////////////////////////////////////////////////////////////////////////
		public void DeleteAction(CMovieActionBase action, CMovieScene scene, out bool bActionDeleted)
		{
			// Only this single action is removed, leaving the rest of the actor's actions in
			// place; the flag always reports success.
			scene.GetActionList().DeleteAction(action);
			bActionDeleted=true;
		}

		////////////////////////////////////////////////////////////////////////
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

		////////////////////////////////////////////////////////////////////////
		private void InitializeComponentCustom()
		{
			// All three options attach to the same controller, whose selected control
			// SetFormToData converts to a style code.
			m_optionStyle=new COptionController();
			optApposLf.AttachToController(m_optionStyle);
			optApposRg.AttachToController(m_optionStyle);
			optApposNo.AttachToController(m_optionStyle);

			cmbFont.Items.Clear();

			// Names are added in table order, so combo index n corresponds to m_arrFontInfo[n] in
			// both ComboSelectToFont and FontToComboSelect.
			for(int n=0;n<m_arrFontInfo.Length;n++)
			{
				cmbFont.Items.Add(m_arrFontInfo[n].m_strName);
			}
		}

		#region Component Designer generated code
		////////////////////////////////////////////////////////////////////////
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(APActionViewDialog));
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblDurationValue = new AltaRex.Control.APLabel();
			this.slideDuration = new AltaRex.ControlGeneric.APSlideNum();
			this.lblDuration = new AltaRex.Control.APLabel();
			this.lblText = new AltaRex.Control.APLabel();
			this.lblFont = new AltaRex.Control.APLabel();
			this.cmbFont = new System.Windows.Forms.ComboBox();
			this.edtText = new AltaRex.Control.APTextBox();
			this.optApposLf = new AltaRex.Control.APSelectOptionImg();
			this.optApposRg = new AltaRex.Control.APSelectOptionImg();
			this.optApposNo = new AltaRex.Control.APSelectOptionImg();
			this.lblStyle = new AltaRex.Control.APLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(248, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Display Dialog Properties :";
			// 
			// lblDurationValue
			// 
			this.lblDurationValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblDurationValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDurationValue.Location = new System.Drawing.Point(176, 264);
			this.lblDurationValue.Name = "lblDurationValue";
			this.lblDurationValue.Size = new System.Drawing.Size(80, 23);
			this.lblDurationValue.TabIndex = 10;
			this.lblDurationValue.Text = "xxx";
			this.lblDurationValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// slideDuration
			// 
			this.slideDuration.Location = new System.Drawing.Point(264, 264);
			this.slideDuration.MaxSlideValue = 100;
			this.slideDuration.MinSlideValue = 1;
			this.slideDuration.MoveScale = 3;
			this.slideDuration.Name = "slideDuration";
			this.slideDuration.Size = new System.Drawing.Size(13, 24);
			this.slideDuration.TabIndex = 11;
			this.slideDuration.ValueSlided += new AltaRex.ControlGeneric.APSlideNum.ValueChangeHandler(this.slideDuration_ValueSlided);
			this.slideDuration.ValueChanged += new AltaRex.ControlGeneric.APSlideNum.ValueChangeHandler(this.slideDuration_ValueChanged);
			// 
			// lblDuration
			// 
			this.lblDuration.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblDuration.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblDuration.Location = new System.Drawing.Point(8, 264);
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.Size = new System.Drawing.Size(160, 23);
			this.lblDuration.TabIndex = 9;
			this.lblDuration.Text = "Dialog display duration :";
			this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblText
			// 
			this.lblText.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblText.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblText.Location = new System.Drawing.Point(8, 24);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(128, 21);
			this.lblText.TabIndex = 1;
			this.lblText.Text = "Dialog Text :";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFont
			// 
			this.lblFont.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblFont.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFont.Location = new System.Drawing.Point(8, 192);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(112, 21);
			this.lblFont.TabIndex = 3;
			this.lblFont.Text = "Selected Font :";
			this.lblFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbFont
			// 
			this.cmbFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFont.Location = new System.Drawing.Point(128, 192);
			this.cmbFont.Name = "cmbFont";
			this.cmbFont.Size = new System.Drawing.Size(152, 21);
			this.cmbFont.TabIndex = 4;
			// 
			// edtText
			// 
			this.edtText.AcceptsReturn = true;
			this.edtText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtText.Location = new System.Drawing.Point(8, 48);
			this.edtText.MaxLength = 500;
			this.edtText.Multiline = true;
			this.edtText.Name = "edtText";
			this.edtText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.edtText.Size = new System.Drawing.Size(272, 136);
			this.edtText.TabIndex = 2;
			this.edtText.Text = "xxx";
			this.edtText.TextFilter = AltaRex.Control.APTextBox.EFilter.NOFILTER;
			// 
			// optApposLf
			// 
			this.optApposLf.BorderSize = 4;
			this.optApposLf.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optApposLf.Location = new System.Drawing.Point(128, 224);
			this.optApposLf.Name = "optApposLf";
			this.optApposLf.OptionImage = ((System.Drawing.Image)(resources.GetObject("optApposLf.OptionImage")));
			this.optApposLf.Size = new System.Drawing.Size(32, 32);
			this.optApposLf.TabIndex = 6;
			// 
			// optApposRg
			// 
			this.optApposRg.BorderSize = 4;
			this.optApposRg.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optApposRg.Location = new System.Drawing.Point(168, 224);
			this.optApposRg.Name = "optApposRg";
			this.optApposRg.OptionImage = ((System.Drawing.Image)(resources.GetObject("optApposRg.OptionImage")));
			this.optApposRg.Size = new System.Drawing.Size(32, 32);
			this.optApposRg.TabIndex = 7;
			// 
			// optApposNo
			// 
			this.optApposNo.BorderSize = 4;
			this.optApposNo.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
			this.optApposNo.Location = new System.Drawing.Point(208, 224);
			this.optApposNo.Name = "optApposNo";
			this.optApposNo.OptionImage = ((System.Drawing.Image)(resources.GetObject("optApposNo.OptionImage")));
			this.optApposNo.Size = new System.Drawing.Size(32, 32);
			this.optApposNo.TabIndex = 8;
			// 
			// lblStyle
			// 
			this.lblStyle.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblStyle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblStyle.Location = new System.Drawing.Point(8, 224);
			this.lblStyle.Name = "lblStyle";
			this.lblStyle.Size = new System.Drawing.Size(112, 23);
			this.lblStyle.TabIndex = 5;
			this.lblStyle.Text = "Dialog Style :";
			this.lblStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// APActionViewDialog
			// 
			this.Controls.Add(this.optApposNo);
			this.Controls.Add(this.lblStyle);
			this.Controls.Add(this.optApposRg);
			this.Controls.Add(this.optApposLf);
			this.Controls.Add(this.lblDurationValue);
			this.Controls.Add(this.slideDuration);
			this.Controls.Add(this.lblDuration);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblFont);
			this.Controls.Add(this.cmbFont);
			this.Controls.Add(this.edtText);
			this.Controls.Add(this.lblTitle);
			this.Name = "APActionViewDialog";
			this.Size = new System.Drawing.Size(288, 296);
			this.ResumeLayout(false);

		}
		#endregion

		////////////////////////////////////////////////////////////////////////
		public override bool ValidateContent()
		{
			// Only empty text is refused; text made up only of spaces or line breaks is accepted.
			if(edtText.Text.Length<1)
			{
				System.Windows.Forms.MessageBox.Show(this,"You must enter a dialog text.","Dialog Action",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return(false);
			}

			return(true);
		}

		#region Scroll
		////////////////////////////////////////////////////////////////////////
		private void slideDuration_ValueChanged(int nValue)
		{
			// Has the same body as slideDuration_ValueSlided: both show nValue as a duration text
			// in the label and repaint the panel. The slider is limited to values from 1 to 100.
			lblDurationValue.Text=FCToText.DurationToText(nValue);
			this.Invalidate();
		}

		////////////////////////////////////////////////////////////////////////
		private void slideDuration_ValueSlided(int nValue)
		{
			lblDurationValue.Text=FCToText.DurationToText(nValue);
			this.Invalidate();
		}
		#endregion

		////////////////////////////////////////////////////////////////////////
		private class CFontInfo
		{
			////////////////////////////////////////////////////////////////////////
			public CRuntimeFont.EFontSize m_nFont;
			/// <summary>
			/// Pairs a font size with the name shown for it in the combo box.
			/// </summary>
			public string m_strName;

			////////////////////////////////////////////////////////////////////////
			public CFontInfo(CRuntimeFont.EFontSize nFont, string strName)
			{
				m_nFont=nFont;
				m_strName=strName;
			}
		}
	}
}
