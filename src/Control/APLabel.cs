/*
 * Label with white text whose font is picked by the FontSize property through the shared runtime
 * font; assigning Font has no effect and the property is hidden from the designer.
 */
using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Summary description for APLabel.
	/// </summary>
	public class APLabel : System.Windows.Forms.Label
	{
		/// <summary>
		/// Font's Size
		/// </summary>
		[Browsable(true)]
		[DefaultValue(CRuntimeFont.EFontSize.SizeSmall)]
		[Description("Font Size.")]
		[Category("Appearance")]
		public CRuntimeFont.EFontSize FontSize {
			get {
				return m_nFontSize;
			}
			set {
				m_nFontSize = value;
			}
		}

		CRuntimeFont.EFontSize m_nFontSize;

		public APLabel() {
			InitializeComponent();
			InitializeComponentCustom();
		}

		void InitializeComponent() {
			ForeColor			= Color.FromArgb(255,255,255);
		}

		void InitializeComponentCustom() {	
		}

		[Browsable(false)]
		public override Font Font {
			get {
				// Resolved on every read, so Font always follows the current FontSize.
				return CRuntimeFont.Instance.GetFont(m_nFontSize);
			}
			set {
			}
		}
	}
}
