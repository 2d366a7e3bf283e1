/*
 * Keeps a scene's actors and timed actions and edits them. Most editing calls find the action
 * active at a given time for an actor or type, then change it in place, replace it or insert a new
 * one, and return its index in the action list, or -1 when nothing applies. Actions refer to
 * actors by their index in the actor list, so actor entries are cleared rather than removed. The
 * action list is re-sorted after every insert, replace or time change, so an index returned
 * earlier can go stale. Load and Save handle both lists in one fixed layout.
 */
using System.Collections;

namespace AltaRex
{
	/// <summary>
	/// Summary description for CMovieActionList.
	/// </summary>
	public class CMovieActionList
	{
		/// <summary>
		/// Leaves both lists null, so Load must run before any other call.
		/// </summary>
		public CMovieActionList()
		{
			this.m_lstActor		= null;
			this.m_lstAction	= null;
			this.m_nEditorLineInc = 0;
		}

		/// <summary>
		/// Starts with one actor at index 0, named FRAMING and with no compo code; IsActorUsed
		/// always reports it as used and GetCompoCodeList skips it.
		/// </summary>
		public CMovieActionList(bool bCreateDefault)
		{
			this.m_lstActor		= new ArrayList();
			this.m_lstAction	= new ArrayList();
			this.m_nEditorLineInc = 0;

			// Insert mandatory actor
			this.m_lstActor.Add( new CActor(null, "FRAMING") );
		}

		/// <summary>
		/// Written first by Save and checked first by Load.
		/// </summary>
		const string BINARY_KEYWORD		= "CHKALS";
		/// <summary>
		/// Durations given to the framing and move-actor actions this class creates on its own.
		/// </summary>
		const int DEFAULT_FRAMING_DUR	= 10;
		const int DEFAULT_MOVEACTOR_DUR	= 10;
		/// <summary>
		/// Number of editor lines that the rotating default in GetFreeEditorLine cycles through, 0
		/// to 3.
		/// </summary>
		const int MAX_EDITORLINE		= 4;

		//--- Actor functions

		public int			GetActorCount				()							{ return this.m_lstActor.Count; ; }
		private CActor		GetActor					(int iActor)				{ return (this.m_lstActor[iActor] as CActor); }
		public	string		GetActorCompoCode			(int iActor)				{ return this.GetActor(iActor).m_strCompoCode;}
		public	string		GetActorName				(int iActor)				{ return this.GetActor(iActor).m_strName;}
		/// <summary>
		/// Returns the name just assigned.
		/// </summary>
		public	string		SetActorName				(int iActor, string strName){ return this.GetActor(iActor).m_strName = strName ;}

		//--- Action functions
		public int					GetActionCount			()					{ return this.m_lstAction.Count;}
		public CMovieActionBase		GetAction				(int iAction)		{ return (this.m_lstAction[iAction] as CMovieActionBase);}

		/// <summary>
		/// Looks up the action by reference in the current sorted order; -1 when it is not in the
		/// list.
		/// </summary>
		public int					GetActionID				(CMovieActionBase action)			{ return this.m_lstAction.IndexOf(action);}

		/// <summary>
		/// Does nothing when the action is not in the list; later actions move down one index.
		/// </summary>
		public void 				DeleteAction			(CMovieActionBase action)
		{
			int iAction = this.GetActionID(action);
			
			if( iAction >= 0 )
			{
				this.m_lstAction.RemoveAt( iAction );
			}
		}
		
		public CMovieActionFraming	GetActionFraming(int iTime)
		{
			return (this.GetActionType( iTime, CMovieActionBase.EType.MOVE_FRAMING ) as CMovieActionFraming);
		}
		/// <summary>
		/// Updates the view of the framing action active at iTime, or adds a new framing starting
		/// there that lasts DEFAULT_FRAMING_DUR; either way it returns that action's index after
		/// any sort.
		/// </summary>
		public int MoveFraming(int iTime, SPoint ptView)
		{
			// Check if a framing is at iTime
			CMovieActionBase actionCurrentFraming = this.GetActionType( iTime, CMovieActionBase.EType.MOVE_FRAMING );

			// If no framing at this time, create one
			if(actionCurrentFraming == null)
			{
				return this.AddAction( new CMovieActionFraming(iTime, DEFAULT_FRAMING_DUR, ptView) );
			}
			else
			{
				int iAction = this.GetActionID(actionCurrentFraming);
				(actionCurrentFraming as CMovieActionFraming).SetView(ptView);
				return iAction;
			}
		}

		public void 				AddActionDialog			(CMovieActionDialog action )
		{
			this.AddAction(action);
		}
		/// <summary>
		/// Returns -1 when the action at iAction is not a dialog action; otherwise it moves it and
		/// returns the same index, since no sort happens here.
		/// </summary>
		public int 					MoveDialog				( int iAction, SPoint pt )
		{
			CMovieActionBase action = this.GetAction( iAction );
			if(action == null || !(action is CMovieActionDialog) ) return -1;
			(action as CMovieActionDialog).SetPos( pt );
			return iAction;
		}

		/// <summary>
		/// Appends a new actor, whose index is the actor count before the call (1 for the first
		/// actor after FRAMING), and schedules its creation at iTime; returns the action's index,
		/// not the actor's.
		/// </summary>
		public int AddCreateActor( int iTime, string strCompoCode, string strActorName, SPoint ptPos)
		{
			// Create a new actor
			int iActor = this.AddActor( strCompoCode, strActorName );
			return this.AddAction( new CMovieActionCreateActor( iTime, iActor, ptPos ));
		}
		/// <summary>
		/// Edits the actor's action active at iTime. A creation gets the new position, a move gets
		/// the new destination, and a hide is replaced by a move lasting DEFAULT_MOVEACTOR_DUR. Any
		/// other type returns -1. With no active action, a new move is added.
		/// </summary>
		public int MoveActor( int iTime, int iActor, SPoint ptPos)
		{
			CMovieActionBase	actionActorCurrent		= this.GetActionActor( iTime, iActor );
			if(actionActorCurrent != null)
			{
				int iAction = this.GetActionID(actionActorCurrent);

				// If last action is a creation, modify the position
				if( actionActorCurrent is CMovieActionCreateActor) 
				{
					(actionActorCurrent as CMovieActionCreateActor).SetPos(ptPos);
					return iAction;
				} 
				// Last action is a MoveActor, modify view
				else 
				{
					if( actionActorCurrent is CMovieActionMoveActor )
					{ 
						(actionActorCurrent as CMovieActionMoveActor).SetPosTo(ptPos);
						return iAction;
					}
					else if( actionActorCurrent is CMovieActionHideActor )
					{
						// SetAction keeps the hide action's editor line for the move that replaces
						// it.
						iAction = this.SetAction(new CMovieActionMoveActor( iTime, DEFAULT_MOVEACTOR_DUR, iActor, ptPos), iAction );
						return iAction;
					}
					else return -1;
				}
			} 
			// No action, create one
			else 
			{
				return this.AddAction( new CMovieActionMoveActor( iTime, DEFAULT_MOVEACTOR_DUR, iActor, ptPos ) );
			}
		}
		
		/// <summary>
		/// Makes the actor hidden at iTime. With no active action a hide is added, and an existing
		/// hide is kept. A move is replaced by a hide on the same editor line, and any other type
		/// returns -1.
		/// </summary>
		public int	HideActor					( int iTime, int iActor )
		{
			CMovieActionBase	actionActorCurrent		= this.GetActionActor( iTime, iActor );
			// No action for character, add one
			if( actionActorCurrent == null)
			{
				return this.AddAction(new CMovieActionHideActor(iTime, iActor));
			}
			else
			{
				int iAction = this.GetActionID( actionActorCurrent );
				
				// Last action is a creation, remove actor
				if( actionActorCurrent is CMovieActionCreateActor) 
				{
					// Hiding during the creation removes the actor and all its actions, so there
					// is no action index to return.
					this.DeleteActor(iActor);
					return -1;
				}
				// Last action is a MoveActor, modify view
				else 
				{
					// Last action is already hide
					if( actionActorCurrent is CMovieActionHideActor )
					{ 
						return iAction;
					}
					if( actionActorCurrent is CMovieActionMoveActor )
					{ 
						iAction = this.SetAction(new CMovieActionHideActor(iTime, iActor), iAction );
						return iAction;
					}
					else return -1;
				}
			} 
		}

		/// <summary>
		/// Clears the actor entry instead of removing it, so the indices of later actors, which
		/// their actions store, stay valid. It then removes every action of this actor.
		/// </summary>
		public void DeleteActor( int iActor )
		{
			// Clear actor data
			this.GetActor(iActor).m_strCompoCode = null;
			this.GetActor(iActor).m_strName = null;

			// Remove all actions of this actor
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.GetActorID() == iActor )
				{
					this.m_lstAction.RemoveAt(i);
					// Steps back so the element that RemoveAt shifted into slot i is checked too.
					i--;
				}
			}
		}

		//--- Local

		public CMovieActionBase	GetActionActor				(int iTime, int iActor)
		{
			// Returns the first action in list order that belongs to iActor and is active at
			// iTime, or null.
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.IsDuring( iTime ) && (action.GetActorID() == iActor) )
				{
					return action;
				}
			}
			return null;
		}

		/// <summary>
		/// Same lookup as GetActionActor, but returns the index, or -1 when there is none.
		/// </summary>
		public int GetActionIDActor( int iTime, int iActor )
		{
			CMovieActionBase action = this.GetActionActor( iTime, iActor );
			if( action == null ) return -1;
			return this.GetActionID(action);
		}

		/// <summary>
		/// Returns the first action in list order of type nType that is active at iTime, or null.
		/// </summary>
		private CMovieActionBase GetActionType( int iTime, CMovieActionBase.EType nType )
		{
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.GetTypeAction() == nType && action.IsDuring( iTime ) )
				{
					return action;
				}
			}

			return null;
		}

		/// <summary>
		/// The line is chosen before the action joins the list, so it is compared only against
		/// existing actions. After Sort the new action may sit anywhere, so its index is looked up
		/// again.
		/// </summary>
		protected int AddAction(CMovieActionBase action)
		{
			// Set the line index
			action.SetEditorLine( this.GetFreeEditorLine(action) );

			// Add action and resort the list
			this.m_lstAction.Add(action);
			this.m_lstAction.Sort();

			// Return the index of added action 
			return this.m_lstAction.IndexOf( action );
		}

		/// <summary>
		/// Replaces the action at iAction, gives the new one the old editor line, re-sorts, and
		/// returns the new action's index.
		/// </summary>
		protected int SetAction( CMovieActionBase action, int iAction )
		{
			CMovieActionBase actionCurrent = this.m_lstAction[ iAction ] as CMovieActionBase;

			// Set the line index
			action.SetEditorLine( actionCurrent.GetEditorLine() );

			// Add action and resort the list
			this.m_lstAction[ iAction ] = action;
			this.m_lstAction.Sort();

			// Return the index of added action 
			return this.m_lstAction.IndexOf( action );
		}

		/// <summary>
		/// Removes every action of type nType that is active at iTime.
		/// </summary>
		private void DeleteActionType(int iTime, CMovieActionBase.EType nType)
		{
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.IsDuring( iTime ) && (action.GetTypeAction() == nType) )
				{
					this.m_lstAction.RemoveAt(i);
					i--;
				}
			}
		}

		//--- Actor function

		private int AddActor(string strCompoCode, string strName)
		{
			// ArrayList.Add returns the new index, which becomes the actor ID stored in actions.
			return this.m_lstActor.Add( new CActor(strCompoCode, strName) );
		}

		/// <summary>
		/// Index 0 always counts as used; any other actor counts as used while an action refers to
		/// it.
		/// </summary>
		private bool IsActorUsed(int iActor )
		{
			if( iActor == 0 ) return true;
			
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.GetActorID() == iActor ) return true;
			}
			return false;
		}

		/// <summary>
		/// An action with actor ID -1 moves alone. Otherwise every action of the same actor
		/// starting at or after iTimeFrom shifts by iTimeTo - iTimeFrom, actionToMove included when
		/// its time qualifies. For example, moving from 20 to 35 sends an action at 40 to 55 and
		/// leaves one at 10.
		/// </summary>
		public void MoveActionTime(CMovieActionBase actionToMove, int iTimeFrom, int iTimeTo)
		{
			if( actionToMove.GetActorID() == -1 )
			{
				actionToMove.SetTime( iTimeTo );
			}
			else
			{
				//  Change the time of all action of the same character and after current 
				for(int i=0 ; i < this.m_lstAction.Count ; i++)
				{
					CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
					if( action.GetActorID() == actionToMove.GetActorID() && action.GetTime() >= iTimeFrom )
					{
						action.SetTime( action.GetTime() + (iTimeTo-iTimeFrom) );
					}
				}
			}

			this.m_lstAction.Sort();
		}

		/// <summary>
		/// The creation pass runs first, so the ordering pass starts from actions already pushed
		/// past each creation.
		/// </summary>
		public void ReallocAction()
		{
			this.ReallocActionCreate();
			this.ReallocActionTimeOrder();
		}

		/// <summary>
		/// For each actor, takes the end (time plus duration) of its first creation action in list
		/// order and pushes its other actions that start earlier to that end. For example, a
		/// creation at 10 lasting 5 sends a move at 12 to 15. Actors without a creation, and
		/// actions with actor ID -1, are left as they are.
		/// </summary>
		private void ReallocActionCreate()
		{
			// Get the last creation time of each actor
			Hashtable maxTime = new Hashtable();
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.GetActorID() == -1 ) continue;
				if( (action is CMovieActionCreateActor) && !maxTime.Contains(action.GetActorID()))
				{
					maxTime.Add(action.GetActorID(), action.GetTime() + action.GetDuration() );
				}
			}

			// Realloc action that terminate before actor creation
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.GetActorID() == -1 ) continue;
				if( (!(action is CMovieActionCreateActor)) && (maxTime.Contains(action.GetActorID()) &&  (action.GetTime() < (int)maxTime[action.GetActorID()])) )
				{
					action.SetTime( (int)maxTime[action.GetActorID()] );
				}
			}

			// Resort
			this.m_lstAction.Sort();
		}

		/// <summary>
		/// Walks the sorted list and makes each actor's action start no earlier than the end of
		/// that actor's previous action. For example, an action at 0 lasting 10 followed by one at
		/// 5 moves the second to 10.
		/// </summary>
		private void ReallocActionTimeOrder()
		{
			// Get the last creation time of each actor
			Hashtable maxTime = new Hashtable();
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( action.GetActorID() == -1 ) continue;

				// Modify time to enforce time order 
				if( maxTime.ContainsKey(action.GetActorID()))
				{
					int timeOld = (int)maxTime[action.GetActorID()];
					if( action.GetTime() < timeOld )
					{
						action.SetTime( timeOld );
					}
					// The end is taken after any shift, so delays carry forward along the actor's
					// later actions.
					maxTime[action.GetActorID()] = action.GetTime() + action.GetDuration();
				}
				else
				{
					maxTime.Add(action.GetActorID(), action.GetTime() + action.GetDuration() );
				}
			}

			// Resort
			this.m_lstAction.Sort();
		}

		//--- Editor

		private byte GetFreeEditorLine( CMovieActionBase actionMain )
		{
			// The default line rotates 0, 1, 2, 3, 0 across calls. With the counter at 3, the
			// preferred line is 3 and the counter wraps to 0.
			byte iPrefered = 0;

			// Increment default line
			iPrefered = this.m_nEditorLineInc++;
			if( this.m_nEditorLineInc >= MAX_EDITORLINE ) this.m_nEditorLineInc = 0;

			// Search accurate line
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				// The last earlier action of the same actor in list order overrides the rotation,
				// so an actor's actions tend to stay on one line.
				if( action.GetActorID() == actionMain.GetActorID() && action.GetTime() < actionMain.GetTime())
				{
					iPrefered = action.GetEditorLine();
				}
			}

			// Search a line that do not overlap
			for(byte iEditorLine = iPrefered ; iEditorLine < byte.MaxValue ; iEditorLine++)
			{
				// Scans upward from the preferred line and takes the first line where no other
				// action overlaps actionMain; lines below the preferred one are never tried.
				bool bLineIsFree = true;
				for(int i=0 ; i < this.m_lstAction.Count ; i++)
				{
					CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
					if( action != actionMain && action.GetEditorLine() == iEditorLine && action.IsOverlap(actionMain) )
					{
						bLineIsFree = false;
					}
				}

				// If no overlap, return line
				if( bLineIsFree ) return iEditorLine;
			}

			// Reached only when every line from the preferred one up to 254 is taken.
			return byte.MaxValue;
		}

		/// <summary>
		/// Gives the largest action end time and the largest editor line in use; both are 0 for an
		/// empty list.
		/// </summary>
		public void GetActionOuterBound(out int nMaxTime, out int nMaxEditorLine )
		{
			nMaxTime	= 0;
			nMaxEditorLine = 0;

			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				if( nMaxTime < action.GetTime()+ action.GetDuration() )
				{
					nMaxTime = action.GetTime() + action.GetDuration();
				}
				if( nMaxEditorLine < action.GetEditorLine() )
				{
					nMaxEditorLine = action.GetEditorLine();
				}
			}
		}

		//--- Storage
		
		public void GetCompoCodeList( ArrayList lst )
		{
			for(int i=0 ; i < this.m_lstActor.Count ; i++)
			{
				CActor actor = (m_lstActor[i] as CActor);
				// Skips the FRAMING actor and actors cleared by DeleteActor, since their compo
				// code is null.
				if( actor.m_strCompoCode != null )
				{
					lst.Add( actor.m_strCompoCode );
				}
			}
		}

		/// <summary>
		/// Rebuilds both lists in the order Save writes them. That order is the keyword and the
		/// rotation counter byte, then the actor count with a code and name per actor, then the
		/// action count with a type byte and the action's own data per action.
		/// </summary>
		public void Load( CBinaryReader reader )
		{
			// Check binary keyword
			reader.ReadAssertKeyWord(BINARY_KEYWORD, "Invalide binary keyword in CMovieActionList!");
			
			// Read editor line index
			this.m_nEditorLineInc	= reader.ReadByte();
			
			// Read actors
			{
				this.m_lstActor		= new ArrayList();
				int nActorCount		= reader.ReadInt32();
				for(int i=0 ; i < nActorCount ; i++)
				{
					CActor actor	= new CActor();
					actor.m_strCompoCode = reader.ReadString();
					actor.m_strName		= reader.ReadString();
					// Save writes null as an empty string, so empty strings are turned back into
					// null here.
					if(actor.m_strCompoCode.Length == 0) actor.m_strCompoCode = null;
					if(actor.m_strName.Length == 0) actor.m_strName = null;
					
					this.m_lstActor.Add( actor );
				}
			}

			// Read actions
			{
				this.m_lstAction	= new ArrayList();
				int nActionCount	= reader.ReadInt32();
				for(int i=0 ; i < nActionCount ; i++)
				{
					// The type byte decides which action class is created before that action reads
					// its own data.
					CMovieActionBase.EType nType = (CMovieActionBase.EType) reader.ReadByte();
					CMovieActionBase action = CMovieActionBase.CreateActionFromType(nType);
					action.Load(reader);
					this.m_lstAction.Add( action );
				}
			}
		}

		public void Save( CBinaryWriter writer )
		{
			// Write binary keyword
			writer.WriteKeyWord(BINARY_KEYWORD);
						
			// Write editor line index
			writer.Write(this.m_nEditorLineInc);

			// Write actors
			writer.Write(this.m_lstActor.Count);
			for(int i=0 ; i < this.m_lstActor.Count ; i++)
			{
				CActor actor = this.m_lstActor[i] as CActor;
				// Null is stored as an empty string; Load restores it to null.
				writer.Write(actor.m_strCompoCode == null ? "" : actor.m_strCompoCode );
				writer.Write(actor.m_strName == null ? "" : actor.m_strName );
			}

			// Write actions
			writer.Write(this.m_lstAction.Count);
			for(int i=0 ; i < this.m_lstAction.Count ; i++)
			{
				CMovieActionBase action = this.m_lstAction[i] as CMovieActionBase;
				writer.Write((byte)action.GetTypeAction());
				action.Save(writer);
			}
		}

		//---

		private class CActor
		{
			/// <summary>
			/// A null compo code marks the FRAMING actor or a deleted one.
			/// </summary>
			public string			m_strCompoCode;
			public string			m_strName;
	
			public CActor()
			{
				this.m_strCompoCode = null; 
				this.m_strName = null;
			}
			
			public CActor(string strCompoCode, string strName)
			{
				this.m_strCompoCode	= strCompoCode;
				this.m_strName		= strName;
			}
		}
		
		
		/// <summary>
		/// Indexed by the actor IDs stored in actions; this class never removes entries, it only
		/// clears them.
		/// </summary>
		private ArrayList			m_lstActor;
		/// <summary>
		/// Kept in the order given by the actions' sort, so indices change after each sort.
		/// </summary>
		private ArrayList			m_lstAction;
		/// <summary>
		/// Next default editor line; it is saved and loaded with the list, so the rotation
		/// continues.
		/// </summary>
		private byte				m_nEditorLineInc;
	}
}
