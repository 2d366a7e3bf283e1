using System;
using System.IO;
using System.Text;

namespace AltaRex
{
	/// <summary>
	/// Binary writer of the program's files (components, palettes, movies): a BinaryWriter in
	/// UTF-8, as CLicenceAuthor writes the licence file, plus the file header and the check
	/// keywords that CBinaryReader reads back.
	/// </summary>
	public class CBinaryWriter : BinaryWriter
	{
		/// <summary>
		/// Create a writer on a stream. Close() closes the stream as well.
		/// </summary>
		/// <param name="stream"></param>
		public CBinaryWriter(Stream stream) : base(stream, Encoding.UTF8)
		{
		}

		/// <summary>
		/// Write the file header: the file tag (length-prefixed string), then the version as one
		/// byte, like the licence file header.
		/// </summary>
		/// <param name="strFileTag">Tag of the file kind, for example "AnimatedPixelsMovie".</param>
		/// <param name="nVersion">Format version, from 1 to 255.</param>
		public void WriteFileHeader(string strFileTag, int nVersion)
		{
			if(nVersion < 1 || nVersion > byte.MaxValue)
				throw new ArgumentOutOfRangeException("nVersion", nVersion, "A file version is from 1 to 255.");

			Write(strFileTag);
			Write((byte)nVersion);
		}

		/// <summary>
		/// Write a check keyword ("CHKxxx"): its UTF-8 bytes, with no length before them, so that it
		/// takes a fixed place in the stream. CBinaryReader.ReadAssertKeyWord checks it on load.
		/// </summary>
		/// <param name="strKeyWord"></param>
		public void WriteKeyWord(string strKeyWord)
		{
			Write(Encoding.UTF8.GetBytes(strKeyWord));
		}
	}
}
