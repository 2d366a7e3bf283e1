/*
 * Holds one downloadable component: its code, info, licence, image size, sequence and frame
 * numbers, and a preview bitmap. The path methods join a FCGlobal directory with one of two names.
 * One is built by CComponent.GetCompoFileName from the licence code and the info name; the other
 * turns the code into a PNG name. CompareTo orders components by type, then category, then name.
 */
using System;
using System.Drawing;

namespace AltaRex.web
{
    public class CWebCompo: IComparable
    {
        public string m_strCode;
        public CComponentInfo m_info = null;
        public CLicenceInfo m_licence = null;

        public SSize m_szImg;
        public int m_nSequenceNb;
        public int m_nFrameNb;

        public Bitmap m_bmpPreview;

        public CWebCompo( string strCode, CComponentInfo info, CLicenceInfo lic, SSize szImg, int nSequenceNb, int nFrameNb, Bitmap bmpPreview)
        {
            m_strCode = strCode; 
            m_info = info;
            m_licence = lic;
            m_szImg = szImg;
            m_nSequenceNb = nSequenceNb;
            m_nFrameNb = nFrameNb;
            m_bmpPreview = bmpPreview;
        }

        public string GetCompoFileName()
        {
            return FCGlobal.GetCompoDirectory() + CComponent.GetCompoFileName(m_licence.GetCode(), m_info.GetName());
        }

        public string GetLocalCompoFileName()
        {
            return  FCGlobal.GetWebLocalCompoDirectoy() + CComponent.GetCompoFileName(m_licence.GetCode(), m_info.GetName());
        }


        public string GetWebCompoFileName()
        {
            return FCGlobal.GetWebCompoDirectoy() + CComponent.GetCompoFileName(m_licence.GetCode(), m_info.GetName());
        }

        public string GetLocalBmpPreviewFileName()
        {
            // Spaces in the code become underscores, so "Red Box" gives "Red_Box.png".
            return FCGlobal.GetWebLocalPreviewDirectoy() + m_strCode.Replace(" ", "_") + ".png";
        }

        public string GetWebBmpPreviewFileName()
        {
            return FCGlobal.GetWebPreviewDirectoy() + m_strCode.Replace(" ", "_") + ".png";
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // obj must be a CWebCompo; anything else fails this cast.
            CWebCompo compo = (CWebCompo)obj;

            // Each later key is compared only when the earlier ones are equal.
            if (m_info.GetTypeCompo() != compo.m_info.GetTypeCompo())
            {
                return m_info.GetTypeCompo().CompareTo(compo.m_info.GetTypeCompo());
            }

            if (m_info.GetCategory() != compo.m_info.GetCategory())
            {
                return m_info.GetCategory().CompareTo(compo.m_info.GetCategory());
            }

            return m_info.GetName().CompareTo(compo.m_info.GetName());
        }

        #endregion
    }
}
