/*
 * Checks that FontManager loads fonts through the handed-in loader and reports a failed load, and
 * checks the layout heights for mobile and compact views.
 */
using SkiaSharp;
using SyriTec.DataViewer.Plotting;

namespace SyriTec.DataViewer.Plotting.Tests;

public class FontAndLayoutTests
{
    private class FakeFontLoader(SKTypeface? typeface) : IFontLoader
    {
        public List<string> Requested { get; } = new();

        public Task<SKTypeface?> LoadTypeface(string fontPath)
        {
            Requested.Add(fontPath);
            return Task.FromResult(typeface);
        }
    }

    [Fact]
    public async Task FontsAreLoadedThroughTheHandedInLoaderOrReported()
    {
        var missing = new FakeFontLoader(null);
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the report can be read, and restored in finally so a
        // failing call cannot leave it redirected.
        Console.SetOut(output);
        try
        {
            await new FontManager { _fontLoader = missing }.LoadFonts();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Typeface (fonts/Apercu Pro Regular.otf) not loaded", output.ToString());
        // LoadedTypefaces is static, so the null typeface must leave it empty before the second
        // manager runs.
        Assert.Empty(FontManager.LoadedTypefaces);

        SKTypeface typeface = SKTypeface.Default;
        var loader = new FakeFontLoader(typeface);
        var manager = new FontManager { _fontLoader = loader };
        await manager.LoadFonts();

        Assert.Equal(["fonts/Apercu Pro Regular.otf"], loader.Requested);
        Typeface key = Assert.Single(FontManager.LoadedTypefaces.Keys);
        // The key is built from the typeface's family name, weight and italic flag.
        Assert.Equal((typeface.FamilyName, typeface.FontWeight, typeface.IsItalic), (key.Name, key.Weight, key.Italic));
        Assert.Same(typeface, manager.GetSKTypeface());
    }

    /// <summary>
    /// In each row the drawing surface is 70 less than the total height.
    /// </summary>
    [Theory]
    [InlineData(true, false, 220, 150)]
    [InlineData(false, true, 320, 250)]
    [InlineData(false, false, 500, 430)]
    public void LayoutHeightsFollowMobileAndCompact(bool isMobile, bool isCompact, int total, int drawingSurface)
    {
        Assert.Equal(total, SyritecPlotterLayoutConstants.GetTotalHeight(isMobile, isCompact));
        Assert.Equal(drawingSurface, SyritecPlotterLayoutConstants.GetDrawingSurfaceHeight(isMobile, isCompact));
    }
}
