/*
 * Flat check box with white text whose font is always the shared medium pixel font; assigning Font
 * has no effect and the property is hidden from the designer.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for CheckBox.
	/// </summary>
	public class APCheckBox : System.Windows.Forms.CheckBox
	{
		public APCheckBox() {
			InitializeComponent();
			InitializeComponentCustom();
		}

		void InitializeComponent() {
			FlatStyle	= FlatStyle.Flat;
			ForeColor	= Color.FromArgb(255,255,255);
		}

		void InitializeComponentCustom() {
		}

		[Browsable(false)]
		public override Font Font {
			get {
				return CRuntimeFont.Instance.GetFontPixelMedium();
			}
			set {
			}
		}
	}
}
