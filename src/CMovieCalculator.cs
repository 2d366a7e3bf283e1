/*
 * Rebuilds scene state at a given time by replaying the scene's action list. The framing position
 * and each actor's position, animation sequence and isometric adjustment are computed this way.
 * Each query walks the whole list in list order, applying every matching action whose time is at
 * or before the requested time. A later action in the list therefore overrides an earlier one. The
 * "Prev" methods query one time unit before an action to get the state that action starts from.
 */
namespace AltaRex
{
    public class CMovieCalculator
    {
        private CMovieScene m_scene;

        public CMovieCalculator(CMovieScene scene)
        {
            m_scene = scene;
        }

        public SPoint GetFramingPos(int iTime)
        {
            // With no framing move at or before iTime, the scene's initial framing holds.
            SPoint ptRes = m_scene.GetFramingInitPos();

            for (int iAction = 0; iAction < m_scene.GetActionList().GetActionCount(); ++iAction)
            {
                CMovieActionBase action = m_scene.GetActionList().GetAction(iAction);

                if (action.GetTypeAction() == CMovieActionBase.EType.MOVE_FRAMING)
                {
                    // Each qualifying framing action replaces the result, so the last one in list
                    // order wins, not the latest by time.
                    if (action.GetTime() <= iTime)
                    {
                        CMovieActionFraming framing = (CMovieActionFraming)action;

                        ptRes = framing.GetView();
                    }
                }
            }

            return ptRes;
        }

        public SPoint GetActorPos(int iActor, int iTime)
        {
            string strAnimatedSequence;
            int nIsoAjust;

            return GetActorPos(iActor, iTime, out strAnimatedSequence, out nIsoAjust);
        }

        public SPoint GetActorPos(int iActor, int iTime, out string strAnimatedSequence, out int nIsoAjust)
        {
            // Start value used when the actor has no create action in range.
            SPoint ptRes = new SPoint(true);
            strAnimatedSequence = null;
            nIsoAjust = 0;

            for (int iAction = 0; iAction < m_scene.GetActionList().GetActionCount(); ++iAction)
            {
                CMovieActionBase action = m_scene.GetActionList().GetAction(iAction);

                if (action.GetActorID() == iActor)
                {
                    if (action.GetTime() <= iTime)
                    {
                        if (action is CMovieActionCreateActor)
                        {
                            ptRes = ((CMovieActionCreateActor)action).GetPos();
                            strAnimatedSequence = ((CMovieActionCreateActor)action).GetAnimSequence();
                            nIsoAjust = ((CMovieActionCreateActor)action).GetIsoAjust();
                        }

                        if (action is CMovieActionMoveActor)
                        {
                            SPoint ptLast = ptRes;
                            ptRes = ((CMovieActionMoveActor)action).GetPosTo();
                            strAnimatedSequence = GetAnimSeqFromActionMove(((CMovieActionMoveActor)action), ptLast);
                            // A move only changes the adjustment when it defines one; otherwise
                            // the previous value carries forward.
                            nIsoAjust = ((CMovieActionMoveActor)action).IsIsoAjustDef() ? ((CMovieActionMoveActor)action).GetIsoAjust() : nIsoAjust;
                        }

                        if (action is CMovieActionHideActor)
                        {
                            // Hiding clears position, sequence and adjustment, so a later move
                            // starts from an undefined point.
                            ptRes.SetUndef();
                            strAnimatedSequence = null;
                            nIsoAjust = 0;
                        }
                    }
                }
            }

            return ptRes;
        }

        public SPoint GetActorPrevPos(CMovieActionBase action)
        {
            SPoint ptRes = new SPoint(true);

            if (action != null)
            {
                if (action.GetActorID() != -1)
                {
                    // At time 0 there is no earlier moment, so the start value is returned;
                    // actions with actor ID -1 and null also get it.
                    if (action.GetTime() > 0)
                    {
                        ptRes = GetActorPos(action.GetActorID(), action.GetTime() - 1);
                    }
                }
            }

            return ptRes;
        }

        public SPoint GetFramingPrevPos(CMovieActionFraming action)
        {
            SPoint ptRes = m_scene.GetFramingInitPos();

            if (action != null)
            {
                // For a framing action at time t this returns the framing at t - 1, or the initial
                // framing when t is 0.
                if (action.GetTime() > 0)
                {
                    ptRes = GetFramingPos(action.GetTime() - 1);
                }
            }

            return ptRes;
        }

        private string GetAnimSeqFromActionMove(CMovieActionMoveActor actionMove, SPoint ptLast)
        {
            // Auto-selected sequences depend on direction, so they need the position the actor
            // moved from. A hidden or not yet created actor gives null.
            if (actionMove.IsAnimSequenceAutoSelect())
            {
                if (ptLast.IsUndef())
                {
                    return null;
                }

                return FCMiscGraphIso.GetAnimSeqAngleIso(ptLast, actionMove.GetPosTo());
            }
            else
            {
                return actionMove.GetAnimSequence();
            }
        }
    }
}
