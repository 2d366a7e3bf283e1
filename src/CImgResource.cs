/*
 * Holds a lazily created single instance that loads every embedded bitmap and cursor once, on
 * first access to Instance. Afterwards it hands the same objects to all callers through plain
 * getters. Loading happens entirely inside InitImage, which runs before the instance is published.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AltaRex
{
	public class CImgResource
	{
		/// <summary>
		/// Instances can only be created through Instance, which also calls InitImage.
		/// </summary>
		private CImgResource()
		{
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		private static CImgResource m_instance = null;
		/// <summary>
		/// Each image and cursor field stays null until InitImage runs. The getters return shared
		/// objects, so disposing one would affect every other caller.
		/// </summary>
		private Image     m_imgHelpSmall = null;
		private Bitmap    m_imgFilmStripSmallH = null;
		private Bitmap    m_imgFilmStripSmallV = null;
		private Image     m_imgSlideBack = null;
		private Image     m_imgActionCreate = null;
		private Image     m_imgActionMove = null;
		private Image     m_imgActionHide = null;
		private Image     m_imgActionDialog = null;
		private Image     m_imgActionFraming = null;
		private Bitmap    m_imgSlideButton = null;
		private Bitmap    m_imgCompoMissing = null;
		private Cursor    m_curToolPencil = null;
		private Cursor    m_curToolFiller = null;
		private Cursor    m_curToolPickColor = null;
		private Cursor    m_curToolOverlap = null;
		private Cursor    m_curHandDrag = null;

		////////////////////////////////////////////////////////////////////////////////////////////////

		public Image GetImgHelpSmall()
		{
			return m_imgHelpSmall;
		}

		public Bitmap GetImgFilmStripSmallH()
		{
			return m_imgFilmStripSmallH;
		}

		public Bitmap GetImgFilmStripSmallV()
		{
			return m_imgFilmStripSmallV;
		}

		public Image GetImgSlideBack()
		{
			return m_imgSlideBack;
		}

		public Bitmap GetImgSlideButton()
		{
			return m_imgSlideButton;
		}

		public Bitmap GetImgCompoMissing()
		{
			return m_imgCompoMissing;
		}

		public Image GetImgActionCreate()
		{
			return m_imgActionCreate;
		}

		public Image GetImgActionMove()
		{
			return m_imgActionMove;
		}

		public Image GetImgActionHide()
		{
			return m_imgActionHide;
		}

		public Image GetImgActionDialog()
		{
			return m_imgActionDialog;
		}

		public Image GetImgActionFraming()
		{
			return m_imgActionFraming;
		}

		public Cursor GetCursorToolPencil()
		{
			return m_curToolPencil;
		}

		public Cursor GetCursorToolFiller()
		{
			return m_curToolFiller;
		}

		public Cursor GetCursorToolPickColor()
		{
			return m_curToolPickColor;
		}

		public Cursor GetCursorToolOverlap()
		{
			return m_curToolOverlap;
		}

		public Cursor GetCursorHandDrag()
		{
			return m_curHandDrag;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		private void InitImage()
		{
			m_imgHelpSmall = LoadImageFromRes("IconHelpSmall.bmp");
			// Wrapping the loaded image in a new Bitmap gives the Bitmap type that the field and
			// MakeTransparent need.
			m_imgFilmStripSmallH = new Bitmap(LoadImageFromRes("FilmStripSmallH.bmp"));
			m_imgFilmStripSmallV = new Bitmap(LoadImageFromRes("FilmStripSmallV.bmp"));
			m_imgSlideBack = LoadImageFromRes("ImgSlideBack.bmp");
			m_imgSlideButton = new Bitmap(LoadImageFromRes("ImgSlideButton.bmp"));
			// Red pixels of the slide button become fully transparent; for the missing-component
			// image below, black pixels do.
			m_imgSlideButton.MakeTransparent(Color.Red);
			m_imgCompoMissing = new Bitmap(LoadImageFromRes("ImgCompoMissing.bmp"));
			m_imgCompoMissing.MakeTransparent(Color.Black);

			m_imgActionCreate = LoadImageFromRes("IconActionCreate.bmp");
			m_imgActionMove = LoadImageFromRes("IconActionMove.bmp");
			m_imgActionHide = LoadImageFromRes("IconActionHide.bmp");
			m_imgActionDialog = LoadImageFromRes("IconActionDialog.bmp");
			m_imgActionFraming = LoadImageFromRes("IconActionFraming.bmp");

			m_curToolPencil = LoadCursorFromRes("ToolPencil.cur");
			m_curToolFiller = LoadCursorFromRes("ToolFiller.cur");
			m_curToolPickColor = LoadCursorFromRes("ToolPickCol.cur");
			m_curToolOverlap = LoadCursorFromRes("ToolOverlap.cur");
			m_curHandDrag = LoadCursorFromRes("HandDrag.cur");
		}

		private Image LoadImageFromRes(String strFileName)
		{
			// The resource name is a fixed namespace prefix plus the file name, so an embedded
			// file that is renamed or moved to another folder no longer resolves and triggers the
			// exception below.
			String strResName = "AltaRex.ExtResources.ImgEmbedded." + strFileName;
			System.IO.Stream stmImg = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResName);
			if (stmImg == null)
			{
				// Because InitImage runs inside Instance, a missing resource throws on the first
				// access to Instance.
				throw new ApplicationException("Missing embeded image resource: [" + strFileName + "]");
			}
			
			Image imgTmp = Image.FromStream(stmImg);
			// Copying into a new Bitmap and disposing the original lets the stream be closed here,
			// since an Image from Image.FromStream needs its stream left open for as long as the
			// Image is used.
			Image imgRet = new Bitmap(imgTmp);
			imgTmp.Dispose();
			stmImg.Close();

			return imgRet;
		}

		private Cursor LoadCursorFromRes(String strFileName)
		{
			String strResName = "AltaRex.ExtResources.Cursor." + strFileName;
			System.IO.Stream stmCur = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResName);
			if (stmCur == null)
			{
				throw new ApplicationException("Missing embeded cursor resource: [" + strFileName + "]");
			}

			Cursor curRet = new Cursor(stmCur);
			stmCur.Close();

			return curRet;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		public static CImgResource Instance
		{
			get 
			{
				// Double-checked locking: the outer test skips the lock once the instance exists,
				// and the inner test stops a thread that was waiting on the lock from building a
				// second instance.
				if (m_instance == null)
				{
					lock (typeof(CImgResource)) 
					{
						if(m_instance == null) 
						{
							CImgResource instNew = new CImgResource();
							instNew.InitImage();
							// The field is assigned only after InitImage returns, so if a resource
							// fails to load, m_instance stays null and the next access tries
							// again.
							m_instance = instNew;
						}
					}
				}
				return m_instance; 
			}
		}
	}
}
