/*
 * Builds preview bitmaps for components of the tile, scenery, flat and sprite types.
 * CreateComponentPreviewImg asks GetCompoMainImg for a source image, copies it into a 32-bit ARGB
 * bitmap, and shrinks it to fit the requested size. A tile gets a 120x60 composite of its image
 * and border pieces only when the requested size can hold it. Any other type, or a component with
 * no frames, yields null.
 */
using System.Drawing;

namespace AltaRex
{
	public class FCPreviewCompo
	{
		static public Bitmap CreateComponentPreviewImg(CComponent compo , int nPreviewSizeX , int nPreviewSizeY )
		{
			bool bTileBorder;

			// For example, a 100x100 request is below the 120x60 size in width, so a tile returns
			// its bare image instead of the composite.
			bTileBorder = (nPreviewSizeX>=FCPreviewCompo.GetTilePreviewImgSize().m_nSizeX && nPreviewSizeY>=FCPreviewCompo.GetTilePreviewImgSize().m_nSizeY) ;

			CAPImage imgCompo = GetCompoMainImg(compo , bTileBorder );

			if( imgCompo!=null )
			{
				Bitmap ImgPreview = new Bitmap( imgCompo.GetSizeX() , imgCompo.GetSizeY() , System.Drawing.Imaging.PixelFormat.Format32bppArgb );
				imgCompo.PasteTo(ImgPreview);

				// Tiles are never scaled. Other images shrink only when they are larger than the
				// request, keeping their aspect ratio from the longer side.
				if( compo.GetTypeCompo()!=CComponent.EType.TILE && (imgCompo.GetSizeX()>nPreviewSizeX || imgCompo.GetSizeY()>nPreviewSizeY) )
				{
					int nPreviewX , nPreviewY ;

					if( imgCompo.GetSizeX()>imgCompo.GetSizeY() )
					{
						nPreviewX = nPreviewSizeX ;
						// For example, a 200x100 image with a 64x64 request gives nPreviewX=64 and
						// nPreviewY=100*64/200=32.
						nPreviewY = imgCompo.GetSizeY() * nPreviewX / imgCompo.GetSizeX() ;
					}
					else
					{
						nPreviewY = nPreviewSizeY ;
						nPreviewX = imgCompo.GetSizeX() * nPreviewY / imgCompo.GetSizeY() ;
					}

					Bitmap ImgResized = new Bitmap( ImgPreview , nPreviewX , nPreviewY );
					// The resized bitmap is a separate copy, so the unscaled one is disposed here
					// and only the returned bitmap is left for the caller to dispose.
					ImgPreview.Dispose();
					ImgPreview = ImgResized ;
				}

				return ImgPreview ; 
			}

			return null;
		}

		static public CAPImage GetCompoMainImg( CComponent compo , bool bTileBorder )
		{
			CAPImage imgRet ; 
			
			switch( compo.GetTypeCompo() )
			{
				case CComponent.EType.TILE:
				{
					CCompoDataTile dataTile = (CCompoDataTile) compo.GetData();

					if( bTileBorder )
					{
						// The composite is built into a new image, so the tile's own image is left
						// unchanged.
						imgRet = new CAPImage( FCPreviewCompo.GetTilePreviewImgSize().m_nSizeX , FCPreviewCompo.GetTilePreviewImgSize().m_nSizeY );
						FCPreviewCompo.PaintTilePreviewToImg(imgRet , dataTile);

						return imgRet;
					}

					return dataTile.GetCompoImg().GetImage();
				}
				case CComponent.EType.SCENERY:
				{
					CCompoDataScenery dataScenery = (CCompoDataScenery) compo.GetData();

					if( dataScenery.GetImgAnim().GetCompoImgCount()<=0 )
					{
						return null ;
					}

					// The first frame is used. The count check above makes an empty animation
					// return null rather than index a missing frame.
					return  dataScenery.GetImgAnim().GetImageIso(0);
				}
				case CComponent.EType.FLAT:
				{
					CCompoDataFlat dataFlat = (CCompoDataFlat) compo.GetData();

					if( dataFlat.GetImgAnimUni().GetCompoImgCount()<=0 )
					{
						return null ;
					}

					return dataFlat.GetImgAnimUni().GetImage(0) ;
				}
				case CComponent.EType.SPRITE:
				{
					CCompoDataSprite dataSprite = (CCompoDataSprite) compo.GetData();
					
					// Unidirectional sprites use their single animation. All other sprites use the
					// Dn animation.
					if( dataSprite.IsUnidirectional() )
					{
						if( dataSprite.GetImgAnimUni().GetCompoImgCount()<=0 )
						{
							return null ;
						}

						return dataSprite.GetImgAnimUni().GetImageIso(0);
					}

					if( dataSprite.GetImgAnimDn().GetCompoImgCount()<=0 )
					{
						return null ;
					}

					return dataSprite.GetImgAnimDn().GetImageIso(0);

				}
				default :
					return null ;
			}
		}

		static public SSize GetTilePreviewImgSize()
		{
			return new SSize( 120 , 60 );
		}

		static public void PaintTilePreviewToImg( CAPImage img , CCompoDataTile dataTile )
		{
			// The image is filled before the null check, so a null tile still leaves a filled
			// image.
			img.Fill( (byte)0 , (byte)0 , (byte)0 , (byte)1 );

			if( dataTile==null )
			{
				return ;
			}
			
			// The tile goes at (40,20). The edge, inner-corner and outer-corner pieces are placed
			// around it, and each corner type is drawn at two opposite positions.
			dataTile.GetImg().DrawTo( img , 40 , 20 );
			
			dataTile.GetImgBorderUp().DrawTo( img , 60 , 30 );
			dataTile.GetImgBorderRg().DrawTo( img , 20 , 30 );
			dataTile.GetImgBorderDn().DrawTo( img , 20 , 10 );
			dataTile.GetImgBorderLf().DrawTo( img , 60 , 10 );

			dataTile.GetImgBorderUpRgIn().DrawTo( img , 40 , 40 );
			dataTile.GetImgBorderRgDnIn().DrawTo( img , 0 , 20 );
			dataTile.GetImgBorderDnLfIn().DrawTo( img , 40 , 0 );
			dataTile.GetImgBorderLfUpIn().DrawTo( img , 80 , 20 );

			dataTile.GetImgBorderUpRgEx().DrawTo( img , 40 , 0 );
			dataTile.GetImgBorderRgDnEx().DrawTo( img , 80 , 20 );
			dataTile.GetImgBorderDnLfEx().DrawTo( img , 40 , 40 );
			dataTile.GetImgBorderLfUpEx().DrawTo( img , 0 , 20 );


			// Each edge image is drawn a second time at a different spot, after the corner pieces.
			dataTile.GetImgBorderUp().DrawTo( img , 20 , 10 );
			dataTile.GetImgBorderRg().DrawTo( img , 60 , 10 );
			dataTile.GetImgBorderDn().DrawTo( img , 60 , 30 );
			dataTile.GetImgBorderLf().DrawTo( img , 20 , 30 );
		}
	}
}
