/*
 * Compresses and decompresses byte arrays in memory with SharpZipLib's Deflater and Inflater. The
 * uint-array versions go through FCUnsafe's byte conversion.
 */
using System;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using System.IO;

namespace AltaRex
{
    public class FCZip
    {
        public static byte[] ZipArray(byte[] bufIn)
        {
            Deflater deflater = new Deflater();
            // The starting capacity is only a guess; the stream grows as needed.
            MemoryStream memStreamOut = new MemoryStream(bufIn.Length/4);

            byte[] bufOut = new byte[1024];
            deflater.SetInput(bufIn);
            // Finish marks the end of input, so IsFinished becomes true once the last output has
            // been drained in 1 KB chunks.
            deflater.Finish();
            while (!deflater.IsFinished)
            {
                int nBytes = deflater.Deflate(bufOut , 0 , bufOut.Length);
                memStreamOut.Write(bufOut , 0 , nBytes);
            }

            return memStreamOut.ToArray();
        }

        public static byte[] UnzipArray(byte[] bufIn)
        {
            Inflater inflater = new Inflater();
            MemoryStream memStreamOut = new MemoryStream(bufIn.Length*4);

            byte[] bufOut = new byte[1024];
            inflater.SetInput(bufIn);
            while (!inflater.IsFinished)
            {
                int nBytes = inflater.Inflate(bufOut, 0, bufOut.Length);
                // Zero output while the inflater still needs input or a dictionary means the data
                // ended early; without this check the loop would never end.
                if (nBytes == 0 && (inflater.IsNeedingInput || inflater.IsNeedingDictionary))
                    throw new SharpZipBaseException("Unexpected end of compressed data");
                memStreamOut.Write(bufOut, 0, nBytes);
            }

            return memStreamOut.ToArray();
        }

        public static UInt32[] UnzipArrayToUInt(byte[] bufIn)
        {
            // A uint array zipped by ZipArray(UInt32[]) comes back at the same length, because its
            // byte count is a multiple of four.
            byte[] bufTemp = FCZip.UnzipArray(bufIn);
            UInt32[] bufOut = FCUnsafe.ByteToUInt(bufTemp);

            return bufOut;
        }

        public static byte[] ZipArray(UInt32[] bufIn)
        {
            byte[] bufTemp = FCUnsafe.UIntToByte(bufIn);
            return ZipArray(bufTemp);
        }
    }
}
