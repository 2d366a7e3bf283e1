/*
 * Groups named CCompoImgAnim animations that share the sequence's size and iso flag, finds them by
 * index or code, and sums or forwards their duration, secure key and resizing. The binary form is
 * a keyword, the size, a one-byte count and each animation's own record, which carries that
 * animation's code.
 */
using System;
using System.Collections;

namespace AltaRex 
{
	///<summary>
	/// A sequence of animation of images
	///</summary>
	public class CCompoImgSeq : IAPCollection
	{
		private const string BINARY_KEYWORD = "CHKSEQ";

		#region members

		private bool m_bImgIso;
		private int m_nX;
		private int m_nY;
		private ArrayList m_lstAnim;

		#endregion 

		#region Constructor

		/// <summary>
		/// Leaves the animation list null until Load fills it.
		/// </summary>
		public CCompoImgSeq( bool bImgIso )
		{
			m_bImgIso = bImgIso;
			m_nX = 0;
			m_nY = 0;
			m_lstAnim = null;
		}

		public CCompoImgSeq( bool bImgIso, int nX, int nY )
		{
			m_bImgIso = bImgIso;
			m_nX = nX;
			m_nY = nY;
			m_lstAnim = new ArrayList();
		}
		#endregion
		
		#region IAPCollection

		public int CountObj()
		{
			return GetAnimCount();
		}

		public object GetObj( int i )
		{
			return GetAnim(i);
		}

		public void DeleteObj( int i )
		{
			m_lstAnim.RemoveAt(i);
		}

		/// <summary>
		/// The new animation gets one empty frame here, so an animation added through this path
		/// starts with one frame rather than none.
		/// </summary>
		public int AddNewObj()
		{
			int nPos = AddAnim( "animation name" ); // add a new animation
			this.GetAnim(nPos).AddEmptyImage(); // add an image to this animation
			return nPos;
		}

		public int SetObj( int i, object obj )
		{
			m_lstAnim[i] = obj;
			return i;
		}
		#endregion 

		#region access

		public bool IsImageIso()
		{
			return m_bImgIso;
		}


		public int GetAnimCount()
		{
			return m_lstAnim.Count;
		}

		public CCompoImgAnim GetAnim( int i )
		{
			return (CCompoImgAnim)m_lstAnim[i];
		}

		public int GetSizeX()
		{
			return m_nX;
		}

		public int GetSizeY()
		{
			return m_nY;
		}

		#endregion 

		#region Method

		public int AddAnim( String strCode )
		{
			CCompoImgAnim anim = new CCompoImgAnim( m_bImgIso, strCode, m_nX, m_nY	);
			return m_lstAnim.Add( anim );
		}

		/// <summary>
		/// Linear search that returns the first animation whose code equals strCode by string
		/// value, or null when none matches, so callers must check the result.
		/// </summary>
		public CCompoImgAnim GetAnim( String strCode )
		{
			for( int i=0; i<GetAnimCount(); i++ )
			{
				  CCompoImgAnim anim = GetAnim(i);
				if( anim.GetCode() == strCode )
				{
					return anim;
				}
			}

			return null;
		}

		public int GetTotalDuration()
		{
			int nDur = 0;
			for( int i=0; i<GetAnimCount(); i++ )
			{
				nDur = nDur + GetAnim(i).GetTotalDuration();
			}
			return nDur;
		}

		/// <summary>
		/// Uses only the first animation's key, which in turn comes from its first frame; returns
		/// an empty string when there are no animations.
		/// </summary>
		public String GetSecureKey()
		{
			if( GetAnimCount() <= 0 )
				return "";
			return GetAnim(0).GetSecureKey();
		}

		/// <summary>
		/// Resizes the sequence's own size first, then each animation, which resizes its own size
		/// and its frames.
		/// </summary>
		public void Alter( CAlterCompoData alter )
		{
			alter.AlterSize( ref m_nX, ref m_nY );
			for( int i=0; i<GetAnimCount(); i++ )
			{
				GetAnim(i).Alter( alter );
			}
		}

		#endregion 

		#region BinarySerialization

		public void Load(CBinaryReader reader)
		{
			reader.ReadAssertKeyWord( BINARY_KEYWORD, "Invalide binary keyword in CCompoImgSeq!" );
			m_nX = reader.ReadInt32();
			m_nY = reader.ReadInt32();

			m_lstAnim = new ArrayList();
			byte nCount = reader.ReadByte();
			for( int i=0; i<nCount; i++)
			{
				// The iso flag comes from this sequence, because the stream does not hold it.
				CCompoImgAnim anim = new CCompoImgAnim(m_bImgIso);
				anim.Load(reader);
				m_lstAnim.Add(anim);
			}
		}

		public void Save(CBinaryWriter writer)
		{
			if( m_lstAnim.Count > byte.MaxValue )
				throw new InvalidOperationException( "Too many animations in CCompoImgSeq to save." );
			writer.WriteKeyWord( BINARY_KEYWORD );
			writer.Write(m_nX);
			writer.Write(m_nY);

			writer.Write((byte)m_lstAnim.Count);
			for( int i=0; i<m_lstAnim.Count; i++)
			{
				CCompoImgAnim anim = (CCompoImgAnim)m_lstAnim[i];
				anim.Save(writer);
			}
		}

	#endregion BinarySerialization
	}
}
