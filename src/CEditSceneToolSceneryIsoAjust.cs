/*
 * Lets the user set the isometric height adjustment of one foreground scenery component by
 * dragging the mouse. MouseDown reads the component chosen in the tool info and records where it
 * sits, and MouseMove does nothing. DrawExtra previews the adjustment that follows the pointer,
 * and MouseUp writes it back to the scene. Both of them get the value from GetIsoAjustFromPointer,
 * which relies on the offset MouseDown stored. A press that finds no valid scenery component
 * leaves m_compoScenery null, so the later calls do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace AltaRex
{
    public class CEditSceneToolSceneryIsoAjust : CEditSceneTool
    {
        /// <summary>
        /// Cast from the CToolInfo given to the constructor; m_nCompoIndex selects the component in
        /// the foreground scenery.
        /// </summary>
        private CEditSceneTool.CToolInfoScenery m_toolInfo = null;

        private CComponent m_compoScenery    = null;
        /// <summary>
        /// Screen position of the component when the drag began; the preview is anchored here.
        /// </summary>
        private SPoint     m_ptInitialPos;
        /// <summary>
        /// Difference between the pointer Y at MouseDown and the component's existing adjustment
        /// line, so the drag starts from the current value instead of jumping.
        /// </summary>
        private int        m_nOffsetY        = 0;


        public CEditSceneToolSceneryIsoAjust(CEditSceneTool.CToolInfo inf, CEditMovieSelection sel) : base(sel)
        {
            m_toolInfo       = (CEditSceneTool.CToolInfoScenery)inf;
            m_compoScenery   = null;
            m_nOffsetY       = 0;
        }

        public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            // Guards against an index outside the foreground list before asking for its code.
            if (m_toolInfo.m_nCompoIndex >= 0 &&
                m_toolInfo.m_nCompoIndex < GetScene().GetSceneryFore().
                                                      GetCompoCount())
            {
                SPoint ptPos;
                byte   nAnimState;
                int    nIsoAjust;

                string strCompoCode = GetScene().GetSceneryFore().
                                                 GetCompoCode(m_toolInfo.
                                                              m_nCompoIndex,
                                                              out ptPos,
                                                              out nAnimState,
                                                              out nIsoAjust);

                CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);

                // Only SCENERY components are edited; any other component, or a code missing from
                // the cache, leaves the tool idle.
                if (compo != null && 
                    compo.GetTypeCompo() == CComponent.EType.SCENERY)
                {
                    m_compoScenery = compo;
                    m_ptInitialPos = ptPos;
                    // Example: ptPos.m_nY = 100, nIsoAjust = 10 and the pointer at Y 150 give an
                    // offset of 40, so the same pointer position maps back to 10.
                    m_nOffsetY     = nPointerY -
                                     ptPos.m_nY - nIsoAjust;
                    return 0;
                }
            }

            return 0;
        }

        public override int MouseMove(int nPointerX, int nPointerY)
        {
            return 0;
        }

        public override int MouseUp(int nPointerX, int nPointerY)
        {
            if (m_compoScenery == null)
                return 0;

            // The final pointer position becomes the stored adjustment, the same value DrawExtra
            // showed during the drag.
            int nIsoAjust = GetIsoAjustFromPointer(nPointerX, nPointerY);

            GetScene().GetSceneryFore().
                       SetCompoIsoAjust(m_toolInfo.m_nCompoIndex, nIsoAjust);
            
            return 2;
        }
        
        public override int MouseUpDelete()
        {
            return 0;
        }

        public override void Dispose()
        {
        }

        public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
            if (m_compoScenery == null)
                return;

            int nIsoAjust = GetIsoAjustFromPointer(nPointerX, nPointerY);
            // Horizontal centre of the component, where the vertical adjustment line is drawn.
            int nMidX = m_ptInitialPos.m_nX + m_compoScenery.GetData().GetSizeX()/2;
            // Bottom pixel row of the component's box; the adjustment is measured down from here.
            int nBaseY = m_ptInitialPos.m_nY + (m_compoScenery.GetData().GetSizeY() - 1);

            graph.DrawRectangle(System.Drawing.Pens.Cyan, m_ptInitialPos.m_nX, m_ptInitialPos.m_nY,
                                                          m_compoScenery.GetData().GetSizeX(),
                                                          m_compoScenery.GetData().GetSizeY());

            // The vertical line shows the adjustment's length, and the next line marks the
            // resulting base across the component's full width.
            graph.DrawLine(System.Drawing.Pens.Cyan, nMidX, nBaseY, nMidX, nBaseY + nIsoAjust);
            graph.DrawLine(System.Drawing.Pens.Cyan, m_ptInitialPos.m_nX, nBaseY + nIsoAjust,
                                                     m_ptInitialPos.m_nX + m_compoScenery.GetData().GetSizeX(),
                                                     nBaseY + nIsoAjust);
        }

        public override void DrawExtraDelete(System.Drawing.Graphics graph)
        {
        }

        public override string GetToolCaptionText()
        {
            return "SET the SCENERY object isometric height adjustment.";
        }

        private int GetIsoAjustFromPointer(int nPointerX, int nPointerY)
        {
            // Continuing the MouseDown example, a pointer at Y 170 gives (170 - 40) - 100 = 30;
            // dragging above the start is clamped to 0.
            return Math.Max(0, (nPointerY - m_nOffsetY) - m_ptInitialPos.m_nY);
        }
    }
}
