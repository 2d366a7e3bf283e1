using System;
using System.Globalization;

namespace AltaRex
{
	/// <summary>
	/// A size in pixels. A value type: it is copied on assignment.
	/// </summary>
	public struct SSize
	{
		/// <summary>
		/// Separator between the width and the height in the text form ("40x20").
		/// </summary>
		private const char	TEXT_SEPARATOR = 'x';

		public int			m_nSizeX;
		public int			m_nSizeY;

		/// <summary>
		/// Create a size.
		/// </summary>
		/// <param name="nSizeX"></param>
		/// <param name="nSizeY"></param>
		public SSize(int nSizeX, int nSizeY)
		{
			m_nSizeX = nSizeX;
			m_nSizeY = nSizeY;
		}

		/// <summary>
		/// Write the size into a stream: width then height, as Int32.
		/// </summary>
		/// <param name="writer"></param>
		public void Save(CBinaryWriter writer)
		{
			writer.Write(m_nSizeX);
			writer.Write(m_nSizeY);
		}

		/// <summary>
		/// Read a size written by Save.
		/// </summary>
		/// <param name="reader"></param>
		public void Load(CBinaryReader reader)
		{
			m_nSizeX = reader.ReadInt32();
			m_nSizeY = reader.ReadInt32();
		}

		/// <summary>
		/// Text form of the size, for example "40x20". Parse reads it back; the web component
		/// bank writes it into its XML list (IMGSZ) and its HTML page.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return m_nSizeX.ToString(CultureInfo.InvariantCulture) + TEXT_SEPARATOR + m_nSizeY.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Read a size from its text form ("40x20"; an upper case X and spaces around the numbers
		/// are accepted). Returns false, with an empty size, when the text is not a size.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="sz"></param>
		/// <returns></returns>
		public static bool Parse(string str, out SSize sz)
		{
			int		nSizeX, nSizeY;

			sz = new SSize(0, 0);
			if(str == null)
				return false;

			string[]	arrPart = str.Split(TEXT_SEPARATOR, char.ToUpperInvariant(TEXT_SEPARATOR));

			if(arrPart.Length != 2)
				return false;
			if(!FCMiscFormat.StringToInt(arrPart[0], out nSizeX) || !FCMiscFormat.StringToInt(arrPart[1], out nSizeY))
				return false;
			if(nSizeX < 0 || nSizeY < 0)
				return false;

			sz = new SSize(nSizeX, nSizeY);
			return true;
		}
	}
}
