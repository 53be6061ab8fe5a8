/*
 * Value key that identifies a loaded font by name, weight and italics.
 */
namespace SyriTec.DataViewer.Plotting;

public readonly struct Typeface
{
    public required string Name { get; init; }
    public required int Weight { get; init; } 
    public required bool Italic { get; init; } 
}
