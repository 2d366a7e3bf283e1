/*
 * Drags the scene's framing rectangle to a new position at the current time. MouseDown reads the
 * framing's current and previous positions and its size, and records the pointer's offset from its
 * corner. DrawExtra outlines the framing at the dragged position with a dotted trail from the
 * previous one, and MouseUp stores the result. At time zero the drop sets the scene's initial
 * framing position and clears the selection; at any later time it writes a framing move action and
 * selects it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AltaRex
{
	public class CEditSceneToolFraming : CEditSceneTool
	{
		private CEditSceneTool.CToolInfoFraming m_toolInfo;
		private SPoint m_ptInitialPos;
		private int m_nOffsetX;
		private int m_nOffsetY;
		private SSize m_szFraming;
		private SPoint m_ptPrevPos;
		private Pen m_penDot;

		public CEditSceneToolFraming(CEditSceneTool.CToolInfo inf, CEditMovieSelection sel) : base(sel)
        {
			m_toolInfo = (CEditSceneTool.CToolInfoFraming)inf;
			m_nOffsetX = 0;
			m_nOffsetY = 0;
			m_penDot = new Pen(Brushes.Yellow, 1f);
			m_penDot.DashStyle = DashStyle.Dot;
		}

        public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            GetFramingPosInfo(GetTime(), GetScene(), out m_ptInitialPos, out m_ptPrevPos);
			m_nOffsetX = nPointerX - m_ptInitialPos.m_nX;
			m_nOffsetY = nPointerY - m_ptInitialPos.m_nY;
			// The size is stored at press time and is used by GetViewPosFromPointer to validate
			// positions, so MouseDown must run before DrawExtra or MouseUp.
			this.m_szFraming = GetScene().GetFramingSize();
			return 0;
		}

		public override int MouseMove(int nPointerX, int nPointerY)
        {
			return 0;
		}

		public override int MouseUp(int nPointerX, int nPointerY)
        {
			SPoint posView = GetViewPosFromPointer(nPointerX, nPointerY);
			// Time zero changes the scene's initial framing position instead of adding an action,
			// so nothing is left to select.
			if (GetTime() == 0)
            {
				GetScene().SetFramingInitPos(posView);
                m_selection.UnSelectAction();
            }
            else
            {
				int iActionFraming = GetScene().GetActionList().MoveFraming(GetTime(), posView);
				m_selection.SetActionSelected(iActionFraming);
			}
			return 1056;
		}

		public override void Dispose()
        {
		}

		public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
			SPoint posView = GetViewPosFromPointer(nPointerX, nPointerY);
			graph.DrawRectangle(Pens.Yellow, posView.m_nX, posView.m_nY, this.m_szFraming.m_nSizeX, this.m_szFraming.m_nSizeY);
			if (!m_ptPrevPos.IsUndef())
            {
				graph.DrawRectangle(this.m_penDot, m_ptPrevPos.m_nX, m_ptPrevPos.m_nY, this.m_szFraming.m_nSizeX, this.m_szFraming.m_nSizeY);
				// The trail joins top-left corners, not centres. For example, a previous position
				// of (0, 0) and a dragged position of (100, 50) give a line from (0, 0) to (100,
				// 50).
				graph.DrawLine(this.m_penDot, m_ptPrevPos.m_nX, m_ptPrevPos.m_nY, posView.m_nX, posView.m_nY);
			}
		}

		public override string GetToolCaptionText()
        {
            return "MOVE the FRAMING position over the scene at the current time.";
        }

		private SPoint GetViewPosFromPointer(int nPointerX, int nPointerY)
        {
			return Control.APSceneEdit.ValidatePos(new SPoint(nPointerX - this.m_nOffsetX, nPointerY - this.m_nOffsetY), this.m_szFraming.m_nSizeX, this.m_szFraming.m_nSizeY);
		}

		private void GetFramingPosInfo(int iTime, CMovieScene scene, out SPoint ptInitialPos, out SPoint ptPrevPos)
        {
			CMovieCalculator calculator = new CMovieCalculator(scene);
			CMovieActionFraming actionFraming = scene.GetActionList().GetActionFraming(iTime);
            ptInitialPos = calculator.GetFramingPos(iTime);
            // At time zero no earlier position is looked up; DrawExtra draws the dotted trail only
            // when IsUndef is false.
            if (iTime > 0)
            {
                if (actionFraming != null)
                {
                    ptPrevPos = calculator.GetFramingPrevPos(actionFraming);
                }
                else
                {
                    // With no framing action at this time, the previous position equals the
                    // current one, so the dotted box sits on the starting position.
                    ptPrevPos = ptInitialPos;
                }
            }
            else
            {
                ptPrevPos = new SPoint(true);
            }
        }
	}

}
