/*
 * Tests the program's start-up: the main window with the licence panel of an unregistered author,
 * the settings form creating a data folder whose path survives `FCGlobal.Init`, and opening the
 * main help. They also test the binary file header and keyword checks, size text parsing,
 * component codes and sequence names. Tests that touch forms first call `TestEnv.Init`, which
 * gives them a fresh data folder and the unregistered licence. Modal forms are answered by
 * `OnNextModal` timers, which are registered before the form opens and tick inside its modal loop.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static AltaRex.Tests.TestEnv;

namespace AltaRex.Tests
{
	/// <summary>
	/// The start: the main window, the settings' first run, help, and the rules the files rest on.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void MainMenuShowsLogoAndLicencePanel()
		{
			TestEnv.Init();
			using (FormMainMenu frm = new FormMainMenu())
			{
				frm.Show();
				// Lets the shown form handle its pending messages before its controls are read.
				Application.DoEvents();
				Control.APLicenceInfo info = F<Control.APLicenceInfo>(frm, "ctrlLicenceInfo");
				Assert.True(F<Control.APMainLogo>(frm, "ctrlLogo").Visible);
				// The nickname comes from the licence that `TestEnv.Init` loads from test strings.
				Assert.Equal("Unregistered", F<Control.APLabel>(info, "lblNickName").Text);
				Assert.True(F<Control.APLabel>(info, "lblUnregistred").Visible);
				frm.Close();
			}
		}

		[Fact]
		public void SettingFirstRunMakesDataFolderKeptThroughInit()
		{
			TestEnv.Init();
			// The settings form changes this persisted setting, so the old value is kept and
			// written back in finally.
			string strSavedPath = (string)FCSetting.GetSettingString("DataPath");
			// The "N" format gives 32 hex digits with no hyphens, so each run gets its own folder
			// name.
			string strNew = Path.Combine(Path.GetTempPath(), "altarex-setting-" + Guid.NewGuid().ToString("N"));
			try
			{
				FCGlobal.SetDataPath("");
				using (FormSetting frm = new FormSetting())
				using (TestEnv.AnswerMessageBoxes(DialogResult.OK))
				{
					// An empty path is refused, as a path too short is.
					F<Control.APTextBox>(frm, "edtDataPath").Text = "";
					// While `AnswerMessageBoxes` is active, any message box raised by the
					// validation is answered with OK and does not block the test.
					Assert.False((bool)Call(frm, "ValidateData"));
					// Registered before `ShowDialog`, so it runs once the form is open: it enters
					// the new path and closes the form through the close button's handler.
					TestEnv.OnNextModal(typeof(FormSetting), f =>
					{
						F<Control.APTextBox>(f, "edtDataPath").Text = strNew;
						Call(f, "btnClose_Click", f, EventArgs.Empty);
					});
					frm.ShowDialog();
				}
				// The folder name is passed as the assertion message, so a failure shows which
				// subfolder is missing.
				foreach (string strDir in new string[] { "compo", "movie", "palette", "produced" })
					Assert.True(Directory.Exists(Path.Combine(strNew, strDir)), strDir);

				// Clearing the path and calling `Init` again shows that the path is read back from
				// the setting, with a trailing "/" added.
				FCGlobal.SetDataPath("");
				FCGlobal.Init();
				Assert.Equal(strNew + "/", FCGlobal.GetDataPath());
			}
			finally
			{
				FCSetting.SetSettingString("DataPath", strSavedPath);
			}
		}

		[Fact]
		public void MainHelpOpensFromMainMenu()
		{
			TestEnv.Init();
			using (FormMainMenu frm = new FormMainMenu())
			{
				frm.Show();
				bool bShown = false;
				// `bShown` becomes true only if the help button opens `FormMainHelp` as a modal
				// form.
				TestEnv.OnNextModal(typeof(FormMainHelp), f => { bShown = true; Call(f, "btnClose_Click", f, EventArgs.Empty); });
				Call(frm, "btnHelp_Click", frm, EventArgs.Empty);
				Assert.True(bShown);
				frm.Close();
			}
		}

		/// <summary>
		/// Writes a header, a keyword and the int 42, then copies the bytes into a new stream at
		/// position 0 so a reader starts at the header.
		/// </summary>
		static MemoryStream WriteFile(string strTag, int nVersion, string strKeyWord)
		{
			MemoryStream stm = new MemoryStream();
			CBinaryWriter writer = new CBinaryWriter(stm);
			writer.WriteFileHeader(strTag, nVersion);
			writer.WriteKeyWord(strKeyWord);
			writer.Write(42);
			writer.Flush();
			return new MemoryStream(stm.ToArray());
		}

		[Fact]
		public void BinaryHeaderAndKeyWordsRoundTripAndRefuseMismatches()
		{
			CBinaryReader reader = new CBinaryReader(WriteFile("AnimatedPixelsComponent", 2, "CHKABC"));
			reader.ReadFileHeader("AnimatedPixelsComponent", 2);
			Assert.Equal(2, reader.GetVersion());
			reader.ReadAssertKeyWord("CHKABC", "bad");
			Assert.Equal(42, reader.ReadInt32());

			// A file of version 1 is accepted by a reader that expects version 2, and `GetVersion`
			// reports the file's version, 1.
			reader = new CBinaryReader(WriteFile("AnimatedPixelsComponent", 1, "CHKABC"));
			reader.ReadFileHeader("AnimatedPixelsComponent", 2);
			Assert.Equal(1, reader.GetVersion());

			// A wrong tag throws `CAPException_Load`, while a version newer than expected (3
			// against 2) throws `CAPException_LoadVersion`.
			Assert.Throws<CAPException_Load>(() => new CBinaryReader(WriteFile("AnimatedPixelsMovie", 2, "CHKABC")).ReadFileHeader("AnimatedPixelsComponent", 2));
			Assert.Throws<CAPException_LoadVersion>(() => new CBinaryReader(WriteFile("AnimatedPixelsMovie", 3, "CHKABC")).ReadFileHeader("AnimatedPixelsMovie", 2));
			reader = new CBinaryReader(WriteFile("AnimatedPixelsMovie", 2, "CHKXYZ"));
			reader.ReadFileHeader("AnimatedPixelsMovie", 2);
			// A keyword mismatch throws with the message the caller passed.
			CAPException_Load ex = Assert.Throws<CAPException_Load>(() => reader.ReadAssertKeyWord("CHKABC", "Invalide keyword!"));
			Assert.Equal("Invalide keyword!", ex.Message);
		}

		[Fact]
		public void SizeTextParsesBack()
		{
			SSize sz;
			Assert.True(SSize.Parse(new SSize(320, 48).ToString(), out sz));
			Assert.Equal(320, sz.m_nSizeX);
			Assert.Equal(48, sz.m_nSizeY);
			// A single number with no second dimension does not parse.
			Assert.False(SSize.Parse("320", out sz));
		}

		[Fact]
		public void ComponentCodeIsMadeAndTakenApart()
		{
			string strCode = FCMiscFormat.MakeComponentCode(TestEnv.UNREG_CODE, CComponent.EType.SPRITE, "Walk_2 man");
			string strLic, strName;
			CComponent.EType nType;
			FCMiscFormat.ExtractComponentCode(strCode, out strLic, out nType, out strName);
			Assert.Equal(TestEnv.UNREG_CODE, strLic);
			Assert.Equal(CComponent.EType.SPRITE, nType);
			Assert.Equal("Walk_2 man", strName);
			Assert.Equal(CComponent.EType.SPRITE, FCMiscFormat.GetComponentType(strCode));
			// "#ERASE#" gives type UNKOWN instead of throwing, but `ExtractComponentCode` throws
			// on a string that is not a code.
			Assert.Equal(CComponent.EType.UNKOWN, FCMiscFormat.GetComponentType("#ERASE#"));
			Assert.Throws<CAPException_Load>(() => FCMiscFormat.ExtractComponentCode("nocode", out strLic, out nType, out strName));
		}

		[Fact]
		public void SystemSequenceCodesHaveNames()
		{
			// Codes of system sequences map to display names; any other name is returned
			// unchanged.
			Assert.Equal("Up", FCToText.GetSequenceNameFromCode("$Y$_UP"));
			Assert.Equal("Corner Left-Up Out", FCToText.GetSequenceNameFromCode("$Y$_TILFUPEX"));
			Assert.Equal("my walk", FCToText.GetSequenceNameFromCode("my walk"));
		}
	}
}
