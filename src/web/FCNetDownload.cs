/*
 * Downloads data from addresses relative to FCGlobal.GetWebBaseAddress and returns it as bytes,
 * unzipped bytes, text, XML or a bitmap. Each method builds on another: DownloadXml calls
 * DownloadText, which calls DownloadFileZipped or DownloadFile, and DownloadFileZipped calls
 * DownloadFile and then FCZip.UnzipArray. Each method sends the exceptions it catches to
 * FCReportCrash.ReportCrash and returns false.
 */
using System;
using System.Text;
using System.Net;
using System.Drawing;
using System.Xml;
using System.IO;

namespace AltaRex.web
{
    public class FCNetDownload
    {
        public static bool DownloadFile(string strAddress, out byte[] bufResult)
        {
            WebClient wc = new WebClient();
            // WebClient resolves a relative strAddress against this base address.
            wc.BaseAddress = FCGlobal.GetWebBaseAddress();

            byte[] buf;
            bufResult = null;

            // Only WebException is caught here; other exceptions reach the caller.
            try
            {
                buf = wc.DownloadData(strAddress);
                bufResult = buf;
            }
            catch (WebException ex)
            {
                FCReportCrash.ReportCrash(ex);
                return false;
            }
            return true;
        }

        public static bool DownloadFileZipped(string strAddress, out byte[] bufResult)
        {
            byte[] buf;
            bufResult = null;
            if (DownloadFile(strAddress, out buf))
            {
                try
                {
                    // Expects data in the form FCZip.ZipArray produces.
                    byte[] bufZipped = FCZip.UnzipArray(buf);
                    bufResult = bufZipped;
                }
                catch (Exception ex)
                {
                    FCReportCrash.ReportCrash(ex);
                    return false;
                }    
            }
            else
            {
                return false;
            }
            return true;
        }


        public static bool DownloadText(string strAddress, bool bZipped, out string strText)
        {
            strText = null;
            byte[] buf;
            bool bSuccess;
            if (bZipped)
            {
                bSuccess = DownloadFileZipped(strAddress, out buf);
            }
            else
            {
                bSuccess = DownloadFile(strAddress, out buf);
            }
            if (bSuccess)
            {
                try
                {
                    strText = System.Text.Encoding.UTF8.GetString(buf);
                }
                catch (Exception ex)
                {
                    FCReportCrash.ReportCrash(ex);
                    return false;
                }     
            }
            else
            {
                return false;
            }
            return true;
        }

        public static bool DownloadXml(string strAddress, bool bZipped, out XmlDocument xmlDoc)
        {
            xmlDoc = null;
            String strText;
            if (DownloadText(strAddress, bZipped, out strText))
            {
                try
                {
                    // If LoadXml fails, xmlDoc still holds this new document, so only the return
                    // value signals the failure.
                    xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strText);
                }
                catch (Exception ex)
                {
                    FCReportCrash.ReportCrash(ex);
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        public static bool DownloadImage(string strAddress, out Bitmap bmp)
        {
            bmp = null;
            byte[] buf;
            if (DownloadFile(strAddress, out buf))
            {
                MemoryStream memStream = null;
                try
                {
                    // On success the stream stays open, because a GDI+ Bitmap built from a stream
                    // needs that stream for its whole lifetime; the finally block closes it only
                    // when no bitmap was made.
                    memStream = new MemoryStream(buf, false);
                    bmp = new Bitmap(memStream);
                    return true;
                }
                catch (Exception ex)
                {
                    FCReportCrash.ReportCrash(ex);
                    return false;
                }
                finally
                {
                    if (memStream != null && bmp == null)
                    {
                        memStream.Close();
                    }
                }
            }
            return false;
        }
    }
}
