/*
 * Wraps one animation frame: a plain or iso image plus a duration byte counted in 100 ms steps.
 * The bImgIso flag given at construction decides which image type is created, cloned and loaded.
 * The stream does not record this flag, so a reader must construct the object with the same flag
 * that was used when it was saved. A saved record is a keyword marker, the duration byte, and then
 * the image's own data.
 */
namespace AltaRex
{
    ////////////////////////////////////////////////////////////////////////////////////
    // CCompoImg
    ////////////////////////////////////////////////////////////////////////////////////
    public class CCompoImg
    {
        private const string BINARY_KEYWORD	= "CHKIMG";

        private bool		m_bImgIso;
        private CAPImage	m_img;
        private byte		m_nDuration;		// frame time is x100 ms

        /// <summary>
        /// Sets the duration to 0 and the image to null; Clone and Load rely on this constructor
        /// and fill both fields afterwards.
        /// </summary>
        public CCompoImg(bool bImgIso)
        {
            m_bImgIso = bImgIso;
            m_nDuration = 0;
            m_img = null;
        }
        public CCompoImg(bool bImgIso, int nX, int nY)
        {
            m_bImgIso = bImgIso;
            // The default duration of 5 gives 500 ms through GetDurationTime; as a byte, the
            // maximum is 255, or 25500 ms.
            m_nDuration = 5;
            m_img = m_bImgIso ? (CAPImage)new CAPImageIso(nX, nY) : (CAPImage)new CAPImage(nX, nY);
        }

        public CAPImage GetImage()
        {
            return m_img;
        }
        /// <summary>
        /// The cast throws InvalidCastException when the frame holds a plain CAPImage.
        /// </summary>
        public CAPImageIso GetImageIso()
        {
            return (CAPImageIso)m_img;
        }
        public bool IsImageIso()
        {
            return m_bImgIso;
        }
        public int GetSizeX()
        {
            return m_img.GetSizeX();
        }
        public int GetSizeY()
        {
            return m_img.GetSizeY();
        }
        public void SetDuration(byte n)
        {
            m_nDuration = n;
        }
        public byte GetDuration()
        {
            return m_nDuration;
        }
        public int GetDurationTime()
        {
            return m_nDuration * 100;
        }

        public CCompoImg Clone()
        {
            CCompoImg ret = new CCompoImg(m_bImgIso);
            ret.m_bImgIso = m_bImgIso;

            ret.m_img = m_bImgIso ? (CAPImage)GetImageIso().Clone() : (CAPImage)GetImage().Clone();
            ret.m_nDuration = m_nDuration;
            return ret;
        }

        /// <summary>
        /// Samples three pixels along the diagonal at one quarter, one half and three quarters of
        /// the size, keeping alpha, red and green each mod 100. For a 16x16 image, it reads (4,4),
        /// (8,8) and (12,12); alpha 255, red 7 and green 130 give "55" + "7" + "30" = "55730".
        /// </summary>
        public string GetSecureKey()
        {
            string str = "";
            byte a, r, g, b;

            m_img.GetPixel(m_img.GetSizeX() / 4, m_img.GetSizeY() / 4, out a, out r, out g, out b);
            str += (a % 100).ToString();
            m_img.GetPixel((m_img.GetSizeX() / 4) * 2, (m_img.GetSizeY() / 4) * 2, out a, out r, out g, out b);
            str += (r % 100).ToString();
            m_img.GetPixel((m_img.GetSizeX() / 4) * 3, (m_img.GetSizeY() / 4) * 3, out a, out r, out g, out b);
            str += (g % 100).ToString();

            return str;
        }

        public void Alter(CAlterCompoData alter)
        {
            alter.AlterImage(ref m_img);
        }

        public void Load(CBinaryReader reader)
        {
            // Checks for the marker written by Save before reading any field.
            reader.ReadAssertKeyWord(BINARY_KEYWORD, "Invalide binary keyword in CCompoImg!");

            m_nDuration = reader.ReadByte();

            // The image type comes from m_bImgIso set at construction, not from the stream.
            m_img = m_bImgIso ? (CAPImage)new CAPImageIso() : (CAPImage)new CAPImage();
            m_img.Load(reader);
        }
        public void Save(CBinaryWriter writer)
        {
            writer.WriteKeyWord(BINARY_KEYWORD);
            writer.Write(m_nDuration);

            m_img.Save(writer);
        }
    }
}
