/*
 * A text box with fixed font and colours that can limit its text to digits, or to ASCII letters,
 * digits and space. Typed keys are rejected in KeyPress. TextChanged then strips any disallowed
 * characters that arrive by other routes, such as pasting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex.Control
{
	[ToolboxBitmap(typeof(APTextBox))]
	public class APTextBox : System.Windows.Forms.TextBox
	{
		public enum EFilter
		{
			NOFILTER,
			NUMERIC_ONLY,
			KEYCODE_ONLY
		}

		private EFilter m_filterText;


		public APTextBox()
		{
			this.m_filterText = EFilter.NOFILTER;
			InitializeComponent();
			InitializeComponentCustom();
		}


		#region auto generated code
		private void InitializeComponent()
		{
			base.BackColor = Color.FromArgb(101, 180, 255);
			this.BorderStyle = BorderStyle.FixedSingle;
			base.ForeColor = Color.White;

			this.KeyPress += new KeyPressEventHandler(this.APTextBox_KeyPress);
			this.TextChanged += new EventHandler(this.APTextBox_TextChanged);
		}
		private void InitializeComponentCustom(){}
		#endregion

		#region logic functions
		private void APTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// check if it is valid type
			if(IsValideString(this.Text) == false)
			{
				// remove invalid chars
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i=0; i<this.Text.Length; i++ )
				{
					char c = this.Text[i];
					if(IsValideChar(c) == true)
						sb.Append(c);
				}
				// Assigning Text raises TextChanged again, but the cleaned string passes
				// IsValideString, so the handler does not recurse a second time.
				this.Text = sb.ToString();
			}			
		}

		private void APTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// backspace
			if(e.KeyChar == 8)
				return;
			
			// ctrl + v
			if(e.KeyChar == 22)
				return;
		 
			// if valide char, set not handled
			e.Handled = (IsValideChar(e.KeyChar) == false);
		}

		private bool IsValideChar(char c)
		{
			switch(this.m_filterText)
			{
				case EFilter.NUMERIC_ONLY:
					return ('0' <= c && c <= '9');				
				case EFilter.KEYCODE_ONLY:
					// Only ASCII ranges count, so 'é', '-' or a tab are rejected.
					return('0' <= c && c <= '9' || 'a' <= c && c <= 'z' || 'A' <= c && c <= 'Z' || c == ' ');
			}

			// no filter
			return true;
		}

		private bool IsValideString(string s)
		{
			for (int i=0; i<s.Length; i++ )
			{
				if(IsValideChar(s[i]) == false)
					return false;
			}

			return true;
		}
		#endregion

	
		#region Properties
		[Browsable(false)]
		public override Font Font
		{
			set 
			{ 
				// prevent change font
			}
			get 
			{ 
				return base.Font;
			}
		}

		[Browsable(false)]
		public override Color BackColor
		{
			set 
			{ 
				// prevent change
			}
			get 
			{ 
				return base.BackColor;
			}
		}

		[Browsable(false)]
		public override Color ForeColor
		{
			set 
			{ 
				// prevent change
			}
			get 
			{ 
				return base.ForeColor;
			}
		}

		[Browsable(true)]
		[Category("Behavior")]
		public EFilter TextFilter
		{
			// Changing the filter does not clean the current text; it applies on the next key
			// press or text change.
			set 
			{ 
				m_filterText = value;
			}
			get 
			{ 
				return m_filterText;
			}
		}
		#endregion
	}
}
