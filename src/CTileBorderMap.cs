/*
 * Records, for a square grid of isometric tile positions centred on one tile, whether each
 * position on a background scenery holds a given master tile code. The constructor sizes the grid
 * from a radius, and FillMap fills it by sampling the scenery. IfSameTile then answers queries by
 * offset from the centre.
 */
namespace AltaRex
{
    public class CTileBorderMap
    {
        private int m_nSizeX;
        private int m_nSizeY;
        private string m_strMasterTileCompoCode;
        private bool[] m_arrMap = null;

        public CTileBorderMap(string strMasterTileCompoCode, int nRadius)
        {
            m_strMasterTileCompoCode = strMasterTileCompoCode;
            // Radius 2 gives a 5x5 grid of 25 cells.
            m_nSizeX = nRadius*2 + 1;
            m_nSizeY = nRadius*2 + 1;
            m_arrMap = new bool[m_nSizeX*m_nSizeY];
        }

        public string GetMasterTileCompoCode()
        {
            return m_strMasterTileCompoCode;
        }

        public bool IfSameTile(int nAjustX, int nAjustY)
        {
            // Offsets are relative to the centre and must lie within ±radius. Example with radius
            // 2: offset (1, -1) becomes cell (3, 1), index 3 + 1*5 = 8.
            return m_arrMap[GetPosToIndex(nAjustX + m_nSizeX/2, nAjustY + m_nSizeY/2)];
        }

        public void FillMap(SPoint ptTileCenter, CMovieScenery sceneryBack)
        {
            for(int nAjustY=0; nAjustY<m_nSizeY; nAjustY++)
                for(int nAjustX=0; nAjustX<m_nSizeX; nAjustX++)
            {
                // Grid cell (nAjustX, nAjustY) corresponds to the tile moved by the cell minus
                // half the size, so cell (2, 2) is the centre itself.
                SPoint ptTileLocation = FCMiscGraphIso.MoveTileScreenPointIso(ptTileCenter, nAjustX - m_nSizeX/2, nAjustY - m_nSizeY/2);
                string strMasterTileCompoCode = sceneryBack.GetCompoCode(ptTileLocation);
                m_arrMap[this.GetPosToIndex(nAjustX, nAjustY)] = (m_strMasterTileCompoCode == strMasterTileCompoCode);
            }
        }

        private int GetPosToIndex(int nX, int nY)
        {
            // Row-major indexing, one row of m_nSizeX cells per Y.
            return nX + nY*m_nSizeX;
        }
    }

}
