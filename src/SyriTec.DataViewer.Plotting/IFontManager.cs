/*
 * Contract for loading fonts and then fetching one typeface from them.
 */
using SkiaSharp;

namespace SyriTec.DataViewer.Plotting;

public interface IFontManager
{
    Task LoadFonts();
    SKTypeface GetSKTypeface();
}
