/*
 * Keeps the editor's current position in a movie: the selected scene, time, actor and action, with
 * -1 meaning nothing selected. A scene change resets the time to 0 and clears the actor and
 * action. The Set...Selected methods return whether anything changed. Action selection is resolved
 * against the current scene's action list, and the actor follows the chosen action's actor ID.
 * BackupActionSelected and RestorActionSelected keep the action object rather than its index, so a
 * restore looks the object up again and finds its current position, or -1 if it is no longer in
 * the list.
 */
namespace AltaRex
{
    public class CEditMovieSelection
    {
        private CMovie      m_movie;
        private int         m_nSceneSelected;
        private int         m_nTimeSelected;
        private int         m_nActorSelected;
        private int         m_nActionSelected;

        private CMovieActionBase    m_actionBackup;

        //===============================
        // Constructor
        //===============================
        public  CEditMovieSelection()
        {
            m_movie             = null;
            m_nSceneSelected    = 0;
            m_nTimeSelected     = 0;
            // Actor and action start unselected (-1) while scene and time start at 0, so
            // IsTimeSelected is true from the start.
            m_nActorSelected    = -1;
            m_nActionSelected   = -1;

            m_actionBackup = null;
        }

        //===============================
        // Method
        //===============================
        public  CMovie   GetCurrentMovie()
        {
            return  m_movie;
        }

        public  CMovieScene GetCurrentScene()
        {
            return  m_movie.GetScene(m_nSceneSelected);
        }

        public  int GetSceneSelected()
        {
            return  m_nSceneSelected;
        }

        public  int GetTimeSelected()
        {
            return  m_nTimeSelected;
        }

        public  int GetActorSelected()
        {
            return  m_nActorSelected;
        }

        public  int GetActionSelected()
        {
            return  m_nActionSelected;
        }

        public  bool    IsTimeSelected()
        {
            return  (m_nTimeSelected != -1);
        }

        public  bool    IsActorSelected()
        {
            return  (m_nActorSelected != -1);
        }

        public  bool    IsActionSelected()
        {
            return  (m_nActionSelected != -1);
        }

        public  void    SetMovie(CMovie movie)
        {
            m_movie = movie;
            // Selects scene 0 of the new movie; a movie with no scenes makes the index -1.
            SetSceneSelected(0);
        }

        public bool SetSceneSelected(int nScene)
        {
            // Any index outside 0..count-1 is stored as -1, e.g. nScene 5 in a three-scene movie
            // becomes -1.
            if( nScene < 0 || nScene >= GetCurrentMovie().GetSceneCount() )
            {
                nScene = -1;
            }

            bool    bChanged = (m_nSceneSelected != nScene);

            m_nSceneSelected = nScene;
            // Only a real change resets the time to 0 and clears the actor and action, so
            // reselecting the current scene keeps them.
            if( bChanged )
            {
                m_nTimeSelected     = 0;
                m_nActorSelected    = -1;
                m_nActionSelected   = -1;
            }

            return  bChanged;
        }

        public  bool SetTimeSelected(int nTime)
        {
            bool    bChanged = (m_nTimeSelected != nTime);

            m_nTimeSelected = nTime;

            return  bChanged;
        }

        public  bool SetActionSelected(int nAction)
        {
            // Looks up the action by index and selects it together with its own actor; an
            // out-of-range index or a null entry unselects both.
            if( nAction >= 0 && nAction < GetCurrentScene().GetActionList().GetActionCount() )
            {
                CMovieActionBase    actionTmp   = GetCurrentScene().GetActionList().GetAction(nAction);
                if( actionTmp != null )
                {
                    return SetActionSelected(nAction, actionTmp.GetActorID());
                }
            }

            return  UnSelectAction();
        }

        public  bool    SetActionSelected(int nAction, int nActor)
        {
            // Indices at or past the end of the list become -1; negative values are kept as given.
            if( nActor >= GetCurrentScene().GetActionList().GetActorCount() )
            {
                nActor = -1;
            }

            if( nAction >= GetCurrentScene().GetActionList().GetActionCount() )
            {
                nAction = -1;
            }

            bool    bChangedAction = (m_nActionSelected != nAction);
            m_nActionSelected = nAction;

            bool    bChangedActor = (m_nActorSelected != nActor);
            m_nActorSelected = nActor;

            // True if either index changed, e.g. selecting action 2 whose actor is already
            // selected still returns true because the action changed.
            return  bChangedAction || bChangedActor;
        }

        public  bool SetActionSelected(CMovieActionBase action)
        {
            if( action != null )
            {
                // GetActionID gives the action's position in the current scene's list; when the
                // action is not found (-1) the actor is cleared too.
                int nID     = GetCurrentScene().GetActionList().GetActionID(action);
                int nActor  = (nID != -1) ? action.GetActorID() : -1;
                return  SetActionSelected(nID, nActor);
            }

            return  UnSelectAction();
        }

        public  bool    UnSelectAction()
        {
            return  SetActionSelected(-1, -1);
        }

        public  void    BackupActionSelected()
        {
            // Stores the selected action object itself, or null when nothing is selected.
            m_actionBackup  = (m_nActionSelected != -1) ? GetCurrentScene().GetActionList().GetAction(m_nActionSelected) : null;
        }

        public  void    RestorActionSelected()
        {
            // Finds the backed-up action's current index; the actor is taken from it only when it
            // is still in the list, and the backup is then dropped, so a second restore clears the
            // selection.
            m_nActionSelected = (m_actionBackup != null) ? GetCurrentScene().GetActionList().GetActionID(m_actionBackup) : -1;
            m_nActorSelected  = (m_actionBackup != null && m_nActionSelected != -1) ? m_actionBackup.GetActorID() : -1;
            m_actionBackup    = null;
        }
    }
}
