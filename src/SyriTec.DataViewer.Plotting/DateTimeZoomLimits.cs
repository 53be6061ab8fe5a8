/*
 * Axis rule that runs on each render and keeps the X span between a minimum and a maximum. Both
 * are stored in days because OADate axis values are days. A span outside the limits is reset
 * around its current centre, so a 100 ms span with a 500 ms minimum becomes 500 ms.
 */
using ScottPlot;

namespace SyriTec.DataViewer.Plotting;

/// <summary>
/// Prevents zooming in too close or out too far on a dotnet datetime xaxis
/// </summary>
internal class DateTimeZoomLimits : IAxisRule
{
    private readonly IXAxis XAxis;
    public double Minimum { get; init; }
    public double Maximum { get; init; }

    public DateTimeZoomLimits(IXAxis xAxis, TimeSpan minimum, TimeSpan maximum)
    {
        XAxis = xAxis;
        Minimum = minimum.TotalDays;
        Maximum = maximum.TotalDays;
    }

    public void Apply(RenderPack rp, bool beforeLayout)
    {
        if (XAxis.Range.Span < Minimum)
        {
            var newMin = XAxis.Range.Center - Minimum / 2;
            var newMax = XAxis.Range.Center + Minimum / 2;
            XAxis.Range.Set(newMin, newMax);
        }

        if (XAxis.Range.Span > Maximum)
        {
            var newMin = XAxis.Range.Center - Maximum / 2;
            var newMax = XAxis.Range.Center + Maximum / 2;
            XAxis.Range.Set(newMin, newMax);
        }
    }
}
