/*
 * Base window for help screens, supplying the shared icon and a fixed background color.
 */
using System.Drawing;

using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AltaRex.Help
{
	/// <summary>
	/// Summary description for CBaseHelpForm.
	/// </summary>
	public class CBaseHelpForm : System.Windows.Forms.Form
	{
		public CBaseHelpForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CBaseHelpForm));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(192, 166);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CBaseHelpForm";
		}

		#region	COLOR

		private static Color COLOR_BASEFORM = Color.FromArgb( 100, 180, 210 );

		/// <summary>
		/// The getter always returns the constant, so assigned values never change what BackColor
		/// reports.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return COLOR_BASEFORM;
			}
			set
			{
				base.BackColor = value;
			}
		}


		#endregion
	}
}
