using System;

namespace AltaRex
{
	/// <summary>
	/// A point in pixels (screen, scene or iso coordinates), or the undefined point.
	/// A value type: it is copied on assignment, and a field of this type can be changed in place.
	/// </summary>
	public struct SPoint
	{
		/// <summary>
		/// Coordinate of the undefined point. No real coordinate reaches it: the editor already uses
		/// int.MinValue as its "unset" marker (CEditToolFrame, CLastPoint).
		/// </summary>
		private const int	UNDEF = int.MinValue;

		public int			m_nX;
		public int			m_nY;

		/// <summary>
		/// Create a defined point.
		/// </summary>
		/// <param name="nX"></param>
		/// <param name="nY"></param>
		public SPoint(int nX, int nY)
		{
			m_nX = nX;
			m_nY = nY;
		}

		/// <summary>
		/// Create the undefined point when bUndef is true, the point (0, 0) otherwise.
		/// </summary>
		/// <param name="bUndef"></param>
		public SPoint(bool bUndef)
		{
			m_nX = bUndef ? UNDEF : 0;
			m_nY = bUndef ? UNDEF : 0;
		}

		/// <summary>
		/// Test if the point is undefined.
		/// A point whose one coordinate only holds the marker is undefined as well.
		/// </summary>
		/// <returns></returns>
		public bool IsUndef()
		{
			return m_nX == UNDEF || m_nY == UNDEF;
		}

		/// <summary>
		/// Make the point undefined.
		/// </summary>
		public void SetUndef()
		{
			m_nX = UNDEF;
			m_nY = UNDEF;
		}

		/// <summary>
		/// Test if two points are the same. Two undefined points are equal, an undefined point
		/// equals no defined one.
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public bool IsEqual(SPoint pt)
		{
			if(IsUndef() || pt.IsUndef())
				return IsUndef() && pt.IsUndef();
			return m_nX == pt.m_nX && m_nY == pt.m_nY;
		}

		/// <summary>
		/// Write the point into a stream: X then Y, as Int32. The undefined point is written as is.
		/// </summary>
		/// <param name="writer"></param>
		public void Save(CBinaryWriter writer)
		{
			writer.Write(m_nX);
			writer.Write(m_nY);
		}

		/// <summary>
		/// Read a point written by Save.
		/// </summary>
		/// <param name="reader"></param>
		public void Load(CBinaryReader reader)
		{
			m_nX = reader.ReadInt32();
			m_nY = reader.ReadInt32();
		}
	}
}
