/*
 * A circle drawing tool: mouse down stores the centre and the colour of the pressed button, each
 * move sets the radius to the integer distance from FCMiscGraph.Pythagorean, and mouse up paints
 * every pixel of the bounding box that IsPixelInCircleFill accepts, then records an undo. While
 * dragging, GetPixelColor previews the same pixels blended at 75, and the info bar shows the
 * radius. The base class's shape tests return false, so subclasses choose the shape;
 * CEditToolCircleFrame keeps pixels whose distance equals the radius, giving an outline.
 */
using System.Windows.Forms;

namespace AltaRex
{
    //! Permet de tracer un cercle dessiné par le contour (non remplie)
    public partial class CEditToolCircle : Control.CImageEditTool
    {
        public CEditToolCircle(CUndoRedoMng undoMng, ColorSelectedHandler handlerColorSelected)
            : base(undoMng)
        {
            m_colorSelectedHandler = handlerColorSelected;
            m_colorSelected = null;
            // No centre yet, so move, up and the preview do nothing until a mouse down sets one.
            m_ptClick.SetUndef();
            m_nRadius = -1;
        }
        public override Cursor GetCursor()
        {
            return CImgResource.Instance.GetCursorToolPencil();
        }
        public override void InitTool(CAPImage img)
        {
        }
        public override void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img)
        {
            // Le centre du cercle et la couleur du bouton clique
            m_colorSelected = m_colorSelectedHandler.Invoke(nButton == MouseButtons.Right);
            m_ptClick = new SPoint(nX, nY);
            // Zero means "clicked but not moved"; mouse up ignores it, so a plain click paints
            // nothing.
            m_nRadius = 0;
        }
        public override void OnPixelMouseMove(int nX, int nY, CAPImage img)
        {
            if (!m_ptClick.IsUndef())
                m_nRadius = FCMiscGraph.Pythagorean(m_ptClick.m_nX, m_ptClick.m_nY, nX, nY);
            else
                m_nRadius = -1;
        }
        public override void OnPixelMouseOut()
        {
            // Clearing the centre cancels the drag, so a later mouse up paints nothing and records
            // no undo.
            m_ptClick.SetUndef();	// Annule le mode
        }
        public override void OnPixelMouseUp(int nX, int nY, CAPImage img)
        {
            if (!m_ptClick.IsUndef() && m_nRadius > 0)
            {
                if (m_colorSelected != null)
                {
                    int nXBound1 = m_ptClick.m_nX - m_nRadius;
                    int nYBound1 = m_ptClick.m_nY - m_nRadius;
                    // On dessine
                    int nXBoundMin;
                    int nYBoundMin;
                    int nXBoundMax;
                    int nYBoundMax;
                    // The box spans 2r+2 pixels from centre minus r; for centre (10,10) and r=3 it
                    // starts at (7,7) and is 8 wide. The loop adds these bounds to nXBound1 and
                    // nYBound1, so it treats them as offsets inside the box.
                    FCMiscGraph.GetDrawBound(nXBound1, nYBound1, m_nRadius * 2 + 2, m_nRadius * 2 + 2, img.GetSizeX(), img.GetSizeY(),
                        out nXBoundMin, out nYBoundMin, out nXBoundMax, out nYBoundMax);
                    for (int y = nYBoundMin; y < nYBoundMax; y++)
                    {
                        for (int x = nXBoundMin; x < nXBoundMax; x++)
                        {
                            if (IsPixelInCircleFill(nXBound1 + x, nYBound1 + y, m_ptClick.m_nX, m_ptClick.m_nY))
                                img.SetPixel(nXBound1 + x, nYBound1 + y, m_colorSelected);
                        }
                    }
                    // The undo is recorded only when pixels were actually painted with a colour.
                    AddUndoImage(img);
                }
            }
            // Cleared on every release, even if nothing was drawn, so the next drag starts fresh.
            m_ptClick.SetUndef();
        }
        public override void OnToolOut(CAPImage img)
        {
        }
        public override bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY)
        {
            // A mouse coordinate of -1 means no highlight is wanted.
            return (!m_ptClick.IsUndef() && nMouseX >= 0 && nMouseY >= 0 && m_nRadius > 0) ? IsPixelInCircleHigh(nX, nY, m_ptClick.m_nX, m_ptClick.m_nY) : false;
        }
        public override void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY, byte r, byte g, byte b, byte f, out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            if (!m_ptClick.IsUndef() && m_nRadius > 0 && m_colorSelected != null
                && nMouseX >= 0 && nMouseY >= 0)
            {
                if (IsPixelInCircleFill(nX, nY, m_ptClick.m_nX, m_ptClick.m_nY))
                {
                    // Le pixel est dans le cercle, il doit changer de couleur
                    FCMiscGraph.AlphaBlend(m_colorSelected.r, m_colorSelected.g, m_colorSelected.b, 75,
                        r, g, b, out rNew, out gNew, out bNew);
                    fNew = m_colorSelected.f;
                    return;
                }
            }
            // Couleur inchangé
            rNew = r;
            gNew = g;
            bNew = b;
            fNew = f;
        }
        public override string GetInfoBarText(int nX, int nY)
        {
            if (m_ptClick.IsUndef())
                return null;
            // Shown only while a drag is active; null clears the text.
            return "Radius : (" + m_nRadius.ToString() + ")";
        }
        protected virtual bool IsPixelInCircleHigh(int nX, int nY, int nXCenter, int nYCenter) { return false; }
        protected virtual bool IsPixelInCircleFill(int nX, int nY, int nXCenter, int nYCenter) { return false; }


        #region Protected Members
        protected ColorSelectedHandler m_colorSelectedHandler;
        protected CAPColor m_colorSelected;
        protected SPoint m_ptClick;
        protected int m_nRadius;
        #endregion
    }

    //! Permet de tracer un cercle dessiné
    public class CEditToolCircleFrame : CEditToolCircle
    {
        public CEditToolCircleFrame(CUndoRedoMng undoMng, ColorSelectedHandler handlerColorSelected)
            :base(undoMng, handlerColorSelected)
        {}
        protected override bool IsPixelInCircleHigh(int nX, int nY, int nXCenter, int nYCenter)
        {
            return FCMiscGraph.Pythagorean(nX, nY, nXCenter, nYCenter) == m_nRadius;
        }
        /// <summary>
        /// Uses the same test as the highlight, so the preview matches what is painted.
        /// </summary>
        protected override bool IsPixelInCircleFill(int nX, int nY, int nXCenter, int nYCenter)
        {
            return FCMiscGraph.Pythagorean(nX, nY, nXCenter, nYCenter) == m_nRadius;
        }
    }
}
