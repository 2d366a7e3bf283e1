/*
 * Hand-painted multi-column list. Columns are packed left to right, and each item is a key with an
 * array of cell strings. The selection is held by key rather than by position, so it survives
 * sorting. The first LINE_HEIGHT pixels hold the header row, and screen line i is drawn at
 * (i+1)*LINE_HEIGHT and shows item scroll value + i. A mouse press on a header cell sorts by that
 * column, and a press on a line selects its item. Several methods index the last column, so at
 * least one column must be defined before items are painted or clicked.
 */
using System;
using System.Drawing;

using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace AltaRex.Control
{

	/// <summary>
	/// Summary description for APListBox.
	/// </summary>
	public class APListBox : APScrollableControl {

		///////////////////////////////////////////////////////////////////////////////////
		/// public  members

		// notification
		public EventHandler ItemDoubleClicked;
		/// <summary>
		/// Both notifications are plain delegate fields, not events, and are raised with null
		/// EventArgs.
		/// </summary>
		public EventHandler ItemSelectionChanged;

		///////////////////////////////////////////////////////////////////////////////////
		/// public methods

		// constructor
		public APListBox() : base(true,false) {
			// -1 in m_iCurrentSortCol means no column is sorted; -1 in m_iCurrentOverLine means
			// the pointer is over no line.
			m_lstItem				= new ArrayList();
			m_lstColDef				= new ArrayList();
			m_objSelectedKey		= null;
			m_iCurrentSortCol		= -1;
			m_iCurrentOverLine		= -1;
			m_brushColDef			= new SolidBrush(Color.FromArgb(100,200,255));
			m_penColDef				= new Pen(new SolidBrush(Color.FromArgb(100,180,255)),1);
			m_penItem				= new Pen(new SolidBrush(Color.FromArgb(100,180,255)),1);
			m_penItemSel			= new Pen(Brushes.Yellow,2);

			InitializeComponent();
			InitializeComponentCustom();
		}

		// selected key
		public bool IsSelectedKey() { 
			// A null key stands for no selection.
			return m_objSelectedKey != null; 
		}
		public object GetSelectedKey() { 
			return m_objSelectedKey; 
		}
		public void SetSelectedKey(object objKey) { 
			// Accepts any key without checking that an item has it, raises the change on every
			// call even if the key is unchanged, and does not repaint.
			m_objSelectedKey = objKey; 
			CallItemSelectionChanged();
		}

		// content operation
		public void ClearContent() {
			// The selection is cleared before the items go, so listeners are told first; the
			// scroll range then drops to zero items.
			if(IsSelectedKey())
				SetSelectedKey(null);
			m_lstItem.Clear(); 
			RefreshScrollInfo();
			Invalidate();
		}

		// col def access
		protected CColDef GetColDef(int iCol) { 
			return (CColDef)m_lstColDef[iCol]; 
		}

		// item access
		protected int  GetItemCount()				 { return m_lstItem.Count;   }
		protected CItem GetItem(int iItemId)		 { return (CItem)m_lstItem[iItemId]; }
		/// <summary>
		/// Linear search using object.Equals, so value-equal keys such as two boxed equal integers
		/// match; with duplicate keys the first wins.
		/// </summary>
		protected CItem GetItem(object objKey) {
			for(int i=0;i<m_lstItem.Count;i++) {
				CItem item = (CItem)m_lstItem[i];
				if(object.Equals(item.m_objKey, objKey))
					return item;
			}
			return null; 
		}
		protected int GetItemId(CItem item) {
			if(item == null)
				return -1;
			// CItem does not override Equals, so IndexOf finds this exact instance.
			return m_lstItem.IndexOf(item);
		}

		// move selection
		public void ScrollSelectedUp() {
			if(!IsSelectedKey())
				return;
			int iItemId = GetItemId(GetItem(GetSelectedKey()));
			if(iItemId >= 0) {
				// At the top the index stays 0, and the same key is set again, raising another
				// selection change.
				if(iItemId > 0)
					iItemId--;
				SetSelectedKey(GetItem(iItemId).m_objKey);
				AssertSelectedOnScreen();
			}
		}
		public void ScrollSelectedDown() {
			if(!IsSelectedKey())
				return;
			int iItemId = GetItemId(GetItem(GetSelectedKey()));
			if(iItemId >= 0) {
				// Clamped at the last item, the same way as at the top.
				if(iItemId < GetItemCount()-1)
					iItemId++;
				SetSelectedKey(GetItem(iItemId).m_objKey);
				AssertSelectedOnScreen();
			}
		}

		// assert selected on screen
		public void AssertSelectedOnScreen() {
			if(!IsSelectedKey())
				return;
			int iItemId = GetItemId(GetItem(GetSelectedKey()));
			if(iItemId >= 0) {
				// Above the view, the item becomes the first visible line.
				if(iItemId < GetScrollVValue())
					SetScrollValueV(iItemId);
				if(iItemId >= GetScrollVValue()+GetLineDisplay()-1) 
					SetScrollValueV(iItemId-(GetLineDisplay()-1)+1);
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// protected methods

		// col def operation
		public void DefineNewCol(string strTitle,int nSize) {
			// Each column starts where the previous one ends: sizes 100 and 50 give positions 0
			// and 100, and a third column starts at 150.
			int nPos = 0;
			if(m_lstColDef.Count >= 1) {
				CColDef colDef = GetColDef(m_lstColDef.Count-1);
				nPos = colDef.m_nPos + colDef.m_nSize;
			}
			m_lstColDef.Add(new CColDef(strTitle,nPos,nSize));
		}

		// item list operation
		public void AddItem(object objKey,string[] arrValue) {
			// Appended at the end without repainting; duplicate keys are not checked.
			m_lstItem.Add(new CItem(objKey,arrValue));
			RefreshScrollInfo();
		}
		public void RemoveItem(object objKey) {
			if(IsSelectedKey() && objKey==GetSelectedKey())
				SetSelectedKey(null);
			// An unknown key gives null from GetItem, and removing null from a list of CItem
			// objects removes nothing.
			m_lstItem.Remove(GetItem(objKey)); 
			RefreshScrollInfo();
		}

		// rectangle computing
		protected Rectangle GetCellRect(int iLine,int iCol) {
			CColDef def = (CColDef)m_lstColDef[iCol];
			return new Rectangle(
				def.m_nPos,
				(iLine+1)*LINE_HEIGHT,
				def.m_nSize,
				LINE_HEIGHT);
		}
		protected Rectangle GetColDefRect(int iCol) {
			return GetCellRect(-1,iCol);
		}
		protected Rectangle GetLineRect(int iLine) {
			CColDef last = (CColDef)m_lstColDef[m_lstColDef.Count-1];
			CColDef	first= (CColDef)m_lstColDef[0];
			return new Rectangle(
				first.m_nPos,
				(iLine+1)*LINE_HEIGHT,
				last.m_nPos + last.m_nSize,
				LINE_HEIGHT);
		}

		// computing
		protected int GetLineDisplay() {
			// Integer division: a height of 170 gives 10 lines, counting the header row.
			return (Height / LINE_HEIGHT) ;
		}
		protected int GetLineToItemId(int iLine) {
			if(GetScrollVValue()+iLine >= m_lstItem.Count)
				return -1;
			return GetScrollVValue()+iLine;
		}
		protected int GetPointToColDef(Point pt) {
			// Only the header row counts, and a column covers x from its position up to, but not
			// including, position + size.
			if(pt.Y < LINE_HEIGHT) {
				for(int i=0;i<m_lstColDef.Count;i++) {
					CColDef def = GetColDef(i);
					if(pt.X >= def.m_nPos && pt.X < def.m_nPos+def.m_nSize)
						return i;
				}
			}
			return -1;
		}
		protected int GetPointToLine(Point pt) {
			CColDef lastCol = GetColDef(m_lstColDef.Count-1);
			// The point must be below the header and left of the last column's right edge; y 40
			// gives (40-16)/16 = 1. No lower bound is checked here, as GetLineToItemId rejects
			// lines past the items.
			if(pt.Y >= LINE_HEIGHT && pt.X < lastCol.m_nPos + lastCol.m_nSize)
				return (pt.Y-LINE_HEIGHT) / LINE_HEIGHT;
			return -1;
		}

		// sorting
		protected void SortItemList(int iCol) {
			// Always ascending, so clicking the same header again sorts the same way;
			// ArrayList.Sort is unstable, so equal cells may change order.
			m_lstItem.Sort(new CItemComparer(iCol));
			m_iCurrentSortCol = iCol;
		}

		// scroll 
		protected void RefreshScrollInfo() {
			// Passes the total item count and the lines per page to the scrolling base.
			SetScrollV(m_lstItem.Count,GetLineDisplay());

		}

		// notification
		protected void CallItemDoubleClicked() {
			if(ItemDoubleClicked!=null)
				ItemDoubleClicked(this,null);
		}
		protected void CallItemSelectionChanged() {
			if(ItemSelectionChanged!=null)
				ItemSelectionChanged(this,null);
		}
		#region CItem
		// CItem
		protected class CItem {
			/// <summary>
			/// The value array may be null or shorter than the column list; painting and sorting
			/// treat missing cells as absent.
			/// </summary>
			public CItem(object objKey,string[] arrValue) {
				m_objKey	= objKey;
				m_arrValue	= arrValue;
			}
			public object	 m_objKey;
			public string[]  m_arrValue;
		}
		#endregion
		#region CColDef
		// CColDef
		protected class CColDef {
			public CColDef(string strTitle,int nPos,int nSize) {
				m_strTitle	= strTitle;
				m_nPos		= nPos;
				m_nSize		= nSize;
			}
			public string m_strTitle;
			public int    m_nPos;
			public int    m_nSize;
		}
		#endregion

		// data member
		private ArrayList m_lstItem;
		private ArrayList m_lstColDef;
		private object	m_objSelectedKey;
		private int	m_iCurrentSortCol;
		private int	m_iCurrentOverLine;

		private Brush	m_brushColDef;
		private Pen	m_penColDef;
		private Pen	m_penItem;
		private Pen	m_penItemSel;

		/// <summary>
		/// Height in pixels of the header and of every line; all hit-testing and cell geometry
		/// derive from it.
		/// </summary>
		protected int	LINE_HEIGHT = 16;

		private System.ComponentModel.Container components = null;

		///////////////////////////////////////////////////////////////////////////////////
		/// private methods

		protected override void Dispose( bool disposing ) {
			// Frees the brush and pens made in the constructor only on an explicit dispose.
			if( disposing ) {
				if( components != null )
					components.Dispose();
				m_brushColDef.Dispose();
				m_penColDef.Dispose();
				m_penItem.Dispose();
				m_penItemSel.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponentCustom() {
			// Double-buffered user painting, so the Paint handler draws the whole control.
			SetStyle(ControlStyles.AllPaintingInWmPaint	|
				ControlStyles.DoubleBuffer				|
				ControlStyles.UserPaint					,true);
			ScrollChanged += new EventHandler(APImageEdit_ScrollChange);
		}
		private void InitializeComponent() {
			BackColor = Color.DarkBlue;
			Paint			+= new PaintEventHandler(APListBox_Paint);
			DoubleClick		+= new EventHandler(APListBox_DoubleClick);
			MouseMove		+= new MouseEventHandler(APListBox_MouseMove);
			MouseLeave		+= new EventHandler(APListBox_MouseLeave);
			MouseDown		+= new MouseEventHandler(APListBox_MouseDown);
		}
 
		/// 
		/// control event handler
		/// 
		private void APImageEdit_ScrollChange(object sender, EventArgs e) {
			Invalidate();
		}
		private void APListBox_MouseDown(object sender, MouseEventArgs e) {
			// Any mouse button counts. A header hit sorts, while a hit on a line showing an item
			// selects it. A press below the last item changes nothing, but the control repaints in
			// every case.
			Point pt = new Point(e.X,e.Y);
			int iCol = GetPointToColDef(pt);
			if(iCol >= 0) {
				SortItemList(iCol);
			} else {
				int iLine = GetPointToLine(pt);
				if(iLine >= 0) {
					int iItemId = GetLineToItemId(iLine);
					if(iItemId >= 0) {
						SetSelectedKey(GetItem(iItemId).m_objKey);
					}
				}
			}
			Invalidate();
		}
		private void APListBox_DoubleClick(object sender, EventArgs e) {
			// DoubleClick carries no position, so the current cursor position is converted to
			// client coordinates. The notification names no item; a handler can read the key
			// selected by the preceding MouseDown.
			Point pt = PointToClient(System.Windows.Forms.Control.MousePosition);
			int iLine = GetPointToLine(pt);
			if(iLine >= 0) {
				int iItemId = GetLineToItemId(iLine);
				if(iItemId >= 0) {
					CallItemDoubleClicked();
				}
			}
		}
		private void APListBox_MouseMove(object sender, MouseEventArgs e) {
			int iLine = GetPointToLine(new Point(e.X,e.Y));
			// Repaints only when the hovered screen line changes; m_iCurrentOverLine is a screen
			// line, not an item index.
			if(m_iCurrentOverLine != iLine) {
				m_iCurrentOverLine = iLine;
				Invalidate();
			}
		}
		private void APListBox_MouseLeave(object sender, EventArgs e) {
			m_iCurrentOverLine = -1;
			Invalidate();
		}

		private void APListBox_Paint(object sender, PaintEventArgs e) {
			// Header first, then lines.
			Paint_ColTitle (e.Graphics);
			Paint_LineItem (e.Graphics);
		}
		private void Paint_ColTitle(Graphics graph) {
			for(int i=0;i<m_lstColDef.Count;i++) {
				// get col. title string
				CColDef colDef	= GetColDef(i);
				// The sorted column's title gets an " (up)" suffix.
				string strTitle	= i==m_iCurrentSortCol ? colDef.m_strTitle + " (up)" : colDef.m_strTitle;
				Rectangle rect	= GetColDefRect(i);
				// draw col title text
				graph.FillRectangle(m_brushColDef,rect);
				graph.DrawRectangle(m_penColDef,rect);
				graph.DrawString(
					strTitle, 
					CRuntimeFont.Instance.GetFontPixelMediumBold(), 
					Brushes.White, 
					rect ,
					CRuntimeFont.Instance.GetAlignCenter());
			}
		}
		private void Paint_LineItem(Graphics graph) {
			// Cell borders are collected and drawn after all text, with the selected line's
			// 2-pixel yellow borders last so they sit over the 1-pixel borders of neighbouring
			// lines.
			CDrawRectMulti drawBorder	= new CDrawRectMulti(m_penItem);
			CDrawRectMulti drawBorderSel= new CDrawRectMulti(m_penItemSel);
			
			for(int i=0;i<GetLineDisplay();i++) {
				int  iItemId	= GetLineToItemId(i);
				bool bOverLine	= m_iCurrentOverLine==i;
				if(iItemId >= 0 && iItemId < m_lstItem.Count) {
					CItem item		= GetItem(iItemId);
					bool  bSelLine	= GetSelectedKey()==item.m_objKey;
					for(int j=0;j<m_lstColDef.Count;j++) {
						Rectangle rect	= GetCellRect(i,j);
						// Inset 2 pixels on each side, so a 100 by 16 cell gives a 96 by 12 text
						// area.
						Rectangle rectStr= new Rectangle(rect.Left+2,rect.Top+2,rect.Width-4,rect.Height-4);
						// A missing cell gets neither border nor text.
						if(item.m_arrValue!=null && j < item.m_arrValue.Length) {
							string strValue = item.m_arrValue[j];
							if(bSelLine)
								drawBorderSel.AddRect(rect);
							else
								drawBorder   .AddRect(rect);
							graph.DrawString(
								strValue,
								CRuntimeFont.Instance.GetFontPixelMedium(),
								bOverLine ? Brushes.White : Brushes.SkyBlue,
								rectStr,
								CRuntimeFont.Instance.GetAlignMiddle());
						}
					}
				}
			}
			drawBorder		.Draw(graph);
			drawBorderSel	.Draw(graph);
		}
		#region CItemComparer
		// CItemComparer
		protected class CItemComparer : IComparer {
			private int m_iCol;
			public CItemComparer(int iCol) {
				m_iCol = iCol;
			}
			#region IComparer
			/// <summary>
			/// Items lacking a value in the column sort before those that have one, and two such
			/// items compare equal. For column 2, an item with 2 values and one with 3 give -1.
			/// Otherwise string.Compare gives a culture-aware order in which null sorts first.
			/// </summary>
			public int Compare(object x, object y) {
				CItem itemX = (CItem)x;
				CItem itemY = (CItem)y;
				bool bNoX = itemX.m_arrValue==null || itemX.m_arrValue.Length <= m_iCol;
				bool bNoY = itemY.m_arrValue==null || itemY.m_arrValue.Length <= m_iCol;
				if(bNoX || bNoY)
					return bNoX == bNoY ? 0 : (bNoX ? -1 : +1);
				return string.Compare(itemX.m_arrValue[m_iCol], itemY.m_arrValue[m_iCol]);
			}
			#endregion
		}
		#endregion
	}
}
