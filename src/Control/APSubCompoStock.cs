/*
 * Renders one entry of a component stock list as an APListBlock row. The row shows a preview
 * image, a name, a delete button and, for tiles, a border option, with tooltips describing how the
 * entry's type is used. Two pseudo entries with the code "#ERASE#" (options 0 and 1) stand for
 * erase tools and get no preview, delete button or drag. Pressing the left button and moving at
 * least MOUSE_DISTANCE_FOR_DRAG pixels hands the stock entry to the hosting FormMovie to start a
 * drag. The nested CCompoStockTypeList adapts a CMovieCompoStock to IAPCollection for one
 * component type, so APListBlock can list, add, delete and reorder its entries.
 */
using System;

using System.Drawing;
using System.Collections;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace AltaRex.Control
{
  public partial class APSubCompoStock : APListBlock.CSubCtrl
  {
    private const int MOUSE_DISTANCE_FOR_DRAG = 3;

    private APLabel lblCompoName;
    private APButtonImage btnDelete;
    
    private Pen m_penNormal;
    private Pen m_penHighlight;
    
    /// <summary>
    /// Stock entry bound by SetData; null for an unused row.
    /// </summary>
    private CMovieCompoStock.CStock m_stockCompo;
    private Bitmap m_bmpPreview;

    /// <summary>
    /// Set for SCENERY, FLAT and SPRITE components by SetFormInfoCompoType, and cleared when no
    /// component is bound.
    /// </summary>
    private bool m_bAllowDrag;
    /// <summary>
    /// Left-button press point, or undefined when no drag is pending.
    /// </summary>
    private SPoint m_ptMouseDown;

    private APSelectOptionImg optTileBorder;
    private System.Windows.Forms.ToolTip toolTip;
    private System.ComponentModel.IContainer components;

    public APSubCompoStock()
    {
      InitializeComponent();
      InitializeComponentCustom();
      m_penNormal = new Pen(Brushes.Gray, 1);
      m_penHighlight = new Pen(Brushes.Yellow, 4);
      m_ptMouseDown.SetUndef();
    }

    public APSubCompoStock(APListBlock ctrlListBlock)
      : base(ctrlListBlock)
    {
      InitializeComponent();
      InitializeComponentCustom();
      m_penNormal = new Pen(Brushes.Gray, 1);
      m_penHighlight = new Pen(Brushes.Yellow, 4);
      m_ptMouseDown.SetUndef();
    }

    /// <summary>
    /// obj may be null, which is how the list clears hidden rows; otherwise it must be a
    /// CMovieCompoStock.CStock.
    /// </summary>
    public override void SetData(object obj, int iDataIndex, bool bCanDelete)
    {
      base.SetData (obj, iDataIndex, bCanDelete);
      m_stockCompo = (CMovieCompoStock.CStock) obj;
      SetFormInfo();
      
    }

    private void SetFormInfo()
    {
      if (m_stockCompo != null)
      {
        // Erase pseudo entry: option 1 is shown as erasing the border, as in the TILE list built
        // by CCompoStockTypeList.
        if (m_stockCompo.GetCompoCode() == "#ERASE#" )
        {
          lblCompoName.Text = m_stockCompo.GetOption() == 1 ? "Erase border" : "Erase";

          m_bmpPreview = null;
          btnDelete.Visible = false;

          SetFormInfoCompoType(null, null);
        }
        else
        {
          // A code missing from the cache gives a null component, shown as "#err compo#" with no
          // type-specific setup.
          CComponent compo = CMovieCompoCache.Instance.GetCompo(m_stockCompo.GetCompoCode());

          m_bmpPreview = CMovieCompoCache.Instance.GetPreviewImage(m_stockCompo.GetCompoCode());

          lblCompoName.Text = compo != null ? compo.GetInfo().GetName() : "#err compo#";
          
          // m_bCanDelete comes from the list's CanDeleteData for this row's index.
          btnDelete.Visible = m_bCanDelete;

          SetFormInfoCompoType(m_stockCompo, compo);
        }
      }
      else
      {
        lblCompoName.Text = "";

        m_bmpPreview = null;
        btnDelete.Visible = false;

        SetFormInfoCompoType(null, null);
      }
    }

    private void SetGlobalCtrlToolTip( string str )
    {
      this.toolTip.SetToolTip( this, str );
    }

    private void SetFormInfoCompoType( CMovieCompoStock.CStock stock, CComponent compo )
    {
      if (stock == null || compo == null)
      {
        m_bAllowDrag = false;

        this.optTileBorder.Visible = false;

        SetGlobalCtrlToolTip("");
      }
      else
      {
        switch (compo.GetTypeCompo())
        {
          case CComponent.EType.TILE:
            this.optTileBorder.Visible = true;
            // Option 1 means the border option is checked, matching what optTileBorder_Changed
            // writes back.
            if (stock.GetOption() == 1)
              optTileBorder.SetSelected(false);
            else
              optTileBorder.SetUnSelected(false);
            
            SetGlobalCtrlToolTip("Select a TILE and click on the scene for drawing.");
            break;

          case CComponent.EType.SCENERY:
            m_bAllowDrag = true;
            SetGlobalCtrlToolTip("Drag and Drop into the scene to insert a new SCENERY.");
            break;

          case CComponent.EType.FLAT:
            m_bAllowDrag = true;
            SetGlobalCtrlToolTip("Drag and Drop into the scene to insert a new ACTOR.");
            break;

          case CComponent.EType.SPRITE:
            m_bAllowDrag = true;
            SetGlobalCtrlToolTip("Drag and Drop into the scene to insert a new ACTOR.");
            break;

          default:
            break;
        }
      }

    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponentCustom()
    {
      this.optTileBorder.AttachToSelf( new COptionController.SelectionChangedEventHandler(optTileBorder_Changed) );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(APSubCompoStock));
      this.lblCompoName = new APLabel();
      this.btnDelete = new AltaRex.Control.APButtonImage();
      this.optTileBorder = new AltaRex.Control.APSelectOptionImg();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // lblCompoName
      // 
      this.lblCompoName.Enabled = false;
      this.lblCompoName.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
      this.lblCompoName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
      this.lblCompoName.Location = new System.Drawing.Point(48, 4);
      this.lblCompoName.Name = "lblCompoName";
      this.lblCompoName.Size = new System.Drawing.Size(84, 20);
      this.lblCompoName.TabIndex = 0;
      this.lblCompoName.Text = "xxx";
      this.lblCompoName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // btnDelete
      // 
      this.btnDelete.BorderSize = 2;
      this.btnDelete.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.ButtonImage")));
      this.btnDelete.Location = new System.Drawing.Point(112, 24);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(20, 20);
      this.btnDelete.TabIndex = 1;
      this.toolTip.SetToolTip(this.btnDelete, "Deletes from stock list. Will not affect already placed components.");
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // optTileBorder
      // 
      this.optTileBorder.BorderSize = 2;
      this.optTileBorder.ClickAction = AltaRex.Control.APSelectOption.EClickAction.CHECK;
      this.optTileBorder.Location = new System.Drawing.Point(48, 24);
      this.optTileBorder.Name = "optTileBorder";
      this.optTileBorder.OptionImage = ((System.Drawing.Image)(resources.GetObject("optTileBorder.OptionImage")));
      this.optTileBorder.Size = new System.Drawing.Size(20, 20);
      this.optTileBorder.TabIndex = 3;
      this.toolTip.SetToolTip(this.optTileBorder, "Draws borders arround the tile.");
      this.Controls.Add(this.optTileBorder);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.lblCompoName);
      this.Name = "APSubCompoStock";
      this.Size = new System.Drawing.Size(136, 48);
      this.Click += new System.EventHandler(this.APSubCompoStock_Click);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.APSubCompoStock_MouseUp);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.APSubCompoStock_Paint);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.APSubCompoStock_MouseMove);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.APSubCompoStock_MouseDown);
      this.ResumeLayout(false);

    }
    #endregion

    private void APSubCompoStock_Click(object sender, System.EventArgs e)
    {
      SetSelectedData();
    }

    private void APSubCompoStock_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      if (m_bmpPreview != null)
      {
        // Drawn at its own size, not scaled to the row.
        e.Graphics.DrawImageUnscaled(m_bmpPreview, 4, 4);
      }

      // Width - 1 and Height - 1 keep the outline's right and bottom edges inside the client area;
      // the 4-pixel yellow pen marks the selected row.
      e.Graphics.DrawRectangle( IsSelectedData() ? m_penHighlight : m_penNormal,
        0, 0, this.Width - 1, this.Height - 1 );
    }

    private void optTileBorder_Changed(System.Windows.Forms.Control ctrl)
    {
      if (m_stockCompo != null)
      {
        // Writes into the bound stock entry itself, so the border choice is kept with the stock
        // entry and not only in this row.
        m_stockCompo.SetOption( this.optTileBorder.IsSelected() ? 1 : 0 );
      }
    }

    /// <summary>
    /// A Helper class for listing compos by it's type
    /// </summary>
    public class CCompoStockTypeList : IAPCollection
    {
      private ArrayList m_lst;
      private CMovieCompoStock m_compoStock;
      private CComponent.EType m_nCompoType;

      public CCompoStockTypeList(CMovieCompoStock compoStock, CComponent.EType nCompoType)
      {
        m_compoStock = compoStock;
        m_nCompoType = nCompoType;
        m_lst = MakeCompoCodeList( compoStock, nCompoType );
      }

      /// <summary>
      /// For TILE lists the erase entry (option 0) is inserted at 0 and the erase-border entry
      /// (option 1) at 1, ahead of the stocked tiles.
      /// </summary>
      private ArrayList MakeCompoCodeList(CMovieCompoStock compoStock, CComponent.EType nCompoType)
      {
        ArrayList lst = compoStock.GetStockTypeList(nCompoType);

        if (nCompoType == CComponent.EType.TILE)
        {
          lst.Insert( 0, new CMovieCompoStock.CStock("#ERASE#",0) );
        }

        if (nCompoType == CComponent.EType.TILE)
        {
          lst.Insert( 1, new CMovieCompoStock.CStock("#ERASE#",1) );
        }

        return lst;
      }
      public int CountObj()
      {
        return m_lst.Count;
      }

      public Object GetObj(int i)
      {
        return m_lst[i];
      }

      /// <summary>
      /// Removes the entry from the underlying stock by its code, as well as from this list.
      /// </summary>
      public void DeleteObj(int i)
      {
        m_compoStock.RemoveStock( ((CMovieCompoStock.CStock)m_lst[i]).GetCompoCode() );
        m_lst.RemoveAt(i);
      }

      /// <summary>
      /// Replaces the entry in this list only; nothing is passed to m_compoStock.
      /// </summary>
      public int SetObj(int i, Object obj)
      {
        m_lst[i] = obj;
        return i;
      }

      /// <summary>
      /// Opens FormCompoLoad for this type. A component already in the list returns its current
      /// index. A new one is added to the cache and the stock, appended, and its new last index
      /// returned. Returns -1 when the dialog is cancelled or nothing is chosen, which APListBlock
      /// turns into no selection.
      /// </summary>
      public int AddNewObj()
      {
        using (FormCompoLoad frmLoad = new FormCompoLoad(false, m_nCompoType))
        if (frmLoad.ShowDialog() == DialogResult.OK)
        {
          CComponent compo = frmLoad.GetCompoSelected();
          if (compo != null)
          {
            int iIndex = GetCompoCodeIndex(compo.GetCode());
            if (iIndex == -1)
            {
              CMovieCompoCache.Instance.AddCompo(compo);
              m_compoStock.AddNewStock(compo.GetCode());
              return m_lst.Add( m_compoStock.GetStock(compo.GetCode()) );
            }
            else
            {
              return iIndex; // Already in List
            }
          }
        }
        return -1; // Cancelled
      }

      /// <summary>
      /// Linear search by component code; returns -1 when absent.
      /// </summary>
      private int GetCompoCodeIndex(string strCompoCode)
      {
        for (int i = 0; i < m_lst.Count; i++)
        {
          CMovieCompoStock.CStock stock = (CMovieCompoStock.CStock)m_lst[i];
          if (strCompoCode ==  stock.GetCompoCode() )
          {
            return i;
          }
        }
        return -1;
      }

    }

    private void btnDelete_Click(object sender, System.EventArgs e)
    {
      DeleteData();
    }

    /// <summary>
    /// Records where a left-button press starts; MouseMove decides whether a drag begins.
    /// </summary>
    private void APSubCompoStock_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        m_ptMouseDown = new SPoint(e.X, e.Y);
      }
    }

    private void APSubCompoStock_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      m_ptMouseDown.SetUndef();
    }

    /// <summary>
    /// Clears the press point first, so one press starts at most one drag. Then selects this row
    /// and passes the stock entry to FormMovie.LaunchDragStock. Nothing happens outside a FormMovie
    /// or for an unbound row.
    /// </summary>
    private void CallDragBegin()
    {
      m_ptMouseDown.SetUndef();
      FormMovie frmMovie = FindForm() as FormMovie;
      CMovieCompoStock.CStock stock = m_stockCompo;
      if (frmMovie != null && stock != null)
      {
        SetSelectedData();
        frmMovie.LaunchDragStock(stock);
      }
    }

    private void APSubCompoStock_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (m_bAllowDrag && !m_ptMouseDown.IsUndef())
      {
        // A move of 3 pixels or more on either axis starts the drag: a press at (10, 10) and a
        // move to (11, 13) gives a vertical distance of 3.
        if ( Math.Abs( e.X - m_ptMouseDown.m_nX ) >= MOUSE_DISTANCE_FOR_DRAG
          || Math.Abs( e.Y - m_ptMouseDown.m_nY ) >= MOUSE_DISTANCE_FOR_DRAG )
        {
          CallDragBegin();
        }
      }
    }
  }
}
