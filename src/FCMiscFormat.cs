using System;
using System.Collections;
using System.Globalization;

namespace AltaRex
{
	/// <summary>
	/// Conversions between formats: text to numbers, component codes, arrays.
	///
	/// A component code names a component everywhere outside its file (movies, the component
	/// cache, the web bank): "LICENCE_T_Name", that is the author's licence code, '_', the
	/// component type as one digit ((int)CComponent.EType: 1 flat, 2 tile, 3 scenery, 4 sprite),
	/// '_', then the component name as it is (spaces and '_' included). For example
	/// "SYSTEM_4_Walking man". The name comes last so that it may hold anything; the type is the
	/// first "_digit_" of the code, so a licence code may not hold "_1_" to "_4_". With a licence
	/// code of 6 characters (see CLicenceInfo.IsUnreg) a code has 10 characters at least, as
	/// CComponent.LoadFromCode requires; its file is CComponent.GetCompoFileName(licence, name).
	/// </summary>
	public class FCMiscFormat
	{
		private const char		COMPO_CODE_SEPARATOR = '_';

		private FCMiscFormat()
		{
		}

		/// <summary>
		/// Read an integer typed by the user (spaces around it and a sign are accepted).
		/// Returns false, with nValue at 0, when the text is not an integer.
		/// </summary>
		/// <param name="str"></param>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static bool StringToInt(string str, out int nValue)
		{
			if(str == null)
			{
				nValue = 0;
				return false;
			}
			return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue);
		}

		/// <summary>
		/// Make the code of a component.
		/// </summary>
		/// <param name="strLicCode">Licence code of the author.</param>
		/// <param name="nType"></param>
		/// <param name="strCompoName"></param>
		/// <returns></returns>
		public static string MakeComponentCode(string strLicCode, CComponent.EType nType, string strCompoName)
		{
			return strLicCode + COMPO_CODE_SEPARATOR + ((int)nType).ToString(CultureInfo.InvariantCulture) + COMPO_CODE_SEPARATOR + strCompoName;
		}

		/// <summary>
		/// Split a component code into its licence code, type and name.
		/// Throws CAPException_Load if the string is not a component code.
		/// </summary>
		/// <param name="strCode"></param>
		/// <param name="strLicCode"></param>
		/// <param name="nType"></param>
		/// <param name="strCompoName"></param>
		public static void ExtractComponentCode(string strCode, out string strLicCode, out CComponent.EType nType, out string strCompoName)
		{
			int		nTypePos = FindCompoCodeType(strCode);

			if(nTypePos < 0)
				throw new CAPException_Load("Invalide component code!");

			strLicCode = strCode.Substring(0, nTypePos - 1);
			nType = CodeCharToCompoType(strCode[nTypePos]);
			strCompoName = strCode.Substring(nTypePos + 2);
		}

		/// <summary>
		/// Retrieve the type of a component from its code; UNKOWN when the string is not a
		/// component code (null, "#ERASE#"...).
		/// </summary>
		/// <param name="strCompoCode"></param>
		/// <returns></returns>
		public static CComponent.EType GetComponentType(string strCompoCode)
		{
			int		nTypePos = FindCompoCodeType(strCompoCode);

			if(nTypePos < 0)
				return CComponent.EType.UNKOWN;
			return CodeCharToCompoType(strCompoCode[nTypePos]);
		}

		/// <summary>
		/// Make a readable text from a component code, for the list of missing components:
		/// for example "Animated Sprite "Walking man" (licence SYSTEM)".
		/// </summary>
		/// <param name="strCompoCode"></param>
		/// <returns></returns>
		public static string CompoCodeToFullText(string strCompoCode)
		{
			int		nTypePos = FindCompoCodeType(strCompoCode);

			if(nTypePos < 0)
				return "Unknown component \"" + strCompoCode + "\"";

			string				strLicCode = strCompoCode.Substring(0, nTypePos - 1);
			CComponent.EType	nType = CodeCharToCompoType(strCompoCode[nTypePos]);
			string				strCompoName = strCompoCode.Substring(nTypePos + 2);

			return FCToText.CompoTypeToText(nType) + " \"" + strCompoName + "\" (licence " + strLicCode + ")";
		}

		/// <summary>
		/// Position of the type digit in a component code: the first "_digit_" after at least
		/// one character of licence code. -1 when there is none.
		/// </summary>
		/// <param name="strCode"></param>
		/// <returns></returns>
		private static int FindCompoCodeType(string strCode)
		{
			if(strCode == null)
				return -1;

			for(int i = 1; i + 2 < strCode.Length; i++)
			{
				if(strCode[i] == COMPO_CODE_SEPARATOR && strCode[i + 2] == COMPO_CODE_SEPARATOR && CodeCharToCompoType(strCode[i + 1]) != CComponent.EType.UNKOWN)
					return i + 1;
			}
			return -1;
		}

		/// <summary>
		/// Convert the type digit of a component code; UNKOWN for any other character.
		/// </summary>
		/// <param name="cType"></param>
		/// <returns></returns>
		private static CComponent.EType CodeCharToCompoType(char cType)
		{
			switch(cType)
			{
				case '1':	return CComponent.EType.FLAT;
				case '2':	return CComponent.EType.TILE;
				case '3':	return CComponent.EType.SCENERY;
				case '4':	return CComponent.EType.SPRITE;
			}
			return CComponent.EType.UNKOWN;
		}

		/// <summary>
		/// Remove the repeated items of a list, in place: the first of equal items stays, and the
		/// order is kept.
		/// </summary>
		/// <param name="lst"></param>
		public static void MakeListUniq(ArrayList lst)
		{
			Hashtable	mapSeen = new Hashtable();
			bool		bNullSeen = false;
			int			nKept = 0;

			for(int i = 0; i < lst.Count; i++)
			{
				object	obj = lst[i];

				if(obj == null)
				{
					if(bNullSeen)
						continue;
					bNullSeen = true;
				}
				else
				{
					if(mapSeen.ContainsKey(obj))
						continue;
					mapSeen.Add(obj, null);
				}
				lst[nKept] = obj;
				nKept++;
			}
			lst.RemoveRange(nKept, lst.Count - nKept);
		}

		/// <summary>
		/// Retrieve the multiple of nMultiple nearest to nValue (a half rounds up), for snapping
		/// to a grid. nValue is returned as is when nMultiple is not positive.
		/// </summary>
		/// <param name="nValue"></param>
		/// <param name="nMultiple"></param>
		/// <returns></returns>
		public static int GetNearestMultiple(int nValue, int nMultiple)
		{
			if(nMultiple <= 0)
				return nValue;

			long	lRest = (long)nValue % nMultiple;

			if(lRest < 0)
				lRest += nMultiple;		// rest of the floor division, also below zero

			long	lNearest = (long)nValue - lRest;

			if(lRest * 2 >= nMultiple)
				lNearest += nMultiple;
			return (int)lNearest;
		}

		/// <summary>
		/// Convert bytes into shorts, in the machine's byte order (as FCZip.UnzipArrayToUInt
		/// does for uint). An odd last byte gives a last short padded with zero. null gives null.
		/// </summary>
		/// <param name="buf"></param>
		/// <returns></returns>
		public static short[] BytesArrayToShortsArray(byte[] buf)
		{
			if(buf == null)
				return null;

			short[]		arrShort = new short[(buf.Length + 1) / 2];

			Buffer.BlockCopy(buf, 0, arrShort, 0, buf.Length);
			return arrShort;
		}

		/// <summary>
		/// Convert shorts into bytes, in the machine's byte order (as FCZip.ZipArray(UInt32[])
		/// does for uint). null gives null.
		/// </summary>
		/// <param name="arrShort"></param>
		/// <returns></returns>
		public static byte[] ShortsArrayToBytesArray(short[] arrShort)
		{
			if(arrShort == null)
				return null;

			byte[]		buf = new byte[arrShort.Length * 2];

			Buffer.BlockCopy(arrShort, 0, buf, 0, buf.Length);
			return buf;
		}
	}
}
