using System;
using System.Drawing;

namespace AltaRex
{
    //====================================================================
    /// <summary>
    /// Classe de base pour l'édition d'un composant
    /// </summary>
    //====================================================================
    public class CEditCompo
    {
        #region Fonctions Publics
        //! Crée une nouvelle composente
        public virtual CComponent CreateNewCompo(Size szImg, bool bUnidirectional)
        {
            return null;
        }
        //! Initialise le layout (type d'aff) du form en fonction de du type
        public virtual void InitLayout() { }
        //! Selectionne les images qui seron afficher dans la fenetre de preview...
        public virtual void InitPreview() { }
        //! Change les infos du form : titre ...
        public virtual void SetFormInfo() { }
        //! Appeler quand changement dans le sequence list
        public virtual void OnListSequenceChanged() { }
        //! Appeler quand changement dans le frame list
        public virtual void OnListFrameChanged() { }
        //! Appeler avant la sauvegarde du component
        public virtual bool OnSaved() { return true; }
        //! Récupère le CCompoImgAnim courant
        public virtual CCompoImgAnim GetCurrentImgAnim() { return null; }
        //! Récupère le CAPImage courant
        public virtual CAPImage GetCurrentImg() { return null; }
        //! Factory CEditCompo
        public static CEditCompo CreateEditCompo(CComponent.EType nType, IFormCompo form)
        {
            switch (nType)
            {
                case CComponent.EType.FLAT:
                    return new CEditCompoFlat(form);
                case CComponent.EType.TILE:
                    return new CEditCompoTile(form);
                case CComponent.EType.SCENERY:
                    return new CEditCompoScenery(form);
                case CComponent.EType.SPRITE:
                    return new CEditCompoSprite(form);
                default:
                    throw new System.ApplicationException("Invalide component type!");
            }
        }
        #endregion
		
        #region Constructor - Destructor
        public CEditCompo(IFormCompo form)
        {
            m_formCompo = form;
        }
        #endregion

        #region Protected Attributs
        protected IFormCompo m_formCompo = null;
        #endregion
    }

    //====================================================================
    /// <summary>
    /// Implémentation pour l'édition d'une composante de type FLAT
    /// </summary>
    //====================================================================
    public class CEditCompoFlat : CEditCompo
    {
        public CEditCompoFlat(IFormCompo form)
            :base(form)
        {
        }
        //! Crée une nouvelle composente
        public override CComponent CreateNewCompo(Size szImg, bool bUnidirectional)
        {
            // Composant par defaut
            CComponent composant = CComponent.CreateNew(CComponent.EType.FLAT, "TESTEX", "enter the component's description", "misc", szImg);
            // Brique data
            CCompoDataFlat cdFlat = (CCompoDataFlat)composant.GetData();
            // Ajoute une seq d'image
            cdFlat.GetImgSeq().AddAnim("$Y$_UNI");
            cdFlat.GetImgSeq().GetAnim("$Y$_UNI").AddEmptyImage();
            return composant;
        }
        //! Initialise le layout (type d'aff) du form en fonction de du type
        public override void InitLayout()
        {
            // Disable controle
            m_formCompo.SetOverlapVisible(false);
            m_formCompo.GetCtrlImageEdit().SetMaskUpper(false);
            m_formCompo.GetCtrlImageEdit().SetMaskLower(false);
            // Compation des couleurs
            m_formCompo.GetCtrlColorPalette().InitCompoPalette(GetCompoData().GetPalette());
            // Compation des sequences
            m_formCompo.GetCtrlListSequence().Visible = true;
            m_formCompo.GetCtrlListSequence().SetData(GetCompoData().GetImgSeq(), 1, 12, true, false);
            m_formCompo.GetCtrlListSequence().SetSelectedDataIndex(0);
            // Affichage des frames
            m_formCompo.GetCtrlListFrame().Visible = true;
        }
        //! Selectionne les images qui seron afficher dans la fenetre de preview...
        public override void InitPreview()
        {
            FormImagePreview.RefreshPreview(GetCurrentImgAnim());
        }
        //! Change les infos du form : titre ...
        public override void SetFormInfo() 
        {
            m_formCompo.SetTitle(FCToText.CompoTypeToText(CComponent.EType.FLAT)
                + " - " + m_formCompo.GetComponent().GetInfo().GetName());
        }
        //! Appeler quand changement d'element dans le sequence list
        public override void OnListSequenceChanged()
        {
            // Selection de la séquence d'image
            CCompoImgAnim ciSeq = GetCurrentImgAnim();
            if (ciSeq != null)
            {
                // frames
                m_formCompo.GetCtrlListFrame().SetData(ciSeq, 1, 32, true, true);
                m_formCompo.GetCtrlListFrame().SetSelectedDataIndex(0);
            }
            else
            {
                // Pas de liste de frame
                m_formCompo.GetCtrlListFrame().SetData(null, 0, 0, false, false);
            }
        }
        //! Appelé quand changement d'element dans le frame list
        public override void OnListFrameChanged()
        {
            // Donne l'image de la frame courante au form
            m_formCompo.SetEditingImage(GetCurrentImg());
        }

        //! Appeler avant la sauvegarde du component
        public override bool OnSaved() { return true; }
        //! Récupère le CCompoImgAnim courant
        public override CCompoImgAnim GetCurrentImgAnim()
        {
            int nCurrentSeq = m_formCompo.GetCtrlListSequence().GetSelectedDataIndex();
            if (nCurrentSeq >= 0 && nCurrentSeq < GetCompoData().GetImgSeq().GetAnimCount())
                return GetCompoData().GetImgSeq().GetAnim(nCurrentSeq);
            else
                return null;
        }
        //! Récupère le CAPImage courant
        public override  CAPImage GetCurrentImg()
        {
            CCompoImgAnim seqCurrent = GetCurrentImgAnim();
            if (seqCurrent != null)
            {
                int nCurrentImage = m_formCompo.GetCtrlListFrame().GetSelectedDataIndex();
                if (nCurrentImage >= 0 && nCurrentImage < seqCurrent.GetCompoImgCount())
                    return seqCurrent.GetImage(nCurrentImage);
            }
            return null;
        }
        //! Récupère les données correctement casté
        private CCompoDataFlat GetCompoData()
        {
            return (CCompoDataFlat)m_formCompo.GetComponent().GetData();
        }
    }

    //====================================================================
    /// <summary>
    /// Implémentation pour l'édition d'un component de scénéry
    /// </summary>
    //====================================================================
    public class CEditCompoScenery : CEditCompo
    {
        public CEditCompoScenery(IFormCompo form)
            :base(form)
        {}
        //! Crée une nouvelle composente
        public override CComponent CreateNewCompo(Size szImg, bool bUnidirectional)
        {
            // Composant par defaut
            CComponent composant = CComponent.CreateNew(CComponent.EType.SCENERY, "TESTEX", "enter the component's description", "misc", szImg);
            // Ajoute une séquence d'image
            ((CCompoDataScenery)composant.GetData()).GetImgAnim().AddEmptyImage();
            return composant;
        }
        //! Initialise le layout (type d'aff) du form en fonction de du type
        public override void InitLayout()
        {
            // Disable controle
            m_formCompo.SetOverlapVisible(true);
            m_formCompo.GetCtrlImageEdit().SetMaskUpper(false);
            m_formCompo.GetCtrlImageEdit().SetMaskLower(true);
            // List de séquence
            m_formCompo.GetCtrlListSequence().Visible = false;
            // Init de la palette
            m_formCompo.GetCtrlColorPalette().InitCompoPalette(GetCompoData().GetPalette());
            // Liste des frames
            m_formCompo.GetCtrlListFrame().SetData(GetCompoData().GetImgAnim(), 1, 32, true, true);
            m_formCompo.GetCtrlListFrame().SetSelectedDataIndex(0);
        }
        //! Selectionne les images qui seron afficher dans la fenetre de preview...
        public override void InitPreview() 
        {
            FormImagePreview.RefreshPreview(GetCurrentImgAnim());
        }
        //! Change les infos du form : titre ...
        public override void SetFormInfo() 
        {
            m_formCompo.SetTitle(FCToText.CompoTypeToText(CComponent.EType.SCENERY)
                + " - " + m_formCompo.GetComponent().GetInfo().GetName());
        }
        //! Appeler quand changement d'element dans le sequence list
        public override void OnListSequenceChanged() {}
        //! Appelé quand changement d'element dans le frame list
        public override void OnListFrameChanged()
        {
            // Donne l'image de la frame courante au form
            m_formCompo.SetEditingImage(GetCurrentImg());
        }
        //! Appeler avant la sauvegarde du component
        public override bool OnSaved() { return true; }
        //! Récupère le CCompoImgAnim courant
        public override CCompoImgAnim GetCurrentImgAnim()
        {
            return GetCompoData().GetImgAnim();
        }
        //! Récupère le CAPImage courant
        public override CAPImage GetCurrentImg()
        {
            CCompoImgAnim seqCurrent = GetCurrentImgAnim();
            if (seqCurrent != null)
            {
                int nCurrentImage = m_formCompo.GetCtrlListFrame().GetSelectedDataIndex();
                if (nCurrentImage >= 0 && nCurrentImage < seqCurrent.GetCompoImgCount())
                    return seqCurrent.GetImage(nCurrentImage);
            }
            return null;
        }
        //! Récupère les données correctement casté
        private CCompoDataScenery GetCompoData()
        {
            return (CCompoDataScenery)m_formCompo.GetComponent().GetData();
        }
    }

    //====================================================================
    /// <summary>
    /// Implémentation pour l'édition d'un componente de sprite
    /// </summary>
    //====================================================================
    public class CEditCompoSprite : CEditCompo
    {
        public CEditCompoSprite(IFormCompo form)
            :base(form)
        {}
        //! Crée une nouvelle composente
        public override CComponent CreateNewCompo(Size szImg, bool bUnidirectional)
        {
            // Composant par defaut
            CComponent composant = CComponent.CreateNew(CComponent.EType.SPRITE, "TESTEX", "enter the component's description", "misc", szImg);
            // Brique data
            CCompoDataSprite cdSprite = (CCompoDataSprite)composant.GetData();
            // Détermine le type (UNIDIRECTIONNEL ou NON)
            cdSprite.SetUnidirectional(bUnidirectional);
            if (bUnidirectional)
            {
                // Créer unique
                cdSprite.GetImgSeq().AddAnim("$Y$_UNI");
                cdSprite.GetImgSeq().GetAnim("$Y$_UNI").AddEmptyImage();
            }
            else
            {
                // Créer quatres direstions
                cdSprite.GetImgSeq().AddAnim("$Y$_UP");
                cdSprite.GetImgSeq().GetAnim("$Y$_UP").AddEmptyImage();
                cdSprite.GetImgSeq().AddAnim("$Y$_RG");
                cdSprite.GetImgSeq().GetAnim("$Y$_RG").AddEmptyImage();
                cdSprite.GetImgSeq().AddAnim("$Y$_DN");
                cdSprite.GetImgSeq().GetAnim("$Y$_DN").AddEmptyImage();
                cdSprite.GetImgSeq().AddAnim("$Y$_LF");
                cdSprite.GetImgSeq().GetAnim("$Y$_LF").AddEmptyImage();
            }
            return composant;
        }
        //! Initialise le layout (type d'aff) du form en fonction de du type
        public override void InitLayout()
        {
            // Disable controle
            m_formCompo.SetOverlapVisible(true);
            m_formCompo.GetCtrlImageEdit().SetMaskUpper(false);
            m_formCompo.GetCtrlImageEdit().SetMaskLower(true);
            // Compation des couleurs
            m_formCompo.GetCtrlColorPalette().InitCompoPalette(GetCompoData().GetPalette());
            // Compation des sequences
            m_formCompo.GetCtrlListSequence().Visible = true;
            m_formCompo.GetCtrlListSequence().SetData(GetCompoData().GetImgSeq(),
                GetCompoData().IsUnidirectional() ? 1 : 4, 12, true, false);
            m_formCompo.GetCtrlListSequence().SetSelectedDataIndex(0);
            // Affichage des frames
            m_formCompo.GetCtrlListFrame().Visible = true;
        }
        //! Selectionne les images qui seron afficher dans la fenetre de preview...
        public override void InitPreview() 
        {
            FormImagePreview.RefreshPreview(GetCurrentImgAnim());
        }
        //! Change les infos du form : titre ...
        public override void SetFormInfo() 
        {
            m_formCompo.SetTitle(FCToText.CompoTypeToText(CComponent.EType.SPRITE)
                + " - " + m_formCompo.GetComponent().GetInfo().GetName());
        }
        //! Appeler quand changement d'element dans le sequence list
        public override void OnListSequenceChanged()
        {
            // Selection de la séquence d'image
            CCompoImgAnim ciSeq = GetCurrentImgAnim();
            if (ciSeq != null)
            {
                // frames
                m_formCompo.GetCtrlListFrame().SetData(ciSeq, 1, 32, true, true);
                m_formCompo.GetCtrlListFrame().SetSelectedDataIndex(0);
            }
            else
            {
                // Pas de liste de frame
                m_formCompo.GetCtrlListFrame().SetData(null, 0, 0, false, false);
            }
        }
        //! Appelé quand changement d'element dans le frame list
        public override void OnListFrameChanged()
        {
            // Donne l'image de la frame courante au form
            m_formCompo.SetEditingImage(GetCurrentImg());
        }
        //! Appeler avant la sauvegarde du component
        public override bool OnSaved() { return true; }
        //! Récupère le CCompoImgAnim courant
        public override CCompoImgAnim GetCurrentImgAnim()
        {
            int nCurrentSeq = m_formCompo.GetCtrlListSequence().GetSelectedDataIndex();
            if (nCurrentSeq >= 0 && nCurrentSeq < GetCompoData().GetImgSeq().GetAnimCount())
                return GetCompoData().GetImgSeq().GetAnim(nCurrentSeq);
            else
                return null;
        }
        //! Récupère le CAPImage courant
        public override CAPImage GetCurrentImg()
        {
            CCompoImgAnim seqCurrent = GetCurrentImgAnim();
            if (seqCurrent != null)
            {
                int nCurrentImage = m_formCompo.GetCtrlListFrame().GetSelectedDataIndex();
                if (nCurrentImage >= 0 && nCurrentImage < seqCurrent.GetCompoImgCount())
                    return seqCurrent.GetImage(nCurrentImage);
            }
            return null;
        }
        //! Récupère les données correctement casté
        private CCompoDataSprite GetCompoData()
        {
            return (CCompoDataSprite)m_formCompo.GetComponent().GetData();
        }
    }

    //====================================================================
    /// <summary>
    /// Implémentation pour l'édition d'un componente de type TILE
    /// </summary>
    //====================================================================
    public class CEditCompoTile : CEditCompo
    {
        public CEditCompoTile(IFormCompo form)
            :base(form)
        {}
        //! Crée une nouvelle composente
        public override CComponent CreateNewCompo(Size szImg, bool bUnidirectional)
        {
            // Composant par defaut
            CComponent composant = CComponent.CreateNew(CComponent.EType.TILE, "TESTEX", "enter the component's description", "misc", szImg);
            return composant;
        }
        //! Initialise le layout (type d'aff) du form en fonction de du type
        public override void InitLayout()
        {
            // Disable controle
            m_formCompo.SetOverlapVisible(false);
            m_formCompo.GetCtrlImageEdit().SetMaskUpper(true);
            m_formCompo.GetCtrlImageEdit().SetMaskLower(true);
            // Compation des couleurs
            m_formCompo.GetCtrlColorPalette().InitCompoPalette(GetCompoData().GetPalette());
            // Compation des sequences
            m_formCompo.GetCtrlListSequence().Visible = true;
            m_formCompo.GetCtrlListSequence().SetData(GetCompoData(), 13, 13, false, false);
            m_formCompo.GetCtrlListSequence().SetSelectedDataIndex(0);
            // Affichage des frames
            m_formCompo.GetCtrlListFrame().Visible = false;
        }
        //! Selectionne les images qui seron afficher dans la fenetre de preview...
        public override void InitPreview() 
        {
            FormImagePreview.RefreshPreview(GetCompoData());
        }
        //! Change les infos du form : titre ...
        public override void SetFormInfo() 
        {
            m_formCompo.SetTitle(FCToText.CompoTypeToText(CComponent.EType.TILE)
                + " - " + m_formCompo.GetComponent().GetInfo().GetName());
        }
        //! Appeler quand changement d'element dans le sequence list
        public override void OnListSequenceChanged()
        {
            // Donne l'image de la frame courante au form
            m_formCompo.SetEditingImage(GetCurrentImg());
        }
        //! Appelé quand changement d'element dans le frame list
        public override void OnListFrameChanged()
        {}
        //! Appeler avant la sauvegarde du component
        public override bool OnSaved() { return true; }
        //! Récupère le CCompoImgAnim courant
        public override CCompoImgAnim GetCurrentImgAnim() { return null; }
        //! Récupère le CAPImage courant
        public override CAPImage GetCurrentImg()
        {
            int nCurrentSeq = m_formCompo.GetCtrlListSequence().GetSelectedDataIndex();
            if (nCurrentSeq >= 0 && nCurrentSeq < 13)
                return GetCompoData().GetCompoImgBorder(nCurrentSeq).GetImage();
            else
                return null;
        }
        //! Récupère les données correctement casté
        private CCompoDataTile GetCompoData()
        {
            return (CCompoDataTile)m_formCompo.GetComponent().GetData();
        }
    }
}
