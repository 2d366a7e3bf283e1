using System;

namespace AltaRex
{
	public class CAPException_Load : ApplicationException
	{
		public CAPException_Load(string strMessage) : base(strMessage)
		{
		}
	}

	public class CAPException_LoadVersion : ApplicationException
	{
		public CAPException_LoadVersion(string strMessage) : base(strMessage)
		{
		}
	}

	public class CAPException_Encrypt : ApplicationException
	{
		public CAPException_Encrypt(string strMessage) : base(strMessage)
		{
		}
	}

	public class FCGlobal
	{
		private static string	m_strDataPath;			// Current data path
		private static bool		m_bHideContextHelp;		// Hide context help?

		/// <summary>
		/// Retrieve the current date path.
		/// </summary>
		/// <returns></returns>
		public static string GetDataPath()
		{
			return m_strDataPath;
		}


		/// <summary>
		/// Test if context helps is hidden.
		/// </summary>
		/// <returns></returns>
		public static bool GetHideContextHelp()
		{
			return m_bHideContextHelp;
		}
		
		/// <summary>
		/// Retrieve the licence file directory.
		/// </summary>
		/// <returns></returns>
		public static string GetLicenceDirectory()
		{
			return GetDataPath() + "";
		}

		/// <summary>
		/// Retreive the components bank directory.
		/// </summary>
		/// <returns></returns>
		public static string GetCompoDirectory()
		{
			return GetDataPath() + "compo/";
		}
		
		/// <summary>
		/// Retrive the animation directory.
		/// </summary>
		/// <returns></returns>
		public static string GetMovieDirectory()
		{
			return GetDataPath() + "movie/";
		}
		
		/// <summary>
		/// Retrieve the final movie directory
		/// </summary>
		/// <returns></returns>
		public static string GetCompilDirectory()
		{
			return GetDataPath() + "produced/";
		}
		
		/// <summary>
		/// Retrieve the palette directory.
		/// </summary>
		/// <returns></returns>
		public static string GetPaletteDirectory()
		{
			return GetDataPath() + "palette/";
		}
		
		/// <summary>
		/// Retrieve the sentence "Produced by Animated Pixels" for movie export.
		/// </summary>
		/// <returns></returns>
		public static string GetProducedByMovieText()
		{
			return FCEncryption.FromTripleDESString("Aa8b88B78wRhZFJCVmTgOqGJYPtLN+ju2gtQ6DkJbrcVMBJI590z/LOvCr2c4FXVrn723yjy+CJtrLfnp1xlRg==");
		}
		
		/// <summary>
		/// Retrieve the name of a generic file filled when a user deletes a resource.
		/// </summary>
		/// <returns></returns>
		public static string GetDummyFileName()
		{
			return "dummy.bmp";
		}
		
		/// <summary>
		/// Retrieve the web local directory.
		/// </summary>
		/// <returns></returns>
		public static string GetWebLocalDirectory()
		{
			return GetDataPath() + "web/";
		}
		
		/// <summary>
		/// Retrieve the web local preview directory.
		/// </summary>
		/// <returns></returns>
		public static string GetWebLocalPreviewDirectoy()
		{
			return GetDataPath() + "web/img/preview/";
		}

		/// <summary>
		/// Retrieve the web local compo directory.
		/// </summary>
		/// <returns></returns>
		public static string GetWebLocalCompoDirectoy()
		{
			return GetDataPath() + "web/compo/";
		}
		
		/// <summary>
		/// Retrieve the web base server address; the setting WebBaseAddress, when set, replaces it.
		/// </summary>
		/// <returns></returns>
		public static string GetWebBaseAddress()
		{
			string strAddress = (string)(FCSetting.GetSettingString("WebBaseAddress"));
			if(strAddress.Length > 0)
				return strAddress;
			return "http://www.compobank.example/";
		}
		
		/// <summary>
		/// Retrieve the web remote directory.
		/// </summary>
		/// <returns></returns>
		public static string GetWebDirectory()
		{
			return "";
		}
		
		/// <summary>
		/// Retrieve the web remote preview directory.
		/// </summary>
		/// <returns></returns>
		public static string GetWebPreviewDirectoy()
		{
			return "img/preview/";
		}

		/// <summary>
		/// Retrieve web remote compo directory.
		/// </summary>
		/// <returns></returns>
		public static string GetWebCompoDirectoy()
		{
			return "compo/";
		}

		/// <summary>
		/// Retrieve the web remote upload page.
		/// </summary>
		/// <returns></returns>
		public static string GetWebUploadPage()
		{
			return "upload.php";
		}

		/// <summary>
		/// Retrieve the default data path if everything else failed.
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultDataPath()
		{
			return "c:/AltaRexsData/";
		}

		/// <summary>
		/// Init the global configuration from the userdatabase.
		/// </summary>
		public static void Init()
		{
			SetDataPath((string)(FCSetting.GetSettingString("DataPath")));
			SetHideContextHelp((bool)(FCSetting.GetSettingBool("HideHelp")));
		}


		/// <summary>
		/// Save the current configuration into the userdatabase.
		/// </summary>
		public static void SaveSetting()
		{
			FCSetting.SetSettingString("DataPath", m_strDataPath);
			FCSetting.SetSettingBool("HideHelp", m_bHideContextHelp);
		}

		/// <summary>
		/// Set the data path that contains all works.
		/// </summary>
		/// <param name="strDataPath"></param>
		public static void SetDataPath(string strDataPath)
		{
			if(strDataPath != null && strDataPath.Length > 0)
			{
				strDataPath = strDataPath.Replace("\\", "/");
				if(!strDataPath.EndsWith("/"))
					strDataPath = strDataPath + "/";
				m_strDataPath = strDataPath;
			}
			else
				m_strDataPath = "";
		}


		/// <summary>
		/// Set if contextual help is hidden.
		/// </summary>
		/// <param name="bHideContextHelp"></param>
		public static void SetHideContextHelp(bool bHideContextHelp)
		{
			m_bHideContextHelp = bHideContextHelp;
		}


		/// <summary>
		/// Retrieve the minimum size allowed in an animation about a component type.
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static SSize GetCompoMinSize(CComponent.EType nType)
		{
			switch(nType)
			{
				case CComponent.EType.FLAT:	return new SSize(8, 8);
				case CComponent.EType.TILE:	return new SSize(40, 20);
				case CComponent.EType.SCENERY:	return new SSize(8, 8);
				case CComponent.EType.SPRITE:	return new SSize(8, 8);
			}

			return new SSize(0, 0);
		}

		/// <summary>
		/// Retrieve the maximim size allowed in an animation about a component type.
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static SSize GetCompoMaxSize(CComponent.EType nType)
		{
			switch(nType)
			{
				case CComponent.EType.FLAT:		return new SSize(320, 320);
				case CComponent.EType.TILE:		return new SSize(40, 20);
				case CComponent.EType.SCENERY:	return new SSize(320, 320);
				case CComponent.EType.SPRITE:	return new SSize(160, 160);
			}

			return new SSize(0, 0);
		}
	}
}
