/*
 * Tests the web component bank from both sides. `MakeBank` builds a bank folder from saved
 * components with `CWebCompoManager`, and `Bank` serves it with a local Python script and points
 * `WebBaseAddress` at it. `FormCompoWeb` and `FormCompoWebUpload` are then driven while shown
 * modally. Every interaction runs in timer callbacks (`When`, `OnNextModal`) that tick inside
 * `ShowDialog`'s message loop. `Guard` passes any exception to `Fail`, which keeps the first one
 * and closes all forms, and `Run` rethrows it once `ShowDialog` returns. The last test checks the
 * version comparison on its own.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using AltaRex.Control;
using AltaRex.web;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The web component bank: FormCompoWeb downloads and FormCompoWebUpload uploads through
	/// the stand-in server stubs/webbank/webbank.py, started on a free local port and pointed at by the
	/// setting WebBaseAddress.
	/// </summary>
	public class WebBankTests
	{
		/// <summary>
		/// The first exception raised in a UI callback; `Run` clears it before showing a form and
		/// throws it afterwards.
		/// </summary>
		private static Exception s_error;

		[Fact]
		public void DownloadListsPreviewsAndFetchesIntoCompo()
		{
			// `MakeBank` calls `Init` itself. The second `Init` switches to an empty data folder
			// while the bank folder path stays valid, so both bank entries have no local copy and
			// are listed as NEW.
			string strWeb = MakeBank(null, "Tree", "Rock");
			TestEnv.Init();
			string strTree = FCGlobal.GetCompoDirectory() + CComponent.GetCompoFileName(TestEnv.UNREG_CODE, "Tree");
			string[][] rows = null;
			Color colPreview = Color.Empty;
			string strMsg = null;

			using (new Bank(strWeb))
			{
				FormCompoWeb frm = new FormCompoWeb();
				APListBox lst = Ctrl<APListBox>(frm, "lstBoxCompo");
				PictureBox img = Ctrl<PictureBox>(frm, "imgCompoPreview");
				// The list fills in the background. Once it has two rows, Tree is selected, and
				// once its preview loads, the pixel at (1, 1), which `SaveCompo` painted red, is
				// read.
				When(() => Rows(lst).Length == 2, () =>
				{
					rows = Rows(lst);
					lst.SetSelectedKey(Key(lst, "Tree"));
					When(() => img.Image != null, () =>
					{
						colPreview = ((Bitmap)img.Image).GetPixel(1, 1);
						// Registered before the double-click so the message box that the download
						// raises is read and closed.
						TestEnv.OnNextModal(MsgBox, mb => { strMsg = MsgText(mb); mb.Close(); });
						lst.ItemDoubleClicked(lst, EventArgs.Empty);
						frm.Close();
					});
				});
				Run(frm);
			}

			// `Names` sorts the rows, so the check does not depend on list order; the last column
			// holds the status.
			Assert.Equal(new string[] { "Rock:NEW", "Tree:NEW" }, Names(rows));
			Assert.Equal(Color.FromArgb(255, 255, 0, 0), colPreview);
			Assert.Equal("Component downloaded successfully!", strMsg);
			// The downloaded file must be byte-identical to the bank's copy.
			Assert.Equal(File.ReadAllBytes(strWeb + "compo/" + Path.GetFileName(strTree)), File.ReadAllBytes(strTree));

			// FormCompoLoad opens it.
			FormCompoLoad load = new FormCompoLoad(true, CComponent.EType.UNKOWN);
			TestEnv.OnNextModal(typeof(FormCompoLoad), f => Guard(() =>
			{
				APListBox lstLoad = Ctrl<APListBox>(f, "lstBoxCompo");
				lstLoad.SetSelectedKey(Key(lstLoad, "Tree"));
				lstLoad.ItemDoubleClicked(lstLoad, EventArgs.Empty);
			}));
			// Double-clicking the item closes the load form with OK.
			Assert.Equal(DialogResult.OK, Run(load));
			Assert.Equal("Tree", load.GetCompoSelected().GetInfo().GetName());
			Assert.Equal(Color.FromArgb(255, 0, 0), Red(load.GetCompoSelected()));
		}

		[Fact]
		public void UploadSendsFieldsAndExactFile()
		{
			// The bank folder lives inside this test's data folder and starts empty; the server
			// stores each upload under it.
			string strData = TestEnv.Init();
			string strFile = SaveCompo("Tree");
			string strWeb = strData + "bank/";
			bool bNotice = false, bPreview = false;
			string strMsg = null;
			Directory.CreateDirectory(strWeb);

			using (new Bank(strWeb))
			{
				FormCompoWebUpload frm = new FormCompoWebUpload();
				TestEnv.OnNextModal(typeof(FormCompoWebUpload), f => Guard(() =>
				{
					APListBox lst = Ctrl<APListBox>(f, "lstBoxCompo");
					lst.SetSelectedKey(Key(lst, "Tree"));
					Handler(f, "btnPreview_Click");
					// Read right after the preview click, while the preview is open.
					bPreview = FormImagePreview.IsPreviewOpen();
					TestEnv.OnNextModal(typeof(FormCompoWebUploadInfo), info => Guard(() =>
					{
						// The notice label is visible because the licence is the unregistered one.
						bNotice = Ctrl<APLabel>(info, "lblUnregist").Visible;
						Ctrl<APTextBox>(info, "edtName").Text = "Pix & Co";
						Ctrl<APTextBox>(info, "edtEMail").Text = "author@example.org";
						Handler(info, "btnAccept_Click");
					}));
					TestEnv.OnNextModal(MsgBox, mb => { strMsg = MsgText(mb); mb.Close(); });
					lst.ItemDoubleClicked(lst, EventArgs.Empty);
					f.Close();
				}));
				Run(frm);
			}

			Assert.True(bPreview);
			Assert.True(bNotice);
			Assert.StartsWith("Your component have been uploaded successfully!", strMsg);
			// The first upload goes to "0001". Each posted field is written to its own file under
			// fields/, and each file is written under files/.
			string strUp = strWeb + "upload/0001/";
			Assert.Equal("send", File.ReadAllText(strUp + "fields/action"));
			Assert.Equal("Pix &amp; Co", File.ReadAllText(strUp + "fields/from_name"));	// HTML-encoded by the client
			Assert.Equal("author@example.org", File.ReadAllText(strUp + "fields/from_email"));
			Assert.Equal("!Upload Component from AltaRexs", File.ReadAllText(strUp + "fields/subject"));
			Assert.Equal("Upload from AltaRexs : Licence Code [" + TestEnv.UNREG_CODE + "]", File.ReadAllText(strUp + "fields/body"));
			Assert.Equal(File.ReadAllBytes(strFile), File.ReadAllBytes(strUp + "files/" + Path.GetFileName(strFile)));
		}

		[Fact]
		public void DownloadWithoutServerReportsFailure()
		{
			TestEnv.Init();
			string strMsg = null;
			// Binding port 0 lets the system pick a free port; stopping the listener at once
			// leaves nothing listening there.
			TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
			tcp.Start();
			int nPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			tcp.Stop();
			FormCompoWeb frm = new FormCompoWeb();

			// An address starting with "http:" makes `Bank` start no server; it only sets the
			// setting.
			using (new Bank("http://127.0.0.1:" + nPort + "/"))
			{
				APLabel lbl = Ctrl<APLabel>(frm, "lblListBoxStatus");
				TestEnv.OnNextModal(MsgBox, mb => { strMsg = MsgText(mb); mb.Close(); });
				// Closes only after the error box was read and the status label shows the empty
				// list.
				When(() => strMsg != null && lbl.Text.StartsWith("No new"), () => frm.Close());
				Run(frm);
			}

			Assert.Equal("Error on downloading xml compo file!", strMsg);
			Assert.Empty(Rows(Ctrl<APListBox>(frm, "lstBoxCompo")));
		}

		[Fact]
		public void ListShowsOnlyNewOrNewerAndWarnsWhenOutdated()
		{
			// Local copies: "Same" as in the bank, "Newer" older than the bank's, "Older" newer than it.
			string strWeb = MakeBank(compo =>
			{
				// `alter` changes only the loaded copy handed to the bank, after its file was
				// saved, so the local file keeps its own date. The bank copy of Newer is then
				// later than the local one, and that of Older is earlier.
				if (compo.GetInfo().GetName() == "Newer")
					compo.GetInfo().SetLastModify("2999-12-31");
				if (compo.GetInfo().GetName() == "Older")
					compo.GetInfo().SetLastModify("2000-01-01");
			}, "Same", "Newer", "Older", "Fresh");
			// Without a local copy, Fresh counts as new.
			File.Delete(FCGlobal.GetCompoDirectory() + CComponent.GetCompoFileName(TestEnv.UNREG_CODE, "Fresh"));
			Version ver = new Version(FCVersion.GetVersion());
			// Raises the program version announced in the bank's XML to the next major version and
			// rezips it, so the client sees an outdated program.
			string strXml = File.ReadAllText(strWeb + "compo.xml").Replace("appver=\"" + FCVersion.GetVersion() + "\"", "appver=\"" + (ver.Major + 1) + ".0\"");
			File.WriteAllBytes(strWeb + "compo.zip", FCZip.ZipArray(System.Text.Encoding.UTF8.GetBytes(strXml)));
			string[][] rows = null;
			string strMsg = null;

			using (new Bank(strWeb))
			{
				FormCompoWeb frm = new FormCompoWeb();
				// The rows are read when the message box appears, by which time the list has been
				// filled.
				TestEnv.OnNextModal(MsgBox, mb => { rows = Rows(Ctrl<APListBox>(frm, "lstBoxCompo")); strMsg = MsgText(mb); mb.Close(); });
				When(() => strMsg != null, () => frm.Close());
				Run(frm);
			}

			// Same (equal dates) and Older (bank copy earlier) are left out.
			Assert.Equal(new string[] { "Fresh:NEW", "Newer:updated" }, Names(rows));
			Assert.StartsWith("A new version of AltaRexs is ready for download", strMsg);
		}

		[Fact]
		public void BankVersionNewerThanProgramIsOutdated()
		{
			Version v = new Version(FCVersion.GetVersion());

			// The same version is not outdated, but a higher major or a revision higher by 10 is.
			// Leading zeros compare as numbers, so "01.02…" equals "1.2…". A lower major is not
			// outdated even with minor 99, and empty or non-numeric text counts as not outdated.
			Assert.False(FCVersion.IsOutdatedVersion(FCVersion.GetVersion()));
			Assert.True(FCVersion.IsOutdatedVersion((v.Major + 1).ToString()));
			Assert.True(FCVersion.IsOutdatedVersion(v.Major + "." + v.Minor + "." + v.Build + "." + (v.Revision + 10)));
			Assert.False(FCVersion.IsOutdatedVersion("0" + v.Major + ".0" + v.Minor + ".0" + v.Build + ".0" + v.Revision));
			if (v.Major > 0)
				Assert.False(FCVersion.IsOutdatedVersion((v.Major - 1) + ".99"));
			Assert.False(FCVersion.IsOutdatedVersion(""));
			Assert.False(FCVersion.IsOutdatedVersion("next"));
		}

		#region helpers

		/// <summary>The server stand-in on a free local port (or only the address), set as WebBaseAddress.</summary>
		private sealed class Bank : IDisposable
		{
			private readonly Process m_proc;
			/// <summary>
			/// Read when the object is built, so `Dispose` can restore it.
			/// </summary>
			private readonly string m_strOld = (string)FCSetting.GetSettingString("WebBaseAddress");

			public Bank(string strFolderOrAddress)
			{
				string strAddress = strFolderOrAddress;
				if (!strAddress.StartsWith("http:"))
				{
					string strDir = Path.GetDirectoryName(typeof(WebBankTests).Assembly.Location);
					// Walks up from the test assembly's folder until the script is found.
					while (!File.Exists(strDir + "/stubs/webbank/webbank.py"))
						strDir = Path.GetDirectoryName(strDir);
					// Port 0 lets the script choose a port. `ReadLine` waits for its first output
					// line, whose last word is taken as the address.
					ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + strDir + "/stubs/webbank/webbank.py\" 0 \"" + strFolderOrAddress + "\"");
					psi.UseShellExecute = false;
					psi.RedirectStandardOutput = true;
					m_proc = Process.Start(psi);
					string strLine = m_proc.StandardOutput.ReadLine();
					strAddress = strLine.Substring(strLine.LastIndexOf(' ') + 1);
				}
				FCSetting.SetSettingString("WebBaseAddress", strAddress);
			}

			public void Dispose()
			{
				FCSetting.SetSettingString("WebBaseAddress", m_strOld);
				if (m_proc != null)
				{
					// The server is stopped and waited for, so the next test can start its own.
					m_proc.Kill();
					m_proc.WaitForExit();
				}
			}
		}

		/// <summary>Saves flat 8x8 components with one red pixel, as the component editor makes and saves them.</summary>
		private static string SaveCompo(string strName)
		{
			// A FLAT 8x8 component with one "$Y$_UNI" animation of one image, whose pixel (1, 1)
			// is set to solid red. The method returns the saved file's full path.
			CComponent compo = CComponent.CreateNew(CComponent.EType.FLAT, strName, "a " + strName, "misc", new Size(8, 8));
			CCompoDataFlat data = (CCompoDataFlat)compo.GetData();
			data.GetImgSeq().AddAnim("$Y$_UNI");
			data.GetImgSeq().GetAnim("$Y$_UNI").AddEmptyImage();
			data.GetImgAnimUni().GetImage(0).SetPixel(1, 1, 255, 0, 0, CAPColor.EFLAG.SOLID);
			compo.SaveToFile(FCGlobal.GetCompoDirectory());
			return FCGlobal.GetCompoDirectory() + compo.GetCompoFileName();
		}

		/// <summary>A bank made by CWebCompoManager from saved components; returns its folder.</summary>
		private static string MakeBank(Action<CComponent> alter, params string[] astrName)
		{
			TestEnv.Init();
			// The local web preview and compo folders are created before the manager writes into
			// them.
			Directory.CreateDirectory(FCGlobal.GetWebLocalPreviewDirectoy());
			Directory.CreateDirectory(FCGlobal.GetWebLocalCompoDirectoy());
			CWebCompoManager mng = new CWebCompoManager();
			foreach (string strName in astrName)
			{
				CComponent compo = CComponent.Load(SaveCompo(strName), false);
				if (alter != null)
					alter(compo);
				mng.AddFromCompo(compo);
			}
			mng.GenerateLocalWeb();
			return FCGlobal.GetWebLocalDirectory();
		}

		private static Color Red(CComponent compo)
		{
			CAPColor col;
			((CCompoDataFlat)compo.GetData()).GetImgAnimUni().GetImage(0).GetPixel(1, 1, out col);
			// Alpha is dropped; `FromArgb(r, g, b)` makes an opaque colour.
			return Color.FromArgb(col.r, col.g, col.b);
		}

		private static T Ctrl<T>(System.Windows.Forms.Control parent, string strName) where T : System.Windows.Forms.Control
		{
			// Searches all nested controls and takes the first match; no match makes the indexing
			// throw.
			return (T)parent.Controls.Find(strName, true)[0];
		}

		private static void Handler(object obj, string strName)
		{
			Call(obj, strName, obj, EventArgs.Empty);
		}

		private static string MsgText(Form mb)
		{
			// Reads the text from a private field of the framework's message box form.
			return (string)MsgBox.GetField("msgbox_text", BF).GetValue(mb);
		}

		/// <summary>The list box's rows: its items' keys and texts.</summary>
		private static object[] Items(APListBox lst)
		{
			return ((ArrayList)typeof(APListBox).GetField("m_lstItem", BF).GetValue(lst)).ToArray();
		}

		private static string[][] Rows(APListBox lst)
		{
			// Each item's `m_arrValue` holds its column texts, with the name first.
			return Array.ConvertAll(Items(lst), item => (string[])item.GetType().GetField("m_arrValue").GetValue(item));
		}

		private static object Key(APListBox lst, string strName)
		{
			object[] items = Items(lst);
			// A name that is not listed gives -1, and indexing `items` with it throws.
			int i = Array.FindIndex(Rows(lst), row => row[0] == strName);
			return items[i].GetType().GetField("m_objKey").GetValue(items[i]);
		}

		private static string[] Names(string[][] rows)
		{
			// Each row becomes "name:status", and ordinal sorting makes the order independent of
			// culture.
			string[] astr = Array.ConvertAll(rows, row => row[0] + ":" + row[row.Length - 1]);
			Array.Sort(astr, StringComparer.Ordinal);
			return astr;
		}

		/// <summary>Shows the form modally; an error in a handler, or a minute gone, closes every form and fails.</summary>
		private static DialogResult Run(Form frm)
		{
			s_error = null;
			System.Windows.Forms.Timer dog = new System.Windows.Forms.Timer();
			// A one-minute watchdog: if the form is never answered, `Fail` closes everything and
			// records a timeout.
			dog.Interval = 60000;
			dog.Tick += delegate { dog.Stop(); Fail(new TimeoutException("the form was not answered")); };
			dog.Start();
			DialogResult res = frm.ShowDialog();
			dog.Dispose();
			if (s_error != null)
				throw new Exception("failed inside the form", s_error);
			return res;
		}

		private static void Fail(Exception e)
		{
			if (s_error == null)
				s_error = e;
			// `OpenForms` is copied first because closing forms changes it. Closing from the last
			// entry backwards closes the most recently opened forms, such as nested dialogs,
			// first.
			Form[] forms = new Form[Application.OpenForms.Count];
			((ICollection)Application.OpenForms).CopyTo(forms, 0);
			for (int i = forms.Length - 1; i >= 0; i--)
				forms[i].Close();
		}

		private static void Guard(Action act)
		{
			try { act(); }
			catch (Exception e) { Fail(e); }
		}

		/// <summary>Runs act on the UI thread once cond holds.</summary>
		private static void When(Func<bool> cond, Action act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Guard(() =>
				{
					// Once the timer is stopped, `Enabled` is false, so a tick that still arrives
					// while `act` runs does nothing.
					if (!timer.Enabled || !cond())
						return;
					timer.Stop();
					timer.Dispose();
					act();
				});
			};
			timer.Start();
		}

		#endregion
	}
}
