/*
 * Writes a sequence of bitmaps into an AVI file through the Video for Windows API. The constructor
 * only records the file name, frame rate, size and pixel format, and it measures the row stride.
 * Create initializes the library and opens the file. It then makes a raw video stream, asks the
 * user for compression settings in the system codec dialog, wraps the raw stream in a compressed
 * one and sets that stream's bitmap format. Each AddFrame writes one bitmap at the next frame
 * index, and Close releases the streams and the file and shuts the library down. The calls must
 * come in that order: Create once, then AddFrame, then Close.
 */
using System;
using System.Windows.Forms;

using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Drawing;


namespace AviFile
{
/// <summary>
/// Thrown only by SetStreamFormat, for one specific error code from AVIStreamSetFormat, so callers
/// can tell that case apart from the generic ApplicationException thrown for every other non-zero
/// result.
/// </summary>
public class CAviBuilderException_InvalidOption : ApplicationException
{
public CAviBuilderException_InvalidOption()
	{
	}
}

public class CAviBuilder
{

//!< 파일들의 주요 변수들.
//---------------------------------------------
private String	m_strFileName;		//<! 파일명.
/// <summary>
/// Becomes dwRate with dwScale 1, so it counts frames per second: 15 means each frame lasts 1/15 s.
/// </summary>
private int		m_nFrameRate;		//<! 프레임율.
private int		m_nWidth;			//<! 파일 넓이.
private int		m_nHeight;			//<! 파일 높이.
/// <summary>
/// Measured by GDI+ for this pixel format, so it includes row padding; it sizes the suggested
/// stream buffer and biSizeImage.
/// </summary>
private int		m_nStride;			//<! 한 라인에 해당하는 byte 수.

private PixelFormat m_pixFormat;		//!< 픽셀 포멧.

//!< AVIFile 변수.
//---------------------------------------------
private int			m_nAviFile			= -1;		//<! AVIFile Handle.              
private IntPtr		m_aviStream			= IntPtr.Zero;		//<! AVIFile Stream Handle.
/// <summary>
/// AddFrame writes here when it is set and falls back to the raw stream otherwise.
/// </summary>
private IntPtr		m_aviStreamCompressed = IntPtr.Zero;	//<! 압축된 AVIFile Stream Handle.

/// <summary>
/// Also serves as the sample index of the next write, so frames land at 0, 1, 2 and onward.
/// </summary>
private int			m_nCountFrames;		//<! 현재 추가된 프레임 수.

private Avi.AVICOMPRESSOPTIONS_CLASS m_aviCompOptionClass = null;	//<! Dialog 에서 받은 압축 옵션.
//---------------------------------------------



//!< 생성자.       [2003-12-06 10:36:29]
//---------------------------------------------------------------------
//! @param strFileName	파일 이름 (절대경로).
//! @param nFrameRate	프레임율.
//! @param nWidth		프레임의 넓이.
//! @param nHeight		프레임의 높이.
//! @param pixFormat	픽셀 포맷 정보.
//---------------------------------------------------------------------
//! @param		파일을 생성하지는 않는다. 파일을 생성하기 위해서는
//!				create 를 호출해줘야 한다.
//---------------------------------------------------------------------
public CAviBuilder( String strFileName, int nFrameRate, int nWidth, int nHeight, PixelFormat pixFormat )
{
	m_strFileName	= strFileName;
	m_nFrameRate	= nFrameRate;
	m_nWidth		= nWidth;
	m_nHeight		= nHeight;
	m_pixFormat		= pixFormat;

	// Must come after m_pixFormat is assigned, because GetStride builds its test bitmap in that
	// format.
	m_nStride = GetStride( nWidth, nHeight );
	
	m_nAviFile = -1;

	m_aviStream = IntPtr.Zero;
	m_aviStreamCompressed = IntPtr.Zero;

	m_nCountFrames = 0;

}

//!< 파일을 생성한다.      [2003-12-06 10:37:54]
//---------------------------------------------------------------------
//! @param		옵션을 제어하지 않고 기본값으로 파일을 생성한다.
//!				메모리가 없다던지 옵션의 문제같은 상황에 대한 예외처리가
//!				되어 있지 않다.
//---------------------------------------------------------------------
public void Create()
{
	int hr;

	// Every AVIFile call needs this first; Close balances it with AVIFileExit.
	Avi.AVIFileInit();

	// OF_CREATE with OF_WRITE creates the file; any non-zero result throws before a stream exists.
	hr = Avi.AVIFileOpen( ref m_nAviFile, m_strFileName, Avi.OF_CREATE | Avi.OF_WRITE, 0 );
	
	if( hr != 0 ) {
		throw new ApplicationException( "AviBuilder - AVIFileOpen error [" + hr.ToString() + "]" );
	}

	// Order matters: the raw stream must exist before the dialog, which receives m_aviStream, and
	// the format is then set on the compressed stream.
	m_aviStream = CreateStream();


	m_aviStreamCompressed = CreateStreamCompressed( m_aviStream );

	SetStreamFormat( m_aviStreamCompressed );

}



//!< m_nAviFile 에 대한 스트림을 생성한다.      [2003-12-06 10:52:10]
//---------------------------------------------------------------------
//! @return		스트림 핸들.
//---------------------------------------------------------------------
private IntPtr CreateStream()
{
	// Time base is dwRate/dwScale, so it equals the frame rate; the suggested buffer holds one
	// uncompressed frame, height times stride, e.g. 4 rows of 32 bytes give 128.
	int hr;

	IntPtr aviStream = IntPtr.Zero;
	Avi.AVISTREAMINFO aviStreamInfo = new Avi.AVISTREAMINFO();

	aviStreamInfo.fccType				= Avi.streamtypeVIDEO;
	aviStreamInfo.fccHandler			= 0;
	aviStreamInfo.dwScale				= 1;
	aviStreamInfo.dwRate				= m_nFrameRate;
	aviStreamInfo.dwSuggestedBufferSize	= (m_nHeight * m_nStride);
	aviStreamInfo.dwQuality				= unchecked((int)-1);
	aviStreamInfo.dwFlags				= 0;
	aviStreamInfo.dwStart				= 0;
	aviStreamInfo.dwLength				= 0;
	aviStreamInfo.rcFrame.left			= 0;
	aviStreamInfo.rcFrame.top			= 0;
	aviStreamInfo.rcFrame.right			= (uint)m_nWidth;
	aviStreamInfo.rcFrame.bottom		= (uint)m_nHeight;

	aviStreamInfo.szName				= new ushort[ 64 ];

	hr = Avi.AVIFileCreateStream( m_nAviFile, out aviStream, ref aviStreamInfo );
 
 	if( hr != 0 ) {
		throw new ApplicationException( "AviBuilder - AVIFileCreateStream error [" + hr.ToString() + "]" );
	}
 
 	return aviStream;
}

//!< m_aviStream 스트림에 대한 압축 스트림을 생성한다.      [2003-12-06 14:36:06]
//---------------------------------------------------------------------
//! @param		생성된 aviStreamBase 를 기준으로 스트림을 생성하기 때문에
//!				aviStreamBase 가 m_aviStream 인 상황에서 이 함수를 사용해야 한다.
//! @param		aviStream.
//! @return		압축된 스트림 핸들.
//---------------------------------------------------------------------
private IntPtr CreateStreamCompressed( IntPtr	aviStreamBase )
{
	int hr;
	
	IntPtr aviStreamCompressed = IntPtr.Zero;
	


	// Blocks until the user closes the system codec dialog; the options chosen there configure the
	// compressed stream, and any non-zero result throws.
	Avi.AVICOMPRESSOPTIONS aviCompOption = OpenCompressOptionDialog();
	
	hr = Avi.AVIMakeCompressedStream( out aviStreamCompressed, aviStreamBase, ref aviCompOption, 0);

	if( m_aviCompOptionClass != null ) {
		Avi.AVISaveOptionsFree( 1, ref m_aviCompOptionClass );
		m_aviCompOptionClass = null;
	}

 	if( hr != 0 ) {
		throw new ApplicationException( "AviBuilder - AVIMakeCompressedStream error [" + hr.ToString() + "]" );
	}
 
 	return aviStreamCompressed;
}


//!< 한 프레임을 추가한다.      [2003-12-06 10:53:53]
//---------------------------------------------------------------------
//! @param		붙일 Bitmap.
//---------------------------------------------------------------------
//! @result		파일에 Bitmap 을 붙인다.
//---------------------------------------------------------------------
public void AddFrame( Bitmap bmp )
{
	// Flips the caller's bitmap in place, because an uncompressed DIB with positive biHeight
	// stores its rows bottom-up, so the top row must come last in memory.
	bmp.RotateFlip( RotateFlipType.RotateNoneFlipY );

	int hr;
	// Locking in m_pixFormat makes GDI+ deliver rows in the stream's format; the bitmap should
	// match the builder's width and height, or the byte count won't agree with the declared
	// format.
	BitmapData bmpdata = bmp.LockBits( new Rectangle( 0, 0, bmp.Width, bmp.Height ),	ImageLockMode.ReadOnly, m_pixFormat);
	

	// Writes one sample of stride times height bytes at index m_nCountFrames.
	hr = Avi.AVIStreamWrite( ((m_aviStreamCompressed != IntPtr.Zero) ? m_aviStreamCompressed : m_aviStream), m_nCountFrames, 1, bmpdata.Scan0, bmpdata.Stride * bmpdata.Height, 0, 0, 0 );
	
	// Unlocks before the result check, so the bitmap is never left locked when the write fails.
	bmp.UnlockBits( bmpdata );

	if( hr != 0 ) {
		throw new ApplicationException( "AviBuilder - AVIStreamWrite error [" + hr.ToString() + "]" );
	}
	
	// Advanced only after a successful write, so a failed frame does not leave a gap in the
	// indices.
	m_nCountFrames++;

}

//!< 파일 핸들을 모두 닫아준다.      [2003-12-06 10:59:10]
//---------------------------------------------------------------------
//! @param		닫지 않으면 exception 이 발생하기 때문에 이 함수를 꼭 
//!				호출해 주어야 한다.
//---------------------------------------------------------------------
public void Close()
{
	// The compressed stream wraps the raw one, so it is released first, then the raw stream, then
	// the file, and finally the library.
	if( m_aviStreamCompressed != IntPtr.Zero ) {
		Avi.AVIStreamRelease( m_aviStreamCompressed );
	}
	if( m_aviStream != IntPtr.Zero ) {
		Avi.AVIStreamRelease( m_aviStream );
	}
	// Both -1 and 0 mean no file was opened.
	if( m_nAviFile != -1 && m_nAviFile != 0 ) {
		Avi.AVIFileRelease( m_nAviFile );
	}

	Avi.AVIFileExit();
}
	



//!< 압축 옵션을 가지는 Dialog 창을 띄운다.      [2003-12-06 11:06:14]
//---------------------------------------------------------------------
//! @return		압축 옵션.
//---------------------------------------------------------------------
//! @result		Dialog 가 뜬다.
//---------------------------------------------------------------------
public Avi.AVICOMPRESSOPTIONS OpenCompressOptionDialog()
{

	// The class form can be passed by ref to AVISaveOptions and converted back to the struct with
	// ToStruct.
	Avi.AVICOMPRESSOPTIONS_CLASS aviCompOption = new Avi.AVICOMPRESSOPTIONS_CLASS();
	aviCompOption.fccType = (uint)Avi.streamtypeVIDEO;
	aviCompOption.lpParms = System.IntPtr.Zero;
	aviCompOption.lpFormat = System.IntPtr.Zero;
	
	// The flags let the user pick a key-frame interval and a data rate for one stream,
	// m_aviStream, which must therefore already exist.
	Avi.AVISaveOptions( IntPtr.Zero, Avi.ICMF_CHOOSE_KEYFRAME | Avi.ICMF_CHOOSE_DATARATE, 1, ref m_aviStream, ref aviCompOption );
	m_aviCompOptionClass = aviCompOption;

	return aviCompOption.ToStruct();

}

//!< 기본 압축 옵션을 얻는다.      [2003-12-06 11:06:14]
//---------------------------------------------------------------------
//! @return		기본 압축 옵션.
//---------------------------------------------------------------------
public Avi.AVICOMPRESSOPTIONS GetCompressOption()
{
	Avi.AVICOMPRESSOPTIONS aviCompOption = new Avi.AVICOMPRESSOPTIONS();
	
	// video의 압축 옵션을 설정한다.

	aviCompOption.fccType = (uint)Avi.mmioStringToFOURCC( "vids", 0 );
	// Both the stream type and the codec handler are built from four-character codes by
	// mmioStringToFOURCC.
	aviCompOption.fccHandler = (uint)Avi.mmioStringToFOURCC("MRLE", 0);

	aviCompOption.dwKeyFrameEvery	= 0; // 설정 안함.
	aviCompOption.dwQuality			= 1000;
	aviCompOption.dwFlags			= 4;
	aviCompOption.dwKeyFrameEvery	= 1;

	aviCompOption.dwBytesPerSecond	= 0; // 설정 안함.
	aviCompOption.lpFormat			= IntPtr.Zero;
	aviCompOption.cbFormat			= 0;
	aviCompOption.lpParms			= IntPtr.Zero;
	aviCompOption.cbParms			= 0;
	aviCompOption.dwInterleaveEvery = 0;

	return aviCompOption;
}

//!< m_aviStream 을 설정한다.      [2003-12-06 17:25:24]
//---------------------------------------------------------------------
//! @param		옵션을 설정할 AVIFile Stream.
//---------------------------------------------------------------------
//! @result		포맷 오류일 경우 CAviBuilderException_InvalidOption 을 던진다.
//---------------------------------------------------------------------
private void SetStreamFormat( IntPtr aviStream )
{
	int hr;

	// Describes uncompressed RGB frames of the builder's size; the positive biHeight marks
	// bottom-up rows, which is why AddFrame flips each bitmap.
	Avi.BITMAPINFOHEADER bitmapInfoHeader = new Avi.BITMAPINFOHEADER(); // Format Header

	bitmapInfoHeader.biSize			= Marshal.SizeOf( bitmapInfoHeader );
	bitmapInfoHeader.biWidth		= m_nWidth;
	bitmapInfoHeader.biHeight		= m_nHeight;
	bitmapInfoHeader.biPlanes		= 1;
	// Formats other than the 24- and 32-bit ones give a bit count of 0.
	bitmapInfoHeader.biBitCount		= PixelFormatToBitCount( m_pixFormat );
	bitmapInfoHeader.biCompression	= Avi.BI_RGB;
	bitmapInfoHeader.biClrUsed		= 0;
	bitmapInfoHeader.biClrImportant	= 0;
	// Example: width 10 at 24 bpp is 30 bytes per row, padded to a 32-byte stride, so 4 rows give
	// 128 bytes.
	bitmapInfoHeader.biSizeImage	= m_nStride * m_nHeight;
	

	hr = Avi.AVIStreamSetFormat( aviStream, 0, ref bitmapInfoHeader, bitmapInfoHeader.biSize );
	
	// This one code is mapped to CAviBuilderException_InvalidOption; every other non-zero code
	// falls through to the generic exception below.
	if( hr == -2147205018 ) {
		throw new CAviBuilderException_InvalidOption();
	}

	if( hr != 0 ) {
		throw new ApplicationException( "AviBuilder - AVIStreamSetFormat error [" + hr.ToString() + "]" );
	}
	
}

//!< 이 특수한 픽셀 포멧에 대한 stride(할당된 데이타 크기)를 얻어낸다.      [2003-12-06 18:12:18]
//---------------------------------------------------------------------
//! @param		nWidth		이미지 넓이.
//---------------------------------------------------------------------
private int GetStride( int nWidth, int nHeight )
{
	int stride;

	// A temporary bitmap in the target format lets GDI+ report the same padded stride that
	// LockBits gives in AddFrame: rows are aligned to 4 bytes, so 10 pixels at 24 bpp give 32, not
	// 30.
	Bitmap bmp = new Bitmap( nWidth, nHeight, m_pixFormat );
	BitmapData bmpData = bmp.LockBits( new Rectangle( 0,0, bmp.Width, bmp.Height ), ImageLockMode.ReadOnly, m_pixFormat );

	stride = bmpData.Stride;

	bmp.UnlockBits( bmpData );
	bmp.Dispose();

	return stride;
}

//!< 픽셀 포멧에 대한 비트 수를 얻는다.      [2003-12-06 18:12:43]
//---------------------------------------------------------------------
//! @param		pixFormat	픽셀 포멧.
//---------------------------------------------------------------------
private Int16 PixelFormatToBitCount( PixelFormat pixFormat )
{
	// Only 24-bit RGB and the three 32-bit formats are recognized; any other format returns 0.
	switch( pixFormat ) {

	case PixelFormat.Format24bppRgb:
		return 24;

	case PixelFormat.Format32bppArgb:
		return 32;

	case PixelFormat.Format32bppRgb:
		return 32;

	case PixelFormat.Format32bppPArgb:
		return 32;
	default:
		return 0;
	}
	
}

}
}
