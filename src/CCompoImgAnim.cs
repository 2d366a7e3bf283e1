/*
 * Holds an ordered list of CCompoImg frames that share one size and one iso flag, and maps a time
 * frame to a frame index through the running sum of frame durations. Frames are added, edited and
 * removed through the IAPCollection methods or AddNextImage, and Alter resizes them all together.
 * The binary form is a keyword, the code, the size, a one-byte count and then each frame in turn.
 * The iso flag is not part of the binary form, so it must be given to the constructor before Load.
 */
using System;
using System.Collections;

namespace AltaRex 
{
	///<summary>
	/// Animation of images, a sequence of CompoImg
	///</summary>
	public class CCompoImgAnim : IAPCollection
		, IAPObjectCode
	{
		private const string BINARY_KEYWORD = "CHKANM";

		#region Member

		private bool m_bImgIso;
		private String m_strCode;
		private int m_nX;
		private int m_nY;
		private ArrayList m_lstImg;

		#endregion 

		#region Constructor

		/// <summary>
		/// Leaves the frame list null; Load builds it, and every other member that touches the list
		/// needs Load to run first.
		/// </summary>
		public CCompoImgAnim( bool bImgIso )
		{
			m_bImgIso = bImgIso;
			m_nX = 0;
			m_nY = 0;
			m_lstImg = null;
		}

		public CCompoImgAnim( bool bImgIso, String strCode, int nX, int nY )
		{
			m_bImgIso = bImgIso;
			m_strCode = strCode;
			m_nX = nX;
			m_nY = nY;
			m_lstImg = new ArrayList();
		}

		#endregion

		#region IAPNamedObject
		public String GetCode()
		{
			return m_strCode;
		}

		public void SetCode( String str )
		{
			m_strCode = str;
		}
		#endregion 

		#region IAPCollection Members

		public int CountObj()
		{
			return this.GetCompoImgCount();
		}

		public object GetObj( int i )
		{
			return this.GetCompoImg(i);
		}
		
		public void DeleteObj( int i )
		{
			m_lstImg.RemoveAt( i );
		}

		public int AddNewObj()
		{
			return AddNextImage();
		}

		public int SetObj( int i, object obj )
		{
			m_lstImg[i] = obj;
			return i;
		}

		#endregion

		#region Access

		public bool IsImageIso()
		{
			return m_bImgIso;
		}

		public int GetCompoImgCount()
		{
			return m_lstImg.Count;
		}

		public CCompoImg GetCompoImg( int i )
		{
			return (CCompoImg)m_lstImg[i];
		}

		public CAPImage GetImage(int i)
		{
			return GetCompoImg(i).GetImage(); 
		}

		public CAPImageIso GetImageIso(int i)
		{
			return GetCompoImg(i).GetImageIso();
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

		/// <summary>
		/// A new frame is a clone of the last one, so its content and duration carry over; the
		/// return value is the index ArrayList.Add gives.
		/// </summary>
		public int AddNextImage()
		{
			if( m_lstImg.Count > 0)
				return m_lstImg.Add(((CCompoImg)GetCompoImg( m_lstImg.Count - 1 )).Clone()); // next image is a copy of the last one.
			else
				return AddEmptyImage(); // or an empty image if none yet.
		}

		public int AddEmptyImage()
		{
			return m_lstImg.Add( new CCompoImg( m_bImgIso, m_nX, m_nY ) );
		}

		public int GetTotalDuration()
		{
			int nDur = 0;
			for( int i = 0; i < this.GetCompoImgCount(); i++ )
			{
				nDur = nDur + this.GetCompoImg(i).GetDuration();
			}
			return nDur;
		}

		public String GetSecureKey()
		{
			if( GetCompoImgCount() <= 0 )
				return "";
			return GetCompoImg(0).GetSecureKey();
		}

		public void Alter( CAlterCompoData alter )
		{
			alter.AlterSize( ref m_nX, ref m_nY );
			for( int i=0; i < m_lstImg.Count; i++ )
			{
				CCompoImg img = (CCompoImg)m_lstImg[i];
				img.Alter( alter );
			}			
		}
		
		/// <summary>
		/// Wraps the time frame by the total duration and returns the first frame whose running
		/// duration sum exceeds it. With durations 2, 3 and 5 (total 10), frame 17 gives 7; the
		/// sums run 2, 5, 10, and 7 &lt; 10 yields index 2. A negative frame keeps its sign under
		/// %, so -3 gives index 0.
		/// </summary>
		public int GetIndexFromTimeFrame( int nTimeFrame )
		{
			int nTotalDuration = GetTotalDuration();
			int nAmin, nSumDur = 0;

			if( nTotalDuration == 0) // animation is empty!
				return -1;

			nAmin = nTimeFrame % nTotalDuration;
			for( int i=0; i< GetCompoImgCount(); i++ )
			{
				nSumDur += GetCompoImg(i).GetDuration();
				if( nAmin < nSumDur )
					return i;
			}
			return -1;
		}
	
		#endregion 

		#region BinarySerialization

		public void Load(CBinaryReader reader)
		{
			reader.ReadAssertKeyWord( BINARY_KEYWORD, "Invalide binary keyword in CCompoImgAnim!" );
			m_strCode = reader.ReadString();
			m_nX = reader.ReadInt32();
			m_nY = reader.ReadInt32();

			m_lstImg = new ArrayList();
			// The count is a single byte, which is why Save refuses more than 255 frames.
			byte nCount = reader.ReadByte();
			for( int i=0; i<nCount; i++)
			{
				CCompoImg c = new CCompoImg( m_bImgIso );
				c.Load(reader);
				m_lstImg.Add(c);
			}
		}

		public void Save(CBinaryWriter writer)
		{
			// The check runs before anything is written, so an over-full animation leaves no
			// partial record in the stream.
			if( m_lstImg.Count > byte.MaxValue )
				throw new InvalidOperationException( "Too many images in CCompoImgAnim to save (maximum 255)." );
			writer.WriteKeyWord( BINARY_KEYWORD );
			writer.Write(m_strCode);
			writer.Write(m_nX);
			writer.Write(m_nY);

			writer.Write((byte)m_lstImg.Count);
			for( int i=0; i<m_lstImg.Count; i++)
			{
				CCompoImg c = (CCompoImg)m_lstImg[i];
				c.Save(writer);
			}
		}

		#endregion BinarySerialization
	}
}
