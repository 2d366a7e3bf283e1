/*
 * Flips the image given to the constructor in place, either horizontally or vertically, as chosen
 * by two option buttons that share one COptionController. The Apply button reads the selected
 * option, runs the matching flip, and on success sets the parent form's DialogResult to OK. Both
 * flips swap mirrored pixel pairs through SetPixel, which leaves pixels flagged MASK untouched
 * and writes transparent where the incoming pixel is MASK. A horizontal flip also swaps the
 * isometric overlap values. A vertical flip overwrites them and asks for confirmation first. The
 * panel is enabled only when the image is a CAPImageIso.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
    public class APCompoExtraFlip : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.Container components = null;

        COptionController m_option;

        private CAPImage m_img;
        private CAPImageIso m_imgIso;

        private AltaRex.Control.APButtonText btnApply;
        private AltaRex.Control.APLabel lblDesc1;
        private AltaRex.Control.APLabel lblTitle;
        private AltaRex.Control.APSelectOptionImg optFlipHor;
        private AltaRex.Control.APSelectOptionImg optFlipVer;

        public APCompoExtraFlip(CAPImage img)
        {
            m_img = img;
            // Null when the image is not a CAPImageIso; the flips then skip all overlap handling.
            m_imgIso = img as CAPImageIso;

            //make sure that this resource is enabled only when image is selected
            this.Enabled = (img != null && m_imgIso != null);

            // InitializeComponentCustom must run after InitializeComponent, because it uses the
            // option controls that InitializeComponent creates.
            InitializeComponent();
            InitializeComponentCustom();
        }

        /// <summary>
        /// Loops over the left half of each row and swaps column x with its mirror at width-x-1.
        /// For width 5, pairs (0,4) and (1,3) swap and the middle column 2 is never touched. Both
        /// colours are read before either write, so each SetPixel call sees the original values.
        /// </summary>
        void ImageFlipHor(CAPImage img, CAPImageIso imgIso)
        {
            for (int y = 0; y < img.GetSizeY(); y++)
            {
                for (int x = 0; x < img.GetSizeX() / 2; x++)
                {
                    int ix = x;
                    int ixMax = img.GetSizeX() - x - 1;

                    uint ixCol = img.GetPixel(ix, y);
                    uint ixMaxCol = img.GetPixel(ixMax, y);
                    SetPixel(ix, y, ixCol, ixMaxCol, img);
                    SetPixel(ixMax, y, ixMaxCol, ixCol, img);

                    // Overlap values move with their pixels, so each mirrored column carries the
                    // overlap that its source column had.
                    if (imgIso != null)
                    {
                        int ol = imgIso.GetOverlap(ix, y);
                        int olMax = imgIso.GetOverlap(ixMax, y);
                        imgIso.SetOverlap(ix, y, olMax);
                        imgIso.SetOverlap(ixMax, y, ol);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same pairing down each column. For height 4, rows (0,3) and (1,2) swap; an odd
        /// middle row is left alone.
        /// </summary>
        void ImageFlipVer(CAPImage img, CAPImageIso imgIso)
        {
            for (int x = 0; x < img.GetSizeX(); x++)
            {
                for (int y = 0; y < img.GetSizeY() / 2; y++)
                {
                    int iy = y;
                    int iyMax = img.GetSizeY() - y - 1;

                    uint ixCol = img.GetPixel(x, iy);
                    uint ixMaxCol = img.GetPixel(x, iyMax);
                    SetPixel(x, iy, ixCol, ixMaxCol, img);
                    SetPixel(x, iyMax, ixMaxCol, ixCol, img);

                    // Overlap is not swapped here. Each cell's overlap is set to its own row
                    // index, replacing the previous layout, which is why the Apply handler warns
                    // before a vertical flip on a CAPImageIso.
                    if (imgIso != null)
                    {
                        imgIso.SetOverlap(x, iy, iy);
                        imgIso.SetOverlap(x, iyMax, iyMax);
                    }
                }
            }
        }

        /// <summary>
        /// Writes nColNew at (nX,nY) unless the pixel being replaced is flagged MASK, in which
        /// case the cell is left as it is. A MASK incoming colour is written as
        /// CAPColor.Transparent rather than its raw code.
        /// </summary>
        void SetPixel(int nX, int nY, uint nColCurrent, uint nColNew, CAPImage img)
        {
            CAPColor.EFLAG flgCurrent = CAPColor.CastFlag(CAPColor.FromColorCodeF(nColCurrent));

            if (flgCurrent == CAPColor.EFLAG.MASK)
            {
                //if the pixel we are replacing is on our background color, there is no reason to change it.
                //if we start doing the changes as we go, this would lead to different results
                //then if we are doing 2 differatn pixels into the same one
                return;
            }

            CAPColor.EFLAG flgNew = CAPColor.CastFlag(CAPColor.FromColorCodeF(nColNew));

            if (flgNew == CAPColor.EFLAG.MASK)
            {
                img.SetPixel(nX, nY, CAPColor.Transparent);
                return;
            }

            img.SetPixel(nX, nY, nColNew);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both options attach to one controller, so the Apply handler can ask this single object
        /// which option is selected.
        /// </summary>
        private void InitializeComponentCustom()
        {
            m_option = new COptionController();
            optFlipHor.AttachToController(m_option);
            optFlipVer.AttachToController(m_option);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(APCompoExtraFlip));
            this.btnApply = new AltaRex.Control.APButtonText();
            this.lblDesc1 = new AltaRex.Control.APLabel();
            this.lblTitle = new AltaRex.Control.APLabel();
            this.optFlipHor = new AltaRex.Control.APSelectOptionImg();
            this.optFlipVer = new AltaRex.Control.APSelectOptionImg();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnApply.Location = new System.Drawing.Point(128, 112);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(224, 32);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "Flip Image";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblDesc1
            // 
            this.lblDesc1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.lblDesc1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblDesc1.Location = new System.Drawing.Point(8, 48);
            this.lblDesc1.Name = "lblDesc1";
            this.lblDesc1.Size = new System.Drawing.Size(344, 24);
            this.lblDesc1.TabIndex = 5;
            this.lblDesc1.Text = "This function will flip the image horizontally or vertically. Overlap layout will" +
                " also be flipped to best match.";
            // 
            // lblTitle
            // 
            this.lblTitle.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeTitleUnderLine;
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(336, 32);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "Image Flip";
            // 
            // optFlipHor
            // 
            this.optFlipHor.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
            this.optFlipHor.Location = new System.Drawing.Point(136, 72);
            this.optFlipHor.Name = "optFlipHor";
            this.optFlipHor.OptionImage = ((System.Drawing.Image)(resources.GetObject("optFlipHor.OptionImage")));
            this.optFlipHor.Size = new System.Drawing.Size(32, 32);
            this.optFlipHor.TabIndex = 7;
            // 
            // optFlipVer
            // 
            this.optFlipVer.ClickAction = AltaRex.Control.APSelectOption.EClickAction.SELECT;
            this.optFlipVer.Location = new System.Drawing.Point(176, 72);
            this.optFlipVer.Name = "optFlipVer";
            this.optFlipVer.OptionImage = ((System.Drawing.Image)(resources.GetObject("optFlipVer.OptionImage")));
            this.optFlipVer.Size = new System.Drawing.Size(32, 32);
            this.optFlipVer.TabIndex = 8;
            // 
            // APCompoExtraFlip
            // 
            this.Controls.Add(this.optFlipVer);
            this.Controls.Add(this.optFlipHor);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.lblDesc1);
            this.Controls.Add(this.lblTitle);
            this.Name = "APCompoExtraFlip";
            this.Size = new System.Drawing.Size(360, 150);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            // With no selection nothing is flipped and the form stays open.
            if (m_option.GetCtrlSelected() == null)
            {
                MessageBox.Show(this, "You must select a flip option!", "Image flip", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // With no image the click does nothing, not even the completion message.
            if (m_img != null)
            {
                if (m_option.GetCtrlSelected() == optFlipHor)
                {
                    ImageFlipHor(m_img, m_imgIso);
                }

                if (m_option.GetCtrlSelected() == optFlipVer)
                {
                    if (m_imgIso != null)
                    {
                        // Cancelling here returns before any pixel changes, leaving the image and
                        // the form untouched.
                        if (MessageBox.Show(this, "Vertical flip will reset the Overlap layout.\r\nDo you want ot continue?", "Image flip", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        {
                            return;
                        }
                    }

                    ImageFlipVer(m_img, m_imgIso);
                }

                MessageBox.Show(this, "Image flip completed!", "Image flip", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting DialogResult on a modally shown parent form closes it and returns OK to
                // the code that opened it.
                this.ParentForm.DialogResult = DialogResult.OK;
            }
        }
    }
}
