/*
 * Shows a scrolling list of items from an IAPCollection. It uses a fixed pool of row controls
 * (CSubCtrl subclasses) that are rebound to other data indexes as the vertical scroll value
 * changes, instead of one control per item. CreateSubCtrl must supply the row type and height
 * before any rows exist, and SetData supplies the collection and its count limits. Until both are
 * set, the refresh helpers return early. Each scroll, resize or data change runs the same chain:
 * rebuild or rebind the rows with AssignSubCtrl, then resize the scroll range with RefreshScroll,
 * and data changes then set the selection, which raises ListSelectChanged. Row controls call back
 * into the list through the CSubCtrl helpers to select, delete or move items.
 */
using System;

using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace AltaRex.Control
{
  public class APListBlock : APScrollableControl
  {	
    public delegate void ListSelectionChangeHandler(int nSelected);
    public event ListSelectionChangeHandler ListSelectChanged;

    /// <summary>
    /// Shown in the first empty row slot only while the data count is below m_nDataCountMax;
    /// AssignSubCtrl sets its Top.
    /// </summary>
    private APButtonText btnAddNew;
    private Rectangle m_rectSubCtrl;
    private CDrawRectLarge m_drawBorder;
      
    /// <summary>
    /// Row type given to CreateSubCtrl; it must derive from CSubCtrl and have a constructor taking
    /// an APListBlock, since Activator passes this.
    /// </summary>
    private Type m_typeSubCtrl;
    private int m_nSubCtrlHeight;
    /// <summary>
    /// Row pool sized to the control height, not to the data count; row i shows data index scroll
    /// value + i.
    /// </summary>
    private CSubCtrl[] m_arrSubCtrl;

    /// <summary>
    /// Index into m_lstData, or -1 for no selection.
    /// </summary>
    private int m_nSelected;
    private IAPCollection m_lstData;
    /// <summary>
    /// Deletion is refused once the count is down to m_nDataCountMin, and the add button is hidden
    /// once the count reaches m_nDataCountMax.
    /// </summary>
    private int m_nDataCountMin;
    private int m_nDataCountMax;
    private bool m_bCanDelete;
    private bool m_bCanMove;

    private System.ComponentModel.Container components = null;

    public APListBlock()
      : base (true, false)
    {
      m_typeSubCtrl = null;
      m_nSubCtrlHeight = 0;
      m_arrSubCtrl = null;

      m_lstData = null;
      m_nSelected = -1;
      m_nDataCountMin = 0;
      m_nDataCountMax = 0;
      m_bCanDelete = false;
      m_bCanMove = false;

      InitializeComponent();
      m_drawBorder = new CDrawRectLarge( 4, Brushes.LightSkyBlue, null, this );

      this.ScrollChanged += new EventHandler(APListBlock_ScrollChange);
    }

    public void SetAddNewCaption( string strCaption )
    {
      btnAddNew.Text = strCaption;
    }

    public object GetSelectedData()
    {
      if (m_nSelected < 0)
        return null;
      return m_lstData.GetObj(m_nSelected);
    }

    public int GetSelectedDataIndex()
    {
      return m_nSelected;
    }

    /// <summary>
    /// Stores the index without a range check and scrolls it into view. It then repaints the rows
    /// so their highlight follows, and raises ListSelectChanged even if the index did not change.
    /// Passing -1 clears the selection.
    /// </summary>
    public void SetSelectedDataIndex( int nDataIndex )
    {
      m_nSelected = nDataIndex;
      AssertSelectionInView();

      this.Invalidate(true);

      if (ListSelectChanged != null)
        ListSelectChanged(m_nSelected);
    }

    /// <summary>
    /// With no selection (-1) and a non-empty list, the first branch selects item 0. At the last
    /// item it wraps to 0 only when bCycle is set. Needs m_lstData to be set.
    /// </summary>
    public void SelectNextData( bool bCycle )
    {
      if (m_nSelected < m_lstData.CountObj() - 1)
      {
        SetSelectedDataIndex(m_nSelected + 1);
      }
      else
      {
        if (bCycle && m_lstData.CountObj() > 0)
        {
          SetSelectedDataIndex(0);
        }
      }
    }

    /// <summary>
    /// At item 0 or with no selection, it wraps to the last item only when bCycle is set; otherwise
    /// nothing changes.
    /// </summary>
    public void SelectPrevData( bool bCycle )
    {
      if (m_nSelected > 0)
      {
        SetSelectedDataIndex(m_nSelected - 1);
      }
      else
      {
        if (bCycle && m_lstData.CountObj() > 0)
        {
          SetSelectedDataIndex(m_lstData.CountObj() - 1);
        }
      }
    }

    /// <summary>
    /// Scrolls the least distance that puts the selection inside the page of fully shown rows.
    /// Example: a page of 4, scroll 0 and selection 5 give scroll 5 - 4 + 1 = 2, showing items 2 to
    /// 5.
    /// </summary>
    private void AssertSelectionInView()
    {
      if (m_nSelected >= 0 && m_nSelected < m_lstData.CountObj())
      {
        if (m_nSelected < this.GetScrollVValue())
          SetScrollValueV(m_nSelected);
        if (m_nSelected >= this.GetScrollVValue() + GetSubCtrlScrollView())
          SetScrollValueV(m_nSelected - (GetSubCtrlScrollView()) + 1);
      }
    }

    /// <summary>
    /// Replaces the collection and its limits, rebinds the rows, resets the scroll range and clears
    /// the selection.
    /// </summary>
    public void SetData( IAPCollection lst, int nMin, int nMax, bool bCanDelete, bool bCanMove )
    {
      m_lstData = lst;
      m_nDataCountMin = nMin;
      m_nDataCountMax = nMax;
      m_bCanDelete = bCanDelete;
      m_bCanMove = bCanMove;
      
      AssignSubCtrl();
      RefreshScroll();
      SetSelectedDataIndex(-1);
    }
    
    /// <summary>
    /// The index returned by AddNewObj becomes the selection, so a negative result, such as a
    /// cancelled add, clears it.
    /// </summary>
    public void AddNewData()
    {
      int nNew = m_lstData.AddNewObj();
      AssignSubCtrl();
      RefreshScroll();
      SetSelectedDataIndex(nNew);
    }

    /// <summary>
    /// Also decides each row's delete flag through AssignSubCtrl. The index is only checked against
    /// the upper bound.
    /// </summary>
    public bool CanDeleteData( int nDataIndex )
    {
      return m_bCanDelete && m_lstData.CountObj() > m_nDataCountMin && nDataIndex < m_lstData.CountObj();
    }

    public void DeleteData( int nDataIndex )
    {
      if (CanDeleteData(nDataIndex))
      {
        m_lstData.DeleteObj(nDataIndex);
        AssignSubCtrl();
        RefreshScroll();
        if (m_lstData.CountObj() > 0)
        {
          // Keeps the selection at the deleted position, clamped to the new last item: deleting
          // item 4 of 5 leaves 4 items and selects 3.
          SetSelectedDataIndex( System.Math.Max( System.Math.Min( nDataIndex, m_lstData.CountObj() - 1 ), 0 ) );
        }
        else
        {
          SetSelectedDataIndex(-1);
        }
      }
    }

    /// <summary>
    /// Moving swaps the selected item with the target, so it needs a selection and a different
    /// target.
    /// </summary>
    public bool CanMoveData(int nDataIndex)
    {
      return m_bCanMove && m_nSelected != -1 && m_nSelected != nDataIndex && nDataIndex < m_lstData.CountObj();
    }

    public void MoveData(int nDataIndex)
    {
      if (CanMoveData(nDataIndex))
      {
        object objTemp = m_lstData.GetObj(nDataIndex);
        // Swap through objTemp; the selection then follows the moved item to nDataIndex.
        m_lstData.SetObj(nDataIndex, m_lstData.GetObj(m_nSelected));
        m_lstData.SetObj(m_nSelected, objTemp);

        AssignSubCtrl();
        RefreshScroll();
        SetSelectedDataIndex(nDataIndex);
      }
    }

    /// <summary>
    /// Rows are built only once m_typeSubCtrl is set, and SizeChanged rebuilds them from the stored
    /// type and height.
    /// </summary>
    public void CreateSubCtrl( Type typeSubCtrl, int nCtrlHeight ) 
    {
      m_typeSubCtrl = typeSubCtrl;
      m_nSubCtrlHeight = nCtrlHeight;
      CreateSubCtrl();
    }

    private void CreateSubCtrl()
    {
      if (m_typeSubCtrl == null)
        return;

      // One row more than fits fully, so the last row fills the leftover space. Example: Height
      // 208 and a row height of 48 give 200 / 48 + 1 = 5 rows. A row height of zero would divide
      // by zero.
      int nNumSub = (this.Height - 8) / m_nSubCtrlHeight + 1;
      // Array of the concrete row type; the cast to CSubCtrl[] relies on array covariance, so the
      // type must derive from CSubCtrl.
      m_arrSubCtrl = (CSubCtrl[]) System.Array.CreateInstance( m_typeSubCtrl,  nNumSub);
      for (int i = 0; i < m_arrSubCtrl.Length; i++)
      {
        CSubCtrl ctrl = (CSubCtrl) System.Activator.CreateInstance(m_typeSubCtrl, new Object[] { this});
        this.Controls.Add(ctrl);
        m_arrSubCtrl[i] = ctrl;
        // The width is replaced in SetLayoutChildCtrl; the height set here is what the layout uses
        // for each full row.
        ctrl.Size = new Size(12, m_nSubCtrlHeight);
      }
      SetLayout();
    }

    private void SetLayout()
    {
      int nBorder = m_drawBorder.GetBorderWidth();
      // Bottom is the last line inside the border, as SetLayoutChildCtrl lets the last row reach Bottom + 1
      m_rectSubCtrl = new Rectangle(nBorder, nBorder, this.Width - 2*nBorder, this.Height - 2*nBorder - 1);
      SetLayoutChildCtrl();
    }

    private void SetLayoutChildCtrl()
    {
      // The add button is 12 pixels narrower than the row area on each side and centred; its Top
      // is left to AssignSubCtrl.
      btnAddNew.Size = new Size( m_rectSubCtrl.Width - 2*12, btnAddNew.Height );
      btnAddNew.Location = new Point( m_rectSubCtrl.Left + (m_rectSubCtrl.Width - btnAddNew.Width) / 2, btnAddNew.Top);

      if (m_arrSubCtrl != null)
      {
        int nPos = m_rectSubCtrl.Top;
        for (int i = 0; i < m_arrSubCtrl.Length; i++)
        {
          CSubCtrl ctrl = m_arrSubCtrl[i];

          // The row that would reach Bottom is cut to end exactly at it. Example: Top 4, Bottom
          // 203 and rows of 48 start at 4, 52, 100, 148 and 196, and the last row gets 203 - 196 +
          // 1 = 8 pixels.
          int nHeight = (nPos + ctrl.Height 
            >= m_rectSubCtrl.Bottom) ? m_rectSubCtrl.Bottom - nPos + 1
            : ctrl.Height;

          ctrl.Location = new Point(m_rectSubCtrl.Left, nPos);
          ctrl.Size = new Size(m_rectSubCtrl.Width, nHeight);
          
          nPos += nHeight;
        }
      }
    }

    private void RefreshScroll()
    {
      if (m_arrSubCtrl == null ||
        m_lstData == null)
        return;

      SetScrollV( m_lstData.CountObj(), this.GetSubCtrlScrollView() );
    }

    /// <summary>
    /// Page size in rows: the pool minus its trailing partial row, never below 1, or 0 while rows
    /// or data are missing.
    /// </summary>
    private int GetSubCtrlScrollView()
    {
      if (m_arrSubCtrl == null ||
        m_lstData == null)
        return 0;

      return System.Math.Max(m_arrSubCtrl.Length - 1, 1);
    }

    /// <summary>
    /// Binds row i to data index scroll value + i; rows past the data are cleared with index -1 and
    /// hidden. The add button goes one pixel below the Top of the first hidden row. It stays hidden
    /// when every row is used, when no data is set or when the maximum count is reached.
    /// </summary>
    private void AssignSubCtrl()
    {
      if (m_arrSubCtrl == null)
        return;

      int nAddTop = -1;
      for (int i = 0; i < m_arrSubCtrl.Length; i++)
      {
        CSubCtrl ctrl = m_arrSubCtrl[i];
        int nDataIndex = SubCtrlIndexToDataIndex(i);
        if (m_lstData != null && nDataIndex < m_lstData.CountObj())
        {
          ctrl.SetData( m_lstData.GetObj( nDataIndex ), nDataIndex, CanDeleteData( nDataIndex ) );
          ctrl.Visible = true;
        }
        else
        {
          ctrl.SetData( null, -1, false );
          ctrl.Visible = false;
          if (nAddTop == -1)
            nAddTop = ctrl.Top;
        }
      }

      if (nAddTop != -1 && m_lstData != null && m_lstData.CountObj() < m_nDataCountMax)
      {
        btnAddNew.Top = nAddTop+1;
        btnAddNew.Visible = true;
      }
      else
      {
        btnAddNew.Visible = false;
      }
    }

    private int DataIndexToSubCtrlIndex( int iData )
    {	
      return iData - this.GetScrollVValue();
    }

    private int SubCtrlIndexToDataIndex( int iSub )
    {
      return this.GetScrollVValue() + iSub;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        DisposeSubCtrl();
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Removes each row from Controls before disposing it. It leaves m_arrSubCtrl null, so the
    /// refresh helpers skip rows until CreateSubCtrl runs again.
    /// </summary>
    private void DisposeSubCtrl()
    {
      if (m_arrSubCtrl != null)
      {
        for (int i = 0; i < m_arrSubCtrl.Length; i++)
        {
          CSubCtrl ctrl = m_arrSubCtrl[i];
          this.Controls.Remove(ctrl);
          ctrl.Dispose();
          m_arrSubCtrl[i] = null;
        }
        m_arrSubCtrl = null;
      }
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(APListBlock));
      this.btnAddNew = new APButtonText();
      this.SuspendLayout();
      // 
      // btnAddNew
      // 
      this.btnAddNew.Location = new System.Drawing.Point(32, 96);
      this.btnAddNew.Name = "btnAddNew";
      this.btnAddNew.Size = new System.Drawing.Size(88, 24);
      this.btnAddNew.TabIndex = 2;
      this.btnAddNew.Text = "Add New";
      this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
      // 
      // APListBlock
      // 
      this.Controls.Add(this.btnAddNew);
      this.Name = "APListBlock";
      this.SizeChanged += new System.EventHandler(this.APListBlock_SizeChanged);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.APListBlock_Paint);
      this.ResumeLayout(false);

    }
    #endregion

    private void APListBlock_ScrollChange(object sender, EventArgs e)
    {
      AssignSubCtrl();
      this.Invalidate(true);      
    }

    /// <summary>
    /// The row count depends on Height, so the pool is rebuilt first and only then rebound and the
    /// scroll range recomputed. AssignSubCtrl and RefreshScroll do nothing while no rows exist.
    /// </summary>
    private void APListBlock_SizeChanged(object sender, System.EventArgs e)
    {
      DisposeSubCtrl();
      CreateSubCtrl();
      AssignSubCtrl();
      RefreshScroll();
      this.Invalidate(true);      
    }

    private void btnAddNew_Click(object sender, System.EventArgs e)
    {
      AddNewData();
      this.Invalidate(true);      
    }

    private void APListBlock_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      m_drawBorder.Draw(this.ClientRectangle, e.Graphics);
    }



    /// <summary>
    /// Base class for row controls. Subclasses override SetData and must call the base version so
    /// the data index and delete flag stay current for the helpers below.
    /// </summary>
    public class CSubCtrl : UserControl
    {
      protected APListBlock m_ctrlListBlock;
      protected int m_iDataIndex;
      protected bool m_bCanDelete;
      

      /// <summary>
      /// Leaves the owning list null, so the helper methods do nothing.
      /// </summary>
      public CSubCtrl()
      {
      }

      public CSubCtrl( APListBlock ctrlListBlock )
      {
        m_ctrlListBlock = ctrlListBlock;
      }

      public virtual void SetData( object obj, int iDataIndex, bool bCanDelete )
      {
        m_iDataIndex = iDataIndex;
        m_bCanDelete = bCanDelete;
      }

      protected bool IsSelectedData()
      {
        if (m_ctrlListBlock == null)
          return false;
        return m_ctrlListBlock.GetSelectedDataIndex() == m_iDataIndex;
      }

      /// <summary>
      /// Calls SetSelectedDataIndex only when the selection differs, so clicking the selected row
      /// does not raise ListSelectChanged again.
      /// </summary>
      protected void SetSelectedData()
      {
        if (m_ctrlListBlock != null)
          if (!IsSelectedData())
            m_ctrlListBlock.SetSelectedDataIndex(m_iDataIndex);
      }

      protected void DeleteData()
      {
        if (m_ctrlListBlock != null)
          m_ctrlListBlock.DeleteData(m_iDataIndex);
      }

      /// <summary>
      /// Swaps the list's selected item with this row's item, if CanMoveData allows it.
      /// </summary>
      protected void MoveData()
      {
        if (m_ctrlListBlock != null)
          m_ctrlListBlock.MoveData(m_iDataIndex);
      }
    }
  }
}
