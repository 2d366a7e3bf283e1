/*
 * Copies raw bytes between pinned arrays, and turns uint arrays into bytes and back in the
 * machine's native byte order.
 */
namespace AltaRex
{
    public class FCUnsafe
    {
        /// <summary>
        /// Copies count / 8 eight-byte words, then count % 8 single bytes: 13 bytes take one word
        /// move and five byte moves.
        /// </summary>
        unsafe private static void MemCpy(byte* ptrSrc, byte* ptrDst, long count)
        {
            byte* pSrc = ptrSrc;
            byte* pDst = ptrDst;

            long lLoop = 0;
            while (lLoop < (count / 8))
            {
                *((long*)pDst) = *((long*)pSrc);
                lLoop++;
                pSrc += 8;
                pDst += 8;
            }

            long lLoop2 = 0;
            while (lLoop2 < (count % 8))
            {
            	*pDst = *pSrc;
	            lLoop2++;
    	        pSrc++;
        	    pDst++;
            }
        }

        /// <summary>
        /// count is not checked against either array's length; callers must keep it within both.
        /// </summary>
        unsafe public static void MemCpy(byte[] arrSrc, byte[] arrDst, long count)
        {
            fixed (byte* pSrc = &arrSrc[0], pDst = &arrDst[0])
            {
                MemCpy(pSrc, pDst, count);
            }
        }

        unsafe public static void MemCpy(byte[] arrSrc, int iSrcIndex, byte[] arrDst, int iDstIndex, long count)
        {
            fixed (byte* pSrc = &arrSrc[iSrcIndex], pDst = &arrDst[iDstIndex])
            {
                MemCpy(pSrc, pDst, count);
            }
        }

        /// <summary>
        /// Each uint becomes four bytes.
        /// </summary>
        unsafe public static byte[] UIntToByte(uint[] arrSrc)
        {
            byte[] arrDst = new byte[arrSrc.Length*4];
            fixed (uint* pSrc = arrSrc)
            {
                fixed (byte* pDst = arrDst)
                {
                    MemCpy((byte*)pSrc, pDst, arrDst.LongLength);
                }
            }

            return arrDst;
        }

        unsafe public static uint[] ByteToUInt(byte[] arrSrc)
        {
            // The length rounds up: 6 bytes give 2 uints, and the last two bytes of the second
            // uint stay zero.
            uint[] arrDst = new uint[(arrSrc.Length / 4) + (((arrSrc.Length % 4) > 0) ? 1:0)];
            fixed (byte* pSrc = arrSrc)
            {
                fixed (uint* pDst = arrDst)
                {
                    MemCpy(pSrc, (byte*)pDst, arrSrc.Length);
                }
            }

            return arrDst;
        }
    }
}
