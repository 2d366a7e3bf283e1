/*
 * Represents one component as three parts: descriptive info, the licence of its author and
 * type-specific data, and moves it to and from a .apc file. A file holds a tagged header, the
 * info, the licence, the data and six check keys, in that order. Loading can stop after the
 * licence for header-only use. FCComponentFactory picks the data class from the component type,
 * and CCompoPalette keeps a list of colours with parallel names, serialised under its own keyword.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace AltaRex
{	
	public class CComponent
	{
		public enum EType
		{
			UNKOWN = 0,
			FLAT,
			TILE,
			SCENERY,	
			SPRITE,
		}

		#region Members

		private CComponentInfo m_info = null;
		private CLicenceInfo	m_licence = null;    
		/* Variable Part */
		private CCompoData		m_data = null;
		/// <summary>
		/// Built from the licence code, type and name on the first GetCode call and reused
		/// afterwards, so later changes to the name in m_info do not alter it.
		/// </summary>
		private string m_strChachedCompoCode = null;
		#endregion

        #region Constant

		private const string FILE_TAG = "AnimatedPixelsComponent";
		private const int FILE_VERSION = 2;

		#endregion

		#region Constructors

		/// <summary>
		/// Instances come only from the static Load, LoadFromCode and CreateNew, because the
		/// constructor is private.
		/// </summary>
		private CComponent()
		{
		}

		#endregion

		#region Fixed Part

		public string GetCode()
		{
			if( m_strChachedCompoCode == null )
			{
				m_strChachedCompoCode = FCMiscFormat.MakeComponentCode( m_licence.GetCode(), m_info.GetTypeCompo(), m_info.GetName() );
			}
			return m_strChachedCompoCode;
		}

		public CComponentInfo GetInfo()
		{
			return m_info;
		}

		public CLicenceInfo GetLicence()
		{
			return m_licence;
		}

		#endregion 

		#region Variable Part

		public CCompoData GetData()
		{
			return m_data;
		}

		public EType GetTypeCompo()
		{
			return m_info.GetTypeCompo();
		}

		#endregion 

		#region FileFormat

		/// <summary>
		/// With bHeaderOnly set, only the info and the licence are read; the data stays null and
		/// the check keys are not verified. The file stream is closed in every case. Fields are
		/// assigned only after reading succeeds, and the file name must then end with the name
		/// built from the loaded licence code and component name, compared without regard to case.
		/// </summary>
		public void LoadFromFile( String strFileName, bool bHeaderOnly )
		{
			CComponentInfo info = new CComponentInfo();
			CLicenceInfo lic = CLicenceInfo.CreateEmpty();
			CCompoData data = null;
			FileStream fileStrm = File.OpenRead( strFileName );

			try 
			{
				CBinaryReader reader = new CBinaryReader( fileStrm );
				reader.ReadFileHeader( FILE_TAG, FILE_VERSION );
				info.Load( reader );
				lic.Load( reader );
				if( !bHeaderOnly )
				{
					// The type read in the info picks which empty data class to fill; an unknown
					// type throws from the factory.
					data = FCComponentFactory.CreateNewDataEmpty( info.GetTypeCompo() );
					data.Load( reader );
					ReadCompoCheckKey( reader, info, lic, data );
				}

				reader.Close();
			}
			finally
			{
				fileStrm.Close();
            }
            
			m_info = info;
			m_licence = lic;
			m_data = data;

			if( !(strFileName.ToLower()).EndsWith( GetCompoFileName().ToLower() ) )
				throw new CAPException_Load( "Invalide component name!" );
		}

		/// <summary>
		/// Reads the six keys in the exact order WriteCompoCheckKey writes them. Each key is
		/// checked against the same licence field and component field paired with it there, and any
		/// mismatch throws.
		/// </summary>
		private void ReadCompoCheckKey( CBinaryReader reader, CComponentInfo info, CLicenceInfo lic, CCompoData data )
		{
			String strLicCode  = reader.ReadString();         
			String strLicName  = reader.ReadString();         
			String strLicNick  = reader.ReadString();         
			String strLicMail  = reader.ReadString();          
			String strLicSite  = reader.ReadString();       
			String strLicData  = reader.ReadString();

			if( !FCEncryption.ValideCheckKey( strLicCode, lic.GetCode(), info.GetName() ) ||
				!FCEncryption.ValideCheckKey( strLicName, lic.GetName(), info.GetName() ) ||
				!FCEncryption.ValideCheckKey( strLicNick, lic.GetNickName(), info.GetCategory() ) ||
				!FCEncryption.ValideCheckKey( strLicMail, lic.GetEMail(), info.GetName() ) ||
				!FCEncryption.ValideCheckKey( strLicSite, lic.GetWebSite(), info.GetDescription() ) )
			{
				throw new CAPException_Encrypt( "Encryption key validation error in component!" );
			}

			// The last key binds the licence code to the data's secure key, so it is checked only
			// when data was loaded.
			if( data != null && !FCEncryption.ValideCheckKey( strLicData, lic.GetCode(), data.GetSecureKey() ) )
			{
				throw new CAPException_Encrypt( "Encryption key validation error in component!" );
			}

		}

		/// <summary>
		/// strDirectory is joined to the file name with no separator, so it must already end with
		/// one. The sections are written in the order LoadFromFile reads them.
		/// </summary>
		public void SaveToFile( String strDirectory )
		{
			FileStream fileStrm = File.Create( strDirectory + this.GetCompoFileName() );

			CBinaryWriter writer = new CBinaryWriter( fileStrm );
			writer.WriteFileHeader(  FILE_TAG,  FILE_VERSION );
			m_info.Save( writer );
			m_licence.Save( writer );
			m_data.Save( writer );
			WriteCompoCheckKey( writer );

			writer.Close();
			fileStrm.Close();
		}

		/// <summary>
		/// These pairs must match ReadCompoCheckKey one for one; changing a pair or its order makes
		/// saved files fail to load.
		/// </summary>
		private void WriteCompoCheckKey( CBinaryWriter writer )
		{
			writer.Write( FCEncryption.MakeCheckKey( m_licence.GetCode(), m_info.GetName() ) );
			writer.Write( FCEncryption.MakeCheckKey( m_licence.GetName(), m_info.GetName() ) );
			writer.Write( FCEncryption.MakeCheckKey( m_licence.GetNickName(), m_info.GetCategory() ) );
			writer.Write( FCEncryption.MakeCheckKey( m_licence.GetEMail(), m_info.GetName() ) );
			writer.Write( FCEncryption.MakeCheckKey( m_licence.GetWebSite(), m_info.GetDescription() ) );
			writer.Write( FCEncryption.MakeCheckKey( m_licence.GetCode(), m_data.GetSecureKey() ) );
		}

		#endregion

		#region Static part
		
		public string GetCompoFileName()
		{
			return GetCompoFileName( GetLicence().GetCode(), GetInfo().GetName() );
		}

		/// <summary>
		/// Spaces in the name become underscores, so licence code AB and name Red Door give
		/// AB_Red_Door.apc.
		/// </summary>
		public static string GetCompoFileName( String strLicenceCode, String strCompoName )
		{
			return strLicenceCode + "_" + strCompoName.Replace( " ", "_" ) + ".apc";
		}

		public static CComponent Load( String strFileName, bool bHeaderOnly )
		{
			CComponent comp = new CComponent();
			comp.LoadFromFile( strFileName, bHeaderOnly );
			return comp;
		}

		/// <summary>
		/// Splits the code into licence code, type and name, then loads the file named from them in
		/// the component directory. Returns null when the type stored in the file differs from the
		/// type in the code.
		/// </summary>
		public static CComponent LoadFromCode( String strCode, bool bHeaderOnly )
		{
			String strLicCode, strCompoName;
			CComponent.EType typ;		
			if( strCode.Length < 10 ) // a valid code of component is 10 characters at least.
				throw new CAPException_Load( "Invalide component code!" );

			FCMiscFormat.ExtractComponentCode( strCode, out strLicCode, out typ, out strCompoName );
			String strFile = FCGlobal.GetCompoDirectory() + GetCompoFileName( strLicCode, strCompoName );
			CComponent comp = Load( strFile, bHeaderOnly );
			if(comp.GetInfo().GetTypeCompo() != typ )
			{
				return null;
			}
			return comp;
		}

		public static CComponent CreateNew( EType nType, String strName, String strDesc, String strCategory, Size szImg )
		{
			CComponent comp = new CComponent();
			comp.m_info = new CComponentInfo( nType, strName, strDesc, strCategory );
			// The licence comes from the current author held by CLicenceManager, so a new
			// component carries that author's licence.
			comp.m_licence = CLicenceManager.Instance.GetAuthor().GetLicenceInfo();
			comp.m_data = FCComponentFactory.CreateNewData( nType, szImg.Width, szImg.Height );

			return comp;
		}


		
		#endregion
	}


	/// <summary>
	/// Maps a component type to its data class. The sized variant is for new components, and the
	/// empty variant is for data that Load is about to fill.
	/// </summary>
	public class FCComponentFactory
	{
		public static CCompoData CreateNewData( CComponent.EType nType, int nX, int nY )
		{
			switch( nType )
			{
				case CComponent.EType.FLAT:
				{
					return new CCompoDataFlat( nX, nY );
				}
				case CComponent.EType.TILE:
				{
					return new CCompoDataTile( nX, nY );
				}
				case CComponent.EType.SCENERY:
				{
					return new CCompoDataScenery( nX, nY );
				}
				case CComponent.EType.SPRITE:
				{
					return new CCompoDataSprite( nX, nY );
				}
				// UNKOWN and any value outside the enum, such as an unexpected byte read from a
				// file, end up here.
				default:
				{
					throw new CAPException_Load( "Invalide component type" );
				}
			}
		}

		public static CCompoData CreateNewDataEmpty( CComponent.EType nType )
		{
			
			switch( nType )
			{
				case CComponent.EType.FLAT:
				{
					return new CCompoDataFlat( );
				}
				case CComponent.EType.TILE:
				{
					return new CCompoDataTile( );
				}
				case CComponent.EType.SCENERY:
				{
					return new CCompoDataScenery( );
				}
				case CComponent.EType.SPRITE:
				{
					return new CCompoDataSprite( );
				}
				default:
				{
					throw new CAPException_Load( "Invalide component type" );
				}
			}
		}
	}


    #region FileFormat

    #region Component's Info

    /// <summary>
    /// Descriptive part of a component, read and written field by field in one fixed order.
    /// </summary>
    public class CComponentInfo
	{
		#region Member

		private CComponent.EType	m_nType       ; // Type of component
		private String	m_strName     ; // Name of this component
		private String	m_strDesc     ; // Description of this component
		private String	m_strCategory ; // Category of this component
		private int		m_nImageScale ; // Scale of the image
		/// <summary>
		/// Last-modification text, filled only by Load or SetLastModify.
		/// </summary>
		private String  m_strLastModif;
		#endregion

		#region Constructor

		public CComponentInfo()
		{
			m_nType = CComponent.EType.UNKOWN;
			m_strName = "";
			m_strDesc = "";
			m_strCategory = "";
			m_nImageScale = 0;

		}

		public CComponentInfo( CComponent.EType nType, String strName, String strDesc, String strCategory )
		{
			m_nType = nType;
			m_strName = strName;
			m_strDesc = strDesc;
			m_strCategory = strCategory;
			m_nImageScale = 0;
		}
		#endregion

		#region Access

		public CComponent.EType GetTypeCompo()
		{
			return m_nType;
		}

		public String GetName()
		{
			return m_strName;
		}

		public String GetDescription()
		{
			return m_strDesc;
		}

		public String GetCategory()
		{
			return m_strCategory;
		}

		public String GetLastModif()
		{
			return m_strLastModif;
		}

		public int GetImageScale()
		{
			return m_nImageScale;
		}

		public void SetName( String strName )
		{
			m_strName = strName;
		}

		public void SetDescription( String strDesc )
		{
			m_strDesc = strDesc;
		}

		public void SetCategory( String strCategory )
		{
			m_strCategory = strCategory;
		}

		public void SetImageScale( int nScale )
		{
			m_nImageScale = nScale;
		}

		public void SetLastModify( String strLastModify )
		{
			m_strLastModif = strLastModify;
		}

		#endregion

		#region SerializeBinary

		public void Load( CBinaryReader reader )
		{
			// The type is stored as one byte and cast back without a range check; an unknown value
			// is rejected only when the factory later creates the data.
			m_nType = (CComponent.EType)reader.ReadByte();
			m_strName = reader.ReadString();
			m_strDesc = reader.ReadString();
			m_strCategory = reader.ReadString();
			m_nImageScale = reader.ReadInt32();
			m_strLastModif = reader.ReadString();
		}

		public void Save( CBinaryWriter writer )
		{
			writer.Write( (byte)m_nType );
			writer.Write( m_strName );
			writer.Write( m_strDesc );
			writer.Write( m_strCategory );
			writer.Write( m_nImageScale );
			// The current date is written in place of m_strLastModif, so GetLastModif after a
			// reload returns the day this save ran.
			writer.Write( System.DateTime.Now.ToString( "yyyy-MM-dd" ) );
		}

		#endregion
	}

    #endregion
    #region ComponentPal

    /// <summary>
	/// CCompoPalette
	/// </summary>
	public class CCompoPalette
	{
		private const string BINARY_KEYWORD = "CHKPAL";

		#region Member

		private ArrayList m_lstColor;
		private ArrayList m_lstName;
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves both lists null; Load creates them, and the other members need Load to run first.
		/// </summary>
		public CCompoPalette()
		{
			m_lstColor = null;
			m_lstName =  null;
		}


		/// <summary>
		/// Builds the 32 default solid colours, named Color #0 to Color #31 by position.
		/// </summary>
		public CCompoPalette(bool bCreateDefault)
		{
			m_lstColor = CreateDefaultPalette();
			m_lstName  = CreateDefaultName( m_lstColor.Count );
		}
		#endregion

		#region Access

		public int GetColorCount()
		{
			return m_lstColor.Count;
		}

		public CAPColor GetColor( int i )
		{
			return (CAPColor)m_lstColor[i];
		}

		public String GetColorName( int i )
		{
			return (String)m_lstName[i];
		}
		#endregion

		#region Modif

		public void Clear()
		{
			m_lstColor.Clear(); 
		}


		public void SetColor( int i, CAPColor col )
		{
			m_lstColor[i] = col;
		}

		public void SetColorName( int i, String strName )
		{
			m_lstName[i] = strName;
		}
		#endregion

		#region Default Pal

		private ArrayList CreateDefaultPalette()
		{
			// The capacity of 32 matches the number of entries added below.
			ArrayList col = new ArrayList( 32 );
			col.Add( new CAPColor( (byte)255,	255,  255, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)200,	200,  200, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)150,	150,  150, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)100,	100,  100, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)255,	  0,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)200,	  0,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)150,	  0,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)100,	  0,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,   255,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,   200,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,   150,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,   100,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,     0,  255, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,     0,  200, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,     0,  150, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,     0,  100, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)255,	255,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)200,	200,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)150,	150,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)100,	100,    0, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,	255,  255, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,	200,  200, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,	150,  150, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,	100,  100, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)255,	  0,  255, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)200,	  0,  200, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)150,	  0,  150, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)100,	  0,  100, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)225,	185,  100, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)200,	150,   60, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)175,	125,   30, CAPColor.EFLAG.SOLID ) );
			col.Add( new CAPColor( (byte)  0,	  0,    0, CAPColor.EFLAG.SOLID ) );
	
			return col;
		}

		private ArrayList CreateDefaultName( int nCount )
		{
			ArrayList al = new ArrayList( nCount );
			for( int i=0; i<nCount; i++ )
			{
				al.Add( "Color #" + i );
			}
			return al;
		}

		#endregion

		/// <summary>
		/// Replaces the contents of both lists with the other palette's entries; both palettes must
		/// already have their lists.
		/// </summary>
		public void CopyFrom( CCompoPalette compoPal )
		{
			m_lstColor.Clear();
			m_lstName.Clear();
			m_lstColor.AddRange( compoPal.m_lstColor );
			m_lstName.AddRange( compoPal.m_lstName );
		}

		#region BinarySerialization
		#region Load
		public void Load( CBinaryReader reader )
		{
			reader.ReadAssertKeyWord( BINARY_KEYWORD, "Invalide binary keyword in CCompoPalette!" );

			m_lstColor = new ArrayList();
			m_lstName = new ArrayList();

			int nCount = reader.ReadInt32();
			for( int i = 0; i < nCount; i++ )
			{
				CAPColor col = new CAPColor();
				col.Load( reader );

				// A name follows each colour only when the reader reports version 2 or above;
				// otherwise each colour gets the default name for its position.
				String strName = (reader.GetVersion() >= 2)? reader.ReadString(): "Color #" + i;

				m_lstColor.Add( col );
				m_lstName.Add ( strName );
			}
		}
		#endregion

		#region Save
		public void Save( CBinaryWriter writer )
		{
			writer.WriteKeyWord( BINARY_KEYWORD );
			writer.Write( m_lstColor.Count );
			for( int i = 0; i < m_lstColor.Count; i++ )
			{
				CAPColor col = (CAPColor)m_lstColor[i];
				// A name is written after every colour, and an empty string stands in when the
				// name list is shorter, which keeps the colour-then-name pairing that Load expects
				// at version 2.
				String strName = (m_lstName.Count > i)? (String) m_lstName[i]: "";

				col.Save( writer );
				writer.Write( strName );
			}
		}
		#endregion

		#endregion

	}

	#endregion
    #endregion

}
