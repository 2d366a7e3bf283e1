using System;
using System.IO;
using System.Text;

namespace AltaRex
{
	/// <summary>
	/// Binary reader of the program's files (components, palettes, movies): a BinaryReader in
	/// UTF-8 that checks the file header and the check keywords written by CBinaryWriter, and
	/// remembers the version of the file it reads.
	/// </summary>
	public class CBinaryReader : BinaryReader
	{
		private int		m_nVersion;		// Version read by ReadFileHeader, 0 before

		/// <summary>
		/// Create a reader on a stream. Close() closes the stream as well.
		/// </summary>
		/// <param name="stream"></param>
		public CBinaryReader(Stream stream) : base(stream, Encoding.UTF8)
		{
			m_nVersion = 0;
		}

		/// <summary>
		/// Retrieve the version read from the file header (0 when no header was read).
		/// </summary>
		/// <returns></returns>
		public int GetVersion()
		{
			return m_nVersion;
		}

		/// <summary>
		/// Read and check the file header written by CBinaryWriter.WriteFileHeader, and remember
		/// its version.
		/// </summary>
		/// <param name="strFileTag">Expected tag; another tag throws CAPException_Load.</param>
		/// <param name="nVersionMax">Newest version that the caller can read; a newer one, or a
		/// version below 1, throws CAPException_LoadVersion.</param>
		public void ReadFileHeader(string strFileTag, int nVersionMax)
		{
			string		strTag;
			int			nVersion;

			try
			{
				strTag = ReadString();
				if(strTag == strFileTag)
					nVersion = ReadByte();
				else
					nVersion = 0;
			}
			catch(EndOfStreamException)
			{
				throw new CAPException_Load("Invalide start tag in file, " + strFileTag + " expected!");
			}
			catch(FormatException)
			{
				// Bad length before the tag string: not one of our files.
				throw new CAPException_Load("Invalide start tag in file, " + strFileTag + " expected!");
			}

			if(strTag != strFileTag)
				throw new CAPException_Load("Invalide start tag in file, " + strFileTag + " expected!");
			if(nVersion < 1 || nVersion > nVersionMax)
				throw new CAPException_LoadVersion("Unsupported file version " + nVersion + " (" + strFileTag + " up to version " + nVersionMax + ")!");

			m_nVersion = nVersion;
		}

		/// <summary>
		/// Read a check keyword written by CBinaryWriter.WriteKeyWord and compare it with the
		/// expected one. A different keyword, or the end of the stream, throws CAPException_Load
		/// with the given message.
		/// </summary>
		/// <param name="strKeyWord"></param>
		/// <param name="strErrorMessage"></param>
		public void ReadAssertKeyWord(string strKeyWord, string strErrorMessage)
		{
			byte[]		bufExpected = Encoding.UTF8.GetBytes(strKeyWord);
			byte[]		bufRead = ReadBytes(bufExpected.Length);

			if(bufRead.Length != bufExpected.Length)
				throw new CAPException_Load(strErrorMessage);
			for(int i = 0; i < bufExpected.Length; i++)
			{
				if(bufRead[i] != bufExpected[i])
					throw new CAPException_Load(strErrorMessage);
			}
		}
	}
}
