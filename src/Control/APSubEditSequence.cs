/*
 * Edits one animation-sequence code as a row inside an APListBlock. SetData stores the
 * IAPObjectCode, and SetFormInfo then picks a layout. Codes starting with "$Y$" are system
 * sequences: they show a looked-up name and a matching icon, with no edit box and no delete
 * button. Other codes get an editable text box whose changes go straight back through SetCode,
 * plus a delete button when the base allows deletion. Clicking the row or entering the text box
 * marks the row as selected, and the border is drawn highlighted when it is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

namespace AltaRex.Control
{
    public class APSubEditSequence : APListBlock.CSubCtrl
    {
        private IAPObjectCode m_code;                 // datas to Edit

        private APLabel lblCode;
        private APTextBox edtCode;
        private PictureBox imgGen;
        private APLabel lblSequence;
        private ImageList ctrlImgBank;
        private System.ComponentModel.IContainer components;
        private APButtonImage btnDelete;

        /// <summary>
        /// These pens draw the row border in the Paint handler. This control owns them and releases
        /// them in Dispose.
        /// </summary>
        private Pen m_penNormal      = new Pen(Brushes.Gray, 1);
        private Pen m_penHighlight     = new Pen(Brushes.Yellow, 4);
        public APSubEditSequence()
        {
            InitializeComponent();
        }
        public APSubEditSequence(APListBlock ctrlListBlock) : base(ctrlListBlock)
        {
            InitializeComponent();
        }
        public override void SetData(object obj, int iDataIndex, bool bCanDelete)
        {
            base.SetData(obj, iDataIndex, bCanDelete);
            // obj must be null or implement IAPObjectCode. A null value gives the empty layout in
            // SetFormInfo.
            m_code = (IAPObjectCode)obj;
            SetFormInfo();
        }
        private void SetFormInfo()
        {
            // With no data, only the "Code :" label and an empty edit box are shown.
            if (m_code == null)
            {
                lblCode.Text = "Code :";
                edtCode.Text = "";
                edtCode.Visible = true;
                lblSequence.Visible = false;
                btnDelete.Visible = false;
                imgGen.Visible = false;
                return;
            }
            bool bSystemCode = IsSystem(m_code.GetCode()); 
            lblSequence.Visible = bSystemCode;
            lblCode.Text = (bSystemCode) ? this.GetSystemSeqName(m_code.GetCode()) : "Code :";
            edtCode.Visible = !bSystemCode;
            edtCode.Text = m_code.GetCode();
            // CanDelete already rejects system codes and also applies the base's deletion flag.
            btnDelete.Visible = CanDelete() && !bSystemCode;
            imgGen.Visible = true;
            imgGen.Image = GetImageFromCode(m_code.GetCode());
        }
        private string GetSystemSeqName(string strCode)
        {
            return (strCode == null) ? "" : FCToText.GetSequenceNameFromCode(strCode);
        }
        private bool IsSystem(string strCode)
        {
            return strCode.StartsWith("$Y$");
        }
        private Image GetImageFromCode(string strCode)
        {
            // Each listed system code maps to an image-bank index. For example, "$Y$_TIRG" gives
            // 8. Any other code, including every non-system code, keeps -1 and falls back to image
            // 0, so the bank needs at least 19 images.
            int nIndex = -1;
            switch (strCode)
            {
                case "$Y$_UNI" :     nIndex = 1; break;
                case "$Y$_UP" :      nIndex = 2; break;
                case "$Y$_RG" :      nIndex = 3; break;
                case "$Y$_DN" :      nIndex = 4; break;
                case "$Y$_LF" :      nIndex = 5; break;
                case "$Y$_TI" :      nIndex = 6; break;
                case "$Y$_TIUP" :    nIndex = 7; break;
                case "$Y$_TIRG" :    nIndex = 8; break;
                case "$Y$_TIDN" :    nIndex = 9; break;
                case "$Y$_TILF" :    nIndex = 10; break;
                case "$Y$_TIUPRGIN" :nIndex = 11; break;
                case "$Y$_TIRGDNIN" :nIndex = 12; break;
                case "$Y$_TIDNLFIN" :nIndex = 13; break;
                case "$Y$_TILFUPIN" :nIndex = 14; break;
                case "$Y$_TIUPRGEX" :nIndex = 15; break;
                case "$Y$_TIRGDNEX" :nIndex = 16; break;
                case "$Y$_TIDNLFEX" :nIndex = 17; break;
                case "$Y$_TILFUPEX" :nIndex = 18; break;
            }
            return (nIndex >= 0) ? this.ctrlImgBank.Images[nIndex] : this.ctrlImgBank.Images[0]; // default image
        }
        private bool CanDelete()
        {
            // m_bCanDelete is the bCanDelete value passed to the base SetData.
            return (m_code != null && !IsSystem(m_code.GetCode()) && m_bCanDelete);
        }
        #region Form Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Both pens are freed only on explicit disposal, together with the designer
                // components.
                m_penNormal.Dispose();
                m_penHighlight.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(APSubEditSequence));
            this.lblCode = new AltaRex.Control.APLabel();
            this.edtCode = new AltaRex.Control.APTextBox();
            this.btnDelete = new AltaRex.Control.APButtonImage();
            this.lblSequence = new AltaRex.Control.APLabel();
            this.imgGen = new System.Windows.Forms.PictureBox();
            this.ctrlImgBank = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lblCode
            // 
            this.lblCode.Enabled = false;
            this.lblCode.FontSize = CRuntimeFont.EFontSize.SizeSmall;
            this.lblCode.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblCode.Location = new System.Drawing.Point(32, 20);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(132, 12);
            this.lblCode.TabIndex = 2;
            this.lblCode.Text = "Code :";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtCode
            // 
            this.edtCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.edtCode.Location = new System.Drawing.Point(80, 12);
            this.edtCode.MaxLength = 20;
            this.edtCode.Name = "edtCode";
            this.edtCode.Size = new System.Drawing.Size(88, 20);
            this.edtCode.TabIndex = 3;
            this.edtCode.Text = "";
            this.edtCode.TextFilter = AltaRex.Control.APTextBox.EFilter.KEYCODE_ONLY;
            this.edtCode.Enter += new System.EventHandler(this.edtCode_Enter);
            this.edtCode.TextChanged += new System.EventHandler(this.edtCode_TextChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.BorderSize = 2;
            this.btnDelete.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.ButtonImage")));
            this.btnDelete.Location = new System.Drawing.Point(176, 4);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(20, 20);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lblSequence
            // 
            this.lblSequence.Enabled = false;
            this.lblSequence.FontSize = CRuntimeFont.EFontSize.SizeSmall;
            this.lblSequence.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblSequence.Location = new System.Drawing.Point(32, 4);
            this.lblSequence.Name = "lblSequence";
            this.lblSequence.Size = new System.Drawing.Size(132, 16);
            this.lblSequence.TabIndex = 0;
            this.lblSequence.Text = "Animation Sequence";
            this.lblSequence.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // imgGen
            // 
            this.imgGen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgGen.Image = ((System.Drawing.Image)(resources.GetObject("imgGen.Image")));
            this.imgGen.Location = new System.Drawing.Point(4, 4);
            this.imgGen.Name = "imgGen";
            this.imgGen.Size = new System.Drawing.Size(24, 24);
            this.imgGen.TabIndex = 10;
            this.imgGen.TabStop = false;
            // 
            // ctrlImgBank
            // 
            this.ctrlImgBank.ImageSize = new System.Drawing.Size(24, 24);
            this.ctrlImgBank.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ctrlImgBank.ImageStream")));
            this.ctrlImgBank.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // APSubEditSequence
            // 
            this.Controls.Add(this.imgGen);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.edtCode);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblSequence);
            this.Name = "APSubEditSequence";
            this.Size = new System.Drawing.Size(200, 36);
            this.Click += new System.EventHandler(this.APSubEditSequence_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.APSubEditSequence_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Focusing the edit box selects this row, just as clicking it does.
        /// </summary>
        private void edtCode_Enter(object sender, System.EventArgs e)
        {
            SetSelectedData();
        }

        /// <summary>
        /// This handler also runs when SetFormInfo assigns edtCode.Text, which writes the same
        /// value back. The system-code guard stops system sequences from being renamed.
        /// </summary>
        private void edtCode_TextChanged(object sender, System.EventArgs e)
        {
            if (m_code != null && !IsSystem(m_code.GetCode()))
            {
                m_code.SetCode(edtCode.Text);
            }
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // The same deletion rules as the button's visibility are checked again before anything
            // is removed.
            if (!CanDelete())
            {
                return ;
            }
            DialogResult rep = MessageBox.Show(this, 
                                              "Are you sure you want to delete all this animation sequence? This operation isn't reversible.",
                                              "Animation Sequence deletation",
                                              MessageBoxButtons.YesNo,
                                              MessageBoxIcon.Warning
                                              );
            if (rep == DialogResult.Yes)
            {
                // The row is removed only after the user confirms with Yes.
                DeleteData();
            }
        }

        private void APSubEditSequence_Click(object sender, System.EventArgs e)
        {
            this.SetSelectedData();
        }

        private void APSubEditSequence_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The size is reduced by one because DrawRectangle extends one pixel past its width
            // and height. The 4-pixel highlight pen is centred on the edge, so part of it is
            // clipped.
            e.Graphics.DrawRectangle((IsSelectedData()) ? m_penHighlight : m_penNormal, 0, 0, this.Width-1,  this.Height-1);
        }


    }
}
