/*
 * Appends a plain-text report of an exception, with its type, message, source and full stack
 * trace, to crash.log in the application's base directory. ReportCrash swallows any error raised
 * while writing, so logging a crash never throws.
 */
namespace AltaRex
{
	using System;
	using System.IO;
	using System.Text;


	public class FCReportCrash
	{
		public static void ReportCrash(System.Exception ex)
		{
			try
			{
				ReportCrashInner(ex);
			}
			catch {}
		}

		private static void ReportCrashInner(System.Exception ex)
		{
			StringBuilder	builder = new StringBuilder(1024);

			// A null exception writes nothing.
			if(ex == null)
				return;
		
			builder.Append("Date/Time:" + DateTime.Now.ToString() + "\r\n");
			builder.Append("Source in: " + ex.Source + "\r\n");
			builder.Append("Target: " + ex.TargetSite + "\r\n");
			builder.Append("Error Type: "+ex.GetType().ToString() + "\r\n");
			builder.Append("Error Message: "+ex.Message + "\r\n");
			builder.Append("Error Source: "+ex.Source + "\r\n\r\n");
			builder.Append("Error Stack Trace======================================================:\r\n");
			builder.Append(ex.ToString() + "\r\n\r\n");
			builder.Append("=======================================================================:\r\n");
			builder.Append("=======================================================================:\r\n");
			builder.Append("=======================================================================:\r\n\r\n");

			string		strFileName = AppDomain.CurrentDomain.BaseDirectory + "/crash.log";
			// Opened in append mode, so each crash adds a block after earlier ones rather than
			// overwriting the file.
			StreamWriter	writer = new StreamWriter(strFileName, true);

			writer.WriteLine(builder.ToString());
			writer.Flush();
			writer.Close();
			writer = null;
		}
	}
}
