/*
 * Starts the application: loads settings, then the licence, then runs the main menu form, logging
 * any escaping exception to a crash file and showing an error box.
 */
using System;
using System.Windows.Forms;


namespace AltaRex
{
	public class main
	{
		private main()
		{
		}

		[STAThread]
		static void Main() 
		{
			try
			{
				Application.EnableVisualStyles();
				LaunchApp();
			}
			catch(Exception ex)
			{
				FCReportCrash.ReportCrash(ex);
				MessageBox.Show("SYSTEM CRASH!\r\n Please reports this crash to the administrator. Crash details have been stored into a log file (crash.log). Send the log file by email to support@compobank.example.\r\nThank you for your cooperation.", "Animated Pixel - SYSTEM CRASH", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static void LaunchApp()
		{
			FCGlobal.Init();
			// Runs after FCGlobal.Init because the licence file path is built from the data path
			// it sets.
			CLicenceManager.InitLicenceManager();
			Application.Run(new FormMainMenu());
		}
	}
}
