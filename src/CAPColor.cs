using System.Drawing;
using System.IO;

namespace AltaRex
{ // namespace scope
    /// <summary>
    /// Class of color structure (of ARGB) in animation pixel.
    /// </summary>
    public class CAPColor
    {
    #region PublicEnumration

        /// <summary>
        /// Flag information of color structure.
        /// </summary>
        public enum EFLAG
        {
        /// <summary>
        /// Masking color (Invisible)
        /// </summary>
            MASK = 0,
        /// <summary>
        /// Transparent color (Invisible)
        /// </summary>
            TRANS = 1,
        /// <summary>
        /// Color (Visible)
        /// </summary>
            SOLID = 2,
        };

    #endregion // PublicEnumration


    #region PublicConstant

        /// <summary>
        /// Color of black.
        /// </summary>
        public static CAPColor Black = new CAPColor(0,0,0, EFLAG.SOLID);
        /// <summary>
        /// Color of transparency.
        /// </summary>
        public static CAPColor Transparent = new CAPColor(0, 0, 0, EFLAG.TRANS);
        /// <summary>
        /// Color of masking.
        /// </summary>
        public static CAPColor Mask = new CAPColor(0, 0, 0, EFLAG.MASK);
        /// <summary>
        /// Color of transparency for AltaRex clipboard.
        /// </summary>
        public static CAPColor ClipboardTrans = new CAPColor(0, 0, (byte)211, EFLAG.SOLID);

    #endregion // PublicConstant


    #region PublicFunction

        /// <summary>
        /// This constructor initializes 0 of all members.
        /// </summary>
        public CAPColor()
        {
            r = 0;
            g = 0;
            b = 0;
            f = 0;
        } // CAPColor()

        /// <summary>
        /// This constructor specifies initial values.
        /// </summary>
        public CAPColor(byte pr, byte pg, byte pb, byte pf)
        {
            r = pr;
            g = pg;
            b = pb;
            f = pf;
        } // CAPColor()

        /// <summary>
        /// This constructor specifies initial values.
        /// </summary>
        public CAPColor(byte pr, byte pg, byte pb, EFLAG pf)
        {
            r = pr;
            g = pg;
            b = pb;
            f = (byte)pf;
        } // CAPColor()

        ///<summary>Duplicate this object.</summary>
        public CAPColor Clone()
        {
            return new CAPColor(r, g, b, f);
        } // Clone()

        /// <summary>
        /// Get a standard Color structure by ignoring the flag information.
        /// </summary>
        public Color ToColor()
        {
            return Color.FromArgb(r, g, b);
        } // ToColor()

        /// <summary>
        /// Get a color code of this color (including the flag information).
        /// </summary>
        /// <returns>Color code</returns>
        public uint GetColorCode()
        {
            return GetColorCode(r, g, b, f);
        } // GetColorCode()

        /// <summary>
        /// Compare a specified color structure object with this object.
        /// </summary>
        /// <returns>Whether or not all the members values of 2 objects are the same</returns>
        public bool IsEqual(CAPColor col)
        {
            return r == col.r && g == col.g && b == col.b && f == col.f;
        } // IsEqual()

        /// <summary>
        /// Cast a value to the enumration.
        /// </summary>
        public static EFLAG CastFlag(byte f)
        {
            return (EFLAG) f;
        } // CastFlag()

        /// <summary>
        /// Get a AP color structure object by a standard structure.
        /// </summary>
        public static CAPColor FromColor(Color c)
        {
            return new CAPColor(c.R, c.G, c.B, EFLAG.SOLID);
        } // FromColor()

        /// <summary>
        /// Get a AP color structure object by a color code.
        /// </summary>
        public static CAPColor FromColor(uint nColor)
        {
            return new CAPColor(FromColorCodeR(nColor),
                                FromColorCodeG(nColor),
                                FromColorCodeB(nColor),
                                FromColorCodeF(nColor));
        } // FromColorCode()

        /// <summary>
        /// Get a color code by the values of red, green, blue and flag.
        /// </summary>
        public static uint GetColorCode(byte r, byte g, byte b, byte f)
        {
            return (uint)r << 24 | (uint)g << 16 |  (uint)b <<  8 |  (uint)f;
        } // GetColorCode()

        /// <summary>
        /// Get the values of red, green, blue and flag by a color code.
        /// </summary>
        public static void GetColorRGBF(uint nColor,
                                        out byte r, out byte g, out byte b, out byte f)
        {
            r = CAPColor.FromColorCodeR(nColor);
            g = CAPColor.FromColorCodeG(nColor);
            b = CAPColor.FromColorCodeB(nColor);
            f = CAPColor.FromColorCodeF(nColor);
        } // GetColorRGBF()

        /// <summary>
        /// Get the value of red by a color code.
        /// </summary>
        public static byte FromColorCodeR(uint nColor)
        {
            return (byte)(nColor >> 24 & 0xff);
        } // FromColorCodeR()

        /// <summary>
        /// Get the value of green by a color code.
        /// </summary>
        public static byte FromColorCodeG(uint nColor)
        {
            return (byte)(nColor >> 16 & 0xff);
        } // FromColorCodeG()

        /// <summary>
        /// Get the value of blue by a color code.
        /// </summary>
        public static byte FromColorCodeB(uint nColor)
        {
            return (byte)(nColor >>  8 & 0xff);
        } // FromColorCodeB()

        /// <summary>
        /// Get the value of flag by a color code.
        /// </summary>
        public static byte FromColorCodeF(uint nColor)
        {
            return (byte)(nColor>>0 & 0xff);
        } // FromColorCodeF()

    #endregion // PublicFunction


    #region PublicData

        /// <summary>
        /// The value of red component.
        /// </summary>
        public byte r;
        /// <summary>
        /// The value of green component.
        /// </summary>
        public byte g;
        /// <summary>
        /// The value of blue component.
        /// </summary>
        public byte b;
        /// <summary>
        /// The flag information of this color structure. (EFLAG)
        /// </summary>
        public byte f;

    #endregion // Public Data


    #region Serialize

        /// <summary>
        /// Load a file in a binary reader.
        /// </summary>
        public void Load(BinaryReader reader)
        {
            r = reader.ReadByte();
            g = reader.ReadByte();
            b = reader.ReadByte();
            f = reader.ReadByte();
        } // Load()

        /// <summary>
        /// Store a file in a binary writer.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            writer.Write(r);
            writer.Write(g);
            writer.Write(b);
            writer.Write(f);
        }  // Save()

    #endregion
    } // CAPColor class

} // AltaRex namespace scope
