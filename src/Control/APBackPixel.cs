/*
 * Paints the client area as a grid of square cells, each with a random colour mixed with the
 * parent colour by a percentage that rises with the cell's index. Resize rebuilds the brush grid
 * and Paint draws it. A thread-pool timer started by StartAnim ticks every 100 ms. One tick shows
 * a cell in white, and the next recolours that cell and clears the highlight. Each change repaints
 * only that cell, on the UI thread.
 */
namespace AltaRex.Control
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	public class APBackPixel : System.Windows.Forms.Control
	{
		#region Private Constants
		#endregion

		#region Private Member Variables
		private System.ComponentModel.Container components;
		private System.Threading.Timer m_timer;
		private int m_nPixelSize;
		private Color m_colParent;
		private int m_nPcPixelShade;
		private SSize m_szNbPixel;
		private Brush[] m_arrPixelBrush;
		private Random m_random;
		private readonly object m_lock = new object();
		/// <summary>
		/// Index of the cell currently drawn white, or -1 when none; written by the timer thread
		/// and on resize, and read by Paint.
		/// </summary>
		private int m_nHighlightPixel;
		private bool m_bMouseOver;
		#endregion

		#region Public Properties
		#endregion
		
		#region Protected Properties
		#endregion

		#region Constructor
		public APBackPixel(int nPixelSize, Color colParent, int nPcPixelShade)
		{
			m_nPixelSize = nPixelSize;
			m_colParent = colParent;
			m_nPcPixelShade = nPcPixelShade;
			m_random = new Random();
			m_nHighlightPixel = -1;
			InitializeComponent();
		}
		#endregion

		#region Public Methods
		public void StartAnim()
		{
			if (m_timer != null)
				return;
			// Due at once, then every 100 ms; a call while the timer is running does nothing.
			m_timer = new System.Threading.Timer(new TimerCallback(RunAnim), null, 0, 100);
		}

		public void StopAnim()
		{
			if (m_timer == null)
				return;
			m_timer.Dispose();
			m_timer = null;
		}
		#endregion

		#region Protected Methods
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				StopAnim();
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Skips the tick while there are no cells or the parent isn't the active form. When no
		/// cell is lit, it starts a highlight on 1 tick in 8, or on every tick while the mouse is
		/// over the control.
		/// </summary>
		private void RunAnim(object state)
		{
			int i = -1;
			lock (m_lock)
			{
				if (m_arrPixelBrush == null || m_arrPixelBrush.Length == 0)
					return;
				if (Form.ActiveForm == null || Parent != Form.ActiveForm)
					return;
				if (m_nHighlightPixel == -1)
				{
					if (m_random.Next(8) == 1 || m_bMouseOver)
					{
						m_nHighlightPixel = m_random.Next(m_arrPixelBrush.Length);
						i = m_nHighlightPixel;
					}
				}
				else
				{
					// Ending a highlight gives the cell a new random colour at its usual shade.
					m_arrPixelBrush[m_nHighlightPixel].Dispose();
					m_arrPixelBrush[m_nHighlightPixel] = new SolidBrush(MakePixelColor(GetPcShadeFromPixelY(m_nHighlightPixel, m_arrPixelBrush.Length)));
					i = m_nHighlightPixel;
					m_nHighlightPixel = -1;
				}
			}
			// This runs on a thread-pool thread, so the repaint goes through BeginInvoke, which
			// needs the control's handle to be created.
			if (i != -1 && Created)
				this.BeginInvoke(new DInvalidatePixel(InvalidatePixel), new object[] { i });
		}

		private void InvalidatePixel(int iPixel)
		{
			Rectangle rect = GetPixelRectFromIndex(iPixel);
			Invalidate(rect);
		}

		private Brush[] CreateBrushArray(Size szControl, out SSize szNbPixel)
		{
			// Leftover pixels are not covered: a width of 100 with 8-pixel cells gives 12 columns.
			szNbPixel = new SSize(szControl.Width / m_nPixelSize, szControl.Height / m_nPixelSize);
			Brush[] arrPixelBrush = new Brush[szNbPixel.m_nSizeX * szNbPixel.m_nSizeY];
			for (int i = 0; i < arrPixelBrush.Length; i++)
				arrPixelBrush[i] = new SolidBrush(MakePixelColor(GetPcShadeFromPixelY(i, arrPixelBrush.Length)));
			return arrPixelBrush;
		}

		private byte GetPcShadeFromPixelY(int n, int nMax)
		{
			// E.g. with shade 40 and 100 cells, cell 0 gives 60 and cell 30 gives 90, while cell
			// 50 gives 110 and is capped at 100.
			return (byte)Math.Min(100 - m_nPcPixelShade + n * 100 / nMax, 100);
		}

		private Color MakePixelColor(byte nPc)
		{
			byte r, g, b;
			FCMiscGraph.AlphaBlend((byte)m_random.Next(60, 255), (byte)m_random.Next(60, 255),
				(byte)m_random.Next(60, 255), nPc, m_colParent.R,m_colParent.G, m_colParent.B, out r,out g, out b);
			return Color.FromArgb(r, g, b);
		}

		private Rectangle GetPixelRectFromIndex(int iPixel)
		{
			// Cells are numbered row by row: with 10 columns and 8-pixel cells, index 23 is column
			// 3, row 2, at (24, 16).
			return new Rectangle((iPixel % m_szNbPixel.m_nSizeX) * m_nPixelSize, (iPixel / m_szNbPixel.m_nSizeX) * m_nPixelSize, m_nPixelSize, m_nPixelSize);
		}
		#endregion

		#region Private Handlers
		private void InitializeComponent()
		{
			Resize += new EventHandler(APBackPixel_Resize);
			Paint += new PaintEventHandler(APBackPixel_Paint);
			MouseLeave += new EventHandler(APBackPixel_MouseLeave);
			MouseEnter += new EventHandler(APBackPixel_MouseEnter);
		}

		private void APBackPixel_Resize(object sender, System.EventArgs e)
		{
			lock (m_lock)
			{
				if (m_arrPixelBrush != null)
					foreach (Brush brush in m_arrPixelBrush)
						brush.Dispose();
				m_arrPixelBrush = CreateBrushArray(ClientSize, out m_szNbPixel);
				m_nHighlightPixel = -1;
			}
		}

		private void APBackPixel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawPixel(e.Graphics);
		}
		#endregion
		
		#region Donn閑s membres
		private delegate void DInvalidatePixel(int iPixel);
		#endregion

		protected void DrawPixel(Graphics graph)
		{
			if (m_arrPixelBrush == null)
				return;
			for (int i = 0; i < m_arrPixelBrush.Length; i++)
			{
				Rectangle rect = GetPixelRectFromIndex(i);
				graph.FillRectangle(i == m_nHighlightPixel ? Brushes.White : m_arrPixelBrush[i], rect);
			}
		}

		private void APBackPixel_MouseEnter(object sender, System.EventArgs e)
		{
			m_bMouseOver = true;
		}

		private void APBackPixel_MouseLeave(object sender, System.EventArgs e)
		{
			m_bMouseOver = false;
		}
	}
}
