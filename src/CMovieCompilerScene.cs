/*
 * Renders one movie scene, frame by frame, into framed images. The constructor and Initialize
 * paint the static background and border tiles once into m_imgTile. Initialize also builds one
 * actor slot per actor id, with slot 0 holding the framing position. Each GenerateNext call fires
 * the actions scheduled for the current time, attaching controllers to actors or adding dialogs.
 * Every controller and dialog then advances one step, and the layers are composed onto a full-size
 * image. Finally the time advances and the image is cropped and zoomed around the framing
 * position; Initialize must run before GenerateNext.
 */
using System;
using System.Collections;

namespace AltaRex
{
	public partial class CMovieCompilerScene
	{
		/// <summary>
		/// Size in pixels of the full composed scene; every frame is painted at this size before
		/// FrameScene crops it.
		/// </summary>
		public const int SCENE_WIDTH =1200;
		public const int SCENE_HEIGHT=620;

		private CMovieScene m_scene;
		/// <summary>
		/// Frame counter advanced once per GenerateNext; an action fires on the call where its time
		/// equals this value.
		/// </summary>
		private int m_iTime;
		/// <summary>
		/// Filled from the first output of GetActionOuterBound; IsCompleted and IsSceneEmpty
		/// compare against it.
		/// </summary>
		private int m_nMaxTime;
		/// <summary>
		/// Visible window size in scene pixels; FrameScene multiplies it by m_nZoomFactor for the
		/// output size, e.g. 300x155 with zoom 2 gives a 600x310 image.
		/// </summary>
		private SSize m_szFraming;
		private int m_nZoomFactor;
		/// <summary>
		/// Background plus borders painted once in Initialize and pasted as the bottom layer of
		/// every frame.
		/// </summary>
		private CAPImage m_imgTile;
		/// <summary>
		/// Per-component time offsets read by GetRandomTimeFrame.
		/// </summary>
		private int[] m_arrRandomTable;

		/// <summary>
		/// Indexed directly by actor id: slot 0 is the framing actor whose position sets the crop
		/// origin, and a null slot marks an id with no component code.
		/// </summary>
		private ArrayList m_lstActorInstance;
		/// <summary>
		/// Grows as DIALOG actions fire; entries stay in the list after they stop displaying.
		/// </summary>
		private ArrayList m_lstDialogInstance;

		//-------------------------------------------------------------------
		private class CDialogInstance
		{
			private CMovieActionDialog m_action;

			private int       m_iTimeAction;
			public bool       m_bDisplay;
			public SPoint     m_ptPos;
			public CAPImage   m_img;

			/// <summary>
			/// The dialog image is drawn once here and reused on every frame it is shown.
			/// </summary>
			public CDialogInstance(CMovieActionDialog action)
			{ 
				m_action = action;
				m_img = FCDialogHelper.DrawDialogToAPImage(action);
				Initialize();
			}

			private void Initialize()
			{
				m_iTimeAction = 0;
				m_bDisplay    = true;
				m_ptPos       = m_action.GetPos();
			}
			
			/// <summary>
			/// Counts frames up to the action duration. With duration 3, a dialog created at time t
			/// is played in the same GenerateNext, so it shows on frames t, t+1 and t+2 and hides
			/// from t+3. With duration 0 it hides on its first play.
			/// </summary>
			public bool Play()
			{
				if (m_iTimeAction<m_action.GetDuration()) 
				{
					m_iTimeAction++;
					m_bDisplay = true;
					return true;
				}

				m_bDisplay = false;
				return false;
			}
		}
		//-------------------------------------------------------------------
		private partial class CActorInstance
		{
			public CComponent   m_compo;
			public bool         m_bDisplay;
			public SPoint       m_ptPos;
			public bool         m_bContinualAnim;
			public string       m_strAnimSeq;
			public int          m_nIsoAjust;
			/// <summary>
			/// -1 means the actor has not been created yet; PaintActor draws only when this is 0 or
			/// more.
			/// </summary>
			public int	        m_iAnimFrame;

			private CActorControler m_controler;

			// not displayed and without place until an action creates it
			public CActorInstance(CComponent compo)
			{
				m_compo          = compo;
				m_bDisplay       = false;
				m_ptPos          = new SPoint(true);
				m_bContinualAnim = false;
				m_strAnimSeq     = null;
				m_nIsoAjust      = 0;
				m_iAnimFrame     = -1;
				m_controler      = null;
			}

			/// <summary>
			/// Initialize runs before the controller is stored, so it sees the actor's state at the
			/// moment the action fires; move and framing controllers start their paths from the
			/// current position. The new controller replaces any previous one, which then stops
			/// being played.
			/// </summary>
			public void SetControler(CActorControler controler)
			{ controler.Initialize(this);
			  m_controler = controler;
			}

			public void Play()
			{
				if (m_controler!=null)
					m_controler.Play(this);
			}
		}

		//-------------------------------------------------------------------
		private class CActorControler
		{
			/// <summary>
			/// Steps already played; each subclass resets it in Initialize and compares it with its
			/// action's duration.
			/// </summary>
			protected int m_iTimeAction;

			public CActorControler()
			{	m_iTimeAction = 0;
			}
			public int GetTimeAction() { return (m_iTimeAction); }

			public virtual void Initialize(CActorInstance actor)
			{
			}

			public virtual bool Play(CActorInstance actor)
			{
				return (false);
			}
		}

		//--------------------------------------------
		private class CActorControlerCreateActor : CActorControler
		{
			private CMovieActionCreateActor m_action;

			public CActorControlerCreateActor(CMovieActionCreateActor action)
			{ m_action = action;
			}

			public override void Initialize(CActorInstance actor)
			{	m_iTimeAction = 0;
			}

			/// <summary>
			/// The first tick copies display flag, position, sequence and iso adjustment from the
			/// action and restarts the animation at frame 0. The frame then stays at 0 for the rest
			/// of the duration. After that, only continual animations keep advancing one frame per
			/// tick.
			/// </summary>
			public override bool Play(CActorInstance actor)
			{
				if (m_iTimeAction<m_action.GetDuration())
				{
					if (m_iTimeAction==0)
					{
						// first step
						actor.m_bDisplay     = true;
						actor.m_bContinualAnim = m_action.GetContinualAnim();
						actor.m_ptPos        = m_action.GetPos();
						actor.m_strAnimSeq   = m_action.GetAnimSequence();
						actor.m_nIsoAjust    = m_action.GetIsoAjust();
						actor.m_iAnimFrame   = 0;
					}

					m_iTimeAction++;
					return (true);	// controler is active
				}

				if (actor.m_bContinualAnim)
					actor.m_iAnimFrame++;

				// controler is inactive
				return (false);
			}
		}

		//-------------------------------------------------------
		private class CActorControlerMoveActor : CActorControler,FCLineCalculator.IDrawLineCallBack
		{
			private string m_strAnimatedSequence;
			private int    m_nIsoAjust;
			private ArrayList m_lstPt;
			private CMovieActionMoveActor m_action;

			public CActorControlerMoveActor(CMovieActionMoveActor action)
			{ m_lstPt=null;
			  m_strAnimatedSequence=null;
			  // -1 marks an action with no iso adjustment of its own, so Play keeps the actor's
			  // current value.
			  m_nIsoAjust = -1;
			  m_action = action;
			}

			public override void Initialize(CActorInstance actor)
			{	m_iTimeAction = 0;
				m_strAnimatedSequence = GetAnimatedSequence(actor);
				m_nIsoAjust           = (m_action.IsIsoAjustDef() ? m_action.GetIsoAjust() : -1);
				m_lstPt=new ArrayList();
				// CalcLine calls AddPoint back for each point of the line from the actor's current
				// position to the target, filling m_lstPt.
				FCLineCalculator.CalcLine(actor.m_ptPos.m_nX,
										  actor.m_ptPos.m_nY,
										  m_action.GetPosTo().m_nX,
										  m_action.GetPosTo().m_nY,this);
			}

			public void AddPoint(int nX,int nY)
			{	m_lstPt.Add(new SPoint(nX,nY));
			}

			public override bool Play(CActorInstance actor)
			{
				if (m_iTimeAction<m_action.GetDuration())
				{
					if (m_iTimeAction==0)
					{
						// first step
						actor.m_strAnimSeq   = m_strAnimatedSequence;
						if (m_nIsoAjust!=-1) actor.m_nIsoAjust = m_nIsoAjust;
						// A continual animation keeps counting through the move so it does not
						// jump back; any other animation restarts at frame 0.
						if (!actor.m_bContinualAnim)
							actor.m_iAnimFrame   = 0;
						else actor.m_iAnimFrame++;
					}
					else 
					{
						actor.m_iAnimFrame++;
					}

					actor.m_ptPos    = GetActorPos(m_iTimeAction);
					m_iTimeAction++;
					return (true);	// controler is active
				}

				if (actor.m_bContinualAnim)
					actor.m_iAnimFrame++;
				
				return (false);	// controler is inactive
			}

			/// <summary>
			/// For sprites with auto-selection, multi-directional sprites get a sequence from the
			/// iso angle between current position and target. Unidirectional sprites, and flat
			/// components with auto-selection, get the fixed "$Y$_UNI" name. Otherwise the action's
			/// named sequence is used. Other component types get null, which PaintActor handles by
			/// falling back to the first sequence when the lookup finds nothing.
			/// </summary>
			private string GetAnimatedSequence(CActorInstance actor)
			{
				if (actor.m_compo.GetTypeCompo()==CComponent.EType.SPRITE)
				{
					CCompoDataSprite compoDataSprite = (CCompoDataSprite)actor.m_compo.GetData();
					if (m_action.IsAnimSequenceAutoSelect())
					{
						if (!compoDataSprite.IsUnidirectional())
							return (FCMiscGraphIso.GetAnimSeqAngleIso(actor.m_ptPos,m_action.GetPosTo()));
						return ("$Y$_UNI");
					}	
					return (m_action.GetAnimSequence());
				}

				if (actor.m_compo.GetTypeCompo()==CComponent.EType.FLAT)
				{
					CCompoDataFlat compoDataFlat = (CCompoDataFlat)actor.m_compo.GetData();
					if (m_action.IsAnimSequenceAutoSelect())
						return ("$Y$_UNI");
					return (m_action.GetAnimSequence());
				}

				return (null);
			}
			
			private SPoint GetActorPos(int iTimeAction)
			{	if (m_lstPt.Count>0)
				{
					// Spreads the steps over the point list so the last step lands on the target.
					// With 10 points and duration 4, steps 0 to 3 give indexes 2, 5, 7 and 10,
					// clamped to 9. Play calls this only while the step is below the duration, so
					// the divisor is at least 1 here. An empty list falls back to the target
					// itself.
					int idx = ((iTimeAction+1)*m_lstPt.Count)/m_action.GetDuration();
					return ((SPoint)m_lstPt[Math.Min(idx,m_lstPt.Count-1)]);
				}
				return (m_action.GetPosTo());
			}
		}

		//--------------------------------------------
		private class CActorControlerHideActor : CActorControler
		{
			private CMovieActionHideActor m_action;

			public CActorControlerHideActor(CMovieActionHideActor action)
			{ m_action = action;
			}

			public override void Initialize(CActorInstance actor)
			{	m_iTimeAction = 0;
			}

			/// <summary>
			/// Clears the display flag on each step of the duration; nothing here sets it back, but
			/// a later create action does.
			/// </summary>
			public override bool Play(CActorInstance actor)
			{
				if (m_iTimeAction<m_action.GetDuration())
				{
					actor.m_bDisplay = false;
					m_iTimeAction++;
					return (true);	// controler is active
				}
				return (false);	// controler is inactive
			}
		}

		//-------------------------------------------------------------
		private class CActorControlerFraming : CActorControler,FCLineCalculator.IDrawLineCallBack
		{
			private ArrayList m_lstPt;
			private CMovieActionFraming m_action;

			public CActorControlerFraming(CMovieActionFraming action)
			{ m_lstPt=null;
			  m_action = action;
			}

			/// <summary>
			/// Same line-path scheme as the move controller, running from the framing actor's
			/// position to the action's view point. GetFramingPos uses the same index formula as
			/// GetActorPos.
			/// </summary>
			public override void Initialize(CActorInstance actor)
			{	m_iTimeAction = 0;
				m_lstPt=new ArrayList();
				FCLineCalculator.CalcLine(actor.m_ptPos.m_nX,
										  actor.m_ptPos.m_nY,
										  m_action.GetView().m_nX,
										  m_action.GetView().m_nY,this);
			}

			public void AddPoint(int nX,int nY)
			{	m_lstPt.Add(new SPoint(nX,nY));
			}

			public override bool Play(CActorInstance actor)
			{
				if (m_iTimeAction<m_action.GetDuration())
				{
					actor.m_ptPos = GetFramingPos(m_iTimeAction);
					m_iTimeAction++;
					return(true);	// controler is active
				}
				return (false);	// controler is inactive
			}
			
			private SPoint GetFramingPos(int iTimeAction)
			{	if (m_lstPt.Count>0)
				{
					int idx = ((iTimeAction+1)*m_lstPt.Count)/m_action.GetDuration();
					return ((SPoint)m_lstPt[Math.Min(idx,m_lstPt.Count-1)]);
				}
				return(m_action.GetView());
			}
		}

		//-------------------------------------------
		public	CMovieCompilerScene(CMovieScene scene)
		{ 
			m_scene         = scene;
			m_iTime         = 0;
			m_nMaxTime      = 0;
			m_imgTile       = null;
			m_arrRandomTable = MakeRandomTable();

			m_lstActorInstance   = new ArrayList();
			m_lstDialogInstance  = new ArrayList();
		}

		public	void Initialize()
		{
			m_iTime    = 0;
			m_szFraming = m_scene.GetFramingSize();
			m_nZoomFactor  = m_scene.GetZoomFactor();
			int tmp;
			// Only the first bound is used; the second is discarded.
			m_scene.GetActionList().GetActionOuterBound(out m_nMaxTime,out tmp);
			m_lstActorInstance = MakeActorInstanceList(m_scene.GetActionList());

			// Background and borders do not change during the scene, so they are painted once
			// rather than per frame.
			m_imgTile  = new CAPImage(SCENE_WIDTH,SCENE_HEIGHT);
			PaintSceneryBack (m_scene.GetSceneryBack(),m_imgTile);
			PaintSceneryBorder(m_scene.GetSceneryBorder(),m_imgTile);
		}

		public	bool IsCompleted()
		{
			return (m_iTime>=m_nMaxTime);
		}

		/// <summary>
		/// True only until the first GenerateNext, which lets the scene step wrap the opening frame
		/// in a transition.
		/// </summary>
		public	bool IsFirstScene() { return(m_iTime==0); }
		public	bool IsSceneEmpty() { return(m_nMaxTime==0); }

		/// <summary>
		/// Relies on MakeActorInstanceList placing the framing actor at index 0.
		/// </summary>
		private SPoint GetFramingPos()
		{ return (((CActorInstance)m_lstActorInstance[0]).m_ptPos);
		}

		private CActorInstance GetActorInstance(int iActorId)
		{
			return ((CActorInstance)m_lstActorInstance[iActorId]);
		}

		/// <summary>
		/// Actions are applied before playing, so a controller attached at this time plays its
		/// first step in the same frame. Layers are painted back to front, so later layers cover
		/// earlier ones. m_iTime is incremented only after painting, so actions and painting see
		/// the same time.
		/// </summary>
		public	CAPImage GenerateNext()
		{ 
			CAPImageIso img = new CAPImageIso(SCENE_WIDTH,SCENE_HEIGHT);
			ApplySceneAction(m_scene.GetActionList(),m_iTime);

			// play all actors
			PlayActor();	
			PlayDialog();

			// copy back layer
			m_imgTile.PasteTo(img);
			// copy ground detail layer
			PaintSceneryFore(m_scene.GetSceneryFore(),m_iTime,img);	

			// copy actors
			PaintActor(m_iTime,img);
			// copy dialog
			PaintDialog(m_iTime,img);
			m_iTime++;
			return (FrameScene(img));
		}

		/// <summary>
		/// Only TILE components are drawn here; other component types in this scenery are ignored.
		/// </summary>
		private	void PaintSceneryBack(CMovieScenery scenery,CAPImage img)
		{
			for (int icf=0;icf<scenery.GetCompoCount();icf++)
			{
				SPoint pt;
				string strCodeCompo = scenery.GetCompoCode(icf,out pt);
				CComponent compo = CMovieCompoCache.Instance.GetCompo(strCodeCompo);
				if (compo.GetTypeCompo()==CComponent.EType.TILE)
				{
					CCompoDataTile compoDataTile = (CCompoDataTile)compo.GetData();	
					CAPImage        imgCompo = compoDataTile.GetCompoImg().GetImage();
					imgCompo.DrawTo(img,pt.m_nX,pt.m_nY);
				}
			}
		}

		/// <summary>
		/// Each cell's atBorder value selects a border image from its tile; values of 13 or more
		/// are skipped.
		/// </summary>
		private	void PaintSceneryBorder(CMovieScenery scenery,CAPImage img)
		{	
			for (int icf=0;icf<scenery.GetCompoCount();icf++)
			{
				SPoint pt; byte atBorder; int nIsoAdjust;
				string strCodeCompo = scenery.GetCompoCode(icf,out pt,out atBorder,out nIsoAdjust);
				CComponent compo = CMovieCompoCache.Instance.GetCompo(strCodeCompo);
				if (compo.GetTypeCompo()==CComponent.EType.TILE)
				{
					// draw border
					if (atBorder>=0 && atBorder<13)
					{	
						CCompoDataTile compoDataTile = (CCompoDataTile)compo.GetData();	
						CAPImage        imgCompo = compoDataTile.GetCompoImgBorder(atBorder).GetImage();
						imgCompo.DrawTo(img,pt.m_nX,pt.m_nY);
					}
				}
			}
		}

		/// <summary>
		/// Redrawn every frame because these SCENERY components are animated. Each one's frame is
		/// offset through GetRandomTimeFrame so neighbouring components do not animate in step.
		/// </summary>
		private	void PaintSceneryFore(CMovieScenery scenery,int iFrame,CAPImage img)
		{
			for (int icf=0;icf<scenery.GetCompoCount();icf++)
			{
				SPoint pt; byte atBorder; int nIsoAdjust;
				string strCodeCompo = scenery.GetCompoCode(icf,out pt,out atBorder,out nIsoAdjust);
				CComponent compo = CMovieCompoCache.Instance.GetCompo(strCodeCompo);
				if (compo.GetTypeCompo()==CComponent.EType.SCENERY)
				{
					// draw the detail
					CCompoDataScenery compoDataScenery = (CCompoDataScenery)compo.GetData();
					int iAnimFrame     = compoDataScenery.GetImgAnim().GetIndexFromTimeFrame(GetRandomTimeFrame(iFrame,icf));
					CAPImageIso imgCompo = compoDataScenery.GetImgAnim().GetImageIso(iAnimFrame);
					imgCompo.DrawTo(img,pt.m_nX,pt.m_nY,nIsoAdjust);
				}
			}
		}

		private	void PaintActor(int iFrame,CAPImageIso img)
		{
			// Starts at 1 to skip the framing actor. Null slots, hidden actors and actors with an
			// undefined position are skipped.
			for (int icf=1;icf<m_lstActorInstance.Count;icf++)
			{
				CActorInstance actorInstance = (CActorInstance)m_lstActorInstance[icf];
				if (actorInstance!=null && 
					actorInstance.m_compo!=null   && 
					actorInstance.m_bDisplay &&
					!actorInstance.m_ptPos.IsUndef())
				{
					CCompoImgSeq imgSeq=null;

					if (actorInstance.m_compo.GetTypeCompo()==CComponent.EType.SPRITE)
					{
						CCompoDataSprite compoDataSprite = (CCompoDataSprite)actorInstance.m_compo.GetData();
						imgSeq      = compoDataSprite.GetImgSeq();
					}
					
					if (actorInstance.m_compo.GetTypeCompo()==CComponent.EType.FLAT)
					{
						CCompoDataFlat compoDataFlat = (CCompoDataFlat)actorInstance.m_compo.GetData();
						imgSeq      = compoDataFlat.GetImgSeq();
					}

					// try to find the right anim sequence
					CCompoImgAnim imgAnim = imgSeq.GetAnim(actorInstance.m_strAnimSeq);
					// If the named sequence is missing, the first sequence of the component is
					// used.
					if (imgAnim==null && imgSeq.GetAnimCount()>0)
						imgAnim = imgSeq.GetAnim(0);

					// draw
					if (imgAnim!=null && actorInstance.m_iAnimFrame>=0)
					{	
						// Converts the actor's tick count into an image index within the
						// animation.
						int nAnimFrame = imgAnim.GetIndexFromTimeFrame(actorInstance.m_iAnimFrame);
						CCompoImg imgCompo = imgAnim.GetCompoImg(nAnimFrame);
						imgCompo.GetImage().DrawTo(img,
												   actorInstance.m_ptPos.m_nX,
												   actorInstance.m_ptPos.m_nY,
												   actorInstance.m_nIsoAjust);
					}
				}
			}
		}

		private	void PaintDialog(int iFrame,CAPImageIso img)
		{
			for (int icf=0;icf<m_lstDialogInstance.Count;icf++)
			{
				CDialogInstance dialogInstance = (CDialogInstance)m_lstDialogInstance[icf];
				if (dialogInstance!=null && dialogInstance.m_bDisplay)
					dialogInstance.m_img.DrawTo(img,
												dialogInstance.m_ptPos.m_nX,
												dialogInstance.m_ptPos.m_nY);
			}
		}

		// play all actors
		private	void PlayActor()
		{
			// Slot 0 is played too, so a MOVE_FRAMING controller moves the crop origin.
			for (int icf=0;icf<m_lstActorInstance.Count;icf++)
			{
				CActorInstance actorInstance = (CActorInstance)m_lstActorInstance[icf];
				if (actorInstance!=null)
					actorInstance.Play();
			}
		}

		private	void PlayDialog()
		{
			for (int icf=0;icf<m_lstDialogInstance.Count;icf++)
			{
				CDialogInstance dialogInstance = (CDialogInstance)m_lstDialogInstance[icf];
				if (dialogInstance!=null)
					dialogInstance.Play();
			}
		}
		

		// read the action list and apply action corresponding to iTime
		private void ApplySceneAction(CMovieActionList actionList,int iTime)
		{
			// Every action whose time equals iTime fires. If one tick holds several actor actions
			// for the same id, the last one in the list wins, because each SetControler replaces
			// the previous controller.
			for (int icf=0;icf<actionList.GetActionCount();icf++)
			{
				CMovieActionBase action = actionList.GetAction(icf);
				if (action!=null && action.GetTime()==iTime)
				{
					switch(action.GetTypeAction())
					{
						case CMovieActionBase.EType.CREATE_ACTOR:
							{  CActorControlerCreateActor controler = new CActorControlerCreateActor((CMovieActionCreateActor)action);
							   GetActorInstance(action.GetActorID()).SetControler(controler);
							}
							break;
						
						case CMovieActionBase.EType.MOVE_ACTOR:
							{  CActorControlerMoveActor controler = new CActorControlerMoveActor((CMovieActionMoveActor)action);
							   GetActorInstance(action.GetActorID()).SetControler(controler);
							}
							break;
					
						case CMovieActionBase.EType.HIDE_ACTOR:
							{  CActorControlerHideActor controler = new CActorControlerHideActor((CMovieActionHideActor)action);
							   GetActorInstance(action.GetActorID()).SetControler(controler);
							}
							break;

						case CMovieActionBase.EType.MOVE_FRAMING:
							{  CActorControlerFraming controler = new CActorControlerFraming((CMovieActionFraming)action);
							   GetActorInstance(action.GetActorID()).SetControler(controler);
							}
							break;
						
						case CMovieActionBase.EType.DIALOG:
							{   CDialogInstance dialogInstance = new CDialogInstance((CMovieActionDialog)action);
								m_lstDialogInstance.Add(dialogInstance);
							}	
							break;
					}
				}
			}
		}

		/// <summary>
		/// Slot 0 is reserved for framing, so the loop starts at actor id 1. Ids without a
		/// component code get a null placeholder, which keeps each actor at the index equal to its
		/// id.
		/// </summary>
		private ArrayList MakeActorInstanceList(CMovieActionList actionList)
		{
			ArrayList lst = new ArrayList();
			
			// give a control instance to the framing
			CActorInstance framingActor = new CActorInstance(null);
			framingActor.m_ptPos = m_scene.GetFramingInitPos();
			framingActor.m_bDisplay = true;
			lst.Add(framingActor);

			for (int icf=1;icf<actionList.GetActorCount();icf++)
			{
				string strCodeCompo = actionList.GetActorCompoCode(icf);
				if (strCodeCompo!=null)
				{
					CComponent compo = CMovieCompoCache.Instance.GetCompo(strCodeCompo);
					CActorInstance actorInstance = new CActorInstance(compo);
					lst.Add(actorInstance);
				}
				else
					lst.Add(null);
			}
			return (lst);
		}

		private CAPImage FrameScene(CAPImage imgFull)
		{	SPoint ptFraming = GetFramingPos();

			CAPImage img = new CAPImage(m_szFraming.m_nSizeX*m_nZoomFactor,
                                        m_szFraming.m_nSizeY*m_nZoomFactor);
			FrameSceneDraw(img,imgFull,ptFraming,m_szFraming);
			return (img);
		}

		/// <summary>
		/// Nearest-neighbour scaling in which each output pixel samples one full-image pixel. With
		/// framing width 300 and output width 600, icx 0 and 1 both map to ptFraming.m_nX, so every
		/// source pixel repeats twice. Output pixels that map outside the full image are left
		/// unwritten.
		/// </summary>
		private void FrameSceneDraw(CAPImage img,CAPImage imgFull,SPoint ptFraming,SSize szFraming)
		{	
			for (int icy=0;icy<img.GetSizeY();icy++)
				for (int icx=0;icx<img.GetSizeX();icx++)
				{
					// full screen pixel pos
					int iyFull = ptFraming.m_nY + (icy*szFraming.m_nSizeY)/img.GetSizeY();
					int ixFull = ptFraming.m_nX + (icx*szFraming.m_nSizeX)/img.GetSizeX();

					// can't draw this pixel if out of bound
					if (iyFull>=0 && iyFull<imgFull.GetSizeY() &&
						ixFull>=0 && ixFull<imgFull.GetSizeX())
					img.SetPixel(icx,icy,imgFull.GetPixel(ixFull,iyFull));
				}
		}

		/// <summary>
		/// The offset comes from the table by component index modulo its length, so component 23
		/// uses entry 3.
		/// </summary>
		private int GetRandomTimeFrame(int iFrame,int iCompo)
		{ return (iFrame + m_arrRandomTable[iCompo%m_arrRandomTable.Length]);
		}

		/// <summary>
		/// A fixed seed gives the same table on every run, so re-compiling a scene reproduces the
		/// same scenery offsets. Next(99) yields values from 0 to 98.
		/// </summary>
		private int[] MakeRandomTable()
		{
		  Random rand = new Random(20020928);
		  int[] arrRandomTable = new int[20];
		  for (int icf=0;icf<arrRandomTable.Length;icf++)
			{
				arrRandomTable[icf]=rand.Next(99);
				
			}
			return(arrRandomTable);
		}
	}
}
