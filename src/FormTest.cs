/*
 * A developer test bench in which each button exercises one subsystem on its own: unsafe byte/uint
 * conversion, array compression, isometric projection, the pixel progress bar, AVI export and
 * animated GIF export. Results show up as message boxes, debug assertions, or files written to the
 * working directory. KeyPreview routes key presses to the form first, and the progress animation
 * that a button starts is stopped when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using AltaRex.Control;
using System.Diagnostics;

namespace AltaRex
{
	/// <summary>
	/// Summary description for FormTest.
	/// </summary>
	public class FormTest : CBaseForm
	{
		private AltaRex.Control.APLabel label1;
		private AltaRex.Control.APLabel label2;
		private AltaRex.Control.APLabel label3;
		private AltaRex.Control.APButtonText btnTest;
		private AltaRex.Control.APButtonText btnCrash;
		private AltaRex.Control.APButtonText btnTestZip;
		private System.Windows.Forms.ToolTip toolTip;
		private AltaRex.Control.APButtonText btnTestIso;
		private AltaRex.Control.APButtonText btnTestProgress;
		private AltaRex.Control.APProgressBarPixel ctrlProgress;
		private AltaRex.Control.APButtonText btnTestCompiler;
		private AltaRex.Control._APBanner _APBanner1;
		private AltaRex.Control.APButtonText btnTextGif;
		private System.ComponentModel.IContainer components;

		public FormTest()
		{
			InitializeComponent();
		}
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new AltaRex.Control.APLabel();
            this.label2 = new AltaRex.Control.APLabel();
            this.label3 = new AltaRex.Control.APLabel();
            this.btnTest = new AltaRex.Control.APButtonText();
            this.btnCrash = new AltaRex.Control.APButtonText();
            this.btnTestZip = new AltaRex.Control.APButtonText();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnTestIso = new AltaRex.Control.APButtonText();
            this.ctrlProgress = new AltaRex.Control.APProgressBarPixel();
            this.btnTestProgress = new AltaRex.Control.APButtonText();
            this.btnTestCompiler = new AltaRex.Control.APButtonText();
            this._APBanner1 = new AltaRex.Control._APBanner();
            this.btnTextGif = new AltaRex.Control.APButtonText();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeSmall;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Font Pixel Small";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label1, "Tool tip Test small test");
            // 
            // label2
            // 
            this.label2.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeMedium;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Font Pixel Medium";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label2, "Tool tip test text medium");
            // 
            // label3
            // 
            this.label3.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label3.Location = new System.Drawing.Point(8, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "Font Pixel Large";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnTest
            // 
            this.btnTest.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnTest.Location = new System.Drawing.Point(8, 152);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(112, 40);
            this.btnTest.TabIndex = 3;
            this.btnTest.Text = "test";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnCrash
            // 
            this.btnCrash.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnCrash.Location = new System.Drawing.Point(312, 160);
            this.btnCrash.Name = "btnCrash";
            this.btnCrash.Size = new System.Drawing.Size(75, 23);
            this.btnCrash.TabIndex = 4;
            this.btnCrash.Text = "crash";
            this.btnCrash.Click += new System.EventHandler(this.btnCrash_Click);
            // 
            // btnTestZip
            // 
            this.btnTestZip.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnTestZip.Location = new System.Drawing.Point(176, 152);
            this.btnTestZip.Name = "btnTestZip";
            this.btnTestZip.Size = new System.Drawing.Size(112, 40);
            this.btnTestZip.TabIndex = 5;
            this.btnTestZip.Text = "test ZIP";
            this.btnTestZip.Click += new System.EventHandler(this.btnTestZip_Click);
            // 
            // btnTestIso
            // 
            this.btnTestIso.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnTestIso.Location = new System.Drawing.Point(8, 104);
            this.btnTestIso.Name = "btnTestIso";
            this.btnTestIso.Size = new System.Drawing.Size(112, 40);
            this.btnTestIso.TabIndex = 6;
            this.btnTestIso.Text = "test iso";
            this.btnTestIso.Click += new System.EventHandler(this.btnTestIso_Click);
            // 
            // ctrlProgress
            // 
            this.ctrlProgress.BackColor = System.Drawing.Color.Black;
            this.ctrlProgress.Location = new System.Drawing.Point(8, 200);
            this.ctrlProgress.Name = "ctrlProgress";
            this.ctrlProgress.Size = new System.Drawing.Size(512, 168);
            this.ctrlProgress.TabIndex = 7;
            // 
            // btnTestProgress
            // 
            this.btnTestProgress.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnTestProgress.Location = new System.Drawing.Point(408, 152);
            this.btnTestProgress.Name = "btnTestProgress";
            this.btnTestProgress.Size = new System.Drawing.Size(104, 40);
            this.btnTestProgress.TabIndex = 8;
            this.btnTestProgress.Text = "test Progress";
            this.btnTestProgress.Click += new System.EventHandler(this.btnTestProgress_Click);
            // 
            // btnTestCompiler
            // 
            this.btnTestCompiler.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnTestCompiler.Location = new System.Drawing.Point(176, 104);
            this.btnTestCompiler.Name = "btnTestCompiler";
            this.btnTestCompiler.Size = new System.Drawing.Size(112, 40);
            this.btnTestCompiler.TabIndex = 9;
            this.btnTestCompiler.Text = "test Compiler";
            this.btnTestCompiler.Click += new System.EventHandler(this.btnTestCompiler_Click);
            // 
            // _APBanner1
            // 
            this._APBanner1.Location = new System.Drawing.Point(296, 32);
            this._APBanner1.Name = "_APBanner1";
            this._APBanner1.Size = new System.Drawing.Size(88, 32);
            this._APBanner1.TabIndex = 10;
            this._APBanner1.Text = "_APBanner1";
            // 
            // btnTextGif
            // 
            this.btnTextGif.FontSize = AltaRex.CRuntimeFont.EFontSize.SizeLarge;
            this.btnTextGif.Location = new System.Drawing.Point(368, 104);
            this.btnTextGif.Name = "btnTextGif";
            this.btnTextGif.Size = new System.Drawing.Size(144, 40);
            this.btnTextGif.TabIndex = 11;
            this.btnTextGif.Text = "test GIF";
            this.btnTextGif.Click += new System.EventHandler(this.btnTextGif_Click);
            // 
            // FormTest
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(530, 376);
            this.Controls.Add(this.btnTextGif);
            this.Controls.Add(this._APBanner1);
            this.Controls.Add(this.btnTestCompiler);
            this.Controls.Add(this.btnTestProgress);
            this.Controls.Add(this.ctrlProgress);
            this.Controls.Add(this.btnTestIso);
            this.Controls.Add(this.btnTestZip);
            this.Controls.Add(this.btnCrash);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.Name = "FormTest";
            this.Text = "FromTest";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTest_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTest_KeyDown);
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Runs FCUnsafe's conversions on a 12-byte buffer, a whole number of four-byte words.
		/// </summary>
		private void btnTest_Click(object sender, System.EventArgs e)
		{
			byte[] buff = { 0x01, 0x2, 0x3, 0x4, 0x5, 0x06, 0x07, 0x8, 0x9, 0xa, 0xb, 0xc };
			uint[] uiarray = FCUnsafe.ByteToUInt( buff );

			FCUnsafe.UIntToByte( uiarray );

			CMovieActionBase test = null;

			MessageBox.Show( "..." );
		}

		/// <summary>
		/// Because KeyPreview is set, this fires even while a child control has focus.
		/// </summary>
		private void FormTest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.S )
			{
				MessageBox.Show( "HOHO" );
			}
		}

		private void btnCrash_Click(object sender, System.EventArgs e)
		{
			CAPImage img = null;
			img.GetSizeX();
		}

		private void btnTestZip_Click(object sender, System.EventArgs e)
		{
			DateTime dtZipBegin;
			DateTime dtUnzipEnd;

			// Fills 60000 values with a fixed pattern; for example z = 150 gives 150*50 + 150*5 =
			// 8250.
			uint[] orgdata = new uint[ 60000 ];

			for ( int z = 0; z < orgdata.Length; z++ )
			{
				orgdata[z] = (uint)((z * (z % 100)+ z * 5) % 0xffffffff);
			}
			
			// The measured time covers both compression and decompression.
			dtZipBegin = DateTime.Now;
			
			byte[]	zipdata = FCZip.ZipArray( orgdata );
			uint[]	chkdata = FCZip.UnzipArrayToUInt( zipdata );

			dtUnzipEnd = DateTime.Now;

			if ( chkdata.Length != orgdata.Length )
			{
				MessageBox.Show( "compress failed. original data corrupted!" );
				return;
			}

			for ( int x = 0; x < chkdata.Length; x++ )
			{
				// Every value is compared in all builds, over the full original length.
				if ( chkdata[ x ] != orgdata[ x ] )
				{
					MessageBox.Show( "compress failed. original data corrupted!" );
					return;
				}
			}

			MessageBox.Show( "Compression check success Uncompress : " + orgdata.Length.ToString() + 
				" compress : " + zipdata.Length.ToString() + "  in : " + 
				dtUnzipEnd.Subtract( dtZipBegin ).TotalMilliseconds  );
		}

		private void btnTestIso_Click(object sender, System.EventArgs e)
		{
			int x, y;
			FCMiscGraphIso.GetIsometricToScreen( 0, 0, 20, out x, out y );
			x++;
		}

		private void btnTestProgress_Click(object sender, System.EventArgs e)
		{
			// Starts the animation and then advances it by one step, so each click shows one
			// increment.
			ctrlProgress.StartAnim();
			ctrlProgress.SetValueInc();
		}

		private void FormTest_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stops the animation that btnTestProgress started so it does not keep running after
			// the form is gone.
			ctrlProgress.StopAnim();
		}

		/// <summary>
		/// Loads a scenery component by relative path and writes test.avi at 10 frames per second,
		/// sized to the component, with one frame per image of its animation.
		/// </summary>
		private void btnTestCompiler_Click(object sender, System.EventArgs e)
		{
			CComponent comp = CComponent.Load( "./compo/SYSTEM_LARGE_SIGN.apc", false );
			// The cast throws InvalidCastException if the loaded component holds another kind of
			// data.
			CCompoDataScenery cdata = (CCompoDataScenery)comp.GetData();

			AviFile.CAviBuilder avibuilder = new AviFile.CAviBuilder( "test.avi", 10, cdata.GetSizeX(), cdata.GetSizeY(), System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			avibuilder.Create();
			// Compression options are chosen after Create and before the first frame is added.
			avibuilder.OpenCompressOptionDialog();

			for ( int f = 0; f < cdata.GetImgAnim().GetCompoImgCount(); f++ )
			{
				CCompoImg compoImg = cdata.GetImgAnim().GetCompoImg( f );

				Bitmap bmp = new Bitmap( cdata.GetSizeX(), cdata.GetSizeY() );
				compoImg.GetImage().DrawTo( bmp, 0, 0 );

				avibuilder.AddFrame( bmp );
				bmp.Dispose();
			}
			
			avibuilder.Close();
		}

		/// <summary>
		/// Encodes the sprite's down animation as test.gif at 10 frames per second with a NeuQuant
		/// palette. Size and Start are set before any frame is added, and Finish completes the
		/// file.
		/// </summary>
		private void btnTextGif_Click(object sender, System.EventArgs e)
		{
			CComponent comp = CComponent.Load( "./compo/SYSTEM_STD_MAN.apc", false );
			CCompoDataSprite cdata = (CCompoDataSprite)comp.GetData();

			CCompoImgAnim anim = cdata.GetImgAnimDn();


			Gif.Components.AnimatedGifEncoder gif = new Gif.Components.AnimatedGifEncoder( new Gif.Components.CGifPaletteNeuQuant() );
			gif.SetRepeat( 0 );
			gif.SetFrameRate( 10 );
			gif.SetSize( cdata.GetSizeX(), cdata.GetSizeY() );
			gif.Start( "test.gif" );

			for ( int f = 0; f < anim.GetCompoImgCount(); f++ )
			{
				CAPImage img = anim.GetImage( f );

				Bitmap bmp = new Bitmap( cdata.GetSizeX(), cdata.GetSizeY() );
				img.PasteTo( bmp );

				gif.AddFrame( bmp );
				bmp.Dispose();
			}
			
			gif.Finish();
		}
	}
}
