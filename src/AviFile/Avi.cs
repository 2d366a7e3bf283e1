/*
 * The Video for Windows declarations (avifil32.dll, winmm.dll) that CAviBuilder calls. File handles
 * are kept in an int and stream handles in an IntPtr, as CAviBuilder holds them.
 */
using System;
using System.Runtime.InteropServices;

namespace AviFile
{
	/// <summary>
	/// Declares the Video for Windows functions and structures used to write AVI files, plus
	/// winmm's conversion of a string to a FOURCC. The structures copy the native layouts field for
	/// field. AVIFileInit has to be called before any other call here, and AVIFileExit only after
	/// every stream and file has been released. The AVISaveOptions and AVISaveOptionsFree wrappers
	/// work in three steps: they copy an options object into unmanaged memory, call the native
	/// function with a pointer to that pointer, then copy the result back into the same object and
	/// free the memory.
	/// </summary>
	public class Avi
	{
		/// <summary>
		/// OF_WRITE and OF_CREATE are ORed together as uMode for AVIFileOpen, which then creates
		/// the file, or empties an existing one, for writing.
		/// </summary>
		public const int OF_WRITE	= 0x00000001;
		public const int OF_CREATE	= 0x00001000;
		/// <summary>
		/// A biCompression of 0 marks uncompressed pixel data.
		/// </summary>
		public const int BI_RGB		= 0;
		/// <summary>
		/// Bits for the uiFlags of AVISaveOptions, which add key-frame and data-rate controls to
		/// the dialog.
		/// </summary>
		public const int ICMF_CHOOSE_KEYFRAME = 0x0001;
		public const int ICMF_CHOOSE_DATARATE = 0x0002;

		// FOURCC "vids"
		public static int streamtypeVIDEO = 'v' | ('i' << 8) | ('d' << 16) | ('s' << 24);

		/// <summary>
		/// Four uint fields, 16 bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct RECT
		{
			public uint left;
			public uint top;
			public uint right;
			public uint bottom;
		}

		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct AVISTREAMINFO
		{
			public int fccType;
			public int fccHandler;
			public int dwFlags;
			public int dwCaps;
			public short wPriority;
			public short wLanguage;
			public int dwScale;
			public int dwRate;
			public int dwStart;
			public int dwLength;
			public int dwInitialFrames;
			public int dwSuggestedBufferSize;
			public int dwQuality;
			public int dwSampleSize;
			public RECT rcFrame;
			public int dwEditCount;
			public int dwFormatChangeCount;
			/// <summary>
			/// The stream name as UTF-16 units, held inline in the struct instead of behind a
			/// pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]
			public ushort[] szName;
		}

		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct BITMAPINFOHEADER
		{
			/// <summary>
			/// The header adds up to 40 bytes (five 4-byte fields, two 2-byte fields, then five
			/// more 4-byte fields), and biSize is meant to carry that size.
			/// </summary>
			public int biSize;
			public int biWidth;
			/// <summary>
			/// Under the DIB convention, a positive height means rows are stored bottom-up.
			/// </summary>
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public int biCompression;
			public int biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public int biClrUsed;
			public int biClrImportant;
		}

		/// <summary>
		/// This struct uses the default layout with no Pack, so the IntPtr fields get their natural
		/// alignment.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct AVICOMPRESSOPTIONS
		{
			public uint fccType;
			public uint fccHandler;
			public uint dwKeyFrameEvery;
			public uint dwQuality;
			public uint dwBytesPerSecond;
			public uint dwFlags;
			public IntPtr lpFormat;
			public uint cbFormat;
			public IntPtr lpParms;
			public uint cbParms;
			public uint dwInterleaveEvery;
		}

		/// <summary>
		/// A class copy of AVICOMPRESSOPTIONS. Marshal.PtrToStructure can fill an existing object
		/// only when that object is a formatted class, not a struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class AVICOMPRESSOPTIONS_CLASS
		{
			public uint fccType;
			public uint fccHandler;
			public uint dwKeyFrameEvery;
			public uint dwQuality;
			public uint dwBytesPerSecond;
			public uint dwFlags;
			public IntPtr lpFormat;
			public uint cbFormat;
			public IntPtr lpParms;
			public uint cbParms;
			public uint dwInterleaveEvery;

			/// <summary>
			/// Copies each field into the struct form that AVIMakeCompressedStream takes. The
			/// pointers are copied, but the buffers they point to are not.
			/// </summary>
			public AVICOMPRESSOPTIONS ToStruct()
			{
				AVICOMPRESSOPTIONS opts = new AVICOMPRESSOPTIONS();
				opts.fccType			= fccType;
				opts.fccHandler			= fccHandler;
				opts.dwKeyFrameEvery	= dwKeyFrameEvery;
				opts.dwQuality			= dwQuality;
				opts.dwBytesPerSecond	= dwBytesPerSecond;
				opts.dwFlags			= dwFlags;
				opts.lpFormat			= lpFormat;
				opts.cbFormat			= cbFormat;
				opts.lpParms			= lpParms;
				opts.cbParms			= cbParms;
				opts.dwInterleaveEvery	= dwInterleaveEvery;
				return opts;
			}
		}

		[DllImport("avifil32.dll")]
		public static extern void AVIFileInit();

		[DllImport("avifil32.dll")]
		public static extern void AVIFileExit();

		/// <summary>
		/// ppfile receives the file handle and the return value is an HRESULT, 0 on success.
		/// Passing 0 for pclsidHandler passes a null handler.
		/// </summary>
		[DllImport("avifil32.dll")]
		public static extern int AVIFileOpen(ref int ppfile, string szFile, int uMode, int pclsidHandler);

		[DllImport("avifil32.dll")]
		public static extern int AVIFileCreateStream(int pfile, out IntPtr ppavi, ref AVISTREAMINFO psi);

		[DllImport("avifil32.dll")]
		public static extern int AVIMakeCompressedStream(out IntPtr ppsCompressed, IntPtr psSource, ref AVICOMPRESSOPTIONS lpOptions, int pclsidHandler);

		/// <summary>
		/// cbFormat is the size of the header in bytes.
		/// </summary>
		[DllImport("avifil32.dll")]
		public static extern int AVIStreamSetFormat(IntPtr pavi, int lPos, ref BITMAPINFOHEADER lpFormat, int cbFormat);

		/// <summary>
		/// plSampWritten and plBytesWritten are plain ints, so passing 0 for them passes null
		/// pointers.
		/// </summary>
		[DllImport("avifil32.dll")]
		public static extern int AVIStreamWrite(IntPtr pavi, int lStart, int lSamples, IntPtr lpBuffer, int cbBuffer, int dwFlags, int plSampWritten, int plBytesWritten);

		[DllImport("avifil32.dll")]
		public static extern int AVIStreamRelease(IntPtr pavi);

		[DllImport("avifil32.dll")]
		public static extern int AVIFileRelease(int pfile);

		// The options go by a pointer to their pointer (one stream). Mono doesn't copy a class passed by
		// ref into native memory, so they are copied here, and back.
		public static int AVISaveOptions(IntPtr hwnd, int uiFlags, int nStreams, ref IntPtr ppavi, ref AVICOMPRESSOPTIONS_CLASS plpOptions)
		{
			// The copy lives in unmanaged memory so the native call can read the options and write
			// new ones back.
			IntPtr pOptions = OptionsToNative(plpOptions);
			int nRes = AVISaveOptions(hwnd, uiFlags, nStreams, ref ppavi, ref pOptions);
			// The native call may have changed lpFormat and lpParms, and those changes are copied
			// into plpOptions.
			OptionsFromNative(pOptions, plpOptions);
			return nRes;
		}

		public static int AVISaveOptionsFree(int nStreams, ref AVICOMPRESSOPTIONS_CLASS plpOptions)
		{
			IntPtr pOptions = OptionsToNative(plpOptions);
			// This frees the format and parameter buffers that the dialog allocated and that
			// plpOptions points to.
			int nRes = AVISaveOptionsFree(nStreams, ref pOptions);
			OptionsFromNative(pOptions, plpOptions);
			return nRes;
		}

		private static IntPtr OptionsToNative(AVICOMPRESSOPTIONS_CLASS opts)
		{
			IntPtr pOptions = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVICOMPRESSOPTIONS_CLASS)));
			// fDeleteOld is false because memory fresh from AllocHGlobal is uninitialized, so
			// freeing "old" contents would follow garbage pointers.
			Marshal.StructureToPtr(opts, pOptions, false);
			return pOptions;
		}

		private static void OptionsFromNative(IntPtr pOptions, AVICOMPRESSOPTIONS_CLASS opts)
		{
			Marshal.PtrToStructure(pOptions, opts);
			// pOptions must not be used after this line.
			Marshal.FreeHGlobal(pOptions);
		}

		/// <summary>
		/// These private overloads share the public names, and EntryPoint binds them to the native
		/// functions.
		/// </summary>
		[DllImport("avifil32.dll", EntryPoint="AVISaveOptions")]
		private static extern int AVISaveOptions(IntPtr hwnd, int uiFlags, int nStreams, ref IntPtr ppavi, ref IntPtr plpOptions);

		[DllImport("avifil32.dll", EntryPoint="AVISaveOptionsFree")]
		private static extern int AVISaveOptionsFree(int nStreams, ref IntPtr plpOptions);

		[DllImport("winmm.dll")]
		public static extern int mmioStringToFOURCC(string sz, int uFlags);
	}
}
