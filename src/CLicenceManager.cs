using System;
using System.IO;

namespace AltaRex
{
	/// <summary>
	/// Top class of the licence system.
	/// </summary>
	public class CLicenceManager
	{		
		public static CLicenceManager	Instance
		{
			get	{	return m_instance;	}
		}
		private static CLicenceManager	m_instance = null;
	
		
		private CLicenceAuthor			m_licence;
		private bool					m_bIsRegistred;
		private string					m_strLoadException;
				
		
		private CLicenceManager()
		{
			m_licence = new CLicenceAuthor();
			m_bIsRegistred = false;
			m_strLoadException = null;
		}
		
		/// <summary>
		/// Retrieve the licence author information.
		/// </summary>
		/// <returns></returns>
		public CLicenceAuthor GetAuthor()
		{
			return m_licence;
		}
		
		/// <summary>
		/// Test if the software has been registred by an author.
		/// </summary>
		/// <returns></returns>
		public bool IsRegisted()
		{
			return m_bIsRegistred;
		}
		
		/// <summary>
		/// Test if there's been an exception when loading the licence file.
		/// </summary>
		/// <returns></returns>
		public bool IsLoadException()
		{
			return m_strLoadException != null;
		}
		
		/// <summary>
		/// Retrieve the exception generated when loading licence file.
		/// </summary>
		/// <returns></returns>
		public string GetLoadException()
		{
			return m_strLoadException;
		}

		private bool LoadLicenceFile()
		{
			string		strLicName = FCGlobal.GetLicenceDirectory() + "licence.apl";
			
			if(File.Exists(strLicName) == false)
				return false;
			try
			{
				m_licence.LoadFromFile(strLicName);
				m_instance.m_bIsRegistred = true;
				return true;
			}
			catch(System.Exception ex)
			{
				m_strLoadException = ex.ToString();
				return false;
			}
		}
		
		private void LoadLicenceDefault()
		{
			m_licence.LoadDefault();
			m_instance.m_bIsRegistred = false;
		}
		
		/// <summary>
		/// Init the licence manager.
		/// </summary>
		public static void InitLicenceManager()
		{
			m_instance = new CLicenceManager();
			if(m_instance.LoadLicenceFile() == false)
				m_instance.LoadLicenceDefault();
		}
	}
}
