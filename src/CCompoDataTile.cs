/*
 * Stores a tile component as thirteen CTile entries, each pairing a fixed code string with a
 * CCompoImg, plus one palette that all of them share. The sized constructor builds every entry at
 * the same size. The default constructor leaves the fields null, and Load later fills them by
 * rebuilding the array from the stream. Entry 0 is the centre image and feeds GetCompoImg, GetImg
 * and GetSecureKey, while entries 1 to 12 are reached by index or by the named border getters.
 * Save and Load handle base data, then the thirteen tiles in array order, then the palette, so the
 * two methods must keep that order.
 */
namespace AltaRex
{
    
    ////////////////////////////////////////////////////////////////////////////////////
    // CCompoDataTile
    ////////////////////////////////////////////////////////////////////////////////////
    public class CCompoDataTile : CCompoData, IAPCollection
    {
        #region CTile class
        ////////////////////////////////////////////////////////////////////////////////////
        // CTile //
        public class CTile : IAPObjectCode
        {
            /// <summary>
            /// Set only by the string constructor or by Load; SetCode leaves it unchanged.
            /// </summary>
            private string		m_strCode;
            private CCompoImg	m_compoImg;

            /// <summary>
            /// Leaves both fields null, so Load must run before GetCompoImg, Alter or Save, which
            /// all dereference m_compoImg.
            /// </summary>
            public CTile()
            {
                m_strCode = null;
                m_compoImg = null;
            }
            /// <summary>
            /// Tile images are always built non-iso (false), and Load recreates them the same way,
            /// so tiles never hold a CAPImageIso.
            /// </summary>
            public CTile(string strCode, int nX, int nY)
            {
                m_strCode = strCode;
                m_compoImg = new CCompoImg(false, nX, nY);
            }

            public string GetCode()
            {
                return m_strCode;
            }

            public void SetCode(string str)
            {
            }

            public CCompoImg GetCompoImg()
            {
                return m_compoImg;
            }

            public void Alter(CAlterCompoData alter)
            {
                m_compoImg.Alter(alter);
            }
            /// <summary>
            /// Reads the code and then the image, the same order Save writes them.
            /// </summary>
            public void Load(CBinaryReader reader)
            {
                m_strCode = reader.ReadString();
                m_compoImg = new CCompoImg(false);
                m_compoImg.Load(reader);
            }
            public void Save(CBinaryWriter writer)
            {
                writer.Write(m_strCode);
                m_compoImg.Save(writer);
            }
        }
        #endregion // CTile class

        /// <summary>
        /// Holds 13 entries once built by the sized constructor or by Load: index 0 is the centre,
        /// 1 to 4 are the single-side borders, 5 to 8 carry codes ending IN, and 9 to 12 carry
        /// codes ending EX.
        /// </summary>
        private CTile[]			m_arrTile;

        /// <summary>
        /// The sized constructor creates it as CCompoPalette(true); Load instead uses the
        /// parameterless constructor and fills it from the stream.
        /// </summary>
        private CCompoPalette	m_palette;

        public CCompoDataTile()
        {
            m_arrTile = null;

            m_palette = null;
        }
        public CCompoDataTile(int nX, int nY) : base(nX, nY)
        {
            m_arrTile = new CTile[13];
            m_palette = new CCompoPalette(true);

            // The array index fixes both the order in the saved stream and the index used by
            // GetCompoImgBorder and the named getters, so reordering these entries changes how
            // existing files load.
            m_arrTile[0] = new CTile("$Y$_TI", nX, nY);

            m_arrTile[1] = new CTile("$Y$_TIUP", nX, nY);
            m_arrTile[2] = new CTile("$Y$_TIRG", nX, nY);
            m_arrTile[3] = new CTile("$Y$_TIDN", nX, nY);
            m_arrTile[4] = new CTile("$Y$_TILF", nX, nY);

            m_arrTile[5] = new CTile("$Y$_TIUPRGIN", nX, nY);
            m_arrTile[6] = new CTile("$Y$_TIRGDNIN", nX, nY);
            m_arrTile[7] = new CTile("$Y$_TIDNLFIN", nX, nY);
            m_arrTile[8] = new CTile("$Y$_TILFUPIN", nX, nY);

            m_arrTile[9] = new CTile("$Y$_TIUPRGEX", nX, nY);
            m_arrTile[10] = new CTile("$Y$_TIRGDNEX", nX, nY);
            m_arrTile[11] = new CTile("$Y$_TIDNLFEX", nX, nY);
            m_arrTile[12] = new CTile("$Y$_TILFUPEX", nX, nY);
        }

        public CCompoImg GetCompoImg()
        {
            return m_arrTile[0].GetCompoImg();
        }
        public CAPImage GetImg()
        {
            return m_arrTile[0].GetCompoImg().GetImage();
        }
        /// <summary>
        /// n is a raw array index from 0 to 12, so 0 returns the centre image, the same as
        /// GetCompoImg, and values outside that range throw IndexOutOfRangeException.
        /// </summary>
        public CCompoImg GetCompoImgBorder(int n)
        {
            return m_arrTile[n].GetCompoImg();
        }
        public CAPImage GetImgBorderUp()
        {
            return m_arrTile[1].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderRg()
        {
            return m_arrTile[2].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderDn()
        {
            return m_arrTile[3].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderLf()
        {
            return m_arrTile[4].GetCompoImg().GetImage();
        }

        public CAPImage GetImgBorderUpRgIn()
        {
            return m_arrTile[5].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderRgDnIn()
        {
            return m_arrTile[6].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderDnLfIn()
        {
            return m_arrTile[7].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderLfUpIn()
        {
            return m_arrTile[8].GetCompoImg().GetImage();
        }

        public CAPImage GetImgBorderUpRgEx()
        {
            return m_arrTile[9].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderRgDnEx()
        {
            return m_arrTile[10].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderDnLfEx()
        {
            return m_arrTile[11].GetCompoImg().GetImage();
        }
        public CAPImage GetImgBorderLfUpEx()
        {
            return m_arrTile[12].GetCompoImg().GetImage();
        }

        #region IAPCollection interface
        ////////////////////////////////////////////////////////////////////////////////////
        // IAPCollection operations //
        public int CountObj()
        {
            // Returns 13 after the sized constructor or Load; after only the default constructor,
            // m_arrTile is null and this throws.
            return m_arrTile.Length;
        }
        public object GetObj(int i)
        {
            return m_arrTile[i];
        }
        public void DeleteObj(int i)
        {
            // nothing to do...
        }
        /// <summary>
        /// The tile set has a fixed size, so -1 reports that nothing was added.
        /// </summary>
        public int AddNewObj()
        {
            // can't add objects
            return -1;
        }
        public int SetObj(int i, object obj)
        {
            return i;
        }
        #endregion // IAPCollection interface

        ////////////////////////////////////////////////////////////////////////////////////
        // CCompoData polymorphysm //
        public override CCompoPalette GetPalette()
        {
            return m_palette;
        }
        /// <summary>
        /// The key is taken from the centre tile only, so editing a border image does not change
        /// it.
        /// </summary>
        public override string GetSecureKey()
        {
            return GetCompoImg().GetSecureKey();
        }
        /// <summary>
        /// Alters the base data first, then every tile in index order; m_palette is not passed to
        /// alter here.
        /// </summary>
        public override void Alter(CAlterCompoData alter)
        {
            base.Alter(alter);

            for (int i = 0; i < m_arrTile.Length; i++)
            {
                m_arrTile[i].Alter(alter);
            }
        }
        public override void Load(CBinaryReader reader)
        {
            base.Load(reader);

            // Always reads exactly 13 tiles, matching the fixed count that Save writes; a stream
            // with fewer tiles fails partway through.
            m_arrTile = new CTile[13];
            for (int i = 0; i < m_arrTile.Length; i++)
            {
                CTile tile = new CTile();
                tile.Load(reader);
                m_arrTile[i] = tile;
            }

            // The palette is read last because Save writes it after all the tiles.
            m_palette = new CCompoPalette();
            m_palette.Load(reader);
        }
        public override void Save(CBinaryWriter writer)
        {
            base.Save(writer);

            for (int i = 0; i < m_arrTile.Length; i++)
            {
                m_arrTile[i].Save(writer);
            }

            m_palette.Save(writer);
        }
    }
}
