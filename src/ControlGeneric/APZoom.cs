using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using AltaRex.Win32;

namespace AltaRex.ControlGeneric
{
	using Control = System.Windows.Forms.Control;

	//===============================================================
	/// <summary>
	/// Représente le contrôle zoom
	/// </summary>
	//===============================================================
	public partial class APZoom : System.Windows.Forms.UserControl
	{
        private delegate void DInvalidate();
        //---------------------- Variables ------------------------
        // Contrôle contenu dans la vue zoom
        private Control m_ctrlZoom;
        // Bitmap du contrôle à zoomer
        private IntPtr m_hBitmap;
        private SSize m_szBitmap;
        // Le zoom à appliquer
        private int m_nZoom;
        // La rectangle contenu dans la vue zoom
        private Rectangle m_rectView;
        // La position de la souris
        private Point m_ptMouseView;
        //Thread pour l'actualisation de la vue zoom
        private Thread m_thread;
        private bool m_bThreadRun;
        // Contrat designer
        private System.ComponentModel.Container components = null;
		//-------------------- Constructeurs ----------------------
		public APZoom()
		{
            // Bitmap du contrôle
            m_ctrlZoom = null;
            m_hBitmap = IntPtr.Zero;
            //Zoom par défaut
            m_nZoom = 1;
            //Thread
            m_thread = null;
			InitializeComponent();
			InitializeComponentCustom();
		}
		//---------------- Méthodes Publiques ---------------------
        /// <summary>
        /// Diminue le niveau du zoom de 1
        /// </summary>
        public void ZoomOut()
        {
            if (m_nZoom > 1)
                m_nZoom--;
        }
        /// <summary>
        /// Augmente le niveau du zoom de 1
        /// </summary>
        public void ZoomIn()
        {
            // Limite le zoom a 8
            if (m_nZoom < 8)
                m_nZoom++;
        }
        /// <summary>
        /// Crée le bitmap du contrôle zoomé
        /// </summary>
        /// <param name="ctrlZoom">Contrôle à zoomer</param>
        public void SetCtrlZoom(Control ctrlZoom)
        {
            lock(this)
            {
                m_ctrlZoom = ctrlZoom;
                DeleteHBitmap();
                CreateHBitmap(ctrlZoom);
            }
        }
		//------------------- Méthodes Privées --------------------
        /// <summary>
        /// Crée le bitmap GDI compatible avec le contrôle à zoomer
        /// </summary>
        /// <param name="ctrlZoom">Contrôle à zoomer</param>
        private void CreateHBitmap(Control ctrlZoom)
        {
            m_szBitmap = new SSize(ctrlZoom.Width, ctrlZoom.Height);
            IntPtr hdc = User32.GetDC(ctrlZoom.Handle);
            if (hdc != IntPtr.Zero)
            {
                m_hBitmap = Gdi32.CreateCompatibleBitmap(hdc, m_szBitmap.m_nSizeX, m_szBitmap.m_nSizeY);
                User32.ReleaseDC(ctrlZoom.Handle, hdc);
            }
        }
        /// <summary>
        /// Supprime les ressources GDI du du bitmap
        /// </summary>
        private void DeleteHBitmap()
        {
            if (m_hBitmap != IntPtr.Zero)
            {
                Gdi32.DeleteObject(m_hBitmap);
                m_hBitmap = IntPtr.Zero;
            }
        }
        //-------------------- Gestion thread ---------------------
        /// <summary>
        /// Démarre le thread pour l'actualisation
        /// </summary>
        public void StartUpdateThread()
        {
            if (m_thread != null)
                return;
            m_thread = new Thread(new ThreadStart(RunUpdate));
            m_bThreadRun = true;
            m_thread.Start();
        }
        /// <summary>
        /// Arrête le thread pour l'actualisation
        /// </summary>
        public void StopUpdateThread()
        {
            if (m_thread == null)
                return;
            m_bThreadRun = false;
            while (m_thread.IsAlive)
            {
                Thread.Sleep(100);
            }
            m_thread = null;
        }
        /// <summary>
        /// Effectue l'actualisation
        /// </summary>
        private void RunUpdate()
        {
            while (m_bThreadRun)
            {
                if (m_ctrlZoom != null && m_hBitmap != IntPtr.Zero)
                {
                    lock(this)
                    {
                        m_ptMouseView = GetMousePos(m_ctrlZoom);
                        m_rectView = CalcRectView(m_ctrlZoom, m_ptMouseView, m_nZoom);
                        PasteCtrlToBitmap(m_ctrlZoom, m_hBitmap, m_szBitmap);
                    }
                    // Actualise l'image
                    BeginInvoke(new DInvalidate(Invalidate));
                }
                Thread.Sleep(250);
            }
        }
        /// <summary>
        /// Récupère la position de la souris
        /// </summary>
        /// <param name="ctrl">Contrôle ciblé</param>
        /// <returns>Position de la souris</returns>
        private Point GetMousePos(Control ctrl)
        {
            Point pt = ctrl.PointToClient(Control.MousePosition);
            if (!ctrl.ClientRectangle.Contains(pt))
                return m_ptMouseView;
            return pt;
        }
        /// <summary>
        /// Crée la portion d'image à zoomer
        /// </summary>
        /// <param name="ctrl">Contrôle ciblé</param>
        /// <param name="ptView">Position de la vue</param>
        /// <param name="nZoom">zoom appllqué</param>
        /// <returns>Rectangle de la vue</returns>
        private Rectangle CalcRectView(Control ctrl, Point ptView, int nZoom)
        {
            Size szView = new Size(Width / nZoom, Height / nZoom);
            Point ptMin = new Point(ptView.X - szView.Width / 2, ptView.Y - szView.Height / 2);
            if (ptMin.X < 0)
                ptMin.X = 0;
            if (ptMin.Y < 0)
                ptMin.Y = 0;
            Point ptMax = new Point(ptMin.X + szView.Width, ptMin.Y + szView.Height);
            if (ptMax.X >= ctrl.Width)
            {
                ptMax.X = ctrl.Width - 1;
                ptMin.X = ptMax.X - szView.Width;
            }
            if (ptMax.Y >= ctrl.Height)
            {
                ptMax.Y = ctrl.Height - 1;
                ptMin.Y = ptMax.Y - szView.Height;
            }
            return new Rectangle(ptMin, szView);
        }
        /// <summary>
        /// Copie le contrôle dans le bitmap
        /// </summary>
        /// <param name="ctrl">Contrôle ciblé</param>
        /// <param name="hBitmap">Bitmap de destination</param>
        /// <param name="szBitmap">Taille du bitmap</param>
        private void PasteCtrlToBitmap(Control ctrl, IntPtr hBitmap, SSize szBitmap)
        {
            IntPtr hdc = User32.GetDC(ctrl.Handle);
            if (hdc != IntPtr.Zero)
            {
                IntPtr hdcMem = Gdi32.CreateCompatibleDC(hdc);
                if (hdcMem != IntPtr.Zero)
                {
                    IntPtr hBitmapOld = Gdi32.SelectObject(hdcMem, hBitmap);
                    Gdi32.BitBlt(hdcMem, 0, 0, szBitmap.m_nSizeX, szBitmap.m_nSizeY,
                        hdc, 0, 0, (uint)Gdi32.TernaryRasterOperations.SRCCOPY);
                    Gdi32.SelectObject(hdcMem, hBitmapOld);
                    Gdi32.DeleteDC(hdcMem);
                }
                User32.ReleaseDC(ctrl.Handle, hdc);
            }
        }
		/// <summary>
		/// Nettoyer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
            {
                lock (this)
                {
                    // Supprimer le bimap existant
                    DeleteHBitmap();
                }
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponentCustom()
		{
            // Dessin entièrement géré par le contrôle
            SetStyle(
                ControlStyles.Opaque |
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint, true);
		}
		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "APZoom";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.APZoom_Paint);
		}
		#endregion
        private void APZoom_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            lock(this)
            {
                if (m_hBitmap == IntPtr.Zero)
                {
                    // Affichage simple
                    e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width -1, Height -1);
                    return;
                }
                // Affichage du bitmap en locking sur ce control
                IntPtr hdc = e.Graphics.GetHdc();
                if (hdc != IntPtr.Zero)
                {
                    IntPtr hdcMem = Gdi32.CreateCompatibleDC(hdc);
                    if (hdcMem != IntPtr.Zero)
                    {
                        IntPtr hBitmapOld = Gdi32.SelectObject(hdcMem, m_hBitmap);
                        Gdi32.StretchBlt(hdc, 0, 0, Width, Height,
                            hdcMem, m_rectView.Left, m_rectView.Top, m_rectView.Width, m_rectView.Height,
                            Gdi32.TernaryRasterOperations.SRCCOPY);
                        Gdi32.SelectObject(hdcMem, hBitmapOld);
                        Gdi32.DeleteDC(hdcMem);
                    }
                    e.Graphics.ReleaseHdc(hdc);
                }
            }
        }
	}
}
