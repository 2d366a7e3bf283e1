using System;
using System.IO;
using System.Text;

namespace AltaRex
{
	public class CLicenceAuthor
	{
		private const string		FILE_TAG = "AnimatedPixelsLicence";
		
		private CLicenceInfo		m_licence;
		private string				m_strExtra;		// Extra informations

		public CLicenceAuthor()
		{
			m_licence = null;
			m_strExtra = "";
		}
		
		/// <summary>
		/// Retrieve the licence information.
		/// </summary>
		/// <returns></returns>
		public CLicenceInfo GetLicenceInfo()
		{
			return m_licence;
		}
		
		/// <summary>
		/// Test if author is supporter gold.
		/// </summary>
		/// <returns></returns>
		public bool IsGold()
		{
			return m_strExtra.IndexOf("GOLD") >= 0;
		}

		/// <summary>
		/// Load licence information from a licence file.
		/// </summary>
		/// <param name="strFileName"></param>
		public void LoadFromFile(string strFileName)
		{
			CLicenceInfo		licence;
			byte				nVersion;
			string				strExtra;

			licence = CLicenceInfo.CreateEmpty();
			
			BinaryReader		reader = new BinaryReader(File.OpenRead(strFileName), System.Text.Encoding.UTF8);

			ReadLicenceHeader(reader, out nVersion);
			licence.Load(reader);
			ReadExtra(reader, out strExtra);
			ReadLicenceCheckKey(reader, licence, strExtra);
			reader.Close();
			m_licence = licence;
			m_strExtra = strExtra;
		}

		/// <summary>
		/// Read header information from a licence file.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="nVersion"></param>
		private void ReadLicenceHeader(BinaryReader reader, out byte nVersion)
		{
			string		strTag = reader.ReadString();

			nVersion = reader.ReadByte();

			if(strTag != FILE_TAG)
				throw new CAPException_Load("Invalide start tag in licence!");
			if(nVersion != 0x01)
				throw new CAPException_LoadVersion("Unsupported licence version!");
		}
		
		/// <summary>
		/// Read extra informations from a licence file.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="strExtra"></param>
		private void ReadExtra(BinaryReader reader, out string strExtra)
		{
			strExtra = reader.ReadString();
		}
		
		/// <summary>
		/// Read checkkeys in the file and add security.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="lic"></param>
		/// <param name="strExtra"></param>
		private void ReadLicenceCheckKey(BinaryReader reader, CLicenceInfo lic, string strExtra)
		{
			string		strCheckKeyNick = reader.ReadString();
			string		strCheckKeyName = reader.ReadString();
			string		strCheckKeyEMail = reader.ReadString();
			string		strCheckKeyWebSite = reader.ReadString();
			string		strCheckKeyExtra = reader.ReadString();
			
			if((FCEncryption.ValideCheckKey(strCheckKeyNick, lic.GetCode(), lic.GetNickName()) == false) ||
				(FCEncryption.ValideCheckKey(strCheckKeyName, lic.GetCode(), lic.GetName()) == false) ||
				(FCEncryption.ValideCheckKey(strCheckKeyEMail, lic.GetCode(), lic.GetEMail()) == false) ||
				(FCEncryption.ValideCheckKey(strCheckKeyWebSite, lic.GetCode(), lic.GetWebSite()) == false) ||
				(FCEncryption.ValideCheckKey(strCheckKeyExtra, lic.GetCode(), strExtra) == false))
				throw new CAPException_Encrypt("Encryption key validation error in licence!");
		}
		
		/// <summary>
		/// Load the default licence information.
		/// </summary>
		public void LoadDefault()
		{
			m_licence = CLicenceInfo.CreateDefault();
		}

		/// <summary>
		/// Save the current licence information into a licence file.
		/// </summary>
		/// <param name="strFileName"></param>
		public void SaveToFile(string strFileName)
		{
			BinaryWriter		writer = new BinaryWriter(File.Create(strFileName), System.Text.Encoding.UTF8);

			WriteLicenceHeader(writer, 0x01);
			m_licence.Save(writer);
			WriteExtra(writer);
			WriteLicenceCheckKey(writer);
			writer.Close();
		}

		/// <summary>
		/// Write licence header in stream.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="nVersion"></param>
		private void WriteLicenceHeader(BinaryWriter writer, byte nVersion)
		{
			writer.Write(FILE_TAG);
			writer.Write(nVersion);
		}
		
		/// <summary>
		/// Write license extra in stream.
		/// </summary>
		/// <param name="writer"></param>
		private void WriteExtra(BinaryWriter writer)
		{
			writer.Write(m_strExtra);
		}
		
		/// <summary>
		/// Write checkkeys in stream and add security to file.
		/// </summary>
		/// <param name="writer"></param>
		private void WriteLicenceCheckKey(BinaryWriter writer)
		{
			string		strCheckKeyNick = FCEncryption.MakeCheckKey(m_licence.GetCode(), m_licence.GetNickName());
			string		strCheckKeyName = FCEncryption.MakeCheckKey(m_licence.GetCode(), m_licence.GetName());
			string		strCheckKeyEMail = FCEncryption.MakeCheckKey(m_licence.GetCode(), m_licence.GetEMail());
			string		strCheckKeyWebSite = FCEncryption.MakeCheckKey(m_licence.GetCode(), m_licence.GetWebSite());
			string		strCheckKeyExtra = FCEncryption.MakeCheckKey(m_licence.GetCode(), m_strExtra);
			
			writer.Write(strCheckKeyNick);
			writer.Write(strCheckKeyName);
			writer.Write(strCheckKeyEMail);
			writer.Write(strCheckKeyWebSite);
			writer.Write(strCheckKeyExtra);
		}
	}
}
