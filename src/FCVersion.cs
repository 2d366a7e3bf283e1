using System;

namespace AltaRex
{
	/// <summary>
	/// The program's version: the version of its assembly (AltaRex.exe), as "major.minor.build.revision".
	/// </summary>
	public class FCVersion
	{
		private FCVersion()
		{
		}

		/// <summary>
		/// Retrieve the program's version text, for example "1.2.0.0".
		/// </summary>
		/// <returns></returns>
		public static string GetVersion()
		{
			return GetProgramVersion().ToString();
		}

		/// <summary>
		/// Test if a version text (for example the one of the web bank's list) is newer than the
		/// program's version, that is if the program is outdated. An empty or unreadable text is
		/// not newer. Missing parts count as 0: "1.2" is the same as "1.2.0.0".
		/// </summary>
		/// <param name="strVersion"></param>
		/// <returns></returns>
		public static bool IsOutdatedVersion(string strVersion)
		{
			Version		ver;

			if(!ParseVersion(strVersion, out ver))
				return false;
			return ver.CompareTo(GetProgramVersion()) > 0;
		}

		/// <summary>
		/// Retrieve the program's version with its four parts.
		/// </summary>
		/// <returns></returns>
		private static Version GetProgramVersion()
		{
			Version		ver = typeof(FCVersion).Assembly.GetName().Version;

			if(ver == null)
				return new Version(0, 0, 0, 0);
			return Normalize(ver);
		}

		/// <summary>
		/// Read a version text of one to four numbers separated by dots; the missing parts are 0.
		/// </summary>
		/// <param name="strVersion"></param>
		/// <param name="ver"></param>
		/// <returns></returns>
		private static bool ParseVersion(string strVersion, out Version ver)
		{
			ver = null;
			if(strVersion == null)
				return false;

			strVersion = strVersion.Trim();
			if(strVersion.Length == 0)
				return false;
			if(strVersion.IndexOf('.') < 0)
				strVersion = strVersion + ".0";		// Version reads "major.minor" at least

			Version		verRead;

			if(!Version.TryParse(strVersion, out verRead))
				return false;
			ver = Normalize(verRead);
			return true;
		}

		/// <summary>
		/// Give the undefined parts of a version (-1) the value 0.
		/// </summary>
		/// <param name="ver"></param>
		/// <returns></returns>
		private static Version Normalize(Version ver)
		{
			return new Version(ver.Major, ver.Minor, Math.Max(ver.Build, 0), Math.Max(ver.Revision, 0));
		}
	}
}
