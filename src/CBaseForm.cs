using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex
{
    /// <summary>
    /// Summary description for CBaseForm.
    /// </summary>
    public class CBaseForm : System.Windows.Forms.Form
    {
        public static Color COLOR_BASEFORM = Color.FromArgb(100, 180, 210);

        public CBaseForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            InitializeComponentCustom();
        }

        #region Windows Form Designer generated code
        private void InitializeComponentCustom()
        {
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CBaseForm));
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(194, 168);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "CBaseForm";
        }
        #endregion
    
        public override Color BackColor
        {
	        get { return CBaseForm.COLOR_BASEFORM;}
	        set { base.BackColor = value; }
        }
    }
}
