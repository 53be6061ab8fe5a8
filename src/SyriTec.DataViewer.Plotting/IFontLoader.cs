using SkiaSharp;

namespace SyriTec.DataViewer.Plotting;

/// <summary>
/// Loads a font file the host app's own way; handed in by FontManager's caller
/// </summary>
public interface IFontLoader
{
    /// <returns>the typeface, or null when it could not be loaded</returns>
    Task<SKTypeface?> LoadTypeface(string fontPath);
}
