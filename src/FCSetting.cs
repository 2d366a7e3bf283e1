using System;

using Microsoft.Win32;

namespace AltaRex
{
	/// <summary>
	/// The program's settings of the user, kept in the user's registry under
	/// HKEY_CURRENT_USER\Software\AltaRex (under Mono, the per-user registry store on disk).
	/// An absent string reads as "", an absent boolean as false.
	/// </summary>
	public class FCSetting
	{
		private const string	REGISTRY_KEY = "Software\\AltaRex";

		private FCSetting()
		{
		}

		/// <summary>
		/// Retrieve a string setting (a string object; "" if absent).
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public static object GetSettingString(string strName)
		{
			object		obj = ReadValue(strName);

			if(obj is string)
				return obj;
			return "";
		}

		/// <summary>
		/// Retrieve a boolean setting (a bool object; false if absent).
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public static object GetSettingBool(string strName)
		{
			object		obj = ReadValue(strName);

			if(obj is int)
				return (int)obj != 0;
			return false;
		}

		/// <summary>
		/// Store a string setting (null is stored as "").
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="strValue"></param>
		public static void SetSettingString(string strName, string strValue)
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY))
			{
				key.SetValue(strName, (strValue != null) ? strValue : "", RegistryValueKind.String);
			}
		}

		/// <summary>
		/// Store a boolean setting (as the number 1 or 0).
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="bValue"></param>
		public static void SetSettingBool(string strName, bool bValue)
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY))
			{
				key.SetValue(strName, bValue ? 1 : 0, RegistryValueKind.DWord);
			}
		}

		/// <summary>
		/// Read a value of the program's key; null when it is absent.
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		private static object ReadValue(string strName)
		{
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, false))
			{
				return (key != null) ? key.GetValue(strName) : null;
			}
		}
	}
}
