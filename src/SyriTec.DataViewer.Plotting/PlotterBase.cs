/*
 * Sets up ScottPlot plots for time series: fixed pixel padding, transparent backgrounds, a hidden
 * legend, a date-time bottom axis with a time-zone-aware tick generator and zoom limits, and
 * theme-colored axes. The public StylePlot runs layout, then the time axis, then axis styling.
 * Scale later pins the x range to a start/end window and reuses the stored tick generator when the
 * bottom axis is already date-time.
 */
using System;
using ScottPlot;
using ScottPlot.AxisPanels;
using SyriTec.DataViewer.Common.Enums;
using SyriTec.DataViewer.Common.Utilities;
using NodaTime;

namespace SyriTec.DataViewer.Plotting
{
    public abstract class PlotterBase
    {
        /// <summary>
        /// White with zero alpha, used wherever an element should show no color, such as
        /// backgrounds, frame lines, minor ticks and fill outlines.
        /// </summary>
        protected static Color Transparent = new(255, 255, 255, 0);

        /// <summary>
        /// Set by SetTimeAxis and kept so Scale can change the label time zone in place; Scale
        /// assumes it is non-null whenever the bottom axis is already a DateTimeXAxis.
        /// </summary>
        protected TimeZoneSensitiveDateTimeTickGenerator TickGenerator;

        protected virtual void SetTimeAxis(Plot plot, DateTime start, DateTime end, DateTimeZone labelTimeZone, DateTime? ImplantDate, DateTimeZone ImplantDateTimeZone)
        {
            // Replaces the bottom axis with a date-time axis, so the tick generator and styles
            // below must be applied after this call.
            plot.Axes.DateTimeTicksBottom();
            TickGenerator = new(labelTimeZone, ImplantDate, ImplantDateTimeZone);
            plot.Axes.Bottom.TickGenerator = TickGenerator;
            // remove visible ticks (only want tick marks)
            plot.Axes.Bottom.MinorTickStyle.Width = 0;
            plot.Axes.Bottom.MajorTickStyle.Width = 0;
            // set tick length
            plot.Axes.Bottom.MinorTickStyle.Length = 10;

            // clear existing rules and then add our rule.
            plot.Axes.Rules.Clear();
            // Clearing first keeps repeated calls, such as from Scale, from stacking zoom rules;
            // the rule bounds the visible x span between the configured millisecond minimum and
            // day maximum.
            plot.Axes.Rules.Add(new DateTimeZoomLimits(plot.Axes.Bottom, TimeSpan.FromMilliseconds(SyritecPlotterLayoutConstants.MinZoomLimitMillis), TimeSpan.FromDays(SyritecPlotterLayoutConstants.MaxZoomLimitDays)));
        }

        public virtual void StylePlot(Plot plot, DateTime startDate, DateTime endDate, DateTimeZone labelTimeZone, DateTime? ImplantDate, DateTimeZone ImplantDateTimeZone, Theme theme = Theme.Light, bool smallPadding = false)
        {
            StylePlot(plot, smallPadding);
            // The time axis is set before StyleAxes so that the new bottom axis also gets theme
            // colors and font sizes.
            SetTimeAxis(plot, startDate, endDate, labelTimeZone, ImplantDate, ImplantDateTimeZone);
            StyleAxes(plot, theme, smallPadding);
        }

        protected virtual void StylePlot(Plot plot, bool smallPadding)
        {
            // Fixed padding keeps the data area in place whatever the tick label widths;
            // PixelPadding takes left, right, bottom, top.
            plot.Layout.Fixed(smallPadding
                ? new PixelPadding(SyritecPlotterLayoutConstants.SmallLeftPadding, SyritecPlotterLayoutConstants.SmallRightPadding, SyritecPlotterLayoutConstants.SmallBottomPadding, SyritecPlotterLayoutConstants.SmallTopPadding)
                : new PixelPadding(SyritecPlotterLayoutConstants.LeftPadding, SyritecPlotterLayoutConstants.RightPadding, SyritecPlotterLayoutConstants.BottomPadding, SyritecPlotterLayoutConstants.TopPadding));
            plot.DataBackground.Color = Transparent;
            plot.FigureBackground.Color = Transparent;
            plot.Legend.IsVisible = false;
        }

        public virtual void StyleAxes(Plot plot, Theme theme, bool smallPadding)
        {
            foreach (var axis in plot.Axes.GetAxes())
            {
                StyleAxis(axis, theme, smallPadding);
            }
        }

        protected virtual void StyleAxis(IAxis axis, Theme theme, bool smallPadding)
        {
            axis.FrameLineStyle.Width = 0;
            axis.FrameLineStyle.Color = Transparent;

            Color tickColor = Color.FromColor(theme.GetAxisColor());
            axis.MinorTickStyle.Color = Transparent;
            axis.MajorTickStyle.Color = tickColor;
            axis.TickLabelStyle.ForeColor = tickColor;
            // Text is 10 pt with the small padding layout and 12 pt otherwise.
            axis.TickLabelStyle.FontSize = smallPadding ? 10 : 12;
            axis.Label.FontSize = smallPadding ? 10 : 12;
            axis.Label.ForeColor = tickColor;
        }

        public virtual void Scale(Plot plot, DateTime start, DateTime end, DateTimeZone labelTimeZone, DateTime? ImplantDate, DateTimeZone ImplantDateTimeZone, bool autoScaleYAxis = false)
        {

            if (autoScaleYAxis)
            {
                // Do not set plot axis limits (which would disable auto range) to allow y-axis autoscale to work
                plot.Axes.AutoScale(false, false);
            }
            // check if time axis changed from the other one
            if (plot.Axes.Bottom is DateTimeXAxis)
            {
                // The bottom axis is already date-time, so only the label zone changes on the
                // existing generator, without rebuilding the axis or the zoom rules.
                TickGenerator.LabelTimeZone = labelTimeZone;
            }
            else
            {
                SetTimeAxis(plot, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone);
            }
            // set the x-axis range
            plot.Axes.Bottom.Min = start.ToOADate();
            plot.Axes.Bottom.Max = end.ToOADate();
        }
    }
}
