/*
 * Saves a palette to a file named from a user-entered code, or loads one back, inside the palette
 * directory. The constructor's flag chooses the save or load layout by hiding the unused button.
 * On Load the list box is filled with the code of every .app file found there. Selecting an entry
 * copies its code into the code box, and both buttons and a double-click work from that box. Codes
 * map to file names by turning spaces into underscores and adding ".app", and the list turns names
 * back the other way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AltaRex.Control;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormPaletteSaveLoad.
	/// </summary>
	public class FormPaletteSaveLoad : CBaseForm
	{
		private AltaRex.Control.APLabel		lblTitle;
		private AltaRex.Control.APLabel lblFileName;
		private AltaRex.Control.APButtonText btnClose;
		private AltaRex.Control.APButtonText btnLoad;
		private AltaRex.Control.APButtonText btnSave;
		private AltaRex.Control.APListBox lstPalette;
		private AltaRex.Control.APTextBox edtPaletteCode;

		/// <summary>
		/// Palette written by a save, or overwritten by CopyFrom after a load; the parameterless
		/// constructor leaves it null.
		/// </summary>
		private CCompoPalette	m_compoPalette;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Applies no layout, so both action buttons stay visible and the title keeps its designer
		/// text.
		/// </summary>
		public FormPaletteSaveLoad()
		{
			m_compoPalette = null;
			InitializeComponent();
			InitializeComponentCustom();
		}

		public FormPaletteSaveLoad( CCompoPalette compoPal, bool bSave )
		{
			m_compoPalette = compoPal;
			InitializeComponent();
			InitializeComponentCustom();

			if ( bSave==true )
				SetLayoutSave();
			else
				SetLayoutLoad();
		}

		private void SetLayoutSave()
		{
			this.lblTitle.Text = "Save Palette";
			btnLoad.Visible = false;
		}

		/// <summary>
		/// The code box is disabled, so in load mode a code can only come from a list selection.
		/// </summary>
		private void SetLayoutLoad()
		{
			this.lblTitle.Text = "Load Palette";
			edtPaletteCode.Enabled = false;
			btnSave.Visible = false;
		}


		/// <summary>
		/// Each file's code serves as both the item key and its single column text. Files for which
		/// GetPaletteCode returns null are left out of the list.
		/// </summary>
		private void MakePaletteListBox()
		{
			string[]	astrFiles;
			astrFiles = System.IO.Directory.GetFiles( FCGlobal.GetPaletteDirectory(), "*.app" );
			lstPalette.ClearContent();
			for( int i=0 ; i<astrFiles.Length ; i++ )
			{
				string	strFileName = astrFiles[i];

				string	strPaletteCode = GetPaletteCode(strFileName);
				if( strPaletteCode!=null )
				{
					lstPalette.AddItem( strPaletteCode, new string[] { strPaletteCode } );
				}
			}
		}


		/// <summary>
		/// For example, the code "MY PAL" maps to the palette directory followed by "MY_PAL.app".
		/// </summary>
		private string GetPaletteFileName( string strPaletteCode )
		{
			return FCGlobal.GetPaletteDirectory() + strPaletteCode.Replace( " ", "_" ) + ".app";
		}

		/// <summary>
		/// Reverses GetPaletteFileName. Tracing "x/MY_PAL.app" (length 12): nIdx is 1, Substring(2,
		/// 12-2-4) gives "MY_PAL", and the Replace gives "MY PAL". A name with no "/" after its
		/// first character also returns null.
		/// </summary>
		private string GetPaletteCode( string strFileName )
		{
			if( strFileName==null )
				return null;

			int	nIdx = strFileName.LastIndexOf( "/" );
			if( nIdx>0 && strFileName.Length>=6 && strFileName.EndsWith( ".app" )==true )
			{
				// remove the path, put spaces back and remove the extention
				return strFileName.Substring( nIdx+1, strFileName.Length-(nIdx+1)-4 ).Replace("_", " ");
			}
			// not an .app, return null
			return null;
		}


		/// <summary>
		/// FileMode.Create overwrites any file with the same code. The header name and version 2
		/// written here must match what LoadPalette checks. Any exception is reported and shown,
		/// and false is returned.
		/// </summary>
		private bool SavePalette( string strPaletteCode, CCompoPalette compoPal )
		{
			System.IO.FileStream		fs = null;
			try
			{
				string			strFullFileName = GetPaletteFileName( strPaletteCode );

				fs = new System.IO.FileStream( strFullFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write );

				CBinaryWriter	writer = new CBinaryWriter( fs );
				writer.WriteFileHeader( "AnimatedPixelsPalette", 2 );

				compoPal.Save( writer );

				writer.Close();
				fs.Close();

				return true;
			}
			catch( Exception e )
			{
				FCReportCrash.ReportCrash( e );
				MessageBox.Show( this, "Error saving palette.\r\n"+e.ToString(), "Save Palette", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
			finally
			{
				if( fs!=null )
					fs.Close();
			}

		}

		/// <summary>
		/// A new palette is read into the out value, which is set to null on any exception, so
		/// callers must check the return value before using it.
		/// </summary>
		private bool LoadPalette( string strPaletteCode, out CCompoPalette compoPal )
		{
			System.IO.FileStream		fs = null;
			try
			{
				string			strFullFileName = GetPaletteFileName( strPaletteCode );

				fs = new System.IO.FileStream( strFullFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read );

				CBinaryReader	reader = new CBinaryReader( fs );

				reader.ReadFileHeader( "AnimatedPixelsPalette", 2 );

				compoPal = new CCompoPalette();
				compoPal.Load( reader );

				reader.Close();
				fs.Close();

				return true;
			}
			catch( Exception e )
			{
				FCReportCrash.ReportCrash( e );
				MessageBox.Show( this, "Error loading palette.\r\n"+e.ToString(), "Load Palette", MessageBoxButtons.OK, MessageBoxIcon.Error );
				compoPal = null;
				return false;
			}
			finally
			{
				if( fs!=null )
					fs.Close();
			}

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Must follow InitializeComponent, which creates lstPalette; the only column is as wide as
		/// the list.
		/// </summary>
		private void InitializeComponentCustom()
		{
			lstPalette.InitializeScroll();
			lstPalette.DefineNewCol( "Existing palette", lstPalette.Width );
			
			lstPalette.ItemSelectionChanged += new EventHandler( this.OnListPaletteItemSelectionChanged );
			lstPalette.ItemDoubleClicked += new EventHandler( this.OnListPaletteItemDblClicked );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new AltaRex.Control.APLabel();
			this.lblFileName = new AltaRex.Control.APLabel();
			this.edtPaletteCode = new AltaRex.Control.APTextBox();
			this.btnClose = new AltaRex.Control.APButtonText();
			this.btnLoad = new AltaRex.Control.APButtonText();
			this.btnSave = new AltaRex.Control.APButtonText();
			this.lstPalette = new AltaRex.Control.APListBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeTitle;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(272, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "xxx title...";
			// 
			// lblFileName
			// 
			this.lblFileName.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblFileName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblFileName.Location = new System.Drawing.Point(8, 48);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(96, 14);
			this.lblFileName.TabIndex = 1;
			this.lblFileName.Text = "Palette Code :";
			// 
			// edtPaletteCode
			// 
			this.edtPaletteCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPaletteCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.edtPaletteCode.Location = new System.Drawing.Point(112, 40);
			this.edtPaletteCode.MaxLength = 20;
			this.edtPaletteCode.Name = "edtPaletteCode";
			this.edtPaletteCode.Size = new System.Drawing.Size(168, 20);
			this.edtPaletteCode.TabIndex = 2;
			this.edtPaletteCode.Text = "";
			this.edtPaletteCode.TextFilter = AltaRex.Control.APTextBox.EFilter.KEYCODE_ONLY;
			// 
			// btnClose
			// 
			this.btnClose.BorderSize = 4;
			this.btnClose.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnClose.Location = new System.Drawing.Point(208, 224);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 32);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Cancel";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.BorderSize = 4;
			this.btnLoad.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnLoad.Location = new System.Drawing.Point(64, 224);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(136, 32);
			this.btnLoad.TabIndex = 5;
			this.btnLoad.Text = "Load Palette";
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// btnSave
			// 
			this.btnSave.BorderSize = 4;
			this.btnSave.FontSize = CRuntimeFont.EFontSize.SizeLarge;
			this.btnSave.Location = new System.Drawing.Point(48, 224);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(136, 32);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "Save Palette";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// lstPalette
			// 
			this.lstPalette.BackColor = System.Drawing.Color.DarkBlue;
			this.lstPalette.Location = new System.Drawing.Point(8, 72);
			this.lstPalette.Name = "lstPalette";
			this.lstPalette.Size = new System.Drawing.Size(256, 144);
			this.lstPalette.TabIndex = 3;
			// 
			// FormPaletteSaveLoad
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(294, 268);
			this.Controls.Add(this.lstPalette);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.edtPaletteCode);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.lblTitle);
			this.Name = "FormPaletteSaveLoad";
			this.Text = "Palette File";
			this.Load += new System.EventHandler(this.FormPaletteSaveLoad_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FormPaletteSaveLoad_Load(object sender, System.EventArgs e)
		{
			MakePaletteListBox();
		}

		/// <summary>
		/// Acts as whichever action button is visible, using the code currently in the text box.
		/// </summary>
		private void OnListPaletteItemDblClicked(object sender, System.EventArgs e)
		{
			if( btnLoad.Visible==true )
			{
				btnLoad_Click( sender, e );
			}
			else if( btnSave.Visible==true )
			{
				btnSave_Click( sender, e );
			}

		}		
		/// <summary>
		/// Keys are the codes added in MakePaletteListBox, so the cast to string holds.
		/// </summary>
		private void OnListPaletteItemSelectionChanged(object sender, System.EventArgs e)
		{
			if( lstPalette.IsSelectedKey()==true )
			{
				string strPaletteCode = (string)lstPalette.GetSelectedKey();
				edtPaletteCode.Text = strPaletteCode;
			}
		}

		/// <summary>
		/// The dialog closes only when the save succeeds; on failure SavePalette has already shown
		/// the error and the form stays open.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string	strPaletteCode = edtPaletteCode.Text;
			if( strPaletteCode!=null && strPaletteCode.Length>0 )
			{
				if( SavePalette( strPaletteCode, m_compoPalette )==true )
				{
					Close();
				}
			}
			else
			{
				MessageBox.Show( this, "You must enter a Palette code to save!","Save Palette", MessageBoxButtons.OK , MessageBoxIcon.Warning );
			}
		}

		/// <summary>
		/// The file is read into a separate palette first, so m_compoPalette is changed only after
		/// a complete, successful load.
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			CCompoPalette	compoPal = null;

			string	strPaletteCode = edtPaletteCode.Text;
			if( strPaletteCode!=null && strPaletteCode.Length>0 )
			{
				if( LoadPalette( strPaletteCode, out compoPal )==true )
				{
					m_compoPalette.CopyFrom( compoPal );
					Close();
				}
			}
			else
			{
				MessageBox.Show( this, "You must select a Palette code to load!","Load Palette", MessageBoxButtons.OK , MessageBoxIcon.Warning );
			}
		}
		
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
