/*
 * Shows a fixed help window about the timeline. InitializeComponent creates and places the labels,
 * the four example pictures (loaded from the form's own resources) and five empty 12x12 icon
 * boxes. The constructor then fills those icon boxes from the shared image resource. Nothing
 * changes after that except closing the window.
 */
namespace AltaRex.Help {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormHelpTimeLine : AltaRex.Help.CBaseHelpForm {
		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APLabel lblTitle;
		private AltaRex.Control.APLabel lblInstruction1;
		private AltaRex.Control.APLabel lblInstruction2;
		private AltaRex.Control.APLabel lblActionTypeDisplay;
		private AltaRex.Control.APLabel lblActionTypeMove;
		private AltaRex.Control.APLabel lblActionTypeHide;
		private AltaRex.Control.APLabel lblActionTypeDialog;
		private AltaRex.Control.APLabel lblActionTypeFraming;
		private AltaRex.Control.APLabel lblRedLine;
		private AltaRex.Control.APLabel lblClickDrag;
		private AltaRex.Control.APLabel lblNote;
		private System.Windows.Forms.PictureBox imgActionDisplay;
		private System.Windows.Forms.PictureBox imgActionMove;
		private System.Windows.Forms.PictureBox imgActionHide;
		private System.Windows.Forms.PictureBox imgActionDialog;
		private System.Windows.Forms.PictureBox imgActionFraming;
		private AltaRex.Control.APLabel lblEditLine;
		private System.Windows.Forms.PictureBox imgInstruction1;
		private System.Windows.Forms.PictureBox imgRedLine;
		private System.Windows.Forms.PictureBox imgClickDrag;
		private System.Windows.Forms.PictureBox imgEditLine;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormHelpTimeLine() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must run after InitializeComponent, because the picture boxes it fills are only
			// created there; running it first would throw a NullReferenceException.
			InitializeComponentCustom();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				// No shown code ever assigns components, so this check is what keeps Dispose from
				// failing.
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponentCustom() {
			// Image Action resource
			this.imgActionDisplay.Image = CImgResource.Instance.GetImgActionCreate();
			this.imgActionMove.Image    = CImgResource.Instance.GetImgActionMove();
			this.imgActionHide.Image    = CImgResource.Instance.GetImgActionHide();
			this.imgActionDialog.Image  = CImgResource.Instance.GetImgActionDialog();
			this.imgActionFraming.Image = CImgResource.Instance.GetImgActionFraming();
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (FormHelpTimeLine));
			this.btnClose = new AltaRex.Control.APButtonText();
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblInstruction1 = new AltaRex.Control.APLabel();
			this.lblInstruction2 = new AltaRex.Control.APLabel();
			this.lblActionTypeDisplay = new AltaRex.Control.APLabel();
			this.lblActionTypeMove = new AltaRex.Control.APLabel();
			this.lblActionTypeHide = new AltaRex.Control.APLabel();
			this.lblActionTypeDialog = new AltaRex.Control.APLabel();
			this.lblActionTypeFraming = new AltaRex.Control.APLabel();
			this.lblRedLine = new AltaRex.Control.APLabel();
			this.lblClickDrag = new AltaRex.Control.APLabel();
			this.lblNote = new AltaRex.Control.APLabel();
			this.imgActionDisplay = new System.Windows.Forms.PictureBox();
			this.imgActionMove = new System.Windows.Forms.PictureBox();
			this.imgActionHide = new System.Windows.Forms.PictureBox();
			this.imgActionDialog = new System.Windows.Forms.PictureBox();
			this.imgActionFraming = new System.Windows.Forms.PictureBox();
			this.lblEditLine = new AltaRex.Control.APLabel();
			this.imgInstruction1 = new System.Windows.Forms.PictureBox();
			this.imgRedLine = new System.Windows.Forms.PictureBox();
			this.imgClickDrag = new System.Windows.Forms.PictureBox();
			this.imgEditLine = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(568, 344);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 32);
			this.btnClose.TabIndex = 10;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(288, 32);
			this.lblTitle.TabIndex = 11;
			this.lblTitle.Text = "Time Line Help";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInstruction1
			// 
			this.lblInstruction1.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblInstruction1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInstruction1.Location = new System.Drawing.Point(16, 40);
			this.lblInstruction1.Name = "lblInstruction1";
			this.lblInstruction1.Size = new System.Drawing.Size(384, 24);
			this.lblInstruction1.TabIndex = 12;
			this.lblInstruction1.Text = "The time line bar contains the chronologic movie’s actions. ";
			this.lblInstruction1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInstruction2
			// 
			this.lblInstruction2.FontSize = CRuntimeFont.EFontSize.SizeMediumUnderLine;
			this.lblInstruction2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblInstruction2.Location = new System.Drawing.Point(16, 72);
			this.lblInstruction2.Name = "lblInstruction2";
			this.lblInstruction2.Size = new System.Drawing.Size(248, 16);
			this.lblInstruction2.TabIndex = 13;
			this.lblInstruction2.Text = "There are 5 types of action.";
			this.lblInstruction2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActionTypeDisplay
			// 
			this.lblActionTypeDisplay.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActionTypeDisplay.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActionTypeDisplay.Location = new System.Drawing.Point(32, 88);
			this.lblActionTypeDisplay.Name = "lblActionTypeDisplay";
			this.lblActionTypeDisplay.Size = new System.Drawing.Size(320, 15);
			this.lblActionTypeDisplay.TabIndex = 14;
			this.lblActionTypeDisplay.Text = "Display Actor : put the actor on screen.";
			this.lblActionTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActionTypeMove
			// 
			this.lblActionTypeMove.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActionTypeMove.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActionTypeMove.Location = new System.Drawing.Point(32, 104);
			this.lblActionTypeMove.Name = "lblActionTypeMove";
			this.lblActionTypeMove.Size = new System.Drawing.Size(320, 16);
			this.lblActionTypeMove.TabIndex = 15;
			this.lblActionTypeMove.Text = "Move Actor : move the actor on screen.";
			this.lblActionTypeMove.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActionTypeHide
			// 
			this.lblActionTypeHide.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActionTypeHide.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActionTypeHide.Location = new System.Drawing.Point(32, 120);
			this.lblActionTypeHide.Name = "lblActionTypeHide";
			this.lblActionTypeHide.Size = new System.Drawing.Size(320, 16);
			this.lblActionTypeHide.TabIndex = 16;
			this.lblActionTypeHide.Text = "Hide Actor : remove the actor from the screen.";
			this.lblActionTypeHide.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActionTypeDialog
			// 
			this.lblActionTypeDialog.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActionTypeDialog.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActionTypeDialog.Location = new System.Drawing.Point(32, 136);
			this.lblActionTypeDialog.Name = "lblActionTypeDialog";
			this.lblActionTypeDialog.Size = new System.Drawing.Size(320, 16);
			this.lblActionTypeDialog.TabIndex = 17;
			this.lblActionTypeDialog.Text = "Display Dialog : display a text dialog box.";
			this.lblActionTypeDialog.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActionTypeFraming
			// 
			this.lblActionTypeFraming.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActionTypeFraming.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActionTypeFraming.Location = new System.Drawing.Point(32, 152);
			this.lblActionTypeFraming.Name = "lblActionTypeFraming";
			this.lblActionTypeFraming.Size = new System.Drawing.Size(320, 16);
			this.lblActionTypeFraming.TabIndex = 30;
			this.lblActionTypeFraming.Text = "Move Framing : move the video framing view.";
			this.lblActionTypeFraming.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblRedLine
			// 
			this.lblRedLine.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblRedLine.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblRedLine.Location = new System.Drawing.Point(16, 184);
			this.lblRedLine.Name = "lblRedLine";
			this.lblRedLine.Size = new System.Drawing.Size(384, 24);
			this.lblRedLine.TabIndex = 18;
			this.lblRedLine.Text = "The RED line indicates the actual time displayed on the screen. Inserted object and actor move will also be added on this time. Click on the upper rule to move the red line.";
			this.lblRedLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblClickDrag
			// 
			this.lblClickDrag.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblClickDrag.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblClickDrag.Location = new System.Drawing.Point(16, 232);
			this.lblClickDrag.Name = "lblClickDrag";
			this.lblClickDrag.Size = new System.Drawing.Size(384, 24);
			this.lblClickDrag.TabIndex = 19;
			this.lblClickDrag.Text = "You can click on an action and drag it into the time line to change it position. Double-click on an action to edit it properties (like the duration of the action).";
			this.lblClickDrag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblNote
			// 
			this.lblNote.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblNote.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblNote.Location = new System.Drawing.Point(16, 336);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(328, 24);
			this.lblNote.TabIndex = 20;
			this.lblNote.Text = "Note : The edition screen doesn’t show the actor position at the exact time. Inst" +
				"ead, it displays the movement currently running at the time.";
			this.lblNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imgActionDisplay
			// 
			this.imgActionDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgActionDisplay.Location = new System.Drawing.Point(16, 88);
			this.imgActionDisplay.Name = "imgActionDisplay";
			this.imgActionDisplay.Size = new System.Drawing.Size(12, 12);
			this.imgActionDisplay.TabIndex = 21;
			this.imgActionDisplay.TabStop = false;
			// 
			// imgActionMove
			// 
			this.imgActionMove.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgActionMove.Location = new System.Drawing.Point(16, 104);
			this.imgActionMove.Name = "imgActionMove";
			this.imgActionMove.Size = new System.Drawing.Size(12, 12);
			this.imgActionMove.TabIndex = 22;
			this.imgActionMove.TabStop = false;
			// 
			// imgActionHide
			// 
			this.imgActionHide.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgActionHide.Location = new System.Drawing.Point(16, 120);
			this.imgActionHide.Name = "imgActionHide";
			this.imgActionHide.Size = new System.Drawing.Size(12, 12);
			this.imgActionHide.TabIndex = 23;
			this.imgActionHide.TabStop = false;
			// 
			// imgActionDialog
			// 
			this.imgActionDialog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgActionDialog.Location = new System.Drawing.Point(16, 136);
			this.imgActionDialog.Name = "imgActionDialog";
			this.imgActionDialog.Size = new System.Drawing.Size(12, 12);
			this.imgActionDialog.TabIndex = 24;
			this.imgActionDialog.TabStop = false;
			// 
			// imgActionFraming
			// 
			this.imgActionFraming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgActionFraming.Location = new System.Drawing.Point(16, 152);
			this.imgActionFraming.Name = "imgActionFraming";
			this.imgActionFraming.Size = new System.Drawing.Size(12, 12);
			this.imgActionFraming.TabIndex = 31;
			this.imgActionFraming.TabStop = false;
			// 
			// lblEditLine
			// 
			this.lblEditLine.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblEditLine.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblEditLine.Location = new System.Drawing.Point(16, 288);
			this.lblEditLine.Name = "lblEditLine";
			this.lblEditLine.Size = new System.Drawing.Size(384, 24);
			this.lblEditLine.TabIndex = 25;
			this.lblEditLine.Text = "The multiple lines are only there for edition layout purpose. Action can be place" +
				"d on any line without affecting the movie.";
			this.lblEditLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imgInstruction1
			// 
			this.imgInstruction1.Image = ((System.Drawing.Image)(resources.GetObject("imgInstruction1.Image")));
			this.imgInstruction1.Location = new System.Drawing.Point(400, 32);
			this.imgInstruction1.Name = "imgInstruction1";
			this.imgInstruction1.Size = new System.Drawing.Size(248, 40);
			this.imgInstruction1.TabIndex = 26;
			this.imgInstruction1.TabStop = false;
			// 
			// imgRedLine
			// 
			this.imgRedLine.Image = ((System.Drawing.Image)(resources.GetObject("imgRedLine.Image")));
			this.imgRedLine.Location = new System.Drawing.Point(400, 176);
			this.imgRedLine.Name = "imgRedLine";
			this.imgRedLine.Size = new System.Drawing.Size(248, 40);
			this.imgRedLine.TabIndex = 27;
			this.imgRedLine.TabStop = false;
			// 
			// imgClickDrag
			// 
			this.imgClickDrag.Image = ((System.Drawing.Image)(resources.GetObject("imgClickDrag.Image")));
			this.imgClickDrag.Location = new System.Drawing.Point(400, 232);
			this.imgClickDrag.Name = "imgClickDrag";
			this.imgClickDrag.Size = new System.Drawing.Size(248, 40);
			this.imgClickDrag.TabIndex = 28;
			this.imgClickDrag.TabStop = false;
			// 
			// imgEditLine
			// 
			this.imgEditLine.Image = ((System.Drawing.Image)(resources.GetObject("imgEditLine.Image")));
			this.imgEditLine.Location = new System.Drawing.Point(400, 288);
			this.imgEditLine.Name = "imgEditLine";
			this.imgEditLine.Size = new System.Drawing.Size(248, 40);
			this.imgEditLine.TabIndex = 29;
			this.imgEditLine.TabStop = false;
			// 
			// FormHelpTimeLine
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 382);
			this.Controls.Add(this.imgEditLine);
			this.Controls.Add(this.imgClickDrag);
			this.Controls.Add(this.imgRedLine);
			this.Controls.Add(this.imgInstruction1);
			this.Controls.Add(this.lblEditLine);
			this.Controls.Add(this.imgActionFraming);
			this.Controls.Add(this.imgActionDialog);
			this.Controls.Add(this.imgActionHide);
			this.Controls.Add(this.imgActionMove);
			this.Controls.Add(this.imgActionDisplay);
			this.Controls.Add(this.lblNote);
			this.Controls.Add(this.lblClickDrag);
			this.Controls.Add(this.lblRedLine);
			this.Controls.Add(this.lblActionTypeFraming);
			this.Controls.Add(this.lblActionTypeDialog);
			this.Controls.Add(this.lblActionTypeHide);
			this.Controls.Add(this.lblActionTypeMove);
			this.Controls.Add(this.lblActionTypeDisplay);
			this.Controls.Add(this.lblInstruction2);
			this.Controls.Add(this.lblInstruction1);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btnClose);
			this.Name = "FormHelpTimeLine";
			this.Text = "Time Line Help";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Closing the window is the button's only effect; the window holds no state to save.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e) {
			Close();
		}
	}
}
