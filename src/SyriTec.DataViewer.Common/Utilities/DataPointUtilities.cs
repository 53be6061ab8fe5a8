using SyriTec.DataViewer.Common.BulkDataResultModels;

namespace SyriTec.DataViewer.Common.Utilities;

public static class DataPointUtilities
{
    /// <summary>
    /// Number of buckets the time range of the alarm chart is cut into
    /// </summary>
    public const int NoAlarmDataPoints = 100;

    /// <summary>
    /// Splits the points into runs, starting a new run wherever the gap to the previous point is greater than the delta
    /// </summary>
    public static List<List<BulkDataPoint>> SplitPlotData(this IEnumerable<BulkDataPoint> values, TimeSpan breakCutoffDelta)
    {
        List<List<BulkDataPoint>> runs = new();
        BulkDataPoint? previous = null;
        foreach (BulkDataPoint value in values)
        {
            // The gap check is strict, so points exactly the delta apart stay joined; with 1 h,
            // hours 1, 2, 5, 6 give [1, 2] and [5, 6]. A backwards step never splits, and empty
            // input gives no runs.
            if (previous is null || value.EventDate - previous.EventDate > breakCutoffDelta)
            {
                runs.Add(new());
            }
            runs[^1].Add(value);
            previous = value;
        }
        return runs;
    }
}
