/*
 * Reads and writes strings as fixed-width UTF-8 fields padded with spaces, and copies a file to a
 * backup next to it.
 */
using System;
using System.Text;
using System.IO;

namespace AltaRex
{
    public class FCIOHelper
    {
       public static string ReadStringFixe(Stream stream, int nSize)
       {
           byte[] buf = new byte[nSize];
           stream.Read(buf, 0, buf.Length);
           // TrimEnd removes the padding, and also any trailing whitespace that was part of the
           // value.
           return Encoding.UTF8.GetString(buf).TrimEnd();
       }

       public static void WriteStringFixe(string strValue, int nSize, Stream stream)
       {
           byte[] buf = Encoding.UTF8.GetBytes(MakeFixeString(strValue, nSize));
           stream.Write(buf, 0, buf.Length);
       }

       private static string MakeFixeString(string str, int nSize)
       {
           // Padding and truncation count characters, so the written byte count equals nSize only
           // when every character encodes as one UTF-8 byte.
           if (str.Length < nSize)
           {
               return str + new String(' ', nSize - str.Length);
           }
           else if( str.Length > nSize)
           {
               return str.Substring(0, nSize);
           }
           return str;
       }

       //----------------------------------------------------------------------
       public static bool BackupFile(string strFileName)
       {
           // "data.xml" is copied to "data.xml.bck", replacing any older backup; any exception
           // gives false.
           string strFileNameBck = MakeBackupFileName(strFileName);
           try
           {
               System.IO.File.Copy(strFileName, strFileNameBck, true);
               return true;
           }
           catch (Exception)
           {
               return false;
           }
       }

       private static string MakeBackupFileName(string strFileName)
       {
           return strFileName + ".bck";
       }

    }
}
