/*
 * Caches components by code and returns a type-specific placeholder component for any code it does
 * not hold. It also caches 40x40 preview bitmaps built from held components. One instance is
 * shared through CreateInstance, Instance and DestroyInstance, and Instance is null until
 * CreateInstance runs. The placeholders are built once in the constructor from the shared
 * missing-component image.
 */
using System;
using System.Collections;
using System.Drawing;

namespace AltaRex
{
	/// <summary>
	/// Summary description for CMovieCompoCache.
	/// </summary>
	public class CMovieCompoCache
	{
		/// <summary>
		/// Null before CreateInstance and after DestroyInstance.
		/// </summary>
		static private CMovieCompoCache m_instance = null;

		private Hashtable	m_mapCompo;

		/// <summary>
		/// Previews keyed by code; only codes held in the component cache get an entry.
		/// </summary>
		private Hashtable	m_mapImagePreview;

		private CComponent	m_compoMissTile;
		private CComponent	m_compoMissFlat;
		private CComponent	m_compoMissScenery;
		private CComponent	m_compoMissSprite;
		private Bitmap		m_bmpMissPreview;

		//--- Statics

		static public void CreateInstance()
		{
			// Each call replaces the instance, dropping all cached components and previews.
			m_instance = new CMovieCompoCache();
		}

		static public void DestroyInstance()
		{
			m_instance = null;
		}

		static public CMovieCompoCache Instance
		{
			get { return m_instance; }
		}

		//---

		private CMovieCompoCache()
		{
			this.m_mapCompo				= new Hashtable();
			this.m_mapImagePreview		= new Hashtable();

			this.CreateMissingCompo();
		}

		/// <summary>
		/// The first component stored for a code stays; later ones with the same code are ignored.
		/// </summary>
		public void AddCompo(CComponent compo)
		{
			// If already in cache
			if( this.m_mapCompo.Contains(compo.GetCode()) )
			{
				return;
			}
			
			// Add to cache
			this.m_mapCompo.Add( compo.GetCode(), compo );
		}

		public bool IsCompoExist(string strCode)
		{
			return this.m_mapCompo.Contains(strCode);
		}

		/// <summary>
		/// A code that is not held falls through to GetMissingCompo, which returns null for types
		/// without a placeholder.
		/// </summary>
		public CComponent GetCompo(string strCode)
		{
			// If not exist, retun a missing component
			if(!this.m_mapCompo.Contains(strCode)) 
			{
				return GetMissingCompo(strCode);
			}
			else
			{
				return (CComponent)this.m_mapCompo[strCode];
			}
		}

		//---

		public Bitmap GetPreviewImage(string strCode)
		{
			// A missing code gets the shared missing bitmap without caching it, so a component
			// added later still gets a real preview on its next request.
			if(!this.m_mapImagePreview.Contains(strCode)) 
			{
				// If compo exist, preview, otherwise return the missing compo
				if( this.IsCompoExist(strCode) )
				{
					Bitmap bmp = FCPreviewCompo.CreateComponentPreviewImg(this.GetCompo(strCode), 40, 40);
					
					this.m_mapImagePreview.Add( strCode, bmp );
					return bmp;
				}
				else
				{
					return this.m_bmpMissPreview;
				}
			}
			else
			{
				return (Bitmap)this.m_mapImagePreview[strCode];
			}
		}

		/// <summary>
		/// Picks the placeholder from the type that FCMiscFormat derives from the code alone, since
		/// no component is held for it; any other type yields null.
		/// </summary>
		private CComponent GetMissingCompo(string strCode)
		{
			CComponent.EType nType = FCMiscFormat.GetComponentType(strCode);

			switch(nType)
			{
				case CComponent.EType.TILE:
					return this.m_compoMissTile;
				case CComponent.EType.FLAT:
					return this.m_compoMissFlat;
				case CComponent.EType.SCENERY:
					return this.m_compoMissScenery;
				case CComponent.EType.SPRITE:
					return this.m_compoMissSprite;
			}

			return null;
		}


		/// <summary>
		/// Each placeholder is a 40x20 component. The flat, scenery and sprite ones first get an
		/// empty image, so that image 0 exists before the missing image is pasted into it.
		/// </summary>
		private void CreateMissingCompo()
		{
			// Create missing tile
			{
				this.m_compoMissTile = CComponent.CreateNew(CComponent.EType.TILE, "##MISSING TILE##", "MISSING TILE", "###", new Size(40,20));
				
				this.PasteMissingCompoImage( ((CCompoDataTile)this.m_compoMissTile.GetData()).GetCompoImg() );
			}
			
			// Create missing flat
			{
				this.m_compoMissFlat = CComponent.CreateNew(CComponent.EType.FLAT, "##MISSING FLAT##", "MISSING FLAT", "###", new Size(40,20));
				((CCompoDataFlat)this.m_compoMissFlat.GetData()).GetImgSeq().AddAnim("$Y$_UNI");
				((CCompoDataFlat)this.m_compoMissFlat.GetData()).GetImgSeq().GetAnim("$Y$_UNI").AddEmptyImage();
				this.PasteMissingCompoImage( ((CCompoDataFlat)this.m_compoMissFlat.GetData()).GetImgSeq().GetAnim("$Y$_UNI").GetCompoImg(0) );
			}
			
			// Create missing scenery
			{
				this.m_compoMissScenery = CComponent.CreateNew(CComponent.EType.SCENERY, "##MISSING SCENERY##", "MISSING SCENERY", "###", new Size(40,20));
				((CCompoDataScenery)this.m_compoMissScenery.GetData()).GetImgAnim().AddEmptyImage();
				this.PasteMissingCompoImage( ((CCompoDataScenery)this.m_compoMissScenery.GetData()).GetImgAnim().GetCompoImg(0) );
			}

			// Create missing sprite
			{
				this.m_compoMissSprite = CComponent.CreateNew(CComponent.EType.SPRITE,  "##MISSING SPRITE##", "MISSING SPRITE", "###", new Size(40,20));
				((CCompoDataSprite)this.m_compoMissSprite.GetData()).SetUnidirectional(true);
				((CCompoDataSprite)this.m_compoMissSprite.GetData()).GetImgSeq().AddAnim("$Y$_UNI");
				((CCompoDataSprite)this.m_compoMissSprite.GetData()).GetImgSeq().GetAnim("$Y$_UNI").AddEmptyImage();
				this.PasteMissingCompoImage( ((CCompoDataSprite)this.m_compoMissSprite.GetData()).GetImgSeq().GetAnim("$Y$_UNI").GetCompoImg(0) );
			}

			this.m_bmpMissPreview = CImgResource.Instance.GetImgCompoMissing();
		}

		/// <summary>
		/// Copies the shared missing-component image into the placeholder's image.
		/// </summary>
		private void PasteMissingCompoImage( CCompoImg cmpImg )
		{
			FCMiscGraph.PasteBitmap(CImgResource.Instance.GetImgCompoMissing(), cmpImg.GetImage());
		}
	}
}
