/*
 * Lets the user drag vertically to set how far an actor's isometric height adjustment reaches
 * below its image, for the action at the current time. MouseDown reads the actor's position and
 * current adjustment, and stores a vertical offset chosen so the press point maps back to that
 * same adjustment. DrawExtra draws the actor's box and an adjustment guide for the pointer, and
 * MouseUp writes the value into the create or move action found at the current time. Horizontal
 * pointer movement plays no part.
 */
using System;
using System.Drawing;

namespace AltaRex
{

	public class CEditSceneToolActorIsoAjust : CEditSceneTool
	{
		private CEditSceneTool.CToolInfoActor m_toolInfo;
		private CComponent m_compo;
		private SPoint m_ptInitialPos;
		private int m_nOffsetY;

		public CEditSceneToolActorIsoAjust(CEditSceneTool.CToolInfo inf, CEditMovieSelection sel) : base(sel)
        {
			m_toolInfo = (CEditSceneTool.CToolInfoActor)inf;
			m_compo = null;
			m_nOffsetY = 0;
		}

		public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            if (m_toolInfo.m_nActorIndex >= 0 && m_toolInfo.m_nActorIndex < GetScene().GetActionList().GetActorCount())
            {
				string strCompoCode = GetScene().GetActionList().GetActorCompoCode(m_toolInfo.m_nActorIndex);
				CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
				if (compo != null)
                {
					if (compo.GetTypeCompo() == CComponent.EType.FLAT || compo.GetTypeCompo() == CComponent.EType.SPRITE)
                    {
						int nIsoAjust;
                        GetActorPosInfo(m_toolInfo.m_nActorIndex, GetTime(), GetScene(), out m_ptInitialPos, out nIsoAjust);

                        m_compo = compo;
                        // Example: initial Y is 100, the current adjustment is 10, and the press
                        // is at Y 130, giving an offset of 20. The press point then maps back to
                        // 130 - 20 - 100 = 10, so the value does not jump when the drag starts.
                        m_nOffsetY = nPointerY - m_ptInitialPos.m_nY - nIsoAjust;
					}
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
			if (m_compo == null)
            {
				return 0;
			}
			int nIsoAjust = GetIsoAjustFromPointer(nPointerX, nPointerY);
			CMovieActionBase action = GetScene().GetActionList().GetActionActor(GetTime(), m_toolInfo.m_nActorIndex);
            // Only create and move actions receive the adjustment. Any other action type, or no
            // action at all, is left untouched, and the same code is still returned.
            if (action != null)
            {
                if (action is CMovieActionCreateActor)
                {
                    ((CMovieActionCreateActor)action).SetIsoAjust(nIsoAjust);
                }
                if (action is CMovieActionMoveActor)
                {
                    ((CMovieActionMoveActor)action).SetIsoAjust(nIsoAjust);
                }
            }
            return 12;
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
			if (m_compo == null)
            {
				return;
			}
			int nIsoAjust = GetIsoAjustFromPointer(nPointerX, nPointerY);
			int horizCenter = m_ptInitialPos.m_nX + (m_compo.GetData().GetSizeX() / 2);
			// This is the bottom pixel row of the component; the guide hangs the adjustment down
			// from here.
			int removeAjust = m_ptInitialPos.m_nY + (m_compo.GetData().GetSizeY() - 1);
			graph.DrawRectangle(Pens.Cyan, m_ptInitialPos.m_nX, m_ptInitialPos.m_nY, m_compo.GetData().GetSizeX(), m_compo.GetData().GetSizeY());
			// Example: a 40×60 component at (100, 100) with an adjustment of 25 gives a centre x
			// of 120 and a bottom row of 159. The vertical line runs to y 184, and the base line
			// spans x 100 to 140 at y 184.
			graph.DrawLine(Pens.Cyan, horizCenter, removeAjust, horizCenter, removeAjust + nIsoAjust);
			graph.DrawLine(Pens.Cyan, m_ptInitialPos.m_nX, removeAjust + nIsoAjust, m_ptInitialPos.m_nX + m_compo.GetData().GetSizeX(), removeAjust + nIsoAjust);
		}

		public override void DrawExtraDelete(Graphics graph)
        {
		}

		public override string GetToolCaptionText()
        {
			return "SET the selected ACTOR isometric height adjustment for the current action.";
		}

		private int GetIsoAjustFromPointer(int nPointerX, int nPointerY)
        {
			// The result is clamped at zero. Continuing the example, a pointer at Y 145 gives 25,
			// and one at Y 105 gives -15, which becomes 0.
			return Math.Max(0, nPointerY - this.m_nOffsetY - this.m_ptInitialPos.m_nY);
		}

		private void GetActorPosInfo(int iActor, int iTime, CMovieScene scene, out SPoint ptInitialPos, out int nIsoAjust)
        {
            string strAnimSeq;
			CMovieCalculator calculator = new CMovieCalculator(scene);
            // Only the position and adjustment are kept; the animation sequence is read but not
            // used here.
            ptInitialPos = calculator.GetActorPos(iActor, iTime, out strAnimSeq, out nIsoAjust);
		}
	}

}
