using System;

namespace AltaRex
{
	/// <summary>
	/// An item of a combo box or a list box: a key kept for the program and a text shown to the
	/// user (ToString gives the text).
	/// </summary>
	public class CKeyPair
	{
		private string		m_strKey;		// Key, may be null
		private string		m_strText;		// Displayed text

		/// <summary>
		/// Create an item.
		/// </summary>
		/// <param name="strKey"></param>
		/// <param name="strText"></param>
		public CKeyPair(string strKey, string strText)
		{
			m_strKey = strKey;
			m_strText = strText;
		}

		/// <summary>
		/// Retrieve the key.
		/// </summary>
		/// <returns></returns>
		public string GetKeyString()
		{
			return m_strKey;
		}

		/// <summary>
		/// Retrieve the displayed text.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return (m_strText != null) ? m_strText : "";
		}
	}
}
