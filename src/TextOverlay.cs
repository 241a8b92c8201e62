/*
 * Text overlay settings. VideoOverlay.Draw passes them to native code and uses the ls helpers to
 * split FontStyle into separate bold and italic flags.
 */
using System;
using System.Drawing;

namespace Alleza.VideoCapture
{
    public class TextOverlay : Overlay
    {
        public String Text { get; set; }
        public String FontName { get; set; }
        public int FontSize { get; set; }
        public Color ForegroundColor { get; set; }
        public Color BackgroundColor { get; set; }
        public FontStyleEnum FontStyle { get; set; }
        public bool Underline { get; set; }

        /// <summary>
        /// True for Bold and for BoldItalic, so BoldItalic (3) makes both this and lsItalic return
        /// true.
        /// </summary>
        public bool lsBold()
        {
            return FontStyle == FontStyleEnum.Bold || FontStyle == FontStyleEnum.BoldItalic;
        }

        public bool lsItalic()
        {
            return FontStyle == FontStyleEnum.Italic || FontStyle == FontStyleEnum.BoldItalic;
        }

        public bool lsUnderline()
        {
            return Underline;
        }
    }

    /// <summary>
    /// The values combine bitwise: Bold 1 plus Italic 2 gives BoldItalic 3.
    /// </summary>
    public enum FontStyleEnum
    {
        Regular=0,
        Bold=1,
        Italic=2,
        BoldItalic=3,
    }
}
