using System;
using System.IO;

namespace AltaRex
{
	public class CLicenceInfo
	{
		private string				m_strCode;
		private string				m_strNickName;
		private string				m_strName;
		private string				m_strEMail;
		private string				m_strWebSite;
		private bool				m_bGhost;		// If TRUE, can't be saved

		private CLicenceInfo()				{}

		public string GetCode()				{	return m_strCode;	}
		public string GetNickName()			{	return m_strNickName;	}
		public string GetName()				{	return m_strName;	}
		public string GetEMail()			{	return m_strEMail;	}
		public string GetWebSite()			{	return m_strWebSite;	}
		
		/// <summary>
		/// Test if it's the unregistred licence (UNREG/UNREG)
		/// </summary>
		/// <returns></returns>
		public bool IsUnreg()
		{
			return m_strCode[5] == 'I' && m_strCode[4] == 'G' && m_strCode[3] == 'E' && m_strCode[2] == 'R' && m_strCode[1] == 'N' && m_strCode[0] == 'U';
		}

		/// <summary>
		/// Test if it's the "System" licence (SYSTEM/SYSTEM)
		/// </summary>
		/// <returns></returns>
		public bool IsSystem()
		{
			return m_strCode[5] == 'M' && m_strCode[4] == 'E' && m_strCode[3] == 'T' && m_strCode[2] == 'S' && m_strCode[1] == 'Y' && m_strCode[0] == 'S';
		}

		/// <summary>
		/// Load a licence information from a file.
		/// </summary>
		/// <param name="reader"></param>
		public void Load(BinaryReader reader)
		{
			m_strCode = reader.ReadString();
			m_strNickName = reader.ReadString();
			m_strName = reader.ReadString();
			m_strEMail = reader.ReadString();
			m_strWebSite = reader.ReadString();
			m_bGhost = false;
		}

		/// <summary>
		/// Save a licence info into a stream.
		/// </summary>
		/// <param name="writer"></param>
		public void Save(BinaryWriter writer)
		{
			if(m_bGhost == true)
				throw new ApplicationException("Ghost licence can't be saved!");
			
			string		strCodeE, strNickNameE, strNameE, strEMailE, strWebSiteE;
			
			strCodeE = m_strCode;
			strNickNameE = m_strNickName;
			strNameE = m_strName;
			strEMailE = m_strEMail;
			strWebSiteE = m_strWebSite;
			writer.Write(strCodeE);
			writer.Write(strNickNameE);
			writer.Write(strNameE);
			writer.Write(strEMailE);
			writer.Write(strWebSiteE);
		}
		
		/// <summary>
		/// Create an empty licence info.
		/// </summary>
		/// <returns></returns>
		public static CLicenceInfo CreateEmpty()
		{
			CLicenceInfo	info = new CLicenceInfo();

			info.m_strCode = "";
			info.m_strNickName = "";
			info.m_strName = "";
			info.m_strEMail = "";
			info.m_strWebSite = "";
			info.m_bGhost = false;
			return info;
		}

		/// <summary>
		/// Create a ghost Licence object.
		/// </summary>
		/// <param name="strCode"></param>
		/// <param name="strNickName"></param>
		/// <param name="strName"></param>
		/// <param name="strEMail"></param>
		/// <param name="strWebSite"></param>
		/// <returns></returns>
		public static CLicenceInfo CreateGhost(string strCode, string strNickName, string strName, string strEMail, string strWebSite)
		{
			CLicenceInfo	info = new CLicenceInfo();

			info.m_strCode = strCode;
			info.m_strNickName = strNickName;
			info.m_strName = strName;
			info.m_strEMail = strEMail;
			info.m_strWebSite = strWebSite;
			info.m_bGhost = true;
			return info;
		}
		
		/// <summary>
		/// Create a default licence info.
		/// </summary>
		/// <returns></returns>
		public static CLicenceInfo CreateDefault()
		{
			CLicenceInfo	info = new CLicenceInfo();
			
			info.m_strCode = FCEncryption.FromTripleDESString("4v20s1CuBc4=");
			info.m_strNickName = FCEncryption.FromTripleDESString("78fKdBjfdSsK2K0niSgvhIoDbm92bcXb");
			info.m_strName = FCEncryption.FromTripleDESString("78fKdBjfdSsK2K0niSgvhIoDbm92bcXb");
			info.m_strEMail = FCEncryption.FromTripleDESString("zr4y3KgqRzbV7cyJQDQ8/+mToNaxJWa0");
			info.m_strWebSite = FCEncryption.FromTripleDESString("TPWBuBQ+9jzRhGwegI/StyCYIVCIEHsyOIamSvYAkMo=");
			info.m_bGhost = false;
			return info;
		}
	}
}
