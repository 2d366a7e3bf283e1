/*
 * Draws a scene's movie actions as blocks on a grid, with time along x and editor line along y.
 * The user can select a time, select an action, drag an action to a new time or line, drag it out
 * onto an external bin to delete it, or double-click it to edit it. A selection object, passed in
 * through Initialize, supplies the current movie and scene and stores the selected time and
 * action. The control reads it on every paint and raises SelectionChanged only when one of its
 * setters reports a change. Views looked up by the action's runtime type name draw each block's
 * contents and run the edit and delete steps. Changes end by reallocating the action list and
 * raising ActionDataChanged.
 */
namespace AltaRex.Control
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	
	public partial class APActionList : APScrollableControl
	{

		#region Custom

		/// <summary>
		/// Pixel height of one editor line. Screen-to-line conversions divide by it, and the layout
		/// rounds the view height down to a multiple of it.
		/// </summary>
		private const int EDITORLINE_HEIGHT = 10;

		/// <summary>
		/// Pixel width of one time unit. Time-to-screen conversion multiplies by it, so an action
		/// with a duration of 3 is drawn 30 pixels wide.
		/// </summary>
		private const int TIMEUNIT_WIDTH = 10;

		public delegate void ActionDataChangedHandler();
		/// <summary>
		/// The first flag means the selected time changed and the second means the selected action
		/// changed; this control sets only one of them per call.
		/// </summary>
		public delegate void SelectionChangedHandler(bool bTimeChange, bool bActionSelectedChange);

		/// <summary>
		/// Renderer and editor for one action type. DrawView paints inside the block rectangle it
		/// is given. EditView and DeleteAction report through out flags whether the list needs
		/// refreshing, and EditView can ask for the action to be deleted instead.
		/// </summary>
		public interface IActionView
		{
			void DrawView(CMovieActionBase action, Rectangle rect, CMovieScene scene, Graphics graph);

			void EditView(CMovieActionBase action, CMovieScene scene, out bool bRefreshNeed, out bool bDeleteAction);

			void DeleteAction(CMovieActionBase action, CMovieScene scene, out bool bActionDeleted);
		}


		public SelectionChangedHandler SelectionChanged;
		public ActionDataChangedHandler ActionDataChanged;


		/// <summary>
		/// Keys are the full type-name strings of action classes. The lookup uses the action's
		/// runtime type, so a subclass needs its own entry, and the cast in GetActionView requires
		/// every value to implement IActionView.
		/// </summary>
		private System.Collections.Hashtable m_mapActionView;

		/// <summary>
		/// Created in the constructor so that paints before Initialize have an object to query;
		/// Initialize replaces it.
		/// </summary>
		private CEditMovieSelection m_selection;

		/// <summary>
		/// List index of the action being dragged, or -1 when no drag is in progress.
		/// </summary>
		private int m_nDragAction;
		/// <summary>
		/// True while the dragged action is held outside the control over the external bin. Mouse
		/// up then deletes the action instead of moving it.
		/// </summary>
		private bool m_bDragDelete;

		/// <summary>
		/// Offset from the cursor to the grabbed block's top-left corner. It keeps the ghost and
		/// the drop position anchored to the point where the block was grabbed, usually a negative
		/// value.
		/// </summary>
		private SSize m_szDragOffset;
		private SSize m_szDragSize;

		/// <summary>
		/// Block position at the start of the drag; the delete cross is drawn there.
		/// </summary>
		private SPoint m_ptDragInitPos;

		private bool m_bMouseOver;

		/// <summary>
		/// Strip along the bottom edge that shows the selected action. Clicks inside it do not map
		/// to a time.
		/// </summary>
		private Rectangle m_rectActionSel;
		private Rectangle m_rectRuler;
		private Rectangle m_rectView;

		private Brush m_brushAct;
		private Brush m_brushActH;
		private Pen m_penAct;
		private Pen m_penActSel;
		private Pen m_penActDel;
		private Pen m_penTime;

		public APActionList() :
			base(true, true)
		{
			m_selection = new CEditMovieSelection();

			m_nDragAction = -1;
			m_bDragDelete = false;

			m_brushAct = new SolidBrush(Color.FromArgb(50, 100, 150));
			m_brushActH = new SolidBrush(Color.FromArgb(75, 150, 225));

			m_penTime = new Pen(Brushes.Red, 3.0f);
			m_penAct = new Pen(new SolidBrush(Color.FromArgb(75, 150, 225)), 1.0f);
			m_penActSel = new Pen(Brushes.Yellow, 2.0f);
			m_penActDel = new Pen(Brushes.Red, 2.0f);

			InitializeActionView();

			InitializeComponent();
			// Double buffering matters here because every mouse move during a drag invalidates and
			// repaints the whole control.
			InitializeComponentCustom();
		}

		public void Initialize(CEditMovieSelection sel)
		{
			this.m_selection = sel;
			this.InitializeScroll();
		}

		public void SceneUpdate()
		{
			this.RefreshScroll();
			this.SetScrollValueV(0);
			this.SetScrollValueH(0);
		}


		private CMovieScene GetScene()
		{
			return this.m_selection.GetCurrentScene();
		}

		/// <summary>
		/// SelectionChanged fires as (true, false) only when the selection reports that the time
		/// actually changed.
		/// </summary>
		private void SetTimeSelected(int nTime)
		{
			bool b = this.m_selection.SetTimeSelected(nTime);
			if (b && this.SelectionChanged != null)
			{
				this.SelectionChanged(b, false);
			}
		}

		private void SetActionSelected(CMovieActionBase action)
		{
			bool b = this.m_selection.SetActionSelected(action);
			if (b && this.SelectionChanged != null)
			{
				this.SelectionChanged(false, b);
			}
		}

		public override void Refresh()
		{
			// Mono refreshes the controls when the form is disabled, before a movie is set.
			if (this.m_selection.GetCurrentMovie() != null)
			{
				RefreshScroll();
			}
			base.Refresh();
		}

		private void CallActionDataChanged()
		{
			if (this.ActionDataChanged != null)
			{
				this.ActionDataChanged();
			}
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so each class can be registered only once. A
		/// type missing from the table makes the lookup return null.
		/// </summary>
		private void InitializeActionView()
		{
			this.m_mapActionView = new System.Collections.Hashtable();
			this.m_mapActionView.Add(typeof(CMovieActionFraming).ToString(),
				new APActionViewFraming());

			this.m_mapActionView.Add(typeof(CMovieActionCreateActor).ToString(),
				new APActionViewCreateActor());

			this.m_mapActionView.Add(typeof(CMovieActionMoveActor).ToString(),
				new APActionViewMoveActor());

			this.m_mapActionView.Add(typeof(CMovieActionHideActor).ToString(),
				new APActionViewHideActor());

			this.m_mapActionView.Add(typeof(CMovieActionDialog).ToString(),
				new APActionViewDialog());
		}

		private IActionView GetActionView(CMovieActionBase action)
		{
			return (IActionView) this.m_mapActionView[action.GetType().ToString()];
		}


		/// <summary>
		/// Brings the selected action's start into view. If its time lies outside the visible span,
		/// the horizontal scroll jumps so that it becomes the leftmost unit, and the line is
		/// handled the same way vertically. Example: with 60 units visible from 100, an action at
		/// 200 scrolls to 200.
		/// </summary>
		public void AssertSelectedOnScreen()
		{
			if (this.m_selection.IsActionSelected())
			{
				CMovieActionBase action = this.GetScene().GetActionList().GetAction(this.m_selection.GetActionSelected());
				if (action != null)
				{
					if (action.GetTime() < this.GetScrollTime() || action.GetTime() > this.GetScrollTime() + this.GetTimeVisible())
					{
						this.SetScrollValueH(action.GetTime());
					}

					if (action.GetEditorLine() < this.GetScrollEditorLine() || action.GetEditorLine() > this.GetScrollEditorLine() + this.GetEditorLineVisible())
					{
						this.SetScrollValueV(action.GetEditorLine());
					}
				}
			}
		}

		/// <summary>
		/// Counts only whole units, so a view 605 pixels wide gives 60.
		/// </summary>
		private int GetTimeVisible()
		{
			return (this.m_rectView.Width / TIMEUNIT_WIDTH);
		}

		private int GetEditorLineVisible()
		{
			return (this.m_rectView.Height / EDITORLINE_HEIGHT);
		}

		private int GetScrollTime()
		{
			return this.GetScrollHValue();
		}

		private int GetScrollEditorLine()
		{
			return this.GetScrollVValue();
		}

		/// <summary>
		/// The time range extends 50 units past the last action, or past one screen when the
		/// actions are few. The line range extends two lines past the lowest line in use. This
		/// leaves room to drop an action beyond the current extent. Example: an outer time of 300
		/// with 60 units visible gives a maximum of max(350, 110) = 350.
		/// </summary>
		private void RefreshScroll()
		{
			int nMaxTime, nMaxEditorLine;
			this.GetScene().GetActionList().GetActionOuterBound(out nMaxTime, out nMaxEditorLine);

			nMaxTime = System.Math.Max(nMaxTime + 50, this.GetTimeVisible() + 50);
			nMaxEditorLine = System.Math.Max(nMaxEditorLine + 2, this.GetEditorLineVisible());

			this.SetScrollH(nMaxTime, this.GetTimeVisible());
			this.SetScrollV(nMaxEditorLine, this.GetEditorLineVisible() - 1);
		}

		/// <summary>
		/// Maps the point to a time unit and a line with truncation, then searches from the end of
		/// the list. Paint_Action draws in ascending order, so where blocks overlap, the one drawn
		/// on top wins.
		/// </summary>
		private CMovieActionBase GetActionFromScreen(int nScrX, int nScrY)
		{
			if (this.m_rectView.Contains(nScrX, nScrY))
			{
				int nTime = this.GetScreenToTime(nScrX, nScrY, false);
				int nEditorLine = this.GetScreenToEditorLine(nScrX, nScrY, false);

				for (int i = this.GetScene().GetActionList().GetActionCount() - 1; i >= 0; i--)
				{
					CMovieActionBase action = this.GetScene().GetActionList().GetAction(i);
					
					if( action.IsDuring(nTime) && action.GetEditorLine() == nEditorLine)
					{
						return action;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// With bRounded, half a unit is added before dividing, so the result rounds to the nearest
		/// unit instead of truncating. Example with the view starting at 0 and scrolled to 20: x =
		/// 36 gives 23 truncated and (36+5)/10+20 = 24 rounded. Only the client-area and
		/// selection-strip checks apply, so points over the ruler still map to a time.
		/// </summary>
		private int GetScreenToTime(int nScrX, int nScrY, bool bRounded)
		{
			if (this.ClientRectangle.Contains(nScrX, nScrY) && 
				!this.m_rectActionSel.Contains(nScrX, nScrY))
			{
				return ((nScrX - this.m_rectView.Left + (bRounded ? TIMEUNIT_WIDTH / 2 : 0)) / TIMEUNIT_WIDTH) + this.GetScrollTime();
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Unlike the time conversion, this maps only points inside the editor-line view;
		/// everywhere else it returns -1.
		/// </summary>
		private int GetScreenToEditorLine(int nScrX, int nScrY, bool bRounded)
		{
			if (this.m_rectView.Contains(nScrX, nScrY))
			{
				return ((nScrY - this.m_rectView.Top + (bRounded ? EDITORLINE_HEIGHT / 2 : 0)) / EDITORLINE_HEIGHT) + this.GetScrollEditorLine();
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Times before the scroll position give x values left of the view, and painting clips
		/// them.
		/// </summary>
		private int GetTimeToScreen(int nTime)
		{
			return this.m_rectView.Left + (nTime - this.GetScrollTime()) * TIMEUNIT_WIDTH;
		}

		private int GetEditorLineToScreen(byte nEditorLine)
		{
			return this.m_rectView.Top + (nEditorLine - this.GetScrollEditorLine()) * EDITORLINE_HEIGHT;
		}

		/// <summary>
		/// The width is the duration times the unit width, so a zero duration gives a zero-width
		/// block.
		/// </summary>
		private Rectangle GetActionRect(CMovieActionBase action)
		{
			return new Rectangle(
				this.GetTimeToScreen(action.GetTime()),
				this.GetEditorLineToScreen(action.GetEditorLine()),
				action.GetDuration() * APActionList.TIMEUNIT_WIDTH,
				APActionList.EDITORLINE_HEIGHT);
		}

		/// <summary>
		/// When the view reports a deletion, the caller's reference is cleared so it no longer
		/// points at the removed action. The return value tells the caller whether the list needs
		/// reallocating.
		/// </summary>
		public bool DeleteAction(ref CMovieActionBase action)
		{
			// 최초 액션이 선택되지 않은 상태에서는 삭제할 수 없다.
			if (action == null)
			{
				return false;
			}

			bool bRefreshNeed;
			APActionList.IActionView view = GetActionView(action);
			view.DeleteAction(action, this.GetScene(), out bRefreshNeed);
			if (bRefreshNeed)
			{
				action = null;
			}

			return bRefreshNeed;
		}

		/// <summary>
		/// If the view asks for deletion, the request goes through DeleteAction, so the reference
		/// is cleared the same way, and its result replaces the edit's refresh flag.
		/// </summary>
		public bool EditActionView(ref CMovieActionBase action)
		{
			// 최초 액션이 선택되지 않은 상태에서는 수정할 수 없다.
			if (action == null)
			{
				return false;
			}

			bool bRefreshNeed, bActionForceDeleted;
			APActionList.IActionView view = GetActionView(action);
			view.EditView(action, this.GetScene(), out bRefreshNeed, out bActionForceDeleted);
			if (bActionForceDeleted)
			{
				bRefreshNeed = this.DeleteAction(ref action);
			}

			return bRefreshNeed;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.m_brushAct.Dispose();
				this.m_brushActH.Dispose();
				this.m_penAct.Dispose();
				this.m_penActSel.Dispose();
				this.m_penActDel.Dispose();
				this.m_penTime.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponentCustom()
		{
			// Every drawn position depends on the scroll values, so any scroll change repaints the
			// control and its children.
			this.ScrollChanged += new EventHandler(this.APListBlock_ScrollChange);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		private void APListBlock_ScrollChange(object sender, EventArgs e)
		{
			this.Invalidate(true);
		}

		#endregion

		private void InitializeComponent()
		{
			this.BackColor = Color.Black;
			this.Resize += new System.EventHandler(this.APActionListView_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APActionListView_Paint);

			this.MouseEnter += new System.EventHandler(this.APActionList_MouseEnter);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.APActionList_MouseUp);
			this.DoubleClick += new System.EventHandler(this.APActionList_DoubleClick);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.APActionList_MouseMove);
			this.MouseLeave += new System.EventHandler(this.APActionList_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.APActionListView_MouseDown);
		}

		private void APActionListView_Resize(object sender, System.EventArgs e)
		{
			this.ResizeLayout();
		}

		/// <summary>
		/// Top to bottom: the time ruler, a film strip (8 pixels), the editor lines (a whole number
		/// of lines), a film strip, and the selected action's line.
		/// </summary>
		private void ResizeLayout()
		{
			this.m_rectRuler = new Rectangle(0, 0, this.Width, 16);
			this.m_rectActionSel = new Rectangle(0, this.Height - 14, this.Width, 14);
			// The height left between the ruler and the strip, after two 8-pixel film strips, is
			// rounded down to whole lines. A 200-pixel control gives 186 - 8 - 16 - 8 = 154, which
			// becomes 150. Max keeps tiny controls from getting a negative height.
			int nViewHeight = (this.m_rectActionSel.Top - 8 - this.m_rectRuler.Bottom - 8) / EDITORLINE_HEIGHT * EDITORLINE_HEIGHT;
			this.m_rectView = new Rectangle(0, this.m_rectRuler.Bottom + 8, this.Width, System.Math.Max(nViewHeight, 0));
		}

		/// <summary>
		/// Nothing is drawn until a movie is set. The order layers the ruler and grid first, then
		/// the blocks, then the selection strip, the time marker and the drag ghost on top.
		/// </summary>
		private void APActionListView_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (this.m_selection.GetCurrentMovie() == null)
			{
				return;
			}

			this.Paint_Ruler(e.Graphics);
			this.Paint_EditorLine(e.Graphics);

			this.Paint_Action(e.Graphics);

			this.Paint_ActionSelected(e.Graphics);
			this.Paint_TimeSelected(e.Graphics);

			this.Paint_DragAction(e.Graphics);
		}

		private void Paint_Ruler(System.Drawing.Graphics graph)
		{
			CDrawLineMulti linemulti = new CDrawLineMulti(
				this.m_bMouseOver ? System.Drawing.Color.Cyan : System.Drawing.Color.DarkCyan,
				1, CDrawLineMulti.EPenStyle.PS_SOLID);

			// One tick per visible unit: a label every 10th unit, a long tick every 5th and a
			// short tick otherwise. All tick lines are batched and drawn in a single call.
			for (int i = 0; i < this.GetTimeVisible(); ++i)
			{
				int nTime = i + this.GetScrollHValue();
				int nScrTime = this.m_rectView.Left + i * TIMEUNIT_WIDTH;

				if (nTime % 10 == 0)
				{
					graph.DrawString(FCToText.TimeToText(nTime), CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, nScrTime, m_rectRuler.Top + 5, CRuntimeFont.Instance.GetAlignCenter());
				}
				
				if (nTime % 5 == 0)
				{
					linemulti.AddLine(nScrTime, m_rectRuler.Bottom - 6, nScrTime, m_rectRuler.Bottom);
				}
				else
				{
					linemulti.AddLine(nScrTime, m_rectRuler.Bottom - 3, nScrTime, m_rectRuler.Bottom);
				}
			}

			linemulti.Draw(graph);
		}

		private void Paint_EditorLine(System.Drawing.Graphics graph)
		{
			int i;
			for (i = 0; i < this.GetEditorLineVisible(); ++i)
			{
				int nEditorLine = i + this.GetScrollVValue();
				int nScrEditorLine = this.m_rectView.Top + i * EDITORLINE_HEIGHT;

				// Separators go between lines, so none is drawn at the view's top edge.
				if (i > 0)
				{
					graph.DrawLine(Pens.Blue, 
						new Point(this.m_rectView.Left, nScrEditorLine), new Point(this.m_rectView.Right, nScrEditorLine));
				}

				graph.DrawString(nEditorLine.ToString(), 
					CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.Blue, this.m_rectView.Right - 10, nScrEditorLine + 2);
			}

			System.Drawing.Image img = CImgResource.Instance.GetImgFilmStripSmallH();
			// Tiles the strip image across the width, just above and just below the view.
			for (int nOffset = this.m_rectView.Left; nOffset < this.m_rectView.Right; nOffset = nOffset + img.Width)
			{
				graph.DrawImageUnscaled(img, nOffset, this.m_rectView.Top - img.Height);
				graph.DrawImageUnscaled(img, nOffset, this.m_rectView.Bottom);
			}
		}

		private void Paint_TimeSelected(System.Drawing.Graphics graph)
		{
			if (this.m_selection.IsTimeSelected())
			{
				// The marker, a vertical line with short caps, is drawn only when the selected
				// time falls horizontally within the view.
				int tX = this.GetTimeToScreen(this.m_selection.GetTimeSelected());

				if (tX >= this.m_rectView.Left && tX <= this.m_rectView.Right)
				{
					graph.DrawLine(this.m_penTime, tX - 6, this.m_rectView.Top - 3, tX + 6, this.m_rectView.Top - 3);
					graph.DrawLine(this.m_penTime, tX, this.m_rectView.Top - 3, tX, this.m_rectView.Bottom);
					graph.DrawLine(this.m_penTime, tX - 6, this.m_rectView.Bottom, tX + 6, this.m_rectView.Bottom);
				}
			}
		}

		private void Paint_Action(System.Drawing.Graphics graph)
		{
			// Clipping stops blocks that are partly outside the view from drawing over the ruler
			// or the strips.
			graph.SetClip(this.m_rectView);

			for (int i = 0; i < this.GetScene().GetActionList().GetActionCount(); ++i)
			{
				CMovieActionBase action = this.GetScene().GetActionList().GetAction(i);
				int nActorID = action.GetActorID();
				Rectangle rectAction = this.GetActionRect(action);

				if (rectAction.Left < this.m_rectView.Right && rectAction.Right > this.m_rectView.Left &&
					rectAction.Top < this.m_rectView.Bottom && rectAction.Bottom > this.m_rectView.Top)
				{
					IActionView view = this.GetActionView(action);
					bool bIsActorSelected = this.m_selection.IsActorSelected() && this.m_selection.GetActorSelected() == nActorID;
					// The selection holds a list index, which is compared with i here.
					bool bIsActionSelected = this.m_selection.IsActionSelected() && this.m_selection.GetActionSelected() == i;

					// Every action of the selected actor is highlighted, but only the selected
					// action gets the yellow border.
					graph.FillRectangle((bIsActorSelected || bIsActionSelected) ? this.m_brushActH : this.m_brushAct, rectAction);
					view.DrawView(action, rectAction, this.GetScene(), graph);
					graph.DrawRectangle(bIsActionSelected ? this.m_penActSel : this.m_penAct, rectAction);
				}
			}

			graph.ResetClip();
		}

		private void Paint_ActionSelected(System.Drawing.Graphics graph)
		{
			graph.SetClip(this.m_rectActionSel);
			if (this.m_selection.IsActionSelected())
			{
				CMovieActionBase action = this.GetScene().GetActionList().GetAction(this.m_selection.GetActionSelected());
				IActionView view = this.GetActionView(action);
				// The preview box leaves 100 pixels on each side for the label and the edit hint.
				Rectangle rectViewPos = new Rectangle(
					this.m_rectActionSel.Left + 100, this.m_rectActionSel.Top,
					this.m_rectActionSel.Width - 100 - 100, this.m_rectActionSel.Height);

				graph.DrawString("Selected Action :", CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, this.m_rectActionSel);

				graph.FillRectangle(this.m_brushActH, rectViewPos);
				view.DrawView(action, rectViewPos, this.GetScene(), graph);
				graph.DrawRectangle(this.m_penActSel, rectViewPos);

				graph.DrawString("(double-click to edit)  ", CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, this.m_rectActionSel, CRuntimeFont.Instance.GetAlignRight());
			}

			graph.ResetClip();			
		}

		private void Paint_DragAction(System.Drawing.Graphics graph)
		{
			// Reads the live cursor position, so the ghost follows the cursor on whatever repaint
			// happens.
			System.Drawing.Point ptCurrent = this.PointToClient(System.Windows.Forms.Control.MousePosition);
			if (this.m_nDragAction != -1)
			{
				if (this.m_rectView.Contains(ptCurrent))
				{
					// The ghost keeps the grab offset and the block size. A vertical line through
					// the whole control marks the time at which the block would start.
					Rectangle rectAct = new Rectangle(
						ptCurrent.X + this.m_szDragOffset.m_nSizeX, ptCurrent.Y + this.m_szDragOffset.m_nSizeY,
						this.m_szDragSize.m_nSizeX, this.m_szDragSize.m_nSizeY);
					Rectangle rectTime = new Rectangle(
						rectAct.Left, this.ClientRectangle.Top,
						0, this.ClientRectangle.Height);

					graph.DrawRectangle(Pens.Yellow, rectAct);
					graph.DrawLine(Pens.Yellow, rectTime.Left, rectTime.Top, rectTime.Left, rectTime.Bottom);
				}

				// While the cursor is over the bin, a red cross marks the block's original place.
				if (this.m_bDragDelete)
				{
					Rectangle rectAct = new Rectangle(
						this.m_ptDragInitPos.m_nX, this.m_ptDragInitPos.m_nY, this.m_szDragSize.m_nSizeX, this.m_szDragSize.m_nSizeY);

					graph.DrawRectangle(this.m_penActDel, rectAct);
					graph.DrawLine(this.m_penActDel, 
						new Point(rectAct.Left, rectAct.Top), new Point(rectAct.Right, rectAct.Bottom));
					graph.DrawLine(this.m_penActDel, 
						new Point(rectAct.Left, rectAct.Bottom), new Point(rectAct.Right, rectAct.Top));
				}
			}
		}

		private void APActionListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A hit starts a possible drag and selects the action. A miss selects the nearest time
			// unit instead.
			CMovieActionBase action = this.GetActionFromScreen(e.X, e.Y);
			if (action != null)
			{
				Rectangle r = this.GetActionRect(action);

				this.m_nDragAction = this.GetScene().GetActionList().GetActionID(action);
				this.m_bDragDelete = false;

				this.m_szDragOffset.m_nSizeX = r.Left - e.X;
				this.m_szDragOffset.m_nSizeY = r.Top - e.Y;
				this.m_szDragSize.m_nSizeX = r.Width;
				this.m_szDragSize.m_nSizeY = r.Height;

				this.m_ptDragInitPos.m_nX = r.Left;
				this.m_ptDragInitPos.m_nY = r.Top;

				this.SetActionSelected(action);
			}
			else
			{
				int nTime = this.GetScreenToTime(e.X, e.Y, true);

				if ( nTime != -1 )
				{
					this.SetTimeSelected(nTime);
				}
			}
			this.Invalidate();
		}

		private void APActionList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Outside the control, the bin decides whether the pointer is over it; back inside,
			// delete mode is cancelled.
			if (this.m_nDragAction != -1)
			{
				if (!this.ClientRectangle.Contains(e.X, e.Y))
				{
					this.m_bDragDelete = APBin.MouseOverExternal(this, e);
				}
				else
				{
					this.m_bDragDelete = false;
				}

				if (this.Cursor != CImgResource.Instance.GetCursorHandDrag())
				{
					this.Cursor = CImgResource.Instance.GetCursorHandDrag();
				}

				this.Invalidate();
			}
		}

		private void APActionList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.m_nDragAction != -1)
			{
				bool bRefreshNeed = false;
				CMovieActionBase action = this.GetScene().GetActionList().GetAction(this.m_nDragAction);

				// The time comes from the block's left edge (cursor plus grab offset) and the line
				// from its top edge, both rounded. Example: with a grab offset of -15, a drop at x
				// = 120 with the view at 0 and no scroll gives (105+5)/10 = 11.
				if (this.m_rectView.Contains(e.X, e.Y))
				{
					int nTime = this.GetScreenToTime(e.X + this.m_szDragOffset.m_nSizeX, e.Y, true);
					int nEditorLine = this.GetScreenToEditorLine(e.X, e.Y + this.m_szDragOffset.m_nSizeY, true);
					
					// -1 means the block's top edge would fall outside the view, so the line is
					// left unchanged.
					if (nEditorLine != -1)
					{
						if (action.GetEditorLine() != nEditorLine)
						{
							action.SetEditorLine((byte) nEditorLine);
							bRefreshNeed = true;
						}
					}

					if (nTime != -1)
					{
						if (action.GetTime() != nTime)
						{
							this.GetScene().GetActionList().MoveActionTime(action, action.GetTime(), nTime);
							bRefreshNeed = true;
						}
					}
				}

				// Delete mode is set only outside the control, so no move has been applied at this
				// point. DeleteAction clears action when the view reports that the action was
				// deleted.
				if (this.m_bDragDelete)
				{
					bRefreshNeed = this.DeleteAction(ref action);
				}
					
				if (bRefreshNeed)
				{
					// After any change the list is reallocated before the scroll ranges are
					// recomputed. SetActionSelected then receives the moved action, or null after
					// a deletion.
					this.GetScene().GetActionList().ReallocAction();
					this.RefreshScroll();
				}
				this.SetActionSelected(action);

				if (bRefreshNeed)
				{
					this.CallActionDataChanged();
				}
			}

			// Reset on every mouse up, even when no drag was active.
			this.m_nDragAction = -1;
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Invalidate();
		}

		private void APActionList_DoubleClick(object sender, System.EventArgs e)
		{
			// The mouse down of the second click has already selected the action under the cursor,
			// so the edit runs on that action.
			if (this.m_selection.IsActionSelected())
			{
				bool bRefreshNeed;
				CMovieActionBase action = this.GetScene().GetActionList().GetAction(this.m_selection.GetActionSelected());
				bRefreshNeed = this.EditActionView(ref action);
				if (bRefreshNeed)
				{
					this.GetScene().GetActionList().ReallocAction();
				}
				this.SetActionSelected(action);

				if (bRefreshNeed)
				{
					this.CallActionDataChanged();
				}
				this.Invalidate();
			}
			// Clears the drag index set by the second click's mouse down, so the mouse up that
			// follows is not treated as a drop.
			this.m_nDragAction = -1;
		}

		/// <summary>
		/// Repaints so the ruler ticks switch between bright and dark cyan.
		/// </summary>
		private void APActionList_MouseEnter(object sender, System.EventArgs e)
		{
			this.m_bMouseOver = true;
			this.Invalidate();
		}

		private void APActionList_MouseLeave(object sender, System.EventArgs e)
		{
			this.m_bMouseOver = false;
			this.Invalidate();
		}
	}



	/// <summary>
	/// Base for action editor panels. EditView loads the action into the panel, shows it in a modal
	/// FormMovieActionView, and on OK either reports a deletion or writes the panel back to the
	/// action. By default nothing changes, ValidateContent returns false, and deletion is allowed.
	/// </summary>
	public class APActionViewBase : System.Windows.Forms.UserControl
	{
		public APActionViewBase()
		{
		}

		public virtual bool ValidateContent()
		{
			return false;
		}

		protected virtual void SetDataToFrom(CMovieActionBase action, CMovieScene scene)
		{
		}

		protected virtual bool SetFormToData(CMovieActionBase action, CMovieScene scene)
		{
			return false;
		}

		protected virtual bool CanDeleteAction(CMovieActionBase action, CMovieScene scene)
		{
			return true;
		}

		/// <summary>
		/// Both out flags start false, so a cancelled dialog reports nothing. A deletion chosen in
		/// the dialog returns before SetFormToData, so values entered in the form are not written
		/// back. Otherwise the refresh flag is whatever SetFormToData returns.
		/// </summary>
		public virtual void EditView(CMovieActionBase action, CMovieScene scene, out bool bRefreshNeed, out bool bDeleteAction)
		{
			System.Windows.Forms.DialogResult result;

			FormMovieActionView form = new FormMovieActionView(this, this.CanDeleteAction(action, scene));

			bRefreshNeed = false;
			bDeleteAction = false;

			this.SetDataToFrom(action, scene);
			result = form.ShowDialog();
			if (result == DialogResult.OK)
			{
				if (form.IsActionDeleted())
				{
					bRefreshNeed = true;
					bDeleteAction = true;

					return;
				}

				bRefreshNeed = this.SetFormToData(action, scene);
			}
		}
	}
}
