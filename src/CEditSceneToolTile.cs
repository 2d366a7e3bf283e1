/*
 * Paints a tile component onto the scene's background layer while the mouse is pressed or dragged,
 * or erases tiles when built with the "#ERASE#" code. In border mode each painted tile also
 * rebuilds border pieces on its eight neighbours. To do this it samples a 5x5 CTileBorderMap of
 * matching tiles around the painted one and picks a numbered border piece for each neighbour from
 * the pattern of matching tiles around that neighbour.
 */
using System.Drawing;
using System.Windows.Forms;


namespace AltaRex
{
    public class CEditSceneToolTile : CEditSceneTool
    {
        /// <summary>
        /// Null means erase mode, whether from "#ERASE#" or from a code the cache does not return.
        /// </summary>
        private CComponent m_compoTile = null;
        private bool m_bTileBorder;

        public CEditSceneToolTile(string strCompoCode, bool bTileBorder,
                                  CEditMovieSelection sel) : base(sel)
        {
            if (strCompoCode == "#ERASE#")
            {
                m_compoTile = null;
                m_bTileBorder = bTileBorder;
            }
            else
            {
                m_compoTile = CMovieCompoCache.Instance.GetCompo(strCompoCode);
                m_bTileBorder = bTileBorder;
            }
        }

        /// <summary>
        /// Down and move both paint immediately, so a drag paints each position the pointer passes.
        /// </summary>
        public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            SetTileToScene(nPointerX, nPointerY);
            return 1;
        }

        public override int MouseMove(int nPointerX, int nPointerY)
        {
            SetTileToScene(nPointerX, nPointerY);
            return 1;
        }

        public override int MouseUp(int nPointerX, int nPointerY)
        {
            return 0;
        }

        public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
        }

        public override string GetToolCaptionText()
        {
            return "Paint the selected TILE on the scene " + (m_bTileBorder ? "WITH border." : "WITHOUT border.");
        }

        private void SetTileToScene(int nPointerX, int nPointerY)
        {
            SPoint ptIsoTileCenter;

            if (m_compoTile == null)
            {
                // In erase mode the position is the pointer moved 20 pixels up and left.
                ptIsoTileCenter = new SPoint(nPointerX - 20, nPointerY - 20);

                // With border mode on, only border pieces are erased and the background tile
                // stays.
                if (!m_bTileBorder)
                {
                    GetScene().GetSceneryBack().RemoveCompoPos(ptIsoTileCenter);
                }
                GetScene().GetSceneryBorder().RemoveCompoPos(ptIsoTileCenter);
            }
            else
            {
                // The tile is placed with its horizontal middle and its bottom edge on the
                // pointer, e.g. a 40x20 tile at pointer (100, 50) gets corner (80, 30).
                SPoint ptTileUpperCorner = new SPoint(nPointerX - m_compoTile.GetData().GetSizeX()/2, nPointerY - m_compoTile.GetData().GetSizeY());

                GetScene().GetSceneryBack().OverwriteCompoPos(ptTileUpperCorner, m_compoTile.GetCode());

                if (m_bTileBorder)
                {
                    SetTileBorderAround(ptTileUpperCorner, m_compoTile.GetCode());
                }
            }
        }

        // Calculate and set the borders
        private void SetTileBorderAround(SPoint ptTileCenter, string strCompoCode)
        {
            // A radius of 2 gives a 5x5 map, which is needed because GetTileBorderCode checks
            // neighbours of neighbours, reaching offsets of ±2.
            CTileBorderMap map = new CTileBorderMap(strCompoCode, 2);
                
            // The background must already hold the new tile, so this runs after OverwriteCompoPos
            // in SetTileToScene. The point received is the upper corner computed there.
            map.FillMap(ptTileCenter, GetScene().GetSceneryBack());
            // The painted cell itself keeps no border piece.
            GetScene().GetSceneryBorder().RemoveCompoPos(ptTileCenter);

            SetTileBorder(ptTileCenter, -1, -1, map);
            SetTileBorder(ptTileCenter,  0, -1, map);
            SetTileBorder(ptTileCenter,  1, -1, map);

            SetTileBorder(ptTileCenter, -1,  0, map);
            SetTileBorder(ptTileCenter,  1,  0, map);

            SetTileBorder(ptTileCenter, -1,  1, map);
            SetTileBorder(ptTileCenter,  0,  1, map);
            SetTileBorder(ptTileCenter,  1,  1, map);
        }

        private void SetTileBorder(SPoint ptTileCenter, int nAjustX, int nAjustY, CTileBorderMap borderMap)
        {
            // Neighbour position one isometric tile step away from the painted tile.
            SPoint ptIsoBorderCenter = FCMiscGraphIso.MoveTileScreenPointIso(ptTileCenter, nAjustX, nAjustY);
            int nBorderCode = GetTileBorderCode(nAjustX, nAjustY, borderMap);
            if (nBorderCode >= 0)
            {
                // The border piece uses the master tile's code, with the border number passed as a
                // byte.
                GetScene().GetSceneryBorder().OverwriteCompoPos(ptIsoBorderCenter, borderMap.GetMasterTileCompoCode(), (byte)nBorderCode); 
            }
            else
            {
                GetScene().GetSceneryBorder().RemoveCompoPos(ptIsoBorderCenter);
            }
        }

        private int GetTileBorderCode(int nAjustX, int nAjustY, CTileBorderMap borderMap)
        {
            // A neighbour that is itself the same tile needs no border, so any border there is
            // removed.
            if (borderMap.IfSameTile(nAjustX, nAjustY))
            {
                return -1;
            }
            
            // Pairs of adjacent orthogonal matches (codes 9 to 12) are checked before single
            // matches. Otherwise a neighbour touching two matching sides would get only a single
            // edge piece.
            if (borderMap.IfSameTile(nAjustX  , nAjustY-1) &&
                borderMap.IfSameTile(nAjustX+1, nAjustY  ))
            {
                return 9;
            }

            if (borderMap.IfSameTile(nAjustX+1, nAjustY  ) &&
                borderMap.IfSameTile(nAjustX  , nAjustY+1))
            {
                return 10;
            }

            if (borderMap.IfSameTile(nAjustX  , nAjustY+1) &&
                borderMap.IfSameTile(nAjustX-1, nAjustY  ))
            {
                return 11;
            }

            if (borderMap.IfSameTile(nAjustX-1, nAjustY  ) &&
                borderMap.IfSameTile(nAjustX  , nAjustY-1))
            {
                return 12;
            }

            // Codes 1 to 4 are a single matching orthogonal side, tried in the order up, right,
            // down, left.
            if (borderMap.IfSameTile(nAjustX  , nAjustY-1))
            {
                return 1;
            }

            if (borderMap.IfSameTile(nAjustX+1, nAjustY  ))
            {
                return 2;
            }

            if (borderMap.IfSameTile(nAjustX  , nAjustY+1))
            {
                return 3;
            }

            if (borderMap.IfSameTile(nAjustX-1, nAjustY  ))
            {
                return 4;
            }

            // Codes 5 to 8 cover neighbours touched only diagonally by a matching tile.
            if (borderMap.IfSameTile(nAjustX+1, nAjustY-1))
            {
                return 5;
            }

            if (borderMap.IfSameTile(nAjustX+1, nAjustY+1))
            {
                return 6;
            }

            if (borderMap.IfSameTile(nAjustX-1, nAjustY+1))
            {
                return 7;
            }

            if (borderMap.IfSameTile(nAjustX-1, nAjustY-1))
            {
                return 8;
            }

            return -1;
        }
    }
}
