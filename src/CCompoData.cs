/*
 * Holds the three kinds of composition the editor edits: flat images, scenery and sprites. Each
 * pairs an image sequence with a palette over a shared width and height. The base class stores the
 * size and writes it after a keyword marker. Each subclass's Load and Save call the base first and
 * then handle the image sequence and palette in a fixed order, so data must be read back with the
 * same concrete class that wrote it. Alter hands an operation first to the base, which may change
 * the size, and then to the image sequence.
 */
namespace AltaRex 
{
	#region <=== Abstarct Class ===>
	//! @class		CCompoData
	//! @date		2008-01-31 07:24:27
	//! @notes		모든 CCompoData 의 부모 클래스, 공통된 속성만을 가지고 있다.
	public abstract class CCompoData
	{
		/// <summary>
		/// Written before the size and checked on load with ReadAssertKeyWord, which fails with the
		/// given message when the stream does not hold this marker at that point.
		/// </summary>
		private const string BINARY_KEYWORD				= "CHKDAT";

		/// <summary>
		/// Width and height are passed by ref to AlterSize, so an operation overwrites them
		/// directly.
		/// </summary>
		protected int			m_nX;
		protected int			m_nY;

		//! @notes	m_palette 의 변수를 직접 접근하지 말고, 이 함수를 통해 접근하라.
		public abstract CCompoPalette GetPalette();

		//! @notes	툴, 클라이언트간 데이타 동기화를 위한 키 스트링을 반환한다.
		public abstract string GetSecureKey();

		/// <summary>
		/// Leaves the size at zero until Load fills it.
		/// </summary>
		public CCompoData() 
		{
		}

		public CCompoData( int nX, int nY ) 
		{
			m_nX = nX;
			m_nY = nY;
		}

		public int GetSizeX() 
		{
			return m_nX;
		}

		public int GetSizeY() 
		{
			return m_nY;
		}

		#region <=== Function : Alter ===>
		//! @notes	  CAlterCompoData 클래스를 기반으로 데이타 구조를 변형시킨다.
		//! \start	  2007-06-05 18:28:04
		public virtual void Alter( CAlterCompoData alter )
		{
			alter.AlterSize( ref m_nX, ref m_nY );
		}
		#endregion

		#region <=== Function : Load / Save ===>
		public virtual void Load( CBinaryReader reader ) 
		{
			reader.ReadAssertKeyWord( BINARY_KEYWORD, "Invalide binary keyword in CCompoData!" );

			m_nX = reader.ReadInt32();
			m_nY = reader.ReadInt32();
		}

		public virtual void Save( CBinaryWriter writer ) 
		{
			writer.WriteKeyWord( BINARY_KEYWORD );
			writer.Write( m_nX );
			writer.Write( m_nY );
		}
		#endregion
		
	}
	#endregion

	#region <=== Specific Class ===>
	//! @class		CCompoDataFlat
	//! @date		2008-01-31 07:25:08
	//! @notes		컴포 데이타의 구상 클래스.
	public class CCompoDataFlat : CCompoData 
	{
		private CCompoImgSeq m_imgSeq;
		private CCompoPalette m_palette;

		/// <summary>
		/// The image sequence and palette stay null until Load runs, so other members must not be
		/// called before then.
		/// </summary>
		public CCompoDataFlat()
		{
			m_imgSeq = null;
			m_palette = null;
		}

		public CCompoDataFlat( int nX, int nY )
			: base( nX, nY ) 
		{
			// Flat data passes false where scenery and sprites pass true, and Load uses the same
			// flag, so the two must agree.
			m_imgSeq = new CCompoImgSeq( false, nX, nY );
			m_palette = new CCompoPalette( true );
		}

		public CCompoImgAnim GetImgAnimUni() 
		{
			// Flat images use the same "$Y$_UNI" key that a sprite uses for its single animation.
			return m_imgSeq.GetAnim( "$Y$_UNI" );
		}

		public CCompoImgSeq GetImgSeq()
		{
			return m_imgSeq;
		}

		public override CCompoPalette GetPalette()
		{
			return m_palette;
		}

		#region <=== Interface Function ===>
		public override string GetSecureKey()
		{
			// The key depends on the image sequence alone, so palette changes do not affect it.
			return m_imgSeq.GetSecureKey();
		}
		#endregion

		#region <=== Function : Alter ===>
		public override void Alter( CAlterCompoData alter ) 
		{
			base.Alter( alter );
			// The size is updated first, then every image goes through the same operation.
			m_imgSeq.Alter(alter);
		}
		#endregion

		#region <=== Function : Load / Save ===>
		public override void Load( CBinaryReader reader ) 
		{
			base.Load( reader );

			// Load always builds fresh objects and discards any held before; the sequence is read
			// before the palette, matching Save.
			m_imgSeq = new CCompoImgSeq( false );
			m_imgSeq.Load( reader );
			m_palette = new CCompoPalette();
			m_palette.Load( reader );

		}

		public override void Save( CBinaryWriter writer ) 
		{
			base.Save( writer );
			m_imgSeq.Save( writer );
			m_palette.Save( writer );
		}

		#endregion

	}
	#endregion

	#region <=== Specific Class ===>
	//! @class		CCompoDataScenery
	//! @date		2008-01-31 07:25:08
	//! @notes		컴포 데이타의 구상 클래스.
	public class CCompoDataScenery : CCompoData 
	{
		private CCompoImgSeq m_imgSeq;
		private CCompoPalette m_palette;

		public CCompoDataScenery()
		{
			m_imgSeq = null;
			m_palette = null;
		}

		public CCompoDataScenery( int nX, int nY )
			: base( nX, nY ) 
		{
			m_imgSeq = new CCompoImgSeq( true, nX, nY );
			// Scenery starts with one animation, "#default#"; being the first, it is the one
			// GetImgAnim returns at index 0.
			m_imgSeq.AddAnim( "#default#" );
			m_palette = new CCompoPalette( true );
		}

		public CCompoImgAnim GetImgAnim() 
		{
			return m_imgSeq.GetAnim( 0 );
		}

		public override CCompoPalette GetPalette()
		{
			return m_palette;
		}

		#region <=== Interface Function ===>
		public override string GetSecureKey()
		{
			return m_imgSeq.GetSecureKey();
		}
		#endregion

		#region <=== Function : Alter ===>
		public override void Alter( CAlterCompoData alter ) 
		{
			base.Alter( alter );
			m_imgSeq.Alter(alter);
		}
		#endregion

		#region <=== Function : Load / Save ===>
		public override void Load( CBinaryReader reader ) 
		{
			base.Load(reader);

			m_imgSeq = new CCompoImgSeq( true );
			m_imgSeq.Load( reader );
			m_palette = new CCompoPalette();
			m_palette.Load( reader );
		}

		public override void Save( CBinaryWriter writer ) 
		{
			base.Save( writer );
			m_imgSeq.Save( writer );
			m_palette.Save( writer );
		}

		#endregion

	}
	#endregion


	#region <=== Specific Class ===>
	//! @class		CCompoDataSprite
	//! @date		2008-01-31 07:25:08
	//! @notes		컴포 데이타의 구상 클래스.
	public class CCompoDataSprite : CCompoData
	{
		/// <summary>
		/// When true, all four direction getters return the single "$Y$_UNI" animation instead of
		/// their own.
		/// </summary>
		private bool					m_bUnidirectional;

		// Pure Data
		//--------------------------------------------------
		private CCompoImgSeq					m_imgSeq;
		private CCompoPalette					m_palette;
		//--------------------------------------------------

		public CCompoDataSprite() 
		{
			m_bUnidirectional		= false;
			
			m_imgSeq = null;
			m_palette = null;
		}

		public CCompoDataSprite( int nX, int nY ) 
			: base( nX, nY )
		{
			m_bUnidirectional		= false;

			m_imgSeq = new CCompoImgSeq( true, nX, nY );
			m_palette = new CCompoPalette( true );
		}

		public bool IsUnidirectional()
		{
			return m_bUnidirectional;
		}

		public void SetUnidirectional( bool bUnidirectional )
		{
			m_bUnidirectional = bUnidirectional;
		}

		public CCompoImgAnim GetImgAnimUp() 
		{
			if( m_bUnidirectional ) 
			{
				return GetImgAnimUni();
			}

			// When the sprite has four directions, each getter looks up its own key, such as
			// "$Y$_UP".
			return m_imgSeq.GetAnim( "$Y$_UP" );
		}
		
		public CCompoImgAnim GetImgAnimRg() 
		{
			if( m_bUnidirectional ) 
			{
				return GetImgAnimUni();
			}

			return m_imgSeq.GetAnim( "$Y$_RG" );
		}
		
		public CCompoImgAnim GetImgAnimDn() 
		{
			if( m_bUnidirectional ) 
			{
				return GetImgAnimUni();
			}

			return m_imgSeq.GetAnim( "$Y$_DN" );
		}
		
		public CCompoImgAnim GetImgAnimLf() 
		{
			if( m_bUnidirectional ) 
			{
				return GetImgAnimUni();
			}

			return m_imgSeq.GetAnim( "$Y$_LF" );
		}
		
		public CCompoImgAnim GetImgAnimUni() 
		{
			return m_imgSeq.GetAnim( "$Y$_UNI" );
		}
		/// <summary>
		/// Returns 4 for a sprite with four facing directions and 1 for a unidirectional one,
		/// matching the number of direction animations in use.
		/// </summary>
		private int GetListOffset()
		{
			if( false == IsUnidirectional() ) 
			{
				return 4;
			}

			return 1;
		}

		public CCompoImgSeq GetImgSeq()
		{
			return m_imgSeq;
		}
		
		public override CCompoPalette GetPalette()
		{
			return m_palette;
		}

		#region <=== Interface Function ===>
		public override string GetSecureKey()
		{
			return m_imgSeq.GetSecureKey();
		}
		#endregion

		#region <=== Function : Alter ===>
		public override void Alter( CAlterCompoData alter )
		{
			base.Alter( alter );
			m_imgSeq.Alter( alter );
		}
		#endregion

		#region <=== Function : Load / Save ===>
		public override void Load( CBinaryReader reader ) 
		{
			// The sprite layout differs from scenery only by the direction flag stored right after
			// the base size and before the image sequence; Save writes it in the same position.
			base.Load(reader);

			// File.
			//-------------------------------------
			m_bUnidirectional = reader.ReadBoolean();
			m_imgSeq = new CCompoImgSeq( true );
			m_imgSeq.Load( reader );
			m_palette = new CCompoPalette();
			m_palette.Load( reader );
			//-------------------------------------

		}

		public override void Save( CBinaryWriter writer ) 
		{
			base.Save( writer );

			// File.
			//-------------------------------------
			writer.Write( m_bUnidirectional );
			m_imgSeq.Save( writer );
			m_palette.Save( writer );
			//-------------------------------------
		}

		#endregion

	}
	#endregion
}
