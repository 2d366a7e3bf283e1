using System;
using System.Globalization;

namespace AltaRex
{
	/// <summary>
	/// Texts shown to the user (component types, durations, times, sequence names), and the
	/// text codes of the component types in the web bank's XML.
	/// Durations and times are counted in tenths of a second: a frame lasts its duration byte
	/// times 100 ms (CCompoImg.GetDurationTime), and a movie is compiled at 10 frames a second,
	/// one time unit a frame.
	/// </summary>
	public class FCToText
	{
		private FCToText()
		{
		}

		/// <summary>
		/// Retrieve the name of a component type, as the type selection shows it.
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static string CompoTypeToText(CComponent.EType nType)
		{
			switch(nType)
			{
				case CComponent.EType.FLAT:		return "Flat Image";
				case CComponent.EType.TILE:		return "Map Tile";
				case CComponent.EType.SCENERY:	return "Isometric Scenery";
				case CComponent.EType.SPRITE:	return "Animated Sprite";
			}
			return "Unknown";
		}

		/// <summary>
		/// Retrieve the text code of a component type, written in the web bank's XML list.
		/// TextCodeToCompoType reads it back.
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static string CompoTypeToTextCode(CComponent.EType nType)
		{
			switch(nType)
			{
				case CComponent.EType.FLAT:		return "FLAT";
				case CComponent.EType.TILE:		return "TILE";
				case CComponent.EType.SCENERY:	return "SCENERY";
				case CComponent.EType.SPRITE:	return "SPRITE";
			}
			return "UNKNOWN";
		}

		/// <summary>
		/// Read a component type from its text code (see CompoTypeToTextCode; the case and spaces
		/// around it don't matter). Returns false, with UNKOWN, for any other text.
		/// </summary>
		/// <param name="strTextCode"></param>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static bool TextCodeToCompoType(string strTextCode, out CComponent.EType nType)
		{
			nType = CComponent.EType.UNKOWN;
			if(strTextCode == null)
				return false;

			switch(strTextCode.Trim().ToUpperInvariant())
			{
				case "FLAT":		nType = CComponent.EType.FLAT;		return true;
				case "TILE":		nType = CComponent.EType.TILE;		return true;
				case "SCENERY":		nType = CComponent.EType.SCENERY;	return true;
				case "SPRITE":		nType = CComponent.EType.SPRITE;	return true;
			}
			return false;
		}

		/// <summary>
		/// Make the text of a duration in tenths of a second: 5 gives "0.5 s", 12 gives "1.2 s".
		/// </summary>
		/// <param name="nDuration"></param>
		/// <returns></returns>
		public static string DurationToText(int nDuration)
		{
			return TenthsToSecondText(nDuration) + " s";
		}

		/// <summary>
		/// Make the text of a time in a scene, in tenths of a second, as minutes, seconds and
		/// tenths: 0 gives "0:00.0", 125 gives "0:12.5", 600 gives "1:00.0".
		/// </summary>
		/// <param name="iTime"></param>
		/// <returns></returns>
		public static string TimeToText(int iTime)
		{
			long	lTime = Math.Abs((long)iTime);
			long	lMinute = lTime / 600;
			long	lSecond = (lTime / 10) % 60;
			long	lTenth = lTime % 10;

			return ((iTime < 0) ? "-" : "") + lMinute.ToString(CultureInfo.InvariantCulture) + ":"
				+ lSecond.ToString("00", CultureInfo.InvariantCulture) + "." + lTenth.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Retrieve the name of an animation sequence from its code. null is the automatic choice
		/// of the sequence (by the direction of the move); a system code ("$Y$_...") gives its
		/// name; any other code, the user's own name, is returned as given.
		/// </summary>
		/// <param name="strCode"></param>
		/// <returns></returns>
		public static string GetSequenceNameFromCode(string strCode)
		{
			if(strCode == null)
				return "Automatic";

			switch(strCode)
			{
				case "$Y$_UNI":			return "Default";
				case "$Y$_UP":			return "Up";
				case "$Y$_RG":			return "Right";
				case "$Y$_DN":			return "Down";
				case "$Y$_LF":			return "Left";
				case "$Y$_TI":			return "Tile";
				case "$Y$_TIUP":		return "Border Up";
				case "$Y$_TIRG":		return "Border Right";
				case "$Y$_TIDN":		return "Border Down";
				case "$Y$_TILF":		return "Border Left";
				case "$Y$_TIUPRGIN":	return "Corner Up-Right In";
				case "$Y$_TIRGDNIN":	return "Corner Right-Down In";
				case "$Y$_TIDNLFIN":	return "Corner Down-Left In";
				case "$Y$_TILFUPIN":	return "Corner Left-Up In";
				case "$Y$_TIUPRGEX":	return "Corner Up-Right Out";
				case "$Y$_TIRGDNEX":	return "Corner Right-Down Out";
				case "$Y$_TIDNLFEX":	return "Corner Down-Left Out";
				case "$Y$_TILFUPEX":	return "Corner Left-Up Out";
			}
			return strCode;
		}

		/// <summary>
		/// Make the text of a number of tenths as seconds with one decimal ("1.2").
		/// </summary>
		/// <param name="nTenths"></param>
		/// <returns></returns>
		private static string TenthsToSecondText(int nTenths)
		{
			long	lTenths = Math.Abs((long)nTenths);

			return ((nTenths < 0) ? "-" : "") + (lTenths / 10).ToString(CultureInfo.InvariantCulture) + "." + (lTenths % 10).ToString(CultureInfo.InvariantCulture);
		}
	}
}
