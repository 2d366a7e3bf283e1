/*
 * Moves or removes one object in the scene's foreground scenery by dragging. MouseDown takes the
 * object index from the tool info, checks it against the foreground count and reads the object's
 * code and position. It accepts the object only if the cached component has the scenery type, then
 * renders a solid and a faded bitmap and records the grip offset. DrawExtra shows the faded copy
 * at the old spot and the solid one under the pointer, and DrawExtraDelete crosses out the old
 * spot. MouseUp and MouseUpDelete change the foreground list directly rather than adding timed
 * actions.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
	public class CEditSceneToolScenery : CEditSceneTool
	{
		private CEditSceneTool.CToolInfoScenery m_toolInfo;
		private CComponent m_compoScenery;
		private SPoint m_ptInitialPos;
		private Bitmap m_bmpCompo;
		private Bitmap m_bmpOver;
		private int m_nOffsetX;
		private int m_nOffsetY;
		private Pen m_penDel;

		public CEditSceneToolScenery(CEditSceneTool.CToolInfo inf, CEditMovieSelection sel) : base(sel)
        {
			m_toolInfo = (CEditSceneTool.CToolInfoScenery)inf;
			m_compoScenery = null;
			m_bmpCompo = null;
			m_bmpOver = null;
			m_nOffsetX = 0;
			m_nOffsetY = 0;
			m_penDel = new Pen(Brushes.Red, 2f);
		}

		public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            if (m_toolInfo.m_nCompoIndex >= 0 && m_toolInfo.m_nCompoIndex < GetScene().GetSceneryFore().GetCompoCount())
            {
				SPoint ptInitialPos;
                // The code and stored position come back together; that position is the top-left
                // used for the faded copy and the delete cross.
                string strCompoCode = GetScene().GetSceneryFore().GetCompoCode(m_toolInfo.m_nCompoIndex, out ptInitialPos);
				CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
				if (compo != null && compo.GetTypeCompo() == CComponent.EType.SCENERY)
                {
					m_compoScenery = compo;
					m_ptInitialPos = ptInitialPos;
					CreateBitmap(m_compoScenery, out m_bmpCompo, out m_bmpOver);
					// The snap flag and the component's data size are passed with the press point.
					// The offsets returned are subtracted from every later pointer position.
					FCMiscGraphIso.GetPointerOffsetCompo(m_ptInitialPos, new SSize(compo.GetData().GetSizeX(), compo.GetData().GetSizeY()), new SPoint(nPointerX, nPointerY), bSnapTo, 20, out m_nOffsetX, out m_nOffsetY);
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
            {
				return 0;
			}
            SPoint posCompo = GetCompoPosFromPointer(nPointerX, nPointerY);
            // The position is written back by index, so the index from the tool info must still
            // refer to the same object.
            GetScene().GetSceneryFore().SetCompoPos(m_toolInfo.m_nCompoIndex, posCompo);
            return 2;
		}

		public override int MouseUpDelete()
        {
			if (m_compoScenery == null)
            {
				return 0;
			}
            GetScene().GetSceneryFore().RemoveCompoIndex(m_toolInfo.m_nCompoIndex);
            // Unlike the actor and dialog tools, the selection is not touched here.
            return 2;
		}

		public override void Dispose()
        {
            if (this.m_bmpCompo != null)
            {
                this.m_bmpCompo.Dispose();
            }
            if (this.m_bmpOver != null)
            {
                this.m_bmpOver.Dispose();
            }
		}

		public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
            if (this.m_bmpCompo == null)
            {
                return;
            }
			// The faded copy is drawn first so the dragged image lands on top of it.
			if (m_bmpOver != null && !this.m_ptInitialPos.IsUndef())
            {
				graph.DrawImageUnscaled(this.m_bmpOver, this.m_ptInitialPos.m_nX, this.m_ptInitialPos.m_nY);
			}
			SPoint posCompo = GetCompoPosFromPointer(nPointerX, nPointerY);
			graph.DrawImageUnscaled(m_bmpCompo, posCompo.m_nX, posCompo.m_nY);
            graph.DrawRectangle(Pens.Yellow, posCompo.m_nX, posCompo.m_nY, this.m_bmpCompo.Width, this.m_bmpCompo.Height);
		}

		public override void DrawExtraDelete(Graphics graph)
        {
			if (this.m_bmpCompo == null)
            {
				return;
			}
            Rectangle rect = new Rectangle(this.m_ptInitialPos.m_nX, this.m_ptInitialPos.m_nY, this.m_bmpCompo.Width, this.m_bmpCompo.Height);
			graph.DrawRectangle(this.m_penDel, rect);
			graph.DrawLine(this.m_penDel, rect.Left, rect.Top, rect.Right, rect.Bottom);
			graph.DrawLine(this.m_penDel, rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		public override string GetToolCaptionText()
        {
			return "MOVE the selected SCENERY object over the scene.";
		}

		private SPoint GetCompoPosFromPointer(int nPointerX, int nPointerY)
        {
			return Control.APSceneEdit.ValidateCompoPos(new SPoint(nPointerX - this.m_nOffsetX, nPointerY - this.m_nOffsetY), this.m_compoScenery);
		}

        private void CreateBitmap(CComponent compo, out Bitmap bmp, out Bitmap bmpShadow)
        {
            CAPImage img = CEditSceneGenerator.GetCompoDefaultImg(compo);
            bmp = new Bitmap(img.GetSizeX(), img.GetSizeY(), PixelFormat.Format32bppArgb);
            img.PasteTo(bmp);
            // The faded copy is derived from the filled bitmap, so it must follow PasteTo. Both
            // bitmaps are released in Dispose.
            bmpShadow = FCMiscGraph.AlphaBlend(bmp, 0, 0, 0, 50);
		}
	}

}
