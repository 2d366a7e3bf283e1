/*
 * Moves CAPImages to and from the system clipboard as bitmaps. Copying renders the image onto a
 * fully transparent 32-bit bitmap, and pasting turns a clipboard bitmap back into a CAPImage with
 * the clipboard transparency colour made transparent.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace AltaRex
{
    public class FCAPImageCopyPast
    {
        // Mono's X11 clipboard reports the bitmap copied here but hands none back; this copy of it
        // stands in while the clipboard still holds an image.
        private static Bitmap m_bmpCopied = null;

        public static CAPImage PasteFromClipboard()
        {
            IDataObject clip = Clipboard.GetDataObject();
            if (clip != null && clip.GetDataPresent(DataFormats.Bitmap))
            {
                // Images 1024 pixels or more on either side are rejected and give null; the using
                // disposes the clipboard image either way.
                using (Image img = (Image)clip.GetData(DataFormats.Bitmap))
                if (img.Width < 1024 && img.Height < 1024)
                {
                    return CreateAPImageFromImage(img);
                }
            }
            else if (m_bmpCopied != null && Clipboard.ContainsImage())
            {
                // Reached only when no bitmap format is reported but the clipboard still says it
                // holds an image.
                return CreateAPImageFromImage(m_bmpCopied);
            }
            return null;
        }

        public static void CopyToClipboard(CAPImage apImg)
        {
            DataObject dataObject = new DataObject();
            Bitmap bitmap = new Bitmap(apImg.GetSizeX(), apImg.GetSizeY(), PixelFormat.Format32bppArgb);
            // Every byte is zeroed first, so pixels that PasteTo does not set stay fully
            // transparent.
            InitBitmap(bitmap);
            apImg.PasteTo(bitmap);
            dataObject.SetData(DataFormats.Bitmap, true, bitmap);
            // The true flag keeps the data on the clipboard after the program exits.
            Clipboard.SetDataObject(dataObject, true);
            m_bmpCopied = bitmap;
        }

        private static void InitBitmap(Bitmap img)
        {
            BitmapUnsafe bu = new BitmapUnsafe(img);
            bu.Access();
            // Walks every pixel with NextCol and ends each row with NextRow, the pairing
            // BitmapUnsafe needs to skip row padding.
            for (int nY = 0; nY < img.Height; nY++)
            {
                for (int nX = 0; nX < img.Width; nX++)
                {
                    bu.A = 0;
                    bu.R = 0;
                    bu.G = 0;
                    bu.B = 0;
                    bu.NextCol();
                }
                bu.NextRow();
            }
            bu.Release();
        }

        private static CAPImage CreateAPImageFromImage(Image img)
        {
            using (Bitmap bitmap = new Bitmap(img))
            {
                CAPImage apImg = new CAPImage(bitmap.Width, bitmap.Height);
                bitmap.MakeTransparent(CAPColor.ClipboardTrans.ToColor());
                FCMiscGraph.PasteBitmap(bitmap, apImg);
                return apImg;
            }
        }
    }
}
