/*
 * Copies a directory tree recursively, creating destination folders as needed and overwriting
 * files that already exist there.
 */
using System;

namespace AltaRex
{
    public class FCFileSystem
    {
        public static void CopyDirectory(string strSrc, string strDst)
        {
            // A trailing "/" is added so file and folder names can be appended directly.
            if (!strDst.EndsWith("/"))
            {
                strDst += "/";
            }
            if (!System.IO.Directory.Exists(strDst))
            {
                System.IO.Directory.CreateDirectory(strDst);
            }
            
            string[] arrStrSrc = System.IO.Directory.GetFileSystemEntries(strSrc);
            foreach (string file in arrStrSrc)
                if (System.IO.Directory.Exists(file))
                    CopyDirectory(file, strDst + System.IO.Path.GetFileName(file));
                else
                    System.IO.File.Copy(file, strDst + System.IO.Path.GetFileName(file), true);
        }
    }
}
