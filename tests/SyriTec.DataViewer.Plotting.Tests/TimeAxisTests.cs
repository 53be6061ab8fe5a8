/*
 * Checks the time axis: tick labels on local time with the implant day, relabelling when Scale
 * gets another zone, and clamping of the zoom span.
 */
using NodaTime;
using ScottPlot;
using SyriTec.DataViewer.Common.Models;
using SyriTec.DataViewer.Common.BulkDataResultModels;
using SyriTec.DataViewer.Plotting;
using static SyriTec.DataViewer.Plotting.Tests.SeriesPlotterTests;

namespace SyriTec.DataViewer.Plotting.Tests;

public class TimeAxisTests
{
    private static readonly Dictionary<DataPlotSeriesModel, BulkDataResult> Data = new() { [Series("Flow", "l/min", 0, 10)] = Realtime(1, 2) };

    private static string LabelAt(Plot plot, DateTime utc)
    {
        // Ticks exist only after a render; the one at the given UTC time is found within 1e-9
        // days.
        plot.RenderInMemory(1000, 400);
        return Assert.Single(plot.Axes.Bottom.TickGenerator.Ticks, t => Math.Abs(t.Position - utc.ToOADate()) < 1e-9).Label;
    }

    [Fact]
    public void LabelsShowLocalTimeAndImplantDayAndFollowScale()
    {
        var plotter = new SeriesPlotter();
        DateTime end = Start.AddDays(2);
        DateTime implant = new(2026, 3, 1, 23, 30, 0, DateTimeKind.Utc); // 2 March in Berlin

        Plot plot = plotter.CreatePrintableScatterPlot(Data, Start, end, Berlin, implant, Berlin);

        // 11:00 UTC is 12:00 in Berlin on the start day, one day before the implant date.
        Assert.EndsWith("12:00\nDay -1", LabelAt(plot, Start.AddHours(11)));
        Assert.EndsWith("00:00\nDay 0", LabelAt(plot, Start.AddHours(23)));
        Assert.EndsWith("00:00\nDay 1", LabelAt(plot, Start.AddHours(47)));

        plotter.Scale(plot, Start, end, DateTimeZoneProviders.Tzdb["America/New_York"], implant, Berlin);
        // 41 hours after Start is noon in New York, then five hours behind UTC, yet the day is
        // still counted in Berlin, giving Day 0.
        Assert.EndsWith("12:00\nDay 0", LabelAt(plot, Start.AddHours(41)));
    }

    [Fact]
    public void LabelsHaveNoDayLineWithoutImplant()
    {
        Plot plot = new SeriesPlotter().CreatePrintableScatterPlot(Data, Start, Start.AddDays(1), Berlin, null, Berlin);

        Assert.EndsWith("12:00", LabelAt(plot, Start.AddHours(11)));
    }

    [Theory]
    [InlineData(100, 500)]
    [InlineData(1000L * 60 * 60 * 24 * 1000, 1000L * 60 * 60 * 24 * 732)]
    public void ZoomIsKeptWithinLimitsWhenRendered(long requestedMillis, long keptMillis)
    {
        Plot plot = new SeriesPlotter().CreatePrintableScatterPlot(Data, Start, Start.AddMilliseconds(requestedMillis), Berlin, null, Berlin);

        plot.RenderInMemory(1000, 400);

        // A 100 ms span is widened to 500 ms and a 1000-day span narrowed to 732 days, checked to
        // six decimals of a day.
        Assert.Equal(TimeSpan.FromMilliseconds(keptMillis).TotalDays, plot.Axes.Bottom.Range.Span, 6);
    }
}
