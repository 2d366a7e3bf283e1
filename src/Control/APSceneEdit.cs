/*
 * Provides a scrollable editor surface for one movie scene of SCENE_WIDTH by SCENE_HEIGHT pixels:
 * it draws the scene image built by a CEditSceneGenerator, an isometric grid, the framing border
 * and highlight overlays, and turns mouse input into edits. A mouse press hit-tests the visible
 * layers and asks the host-supplied tool factory for a CEditSceneTool. Later moves and the release
 * are fed to that tool using the grid-snapped pointer. Each tool call returns a layer bit mask,
 * which both rebuilds the matching generator layers and is forwarded to the ActionDataChanged
 * handler. The host must call Initialize, then SceneUpdate and SetViewLayer, before anything is
 * drawn or hit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace AltaRex.Control
{
	public partial class APSceneEdit : APScrollableControl
	{
		/// <summary>
		/// Layer bit flags, combined with OR into the masks held in m_nLayerHigh and m_nLayerView
		/// and into the masks that tools return; LAYER_ALL (255) covers all six of them.
		/// </summary>
		public const int LAYER_SCENERYBACK = 1;
		public const int LAYER_SCENERYFORE = 2;
		public const int LAYER_ACTORSPRITE = 4;
		public const int LAYER_ACTORFLAT = 8;
		public const int LAYER_DIALOG = 16;
		public const int LAYER_FRAMING = 32;
		public const int LAYER_ALL = 255;
		public const int LAYER_LISTUPDATED = 1024;

		/// <summary>
		/// Every layer that changes with the selected time: 8|4|16|32 = 60, so TimeUpdate leaves
		/// both scenery layers alone.
		/// </summary>
		public const int LAYER_ACTION = LAYER_ACTORFLAT| LAYER_ACTORSPRITE| LAYER_DIALOG| LAYER_FRAMING;
			
		/// <summary>
		/// An isometric cell is 2*ISO_SPACE pixels wide and ISO_SPACE tall (see Draw_Cell), and the
		/// grid lines step ISO_SPACE pixels down each edge.
		/// </summary>
		public const int ISO_SPACE = 20;

		public const int SCENE_WIDTH = 1200;
		public const int SCENE_HEIGHT = 620;

		/// <summary>
		/// Supplies the current movie, scene and selected time; the constructor makes a default one
		/// and Initialize replaces it with the host's instance.
		/// </summary>
		private CEditMovieSelection m_selection;
		public delegate CEditSceneTool GetSceneToolHandler(CEditSceneTool.CToolInfo inf);
		private GetSceneToolHandler m_GetSceneTool;
		private CMovieCalculator m_calculator;
		/// <summary>
		/// m_nLayerView picks which layers are rebuilt, drawn and hit-tested. m_nLayerHigh picks
		/// which layers get frame and action overlays while no tool is active.
		/// </summary>
		private int m_nLayerHigh;
		private int m_nLayerView;

		private CEditSceneGenerator m_generator;
		private CEditSceneTool m_tool;
		/// <summary>
		/// Last pointer position in scene coordinates, snapped when snapping is on, or marked
		/// outside; every tool call receives this point rather than the raw mouse position.
		/// </summary>
		private CLastPoint m_ptPointerScene;
		private CLastPoint m_ptPointerIso;
		/// <summary>
		/// Set only while the pointer is outside the control and APBin.MouseOverExternal reports
		/// true; a release in that state calls the tool's MouseUpDelete.
		/// </summary>
		private bool m_bDeleteDropOver;
		private bool m_bSnapToGrid;
		private bool m_bShowActorName;
		private bool m_bShowCompoFrame;

		private Pen m_penFrame;
		private Pen m_penAction;
		private Pen m_penDel;
		private Pen m_penIsoAj;
		private Brush m_brushCaption;

		/// <summary>
		/// Polylines for the two diagonal grid directions, built once by Initialize; Draw_Grid
		/// skips drawing while they are null.
		/// </summary>
		private Point[] m_arrPointGridLineR = null;
		private Point[] m_arrPointGridLineD = null;

		#region public / Events definitions
		/// <summary>
		/// The screen and iso values are the snapped scene point and the iso cell under the
		/// pointer, or all -1 when the pointer is outside.
		/// </summary>
		public delegate void InfoBarChangedHandler(int iTime, int nScreenX, int nScreenY, int nIsoX, int nIsoY);
		public delegate void ActionDataChangedHandler(int nLayerUpdated);
		public InfoBarChangedHandler InfoBarChanged;
		public ActionDataChangedHandler ActionDataChanged;
		#endregion

		#region public / class methods
		/// <summary>
		/// Looks the component up in CMovieCompoCache and clamps the point so the component's whole
		/// box fits in the scene.
		/// </summary>
		public static SPoint ValidateCompoPos(SPoint pt, string strCompoCode)
		{
			CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
			return ValidateCompoPos(pt, compo);
		}
		public static SPoint ValidateCompoPos(SPoint pt, CComponent compo)
		{
			return ValidatePos(pt, compo.GetData().GetSizeX(), compo.GetData().GetSizeY());
		}
		public static SPoint ValidateFramingPos(SPoint pt, CMovieScene scene)
		{
			return ValidatePos(pt, scene.GetFramingSize().m_nSizeX, scene.GetFramingSize().m_nSizeY);
		}
		/// <summary>
		/// Clamps the top-left corner so a box of the given size stays inside 1200x620, e.g. (1150,
		/// 600) with size (100, 50) becomes (1100, 570). The far-edge checks run last, so a box
		/// wider than the scene ends at a negative X, e.g. width 1300 gives X = -100.
		/// </summary>
		public static SPoint ValidatePos(SPoint pt, int nSizeX, int nSizeY)
		{
			if (pt.m_nX < 0)
			{
				pt.m_nX = 0;
			}
			if (pt.m_nY < 0)
			{
				pt.m_nY = 0;
			}
			if (pt.m_nX + nSizeX > SCENE_WIDTH)
			{
				pt.m_nX = SCENE_WIDTH - nSizeX;
			}
			if (pt.m_nY + nSizeY > SCENE_HEIGHT)
			{
				pt.m_nY = SCENE_HEIGHT - nSizeY;
			}
			return pt;
		}
		#endregion

		#region public / APSceneEdit event handlers

		/// <summary>
		/// The scroll ranges and grid are not set up here; that waits for Initialize, which runs
		/// once the host has a selection and the control has a size.
		/// </summary>
		public APSceneEdit()
			: base(true, true)
		{
			m_selection = new CEditMovieSelection();
			m_GetSceneTool = null;
			m_calculator = null;
			m_generator = new CEditSceneGenerator(SCENE_WIDTH, SCENE_HEIGHT);

			m_nLayerHigh = 0;
			m_nLayerView = 0;

			m_tool = null;
			m_ptPointerScene = new CLastPoint();
			m_ptPointerIso = new CLastPoint();
			m_bDeleteDropOver = false;
			m_bSnapToGrid = true;
			m_bShowActorName = false;
			m_bShowCompoFrame = false;

			using (HatchBrush hbFrame = new HatchBrush(HatchStyle.Percent50, Color.Yellow, Color.Transparent))
				m_penFrame = new Pen(hbFrame, 2f);
			using (HatchBrush hbAction = new HatchBrush(HatchStyle.Percent50, Color.Red, Color.Transparent))
				m_penAction = new Pen(hbAction, 2f);
			m_penIsoAj = new Pen(Brushes.Cyan, 1f);
			m_penDel = new Pen(Brushes.Red, 3f);
			m_brushCaption = new SolidBrush(Color.Yellow);

			InitializeComponent();
			InitializeComponentCustom();
		}
		/// <summary>
		/// Returns the scene point under the middle of the visible area, snapped to the grid even
		/// when snapping is switched off.
		/// </summary>
		public SPoint GetViewCenter()
		{
			int nSceneX, nSceneY;
			ScreenToScene(GetViewWidth() / 2, GetViewHeight() / 2, out nSceneX, out nSceneY);
			int nSnapX, nSnapY;
			SnapSceneToGrid(nSceneX, nSceneY, out nSnapX, out nSnapY);
			return new SPoint(nSnapX, nSnapY);
		}
		/// <summary>
		/// The scroll ranges compare the full scene size with the current control size, so the view
		/// can scroll across whatever part of the scene does not fit.
		/// </summary>
		public void Initialize(GetSceneToolHandler delegateGetSceneTool, CEditMovieSelection sel)
		{
			this.m_GetSceneTool = delegateGetSceneTool;
			this.m_selection = sel;
			InitializeScroll();
			SetScrollH(SCENE_WIDTH, GetViewWidth());
			SetScrollV(SCENE_HEIGHT, GetViewHeight());

			CalculateGridPoint(out this.m_arrPointGridLineR, out this.m_arrPointGridLineD);
		}

		/// <summary>
		/// Called when another scene becomes current: it rebuilds m_calculator, which framing and
		/// actor lookups need, and scrolls back to the origin. It sets both layer masks to 0, so
		/// nothing is rebuilt, drawn or hit until SetViewLayer sets them again.
		/// </summary>
		public void SceneUpdate()
		{
			m_calculator = new CMovieCalculator(GetScene());
			m_nLayerHigh = 0;
			m_nLayerView = 0;
			SetScrollValueV(0);
			SetScrollValueH(0);
			m_generator.Clear();
		}

		/// <summary>
		/// Only the time-dependent layers are rebuilt; scenery stays as it is in the generator.
		/// </summary>
		public void TimeUpdate()
		{
			CallInfoBarChanged();
			RefreshGenerator(LAYER_ACTION);
		}

		/// <summary>
		/// A change to the view mask clears the generator and rebuilds every visible layer. A
		/// change only to the highlight mask is stored without a repaint and shows on the next
		/// paint.
		/// </summary>
		public void SetViewLayer(int nLayerHigh, int nLayerView)
		{
			bool bCheckCompleteUpdate = false;
			if (m_nLayerHigh != nLayerHigh)
			{
				m_nLayerHigh = nLayerHigh;
			}
			if (m_nLayerView != nLayerView)
			{
				m_nLayerView = nLayerView;
				bCheckCompleteUpdate = true;
			}
			if (bCheckCompleteUpdate)
			{
				m_generator.Clear();
				RefreshGenerator();
			}
		}

		public void SetSnapToGrid(bool bSnapToGrid)
		{
			this.m_bSnapToGrid = bSnapToGrid;
		}
		public void SetShowActorName(bool bShow)
		{
			this.m_bShowActorName = bShow;
		}
		public void SetShowCompoFrame(bool bShow)
		{
			this.m_bShowCompoFrame = bShow;
		}
		public override void Refresh()
		{
			// Mono refreshes the controls when the form is disabled, before a movie is set.
			if (m_selection.GetCurrentMovie() != null)
			{
				RefreshGenerator();
			}
			base.Refresh();
		}

		/// <summary>
		/// Starts a drag with a tool made elsewhere, at the last known pointer position. It does
		/// nothing while another tool is active, so the tool in progress is never replaced.
		/// </summary>
		public void SetEditToolFromOutside(CEditSceneTool tool)
		{
			if (m_tool == null && tool != null)
			{
				m_tool = tool;
				int nLayerUpdated = m_tool.MouseDown(m_ptPointerScene.GetX(), m_ptPointerScene.GetY(), m_bSnapToGrid);
				RefreshGenerator(nLayerUpdated);
				CallActionDataChanged(nLayerUpdated);
				// Capturing the mouse keeps the move and release events coming to this control, so
				// MouseUp can end and dispose the tool.
				this.Capture = true;
				Cursor = CImgResource.Instance.GetCursorHandDrag();
			}
		}
		#endregion

		#region private / common methods

		private void RefreshGenerator()
		{
			RefreshGenerator(LAYER_ALL);
		}
		/// <summary>
		/// A generator layer is rebuilt only when its bit is set in both the updated mask and
		/// m_nLayerView, e.g. updated 60 with view 13 (1|4|8) rebuilds the flat and sprite actors
		/// only. Framing has no generator layer here, because Paint draws it directly.
		/// </summary>
		private void RefreshGenerator(int nLayerUpdated)
		{
			CMovieScene scene = GetScene();
			if (scene != null)
			{
				if ((1 & nLayerUpdated & m_nLayerView) != 0)
				{
					m_generator.UpdateSceneryBack(scene.GetSceneryBack(), scene.GetSceneryBorder());
				}
				if (((2 & nLayerUpdated) & m_nLayerView) != 0)
				{
					m_generator.UpdateSceneryFore(scene.GetSceneryFore());
				}
				if (((8 & nLayerUpdated) & m_nLayerView) != 0)
				{
					m_generator.UpdateActorFlat(scene.GetActionList(), m_selection.GetTimeSelected(), m_calculator);
				}
				if (((4 & nLayerUpdated) & m_nLayerView) != 0)
				{
					m_generator.UpdateActorSprite(scene.GetActionList(), m_selection.GetTimeSelected(), m_calculator);
				}
				if (((LAYER_DIALOG & nLayerUpdated) & m_nLayerView) != 0)
				{
					m_generator.UpdateDialog(scene.GetActionList(), m_selection.GetTimeSelected());
				}
			}
		}
		private void CallInfoBarChanged()
		{
			CallInfoBarChanged(-1, -1, -1, -1);
		}
		private void CallInfoBarChanged(int nScreenX, int nScreenY, int nIsoX, int nIsoY)
		{
			if (InfoBarChanged != null)
			{
				InfoBarChanged(this.m_selection.GetTimeSelected(), nScreenX, nScreenY, nIsoX, nIsoY);
			}
		}
		private void CallActionDataChanged(int nLayerUpdated)
		{
			if (ActionDataChanged != null)
			{
				ActionDataChanged(nLayerUpdated);
			}
		}

		private int GetViewWidth()
		{
			return Width;
		}
		private int GetViewHeight()
		{
			return Height;
		}
		private CMovieScene GetScene()
		{
			return m_selection.GetCurrentScene();
		}

		/// <summary>
		/// Although its parameters say screen, MouseDown passes scene coordinates. Layers are
		/// tested in a fixed priority: framing border, then dialogs, flat actors, sprite actors and
		/// foreground scenery. The first hit wins, and null means nothing was hit, since background
		/// scenery is never tested.
		/// </summary>
		private CEditSceneTool.CToolInfo GetToolInfoFromScreen(int nPointerX, int nPointerY)
		{
			CEditSceneTool.CToolInfo tool = null;

			Rectangle rcFraming;
			// A framing hit needs the pointer within 8 pixels outside the rectangle (9 above it)
			// but not strictly inside it, i.e. on the film-strip border that Draw_Framing draws; a
			// click inside the frame falls through to the other layers.
			if ((m_nLayerView & LAYER_FRAMING) != 0)
			{
				rcFraming = GetFramingRect();
				if (nPointerX >= rcFraming.Left - 8 && nPointerX <= rcFraming.Right + 8 &&
					nPointerY >= rcFraming.Top - 9 && nPointerY <= rcFraming.Bottom + 8)
				{
					if (nPointerX <= rcFraming.Left || nPointerX >= rcFraming.Right ||
						nPointerY <= rcFraming.Top || nPointerY >= rcFraming.Bottom)
					{
						tool = new CEditSceneTool.CToolInfoFraming();
						tool.m_nLayer = LAYER_FRAMING;
						return tool;
					}
				}
			}
			SPoint posScreen;
			int nActionIndex;
			if ((m_nLayerView & LAYER_DIALOG) != 0)
			{
				if (m_generator.GetFromScreenDialog(nPointerX, nPointerY, GetScene().GetActionList(), 
					m_selection.GetTimeSelected(), out nActionIndex, out posScreen))
				{
					tool = new CEditSceneTool.CToolInfoDialog();
					tool.m_nLayer = LAYER_DIALOG;
					((CEditSceneTool.CToolInfoDialog)tool).m_nActionIndex = nActionIndex;
					return tool;
				}
			}
			SPoint posGround;
			int nActorIndex;
			string strCompoCode;
			if ((m_nLayerView & LAYER_ACTORFLAT) != 0)
			{
				if (m_generator.GetFromScreenActor(nPointerX, nPointerY, GetScene().GetActionList(),
					m_selection.GetTimeSelected(), CComponent.EType.FLAT, m_calculator,
					out nActorIndex, out posGround, out strCompoCode))
				{
					tool = new CEditSceneTool.CToolInfoActor();
					tool.m_nLayer = LAYER_ACTORFLAT;
					((CEditSceneTool.CToolInfoActor)tool).m_nActorIndex = nActorIndex;
					return tool;
				}
			}
			if ((m_nLayerView & LAYER_ACTORSPRITE) != 0)
			{
				if (m_generator.GetFromScreenActor(nPointerX, nPointerY, GetScene().GetActionList(),
					m_selection.GetTimeSelected(), CComponent.EType.SPRITE, m_calculator,
					out nActorIndex, out posGround, out strCompoCode))
				{
					tool = new CEditSceneTool.CToolInfoActor();
					tool.m_nLayer = LAYER_ACTORSPRITE;
					((CEditSceneTool.CToolInfoActor)tool).m_nActorIndex = nActorIndex;
					return tool;
				}
			}
			int nCompoIndex;
			if ((m_nLayerView & LAYER_SCENERYFORE) != 0)
			{
				if (m_generator.GetFromScreenScenery(nPointerX, nPointerY,
					GetScene().GetSceneryFore(), out nCompoIndex, out posGround))
				{
					tool = new CEditSceneTool.CToolInfoScenery();
					tool.m_nLayer = LAYER_SCENERYFORE;
					((CEditSceneTool.CToolInfoScenery)tool).m_nCompoIndex = nCompoIndex;
					return tool;
				}
			}
			return tool;
		}

		#endregion

		#region private / calc methods
		/// <summary>
		/// Builds each grid direction as one zigzag polyline so a single DrawLines call draws it.
		/// Consecutive diagonals are joined by segments lying one pixel outside the scene, along x
		/// = -1 or y = -1 (or y = 621 for the down set).
		/// </summary>
		private void CalculateGridPoint(out Point[] arrPointR, out Point[] arrPointD)
		{
			// SCENE_WIDTH / ISO_SPACE + 2 = 62 and LAYER_ACTION = 60, so 62 diagonals are built
			// per direction, 124 points each; the later ones run past the scene edge and are
			// clipped.
			int nGridY = Math.Max(LAYER_ACTION, SCENE_WIDTH / ISO_SPACE + 2);
			arrPointR = new Point[nGridY * 2];
			arrPointD = new Point[nGridY * 2];
			for (int y = 0; y < nGridY; y++)
			{
				int nR1x = -1;
				// Line y runs from the left edge at height 20y+11 to the top edge at x = 40y+21, a
				// 2:1 slope. Example: y=0 gives (-1,11) to (21,-1).
				int nR1y = y * ISO_SPACE + 10 + 1;
				int nR2x = (y * ISO_SPACE) * 2 + ISO_SPACE + 1;
				int nR2y = -1;
				// The endpoint order alternates with y, so each line starts at the edge where the
				// previous one ended. Example: y=0 ends at (21,-1), and y=1 starts at (61,-1) and
				// runs back to (-1,31).
				arrPointR[y * 2] = (y % 2 == 0) ? new Point(nR1x, nR1y) : new Point(nR2x, nR2y);
				arrPointR[y * 2 + 1] = (y % 2 == 0) ? new Point(nR2x, nR2y) : new Point(nR1x, nR1y);
			}
			for (int y = 0; y < nGridY; y++)
			{
				int nD1x = -1;
				// Mirror of the first set: line y runs from the left edge at height 609-20y down
				// to the bottom edge (621) at x = 40y+21, where 620 equals SCENE_HEIGHT.
				int nD1y = 620 - (y * ISO_SPACE + 10) - 1;
				int nD2x = (y * ISO_SPACE) * 2 + ISO_SPACE + 1;
				int nD2y = 620 + 1;
				arrPointD[y * 2] = (y % 2 == 0) ? new Point(nD1x, nD1y) : new Point(nD2x, nD2y);
				arrPointD[y * 2 + 1] = (y % 2 == 0) ? new Point(nD2x, nD2y) : new Point(nD1x, nD1y);
			}
		}

		/// <summary>
		/// Adds the scroll offsets, e.g. screen (10, 5) with scroll (300, 0) becomes scene (300+10,
		/// 5) = (310, 5).
		/// </summary>
		private void ScreenToScene(int nScreenX, int nScreenY, out int nSceneX, out int nSceneY)
		{
			nSceneX = nScreenX + GetScrollHValue();
			nSceneY = nScreenY + GetScrollVValue();
		}
		/// <summary>
		/// The scene Y is shifted by half the scene height (310) before the conversion, so the iso
		/// origin lies on the scene's vertical middle.
		/// </summary>
		private void SceneToIsometric(int nSceneX, int nSceneY, out int nIsoX, out int nIsoY)
		{
			FCMiscGraphIso.GetScreenToIsometric(nSceneX, nSceneY - 620 / 2, ISO_SPACE, out nIsoX, out nIsoY);
		}
		/// <summary>
		/// Inverse of SceneToIsometric, adding 10 beyond the 310 it subtracted.
		/// </summary>
		private void IsometricToScene(int nIsoX, int nIsoY, out int nSceneX, out int nSceneY)
		{
			FCMiscGraphIso.GetIsometricToScreen(nIsoX, nIsoY, ISO_SPACE, out nSceneX, out nSceneY);
			nSceneY = nSceneY + 320 /* 620/2 + 10 */;
		}
		/// <summary>
		/// Rounds a scene point to its grid cell by a round trip through integer iso coordinates,
		/// so every point in one cell snaps to the same scene point.
		/// </summary>
		private void SnapSceneToGrid(int nSceneX, int nSceneY, out int nSnapX, out int nSnapY)
		{
			int nIsoX, nIsoY;
			SceneToIsometric(nSceneX, nSceneY, out nIsoX, out nIsoY);
			IsometricToScene(nIsoX, nIsoY, out nSnapX, out nSnapY);
		}
		/// <summary>
		/// The position comes from m_calculator at the selected time and the size from the scene,
		/// so it needs SceneUpdate to have run for the current scene.
		/// </summary>
		private Rectangle GetFramingRect()
		{
			SPoint pt = m_calculator.GetFramingPos(m_selection.GetTimeSelected());
			return new Rectangle(pt.m_nX, pt.m_nY, GetScene().GetFramingSize().m_nSizeX, GetScene().GetFramingSize().m_nSizeY);
		}
		#endregion
		#region private / Dispose
		/// <summary>
		/// Also disposes the pens and caption brush made in the constructor, but only on an
		/// explicit dispose (disposing true).
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				m_penFrame.Dispose();
				m_penAction.Dispose();
				m_penIsoAj.Dispose();
				m_penDel.Dispose();
				m_brushCaption.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region private / InitializeComponentCustom
		/// <summary>
		/// Double buffering together with painting only in WM_PAINT avoids flicker from the large
		/// full-scene image drawn on each paint, and a scroll change simply repaints.
		/// </summary>
		private void InitializeComponentCustom()
		{
			this.ScrollChanged += APSceneEdit_ScrollChange;
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}
		#endregion
		#region private / Windows Form Designer generated code

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.Black;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APSceneEdit_Paint);
			this.MouseEnter += new System.EventHandler(this.APSceneEdit_MouseEnter);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.APSceneEdit_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.APSceneEdit_MouseMove);
			this.MouseLeave += new System.EventHandler(this.APSceneEdit_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.APSceneEdit_MouseDown);
		}
		#endregion

		#region private / APSceneEdit event handlers

		/// <summary>
		/// The hit test uses the click point, but the tool receives m_ptPointerScene, the snapped
		/// point from the last MouseMove. The factory's result may be null, in which case no drag
		/// starts.
		/// </summary>
		private void APSceneEdit_MouseDown(object sender, MouseEventArgs e)
		{
			if (ClientRectangle.Contains(e.X, e.Y))
			{
				int nSceneX, nSceneY;
				ScreenToScene(e.X, e.Y, out nSceneX, out nSceneY);

				CEditSceneTool.CToolInfo tool_info = GetToolInfoFromScreen(nSceneX, nSceneY);
				// m_tool is replaced with whatever the factory returns for this hit, including
				// null for an empty area.
				m_tool = m_GetSceneTool(tool_info);

				if (m_tool != null)
				{
					int nLayerUpdated = m_tool.MouseDown(m_ptPointerScene.GetX(), m_ptPointerScene.GetY(), m_bSnapToGrid);
					RefreshGenerator(nLayerUpdated);
					CallActionDataChanged(nLayerUpdated);
					Cursor = CImgResource.Instance.GetCursorHandDrag();
				}

				Invalidate();
			}
		}
		/// <summary>
		/// Inside the control it converts the pointer to scene, iso and snapped points and reports
		/// them to the info bar. Outside it marks the pointer as gone and tracks whether a release
		/// there would delete the current item.
		/// </summary>
		private void APSceneEdit_MouseMove(object sender, MouseEventArgs e)
		{
			if (ClientRectangle.Contains(e.X, e.Y))
			{
				int nScreenX = e.X;
				int nScreenY = e.Y;

				int nSceneX, nSceneY;
				ScreenToScene(nScreenX, nScreenY, out nSceneX, out nSceneY);

				int nIsoX, nIsoY;
				SceneToIsometric(nSceneX, nSceneY, out nIsoX, out nIsoY);

				int nSnapX, nSnapY;
				if (m_bSnapToGrid)
				{
					SnapSceneToGrid(nSceneX, nSceneY, out nSnapX, out nSnapY);
				}
				else
				{
					nSnapX = nSceneX;
					nSnapY = nSceneY;
				}

				m_ptPointerIso.SetLast(nIsoX, nIsoY);
				// The tool and the repaint are triggered only when the snapped point changes, so
				// motion within one grid cell with snapping on causes no tool work.
				if (!m_ptPointerScene.IsEqual(nSnapX, nSnapY))
				{
					m_ptPointerScene.SetLast(nSnapX, nSnapY);
					if (m_tool != null)
					{
						int nLayerUpdated = m_tool.MouseMove(m_ptPointerScene.GetX(), m_ptPointerScene.GetY());
						RefreshGenerator(nLayerUpdated);
						CallActionDataChanged(nLayerUpdated);
					}
					Invalidate();
				}
				// Any move back inside the control cancels a pending delete drop.
				m_bDeleteDropOver = false;
				CallInfoBarChanged(m_ptPointerScene.GetX(), m_ptPointerScene.GetY(), m_ptPointerIso.GetX(), m_ptPointerIso.GetY());
			}
			else
			{
				// The invalidate fires only on the first move outside, which removes the pointer
				// cell and the tool's extra drawing.
				if (!m_ptPointerScene.IsOutside())
				{
					m_ptPointerScene.SetOutside();
					Invalidate();
				}
				m_ptPointerIso.SetOutside();
				bool bMouseOverExtenal = APBin.MouseOverExternal(this, e);
				if (bMouseOverExtenal != m_bDeleteDropOver)
				{
					m_bDeleteDropOver = bMouseOverExtenal;
					Invalidate();
				}

				CallInfoBarChanged();
			}
		}
		/// <summary>
		/// A release inside the control lets the tool commit its change at the last snapped point.
		/// Outside, only a pending delete drop reaches the tool, through MouseUpDelete. Either way
		/// the tool is then disposed and cleared.
		/// </summary>
		private void APSceneEdit_MouseUp(object sender, MouseEventArgs e)
		{
			if (ClientRectangle.Contains(e.X, e.Y))
			{
				if (m_tool != null)
				{
					int nLayerUpdated = m_tool.MouseUp(m_ptPointerScene.GetX(), m_ptPointerScene.GetY());
					RefreshGenerator(nLayerUpdated);
					CallActionDataChanged(nLayerUpdated);
				}
			}
			else
			{
				if (m_tool != null)
				{
					if (m_bDeleteDropOver)
					{
						int nLayerUpdated = m_tool.MouseUpDelete();
						RefreshGenerator(nLayerUpdated);
						CallActionDataChanged(nLayerUpdated);
					}
				}
			}
			// Disposal runs after the tool's final result has rebuilt the generator and been
			// reported, so those calls still see a live tool.
			if (m_tool != null)
			{
				m_tool.Dispose();
				m_tool = null;
				m_bDeleteDropOver = false;
				Cursor = Cursors.Arrow;
			}
			Invalidate();
		}
		private void APSceneEdit_MouseEnter(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Marking both pointers outside hides the pointer cell and the tool extras, and the
		/// parameterless call sends -1 values to the info bar.
		/// </summary>
		private void APSceneEdit_MouseLeave(object sender, EventArgs e)
		{
			m_ptPointerIso.SetOutside();
			m_ptPointerScene.SetOutside();
			CallInfoBarChanged();
			Invalidate();
		}

		private void APSceneEdit_ScrollChange(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Paints nothing until a movie is current.
		/// </summary>
		private void APSceneEdit_Paint(object sender, PaintEventArgs e)
		{
			if (m_selection.GetCurrentMovie() == null)
			{
				return;
			}
			// After this shift the drawing below uses scene coordinates; screen-fixed text undoes
			// the shift itself (see Draw_Tool).
			e.Graphics.TranslateTransform(
				-GetScrollHValue(), -GetScrollVValue());
			Draw_SceneImage(e.Graphics);

			// Snapping is tied to the display as well: with snapping off, neither the grid nor the
			// pointer cell is drawn.
			if (m_bSnapToGrid)
			{
				Draw_Grid(e.Graphics);
			}
			if (m_bSnapToGrid)
			{
				Draw_PointerIso(e.Graphics);
			}

			if ((m_nLayerView & LAYER_FRAMING) != 0)
			{
				Draw_Framing(e.Graphics);
			}

			Draw_Tool(e.Graphics);

			// Highlight overlays and the instruction text are hidden during a drag so that only
			// the tool's own drawing is visible.
			if (m_tool == null)
			{
				if ((2 & m_nLayerHigh) != 0)
				{
					Draw_OverScenery(e.Graphics, GetScene().GetSceneryFore(), m_bShowCompoFrame);
				}
				if ((8 & m_nLayerHigh) != 0)
				{
					Draw_OverActor(e.Graphics, CComponent.EType.FLAT, m_bShowCompoFrame, m_bShowActorName);
				}
				if ((4 & m_nLayerHigh) != 0)
				{
					Draw_OverActor(e.Graphics, CComponent.EType.SPRITE, m_bShowCompoFrame, m_bShowActorName);
				}
				if ((LAYER_DIALOG & m_nLayerHigh) != 0)
				{
					Draw_OverDialog(e.Graphics, m_bShowCompoFrame);
				}
				if ((4 & m_nLayerHigh) != 0)
				{
					Draw_ActionActor(e.Graphics, CComponent.EType.SPRITE, m_bShowCompoFrame);
				}
				if ((8 & m_nLayerHigh) != 0)
				{
					Draw_ActionActor(e.Graphics, CComponent.EType.FLAT, m_bShowCompoFrame);
				}
				if ((LAYER_FRAMING & m_nLayerHigh) != 0)
				{
					Draw_ActionFraming(e.Graphics, m_bShowCompoFrame);
				}
				Draw_Instruction(e.Graphics);
			}

			e.Graphics.ResetTransform();
		}

		/// <summary>
		/// Outlines the grid cell under the pointer, using the snapped point as the cell's bottom
		/// corner.
		/// </summary>
		private void Draw_PointerIso(Graphics graph)
		{
			if (!m_ptPointerScene.IsOutside())
			{
				Draw_Cell(graph, new Point(m_ptPointerScene.GetX(), m_ptPointerScene.GetY()), Pens.Yellow);
			}
		}
		// ptScene is the cell's bottom corner, as IsometricToScene gives it.
		private void Draw_Cell(Graphics graph, Point ptScene, Pen pen)
		{
			int x = ptScene.X;
			int y = ptScene.Y;
			graph.DrawPolygon(pen, new Point[] {
				new Point(x, y), new Point(x - ISO_SPACE, y - ISO_SPACE / 2),
				new Point(x, y - ISO_SPACE), new Point(x + ISO_SPACE, y - ISO_SPACE / 2) });
		}
		private void Draw_Grid(Graphics graph)
		{
			if ((m_arrPointGridLineR != null) && (m_arrPointGridLineD != null))
			{
				graph.DrawLines(Pens.Gray, m_arrPointGridLineR);
				graph.DrawLines(Pens.Gray, m_arrPointGridLineD);
			}
		}

		/// <summary>
		/// The generator's final bitmap covers the whole scene and is drawn unscaled at the scene
		/// origin; the paint transform scrolls it.
		/// </summary>
		private void Draw_SceneImage(Graphics graph)
		{
			Bitmap ret = m_generator.GetFinal();
			graph.DrawImageUnscaled(ret, 0, 0);
		}

		/// <summary>
		/// Draws the tool's caption at the bottom-left of the visible area. It also asks the tool
		/// to draw its extras at the pointer, or its delete marker when the pointer is outside over
		/// a delete drop.
		/// </summary>
		private void Draw_Tool(Graphics graph)
		{
			if (m_tool != null)
			{
				string strToolCaptionText = m_tool.GetToolCaptionText();
				if (strToolCaptionText != null)
				{
					// Mapping (0,0) through the paint transform gives (-scrollH, -scrollV), so
					// subtracting it pins the text to control coordinates. Example: scroll H 100
					// gives X = 5 - (-100) = 105 in scene terms, which lands at 5 on screen.
					Point[] arrPointInv = new Point[] { new Point(0, 0) };
					using (Matrix mtx = graph.Transform)
						mtx.TransformPoints(arrPointInv);
					graph.DrawString(strToolCaptionText, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White,
						5 - arrPointInv[0].X, Height - 12 - arrPointInv[0].Y);
				}
				if (!m_ptPointerScene.IsOutside())
				{
					m_tool.DrawExtra(m_ptPointerScene.GetX(), m_ptPointerScene.GetY(), graph);
				}
				else
				{
					if (m_bDeleteDropOver)
					{
						m_tool.DrawExtraDelete(graph);
					}
				}
			}
		}

		/// <summary>
		/// Drawn at control position (4, 4) whatever the scroll offset, by the same transform
		/// inversion as Draw_Tool.
		/// </summary>
		private void Draw_Instruction(Graphics graph)
		{
			string strInst = "Click and drag a component to move it. ALT-Click to set Sprite and Scenery isometric adjustment.";
			Point[] arrPointInv = new Point[] { new Point(0, 0) };
			using (Matrix mtx = graph.Transform)
				mtx.TransformPoints(arrPointInv);
			graph.DrawString(strInst, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White,
				4 - arrPointInv[0].X, 4 - arrPointInv[0].Y);
		}

		/// <summary>
		/// Draws a film-strip frame 8 pixels outside the framing rectangle; GetToolInfoFromScreen
		/// treats this band as the framing grab area.
		/// </summary>
		private void Draw_Framing(Graphics graph)
		{
			Rectangle rcFraming = GetFramingRect();
			FCMiscGraph.DrawImageFrame(
				rcFraming.Left - 8, rcFraming.Top - 8,
				rcFraming.Width + 8 * 2, rcFraming.Height + 8 * 2,
				CImgResource.Instance.GetImgFilmStripSmallH(), CImgResource.Instance.GetImgFilmStripSmallV(), graph);
		}

		private void Draw_TestGridIso(Graphics graph)
		{
			for (int y = 0; y < 15; y++)
			{
				for (int x = 0; x < LAYER_ACTION; x++)
				{
					int nX, nY;
					IsometricToScene(x, y, out nX, out nY);
					Draw_Cell(graph, new Point(nX, nY), System.Drawing.Pens.Green);
					graph.DrawString(x.ToString() + "," + y.ToString(), CRuntimeFont.Instance.GetFontPixelSmall(),
						Brushes.White, new Point(nX, nY - 10), CRuntimeFont.Instance.GetAlignCenter());
				}
			}
		}
		private void Draw_TestIsoZone(Graphics graph)
		{
			if (m_ptPointerIso.IsOutside())
			{
				return;
			}
			for (int y = 0; y < SCENE_HEIGHT; y++)
			{
				for (int x = 0; x < SCENE_WIDTH; x++)
				{
					int nX, nY;
					SceneToIsometric(x, y, out nX, out nY);
					if (nX == m_ptPointerIso.GetX() && nY == m_ptPointerIso.GetY())
					{
						graph.DrawLine(Pens.Cyan, new Point(x, y), new Point(x + 1, y + 1));
					}
				}
			}
		}

		/// <summary>
		/// Collects component boxes into one CDrawRectMulti drawn at the end, and marks each
		/// component's iso adjustment in cyan.
		/// </summary>
		private void Draw_OverScenery(Graphics graph, CMovieScenery scenery, bool bShowSceneryFrame)
		{
			CDrawRectMulti rm = new CDrawRectMulti(this.m_penFrame);
			for (int i = 0; i < scenery.GetCompoCount(); i++)
			{
				SPoint pos;
				byte byteOrder;
				int nIsoY;
				string strCompoCode = scenery.GetCompoCode(i, out pos, out byteOrder, out nIsoY);
				CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
				if (bShowSceneryFrame)
				{
					rm.AddRect(new Rectangle(pos.m_nX, pos.m_nY, compo.GetData().GetSizeX(), compo.GetData().GetSizeY()));
				}
				// A nonzero adjustment draws a vertical line from the component's bottom centre
				// down nIsoY pixels, then a line across its full width at that depth. Example: a
				// box at (100, 50) sized 40x30 gives a line from (120, 79) down to (120,
				// 79+nIsoY).
				if (nIsoY != 0)
				{
					int xm = pos.m_nX + compo.GetData().GetSizeX() / 2;
					int y = pos.m_nY + (compo.GetData().GetSizeY() - 1);
					graph.DrawLine(m_penIsoAj, xm, y, xm, y + nIsoY);
					graph.DrawLine(m_penIsoAj, pos.m_nX, y + (nIsoY), pos.m_nX + compo.GetData().GetSizeX(), y + (nIsoY));
				}
			}
			rm.Draw(graph);
		}

		/// <summary>
		/// Only actors whose component type matches nCompoType and that have a defined position at
		/// the selected time are drawn.
		/// </summary>
		private void Draw_OverActor(Graphics graph, CComponent.EType nCompoType, bool bShowActorFrame, bool bShowActorName)
		{
			CDrawRectMulti rm = new CDrawRectMulti(this.m_penFrame);
			CMovieActionList actionlist = GetScene().GetActionList();
			int nTime = m_selection.GetTimeSelected();
			for (int i = 0; i < actionlist.GetActorCount(); i++)
			{
				string strActorName = actionlist.GetActorName(i);
				string strCompoCode = actionlist.GetActorCompoCode(i);
				if (strCompoCode != null && FCMiscFormat.GetComponentType(strCompoCode) == nCompoType)
				{
					string strState;
					int nIsoZ;
					SPoint pos = m_calculator.GetActorPos(i, nTime, out strState, out nIsoZ);
					if (!pos.IsUndef())
					{
						CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
						// The box is drawn for every actor when frames are shown, and otherwise
						// only for the selected actor.
						if (bShowActorFrame || (m_selection.IsActorSelected() && m_selection.GetActorSelected() == i))
						{
							rm.AddRect(new Rectangle(pos.m_nX, pos.m_nY, compo.GetData().GetSizeX(), compo.GetData().GetSizeY()));
						}
						if (bShowActorName)
						{
							graph.DrawString(strActorName, CRuntimeFont.Instance.GetFontPixelSmall(), m_brushCaption, pos.m_nX, pos.m_nY - 8);
						}
						if (nIsoZ != 0)
						{
							int xm = pos.m_nX + compo.GetData().GetSizeX() / 2;
							int y = pos.m_nY + (compo.GetData().GetSizeY() - 1);
							graph.DrawLine(m_penIsoAj, xm, y, xm, y + nIsoZ);
							graph.DrawLine(m_penIsoAj, pos.m_nX, y + (nIsoZ), pos.m_nX + compo.GetData().GetSizeX(), y + (nIsoZ));
						}
					}
				}
			}
			rm.Draw(graph);
		}

		/// <summary>
		/// Frames each dialog action running at the selected time, showing all of them or only the
		/// selected action.
		/// </summary>
		private void Draw_OverDialog(Graphics graph, bool bShowDialogFrame)
		{
			CDrawRectMulti rm = new CDrawRectMulti(this.m_penFrame);
			CMovieActionList actionlist = GetScene().GetActionList();
			int nTime = m_selection.GetTimeSelected();
			for (int i = 0; i < actionlist.GetActionCount(); i++)
			{
				CMovieActionBase action = actionlist.GetAction(i);
				if (action != null && action.GetTypeAction() == CMovieActionBase.EType.DIALOG && action.IsDuring(nTime))
				{
					CMovieActionDialog dialog = (CMovieActionDialog)action;
					if (bShowDialogFrame || (m_selection.IsActionSelected() && m_selection.GetActionSelected() == i))
					{
						rm.AddRect(new Rectangle(dialog.GetPos().m_nX, dialog.GetPos().m_nY,
							dialog.GetTextBoxSize().m_nSizeX, dialog.GetTextBoxSize().m_nSizeY));
					}
				}
			}
			rm.Draw(graph);
		}

		/// <summary>
		/// Marks the action each actor of the given type has at the selected time. Creation gets a
		/// small cross, a move gets a line from the previous to the current box centre plus the
		/// previous box, and hiding gets a red X over the previous box.
		/// </summary>
		private void Draw_ActionActor(Graphics graph, CComponent.EType nCompoType, bool bShowActorAction)
		{
			CDrawRectMulti rm = new CDrawRectMulti(this.m_penAction);
			CMovieActionList actionlist = GetScene().GetActionList();
			int nTime = m_selection.GetTimeSelected();
			for (int i = 0; i < actionlist.GetActorCount(); i++)
			{
				string strCompoCode = actionlist.GetActorCompoCode(i);
				if (strCompoCode != null && FCMiscFormat.GetComponentType(strCompoCode) == nCompoType)
				{
					CComponent compo = CMovieCompoCache.Instance.GetCompo(strCompoCode);
					CMovieActionBase actionactor = actionlist.GetActionActor(nTime, i);
					if (actionactor != null)
					{
						if (bShowActorAction || (m_selection.IsActorSelected() && m_selection.GetActorSelected() == i))
						{
							if (actionactor is CMovieActionCreateActor)
							{
								SPoint ptActorPos = m_calculator.GetActorPos(i, nTime);
								graph.DrawLine(
									m_penAction,
									ptActorPos.m_nX + 3, ptActorPos.m_nY,
									ptActorPos.m_nX + 3, ptActorPos.m_nY + 6
									);
								graph.DrawLine(
									m_penAction,
									ptActorPos.m_nX + 6, ptActorPos.m_nY + 3,
									ptActorPos.m_nX, ptActorPos.m_nY + 3
									);
							}
							// The line joins box centres, e.g. a 40x30 actor moving from (0,0) to
							// (100,0) gives a line from (120,15) to (20,15).
							if (actionactor is CMovieActionMoveActor)
							{
								SPoint ptActorPos = m_calculator.GetActorPos(i, nTime);
								SPoint ptActorPrevPos = m_calculator.GetActorPrevPos(actionactor);
								if (!ptActorPrevPos.IsUndef())
								{
									int nActorHalfX = compo.GetData().GetSizeX() / 2;
									int nActorHalfY = compo.GetData().GetSizeY() / 2;
									graph.DrawLine(
										m_penAction,
										ptActorPos.m_nX + nActorHalfX, ptActorPos.m_nY + nActorHalfY,
										ptActorPrevPos.m_nX + nActorHalfX, ptActorPrevPos.m_nY + nActorHalfY
										);
									rm.AddRect(new Rectangle(
										ptActorPrevPos.m_nX, ptActorPrevPos.m_nY,
										compo.GetData().GetSizeX(), compo.GetData().GetSizeY()));
								}
							}
							if (actionactor is CMovieActionHideActor)
							{
								SPoint ptPrevPos = m_calculator.GetActorPrevPos(actionactor);
								if (!ptPrevPos.IsUndef())
								{
									Rectangle rc = new Rectangle(
										ptPrevPos.m_nX, ptPrevPos.m_nY,
										compo.GetData().GetSizeX(), compo.GetData().GetSizeY()
										);
									graph.DrawLine(m_penDel, rc.Left, rc.Top, rc.Right, rc.Bottom);
									graph.DrawLine(m_penDel, rc.Left, rc.Bottom, rc.Right, rc.Top);
									rm.AddRect(rc);
								}
							}
						}
					}
				}
			}
			rm.Draw(graph);
		}

		/// <summary>
		/// Shows the previous framing position as an outline the size of the current frame, plus a
		/// line from its top-left corner to the current frame's top-left.
		/// </summary>
		private void Draw_ActionFraming(Graphics graph, bool bShowFramingAction)
		{
			CMovieActionList actionlist = GetScene().GetActionList();
			int nTime = m_selection.GetTimeSelected();
			CMovieActionFraming actionFraming = actionlist.GetActionFraming(nTime);
			if (actionFraming != null)
			{
				if (bShowFramingAction || (m_selection.IsActorSelected() && m_selection.GetActorSelected() == 0))
				{
					Rectangle rcFraming = GetFramingRect();
					// Nothing is drawn when the calculator has no previous framing position.
					SPoint ptFramePos = m_calculator.GetFramingPrevPos(actionFraming);
					if (!ptFramePos.IsUndef())
					{
						graph.DrawRectangle(
							this.m_penAction,
							ptFramePos.m_nX, ptFramePos.m_nY,
							rcFraming.Width, rcFraming.Height
							);
						graph.DrawLine(
							m_penAction,
							ptFramePos.m_nX, ptFramePos.m_nY,
							rcFraming.Left, rcFraming.Top
							);
					}

				}
			}
		}

		#endregion

	}
}
