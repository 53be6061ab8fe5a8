/*
 * Checks the series chart: realtime and trend data drawn as lines and bands, y axes shared or kept
 * apart by plot limits, and the field each trend display type plots. It also checks the selected y
 * range and theme colours on the interactive path. Start, Berlin, Series and Realtime also serve
 * the other test classes.
 */
using NodaTime;
using ScottPlot;
using ScottPlot.Plottables;
using SyriTec.DataViewer.Common.BulkDataResultModels;
using SyriTec.DataViewer.Common.Enums;
using SyriTec.DataViewer.Common.Models;
using SyriTec.DataViewer.Plotting;
using DrawingColor = System.Drawing.Color;

namespace SyriTec.DataViewer.Plotting.Tests;

public class SeriesPlotterTests
{
    internal static readonly DateTime Start = new(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc);
    internal static readonly DateTimeZone Berlin = DateTimeZoneProviders.Tzdb["Europe/Berlin"];

    internal static DataPlotSeriesModel Series(string name, string units, double? min, double? max, TrendDisplayType displayType = TrendDisplayType.Mean) => new()
    {
        Name = name,
        Series = new() { Units = new() { Name = units } },
        DisplayType = displayType,
        MinPlotLimit = min,
        MaxPlotLimit = max,
        Color = new ThemedColor(DrawingColor.Blue, DrawingColor.Orange),
    };

    /// <summary>
    /// Hour h becomes value h at Start plus h hours, and hours more than one apart start a new run.
    /// </summary>
    internal static BulkDataResult Realtime(params int[] hours) => new()
    {
        DataType = DataSeriesType.Realtime,
        BreakCutoffDelta = TimeSpan.FromHours(1),
        Values = hours.Select(h => (BulkDataPoint)new RealtimeDataPoint { EventDate = Start.AddHours(h), Value = h }).ToList(),
    };

    /// <summary>
    /// Trend points carry Min h − 1, Mean h and Max h + 1, so each display type yields a distinct
    /// line.
    /// </summary>
    private static BulkDataResult Trend(params int[] hours) => new()
    {
        DataType = DataSeriesType.Trend,
        BreakCutoffDelta = TimeSpan.FromHours(1),
        Values = hours.Select(h => (BulkDataPoint)new TrendDataPoint { EventDate = Start.AddHours(h), Min = h - 1, Mean = h, Max = h + 1 }).ToList(),
    };

    private static double[] Ys(Scatter scatter) => scatter.Data.GetScatterPoints().Select(p => p.Y).ToArray();

    [Fact]
    public void PrintableChartDrawsBandLinesAndAxesPerPlotLimits()
    {
        var flow = Series("Flow", "l/min", 0, 10);
        var pressure = Series("Pressure", "mm<sup>2</sup>", 40, 120, TrendDisplayType.MinMax);
        var temperature = Series("Temperature", "°C", 40, 120);
        var data = new Dictionary<DataPlotSeriesModel, BulkDataResult>
        {
            [flow] = Realtime(1, 2, 5, 6),
            [pressure] = Trend(1, 2, 3),
            [temperature] = Trend(1, 2),
        };

        Plot plot = new SeriesPlotter().CreatePrintableScatterPlot(data, Start, Start.AddDays(1), Berlin, null, Berlin);

        // Only the MinMax pressure series gets a band, and it is drawn on the left axis.
        FillY band = Assert.Single(plot.GetPlottables<FillY>());
        Assert.Equal(plot.Axes.Left, band.Axes.YAxis);
        Scatter[] lines = plot.GetPlottables<Scatter>().ToArray();
        // Flow's hours 1, 2, 5 and 6 break at the three-hour gap into two lines, and pressure
        // draws its Mean line as well as the band.
        Assert.Equal(["Flow", "Flow", "Pressure", "Temperature"], lines.Select(s => s.LegendText));
        Assert.Equal([1d, 2], Ys(lines[0]));
        Assert.Equal([5d, 6], Ys(lines[1]));
        Assert.Equal([1d, 2, 3], Ys(lines[2]));
        // Pressure and temperature, both limited to 40–120, share the left axis, whose label joins
        // their units with the sup tags removed.
        Assert.Equal("mm2, °C", plot.Axes.Left.Label.Text);
        IYAxis right = Assert.Single(plot.Axes.GetYAxes(), a => a != plot.Axes.Left);
        Assert.Equal("l/min", right.Label.Text);
        // Flow keeps its own axis, fixed to its limits of 0 to 10.
        Assert.Equal((0d, 10d), (right.Min, right.Max));
        Assert.Equal(right, lines[0].Axes.YAxis);
        Assert.Equal((Start.ToOADate(), Start.AddDays(1).ToOADate()), (plot.Axes.Bottom.Min, plot.Axes.Bottom.Max));
    }

    [Fact]
    public void SeriesWithoutMaxPlotLimitScalesToItsDataAndOneWithoutLimitsSharesTheFirstAxis()
    {
        // Rate has only a minimum and Rate 2 has no limits, while Flow and Pressure have full
        // limits.
        var data = new Dictionary<DataPlotSeriesModel, BulkDataResult>
        {
            [Series("Rate", "bpm", 1, null)] = Realtime(1, 2),
            [Series("Flow", "l/min", 0, 10)] = Realtime(1, 2),
            [Series("Pressure", "mmHg", 40, 120)] = Realtime(1, 2),
            [Series("Rate 2", "bpm", null, null)] = Realtime(3, 4),
        };

        Plot plot = new SeriesPlotter().CreatePrintableScatterPlot(data, Start, Start.AddDays(1), Berlin, null, Berlin);
        // The plot is rendered once before the axis limits are read.
        plot.ToSvg();

        // Rate 2 joins Rate on the left axis, which leaves three axes: the left one, Flow's and
        // Pressure's.
        Assert.Equal(3, plot.Axes.GetYAxes().Count());
        Assert.Equal(plot.Axes.Left, plot.GetPlottables<Scatter>().Last().Axes.YAxis);
        // The left axis reaches over both rates' data, from 1 to 4.
        Assert.True(plot.Axes.Left.Min <= 1 && plot.Axes.Left.Max >= 4);
    }

    [Theory]
    [InlineData(TrendDisplayType.Minimum, new[] { 0d, 1 })]
    [InlineData(TrendDisplayType.Maximum, new[] { 2d, 3 })]
    public void TrendLineFollowsDisplayType(TrendDisplayType displayType, double[] expected)
    {
        var data = new Dictionary<DataPlotSeriesModel, BulkDataResult> { [Series("P", "mmHg", 0, 5, displayType)] = Trend(1, 2) };

        Plot plot = new SeriesPlotter().CreatePrintableScatterPlot(data, Start, Start.AddDays(1), Berlin, null, Berlin);

        // Display types other than MinMax draw no band, only one line of the chosen field.
        Assert.Empty(plot.GetPlottables<FillY>());
        Assert.Equal(expected, Ys(Assert.Single(plot.GetPlottables<Scatter>())));
    }

    [Fact]
    public void InteractiveChartKeepsSelectedRangeThroughScaleAndUsesTheme()
    {
        var plotter = new SeriesPlotter();
        var series = Series("Flow", "l/min", 0, 10);
        var data = new Dictionary<DataPlotSeriesModel, BulkDataResult> { [series] = Realtime(1, 2) };
        List<AxisInfo> yAxes = new();
        Plot plot = new();
        DateTime end = Start.AddDays(1);

        plotter.StylePlot(plot, Start, end, Berlin, null, Berlin, Theme.Dark, true);
        plotter.PlotScatter(plot, data, yAxes, Theme.Dark, true);
        AxisInfo info = Assert.Single(yAxes);
        // Setting Min and Max marks a selected range, which Scale keeps even with y autoscaling
        // on.
        info.Min = 2;
        info.Max = 4;
        plotter.Scale(plot, Start, end, Berlin, null, Berlin, yAxes, autoScaleYAxis: true);

        Assert.Equal((2d, 4d), (info.Axis.Min, info.Axis.Max));
        info.ClearSelectedRange();
        Assert.Equal((0d, 10d), (info.Axis.Min, info.Axis.Max));
        // The Dark theme picks the ThemedColor's Dark entry and LightGray axis text.
        Assert.Equal(Color.FromColor(DrawingColor.Orange), Assert.Single(plot.GetPlottables<Scatter>()).Color);
        Assert.Equal(Color.FromColor(DrawingColor.LightGray), info.Axis.TickLabelStyle.ForeColor);

        // Redrawing in Light leaves a single scatter, so earlier series are not kept, and the
        // colours switch to Blue and DimGray.
        plotter.PlotScatter(plot, data, new List<AxisInfo>(), Theme.Light);
        Assert.Equal(Color.FromColor(DrawingColor.Blue), Assert.Single(plot.GetPlottables<Scatter>()).Color);
        Assert.Equal(Color.FromColor(DrawingColor.DimGray), plot.Axes.Left.TickLabelStyle.ForeColor);
    }
}
