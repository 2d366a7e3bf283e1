/*
 * Adds a new object of a given scenery component to the scene's foreground scenery where the user
 * releases the pointer. MouseDown fetches the component from the cache and, only if it has the
 * scenery type, renders its default image and sets a grip offset at the image's middle. DrawExtra
 * previews the image under the pointer, and MouseUp appends the object at the validated position.
 * With nothing yet to delete, MouseUpDelete returns 0 and DrawExtraDelete draws nothing.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
	public class CEditSceneToolSceneryCreate : CEditSceneTool
	{
		private string m_strCompoCode;
		private CComponent m_compoScenery;
		private Bitmap m_bmpCompo;
		private int m_nOffsetX;
		private int m_nOffsetY;

		public CEditSceneToolSceneryCreate(string strCompoCode, CEditMovieSelection sel) : base(sel)
        {
			m_strCompoCode = strCompoCode;
			m_compoScenery = null;
			m_bmpCompo = null;
			m_nOffsetX = 0;
			m_nOffsetY = 0;
		}

		public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
			CComponent compo = CMovieCompoCache.Instance.GetCompo(m_strCompoCode);
			if (compo != null && compo.GetTypeCompo() == CComponent.EType.SCENERY)
            {
				m_compoScenery = compo;
				// A bitmap left by an earlier press is released before a new one replaces it.
				if (m_bmpCompo != null)
				{
					m_bmpCompo.Dispose();
				}
				CreateBitmap(m_compoScenery, out m_bmpCompo);
				// The grip point is the component's centre, for example (32, 16) for a 64×32
				// component, so the new object is held by its middle.
				FCMiscGraphIso.GetPointerOffsetCompo(new SPoint(0, 0), new SSize(compo.GetData().GetSizeX(), compo.GetData().GetSizeY()), new SPoint(compo.GetData().GetSizeX() / 2, compo.GetData().GetSizeY() / 2), bSnapTo, 20, out m_nOffsetX, out m_nOffsetY);
				return 0;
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
            // Only the code and position are stored in the scene; the bitmap stays with the tool
            // and is released in Dispose.
            GetScene().GetSceneryFore().AddCompoCode(m_compoScenery.GetCode(), posCompo);
            return 2;
		}

		public override int MouseUpDelete()
        {
			return 0;
		}

		public override void Dispose()
        {
            if (m_bmpCompo != null)
            {
                m_bmpCompo.Dispose();
            }
		}

		public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
			if (m_bmpCompo == null)
            {
				return;
			}
			SPoint posCompo = GetCompoPosFromPointer(nPointerX, nPointerY);
			graph.DrawImageUnscaled(m_bmpCompo, posCompo.m_nX, posCompo.m_nY);
			graph.DrawRectangle(Pens.Yellow, posCompo.m_nX, posCompo.m_nY, m_bmpCompo.Width, m_bmpCompo.Height);
		}

		public override void DrawExtraDelete(Graphics graph)
        {
		}

		public override string GetToolCaptionText()
        {
            return "INSERT a new SCENERY object.";
		}

		private SPoint GetCompoPosFromPointer(int nPointerX, int nPointerY)
        {
			return Control.APSceneEdit.ValidateCompoPos(new SPoint(nPointerX - this.m_nOffsetX, nPointerY - this.m_nOffsetY), this.m_compoScenery);
		}

        private void CreateBitmap(CComponent compo, out Bitmap bmp)
        {
            CAPImage img = CEditSceneGenerator.GetCompoDefaultImg(compo);
            bmp = new Bitmap(img.GetSizeX(), img.GetSizeY(), PixelFormat.Format32bppArgb);
            img.PasteTo(bmp);
        }
	}

}
