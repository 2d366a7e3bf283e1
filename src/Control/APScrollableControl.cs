/*
 * Adds vertical and horizontal scroll bars to this control's parent, just outside its right and
 * bottom edges. Move, Resize and VisibleChanged keep the bars in place and shown or hidden with
 * the control. The bars exist only after InitializeScroll runs while the control has a parent;
 * before that the getters return 0, and ScrollUp/Down/Left/Right and SetScrollV/H do nothing.
 * Derived code sets ranges with SetScrollV/H, reads positions with the getters and hears of
 * changes through ScrollChanged, while the arrow keys move the bars one step.
 */
namespace AltaRex.Control
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class APScrollableControl : System.Windows.Forms.Control
	{
		#region Private Constants
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Private Member Variables
		private bool m_bScrollV;
		private bool m_bScrollH;
		private System.Windows.Forms.VScrollBar scrollV;
		private System.Windows.Forms.HScrollBar scrollH;
		#endregion

		#region Public Properties
		#endregion
		
		#region Protected Properties
		#endregion

		#region Public Methods
		public APScrollableControl()
		{
			m_bScrollV = true;
			m_bScrollH = true;
			// Requis
			InitializeComponent();
		}

		/// <summary>
		/// Each flag chooses whether InitializeScroll creates that bar.
		/// </summary>
		public APScrollableControl(bool bScrollV, bool bScrollH)
		{
			m_bScrollV = bScrollV;
			m_bScrollH = bScrollH;
			// Requis
			InitializeComponent();
		}

		public void InitializeScroll()
		{
			CreateScrollBar();
		}

		protected int GetScrollVValue()
		{
			if (scrollV == null)
				return 0;
			return scrollV.Value;
		}

		protected int GetScrollHValue()
		{
			if (scrollH == null)
				return 0;
			return scrollH.Value;
		}

		public void SetScrollValueV(int nValue)
		{
			SetScrollValueSecure(scrollV, nValue);
		}

		public void SetScrollValueH(int nValue)
		{
			SetScrollValueSecure(scrollH, nValue);
		}

		public void ScrollUp()
		{
			if (scrollV != null && scrollV.Value > scrollV.Minimum)
				SetScrollValueSecure(scrollV, scrollV.Value - 1);
		}

		public void ScrollDown()
		{
			if (scrollV != null && scrollV.Value < scrollV.Maximum)
				SetScrollValueSecure(scrollV, scrollV.Value + 1);
		}

		public void ScrollLeft()
		{
			if (scrollH != null && scrollH.Value > scrollH.Minimum)
				SetScrollValueSecure(scrollH, scrollH.Value - 1);
		}

		public void ScrollRight()
		{
			if (scrollH != null && scrollH.Value < scrollH.Maximum)
				SetScrollValueSecure(scrollH, scrollH.Value + 1);
		}
		#endregion

		#region Protected Methods
		protected void SetScrollV(int nMax, int nView)
		{
			if (scrollV != null)
				SetScroll(nMax, nView, scrollV);
		}

		protected void SetScrollH(int nMax, int nView)
		{
			if (scrollH != null)
				SetScroll(nMax, nView, scrollH);
		}

		/// <summary>
		/// Negative values become 0 and LargeChange is capped at Maximum + 1. E.g. nMax 99 and
		/// nView 20 give a range of 0 to 99 with a 20-unit thumb, so Value can reach 0 to 80.
		/// </summary>
		protected void SetScroll(int nMax, int nView, ScrollBar scroll)
		{
			scroll.Minimum = 0;
			scroll.Maximum = nMax < 0 ? 0 : nMax;
			scroll.LargeChange = nView < 0 ? 0 : (nView > scroll.Maximum + 1 ? scroll.Maximum + 1 : nView);
			scroll.SmallChange = nView < 0 ? 0 : 1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Clamps into the reachable range, Minimum to Maximum + 1 - LargeChange (in the example
		/// above, 90 becomes 80). It writes Value only when it changes and returns whether it did.
		/// scroll must be non-null, so SetScrollValueV/H need that bar to exist.
		/// </summary>
		private bool SetScrollValueSecure(ScrollBar scroll, int nValue)
		{
			bool bResult = false;
			if (nValue < scroll.Minimum)
				nValue = scroll.Minimum;
			if (nValue > scroll.Maximum + 1 - scroll.LargeChange)
				nValue = scroll.Maximum + 1 - scroll.LargeChange;
			bResult = (scroll.Value != nValue);
			if (bResult)
				scroll.Value = nValue;
			return bResult;
		}

		/// <summary>
		/// Place les barres de scroll le long du controle.
		/// </summary>
		private void SetScrollPosition()
		{
			if (scrollV != null)
			{
				// Right and Bottom are in the parent's coordinates, the same space the bars live
				// in, so the bars sit flush against the control.
				scrollV.Location = new Point(Right, Top);
				scrollV.Size = new Size(scrollV.Width, Height);
			}
			if (scrollH != null)
			{
				scrollH.Location = new Point(Left, Bottom);
				scrollH.Size = new Size(Width, scrollH.Height);
			}
		}

		public event EventHandler ScrollChanged;
		/// <summary>
		/// Raised with null event args for either bar, including changes made in code.
		/// </summary>
		private void CallScrollChanged()
		{
			if (ScrollChanged != null)
				ScrollChanged(this, null);
		}
		#endregion

		#region Private Handlers
		private void CreateScrollBar()
		{
			// With no parent there is nowhere to add the bars, so nothing is created and a later
			// call is needed.
			Control parentControl = Parent;
			if (parentControl == null)
				return;
			if (m_bScrollV)
			{
				scrollV = new VScrollBar();
				scrollV.Name = "scrollV";
				scrollV.Visible = Visible;
				scrollV.ValueChanged += new EventHandler(scrollV_ValueChanged);
				parentControl.Controls.Add(scrollV);
			}
			if (m_bScrollH)
			{
				scrollH = new HScrollBar();
				scrollH.Name = "scrollH";
				scrollH.Visible = Visible;
				scrollH.ValueChanged += new EventHandler(scrollH_ValueChanged);
				parentControl.Controls.Add(scrollH);
			}
			SetScrollPosition();
		}

		private void InitializeComponent()
		{
			this.Move += new EventHandler(APScrollableControl_Move);
			this.Resize += new EventHandler(APScrollableControl_Resize);
			VisibleChanged += new EventHandler(APScrollableControl_VisibleChanged);
		}

		private void APScrollableControl_Resize(object sender, System.EventArgs e)
		{
			SetScrollPosition();
		}

		private void APScrollableControl_Move(object sender, System.EventArgs e)
		{
			SetScrollPosition();
		}

		private void scrollV_ValueChanged(object sender, System.EventArgs e)
		{
			CallScrollChanged();
		}

		private void scrollH_ValueChanged(object sender, System.EventArgs e)
		{
			CallScrollChanged();
		}

		private void APScrollableControl_VisibleChanged(object sender, System.EventArgs e)
		{
			if (scrollV != null)
				scrollV.Visible = Visible;
			if (scrollH != null)
				scrollH.Visible = Visible;
		}
		#endregion

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{ 
			// Only key-down messages are handled. The arrow keys are consumed even when there is
			// no bar to move, while keys with modifiers such as Shift+Up don't match and go to the
			// base.
			if (msg.Msg == 0x100)// WM_KEYDOWN
			switch (keyData)
			{
				case Keys.Up:
					ScrollUp();
					return true;
				case Keys.Down:
					ScrollDown();
					return true;
				case Keys.Left:
					ScrollLeft();
					return true;
				case Keys.Right:
					ScrollRight();
					return true;
				default:
				break;
			}
			return base.ProcessCmdKey(ref msg, keyData); 
		}
	}
}
