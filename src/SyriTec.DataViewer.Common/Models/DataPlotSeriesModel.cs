/*
 * Describes how one series is drawn: its name, unit text, trend display, value limits and a colour
 * for each theme.
 */
using SyriTec.DataViewer.Common.Enums;

namespace SyriTec.DataViewer.Common.Models;

public class DataPlotSeriesModel
{
    public required string Name { get; init; }
    public required SeriesModel Series { get; init; }
    public TrendDisplayType DisplayType { get; init; }
    /// <summary>
    /// A null limit lets the axis scale to the data, and a series with no limits at all shares the
    /// first axis.
    /// </summary>
    public double? MinPlotLimit { get; init; }
    public double? MaxPlotLimit { get; init; }
    public required ThemedColor Color { get; init; }
}

public class SeriesModel
{
    public required UnitsModel Units { get; init; }
}

public class UnitsModel
{
    /// <summary>
    /// Unit text, may hold &lt;sup&gt;/&lt;sub&gt; tags
    /// </summary>
    public required string Name { get; init; }
}

public record ThemedColor(System.Drawing.Color Light, System.Drawing.Color Dark)
{
    public System.Drawing.Color GetThemedColor(Theme theme) => theme == Theme.Dark ? Dark : Light;
}
