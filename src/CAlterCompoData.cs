/*
 * Defines edit operations that a composition applies to its size and images. The base class's
 * AlterSize and AlterImage change nothing, and the subclasses resize images, collect colors into a
 * palette, or remap colors through a palette. Sizes and images are passed by ref so an operation
 * can replace them, and a subclass's fields, such as its palette tool, persist from one call to
 * the next.
 */
using System.Drawing.Imaging;

namespace AltaRex
{
	#region <=== Abstract class ===>
	public abstract class CAlterCompoData
	{
		public CAlterCompoData()
		{
		}

		/// <summary>
		/// By default the size is left unchanged; subclasses override only what they alter.
		/// </summary>
		public virtual void AlterSize( ref int nSizeX, ref int nSizeY )
		{
		}

		public virtual void AlterImage( ref CAPImage img )
		{
		}
	}
	#endregion

	#region <=== Specific class ===>
	public class CAlterCompoResize : CAlterCompoData 
	{
		protected SSize				m_szNewSize;
		protected SPoint			m_ptCopyPos;

		public CAlterCompoResize( SSize szNewSize, SPoint ptCopyPos ) 
		{
			m_szNewSize = szNewSize;
			m_ptCopyPos = ptCopyPos;
		}

		public override void AlterSize( ref int nSizeX, ref int nSizeY ) 
		{
			nSizeX = m_szNewSize.m_nSizeX;
			nSizeY = m_szNewSize.m_nSizeY;
		}
		
		public override void AlterImage( ref CAPImage img ) 
		{
			// Keeps the image's concrete kind, making a CAPImageIso for an iso image and a plain
			// CAPImage otherwise, at the new size.
			CAPImage neoImage = (img is CAPImageIso) ? new CAPImageIso( m_szNewSize.m_nSizeX, m_szNewSize.m_nSizeY ) : new CAPImage( m_szNewSize.m_nSizeX, m_szNewSize.m_nSizeY );
			
			// The old contents are drawn into the new image at m_ptCopyPos.
			img.DrawTo( neoImage, m_ptCopyPos.m_nX, m_ptCopyPos.m_nY );

			// Through the ref parameter, the caller's reference now points to the resized image.
			img = neoImage;
		}
	}
	#endregion

	#region <=== Specific class ===>
	public class CAlterCompoPaletteExtract : CAlterCompoData
	{
		//! @notes	안에 들어 있는 색상들을 팔레트로 모은다.
		public CPaletteTool				m_paletteTool;

		public CAlterCompoPaletteExtract() 
		{
			m_paletteTool = new CPaletteTool();
		}
		
		public override void AlterImage( ref CAPImage img ) 
		{
			for( int i = 0; i < img.GetSizeY(); i++ ) 
			{
				for( int j = 0; j < img.GetSizeX(); j++ ) 
				{
					uint color = img.GetPixel( j, i );

					// Only pixels for which FromColorCodeF returns 2 are collected; all others are
					// skipped.
					if( CAPColor.FromColorCodeF( color ) == 2 )
					{
						m_paletteTool.AddColor( color );
					}
				}
			}
		}
	}
	#endregion

	#region <=== Specific class ===>
	public class CAlterCompoPaletteSet : CAlterCompoData
	{
		//! @notes	안에 들어 있는 색상들로 팔레트를 적용한다.
		public CPaletteTool				m_paletteTool;

		public CAlterCompoPaletteSet() 
		{
			m_paletteTool = new CPaletteTool();
		}

		public override void AlterImage( ref CAPImage img ) 
		{
			SetPalette( img, m_paletteTool );
		}

		//! @notes	팔레트를 적용한다.
		public static void SetPalette( CAPImage img, CPaletteTool paletteTool )
		{
			for( int i = 0; i < img.GetSizeY(); i++ ) 
			{
				for( int j = 0; j < img.GetSizeX(); j++ ) 
				{
					uint color = img.GetPixel( j, i );

					if( CAPColor.FromColorCodeF( color ) == 2 )
					{
						// Pixels whose FromColorCodeF result is 2 are replaced by the tool's
						// mapped color; all others keep their value. The method is static, so it
						// can be used without an operation object.
						img.SetPixel( j, i, paletteTool.MapColor( color ) );
					}
				}
			}
		}
	}
	#endregion
}
