using System;
using System.IO;
using System.Collections.Specialized;

namespace AltaRex.web
{
    public class FCNetUpload
    {
		/// <summary>
		/// Returns false on any exception, which has already been reported; the server's reply text
		/// is not checked.
		/// </summary>
		public static bool UploadFile(string strName, string strEMail, string strBody, string strUploadFileName, 
			byte[] arrUploadBuf)
		{
			NameValueCollection nvcFormEMail = new NameValueCollection();
			nvcFormEMail.Add("action", "send");
			nvcFormEMail.Add("from_name", strName);
			nvcFormEMail.Add("from_email", strEMail);
			nvcFormEMail.Add("subject", "!Upload Component from AltaRexs");
			nvcFormEMail.Add("body", strBody);
			try
			{
				UploadFileEx(strUploadFileName, arrUploadBuf, 
					FCGlobal.GetWebBaseAddress() + FCGlobal.GetWebUploadPage(),
					"attachment", "binary/octet-stream", nvcFormEMail, "POST");
				return true;
			}
			catch(Exception e)
			{
				FCReportCrash.ReportCrash(e);
			}
			return false;
		}

		/// <summary>
		/// Envoi d'un fichier sur le serveur
		/// </summary>
		/// <param name="strUploadFile">Nom du fichier dont le Path est à enlever (ex: "c:\\dev\\test.txt" -> "test.txt" envoyé sur le serveur</param>
		/// <param name="arrUploadBuff">Buffeur de fichier</param>
		/// <param name="strUrl">The actual URI that points to the ASP,ASPNET script or application that will handle the request.</param>
		/// <param name="strInputName">The form variable name for the file upload.</param>
		/// <param name="strContentType">The content type of the Upload file.</param>
		/// <param name="nvcInput">The collection of Namevalue pairs that represent all the values to be posted to the resulting page.</param>
		/// <param name="strMethod">GET sends the values in the query string, POST sends them in the form body; the request itself is always a POST.</param>
		public static string UploadFileEx(string strUploadFile, byte[] arrUploadBuff, string strUrl,
			string strInputName, string strContentType,
			NameValueCollection nvcInput, string strMethod)
		{
			// Defaults keep the part header well formed when a caller passes null or empty values.
			if (strInputName == null || strInputName.Length == 0)
				strInputName = "file";
 
			if (strContentType == null || strContentType.Length == 0)
				strContentType = "application/octet-stream";
 
			// Build the querystring for a GET submission method
			System.Text.StringBuilder sb = null;
			if (strMethod == "GET")
			{
				sb = new System.Text.StringBuilder();
				if (nvcInput != null)
				{
					foreach (string strKey in nvcInput.Keys)
					{
						// URLEncode the values... note this won't handle the filename
						sb.Append(strKey + "=" + System.Web.HttpUtility.UrlEncode(nvcInput.Get(strKey)) + "&");
					}
				}
			}
 
			// Create the Http request
			System.Uri uri = new System.Uri(strUrl + ((sb != null) ? "?" + sb.ToString() : ""));
			// The boundary comes from the clock ticks in hex, for example
			// "----------8d1f3a2b4c5e6f7"; it only has to be absent from the body.
			string strBoundary = "----------" + System.DateTime.Now.Ticks.ToString("x");
			System.Net.HttpWebRequest webrequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
			webrequest.ContentType = "multipart/form-data; boundary=" + strBoundary;
			webrequest.Method = "POST";
 
			// Build up the post message header
			sb = new System.Text.StringBuilder();
			if (strMethod == "POST" && nvcInput != null)
			{
				foreach (string strKey in nvcInput.Keys)
				{
					// Each field becomes one multipart part ending in CRLF, placed before the file
					// part.
					sb.Append("--" + strBoundary + "\r\nContent-Disposition: form-data; name=\"");
					sb.Append(strKey);
					sb.Append("\"\r\n\r\n");
					// Values are HTML encoded, so the server receives, for example, "&amp;" for
					// "&".
					sb.Append(System.Web.HttpUtility.HtmlEncode(nvcInput.Get(strKey)));
					sb.Append("\r\n");
				}
			}
			sb.Append("--");
			sb.Append(strBoundary);
			sb.Append("\r\n");
			sb.Append("Content-Disposition: form-data; name=\"");
			sb.Append(strInputName);
			sb.Append("\"; filename=\"");
			// Only the file name is sent, never the local folder, for example "c:\dev\test.apc"
			// becomes "test.apc".
			sb.Append(Path.GetFileName(strUploadFile));
			sb.Append("\"");
			sb.Append("\r\n");
			sb.Append("Content-Type: ");
			sb.Append(strContentType);
			sb.Append("\r\n");
			sb.Append("\r\n");
			
			// Convert the message header to a byte buffer
			byte[] arrHeaderBuf = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
			// The closing boundary starts with CRLF, ending the file bytes, and ends with "--" to
			// mark the last part.
			byte[] arrEndBoundaryBuf = System.Text.Encoding.ASCII.GetBytes("\r\n--" + strBoundary + "--\r\n");
			
			// Set the http request Content Length
			long contentLength = arrHeaderBuf.Length + arrUploadBuff.Length + arrEndBoundaryBuf.Length;
			webrequest.ContentLength = contentLength;

			// Get the request stream and write the post message content to it
			System.IO.Stream rs = webrequest.GetRequestStream();
			try
			{
				rs.Write(arrHeaderBuf, 0, arrHeaderBuf.Length);
				rs.Write(arrUploadBuff, 0, arrUploadBuff.Length);
				rs.Write(arrEndBoundaryBuf, 0, arrEndBoundaryBuf.Length);
				rs.Flush();
			}
			finally
			{
				rs.Close();
			}
			
			// Get the httpresponse and return the contentbody
			string strResponse;
			System.Net.WebResponse wresp = webrequest.GetResponse();
			try
			{
				System.IO.Stream s = wresp.GetResponseStream();
				System.IO.StreamReader sr = new System.IO.StreamReader(s);
				try
				{
					strResponse = sr.ReadToEnd();
				}
				finally
				{
					sr.Close();
					s.Close();
				}
			}
			finally
			{
				wresp.Close();
			}
			return strResponse; // Server return
		}
    }
}
