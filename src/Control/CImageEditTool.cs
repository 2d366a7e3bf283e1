/*
 * Defines the abstract base for tools that edit an image interactively. Subclasses handle mouse
 * events on pixels, decide which pixels to highlight and may override the shown color, info-bar
 * text, overlap display and cursor. The constructor takes an undo manager, and subclasses store
 * image clones in it through AddUndoImage.
 */
using System.Windows.Forms;

namespace AltaRex.Control
{
    /// <summary>
    /// リアルタイムでイメージを編集するツールのクラス
    /// </summary>
    public abstract class CImageEditTool
    {
        /// <summary>
        /// Signature for a callback that receives the bSecondary flag and returns a color.
        /// </summary>
        public delegate CAPColor ColorSelectedHandler(bool bSecondary);

        /// <summary>
        /// Undo manager supplied by the constructor, where AddUndoImage stores image clones.
        /// </summary>
        protected CUndoRedoMng m_undoMng;
        
        public CImageEditTool(CUndoRedoMng undoMng)
        {
            m_undoMng = undoMng;
        }
        
        //
        // ツールの初期化
        //
        public abstract void InitTool(CAPImage img);
        
        //
        // マウスがピクセルの上を押された
        //
        public abstract void OnPixelMouseDown(int nX, int nY, MouseButtons nButton, CAPImage img);
        
        //
        // マウスがピクセルの上を離された
        //
        public abstract void OnPixelMouseUp(int nX, int nY, CAPImage img);
        
        //
        // マウスがピクセルの上を移動した
        //
        public abstract void OnPixelMouseMove(int nX, int nY, CAPImage img);
        
        //
        // ピクセルの上からマウスが外された
        //
        public abstract void OnPixelMouseOut();
        
        //
        // ツールの外にマウスが移動した
        //
        public abstract void OnToolOut(CAPImage img);
        
        //
        // ハイライトするピクセルかどうかの判定
        //
        public abstract bool IsPixelHighlight(int nX, int nY, int nMouseX, int nMouseY);
        
        //
        // 表示される色を取得
        //
        public virtual void GetPixelColor(int nX, int nY, int nMouseX, int nMouseY,
                byte r, byte g, byte b, byte f,
                out byte rNew, out byte gNew, out byte bNew, out byte fNew)
        {
            // By default each channel passes through unchanged, so pixels keep their color unless
            // a subclass overrides this.
            rNew = r;
            gNew = g;
            bNew = b;
            fNew = f;
        }
        
        //
        // インフォメーションバーに表示するテキストを取得
        //
        public virtual string GetInfoBarText(int nX, int nY)
        {
            return null;
        }

        //
        // オーバーラップ表示するかどうかの判定
        //
        public virtual bool IsShowOverlap()
        {
            return false;
        }

        //
        // 表示するカーソルを取得
        //
        public virtual Cursor GetCursor()
        {
            return Cursors.Default;
        }
        
        /// <summary>
        /// Adds a clone of img rather than img itself to the undo manager. A null image adds
        /// nothing.
        /// </summary>
        protected void AddUndoImage(CAPImage img)
        {
            if(img != null)
            {
                m_undoMng.AddObj(img.Clone());
            }
        }
    }
}
