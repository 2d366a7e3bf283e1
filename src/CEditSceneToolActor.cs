/*
 * Lets the user drag an existing flat or sprite actor to a new spot at the current scene time, or
 * hide it there. MouseDown reads the actor's position, animation sequence and previous position.
 * It then renders a solid image and a faded copy, and records where inside the image the pointer
 * grabbed it. DrawExtra and DrawExtraDelete paint the preview from that saved state, and MouseUp
 * or MouseUpDelete write a move or hide action into the scene's action list and update the
 * selection. All later calls depend on MouseDown having found a usable component, which a non-null
 * m_compo or m_bmpCompo signals.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace AltaRex
{
	public class CEditSceneToolActor : CEditSceneTool
	{
        private CEditSceneTool.CToolInfoActor m_toolInfo;
		private CComponent m_compo;
		/// <summary>
		/// Actor's top-left position at the current time; the faded copy stays here while the solid
		/// image follows the pointer.
		/// </summary>
		private SPoint m_ptInitialPos;
		/// <summary>
		/// Position before the current action, used for the dotted trail; it may be undefined,
		/// which the draw methods test with IsUndef.
		/// </summary>
		private SPoint m_ptPrevPos;
		private Bitmap m_bmpCompo;
		private Bitmap m_bmpOver;
		/// <summary>
		/// Grip offset between the pointer and the image's top-left, subtracted from every later
		/// pointer position so the image keeps its grabbed point under the pointer.
		/// </summary>
		private int m_nOffsetX;
		private int m_nOffsetY;
        private Pen m_penDel;
        private Pen m_penDot;

		public CEditSceneToolActor(CEditSceneTool.CToolInfo inf, CEditMovieSelection sel) : base(sel)
        {
			m_toolInfo = (CEditSceneTool.CToolInfoActor)inf;
			m_compo = null;
			m_bmpCompo = null;
			m_bmpOver = null;
			m_nOffsetX = 0;
			m_nOffsetY = 0;
			m_penDel = new Pen(Brushes.Red, 2f);
			m_penDot = new Pen(Brushes.Red, 1f);
			m_penDot.DashStyle = DashStyle.Dot;
		}

        public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            // The actor index comes from the tool info and is checked against the scene's actor
            // count. An out-of-range index, a failed cache lookup or an unsupported type leaves
            // m_compo null, so the other calls do nothing.
            if (m_toolInfo.m_nActorIndex >= 0 && m_toolInfo.m_nActorIndex < GetScene().GetActionList().GetActorCount())
            {
                string strCompoCode = GetScene().GetActionList().GetActorCompoCode(m_toolInfo.m_nActorIndex);
                CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
                if (compo != null)
                {
                    if (compo.GetTypeCompo() == CComponent.EType.FLAT || compo.GetTypeCompo() == CComponent.EType.SPRITE)
                    {
                        m_compo = compo;
                        string strAnimSeq;
                        GetActorPosInfo(m_toolInfo.m_nActorIndex, GetTime(), GetScene(), out m_ptInitialPos, out strAnimSeq, out m_ptPrevPos);
                        CreateBitmap(m_compo, strAnimSeq, out m_bmpCompo, out m_bmpOver);
                        // The snap flag and the component's data size are passed along with the
                        // press point. The offsets returned here are used by both the preview and
                        // the drop.
                        FCMiscGraphIso.GetPointerOffsetCompo(m_ptInitialPos, new SSize(compo.GetData().GetSizeX(), compo.GetData().GetSizeY()), new SPoint(nPointerX, nPointerY), bSnapTo, 20, out m_nOffsetX, out m_nOffsetY);
                        return 0;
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
            // The drop goes through the same offset and validation as the preview, so the action
            // is written where the last preview for this pointer was drawn.
            SPoint posCompo = GetCompoPosFromPointer(nPointerX, nPointerY);
            // MoveActor returns the index of the action it wrote, and that index becomes the
            // selected action.
            int nActionIndex = GetScene().GetActionList().MoveActor(GetTime(), m_toolInfo.m_nActorIndex, posCompo);
            m_selection.SetActionSelected(nActionIndex);
			return 1036;
		}

		public override int MouseUpDelete()
        {
			if (m_compo == null)
            {
				return 0;
			}
            // Hiding is tied to the current time, and the selection is cleared afterwards.
            GetScene().GetActionList().HideActor(GetTime(), m_toolInfo.m_nActorIndex);
            m_selection.UnSelectAction();
			return 1036;
		}

		public override void Dispose()
        {
			if (m_bmpCompo != null)
            {
				m_bmpCompo.Dispose();
            }
			if (m_bmpOver != null)
            {
				m_bmpOver.Dispose();
			}
		}

		public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
			if (m_bmpCompo == null)
            {
				return;
			}

			// The faded copy marks where the actor stood at press time; it is skipped when that
			// position is undefined.
			if (m_bmpOver != null && !m_ptInitialPos.IsUndef())
            {
				graph.DrawImageUnscaled(m_bmpOver, m_ptInitialPos.m_nX, m_ptInitialPos.m_nY);
			}

            SPoint ptFinal = GetCompoPosFromPointer(nPointerX, nPointerY);
			graph.DrawImageUnscaled(m_bmpCompo, ptFinal.m_nX, ptFinal.m_nY);
            graph.DrawRectangle(Pens.Yellow, ptFinal.m_nX, ptFinal.m_nY, m_bmpCompo.Width, m_bmpCompo.Height);

			if (!m_ptPrevPos.IsUndef())
            {
                // The trail joins the image centres. For example, a 40×60 bitmap gives half-sizes
                // (20, 30); with ptFinal (200, 100) and a previous position of (50, 80), the line
                // runs from (220, 130) to (70, 110).
                SSize szTemp = new SSize(m_bmpCompo.Width / 2, m_bmpCompo.Height / 2);
                graph.DrawLine(m_penDot, ptFinal.m_nX + szTemp.m_nSizeX, ptFinal.m_nY + szTemp.m_nSizeY, m_ptPrevPos.m_nX + szTemp.m_nSizeX, m_ptPrevPos.m_nY + szTemp.m_nSizeY);
                graph.DrawRectangle(m_penDot, m_ptPrevPos.m_nX, m_ptPrevPos.m_nY, m_bmpCompo.Width, m_bmpCompo.Height);
			}
		}

		public override void DrawExtraDelete(Graphics graph)
        {
			if (m_bmpCompo == null)
            {
				return;
			}
			Rectangle rect;
            if (!m_ptPrevPos.IsUndef())
            {
				// The red cross goes over the previous position when one exists, and otherwise
				// over the press-time position.
				rect = new Rectangle(m_ptPrevPos.m_nX, m_ptPrevPos.m_nY, m_bmpCompo.Width, m_bmpCompo.Height);
			}
            else
            {
				rect = new Rectangle(m_ptInitialPos.m_nX, m_ptInitialPos.m_nY, m_bmpCompo.Width, m_bmpCompo.Height);
			}
			graph.DrawRectangle(this.m_penDel, rect);
            graph.DrawLine(this.m_penDel, rect.Left, rect.Top, rect.Right, rect.Bottom);
			graph.DrawLine(this.m_penDel, rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		public override string GetToolCaptionText()
        {
			return "MOVE the selected ACTOR over the scene at the current time.";
		}

		private SPoint GetCompoPosFromPointer(int nPointerX, int nPointerY)
        {
			return Control.APSceneEdit.ValidateCompoPos(new SPoint(nPointerX - m_nOffsetX, nPointerY - m_nOffsetY), m_compo);
		}

		private void GetActorPosInfo(int iActor, int iTime, CMovieScene scene, out SPoint ptInitialPos, out string strAnimSeq, out SPoint ptPrevPos)
		{
            int nIsoAjust;
			CMovieCalculator calculator = new CMovieCalculator(scene);
			CMovieActionBase action = scene.GetActionList().GetActionActor(iTime, iActor);
            // GetActorPos also yields the isometric adjustment, which this tool does not use.
            ptInitialPos = calculator.GetActorPos(iActor, iTime, out strAnimSeq, out nIsoAjust);
            if (action != null)
            {
                // With no action for this actor at this time, the previous position falls back to
                // the current one. DrawExtra then draws its dotted box over the starting spot.
                ptPrevPos = calculator.GetActorPrevPos(action);
            }
            else
            {
				ptPrevPos = ptInitialPos;
			}
		}

        private void CreateBitmap(CComponent compo, string strAnimatedSequence, out Bitmap bmp, out Bitmap bmpShadow)
        {
            CAPImage img = CEditSceneGenerator.GetCompoDefaultImg(compo, strAnimatedSequence);
            bmp = new Bitmap(img.GetSizeX(), img.GetSizeY(), PixelFormat.Format32bppArgb);
            img.PasteTo(bmp);
            // The faded copy is derived from the already filled bitmap, so it must come after
            // PasteTo. Both bitmaps are released in Dispose.
            bmpShadow = FCMiscGraph.AlphaBlend(bmp, 0, 0, 0, 50);
        }
	}

}
