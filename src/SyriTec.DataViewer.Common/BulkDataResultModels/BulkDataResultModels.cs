/*
 * Holds the time-stamped values fetched for one plotted series and the per-priority alarm counts
 * of one time bucket.
 */
using SyriTec.DataViewer.Common.Enums;

namespace SyriTec.DataViewer.Common.BulkDataResultModels;

// all dates are UTC

public class BulkDataPoint
{
    public DateTime EventDate { get; init; }
}

public class TrendDataPoint : BulkDataPoint
{
    public double Min { get; init; }
    public double Max { get; init; }
    public double Mean { get; init; }
}

public class RealtimeDataPoint : BulkDataPoint
{
    public double Value { get; init; }
}

public class BulkDataResult
{
    /// <summary>
    /// In every shown builder this is paired with the matching point subclass in Values.
    /// </summary>
    public DataSeriesType DataType { get; init; }
    /// <summary>
    /// Keep these in time order: runs are split on the gap between neighbouring entries, and a
    /// negative gap never starts a new run.
    /// </summary>
    public List<BulkDataPoint> Values { get; init; } = new();

    /// <summary>
    /// Points further apart than this are not joined by a line
    /// </summary>
    public TimeSpan BreakCutoffDelta { get; init; }
}

public class AlarmPriorityPlotDataPoint
{
    public DateTime StartDate { get; init; }
    public DateTime EndDate { get; init; }
    public AlarmPriority AlarmPriority { get; init; }
    public int Count { get; init; }
}
