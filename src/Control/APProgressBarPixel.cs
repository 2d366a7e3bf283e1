/*
 * Draws a progress bar as a grid of square pixels in random colours, filling as many of them as
 * the current value's share of the maximum allows. A thread-pool timer drives the animation: each
 * tick it asks the UI thread to repaint, gives the last flashed pixel a new colour, may choose a
 * new pixel to flash white, and moves the border's brightness one step. Paint then reads that
 * shared state to draw the pixels first and the border on top. StartAnim and StopAnim create and
 * dispose the timer, and the mouse-over flag makes a flash happen on every tick.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
	/// Description résumée de APProgressBarPixel.
	/// </summary>
	public partial class APProgressBarPixel : System.Windows.Forms.UserControl
	{
		#region Constante

			/// <summary>
			/// Side length of one square pixel in client units; grid coordinates are multiplied by
			/// it to get drawing positions.
			/// </summary>
			private const int PIX_SZ = 6;

		#endregion

		#region Attributes

		/// <summary>
		/// Null while the bar is not animating; StartAnim and StopAnim use null as the running
		/// flag.
		/// </summary>
		private System.Threading.Timer	m_timer;
		private System.Random			m_random = new Random();
		private System.Drawing.Rectangle	m_rectPixel;
		/// <summary>
		/// Grid coordinates of each pixel in fill order; index i here and in m_arrBrushPixel
		/// describe the same pixel.
		/// </summary>
		private SPoint[]				m_arrPointPixel;
		private System.Drawing.Brush[]	m_arrBrushPixel;
		private int						m_nValueMax;
		private int						m_nValue;
		private System.Drawing.Color	m_colBorder;
		/// <summary>
		/// Step added to the border's red and green channels on each tick; its sign flips at the
		/// bounds 60 and 255.
		/// </summary>
		private int						m_nColorBorderDir;
		/// <summary>
		/// Index of the pixel drawn white on the next paint, or -1 when no pixel is flashing.
		/// </summary>
		private int						m_nHighLigthPixel;
		private bool					m_bMouseOver;

		#endregion

		/// <summary>
		/// Lets Invalidate be passed to BeginInvoke from the timer thread.
		/// </summary>
		private delegate void DInvalidate();

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor / Destructor

		public APProgressBarPixel()
		{
			m_arrPointPixel		= null;
			m_arrBrushPixel		= null;
			m_nValueMax			= 0;
			m_nValue			= 0;
			// Red starts at the lower bound 60 and the step starts positive, so the first tick
			// makes the border brighter.
			m_colBorder			= System.Drawing.Color.FromArgb( 60, 0, 255 );
			m_nColorBorderDir	= 10;
			m_nHighLigthPixel	= -1;
			m_bMouseOver		= false;

			// Cet appel est requis par le concepteur.
			InitializeComponent();

			InitializeComponentCustom();
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				StopAnim();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Initialization

		/// <summary>
		/// Initialisation de tous les composants.
		/// </summary>
		private void InitializeComponentCustom()
		{			
			// Double buffering with all painting done in WM_PAINT keeps ten repaints a second from
			// flickering.
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer | 
					 System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, 
					 true);
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "APProgressBarPixel";
			this.Load += new System.EventHandler(this.APProgressBarPixel_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APProgressBarPixel_Paint);
			this.MouseEnter += new System.EventHandler(this.APProgressBarPixel_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.APProgressBarPixel_MouseLeave);
		}

		#endregion

		#region ProcessUIEvent

		private void APProgressBarPixel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The border is drawn after the pixels so that it covers any pixel touching the edge.
			Draw_PixelBar( e.Graphics );
			Draw_Border( e.Graphics );
		}

		/// <summary>
		/// The pixels fill the area inside the 3-unit border, column after column from the left.
		/// </summary>
		private void APProgressBarPixel_Load(object sender, System.EventArgs e)
		{
			m_rectPixel = new System.Drawing.Rectangle( 3, 3, this.Width - 6, this.Height - 6 );
			SSize szView = GetViewPixel();
			m_arrPointPixel = new SPoint[ szView.m_nSizeX * szView.m_nSizeY ];
			for( int i = 0; i < m_arrPointPixel.Length; i ++ )
				m_arrPointPixel[i] = new SPoint( i / szView.m_nSizeY, i % szView.m_nSizeY );
			m_arrBrushPixel = InitColorPixel( m_arrPointPixel.Length );
		}

		#endregion

		#region Public

		public int GetValueMax()
		{
			return m_nValueMax;
		}

		public int GetValue()
		{
			return m_nValue;
		}

		/// <summary>
		/// Nothing is repainted here, so a new maximum appears on the next repaint.
		/// </summary>
		public void SetValueMax( int nMax )
		{
			m_nValueMax = nMax;
		}

		public void SetValue( int nValue )
		{
			m_nValue = nValue;
			this.Invalidate();
		}

		public void SetValueInc()
		{
			m_nValue ++;
			this.Invalidate();
		}

		public void StartAnim()
		{
			if( m_timer != null )			
				return;			

			// A due time of 0 gives a first tick at once, followed by one every 100 ms on a
			// thread-pool thread.
			m_timer = new System.Threading.Timer( new System.Threading.TimerCallback( RunAnim ), null, 0, 100 );
		}

		public void StopAnim()
		{
			if( m_timer == null )			
				return;			

			m_timer.Dispose();
			m_timer = null;
		}

		#endregion

		#region Private

		private void RunAnim( object state )
		{
			// This callback runs off the UI thread, so the repaint is queued on the UI thread
			// without waiting for it.
			this.BeginInvoke( new DInvalidate( this.Invalidate ) );
			
			// Gives the pixel that just flashed a fresh random colour, so it comes back changed
			// after the flash.
			if( m_nHighLigthPixel != -1 )
			{
				m_arrBrushPixel[m_nHighLigthPixel].Dispose();
				m_arrBrushPixel[m_nHighLigthPixel] = new SolidBrush( MakePixelColor() );
				m_nHighLigthPixel = -1;
			}

			// A new flash is picked on about one tick in four, and on every tick while the mouse
			// is over the bar.
			if( ( m_random.Next( 0, 4 ) == 1 ||
				m_bMouseOver ) && m_arrBrushPixel.Length > 0 )
				m_nHighLigthPixel = m_random.Next( 0, m_arrBrushPixel.Length );

			// Example: with red at 250 and a step of +10 the sum is 260, which is clamped to 255
			// and reverses the step. Red then falls by 10 each tick until it is clamped at 60.
			int nColorBorder = m_colBorder.R + m_nColorBorderDir;
			if( nColorBorder >= 255 )
			{
				nColorBorder = 255;
				m_nColorBorderDir = -10;
			}
			if( nColorBorder <= 60 )
			{
				nColorBorder = 60;
				m_nColorBorderDir = 10;
			}
			m_colBorder = System.Drawing.Color.FromArgb( (byte)nColorBorder, (byte)nColorBorder, 255 );
		}

		private int GetPcPixel()
		{
			// Example: value 5, maximum 20 and 100 pixels give 500/20 = 25 lit pixels. With a
			// maximum of 0 the divisor becomes the pixel count, so the value itself is the number
			// of lit pixels.
			int nPc = ( m_nValue * m_arrPointPixel.Length ) / ( m_nValueMax == 0 ? m_arrPointPixel.Length : m_nValueMax );
			// Clamps the result to 0 through the pixel count, so a negative value or one above the
			// maximum stays inside the arrays.
			nPc = Math.Max( Math.Min( nPc, m_arrPointPixel.Length ), 0);
			return nPc;
		}

		private SSize GetViewPixel()
		{
			// Whole pixels that fit across and down; for example a 100×20 area gives 16×3.
			return new SSize( m_rectPixel.Width / PIX_SZ, m_rectPixel.Height / PIX_SZ );
		}

		private System.Drawing.Rectangle GetPixelRect( int iPixel )
		{
			// Example: grid point (3,2) maps to a 6×6 square at an offset of (18,12) from the
			// area's top-left corner.
			return new System.Drawing.Rectangle( m_rectPixel.Left + ( m_arrPointPixel[ iPixel ].m_nX * PIX_SZ ), m_rectPixel.Top + ( m_arrPointPixel[ iPixel ].m_nY * PIX_SZ ), PIX_SZ, PIX_SZ );
		}

		private System.Drawing.Brush GetPixelBrush( int iPixel )
		{
			if( iPixel == m_nHighLigthPixel )
				return System.Drawing.Brushes.White;

			return m_arrBrushPixel[ iPixel ];
		}

		private System.Drawing.Brush[] InitColorPixel( int nLength )
		{
			System.Drawing.Brush[] arrColPixel = new System.Drawing.Brush[ nLength ];

			for( int i = 0; i < arrColPixel.Length; i ++ )			
				arrColPixel[i] = new SolidBrush( MakePixelColor() );				

			return arrColPixel;
		}

		private System.Drawing.Color MakePixelColor()
		{
			// Random.Next excludes its upper bound, so each channel lies between 60 and 254 and no
			// pixel is close to the black background.
			return System.Drawing.Color.FromArgb( (byte)m_random.Next( 60, 255 ), (byte)m_random.Next( 60, 255 ), (byte)m_random.Next( 60, 255 ) );
		}
		
		#endregion

		#region Real Time Scroll

		private void Draw_PixelBar( Graphics graph )
		{
			// Only the first nPcPixels entries are drawn, so the order of m_arrPointPixel sets the
			// order in which the bar fills.
			int nPcPixels = GetPcPixel();
			for( int i = 0; i < nPcPixels; i ++ )					
				graph.FillRectangle( GetPixelBrush( i ), GetPixelRect( i ) );
		}

		private void Draw_Border( System.Drawing.Graphics graph )
		{	
			// A 3-unit pen centred on a rectangle starting at (1,1) and Width-3 wide keeps the
			// whole stroke inside the client area.
			using( System.Drawing.Pen pen = new System.Drawing.Pen( m_colBorder, 3 ) )
				graph.DrawRectangle( pen, 1, 1, this.Width - 3, this.Height - 3 ); 
		}

		#endregion

		/// <summary>
		/// La souris entre dans la zone
		/// </summary>
		private void APProgressBarPixel_MouseEnter(object sender, System.EventArgs e)
		{
			// The timer thread reads this flag in RunAnim to decide whether to flash on every
			// tick.
			m_bMouseOver = true;
		}

		/// <summary>
		/// La souris quitte la zone
		/// </summary>
		private void APProgressBarPixel_MouseLeave(object sender, System.EventArgs e)
		{
			m_bMouseOver = false;
		}

	}
}
