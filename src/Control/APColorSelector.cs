/*
 * Shows a colour swatch: the control paints a frame filled with the selected colour, switches the
 * frame from light blue to yellow while the mouse hovers, and opens the standard Windows colour
 * dialog when clicked so the colour can be replaced. SetColorSelected keeps the stored CAPColor
 * and the fill brush in step. Every state change calls Invalidate, so the Paint handler redraws
 * with the current frame and brush.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
    public class APColorSelector : System.Windows.Forms.UserControl
    {
        #region Variables and Inits
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Width in pixels of the frame on every side. The fill is inset by this amount, so a 40x30
        /// control gets a 32x22 colour area starting at (4,4).
        /// </summary>
        private const int BORDER_SZ = 4;

        /// <summary>
        /// Frame drawn normally. m_drawRectOver is drawn instead while m_bMouseOver is set.
        /// </summary>
        private CDrawRectLarge m_drawRect;
        private CDrawRectLarge m_drawRectOver;

        private CAPColor m_colorSelected;
        /// <summary>
        /// Built from m_colorSelected and replaced whenever the colour changes, so Paint never has
        /// to convert colours.
        /// </summary>
        private Brush m_brushColor;
        private bool m_bMouseOver;
        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Starts with solid black and no hover. The colour is set before InitializeComponent, so
        /// m_brushColor exists before the first Paint.
        /// </summary>
        public APColorSelector()
        {
            //
            // Required for Windows Form Designer support
            //
            SetColorSelected(new CAPColor(0, 0, 0, CAPColor.EFLAG.SOLID));
            m_bMouseOver = false;
            m_drawRect = new CDrawRectLarge(BORDER_SZ, Brushes.LightSkyBlue, null, this);
            m_drawRectOver = new CDrawRectLarge(BORDER_SZ, Brushes.Yellow, null, this);

            InitializeComponent();
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Use this rather than assigning m_colorSelected directly, because it also rebuilds the
        /// brush. It does not invalidate, so callers other than the Click handler must repaint
        /// themselves.
        /// </summary>
        public void SetColorSelected(CAPColor col)
        {
            m_colorSelected = col;
            Brush brushOld = m_brushColor;
            m_brushColor = new SolidBrush(m_colorSelected.ToColor());
            if (brushOld != null)
            {
                brushOld.Dispose();
            }
        }

        public CAPColor GetColorSelected()
        {
            return m_colorSelected;
        }

        /// <summary>
        /// Returns the picked colour as a new CAPColor, or null when the dialog is not confirmed
        /// with OK. A null input starts the dialog on white. Being static, it can be used without a
        /// swatch.
        /// </summary>
        public static CAPColor OpenColorForm(System.Windows.Forms.Control ctrlParent, CAPColor col)
        {
            ColorDialog colDlg = new ColorDialog();
            colDlg.AllowFullOpen = true;
            colDlg.AnyColor = true;
            colDlg.FullOpen = true;
            colDlg.Color = (col == null) ? Color.White : col.ToColor();

            if (colDlg.ShowDialog(ctrlParent) != DialogResult.OK)
            {
                return null;
            }

            return CAPColor.FromColor(colDlg.Color);
        }
        #endregion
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
                if (m_brushColor != null)
                {
                    m_brushColor.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // APColorSelector
            // 
            this.Name = "APColorSelector";
            this.Click += new System.EventHandler(this.APColorSelector_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.APColorSelector_Paint);
            this.MouseHover += new System.EventHandler(this.APColorSelector_MouseHover);
            this.DoubleClick += new System.EventHandler(this.APColorSelector_DoubleClick);
            this.MouseLeave += new System.EventHandler(this.APColorSelector_MouseLeave);

        }
        #endregion

        #region Event Handlers

        private void APColorSelector_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            CDrawRectLarge drf = (m_bMouseOver) ? m_drawRectOver : m_drawRect;

            drf.Draw(this.ClientRectangle, e.Graphics);
            // The frame covers the whole client area first, then the colour fills only the inner
            // area, so the border stays visible.
            e.Graphics.FillRectangle(m_brushColor, BORDER_SZ, BORDER_SZ,
                this.Width - 2 * BORDER_SZ, this.Height - 2 * BORDER_SZ);
        }

        /// <summary>
        /// MouseHover fires only after the pointer rests on the control, so the highlight appears
        /// after a short delay rather than on entry.
        /// </summary>
        private void APColorSelector_MouseHover(object sender, System.EventArgs e)
        {
            m_bMouseOver = true;
            this.Invalidate();
        }

        private void APColorSelector_MouseLeave(object sender, System.EventArgs e)
        {
            m_bMouseOver = false;
            this.Invalidate();
        }

        private void APColorSelector_Click(object sender, System.EventArgs e)
        {
            CAPColor colNew = OpenColorForm(this, m_colorSelected);
            // A cancelled dialog leaves the colour and the display unchanged.
            if (colNew != null)
            {
                SetColorSelected(colNew);
                this.Invalidate();
            }
        }

        private void APColorSelector_DoubleClick(object sender, System.EventArgs e)
        {
        }
        #endregion
    }
}
