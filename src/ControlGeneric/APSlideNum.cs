/*
 * A small vertical drag control that adjusts an integer. Pressing records the click point.
 * Dragging up adds one unit per MoveScale pixels, clamped to [MinSlideValue, MaxSlideValue]. While
 * dragging, ValueSlided reports the preview value and the button image is shifted. On release, the
 * adjustment is added to the stored value, both events fire, and both points are reset to
 * undefined.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex.ControlGeneric
{
	public class APSlideNum : System.Windows.Forms.UserControl
	{
		public delegate void ValueChangeHandler(int nValue);
		[Category("Data"), Browsable(true)] 
		public event ValueChangeHandler ValueChanged ;

		[Browsable(true), Category("Data")]
		public event ValueChangeHandler ValueSlided;


		/// <summary>
		/// Min and max both start at 0, so dragging changes nothing until a range is set.
		/// </summary>
		int m_nMinSlideValue;
		int m_nMaxSlideValue;
		int m_nMoveScale;

		int m_nValue;

		SPoint m_ptClickPos;
		SPoint m_ptMousePos;

		public APSlideNum()
		{
			m_nMinSlideValue = 0;
			m_nMaxSlideValue = 0;
			m_nMoveScale = 1;

			m_nValue = 0;

			m_ptClickPos.SetUndef();
			m_ptMousePos.SetUndef();
			InitializeComponent();
			InitializeComponentCustom();
		}

		public int GetValue()
		{
			return m_nValue;
		}

		/// <summary>
		/// SetValue neither clamps nor invalidates; it only stores the value and raises
		/// ValueChanged.
		/// </summary>
		public void SetValue(int n)
		{
			m_nValue = n;
			CallValueChanged();
		}

		private int GetValueMouseAjust()
		{
			// check if the mouse is pressed
			if(m_ptClickPos.IsUndef() || m_ptMousePos.IsUndef())
				return 0;

			// A cursor more than 50 pixels beyond the left or right edge cancels the adjustment,
			// so releasing there commits no change.
			if(m_ptMousePos.m_nX < -50 || m_ptMousePos.m_nX > 50 + this.Width)
				return 0;	

			// calculate change
			int nValueChange = (m_ptClickPos.m_nY - m_ptMousePos.m_nY) / m_nMoveScale;
			
			// check range
			if((m_nValue + nValueChange) < m_nMinSlideValue)
				nValueChange = m_nMinSlideValue - m_nValue;

			if((m_nValue + nValueChange) > m_nMaxSlideValue)
				nValueChange = m_nMaxSlideValue - m_nValue;
			
			return nValueChange;
		}

		private int GetImgButtonPos()
		{
			// The value change is negated so a rising value moves the button image up. It is then
			// clamped to offsets -8..7 pixels.
			int nButtonPos = -GetValueMouseAjust();

			int nImgNum = 16;
			if(nButtonPos < - nImgNum/2)
			{
				nButtonPos = -nImgNum/2;
			}
			if(nButtonPos > nImgNum/2 - 1)
			{
				nButtonPos = nImgNum/2 - 1;
			}

			return nButtonPos;
		}

		private void CallValueChanged()
		{
			if(this.ValueChanged != null)
				ValueChanged(this.m_nValue);
		}

		private void CallValueSlided(int nValue)
		{
			if(this.ValueSlided != null)
				ValueSlided(nValue);
		}


		private void InitializeComponentCustom()
		{
			// Opaque suppresses background erasing; Paint covers the area with the background
			// image instead.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
		}

		private void InitializeComponent()
		{ 
			this.Name = "APSlideNum";
			this.Size = new System.Drawing.Size(13, 24);
			this.MouseUp+=new MouseEventHandler(this.APSlideNum_MouseUp);
			this.Paint+=new PaintEventHandler(this.APSlideNum_Paint);
			this.MouseMove+=new MouseEventHandler(this.APSlideNum_MouseMove);
			this.MouseDown+=new MouseEventHandler(this.APSlideNum_MouseDown);
		}
		

		#region Properties
		[Category("Behavior")] 
		[Browsable(true)]
		[Description("Min Slide Value")]
		public int MinSlideValue
		{
			get { return m_nMinSlideValue; }
			set { m_nMinSlideValue = value; }
		}

		[Category("Behavior")] 
		[Browsable(true)]
		[Description("Max Slide Value")]
		public int MaxSlideValue
		{
			get { return m_nMaxSlideValue; }
			set { m_nMaxSlideValue = value; }
		}

		[Category("Behavior")] 
		[Browsable(true)]
		[Description("Move Scale : 1 value = X pixels")]
		public int MoveScale
		{
			get { return m_nMoveScale; }
			// Non-positive scales become 1, so the division in GetValueMouseAjust never divides by
			// zero.
			set { m_nMoveScale = (value > 0)?value:1; }
		}
		#endregion

		private void APSlideNum_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw graphs
			e.Graphics.DrawImageUnscaled(CImgResource.Instance.GetImgSlideBack(), 0, 0);
			e.Graphics.DrawImageUnscaled(CImgResource.Instance.GetImgSlideButton(),0, GetImgButtonPos());
		}

		#region mouse handling
		/// <summary>
		/// Only the click point is recorded; the mouse point stays undefined until a move, so a
		/// click without dragging commits no change.
		/// </summary>
		private void APSlideNum_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// record position
			m_ptClickPos.m_nX = e.X; m_ptClickPos.m_nY = e.Y;
		}

		private void APSlideNum_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// calculate and record value
			m_nValue += GetValueMouseAjust();

			CallValueSlided(m_nValue);
			CallValueChanged();

			// reset pos
			m_ptClickPos.SetUndef();
			m_ptMousePos.SetUndef();
		
			this.Invalidate();

		}

		private void APSlideNum_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(m_ptClickPos.IsUndef() == false)
			{
				m_ptMousePos.m_nX = e.X;
				m_ptMousePos.m_nY = e.Y;
				// During a drag the value is only reported, not stored; m_nValue changes only on
				// MouseUp.
				CallValueSlided(m_nValue + GetValueMouseAjust());
				this.Invalidate();
			}
		}
		#endregion
	}
}
