/*
 * Checks the alarm chart: bars stacked by priority, bar width, colours, the axis label and the SVG
 * output.
 */
using ScottPlot;
using ScottPlot.Plottables;
using SyriTec.DataViewer.Common;
using SyriTec.DataViewer.Common.BulkDataResultModels;
using SyriTec.DataViewer.Common.Enums;
using SyriTec.DataViewer.Common.Utilities;
using SyriTec.DataViewer.Plotting;
using static SyriTec.DataViewer.Plotting.Tests.SeriesPlotterTests;

namespace SyriTec.DataViewer.Plotting.Tests;

public class EventsPlotterTests
{
    /// <summary>
    /// Low comes before High and Medium in the first hour, so a passing test shows that stacking
    /// follows priority and not input order.
    /// </summary>
    internal static List<AlarmPriorityPlotDataPoint> Alarms() =>
    [
        new() { StartDate = Start, EndDate = Start.AddHours(1), AlarmPriority = AlarmPriority.Low, Count = 3 },
        new() { StartDate = Start, EndDate = Start.AddHours(1), AlarmPriority = AlarmPriority.High, Count = 2 },
        new() { StartDate = Start, EndDate = Start.AddHours(1), AlarmPriority = AlarmPriority.Medium, Count = 1 },
        new() { StartDate = Start.AddHours(1), EndDate = Start.AddHours(2), AlarmPriority = AlarmPriority.Low, Count = 4 },
    ];

    [Fact]
    public void AlarmChartStacksBarsByPriority()
    {
        DateTime end = Start.AddDays(1);

        Plot plot = new EventsPlotter().CreatePrintableScatterPlot(Alarms(), Start, end, Berlin, null, Berlin);

        Bar[] bars = Assert.Single(plot.GetPlottables<BarPlot>()).Bars.ToArray();
        double firstBucket = Start.AddMinutes(30).ToOADate();
        // Bars keep input order, and each sits mid-bucket. In the first hour High stacks 0–2,
        // Medium 2–3 and Low 3–6, while the lone Low of hour two runs 0–4.
        Assert.Equal(
            [(firstBucket, 3d, 6d), (firstBucket, 0d, 2d), (firstBucket, 2d, 3d), (Start.AddMinutes(90).ToOADate(), 0d, 4d)],
            bars.Select(b => (b.Position, b.ValueBase, b.Value)));
        // Every bar is 0.8 of one of the 100 buckets of the plotted day, in OADate days, not the
        // one-hour width of the input.
        Assert.All(bars, b => Assert.Equal(0.8 * (end.ToOADate() - Start.ToOADate()) / DataPointUtilities.NoAlarmDataPoints, b.Size, 9));
        Assert.Equal(Color.FromColor(AlarmPriority.High.GetThemedColor()), bars[1].FillColor);
        Assert.Equal("Count", plot.Axes.Left.Label.Text);
    }

    [Fact]
    public void SvgExportHoldsTheChart()
    {
        Plot plot = new EventsPlotter().CreatePrintableScatterPlot(Alarms(), Start, Start.AddDays(1), Berlin, null, Berlin);

        string svg = plot.ToSvg(800, 300);

        Assert.StartsWith("<?xml", svg);
        Assert.Contains("<svg", svg);
        // The fill is written as six hex digits, so the alpha byte is masked off.
        Assert.Contains($"fill=\"#{AlarmPriority.High.GetThemedColor().ToArgb() & 0xFFFFFF:X6}\"", svg);
        Assert.Matches(@"<text[^>]*>\s*Count\s*</text>", svg);
    }
}
