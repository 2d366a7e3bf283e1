/*
 * Stand-in for the avifil32.dll functions that AviFile.Avi declares (and winmm's mmioStringToFOURCC),
 * for Mono off Windows (App.config maps both DLL names to libwinstub.so). Not Video for Windows: it
 * writes an uncompressed AVI (RIFF 'AVI ', one video stream, avih/strh/strf headers, a 'movi' list of
 * '00db' frames and an idx1 index) with the format that AVIStreamSetFormat sets and the frames that
 * AVIStreamWrite hands in; the headers are written when the file is released. AVISaveOptions shows no
 * dialog: it answers OK with no compression ('DIB '), and AVIMakeCompressedStream gives a stream that
 * writes the raw frames. Handles are small integers (1, 2, ...), since callers keep files in an int.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>

#define AVIERR_BADFORMAT	((int)0x80044066)
#define AVIERR_BADHANDLE	((int)0x80044072)
#define AVIERR_FILEOPEN		((int)0x80044073)
#define AVIERR_FILEWRITE	((int)0x80044075)
#define MAX_HANDLE 16
#define HEADER_SIZE (12 + 12 + 8 + 56 + 12 + 8 + 56 + 8 + 40 + 12)

typedef struct { uint32_t left, top, right, bottom; } AVIRECT;
typedef struct {
	uint32_t fccType, fccHandler, dwFlags, dwCaps;
	uint16_t wPriority, wLanguage;
	uint32_t dwScale, dwRate, dwStart, dwLength, dwInitialFrames, dwSuggestedBufferSize, dwQuality,
		dwSampleSize;
	AVIRECT rcFrame;
	uint32_t dwEditCount, dwFormatChangeCount;
	uint16_t szName[64];
} AVISTREAMINFO;
typedef struct {
	uint32_t fccType, fccHandler, dwKeyFrameEvery, dwQuality, dwBytesPerSecond, dwFlags;
	void *lpFormat;
	uint32_t cbFormat;
	void *lpParms;
	uint32_t cbParms, dwInterleaveEvery;
} AVICOMPRESSOPTIONS;

typedef struct {
	FILE *fp;
	int bStream, bFormat, nFrames, nMaxFrame;
	AVISTREAMINFO info;
	uint8_t format[40];
	uint32_t *arrSize;		/* size of each frame, for the index */
} AVIFILEDATA;

static AVIFILEDATA s_files[MAX_HANDLE + 1];
static int s_streams[MAX_HANDLE + 1];	/* stream handle -> file handle, 0 when free */

static void put32(FILE *fp, uint32_t n) { uint8_t b[4] = { n, n >> 8, n >> 16, n >> 24 }; fwrite(b, 1, 4, fp); }
static void put16(FILE *fp, uint16_t n) { uint8_t b[2] = { n, n >> 8 }; fwrite(b, 1, 2, fp); }
static void putcc(FILE *fp, const char *cc) { fwrite(cc, 1, 4, fp); }

static AVIFILEDATA *GetStreamFile(intptr_t pavi)
{
	if (pavi <= 0 || pavi > MAX_HANDLE || s_streams[pavi] == 0)
		return NULL;
	return &s_files[s_streams[pavi]];
}

static int NewStream(int nFile)
{
	for (int i = 1; i <= MAX_HANDLE; i++)
		if (s_streams[i] == 0) { s_streams[i] = nFile; return i; }
	return 0;
}

/* Writes everything in front of the first frame: RIFF, hdrl with avih, strl with strh and strf,
   and the head of the movi list. */
static void WriteHeader(AVIFILEDATA *f, uint32_t nMoviSize, uint32_t nRiffSize)
{
	FILE *fp = f->fp;
	AVISTREAMINFO *si = &f->info;
	uint32_t nWidth = *(int32_t *)(f->format + 4), nHeight = abs(*(int32_t *)(f->format + 8));
	uint32_t nBuffer = *(uint32_t *)(f->format + 20);
	uint32_t nRate = si->dwRate ? si->dwRate : 1, nScale = si->dwScale ? si->dwScale : 1;

	fseek(fp, 0, SEEK_SET);
	putcc(fp, "RIFF"); put32(fp, nRiffSize); putcc(fp, "AVI ");
	putcc(fp, "LIST"); put32(fp, 4 + 8 + 56 + 12 + 8 + 56 + 8 + 40); putcc(fp, "hdrl");
	putcc(fp, "avih"); put32(fp, 56);
	put32(fp, (uint32_t)(1000000.0 * nScale / nRate));	/* dwMicroSecPerFrame */
	put32(fp, (uint32_t)((uint64_t)nBuffer * nRate / nScale));	/* dwMaxBytesPerSec */
	put32(fp, 0);				/* dwPaddingGranularity */
	put32(fp, 0x10);			/* dwFlags: AVIF_HASINDEX */
	put32(fp, f->nFrames);		/* dwTotalFrames */
	put32(fp, 0);				/* dwInitialFrames */
	put32(fp, 1);				/* dwStreams */
	put32(fp, nBuffer);
	put32(fp, nWidth); put32(fp, nHeight);
	put32(fp, 0); put32(fp, 0); put32(fp, 0); put32(fp, 0);
	putcc(fp, "LIST"); put32(fp, 4 + 8 + 56 + 8 + 40); putcc(fp, "strl");
	putcc(fp, "strh"); put32(fp, 56);
	put32(fp, si->fccType); put32(fp, si->fccHandler ? si->fccHandler : 0x20424944 /* 'DIB ' */);
	put32(fp, si->dwFlags); put16(fp, si->wPriority); put16(fp, si->wLanguage);
	put32(fp, si->dwInitialFrames); put32(fp, nScale); put32(fp, nRate); put32(fp, si->dwStart);
	put32(fp, f->nFrames); put32(fp, nBuffer); put32(fp, si->dwQuality); put32(fp, 0);
	put16(fp, si->rcFrame.left); put16(fp, si->rcFrame.top);
	put16(fp, si->rcFrame.right); put16(fp, si->rcFrame.bottom);
	putcc(fp, "strf"); put32(fp, 40); fwrite(f->format, 1, 40, fp);
	putcc(fp, "LIST"); put32(fp, nMoviSize); putcc(fp, "movi");
}

void AVIFileInit(void) {}
void AVIFileExit(void) {}

int AVIFileOpen(int *ppfile, const char *szFile, int uMode, int pclsidHandler)
{
	for (int i = 1; i <= MAX_HANDLE; i++)
	{
		if (s_files[i].fp == NULL)
		{
			memset(&s_files[i], 0, sizeof(AVIFILEDATA));
			s_files[i].fp = fopen(szFile, "w+b");
			if (s_files[i].fp == NULL)
				return AVIERR_FILEOPEN;
			*ppfile = i;
			return 0;
		}
	}
	return AVIERR_FILEOPEN;
}

int AVIFileCreateStream(int pfile, intptr_t *ppavi, const AVISTREAMINFO *psi)
{
	if (pfile <= 0 || pfile > MAX_HANDLE || s_files[pfile].fp == NULL || s_files[pfile].bStream)
		return AVIERR_BADHANDLE;
	s_files[pfile].info = *psi;
	s_files[pfile].bStream = 1;
	*ppavi = NewStream(pfile);
	return *ppavi ? 0 : AVIERR_BADHANDLE;
}

/* The codec dialog: OK, uncompressed. */
int AVISaveOptions(void *hwnd, int uiFlags, int nStreams, intptr_t *ppavi, AVICOMPRESSOPTIONS **plpOptions)
{
	for (int i = 0; i < nStreams; i++)
	{
		plpOptions[i]->fccHandler = 0x20424944;	/* 'DIB ' */
		plpOptions[i]->dwFlags = 0;
		plpOptions[i]->dwQuality = 10000;
	}
	return 1;
}

int AVISaveOptionsFree(int nStreams, AVICOMPRESSOPTIONS **plpOptions)
{
	for (int i = 0; i < nStreams; i++)
	{
		plpOptions[i]->lpFormat = NULL; plpOptions[i]->cbFormat = 0;
		plpOptions[i]->lpParms = NULL; plpOptions[i]->cbParms = 0;
	}
	return 0;
}

int AVIMakeCompressedStream(intptr_t *ppsCompressed, intptr_t psSource, const AVICOMPRESSOPTIONS *lpOptions, int pclsidHandler)
{
	*ppsCompressed = 0;
	if (GetStreamFile(psSource) == NULL)
		return AVIERR_BADHANDLE;
	*ppsCompressed = NewStream(s_streams[psSource]);
	return *ppsCompressed ? 0 : AVIERR_BADHANDLE;
}

int AVIStreamSetFormat(intptr_t pavi, int lPos, const uint8_t *lpFormat, int cbFormat)
{
	AVIFILEDATA *f = GetStreamFile(pavi);
	if (f == NULL)
		return AVIERR_BADHANDLE;
	/* Uncompressed (BI_RGB) 24 or 32 bits, with a 40-byte BITMAPINFOHEADER */
	int16_t nBitCount = *(int16_t *)(lpFormat + 14);
	if (cbFormat != 40 || *(int32_t *)(lpFormat + 16) != 0 || (nBitCount != 24 && nBitCount != 32))
		return AVIERR_BADFORMAT;
	memcpy(f->format, lpFormat, 40);
	f->bFormat = 1;
	return 0;
}

int AVIStreamWrite(intptr_t pavi, int lStart, int lSamples, const void *lpBuffer, int cbBuffer,
	int dwFlags, int plSampWritten, int plBytesWritten)
{
	AVIFILEDATA *f = GetStreamFile(pavi);
	if (f == NULL)
		return AVIERR_BADHANDLE;
	if (!f->bFormat)
		return AVIERR_BADFORMAT;
	if (f->nFrames == 0)
		WriteHeader(f, 0, 0);
	if (f->nFrames == f->nMaxFrame)
	{
		f->nMaxFrame = f->nMaxFrame * 2 + 64;
		f->arrSize = realloc(f->arrSize, f->nMaxFrame * sizeof(uint32_t));
	}
	fseek(f->fp, 0, SEEK_END);
	putcc(f->fp, "00db"); put32(f->fp, cbBuffer);
	if (fwrite(lpBuffer, 1, cbBuffer, f->fp) != (size_t)cbBuffer)
		return AVIERR_FILEWRITE;
	if (cbBuffer & 1)
		fputc(0, f->fp);
	f->arrSize[f->nFrames++] = cbBuffer;
	return 0;
}

int AVIStreamRelease(intptr_t pavi)
{
	if (GetStreamFile(pavi) != NULL)
		s_streams[pavi] = 0;
	return 0;
}

/* Closes the file: the index after the frames, then the headers with the frame count. */
int AVIFileRelease(int pfile)
{
	if (pfile <= 0 || pfile > MAX_HANDLE || s_files[pfile].fp == NULL)
		return 0;
	AVIFILEDATA *f = &s_files[pfile];
	if (f->bFormat)
	{
		if (f->nFrames == 0)
			WriteHeader(f, 0, 0);
		fseek(f->fp, 0, SEEK_END);
		uint32_t nMoviSize = (uint32_t)ftell(f->fp) - (HEADER_SIZE - 4);
		putcc(f->fp, "idx1"); put32(f->fp, f->nFrames * 16);
		for (uint32_t i = 0, nOffset = 4; i < (uint32_t)f->nFrames; i++)
		{
			putcc(f->fp, "00db"); put32(f->fp, 0x10 /* AVIIF_KEYFRAME */);
			put32(f->fp, nOffset); put32(f->fp, f->arrSize[i]);
			nOffset += 8 + ((f->arrSize[i] + 1) & ~1u);
		}
		uint32_t nRiffSize = (uint32_t)ftell(f->fp) - 8;
		WriteHeader(f, nMoviSize, nRiffSize);
	}
	fclose(f->fp);
	free(f->arrSize);
	memset(f, 0, sizeof(AVIFILEDATA));
	for (int i = 1; i <= MAX_HANDLE; i++)
		if (s_streams[i] == pfile)
			s_streams[i] = 0;
	return 0;
}

/* winmm: four characters, padded with spaces; MMIO_TOUPPER (0x10) makes them upper case. */
int mmioStringToFOURCC(const char *sz, int uFlags)
{
	uint32_t n = 0;
	for (int i = 0, bEnd = 0; i < 4; i++)
	{
		int c = (bEnd || sz[i] == 0) ? (bEnd = 1, ' ') : (unsigned char)sz[i];
		if (uFlags & 0x10)
			c = toupper(c);
		n |= (uint32_t)c << (8 * i);
	}
	return (int)n;
}
