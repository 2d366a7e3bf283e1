/*
 * Draws speech-bubble dialogs: a white rounded box with a black border, an optional tail under its
 * bottom edge and the text split into lines. The long DrawDialog does the work; the other
 * overloads take their values from a CMovieActionDialog, and the bitmap and CAPImage versions draw
 * at the origin of a new transparent bitmap. CalculateTextSize measures the same line split, so a
 * box can be sized for its text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace AltaRex
{
    public class FCDialogHelper
    {
        public static Bitmap DrawDialogToBitmap(CMovieActionDialog dialog)
        {
            // The 30 extra rows include room for the tail, which reaches 20 pixels below the box.
            Bitmap img = new Bitmap(dialog.GetTextBoxSize().m_nSizeX + 4, dialog.GetTextBoxSize().m_nSizeY + 30, PixelFormat.Format32bppArgb);
            img.MakeTransparent();
            Graphics graph = Graphics.FromImage(img);
            DrawDialog(dialog,new SPoint(0,0),graph);
            graph.Dispose();
            return img;
        }

        public static CAPImage DrawDialogToAPImage(CMovieActionDialog dialog)
        {
            Bitmap img = DrawDialogToBitmap(dialog);
            CAPImage apImg = new CAPImage(img.Width, img.Height);
            FCMiscGraph.PasteBitmap(img, apImg);
            img.Dispose();
            return apImg;
        }
        public static void DrawDialog(CMovieActionDialog dialog, Graphics graph)
        {
            DrawDialog(dialog.GetText(),dialog.GetPos(),dialog.GetTextBoxSize(),dialog.GetFont(),dialog.GetCornerRadius(),dialog.GetBorderWidth(),dialog.GetTextLineHeight(),dialog.GetApposCode(),graph);

        }
        public static void DrawDialog(CMovieActionDialog dialog, SPoint pt, Graphics graph)
        {
            DrawDialog(dialog.GetText(),pt,dialog.GetTextBoxSize(),dialog.GetFont(),dialog.GetCornerRadius(),dialog.GetBorderWidth(),dialog.GetTextLineHeight(),dialog.GetApposCode(),graph);

        }
        public static void DrawDialog(string strText, SPoint ptPos, SSize szTextBox, CRuntimeFont.EFontSize nFont, int nCornerRadius, int nBorderWidth, int nTextLineHeight, int nApposCode, Graphics graph)
        {
            Brush brushInside = new SolidBrush(Color.White);
            Pen penBorder = new Pen(Brushes.Black, nBorderWidth);
            string[] arrText = SplitText(strText);

            Rectangle rectBox = new Rectangle(ptPos.m_nX, ptPos.m_nY, szTextBox.m_nSizeX, szTextBox.m_nSizeY);
            // Arcs run clockwise from the top-left corner, and GraphicsPath joins consecutive
            // segments with lines. So the straight edges appear between the arcs and the tail
            // lines sit in the bottom edge, which is drawn right to left; CloseFigure adds the
            // left edge.
            GraphicsPath path = new GraphicsPath();
            path.AddArc(rectBox.Left, rectBox.Top, nCornerRadius*2, nCornerRadius*2, 180, 90);
            path.AddArc(rectBox.Right - nCornerRadius*2, rectBox.Top, nCornerRadius*2, nCornerRadius*2, 270, 90);
            path.AddArc(rectBox.Right - nCornerRadius*2, rectBox.Bottom - nCornerRadius*2, nCornerRadius*2, nCornerRadius*2, 0, 90);
            DrawDialogApposButtom(path, rectBox, nApposCode, nCornerRadius, graph);
            path.AddArc(rectBox.Left, rectBox.Bottom - nCornerRadius*2, nCornerRadius*2, nCornerRadius*2, 90, 90);
            path.CloseFigure();
            graph.FillPath(brushInside, path);
            graph.DrawPath(penBorder, path);
            path.Dispose();
            penBorder.Dispose();
            brushInside.Dispose();

            for (int i = 0; i < arrText.Length; i++)
            {
                string strLine = arrText[i];
                // Line i starts half the corner radius in and i line heights lower: radius 10,
                // line height 15 and i 2 give 5 in and 35 down.
                graph.DrawString(strLine, CRuntimeFont.Instance.GetFont(nFont), Brushes.Black, 
                    (float)(rectBox.Left + nCornerRadius/2), (float)(rectBox.Top + nCornerRadius/2 + i * nTextLineHeight));
            }
        }

        static void DrawDialogApposButtom(GraphicsPath path, Rectangle rectBox, int nApposCode, int nCornerRadius, Graphics graph)
        {
            // Width 100 and radius 10 give min(80, 20) = 20; width 30 gives 10; the floor is 6.
            int nApposWidth = Math.Max(Math.Min(rectBox.Width - nCornerRadius*2,20),6);
            // Other codes add no lines, leaving a straight bottom edge.
            if (nApposCode == (int)EDialogApposCode.BottomLeft)
            {
                // Example: left 0, right 100, bottom 50, radius 10, tail 20: x = min(20, 70) = 20,
                // so the base runs from 20 to 40 and the tip is at (50, 70).
                int x = Math.Min(rectBox.Left + nCornerRadius + 10, rectBox.Right - nCornerRadius - nApposWidth);
                path.AddLine(x + nApposWidth, rectBox.Bottom, x + nApposWidth + 10, rectBox.Bottom+20);
                path.AddLine(x, rectBox.Bottom, x-1, rectBox.Bottom);
            }
            if (nApposCode == (int)EDialogApposCode.BottomRight)
            {
                // Mirror case: the base ends 10 before the bottom-right arc and the tip lies 10
                // left of the base.
                int x = Math.Max(rectBox.Right - nCornerRadius - 10, rectBox.Left + nCornerRadius + nApposWidth);
                path.AddLine(x, rectBox.Bottom, x - nApposWidth - 10, rectBox.Bottom+20);
                path.AddLine(x - nApposWidth, rectBox.Bottom, x - nApposWidth-1, rectBox.Bottom);
            }
        }

        public static SSize CalculateTextSize(string strText, CRuntimeFont.EFontSize nFont, Graphics graph, out int nTextLineHeight)
        {
            string[] arrText = SplitText(strText);
            return CalculateTextSize(arrText, nFont, graph, out nTextLineHeight);
        }
        static SSize CalculateTextSize(string[] arrText, CRuntimeFont.EFontSize nFont, Graphics graph, out int nTextLineHeight)
        {
            // Width is the widest line and height the sum of line heights, each truncated to int;
            // nTextLineHeight keeps the last line's height.
            int nMaxTextWidth = 0;
            int nTextHeight = 0;
            nTextLineHeight = 0;
            for (int i = 0; i < arrText.Length; i++)
            {
                SizeF sizeText = graph.MeasureString(arrText[i],CRuntimeFont.Instance.GetFont(nFont));
                if (sizeText.Width > nMaxTextWidth)
                {
                    nMaxTextWidth = (int)sizeText.Width;
                }
                nTextHeight += (int)sizeText.Height;
                nTextLineHeight = (int)sizeText.Height;
            }
            return new SSize(nMaxTextWidth, nTextHeight);
        }
        static string[] SplitText(string strText)
        {
            // Splits on '\n' only, so a '\r' before it stays in the line; an empty string gives
            // one empty line.
            char[] charSplitter = new char[1];
            charSplitter[0] = '\n';
            return strText.Split(charSplitter);
        }
    }
}
