/*
 * Choices for theme, trend display, data series kind and alarm priority; AlarmPriority values run
 * High 0, Medium 1, Low 2.
 */
namespace SyriTec.DataViewer.Common.Enums;

public enum Theme
{
    Light,
    Dark,
}

public enum TrendDisplayType
{
    MinMax,
    Mean,
    Minimum,
    Maximum,
}

public enum DataSeriesType
{
    Realtime,
    Trend,
}

public enum AlarmPriority
{
    High,
    Medium,
    Low,
}
