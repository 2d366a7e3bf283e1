using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
    //! Un CEditTool avec une selection d'array de points
    public abstract partial class CEditToolArrPt : Control.CImageEditTool
    {
        public CEditToolArrPt(CUndoRedoMng undoMng, ColorSelectedHandler handlerColorSelected)
            :base(undoMng)
        {
            // Callback da selection de couleur
            m_colorSelectedHandler = handlerColorSelected;
            m_colorSelected = null;
            // Position du dernier clique
            m_ptLast = new CLastPoint();
            // Tableau des points a modifier
            m_arrPt = new Point[1024];
            m_nPtCount = 0;
            SetClickPointOut();
        }
        public override void InitTool(CAPImage img)
        {
        }
        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            // Couleur du bouton clique et point de depart
            m_colorSelected = m_colorSelectedHandler.Invoke(nButton == MouseButtons.Right);
            m_ptLast.SetLast(nX, nY);
        }
        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            // On effectue le pointage de couleur
            if (m_nPtCount > 0 && m_colorSelected != null)
            {
                // On donne la nouvelle couleur au pixels du tableau
                for (int i = 0; i < m_nPtCount; i++)
                {
                    if (m_arrPt[i].X >= 0 && m_arrPt[i].Y >= 0 &&
                        m_arrPt[i].X < img.GetSizeX() && m_arrPt[i].Y < img.GetSizeY())
                       img.SetPixel(m_arrPt[i].X, m_arrPt[i].Y, m_colorSelected);
                }
                // Ajoute un undo au undoMng
                AddUndoImage(img);
            }
            // Le tableau n'est plus aktif
            SetClickPointOut();
        }
        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            // On anime le point cliquer
            if (!m_ptLast.IsOutside())
            {
                // Ajoute tout les points de la ligne dans le tableau de points a modifier
                CAddPoint cb = new CAddPoint(m_arrPt);
                CalcPointArray(m_ptLast.GetX(), m_ptLast.GetY(), nX, nY, cb);
                m_nPtCount = cb.GetPointCount();
            }
        }
        public override void OnPixelMouseOut()
        {
            // La souris n'est plus dans l'image... on marque le dernier clique comme outside
            SetClickPointOut();
        }
        public override void OnToolOut(CAPImage img)
        {
        }
        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            // X==-1 et Y==-1 signale qu'on ne veut pas de higtlight
            if (m_nPtCount > 0 && nMouseX >= 0 && nMouseY >= 0)
            {
                for (int i = 0; i < m_nPtCount; i++)
                {
                    if (m_arrPt[i].X == nX && m_arrPt[i].Y == nY)
                        return true;
                }
            }
            return false;
        }
        public override void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY,
                byte r, byte g, byte b, byte f,
                out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            if (m_nPtCount > 0 && m_colorSelected != null
                && nMouseX >= 0 && nMouseY >= 0)
            {
                // X==-1 et Y==-1 signale qu'on ne veut pas de higtlight
                for (int i = 0; i < m_nPtCount; i++)
                {
                    if (m_arrPt[i].X == nX && m_arrPt[i].Y == nY)
                    {
                        // Le pixel doit changer de couleur
                        FCMiscGraph.AlphaBlend(m_colorSelected.r, m_colorSelected.g, m_colorSelected.b, 75,
                                r, g, b,
                                out rNew, out gNew, out bNew);
                        fNew = m_colorSelected.f;
                        return;
                    }
                }
            }
            // Couleur inchangé
            rNew = r;
            gNew = g;
            bNew = b;
            fNew = f;
        }
        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolPencil();
        }
        
        //! Met à jour le tableau a points
        protected abstract void CalcPointArray(int nX1, int nY1, int nX2, int nY2, CAddPoint cb);
        //! Positionne le dernier point cliqué en dehors
        protected void SetClickPointOut()
        {
            m_ptLast.SetOutside();
            m_nPtCount = 0;
            m_colorSelected = null;
        }

        #region Classes utilitaires
        //! Permet d'ajouter des points dans le tableau de points
        protected partial class CAddPoint : FCLineCalculator.IDrawLineCallBack
        {
            private Point[] m_arrPt;
            private int m_nPtCount;
            public CAddPoint(Point[] arrPt)
            {
                m_arrPt = arrPt;
                m_nPtCount = 0;
            }
            public int GetPointCount() { return m_nPtCount; }
            public void AddPoint(int nX, int nY)
            {
                if (m_nPtCount < m_arrPt.Length)
                    m_arrPt[m_nPtCount++] = new Point(nX, nY);
            }
        }
        #endregion

        #region Protected Members
        protected ColorSelectedHandler m_colorSelectedHandler;
        private CAPColor m_colorSelected;
        private CLastPoint m_ptLast;
        protected Point[] m_arrPt;
        protected int m_nPtCount;
        #endregion
    }
}
