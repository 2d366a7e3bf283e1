/*
 * Builds the editor's composite preview of a scene and answers which scene element lies under a
 * screen point. Each layer has its own buffer: background scenery with tile borders, foreground
 * scenery, sprite actors, flat actors and dialog boxes. A buffer is created on first update and
 * refilled by its Update method, which also marks the result dirty. GetFinal recomposes the final
 * bitmap only when a layer was updated since the last composition, so callers update the layers
 * they need and then call GetFinal. The GetFromScreen methods repeat the placement logic used for
 * drawing to map a point back to a scenery component, an actor or a dialog action.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
    public class CEditSceneGenerator
    {
        /// <summary>
        /// Size of every layer buffer and of the final bitmap, fixed at construction.
        /// </summary>
        private int     m_nSceneWidth;
        private int     m_nSceneHeight;

        /// <summary>
        /// Set by every Update method and cleared by UpdateFinal; it starts false, so GetFinal
        /// returns the freshly created bitmap until a layer is updated.
        /// </summary>
        private bool    m_bUpdated;

        /// <summary>
        /// Layer buffers; each stays null until its Update method first runs, and a null layer is
        /// skipped when composing.
        /// </summary>
        private CAPImage    m_imgSceneryBack;
        private CAPImageIso m_imgSceneryFore;
        private CAPImage    m_imgActorFlat;
        private CAPImageIso m_imgActorSprite;
        private Bitmap      m_bitmapDialog;

        /// <summary>
        /// Working image the layers are merged into before being copied into m_bitmapFinal.
        /// </summary>
        private CAPImageIso m_imgFinal;
        private Bitmap      m_bitmapFinal;

	    //===============================
	    // Constructor
	    //===============================
        public  CEditSceneGenerator(int nSceneWidth, int nSceneHeight)
        {
            m_nSceneWidth   = nSceneWidth;
            m_nSceneHeight  = nSceneHeight;

            m_imgSceneryBack    = null;
            m_imgSceneryFore    = null;
            m_imgActorFlat      = null;
            m_imgActorSprite    = null;
            m_bitmapDialog      = null;

            m_imgFinal      = new CAPImageIso(m_nSceneWidth, m_nSceneHeight);
            m_bitmapFinal   = new Bitmap(m_nSceneWidth, m_nSceneHeight, PixelFormat.Format32bppArgb);
        }

        //===============================
        // Method
        //===============================
        public  Bitmap  GetFinal()
        {
            // Recomposes lazily, so several layer updates between two calls cost a single
            // composition.
            if( m_bUpdated )    UpdateFinal();

            return  m_bitmapFinal;
        }

        private void    UpdateFinal()
        {
            FCProfiler.StartTag("UpdateFinal****");

            FCProfiler.StartTag("Fill");
            // Starts from a fully transparent image so that null layers contribute nothing and no
            // pixels from the previous composition remain.
            m_imgFinal.Fill(0, 0, 0, (byte)CAPColor.EFLAG.TRANS);
            FCProfiler.EndTag();

            FCProfiler.StartTag("m_imgSceneryBack");
            // Layers are drawn onto the working image in a fixed order: background, foreground,
            // sprite actors, then flat actors.
            if( m_imgSceneryBack != null )  m_imgSceneryBack.DrawTo(m_imgFinal, 0, 0);
            FCProfiler.EndTag();

            FCProfiler.StartTag("m_imgSceneryFore");
            if( m_imgSceneryFore != null )  m_imgSceneryFore.DrawTo(m_imgFinal, 0, 0);
            FCProfiler.EndTag();

            FCProfiler.StartTag("m_imgActorSprite");
            if( m_imgActorSprite != null )  m_imgActorSprite.DrawTo(m_imgFinal, 0, 0);
            FCProfiler.EndTag();

            FCProfiler.StartTag("m_imgActorFlat");
            if( m_imgActorFlat != null )    m_imgActorFlat.DrawTo(m_imgFinal, 0, 0);
            FCProfiler.EndTag();

            FCProfiler.StartTag("m_imgFinal.PasteTo");
            // The dialog layer is a System.Drawing bitmap rather than a CAPImage, so it is pasted
            // only after the merged image has been copied into the final bitmap.
            m_imgFinal.PasteTo(m_bitmapFinal);
            FCProfiler.EndTag();

            FCProfiler.StartTag("m_bitmapDialog.PasteTo");
            if( m_bitmapDialog != null )    FCMiscGraph.PasteBitmap(m_bitmapDialog, m_bitmapFinal);
            FCProfiler.EndTag();

            // Cleared last so that a later GetFinal does not redo this work.
            m_bUpdated = false;

            FCProfiler.EndTag();
        }
        
        public void Clear()
        {
            m_imgSceneryBack    = null;
            m_imgSceneryFore    = null;
            m_imgActorFlat      = null;
            m_imgActorSprite    = null;
            m_bitmapDialog      = null;

            // Recomposes at once instead of setting the dirty flag, so the final bitmap reflects
            // the emptied layers immediately.
            UpdateFinal();
        }

        public  void    UpdateSceneryBack(CMovieScenery sceneryBack, CMovieScenery sceneryBorder)
        {
            // The background is a plain CAPImage while the foreground and sprite layers are
            // CAPImageIso; the buffer is reused across updates and cleared each time.
            if( m_imgSceneryBack == null ) m_imgSceneryBack = new CAPImage(m_nSceneWidth, m_nSceneHeight);

            m_imgSceneryBack.Fill(0, 0, 0, (byte)CAPColor.EFLAG.TRANS);
            UpdateScenery(sceneryBack, m_imgSceneryBack);
            // Borders are drawn after the scenery, onto the same image.
            UpdateSceneryBorder(sceneryBorder, m_imgSceneryBack);

            m_bUpdated = true;
        }

        public  void    UpdateSceneryFore(CMovieScenery sceneryFore)
        {
            if( m_imgSceneryFore == null )  m_imgSceneryFore = new CAPImageIso(m_nSceneWidth, m_nSceneHeight);

            m_imgSceneryFore.Fill(0, 0, 0, (byte)CAPColor.EFLAG.TRANS);
            UpdateScenery(sceneryFore, m_imgSceneryFore);

            m_bUpdated = true;
        }

        public  void    UpdateActorFlat(CMovieActionList actionList, int iTime, CMovieCalculator calculator)
        {
            if( m_imgActorFlat == null ) m_imgActorFlat = new CAPImage(m_nSceneWidth, m_nSceneHeight);

            m_imgActorFlat.Fill(0, 0, 0, (byte)CAPColor.EFLAG.TRANS);
            // Only actors whose component type is FLAT go into this layer; UpdateActorSprite uses
            // the same routine with SPRITE.
            UpdateActor(actionList, iTime, CComponent.EType.FLAT, m_imgActorFlat, calculator);

            m_bUpdated = true;
        }

        public  void    UpdateActorSprite(CMovieActionList actionList, int iTime, CMovieCalculator calculator)
        {
            if( m_imgActorSprite == null )  m_imgActorSprite = new CAPImageIso(m_nSceneWidth, m_nSceneHeight);

            m_imgActorSprite.Fill(0, 0, 0, (byte)CAPColor.EFLAG.TRANS);
            UpdateActor(actionList, iTime, CComponent.EType.SPRITE, m_imgActorSprite, calculator);

            m_bUpdated = true;
        }

        public  void    UpdateDialog(CMovieActionList actionList, int iTime)
        {
            if( m_bitmapDialog == null )
            {
                m_bitmapDialog = new Bitmap(m_nSceneWidth, m_nSceneHeight, PixelFormat.Format32bppArgb);
                // Created once; the private overload clears it to transparent on every update.
                m_bitmapDialog.MakeTransparent(Color.Transparent);
	        }
        

            UpdateDialog(actionList, iTime, m_bitmapDialog);

            m_bUpdated = true;
        }

        private void    UpdateScenery(CMovieScenery scenery, CAPImage img)
        {
            CComponent      compo;
            CAPImage        imgCompo;
            string          strCode;
            SPoint          ptSS;
            byte            bLayer;
            int             iTransColor;

            for( int i = 0; i < scenery.GetCompoCount(); i++ )
            {
                // Each scenery entry yields a component code plus its position, layer and
                // iTransColor value; the layer is not used here and iTransColor is passed on to
                // DrawTo.
                strCode = scenery.GetCompoCode(i, out ptSS, out bLayer, out iTransColor);
                compo = CMovieCompoCache.Instance.GetCompo(strCode);
                // The default image is frame 0 of the component; components without frames give
                // null and are skipped.
                imgCompo = GetCompoDefaultImg(compo);
                if( imgCompo != null )  imgCompo.DrawTo(img, ptSS.m_nX, ptSS.m_nY, iTransColor);
            }
        }

        private void    UpdateSceneryBorder(CMovieScenery scenery, CAPImage img)
        {
            CComponent      compo;
            CAPImage        imgCompo;
            string          strCode;
            SPoint          ptSS;
            byte            bLayer;
            int             iTransColor;

            for( int i = 0; i < scenery.GetCompoCount(); i++ )
            {
                strCode = scenery.GetCompoCode(i, out ptSS, out bLayer, out iTransColor);
                compo = CMovieCompoCache.Instance.GetCompo(strCode);
                // Only tile components with a layer value below 13 get a border, and that layer
                // value picks which border image is drawn.
                if( compo.GetTypeCompo() == CComponent.EType.TILE && (bLayer >= 0 && bLayer < 13) )
                {
                    CCompoDataTile  dataTile = (CCompoDataTile)compo.GetData();
                    imgCompo = dataTile.GetCompoImgBorder(bLayer).GetImage();
                    imgCompo.DrawTo(img, ptSS.m_nX, ptSS.m_nY);
                }
            }
        }

        private void    UpdateActor(CMovieActionList actionList, int iTime, CComponent.EType nCompoType, CAPImage img, CMovieCalculator calculator)
        {
            CComponent      compo;
            CAPImage        imgCompo;
            string          strCode;
            SPoint          ptSS;
            string          strActionName;
            int             iTransColor;

            for( int i = 0; i < actionList.GetActorCount(); i++ )
            {
                strCode = actionList.GetActorCompoCode(i);
                if( strCode != null && FCMiscFormat.GetComponentType(strCode) == nCompoType )
                {
                    // The calculator gives the actor's position and current action name at this
                    // time; an undefined position means the actor is not shown and it is skipped.
                    ptSS = calculator.GetActorPos(i, iTime, out strActionName, out iTransColor);
                    if( !ptSS.IsUndef() )
                    {
                        compo = CMovieCompoCache.Instance.GetCompo(strCode);
                        // The action name selects the matching animation sequence, with
                        // GetCompoDefaultImg falling back to the default animation when there is
                        // none.
                        imgCompo = GetCompoDefaultImg(compo, strActionName);
                        if( imgCompo != null )  imgCompo.DrawTo(img, ptSS.m_nX, ptSS.m_nY, iTransColor);
                    }
                }
            }
        }

        private void    UpdateDialog(CMovieActionList actionList, int iTime, Bitmap img)
        {
     	    Graphics g = Graphics.FromImage(img);
     	    // Cleared on every call so that dialogs no longer active at iTime disappear.
     	    g.Clear(System.Drawing.Color.Transparent);

            for( int i = 0; i < actionList.GetActionCount(); i++ )
            {
                CMovieActionBase    actionBase = actionList.GetAction(i);

                // Only dialog actions active at iTime are drawn, in list order.
                if( actionBase.GetTypeAction() == CMovieActionBase.EType.DIALOG && actionBase.IsDuring(iTime) )
                {
                    CMovieActionDialog  action = (CMovieActionDialog)actionBase;

                    FCDialogHelper.DrawDialog(action, g);
                }
            }

            // Only the Graphics object is released; the bitmap is kept for the next update.
            g.Dispose();
        }

        /// <summary>
        /// Hit-tests the scenery: a component counts only if the point is inside its bounding box
        /// and the pixel there is SOLID, and among hits the smallest area wins. Example: a 32×32
        /// component (area 1024) beats a 64×48 one (3072) at the same point; on equal areas the
        /// first in list order wins because the comparison is strict. Returns false, with index -1
        /// and an undefined point, when nothing is hit.
        /// </summary>
        public  bool    GetFromScreenScenery(int nScreenX, int nScreenY, CMovieScenery scenery, out int nCompoIndexSelected, out SPoint ptCompoSelected)
        {
            //  Get Best compo IDX
            CComponent      compo   = null;
            CAPImage        imgCompo;
            int             iIndexTmp;
            SPoint          ptTmp;
            byte            byTmp;
            int             iTransColorTmp;
            uint            nTmp;
            int             nSurfaceSelected = int.MaxValue;

            string          strCodeTmp;

            ptCompoSelected     = new SPoint(true);
            nCompoIndexSelected = -1;

            for( iIndexTmp = 0; iIndexTmp < scenery.GetCompoCount(); iIndexTmp++ )
            {
                strCodeTmp = scenery.GetCompoCode(iIndexTmp, out ptTmp, out byTmp, out iTransColorTmp);
                compo = CMovieCompoCache.Instance.GetCompo(strCodeTmp);
                if( compo != null && nScreenX >= ptTmp.m_nX && nScreenY >= ptTmp.m_nY && nScreenX < ptTmp.m_nX + compo.GetData().GetSizeX() && nScreenY < ptTmp.m_nY + compo.GetData().GetSizeY() )
                {
                    imgCompo = GetCompoDefaultImg(compo);
                    if( imgCompo == null )  continue;
                    // Pixel coordinates are relative to the component's top-left corner, e.g.
                    // point (110,75) on a component at (100,60) reads pixel (10,15).
                    nTmp = imgCompo.GetPixel(nScreenX - ptTmp.m_nX, nScreenY - ptTmp.m_nY);
                    if( CAPColor.FromColorCodeF(nTmp) == (byte)CAPColor.EFLAG.SOLID )
                    {
                        // The variable is reused to hold the component's area (width × height) for
                        // the size comparison.
                        iTransColorTmp = compo.GetData().GetSizeX() * compo.GetData().GetSizeY();
                        if( iTransColorTmp < nSurfaceSelected )
                        {
                            ptCompoSelected     = ptTmp;
                            nCompoIndexSelected = iIndexTmp;
                            nSurfaceSelected    = iTransColorTmp;
                        }
                    }
                }
            }

            return  (nCompoIndexSelected != -1);
        }

        /// <summary>
        /// Applies the same rule as GetFromScreenScenery (solid pixel, then smallest area) to
        /// actors of one component type at time iTime. Each actor's position and animation frame
        /// come from the calculator, so the test matches what UpdateActor draws. It also returns
        /// the action name of the chosen actor.
        /// </summary>
        public  bool    GetFromScreenActor(int nScreenX, int nScreenY, CMovieActionList actionList, int iTime, CComponent.EType nCompoType, CMovieCalculator calculator, out int iActorIDSelected, out SPoint ptCompoSelected, out string strAnimSeqSelected)
        {
            //  Get Best compo IDX
            CComponent      compo = null;
            CAPImage        imgCompo;
            string          strCodeTmp;
            SPoint          ptTmp;
            string          strActionNameTmp;
            int             iTransColorTmp;
            uint            nTmp;
            int             nSurfaceSelected = int.MaxValue;

            ptCompoSelected     = new SPoint(true);
            iActorIDSelected    = -1;
            strAnimSeqSelected  = null;

            for( int iActor = 0; iActor < actionList.GetActorCount(); iActor++ )
            {
                strCodeTmp = actionList.GetActorCompoCode(iActor);
                if( strCodeTmp != null && FCMiscFormat.GetComponentType(strCodeTmp) == nCompoType )
                {
                    compo = CMovieCompoCache.Instance.GetCompo(strCodeTmp);
                    ptTmp = calculator.GetActorPos(iActor, iTime, out strActionNameTmp, out iTransColorTmp);

                    if( !ptTmp.IsUndef() && nScreenX >= ptTmp.m_nX && nScreenY >= ptTmp.m_nY && nScreenX < ptTmp.m_nX + compo.GetData().GetSizeX() && nScreenY < ptTmp.m_nY + compo.GetData().GetSizeY() )
                    {
                        imgCompo = GetCompoDefaultImg(compo, strActionNameTmp);
                        if( imgCompo == null )  continue;
                        nTmp = imgCompo.GetPixel(nScreenX - ptTmp.m_nX, nScreenY - ptTmp.m_nY);
                        if( CAPColor.FromColorCodeF(nTmp) == (byte)CAPColor.EFLAG.SOLID )
                        {
                            iTransColorTmp = compo.GetData().GetSizeX() * compo.GetData().GetSizeY();
                            if( iTransColorTmp < nSurfaceSelected )
                            {
                                ptCompoSelected     = ptTmp;
                                iActorIDSelected    = iActor;
                                strAnimSeqSelected  = strActionNameTmp;
                                nSurfaceSelected    = iTransColorTmp;
                            }
                        }
                    }
                }
            }

            return  (iActorIDSelected != -1);
        }

        /// <summary>
        /// Unlike the other hit tests, returns the first active dialog in list order whose text box
        /// contains the point, and makes no pixel test.
        /// </summary>
        public  bool    GetFromScreenDialog(int nScreenX, int nScreenY, CMovieActionList actionList, int iTime, out int iActionIDSelected, out SPoint ptDialogSelected)
        {
            for( int i = 0; i < actionList.GetActionCount(); i++ )
            {
                CMovieActionBase    actionBase = actionList.GetAction(i);

                if( actionBase.GetTypeAction() == CMovieActionBase.EType.DIALOG && actionBase.IsDuring(iTime) )
                {
                    CMovieActionDialog  action = (CMovieActionDialog)actionBase;
                    if( nScreenX >= action.GetPos().m_nX && nScreenY >= action.GetPos().m_nY &&
                            nScreenX < action.GetPos().m_nX + action.GetTextBoxSize().m_nSizeX && 
                            nScreenY < action.GetPos().m_nY + action.GetTextBoxSize().m_nSizeY )
                    {
                        ptDialogSelected    = action.GetPos();
                        iActionIDSelected   = i;
                        return  true;
                    }
                }
            }

            // Out values become an undefined point and -1 when no dialog is hit.
            ptDialogSelected = new SPoint(true);
            iActionIDSelected = -1;
            return  false;
        }

        public static CAPImage  GetCompoDefaultImg(CComponent compo)
        {
            return  GetCompoDefaultImg(compo, null);
        }

        /// <summary>
        /// Returns frame 0 of the component's image for its type: the tile image, the first iso
        /// frame of scenery, or, for flat and sprite components, the named sequence when given and
        /// found, else the animation from GetImgAnimUni (flat) or GetImgAnimDn (sprite). Returns
        /// null when the chosen animation has no frames or the type is none of these four.
        /// </summary>
        public static CAPImage  GetCompoDefaultImg(CComponent compo, string strAnimatedSequence)
        {
            switch( compo.GetTypeCompo() )
            {
                case CComponent.EType.TILE	:
                    CCompoDataTile  dataTile = (CCompoDataTile)compo.GetData();
                    return  dataTile.GetImg();

                case CComponent.EType.SCENERY :
                    CCompoDataScenery   dataScenery = (CCompoDataScenery)compo.GetData();
                    if( dataScenery.GetImgAnim().GetCompoImgCount() <= 0 )  return null;
                    return  dataScenery.GetImgAnim().GetImageIso(0);

                case CComponent.EType.FLAT :
                    CCompoDataFlat      dataFlat = (CCompoDataFlat)compo.GetData();
                    CCompoImgAnim       imgFlatAnim = null;
                    if( strAnimatedSequence != null )   imgFlatAnim = dataFlat.GetImgSeq().GetAnim(strAnimatedSequence);
                    if( imgFlatAnim == null )   imgFlatAnim = dataFlat.GetImgAnimUni();
                    if( imgFlatAnim.GetCompoImgCount() <= 0 )   return  null;
                    return  imgFlatAnim.GetImage(0);

                case CComponent.EType.SPRITE :
                    CCompoDataSprite    dataSprite = (CCompoDataSprite)compo.GetData();
                    CCompoImgAnim       imgSpriteAnim = null;
                    if( strAnimatedSequence != null )   imgSpriteAnim = dataSprite.GetImgSeq().GetAnim(strAnimatedSequence);
                    if( imgSpriteAnim == null ) imgSpriteAnim = dataSprite.GetImgAnimDn();
                    if( imgSpriteAnim.GetCompoImgCount() <= 0 ) return null;
                    return  imgSpriteAnim.GetImageIso(0);
            }

            return  null;
        }
    }
}
