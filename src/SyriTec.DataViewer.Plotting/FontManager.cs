/*
 * Loads the listed font files through the injected loader into a static dictionary, so every
 * instance shares the same fonts. Entries are keyed by family name, weight and italics. A file
 * that fails to load is logged and skipped.
 */
using Breezer.DependencyInjection;
using SkiaSharp;

namespace SyriTec.DataViewer.Plotting;

public class FontManager: IFontManager
{
    [Inject]
    public required IFontLoader _fontLoader { private get; init; }
    private static readonly string[] fonts =
    [
        "fonts/Apercu Pro Regular.otf",
    ];

    public static Dictionary<Typeface, SKTypeface> LoadedTypefaces { get; } = new();
    
    public async Task LoadFonts()
    {
        foreach (var font in fonts)
        {
            var skTypeface = await _fontLoader.LoadTypeface(font);
            if(skTypeface == null)
            {
                Console.WriteLine($"Typeface ({font}) not loaded");
                continue;
            }

            var typeface = new Typeface
            {
                Name = skTypeface.FamilyName,
                Italic = skTypeface.IsItalic,
                Weight = skTypeface.FontWeight,
            };
            LoadedTypefaces[typeface] = skTypeface;
            Console.WriteLine($"Loaded typeface {skTypeface.FamilyName} {skTypeface.FontWeight} {skTypeface.FontSlant}");
        }
    }

    public SKTypeface GetSKTypeface()
    {
        // Throws if LoadFonts has added no typeface, because First fails on an empty dictionary.
        return LoadedTypefaces.First().Value;
    }
}
