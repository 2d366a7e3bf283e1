/*
 * Lists the components on the web site that are missing locally or newer than the local copy, and
 * downloads the chosen one into the local component folder. On load, m_threadTask runs
 * Task_LoadWebCompoList to fill m_compoMng. Its end callback then queues MakeWebCompoList onto the
 * form's UI thread, which compares each web entry with the local headers and fills the list box.
 * Selecting an item shows its details; if the CWebCompo has no cached preview bitmap yet, a
 * preview download is queued whose end callback refreshes the view. The Download button writes the
 * component file and removes the item from the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using AltaRex.web;
using AltaRex.Control;

namespace AltaRex {

	/// <summary>
	/// Download components from the web 
	/// </summary>
	public class FormCompoWeb : AltaRex.CBaseForm {

		//*** controls
		private APLabel lblListBoxStatus;						// message instead of listbox (loading, no modif)
		/// <summary>
		/// Shows image size and, when non-zero, sequence and frame counts, as built by
		/// MakeImgInfoText.
		/// </summary>
		private APLabel lblImgInfo;								// information on preview image of selected component 
		/// <summary>
		/// Shown in place of imgCompoPreview while the selected component has no preview bitmap
		/// yet.
		/// </summary>
		private APLabel lblImgCompoStatus;						// message to tell user that we are loading the preview
		private APComponentInfo ctrlCompoInfo;		// information on the selected component
		private System.Windows.Forms.PictureBox	imgCompoPreview;// image preview of the selected component
		private APButtonText btnDownload;					// download component?
		private APButtonText btnClose;						// close

		/// <summary>
		/// Each row's key is its CWebCompo object, which GetSelectedKey returns for the detail view
		/// and for downloading.
		/// </summary>
		private APListBox lstBoxCompo;				// the list box of components

		//*** vars

		CWebCompoManager m_compoMng;			// the manager for the components on the web site
		/// <summary>
		/// Runs the list and preview downloads; it is started in FormCompoWeb_Load and stopped in
		/// FormCompoWeb_Closing.
		/// </summary>
		CThreadPoolTask	 m_threadTask;			// to download in the background

		private System.ComponentModel.Container components = null;

		public FormCompoWeb() {
			m_compoMng  = new CWebCompoManager();
			m_threadTask= new CThreadPoolTask();

			InitializeComponent();
			InitializeComponentCustom();
		}

		/// <summary>
		/// Downloads the component list, clears m_compoMng and refills it from the XML. On a parse
		/// or download failure it queues ShowLoadListError through BeginInvoke, so the message box
		/// opens on the form's thread.
		/// </summary>
		private void Task_LoadWebCompoList(object obj) {
			XmlDocument	xmlDocCompo;

			lock (this) {
				if (FCNetDownload.DownloadXml(FCGlobal.GetWebDirectory()+"compo.zip", true, out  xmlDocCompo)) {
					try	{
						// load the manager
						m_compoMng.ClearList();
						m_compoMng.AddFromXml(xmlDocCompo);
					} catch (Exception e) {
						FCReportCrash.ReportCrash(e);
						base.BeginInvoke(new WaitCallback(ShowLoadListError), new object[] { "Error on parsing xml compo file!" });
						return;
					}
				} else {
					base.BeginInvoke(new WaitCallback(ShowLoadListError), new object[] { "Error on downloading xml compo file!" });
					return;
				}
			}
		}

		/// <summary>
		/// Has the WaitCallback signature so BeginInvoke can pass the error text in as obj.
		/// </summary>
		private void ShowLoadListError(object obj) {
			MessageBox.Show(this,
				(string)obj, 
				"Download Web Compo List", 
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// BeginInvoke runs MakeWebCompoList on the form's UI thread, where the list box and labels
		/// can be changed; the single null argument is ignored.
		/// </summary>
		private void TaskEnd_LoadWebCompoList(Object obj) {
			object[] param = new object[1];

			param[0] = null;		// set the first one
			base.BeginInvoke( new WaitCallback(MakeWebCompoList), param);
		}

		/// <summary>
		/// Caches the downloaded bitmap on the CWebCompo itself, so later selections of the same
		/// component show it without downloading again.
		/// </summary>
		private void Task_LoadImagePreview(object obj) {
			CWebCompo	webCompo;
			Bitmap		bmpPreview;

			if (obj == null || !(obj is CWebCompo))
				return;
			webCompo = (CWebCompo)obj;

			// try to get the file
			if (FCNetDownload.DownloadImage(webCompo.GetWebBmpPreviewFileName(), out bmpPreview)) {
				// we got it, set in the cwebcompo
				webCompo.m_bmpPreview = bmpPreview;
			}
		}

		/// <summary>
		/// Refreshes only when a bitmap arrived. The refresh shows whatever is selected when it
		/// runs, so if the user has moved on, the bitmap simply stays cached for later.
		/// </summary>
		private void TaskEnd_LoadImagePreview(Object obj) {
			CWebCompo	webCompo;
			object[]	param;

			// check if we got something
			if (obj == null || !(obj is CWebCompo))
				return;
			webCompo = (CWebCompo)obj;

			// got it?
			if (webCompo.m_bmpPreview != null) {
				// make a new thing
				param = new object[1];
				param[0] = null;
				base.BeginInvoke( new WaitCallback(this.RefreshCompoView), param);
			}
		}

		/// <summary>
		/// Builds a table from component code to local header for every .apc file in the component
		/// folder. Files whose header fails to load are skipped; when two files share a code, only
		/// the first one returned by GetFiles is kept.
		/// </summary>
		private Hashtable LoadCompoExistList() {
			Hashtable	hashCompoExist;		// the hash table to return
			string[]	tabCompoFileName;	// the .apc array of headers
			string		strCompoFileName;	// to handle the tab
			CComponent	compoHeader;		// the header of the current compo file

			// get files
			tabCompoFileName = Directory.GetFiles(FCGlobal.GetCompoDirectory(), "*.apc");
			if (tabCompoFileName == null)
				return null;
			
			hashCompoExist = new Hashtable();

			for (int i = 0 ; i < tabCompoFileName.Length ; i++) {
				// get all header and store in the hash.
				strCompoFileName = tabCompoFileName[i];

				compoHeader = LoadCompoExistHeader(strCompoFileName);
				if (compoHeader != null && !hashCompoExist.ContainsKey(compoHeader.GetCode()))
					hashCompoExist.Add(compoHeader.GetCode(), compoHeader);
			}

			return hashCompoExist;
		}

		/// <summary>
		/// A crash report and a null return let one unreadable file be skipped instead of aborting
		/// the whole scan.
		/// </summary>
		private CComponent LoadCompoExistHeader(string strFileName) {
			try {
				return CComponent.Load(strFileName, true);
			} catch (Exception e) {
				// shuttup
				FCReportCrash.ReportCrash(e);
				return null;
			}
		}

		/// <summary>
		/// Rebuilds the list from scratch each time it runs, adding only web components that
		/// GetModifCode marks as new or updated. The row's last column reads "NEW" for code 1 and
		/// "updated" for code 2.
		/// </summary>
		private void MakeWebCompoList(object obj) {
			CWebCompo		webCompo;		// compo from the web
			int				nbCompo;		// number of compo to display
			Hashtable		hashCompoBase;	// code to local compo header for modif check
			CComponent		compoHeader;	// header of the local one
			int				modif;			// type of modif

			nbCompo = 0;

			// create a hash of local compo files if not created
			hashCompoBase = LoadCompoExistList();

			lstBoxCompo.ClearContent();

			for (int i = 0 ; i < m_compoMng.GetWebCompoCount() ; i++) {
				webCompo = m_compoMng.GetWebCompo(i);	// get the compo

				// check if it exist and if there are a modif
				compoHeader = hashCompoBase.ContainsKey(webCompo.m_strCode) ? (CComponent)hashCompoBase[webCompo.m_strCode] : null;
				modif = GetModifCode(webCompo, compoHeader);
				if (modif != 0) {
					// show it as an option
					
					lstBoxCompo.AddItem(webCompo, 
						new string[] {
										 webCompo.m_info.GetName(),
										 FCToText.CompoTypeToText(webCompo.m_info.GetTypeCompo()),
										 webCompo.m_info.GetCategory(),
										 webCompo.m_licence.GetNickName(),
										 modif == 1 ? "NEW" : "updated"
									 }
						);
					nbCompo++;
				}
			}

			// When nothing qualifies, the status label replaces the list box and shows why it is
			// empty.
			if (nbCompo == 0) {
				lblListBoxStatus.Text	 = "No new component available for web download!";
				lblListBoxStatus.Visible = true;
				lstBoxCompo.Visible = false;
			} else {
				lblListBoxStatus.Visible = false;
				lstBoxCompo.Visible = true;
			}

			// Checks the application version reported by the downloaded list after the list is
			// shown, and warns the user without blocking the download.
			if (FCVersion.IsOutdatedVersion(m_compoMng.GetAppVersion())) {
				MessageBox.Show(this,
					"A new version of AltaRexs is ready for download on the web site.\r\n"
					+"It is strongly recommended that you install the last version before downloading any new component.",
					"Web Component Download",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			Invalidate();
		}

		/// <summary>
		/// Returns 1 when there is no local copy, 2 when the local last-modified value is earlier
		/// than the web one, and 0 otherwise. For example, a local copy with the same or a later
		/// date than the web entry gives 0, so the component is not listed.
		/// </summary>
		private int GetModifCode(CWebCompo webCompo, CComponent compoHeader) {
			// try to get the compo base
			if (compoHeader == null) {
				return 1;	// no base = new
			}

			if (compoHeader.GetInfo().GetLastModif().CompareTo(webCompo.m_info.GetLastModif()) < 0) {
				// current date is older, web one is newer
				return 2;
			}
		
			// nothing
			return 0;
		}

		/// <summary>
		/// The obj argument is unused; the WaitCallback signature lets BeginInvoke call this from
		/// TaskEnd_LoadImagePreview, and the selection handler calls it directly.
		/// </summary>
		private void RefreshCompoView(object obj) {
			if (lstBoxCompo.GetSelectedKey() != null) {
				CWebCompo	webCompo;

				webCompo = (CWebCompo)lstBoxCompo.GetSelectedKey();

				SetCompoView(webCompo);
				Invalidate();
			} else {
				SetCompoView(null);
				Invalidate();
			}
		}

		/// <summary>
		/// A null argument hides the info control, the preview and both labels. Otherwise the
		/// preview shows at once if cached; if not, the loading label shows and a preview download
		/// is queued on m_threadTask.
		/// </summary>
		private void SetCompoView(CWebCompo webCompo) {
			if (webCompo != null) {
				// show it
				ctrlCompoInfo.SetData(webCompo.m_info, webCompo.m_licence);
				ctrlCompoInfo.Visible = true;

				lblImgInfo.Text		= MakeImgInfoText(webCompo);
				lblImgInfo.Visible	= true;

				if (webCompo.m_bmpPreview != null) {
					lblImgCompoStatus.Visible	= false;
					imgCompoPreview.Visible		= true;

					imgCompoPreview.Image	= webCompo.m_bmpPreview;	// the image
				} else {
					lblImgCompoStatus.Visible	= true;
					imgCompoPreview.Visible		= false;

					imgCompoPreview.Image	= null;	// the image

					// need to download the preview
					m_threadTask.SetNextTaskOverwrite(new WaitCallback(Task_LoadImagePreview), webCompo, new WaitCallback(TaskEnd_LoadImagePreview));
				}
			} else {
				ctrlCompoInfo.SetData(null, null);
				ctrlCompoInfo.Visible = false;

				imgCompoPreview.Image	= null;			// the image
				imgCompoPreview.Visible	= false;		// the image
				lblImgCompoStatus.Visible = false;		// the status

				lblImgInfo.Visible	= false;
			}
		}

		/// <summary>
		/// For example, a 32x48 image with sequence count 0 and frame count 4 gives "Img. sz :
		/// (32,48) \r\nFrame : 4"; zero counts are left out.
		/// </summary>
		private string MakeImgInfoText(CWebCompo webCompo) {
			return "Img. sz : (" + webCompo.m_szImg.m_nSizeX + "," + webCompo.m_szImg.m_nSizeY + ")"
				+ (webCompo.m_nSequenceNb == 0 ? "" : " \r\nSeq.  : " + webCompo.m_nSequenceNb)
				+ (webCompo.m_nFrameNb    == 0 ? "" : " \r\nFrame : " + webCompo.m_nFrameNb);
		}

		/// <summary>
		/// FileMode.Create truncates an existing local file, so an update replaces it. The finally
		/// block closes the stream even after the early return true. Any failure shows a message
		/// and returns false.
		/// </summary>
		private bool DownloadWebCompo(CWebCompo webCompo) {
			byte[]		tabBufLoaded;
			FileStream	fsOut= null;

			// try to download
			if (FCNetDownload.DownloadFile(webCompo.GetWebCompoFileName(), out tabBufLoaded)) {
				// write it
				try {
					fsOut = new FileStream(webCompo.GetCompoFileName(), FileMode.Create, FileAccess.Write);
					fsOut.Write(tabBufLoaded, 0, tabBufLoaded.Length);
					return true;
				} catch (Exception e) {
					FCReportCrash.ReportCrash(e);
					MessageBox.Show(this, "Writing component exception : "+e.ToString(), "Web Component Download", MessageBoxButtons.OK, MessageBoxIcon.Error);

				} finally {
					if (fsOut != null)
						fsOut.Close();
				}
			} else {
				MessageBox.Show(this, "Error downloading component from the web!", "Web Component Download", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		protected override void Dispose( bool disposing ) {
			if( disposing )	{
				if (components != null)	{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		/// Initializes components added in the visual designer
		private void InitializeComponentCustom() {

			//*** list box
			lstBoxCompo.InitializeScroll();

			string[] defaultTableColumn = 
				{
					"Component's Name",
					"Type",
					"Category",
					"Author Nick",
					"modif"
				};
			
			lstBoxCompo.DefineNewCol(defaultTableColumn[0],270);
			lstBoxCompo.DefineNewCol(defaultTableColumn[1],140);
			lstBoxCompo.DefineNewCol(defaultTableColumn[2],110);
			lstBoxCompo.DefineNewCol(defaultTableColumn[3],150);
			lstBoxCompo.DefineNewCol(defaultTableColumn[4],60);

			lstBoxCompo.ItemDoubleClicked		+= new System.EventHandler(OnListCompoItemDblClicked);
			lstBoxCompo.ItemSelectionChanged	+= new System.EventHandler(OnListCompoItemSelectionChanged);
		}

		/// <summary>
		/// The list box starts hidden behind lblListBoxStatus with its loading text;
		/// MakeWebCompoList later swaps their visibility.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new APButtonText();
			this.lstBoxCompo = new APListBox();
			this.lblListBoxStatus = new APLabel();
			this.ctrlCompoInfo = new APComponentInfo();
			this.lblImgInfo = new APLabel();
			this.lblImgCompoStatus = new APLabel();
			this.imgCompoPreview = new System.Windows.Forms.PictureBox();
			this.btnDownload = new APButtonText();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(704, 520);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 32);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lstBoxCompo
			// 
			this.lstBoxCompo.BackColor = System.Drawing.Color.DarkBlue;
			this.lstBoxCompo.Location = new System.Drawing.Point(8, 32);
			this.lstBoxCompo.Name = "lstBoxCompo";
			this.lstBoxCompo.Size = new System.Drawing.Size(752, 344);
			this.lstBoxCompo.TabIndex = 0;
			this.lstBoxCompo.Visible = false;
			// 
			// lblListBoxStatus
			// 
			this.lblListBoxStatus.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblListBoxStatus.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblListBoxStatus.Location = new System.Drawing.Point(16, 40);
			this.lblListBoxStatus.Name = "lblListBoxStatus";
			this.lblListBoxStatus.Size = new System.Drawing.Size(536, 23);
			this.lblListBoxStatus.TabIndex = 1;
			this.lblListBoxStatus.Text = "Loading component list from web...";
			// 
			// ctrlCompoInfo
			// 
			this.ctrlCompoInfo.Location = new System.Drawing.Point(96, 384);
			this.ctrlCompoInfo.Name = "ctrlCompoInfo";
			this.ctrlCompoInfo.Size = new System.Drawing.Size(608, 136);
			this.ctrlCompoInfo.TabIndex = 4;
			// 
			// lblImgInfo
			// 
			this.lblImgInfo.FontSize = CRuntimeFont.EFontSize.SizeSmall;
			this.lblImgInfo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImgInfo.Location = new System.Drawing.Point(8, 480);
			this.lblImgInfo.Name = "lblImgInfo";
			this.lblImgInfo.Size = new System.Drawing.Size(80, 48);
			this.lblImgInfo.TabIndex = 3;
			this.lblImgInfo.Text = "xxx";
			// 
			// lblImgCompoStatus
			// 
			this.lblImgCompoStatus.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblImgCompoStatus.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblImgCompoStatus.Location = new System.Drawing.Point(8, 400);
			this.lblImgCompoStatus.Name = "lblImgCompoStatus";
			this.lblImgCompoStatus.Size = new System.Drawing.Size(72, 24);
			this.lblImgCompoStatus.TabIndex = 2;
			this.lblImgCompoStatus.Text = "Loading preview..";
			// 
			// imgCompoPreview
			// 
			this.imgCompoPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.imgCompoPreview.Location = new System.Drawing.Point(8, 392);
			this.imgCompoPreview.Name = "imgCompoPreview";
			this.imgCompoPreview.Size = new System.Drawing.Size(80, 80);
			this.imgCompoPreview.TabIndex = 7;
			this.imgCompoPreview.TabStop = false;
			// 
			// btnDownload
			// 
			this.btnDownload.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnDownload.Location = new System.Drawing.Point(592, 520);
			this.btnDownload.Name = "btnDownload";
			this.btnDownload.Size = new System.Drawing.Size(104, 32);
			this.btnDownload.TabIndex = 5;
			this.btnDownload.Text = "Download";
			this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
			// 
			// FormCompoWeb
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 558);
			this.Controls.Add(this.btnDownload);
			this.Controls.Add(this.lblImgCompoStatus);
			this.Controls.Add(this.lblImgInfo);
			this.Controls.Add(this.ctrlCompoInfo);
			this.Controls.Add(this.lblListBoxStatus);
			this.Controls.Add(this.lstBoxCompo);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.imgCompoPreview);
			this.Name = "FormCompoWeb";
			this.Text = "Download from Web";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCompoWeb_Closing);
			this.Load += new System.EventHandler(this.FormCompoWeb_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region form event

		/// <summary>
		/// Clears the detail panel before the list exists, then starts the worker and queues the
		/// list download.
		/// </summary>
		private void FormCompoWeb_Load(object sender, System.EventArgs e)
		{
			SetCompoView(null);

			// start task
			m_threadTask.StartThread();
			m_threadTask.SetNextTaskOverwrite(new WaitCallback(Task_LoadWebCompoList), null, new WaitCallback(TaskEnd_LoadWebCompoList));
		}

		private void FormCompoWeb_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// kill thread
			m_threadTask.StopThread();
		}

		#endregion

		#region list events

		/// <summary>
		/// A double-click goes down the same path as the Download button, including the overwrite
		/// confirmation.
		/// </summary>
		private void OnListCompoItemDblClicked(object sender, System.EventArgs e) {
			btnDownload_Click(sender, e);
		}

		private void OnListCompoItemSelectionChanged(object sender, System.EventArgs e) {
			RefreshCompoView(null);
		}
		#endregion

		#region button events

		/// <summary>
		/// Asks for confirmation only when a local file with that name already exists, since that
		/// download replaces it. On success the row is removed, so the same component can't be
		/// downloaded twice from this list.
		/// </summary>
		private void btnDownload_Click(object sender, System.EventArgs e) {
			if (lstBoxCompo.GetSelectedKey() != null) {
				CWebCompo webCompo = (CWebCompo)lstBoxCompo.GetSelectedKey();

				if (File.Exists(webCompo.GetCompoFileName()) && MessageBox.Show(this,
					"Are you sure you want to update with the new version of this component?\r\nThis can affect movie behavior.", "Web Component Download",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) {
					return;
				}

                if (DownloadWebCompo(webCompo)) {
                    lstBoxCompo.RemoveItem(webCompo);
                    MessageBox.Show(this,
                        "Component downloaded successfully!",
                        "Web Component Download",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            } else {
				MessageBox.Show(this,
					"You must select an item from the list!",
					"Web Component Download",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e) {
			Close();
		}
		#endregion
	}
}
