/*
 * Shows a floating, always-on-top preview of one source at a time: a still image, an animation or
 * a tile. The static RefreshPreview calls send data to the single shared window. Its SetData
 * overloads swap the source under a lock on the form, then size the shared buffer image and the
 * window. A background loop takes the same lock every 100 ms, picks the frame to show, copies it
 * into the buffer, can draw the test character on iso buffers, and asks the image box to repaint.
 * Closing the window stops the loop and clears the instance, so the next ShowPreview builds a new
 * window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AltaRex
{
	public class FormImagePreview : System.Windows.Forms.Form
	{
		private Control.APSelectOptionImg optDummySprite;
		private Control.APSelectOptionImg optPause;
		private Control.APSelectOptionImg optPlay;
		
		private Control.APImageBox ctrlImageBox;
		
		private System.Threading.Thread m_threadRefresh;
		/// <summary>
		/// RefreshLoop checks this flag once per pass, so setting it ends the loop after at most
		/// one more 100 ms sleep.
		/// </summary>
		private bool m_bCloseRefreshThread;
		
		private CCompoImg m_compoImg = null;
		private CCompoImgAnim m_compoImgAnim = null;
		private CCompoDataTile m_dataTile = null;
		/// <summary>
		/// The buffer that ctrlImageBox displays. It is replaced only when its size or iso kind
		/// changes, and it is read and written only while holding the lock on the form.
		/// </summary>
		private CAPImage m_imgBuf = null;
		/// <summary>
		/// Index of the current animation frame. The timer advances it, and each Play press while
		/// paused steps it by one.
		/// </summary>
		private int m_nImgAnimId = 0;
		private CDummySprite m_dummySprite = null;
		
		private System.ComponentModel.Container components = null;
		
		public FormImagePreview()
		{
			m_dummySprite = new CDummySprite();
			InitializeComponent();
			InitializeComponentCustom();
			ResizeChildControl();
			// The thread starts last because its loop reads the option controls and the image box
			// created above.
			CreateRefreshThread();
		}

		private void CreateRefreshThread()
		{
			m_bCloseRefreshThread = false;
			m_threadRefresh = new System.Threading.Thread(new System.Threading.ThreadStart(RefreshLoop));
			m_threadRefresh.Start();
		}
		
		private void CloseRefreshThread()
		{
			// Waits up to 10 × 50 ms = 500 ms for the loop to see the flag before aborting the
			// thread.
			int iCount = 0;
			
			m_bCloseRefreshThread = true;
			while (m_threadRefresh.IsAlive && iCount < 10)
			{
				System.Threading.Thread.Sleep(50);
				iCount++;
			}
			if (m_threadRefresh.IsAlive == true)
			{
				m_threadRefresh.Abort();
			}
		}
		
		private void RefreshLoop()
		{
			// Milliseconds spent on the current frame. It is passed by ref so that
			// GetCurrentImageView can reset it when the frame changes or when the content is not
			// animated.
			int iCount = 0;
			while (m_bCloseRefreshThread == false)
			{
				// Get preview data - CRITICAL SECTION
				System.Threading.Monitor.Enter(this);
				try
				{
					bool bDrawSprite = optDummySprite.IsSelected();
					bool bPlay = optPlay.IsSelected();
					bool bPause = optPause.IsSelected();
					
					CAPImage imgView = null;
					imgView = GetCurrentImageView(ref iCount);
					if (imgView != null)
					{
						SetBufferImageSize(imgView.GetSizeX(), imgView.GetSizeY(), imgView is CAPImageIso);
						// For tiles the view is the buffer itself, so no copy is made.
						if (imgView != m_imgBuf)
						{
							imgView.PasteTo(m_imgBuf);
						}
						// The sprite is drawn after the paste so it sits on top of the frame. It
						// is redrawn every pass because each paste wipes out the previous sprite.
						if (bDrawSprite == true && m_imgBuf is CAPImageIso)
						{
							m_dummySprite.Animate(m_imgBuf.GetSizeX(), m_imgBuf.GetSizeY());
							m_dummySprite.DrawTo((CAPImageIso)m_imgBuf);
						}
						ctrlImageBox.Invalidate();
					}
					
					// When this preview use on compo tile, this should not animate, because tile is not animated.
					// When this preview use in sprite, this should not animate, because sprite is not an animated compo.
					// When this preview use in flat, this should not animate, because flat is not an animated compo.
					// When this preview use in normal (non-iso) scenery, this should not animate, because normal scenery is not an animated compo
					// When this preview use in iso scenery, Animate should be called once for each 100ms
					if (bPlay == true && bPause == false)
					{
						// Adds 100 per pass to match the 100 ms sleep. For example, a frame with
						// duration 300 is checked at 0, 100 and 200 without advancing, and it
						// advances on the fourth pass.
						iCount += 100;
					}
					
					// When Play is pressed while paused, step to the next image.
					if (bPlay == true)
					{
						if (bPause == true)
						{
							// Steps one frame. Play is then cleared so the next pass does not step
							// again. Stepping past the last frame makes the index out of range,
							// and GetCurrentImageView resets it to 0.
							m_nImgAnimId++;
							optPlay.SetUnSelected();
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
				// The sleep happens outside the lock so that SetData calls from the UI thread can
				// get in between passes.
				System.Threading.Thread.Sleep(100);
			}
		}
		
		/// <summary>
		/// Each SetData clears the other two sources, so at most one branch applies. Returns null
		/// when no source is set. For tiles it repaints the buffer and returns the buffer itself.
		/// </summary>
		private CAPImage GetCurrentImageView(ref int iCount)
		{
			CAPImage imgBuf = null;
			
			if (m_compoImg != null)
			{
				iCount = 0;
				imgBuf = m_compoImg.GetImage();
			}
			
			if (m_compoImgAnim != null && m_compoImgAnim.GetCompoImgCount() > 0)
			{
				if (m_nImgAnimId >= 0 && m_nImgAnimId < m_compoImgAnim.GetCompoImgCount())
				{
					// Example: with 3 frames, index 2 and iCount reaching its duration, the index
					// becomes 3, wraps to 0, and iCount restarts.
					if (iCount >= m_compoImgAnim.GetCompoImg(m_nImgAnimId).GetDurationTime())
					{
						m_nImgAnimId++;
						if (m_nImgAnimId >= m_compoImgAnim.GetCompoImgCount())
						{
							m_nImgAnimId = 0;
						}
						iCount = 0;
					}
				}
				else
				{
					// This also handles an index that a paused step pushed to the frame count.
					m_nImgAnimId = 0; // Error. Reset to start image.
					iCount = 0;
				}
				imgBuf = m_compoImgAnim.GetImage(m_nImgAnimId);
			}
			
			if (m_dataTile != null)
			{
				iCount = 0;
				FCPreviewCompo.PaintTilePreviewToImg(m_imgBuf, m_dataTile);
				imgBuf = m_imgBuf;
			}
			
			return imgBuf;
		}

		/// <summary>
		/// Still image: Play and Pause are hidden and the test character toggle is shown. Taking
		/// the lock means the loop never sees a half-switched source.
		/// </summary>
		public void SetData(CCompoImg compoImg)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				m_compoImg = compoImg;
				m_compoImgAnim = null;
				m_dataTile = null;
				m_nImgAnimId = 0;
				if (m_compoImg != null)
				{
					SetBufferImageSize(m_compoImg.GetSizeX(), m_compoImg.GetSizeY(), compoImg.IsImageIso());
				}
				else
				{
					SetBufferImageNull();
				}
				optDummySprite.Visible = true;
				optPlay.Visible = false;
				optPause.Visible = false;
				ResizeWindowToFitImgBuffer();
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
		
		/// <summary>
		/// Animation: all three options are shown and playback starts from frame 0.
		/// </summary>
		public void SetData(CCompoImgAnim compoImgAnim)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				m_compoImg = null;
				m_compoImgAnim = compoImgAnim;
				m_dataTile = null;
				m_nImgAnimId = 0;
				if (m_compoImgAnim != null)
				{
					SetBufferImageSize(m_compoImgAnim.GetSizeX(), m_compoImgAnim.GetSizeY(), compoImgAnim.IsImageIso());
				}
				else
				{
					SetBufferImageNull();
				}
				optDummySprite.Visible = true;
				optPlay.Visible = true;
				optPause.Visible = true;
				ResizeWindowToFitImgBuffer();
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Tile: uses the fixed preview size in a non-iso buffer. It paints right away so the tile
		/// shows before the next loop pass. All options are hidden because the sprite is drawn only
		/// on iso buffers.
		/// </summary>
		public void SetData(CCompoDataTile dataTile)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				m_compoImg = null;
				m_compoImgAnim = null;
				m_dataTile = dataTile;
				m_nImgAnimId = 0;
				if (m_dataTile != null)
				{
					SetBufferImageSize(FCPreviewCompo.GetTilePreviewImgSize().m_nSizeX, FCPreviewCompo.GetTilePreviewImgSize().m_nSizeY, false);
					FCPreviewCompo.PaintTilePreviewToImg(m_imgBuf, dataTile);
				}
				else
				{
					SetBufferImageNull();
				}
				optDummySprite.Visible = false;
				optPlay.Visible = false;
				optPause.Visible = false;
				ResizeWindowToFitImgBuffer();
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}

		private void SetBufferImageSize(int nX, int nY, bool bIso)
		{
			bool bBufIso = ((m_imgBuf is CAPImageIso) && m_imgBuf != null);
			if (m_imgBuf != null)
			{
				// The current buffer is reused only when both its iso kind and its size match.
				// Otherwise a new one is created and handed to the image box.
				if ((bIso == true && bBufIso == true) || (bIso == false && bBufIso == false))
				{
					if (m_imgBuf.GetSizeX() == nX && m_imgBuf.GetSizeY() == nY)
					{
						return;
					}
				}
			}
			m_imgBuf = (bIso == true) ? new CAPImageIso(nX, nY) : new CAPImage(nX, nY);
			ctrlImageBox.SetImage(m_imgBuf);
		}
		
		private void SetBufferImageNull()
		{
			m_imgBuf = null;
			ctrlImageBox.SetImage(null);
		}
		
		// Called after image size set
		private void ResizeWindowToFitImgBuffer()
		{
			if (m_imgBuf != null)
			{
				ResizeWindowToFit(m_imgBuf.GetSizeX(), m_imgBuf.GetSizeY());
			}
		}

		private void ResizeWindowToFit(int nSizeX, int nSizeY)
		{
			// Adds 20 px of margin with a minimum of 100, plus 32 px in height for the option bar.
			// A 64×200 image gives a 120×252 client area.
			nSizeX = (nSizeX < 100) ? 120 : nSizeX + 20;
			nSizeY = (nSizeY < 100) ? (100 + 20 + 32) : nSizeY + 20 + 32;
			this.ClientSize = new Size(nSizeX, nSizeY);
			ResizeChildControl();
		}
		
		private void ResizeChildControl()
		{
			// Leaves the top 32 px for the option buttons, which sit at y = 4 and are 24 px tall.
			ctrlImageBox.Location = new Point(0, 32);
			ctrlImageBox.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 32);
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
		
		private void InitializeComponentCustom()
		{
			optDummySprite.AttachToSelf(new Control.COptionController.SelectionChangedEventHandler(optionCtrlSelectionChanged));
			optPlay.AttachToSelf(new Control.COptionController.SelectionChangedEventHandler(optionCtrlSelectionChanged));
			optPause.AttachToSelf(new Control.COptionController.SelectionChangedEventHandler(optionCtrlSelectionChanged));
			// Play starts selected, so animations run as soon as they are loaded.
			optPlay.SetSelected();
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormImagePreview));
			this.ctrlImageBox = new AltaRex.Control.APImageBox();
			this.optDummySprite = new AltaRex.Control.APSelectOptionImg();
			this.optPause = new AltaRex.Control.APSelectOptionImg();
			this.optPlay = new AltaRex.Control.APSelectOptionImg();
			this.SuspendLayout();
			// 
			// ctrlImageBox
			// 
			this.ctrlImageBox.BackColor = System.Drawing.Color.Gray;
			this.ctrlImageBox.Location = new System.Drawing.Point(0, 32);
			this.ctrlImageBox.Name = "ctrlImageBox";
			this.ctrlImageBox.Size = new System.Drawing.Size(160, 156);
			this.ctrlImageBox.TabIndex = 0;
			// 
			// optDummySprite
			// 
			this.optDummySprite.ClickAction = AltaRex.Control.APSelectOption.EClickAction.CHECK;
			this.optDummySprite.Location = new System.Drawing.Point(4, 4);
			this.optDummySprite.Name = "optDummySprite";
			this.optDummySprite.OptionImage = ((System.Drawing.Image)(resources.GetObject("optDummySprite.OptionImage")));
			this.optDummySprite.Size = new System.Drawing.Size(24, 24);
			this.optDummySprite.TabIndex = 1;
			// 
			// optPause
			// 
			this.optPause.ClickAction = AltaRex.Control.APSelectOption.EClickAction.CHECK;
			this.optPause.Location = new System.Drawing.Point(60, 4);
			this.optPause.Name = "optPause";
			this.optPause.OptionImage = ((System.Drawing.Image)(resources.GetObject("optPause.OptionImage")));
			this.optPause.Size = new System.Drawing.Size(24, 24);
			this.optPause.TabIndex = 2;
			// 
			// optPlay
			// 
			this.optPlay.ClickAction = AltaRex.Control.APSelectOption.EClickAction.CHECK;
			this.optPlay.Location = new System.Drawing.Point(32, 4);
			this.optPlay.Name = "optPlay";
			this.optPlay.OptionImage = ((System.Drawing.Image)(resources.GetObject("optPlay.OptionImage")));
			this.optPlay.Size = new System.Drawing.Size(24, 24);
			this.optPlay.TabIndex = 3;
			// 
			// FormImagePreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(160, 186);
			this.Controls.Add(this.optPlay);
			this.Controls.Add(this.optPause);
			this.Controls.Add(this.optDummySprite);
			this.Controls.Add(this.ctrlImageBox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormImagePreview";
			this.ShowInTaskbar = false;
			this.Text = "Component Preview";
			this.TopMost = true;
			this.Resize += new System.EventHandler(this.FormCompoPreview_Resize);
			this.Closed += new System.EventHandler(this.FormImagePreview_Closed);
			this.ResumeLayout(false);
		}

		private void FormCompoPreview_Resize(object sender, System.EventArgs e)
		{
			ResizeChildControl();
			this.Invalidate(true);
		}
		
		private void FormImagePreview_Closed(object sender, System.EventArgs e)
		{
			CloseRefreshThread();
			m_instance = null;
		}
		
		/// <summary>
		/// The same handler serves all three options. Selecting Pause clears Play. When called with
		/// a null control and neither Play nor Pause is selected, Play is selected again.
		/// </summary>
		private void optionCtrlSelectionChanged(System.Windows.Forms.Control ctrl)
		{
			if (ctrl == optPause)
			{
				optPlay.SetUnSelected();
			}
			if (ctrl == null)
			{
				if (optPause.IsSelected() == false && optPlay.IsSelected() == false)
				{
					optPlay.SetSelected();
				}
			}
			if (ctrl != null)
			{
				ctrl.Invalidate();
			}
		}
		
		/// <summary>
		/// The single shared window. The Closed handler sets it back to null.
		/// </summary>
		private static FormImagePreview m_instance = null;
		public static void ShowPreview(Form parent)
		{
			if (m_instance == null)
			{
				m_instance = new FormImagePreview();
			}
			m_instance.Show();
		}

		public static void ClosePreview()
		{
			if (m_instance != null)
			{
				m_instance.Close();
			}
		}

		public static bool IsPreviewOpen()
		{
			// True only when the instance exists and its window handle has been created.
			return (m_instance != null && m_instance.Created == true);
		}
		
		/// <summary>
		/// Passes a null image, which SetData turns into an empty buffer.
		/// </summary>
		public static void RefreshPreview()
		{
			RefreshPreview((CCompoImg)null);
		}
		
		/// <summary>
		/// Picks the animation to preview from the data type. Data of any other type leaves the
		/// preview unchanged.
		/// </summary>
		public static void RefreshPreview(CCompoData compoData)
		{
			if (compoData == null)
			{
				RefreshPreview();
			}
			else if (compoData is CCompoDataTile)
			{
				RefreshPreview((CCompoDataTile)compoData);
			}
			else if (compoData is CCompoDataScenery)
			{
				RefreshPreview(((CCompoDataScenery)compoData).GetImgAnim());
			}
			else if (compoData is CCompoDataFlat)
			{
				RefreshPreview(((CCompoDataFlat)compoData).GetImgAnimUni());
			}
			else if (compoData is CCompoDataSprite)
			{
				RefreshPreview(((CCompoDataSprite)compoData).GetImgAnimDn());
			}
		}
		
		public static void RefreshPreview(CCompoImg compoImg)
		{
			// Does nothing when no preview window exists.
			if (m_instance != null)
			{
				m_instance.SetData(compoImg);
				m_instance.Invalidate(true);
			}
		}
		
		public static void RefreshPreview(CCompoImgAnim compoImgAnim)
		{
			if (m_instance != null)
			{
				m_instance.SetData(compoImgAnim);
				m_instance.Invalidate(true);
			}
		}
		
		public static void RefreshPreview(CCompoDataTile dataTile)
		{
			if (m_instance != null)
			{
				m_instance.SetData(dataTile);
				m_instance.Invalidate(true);
			}
		}
	}
}
