/*
 * Shows a palette as a clickable grid of up to 32 color cells, with a transparent strip and a
 * swatch for the current color below it, and Save and Load buttons along the bottom. Left clicks
 * choose the primary color and right clicks choose the secondary one. Each choice is stored as an
 * index (a cell index, INDEX_TRANS or INDEX_SELECTED) together with a CAPColor, and the getters
 * and the frame pens read those indices. Every region's rectangle is recomputed from the control's
 * current Width and Height, so painting and hit testing always agree after a resize.
 * Double-clicking a cell or the swatch opens a color editor and writes the result back into the
 * palette.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex.Control
{
	/// <summary>
    /// Color palette control.
    /// </summary>
    public class APColorPalette : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Caps how many cells the grid shows: 4 columns by 8 rows, which matches the divisors in
        /// GetColorTableRect.
        /// </summary>
        const   int         NB_COLOR_DISPLAY = 32;
        /// <summary>
        /// Negative codes live in the same int as table indices. INDEX_TRANS means the transparent
        /// strip, INDEX_SELECTED means a color that is not a palette cell, and Int32.MinValue means
        /// nothing was hit or nothing is chosen yet.
        /// </summary>
        const   int         INDEX_TRANS      = -1;
        const   int         INDEX_SELECTED   = -2;

        /// <summary>
        /// The palette the grid shows. InitCompoPalette can replace it, and the save/load dialog
        /// and double-click editing change it in place.
        /// </summary>
        private CCompoPalette m_compoPalette;       // Composit palette
        private CAPColor    m_colorTrans;           // Color transparent

        // selected color
        private CAPColor    m_colorSelectedP;       // Selected color (Primary)
        /// <summary>
        /// Cached selected colors. The getters return these only when the matching index is
        /// negative and not INDEX_TRANS; otherwise they read the palette directly.
        /// </summary>
        private CAPColor    m_colorSelectedS;       // Selected color (secondary)
        /// <summary>
        /// Holds a cell index (0 or more), INDEX_TRANS, INDEX_SELECTED or Int32.MinValue. The value
        /// decides what the getters return and which frame is outlined.
        /// </summary>
        private int         m_nTableSelPrimai;      // Table selected index of compo pal ( Primary )
        private int         m_nTableSelSecond;      // Table selected index of compo pal ( Secondary )

        // for painting
        private Pen         m_penFrame;             // frame pen
        /// <summary>
        /// Selection frames are 3 px wide so they stand out against the 1 px gray frame of
        /// unselected cells.
        /// </summary>
        private Pen         m_penFrameSelPrimai;    // frame pen yellow ( selected primary )
        private Pen         m_penFrameSelSecond;    // frame pen blue   ( selected secondary )

        private System.Windows.Forms.ToolTip    toolTip;
        private APButtonText                    btnSave;
        private APButtonText                    btnLoad;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Both indices start at Int32.MinValue and the cached colors start null, so
        /// GetColorSelectedPrimary returns null until InitCompoPalette or a setter runs.
        /// </summary>
        public APColorPalette()
        {
            // init members
            m_compoPalette      = new CCompoPalette( true );
            m_colorTrans        = new CAPColor( 0, 0, 0, CAPColor.EFLAG.TRANS );

            m_nTableSelPrimai   = Int32.MinValue;
            m_nTableSelSecond   = Int32.MinValue;
                    
            m_penFrame          = new Pen( Brushes.Gray,   1 );
            m_penFrameSelPrimai = new Pen( Brushes.Yellow, 3 );
            m_penFrameSelSecond = new Pen( Brushes.Blue,   3 );

	        //
	        // Required for Windows Form Designer support
	        //
	        InitializeComponent();            
        }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 選択されている色を返す（見た目上の色）
        /// </summary>
	    /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
	    public CAPColor GetColorSelected() 
        {
		    // The no-argument form always reports the primary color.
		    return GetColorSelected( false );
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 選択されている色を返す
        /// </summary>
	    /// <param name="bSecondary"></param>
	    /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
	    public CAPColor GetColorSelected( bool bSecondary )
        {
		    if ( !bSecondary ) {
			    return GetColorSelectedPrimary();
		    }
		    return GetColorSelectedSecondary();
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 実際に選択されているプライマリカラーを返す
        /// </summary>
	    /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
	    public CAPColor GetColorSelectedPrimary()
        {
		    // A cell index is resolved against the live palette, so a cell edited after it was
		    // chosen is reflected here. INDEX_TRANS gives the shared transparent color, and any
		    // other negative value gives the cached field.
		    if( m_nTableSelPrimai >= 0 ) return m_compoPalette.GetColor( m_nTableSelPrimai );
		    else 
            {
			    if ( m_nTableSelPrimai == INDEX_TRANS ) return m_colorTrans;
			    else                                    return m_colorSelectedP;
		    }
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 実際に選択されているセカンダリカラーを返す
        /// </summary>
	    /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
	    public CAPColor GetColorSelectedSecondary() 
        {
		    // Uses the same resolution rules as the primary getter, but with the secondary index
		    // and cached color.
		    if( m_nTableSelSecond >= 0 ) return m_compoPalette.GetColor( m_nTableSelSecond );
		    else
            {
			    if( m_nTableSelSecond == INDEX_TRANS ) return m_colorTrans;
			    else                                   return m_colorSelectedS;
		    }
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// コンポパレット初期化
        /// </summary>
	    /// <param name="compoPal"></param>
        //-------------------------------------------------------------------------------------------------
	    public void InitCompoPalette( CCompoPalette compoPal )
	    {
		    // After the palette is swapped, the selection is reset: the primary becomes cell 0 and
		    // the secondary becomes transparent, so no old index is left pointing into the
		    // previous palette.
		    m_compoPalette = compoPal;
		    SetColorSelectedPrimary( 0 );
		    SetColorSelectedSecondary(INDEX_TRANS);
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 色から、テーブルのインデックスを返す
        /// </summary>
	    /// <param name="col"></param>
	    /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
	    private int GetTableIndexFromColor( CAPColor col ) 
        {
		    // Scans the whole palette, not only the 32 cells shown, and returns the first equal
		    // entry. With duplicate colors the lowest index wins.
		    for( int i=0; i < m_compoPalette.GetColorCount(); i++ ) 
            {
			    if( m_compoPalette.GetColor( i ).IsEqual( col ) ) {
				    return i;
			    }
		    }
            // A color that is not in the palette is classed as transparent when its f field is 1.
            // Otherwise it is kept as a free INDEX_SELECTED color.
            if (col.f == 1) return INDEX_TRANS;
            
            return INDEX_SELECTED;
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 実際に選択されているプライマリカラーを設定する
        /// </summary>
	    /// <param name="col"></param>
        //-------------------------------------------------------------------------------------------------
	    public void SetColorSelectedPrimary( CAPColor col ) 
        {
		    // The color overload sorts the color into a cell, the transparent strip or
		    // INDEX_SELECTED, and always caches the color itself. For INDEX_SELECTED the cache is
		    // the only source the getter reads.
		    m_nTableSelPrimai = GetTableIndexFromColor( col );
		    m_colorSelectedP  = col;
		    // Repaints so the frames and the swatch follow the new selection.
		    Invalidate();                    
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 実際に選択されているプライマリカラーを設定する
        /// </summary>
	    /// <param name="nColorIndex"></param>
        //-------------------------------------------------------------------------------------------------
	    public void SetColorSelectedPrimary( int nColorIndex ) 
        {
            // The index overload takes its color from the palette for a cell or uses the
            // transparent color for INDEX_TRANS. For INDEX_SELECTED or any other negative value,
            // the cached primary color is kept.
            m_nTableSelPrimai = nColorIndex;
            if( m_nTableSelPrimai >= 0 )            m_colorSelectedP = m_compoPalette.GetColor( m_nTableSelPrimai );
            if( m_nTableSelPrimai == INDEX_TRANS )  m_colorSelectedP = m_colorTrans;
            if( m_nTableSelPrimai == INDEX_SELECTED )   m_colorSelectedP = m_colorSelectedP;

            Invalidate();                    
        }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 実際に選択されているセカンダリカラーを設定する
        /// </summary>
	    /// <param name="col"></param>
        //-------------------------------------------------------------------------------------------------
	    public void SetColorSelectedSecondary( CAPColor col ) 
        {
		    m_nTableSelSecond = GetTableIndexFromColor( col );
		    m_colorSelectedS  = col;
		    Invalidate();
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 実際に選択されているセカンダリカラーを設定する
        /// </summary>
	    /// <param name="nColorIndex"></param>
        //-------------------------------------------------------------------------------------------------
	    public void SetColorSelectedSecondary( int nColorIndex ) 
        {
            // Clicking the selected swatch (INDEX_SELECTED) copies the current primary color into
            // the secondary. Cells and the transparent strip behave as in the primary overload.
            m_nTableSelSecond = nColorIndex;
            if( m_nTableSelSecond >= 0 )            m_colorSelectedS = m_compoPalette.GetColor( m_nTableSelSecond );
            if( m_nTableSelSecond == INDEX_TRANS )  m_colorSelectedS = m_colorTrans;
            if( m_nTableSelSecond == INDEX_SELECTED )   m_colorSelectedS = m_colorSelectedP;

            Invalidate();                    
        }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 一度に表示できるカラー数を返す
        /// </summary>
	    /// <returns>今回表示できるカラー数</returns>
        //-------------------------------------------------------------------------------------------------
	    private int GetNbDisplayColor()
        {
		    // A palette with fewer than 32 colors shows only that many cells, and a larger one
		    // shows its first 32.
		    return Math.Min( m_compoPalette.GetColorCount(), NB_COLOR_DISPLAY );
	    }

        //-------------------------------------------------------------------------------------------------
	    /// <summary>
        /// 色表示部分の高さ
        /// </summary>
	    private int GetVariableColorSectionHeight()
        {
		    // Removes a fixed 30 px from the height for the button row and the text under the
		    // swatch. Example: Height 150 gives 120.
		    return Height-10-20;		// Save ボタンの高さ 10, 選択している色表示部分の高さ 20
	    }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// パレット用色テーブルの色を特定するための参照
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private Rectangle GetColorTableRect(int i)
        {
            // The top 70% of the section holds the grid, split into 8 rows and 4 columns, with
            // each cell shrunk by 1 px on every side. Example: section 120 and Width 80 give cells
            // of 20×10. Cell 5 is column 1, row 1, so its rectangle is (21, 11, 18, 8).
            int  nSectionHeight     = GetVariableColorSectionHeight() * 70 / 100;
            int  nColorTableHeight  = nSectionHeight / 8;
            int  nColorTableWidth   = Width / 4;

            int x = i % 4;
            int y = i / 4;

            return new Rectangle( x*nColorTableWidth + 1, y*nColorTableHeight + 1, nColorTableWidth-2, nColorTableHeight-2 );
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 透明色の参照
        /// </summary>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private Rectangle GetColorTransparentRect()
        {
            // The transparent strip fills the band from 70% to 80% of the section, inset by 2 px.
            // With section 120 it spans 84 to 96, giving (2, 86, Width-4, 8).
            int nTop    = GetVariableColorSectionHeight()*70/100;
            int nBottom = GetVariableColorSectionHeight()*80/100;

            return new Rectangle( 2, nTop+2, Width-4, nBottom-nTop-4 );
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 選択されている色の参照
        /// </summary>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private Rectangle GetColorSelectedRect()
        {
            // The selected-color swatch fills the rest of the section, from 80% to 100%. With
            // section 120 it spans 96 to 120, giving (2, 98, Width-4, 20).
            int nTop    = GetVariableColorSectionHeight()*80/100;
            int nBottom = GetVariableColorSectionHeight()*100/100;

            return new Rectangle( 2, nTop+2, Width-4, nBottom-nTop-4 );
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// カラーテーブルのインデックスを取得
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private int GetColorIndexFromPoint( Point pt )
        {
            // Regions are tested in the order grid, transparent strip, swatch. Their bands do not
            // overlap, so at most one matches. Int32.MinValue tells callers the point hit none of
            // them, for example the 1 px gaps between cells.
            int nTableIndex;
            if( IsInColorTable( pt, out nTableIndex ) )      // パレットイメージ内に含まれているか？
            {
                return nTableIndex;
            }
            if( IsInColorTransparent( pt ) )                 // 透明色に含まれているか？
            {
                return INDEX_TRANS;
            }
            if( IsInColorSelected( pt ) )                    // 選択中の色に含まれているか？
            {
                return INDEX_SELECTED;
            }
            return Int32.MinValue;
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// テーブルインデックスの取得
        /// </summary>
        /// <param name="pt">検索座標</param>
        /// <param name="nTableIndex">検索結果格納先</param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private bool IsInColorTable( Point pt, out int nTableIndex)
        {
            // Only displayed cells whose palette entry is not null can be hit. On a miss,
            // nTableIndex is left at -1.
            int nDisplayColorNb  = GetNbDisplayColor();

            nTableIndex     = -1;

            for(int i=0; i<nDisplayColorNb; i++ )
            {
                Rectangle rectItemRect = GetColorTableRect( i );
                if( m_compoPalette.GetColor( i )!= null && rectItemRect.Contains( pt ) )
                {
                    nTableIndex = i;
                    return true;
                }
            }
            return false;   // NoColorItem
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 透明部分に含まれているか
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private bool IsInColorTransparent( Point pt)
        {
            // Reuses the rectangle the painter draws, so a click always lands where the strip is
            // drawn.
            return GetColorTransparentRect().Contains( pt );
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 選択中の色に含まれているか
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private bool IsInColorSelected( Point pt)
        {
            return GetColorSelectedRect().Contains( pt );
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 枠のペンを取得
        /// </summary>
        /// <param name="nTableIndex"></param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------
        private Pen GetFramePen( int nTableIndex)
        {
            // The primary check runs first, so a cell that is both primary and secondary shows
            // yellow. A secondary set to INDEX_SELECTED (a copy of the primary) never gives the
            // swatch a blue frame. The swatch turns yellow only when the primary is
            // INDEX_SELECTED.
            if ( m_nTableSelPrimai == nTableIndex )     return m_penFrameSelPrimai;     // 選択されている色ならYelloで
            if ( m_nTableSelSecond == nTableIndex && nTableIndex != INDEX_SELECTED)    return m_penFrameSelSecond;     // セカンダリ色ならBlueで
            return m_penFrame;          // Frame is Gray.
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Child control の位置割り直し
        /// </summary>
        //-------------------------------------------------------------------------------------------------
        private void ReallocChildControl()
        {
            // Both buttons sit 2 px above the bottom edge and each takes half the width minus 4.
            // Example: Width 80 places Save at x=2 and Load at x=42, each 36 wide. Load takes its
            // height from btnSave.
            btnSave.Location = new Point(2, Height - btnSave.Height - 2);
            btnLoad.Location = new Point(Width/2 + 2, Height - btnLoad.Height - 2);
			btnSave.Size = new Size( Width/2 - 4, btnSave.Height );
            btnLoad.Size = new Size( Width/2 - 4, btnSave.Height );
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The frame pens were created in the constructor and are not in components, so they
            // are disposed separately, and only on the disposing path.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            if( disposing )
            {
                m_penFrame.Dispose();
                m_penFrameSelPrimai.Dispose();
                m_penFrameSelSecond.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSave = new APButtonText();
            this.btnLoad = new APButtonText();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.BorderSize = 2;
            this.btnSave.FontSize = CRuntimeFont.EFontSize.SizeSmall;
            this.btnSave.Location = new System.Drawing.Point(8, 128);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(56, 16);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "save";
            this.toolTip.SetToolTip(this.btnSave, "Save current palette to a file");
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.BorderSize = 2;
            this.btnLoad.FontSize = CRuntimeFont.EFontSize.SizeSmall;
            this.btnLoad.Location = new System.Drawing.Point(72, 128);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(72, 16);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "load";
            this.toolTip.SetToolTip(this.btnLoad, "Load palette from a file");
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // APColorPalette
            // 
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Name = "APColorPalette";
            this.SizeChanged += new System.EventHandler(this.APColorPalette_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.APColorPalette_Paint);
            this.DoubleClick += new System.EventHandler(this.APColorPalette_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.APColorPalette_MouseDown);
            this.ResumeLayout(false);
        }
        #endregion

        //*************************************************************************************************
        //  Message handling
        //*************************************************************************************************
        /// <summary>
        /// 背景色
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            // The getter returns the parent's background while the control has a parent, so the
            // control blends in. A value passed to the setter shows only when there is no parent.
            get{
                if (Parent == null)
                    return base.BackColor;
                else
                    return Parent.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //-------------------------------------------------------------------------------------------------
        private void APColorPalette_SizeChanged(object sender, System.EventArgs e)
        {
            // Button positions depend on Width and Height, so they are redone on every size
            // change. The painted regions need no update because they are recomputed on each
            // paint.
            ReallocChildControl();
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Save button message handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //-------------------------------------------------------------------------------------------------
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // The dialog works on the live palette object; the flag is true for saving and false
            // for loading. The control repaints afterwards so that any changed colors show.
            using( FormPaletteSaveLoad form = new FormPaletteSaveLoad(m_compoPalette, true ) )
            {
                form.ShowDialog();
            }
            Invalidate();
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Load button message handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //-------------------------------------------------------------------------------------------------
        private void btnLoad_Click(object sender, System.EventArgs e)
        {
            // Same dialog with the flag set to false. Cell selections are kept as indices and
            // resolve against the loaded colors.
            using( FormPaletteSaveLoad form = new FormPaletteSaveLoad(m_compoPalette, false ) )
            {
                form.ShowDialog();
            }
            Invalidate();              
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// OnPaint
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //-------------------------------------------------------------------------------------------------
        private void APColorPalette_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Paints in the order grid, transparent strip, swatch. Each part draws its own frame
            // and fill.
            PaintColorTable(e.Graphics);
            PaintColorTransparent(e.Graphics);
            PaintColorSelected(e.Graphics);        
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// テーブル表示
        /// </summary>
        /// <param name="graph"></param>
        //-------------------------------------------------------------------------------------------------
        private void PaintColorTable( Graphics graph)
        {
            // Null palette entries are left blank: no frame and no fill.
            int nColorDisplayNb      = GetNbDisplayColor();

            for(int i=0; i<nColorDisplayNb; i++ )
            {
                CAPColor col         = m_compoPalette.GetColor(i);
                Rectangle  rectItem   = GetColorTableRect( i );
                if( col != null )
                {
                    // 枠（選択されてるか否かに関わらず描画）
                    graph.DrawRectangle( GetFramePen( i ),rectItem );

                    // 描画矩形と同じサイズの色表示領域
                    rectItem.Inflate(-2,-2);
                    // The fill sits inside the frame. Example: the cell (21, 11, 18, 8) shrinks to
                    // (23, 13, 14, 4), then grows to 15×5.
                    rectItem.Width  += 1;
                    rectItem.Height += 1;
                    using( SolidBrush brush = new SolidBrush( col.ToColor() ) )
                    {
                        graph.FillRectangle( brush, rectItem );
                    }
                }
            }
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 透明部分表示
        /// </summary>
        /// <param name="graph"></param>
        //-------------------------------------------------------------------------------------------------
        private void PaintColorTransparent( Graphics graph)
        {
            // The strip's frame comes from GetFramePen(-1) (INDEX_TRANS). It is blue after
            // InitCompoPalette sets the secondary to transparent, and yellow only if the primary
            // was set to a transparent color.
            Rectangle  rectItem  = GetColorTransparentRect();

            // 枠（選択されてるか否かに関わらず描画）
            graph.DrawRectangle( GetFramePen( -1 ),rectItem );

            // 描画矩形と同じサイズの色表示領域
            rectItem.Inflate(-2,-2);
            rectItem.Width  += 1;
            rectItem.Height += 1;
            // Transparency is drawn as a black fill.
            graph.FillRectangle( Brushes.Black, rectItem );

            // バッテン追加
            Point pt = new Point( rectItem.Left + rectItem.Width/2, rectItem.Top + rectItem.Height/2 );
            // Two short gray diagonals, each 2 px across, form a small X at the center of the
            // fill.
            graph.DrawLine( Pens.Gray, new Point( pt.X-1, pt.Y-1 ), new Point( pt.X+1, pt.Y+1 ) );
            graph.DrawLine( Pens.Gray, new Point( pt.X-1, pt.Y+1 ), new Point( pt.X+1, pt.Y-1 ) );
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// 選択中の色描画
        /// </summary>
        /// <param name="graph"></param>
        //-------------------------------------------------------------------------------------------------
        private void PaintColorSelected( Graphics graph)
        {
            // The RGB caption goes in a 10 px band that starts 2 px below the swatch frame. With
            // section 120 that band is 120 to 130, above the buttons.
            Rectangle  rectItem  = GetColorSelectedRect();

            // 確認用に RGB 数値も書いておく
            Rectangle rectString = new Rectangle( rectItem.Left, rectItem.Bottom + 2, rectItem.Width, 10 );

            // 枠（選択されてるか否かに関わらず描画）
            graph.DrawRectangle( GetFramePen(INDEX_SELECTED), rectItem );

            // 描画矩形と同じサイズの色表示領域
            rectItem.Inflate(-2,-2);
            rectItem.Width  += 1;
            rectItem.Height += 1;

            // The swatch always shows the cached primary color, not the getter's result. It is
            // skipped while no primary has been set.
            if( m_colorSelectedP != null )
            {
                using( SolidBrush brush = new SolidBrush(   m_colorSelectedP.ToColor() ) )
                {
                    graph.FillRectangle( brush, rectItem );
                }
                // The caption gives the red, green and blue components separated by " - ", in
                // white with the shared small font.
                graph.DrawString( m_colorSelectedP.r + " - " + m_colorSelectedP.g + " - " + m_colorSelectedP.b, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, rectString, CRuntimeFont.Instance.GetAlignCenter() );
            }
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //-------------------------------------------------------------------------------------------------
        private void APColorPalette_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Hits outside every region are ignored.
            int nItemId = GetColorIndexFromPoint( new Point( e.X, e.Y ) );
            if( nItemId != Int32.MinValue )
            {
                // The transparent strip can be chosen only as the secondary color. Right clicks
                // accept every region, and a right click on the swatch copies the primary into the
                // secondary.
                if( e.Button == MouseButtons.Left && nItemId != INDEX_TRANS )
                {
                    SetColorSelectedPrimary( nItemId );
                }
                if( e.Button == MouseButtons.Right )
                {
                    SetColorSelectedSecondary( nItemId );
                }
            }
        }

        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Double Clickの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //-------------------------------------------------------------------------------------------------
        private void APColorPalette_DoubleClick(object sender, System.EventArgs e)
        {
            // 座標を取得して、色選択の必要があるかどうか調べる
            Point   pt  = this.PointToClient( System.Windows.Forms.Cursor.Position );
            // DoubleClick carries no coordinates, so the cursor position is converted to client
            // coordinates instead.
            int     n   = GetColorIndexFromPoint( pt );

            // Only grid cells and the swatch can be edited. Double-clicking the transparent strip
            // or empty space does nothing.
            if( n >= 0 || n == INDEX_SELECTED )
            {
                // The editor is seeded with the cell's palette color or with the cached primary
                // color.
                CAPColor colorBase  = (n>=0) ? m_compoPalette.GetColor( n ) : m_colorSelectedP;
                CAPColor colorNew   = APColorSelector.OpenColorForm( this, colorBase );

                // When the editor returns null, nothing changes.
                if( colorNew != null )
                {
                    // A cell edit writes into the shared palette first. The color overload that
                    // follows then finds the new color in the palette and selects that cell (or an
                    // earlier duplicate) as the primary. An edited swatch color becomes the
                    // primary by value.
                    if( n >= 0 )   m_compoPalette.SetColor( n, colorNew );

                    SetColorSelectedPrimary( colorNew );
                }
            }
            
        }
    }
}
