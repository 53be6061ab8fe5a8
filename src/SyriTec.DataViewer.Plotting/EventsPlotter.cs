/*
 * Draws alarm counts as stacked bars over a date range. PlotBarChart clears and styles the plot,
 * then turns each data point into a bar centred on its own interval. CreatePrintableScatterPlot
 * does the same on a fresh plot and then scales it with automatic Y limits. Axis styling hides the
 * date tick labels and hides the tick marks on the other axes.
 */
using SyriTec.DataViewer.Common;
using SyriTec.DataViewer.Common.BulkDataResultModels;
using SyriTec.DataViewer.Common.Enums;
using SyriTec.DataViewer.Common.Utilities;
using NodaTime;
using ScottPlot;
using ScottPlot.AxisPanels;

namespace SyriTec.DataViewer.Plotting;

public class EventsPlotter : PlotterBase
{
    public Plot CreatePrintableScatterPlot(List<AlarmPriorityPlotDataPoint> alarmData, DateTime start, DateTime end, DateTimeZone labelTimeZone, DateTime? ImplantDate, DateTimeZone ImplantDateTimeZone)
    {
        var plot = new Plot();
        PlotBarChart(plot, alarmData, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone, smallPadding: false);
        Scale(plot, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone, autoScaleYAxis: true);
        return plot;
    }

    public void PlotBarChart(Plot plot, List<AlarmPriorityPlotDataPoint> data, DateTime start, DateTime end, DateTimeZone labelTimeZone, DateTime? ImplantDate, DateTimeZone ImplantDateTimeZone, Theme theme = Theme.Light, bool smallPadding = false)
    {
        plot.Clear();
        StylePlot(plot, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone, theme, smallPadding);
        plot.Add.Bars(GetBarArray(data, start, end));

        plot.Axes.Left.Label.Text = "Count";
    }

    protected override void StyleAxis(IAxis axis, Theme theme, bool smallPadding)
    {
        base.StyleAxis(axis, theme, smallPadding);
        if (axis is DateTimeXAxis)
        {
            // The date tick labels are hidden by painting them in a transparent colour.
            axis.TickLabelStyle.ForeColor = Transparent;
        }
        else
        {
            axis.MajorTickStyle.Color = Transparent;
            axis.MinorTickStyle.Color = Transparent;
        }
    }

    private Bar[] GetBarArray(List<AlarmPriorityPlotDataPoint> data, DateTime startDate, DateTime endDate)
    {
        // Bars that share a StartDate stack by priority order. A point's base is the sum of counts
        // with lower order at that start, so order 0 with count 3 and order 1 with count 2 give
        // bars spanning 0–3 and 3–5.
        return data.Select(o => new Bar
        {
            FillColor = Color.FromColor(o.AlarmPriority.GetThemedColor()),
            LineWidth = 0,
            Position = (o.StartDate + (o.EndDate - o.StartDate) / 2).ToOADate(),
            Size = GetWidth(startDate, endDate),
            ValueBase = data
                .Where(adp => (adp.StartDate == o.StartDate) && (adp.AlarmPriority.GetPriorityOrder() < o.AlarmPriority.GetPriorityOrder()))
                .Sum(adp => adp.Count),
            Value = data
                .Where(adp => (adp.StartDate == o.StartDate) && (adp.AlarmPriority.GetPriorityOrder() < o.AlarmPriority.GetPriorityOrder()))
                .Sum(adp => adp.Count) + o.Count,
            LineColor = Transparent,
        })
            .ToList()
            .OrderBy(o => o.Position)
            .ToArray();
    }

    private double GetWidth(DateTime startDate, DateTime endDate)
    {
        // Splits the range into NoAlarmDataPoints slots and fills 80% of each slot. A 10-day range
        // with 20 slots gives bars 0.4 days wide.
        return 0.8 * ((endDate.ToOADate() - startDate.ToOADate())  / DataPointUtilities.NoAlarmDataPoints);
    }
}
