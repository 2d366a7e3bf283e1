/*
 * Converts between screen pixels and isometric tile coordinates and snaps a pointer offset to the
 * tile grid. Also steps a screen point by whole tiles and picks a direction suffix for an
 * animation sequence from two points.
 */
using System;

namespace AltaRex
{
	public class FCMiscGraphIso
	{
		public static void GetScreenToIsometric(int nScreenX, int nScreenY, int nSpace, out int nIsoX, out int nIsoY)
		{
			double fIsoX = (double)(nScreenX - nScreenY * 2) / (double)((nSpace * 2));
			double fIsoY = (double)(nScreenX + nScreenY * 2) / (double)((nSpace * 2));
			// Subtracting 1 before truncating a negative value pushes it downward, so -0.5 gives
			// -1 instead of the 0 that plain truncation would give.
			nIsoX = (int)((fIsoX < 0) ? fIsoX - 1 : fIsoX);
			nIsoY = (int)((fIsoY < 0) ? fIsoY - 1 : fIsoY);
			
		}

		public static void GetIsometricToScreen(int nIsoX, int nIsoY, int nSpace, out int nScreenX, out int nScreenY)
		{
			// Example with space 20: iso (1,0) gives X = 20 + 20 = 40 and Y = 10 * (0 - 1) = -10.
			nScreenX = nSpace * (nIsoY + nIsoX);
			nScreenY = nSpace / 2 * (nIsoY - nIsoX);
			nScreenX += nSpace ;
		}

		public static void GetPointerOffsetCompo(SPoint ptCompo, SSize szCompo, SPoint ptPointer, Boolean bSnapTo, int nSpace, 
			out int nOffsetX, out int nOffsetY)
		{
			nOffsetX = ptPointer.m_nX - ptCompo.m_nX;
			nOffsetY = ptPointer.m_nY - ptCompo.m_nY;

			if (bSnapTo)
			{
				int nRefX = ptCompo.m_nX + szCompo.m_nSizeX / 2 - 1;
				int nRefY = ptCompo.m_nY + szCompo.m_nSizeY - 1;
				int nGridX = FCMiscFormat.GetNearestMultiple(nRefX, nSpace);
				int nGridY = FCMiscFormat.GetNearestMultiple(nRefY, nSpace / 2);
				// A grid point is kept only when its column and row indices have an odd sum;
				// otherwise X moves one nSpace to the right.
				nGridX += ((nGridX / nSpace + nGridY / (nSpace / 2)) % 2 != 1) ? nSpace : 0;
				nOffsetX += nRefX - nGridX;
				nOffsetY += nRefY - nGridY;
			}
		}

		public static SPoint MoveTileScreenPointIso(SPoint ptScreen, int nIsoMoveX, int nIsoMoveY)
		{
			// The fixed steps of 20 and 10 pixels per iso unit match GetIsometricToScreen with a
			// space of 20.
			return new SPoint(ptScreen.m_nX + nIsoMoveX * 20 + nIsoMoveY * 20, 
				ptScreen.m_nY - nIsoMoveX * 10 + nIsoMoveY * 10);
		}

		public static String GetAnimSeqAngleIso(SPoint ptFrom, SPoint ptTo)
		{
			if (ptFrom.IsUndef() || ptTo.IsUndef())
			{
				return null;
			}
			
			// The tests run in order, so a tie on an axis goes to the first direction that
			// matches, and identical points give "$Y$_UP".
			if (ptTo.m_nX <= ptFrom.m_nX && ptTo.m_nY <= ptFrom.m_nY) 
			{
				return "$Y$_UP";
			}
			if (ptTo.m_nX >= ptFrom.m_nX && ptTo.m_nY <= ptFrom.m_nY) 
			{
				return "$Y$_RG";
			}
			if (ptTo.m_nX >= ptFrom.m_nX && ptTo.m_nY >= ptFrom.m_nY) 
			{
				return "$Y$_DN";
			}
			if (ptTo.m_nX <= ptFrom.m_nX && ptTo.m_nY >= ptFrom.m_nY) 
			{
				return "$Y$_LF";
			}
			return null;
		}
	}
}
