using SyriTec.DataViewer.Common.BulkDataResultModels;
using SyriTec.DataViewer.Common.Utilities;
using static SyriTec.DataViewer.Plotting.Tests.SeriesPlotterTests;

namespace SyriTec.DataViewer.Plotting.Tests;

public class SplitPlotDataTests
{
    [Fact]
    public void RunsBreakOnlyWhereTheGapExceedsTheDelta()
    {
        List<BulkDataPoint> points = Realtime(0, 1, 2, 4, 5).Values;

        var runs = points.SplitPlotData(TimeSpan.FromHours(1));

        Assert.Equal([[0d, 1, 2], [4d, 5]], runs.Select(r => r.Cast<RealtimeDataPoint>().Select(p => p.Value).ToArray()));
        Assert.Empty(Array.Empty<BulkDataPoint>().SplitPlotData(TimeSpan.FromHours(1)));
    }
}
