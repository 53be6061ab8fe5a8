/*
 * Renders a plot to SVG text. It records the plot onto a Skia picture of the given size, then
 * converts that picture with Svg.Skia on a white background.
 */
using ScottPlot;
using SkiaSharp;
using Svg.Skia;
using System.Text.RegularExpressions;

namespace SyriTec.DataViewer.Plotting;

public static partial class PlotExtensions
{
    public static string ToSvg(this Plot plot, int width = 1000, int height = 300)
    {
        var pictureRecorder = new SKPictureRecorder();
        var skCanvas = pictureRecorder.BeginRecording(new SKRect(0,0,width, height));
        plot.Render(skCanvas, width, height);
        var skPicture = pictureRecorder.EndRecording();
        using var stream = new MemoryStream(5000);
        skPicture.ToSvg(stream, SKColors.White, 1f, 1f);
        // Writing leaves the stream position at the end, so it is rewound before the SVG is read
        // back as a string.
        stream.Seek(0, SeekOrigin.Begin);
        using var reader = new StreamReader(stream, null, true, -1, true);
        return reader.ReadToEnd();
    }
    
    [GeneratedRegex("(?<textTag><text.+?)(?<x>x=\"[-0-9 .,]+\") (?<y>y=\"[-0-9 .,]+\")(?<textClosingTag>(.|\\n)+?</text>)")]
    private static partial Regex TextTag();
}
