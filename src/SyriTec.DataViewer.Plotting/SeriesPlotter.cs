/*
 * Turns bulk data, keyed by plot series, into ScottPlot scatter lines and min/max fill bands that
 * share a date-time x-axis. Each series' points are split into several lists, and each list
 * becomes its own plottable, so no line joins one list to the next. Series are mapped to y-axes
 * through a list of AxisInfo entries: the first axis created is the plot's left axis, later ones
 * are new right axes, and a series matching an existing entry reuses that axis. Callers can keep
 * that list and pass it to the Scale overload to reapply the stored y ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ScottPlot;
using ScottPlot.Plottables;
using NodaTime;
using System.Text.RegularExpressions;
using SyriTec.DataViewer.Common.Enums;
using SyriTec.DataViewer.Common.Models;
using SyriTec.DataViewer.Common.Utilities;
using SyriTec.DataViewer.Common.BulkDataResultModels;

namespace SyriTec.DataViewer.Plotting
{
    public partial class SeriesPlotter : PlotterBase
    {
        public Plot CreatePrintableScatterPlot(
            IDictionary<DataPlotSeriesModel, BulkDataResult> seriesBulkData,
            DateTime start,
            DateTime end,
            DateTimeZone labelTimeZone,
            DateTime? ImplantDate,
            DateTimeZone ImplantDateTimeZone
        )
        {
            Plot plot = new();
            StylePlot(plot, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone);
            PlotScatter(plot, seriesBulkData);
            // This resolves to the base Scale overload, so the y-axes keep the limits taken from
            // each series when they were created.
            Scale(plot, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone);
            return plot;
        }

        public void PlotScatter(Plot plot, IDictionary<DataPlotSeriesModel, BulkDataResult> seriesBulkData, List<AxisInfo>? yAxes = null, Theme theme = Theme.Light, bool smallPadding = false)
        {
            // A fresh list means axis matching only spans this call; passing a caller's list lets
            // the entries built here be read later by Scale.
            yAxes ??= new();

            plot.Clear();
            StylePlot(plot, smallPadding);

            // Keys come from a dictionary, so ToDictionary sees no duplicates; each value holds
            // that series' point lists after splitting with its BreakCutoffDelta.
            Dictionary<DataPlotSeriesModel, List<List<BulkDataPoint>>> splitPlotData = seriesBulkData
                .ToDictionary(
                    d => d.Key,
                    d => d.Value.Values.SplitPlotData(d.Value.BreakCutoffDelta)
                );

            // add min-Max filled area for trend series with min-max displaytype first to make room for legend
            foreach (var (series, _) in seriesBulkData.Where(s => s.Key.DisplayType == TrendDisplayType.MinMax && s.Value.DataType == DataSeriesType.Trend))
            {
                // Fills are added before any line, and plottables render in the order they were
                // added, so each mean line is drawn over its band.
                AddTrendSeriesMinMax(plot, series, splitPlotData[series], yAxes, theme, smallPadding);
            }

            // add main actual series plot
            foreach (var (series, result) in seriesBulkData)
            {
                if (result.DataType == DataSeriesType.Trend)
                {
                    AddTrendSeries(plot, series, splitPlotData[series], yAxes, theme, smallPadding);
                }
                else
                {
                    // Every data type other than trend is treated as realtime.
                    AddRealTimeSeries(plot, series, splitPlotData[series], yAxes, theme, smallPadding);
                }
            }
        }

        private void AddTrendSeriesMinMax(Plot plot, DataPlotSeriesModel series, List<List<BulkDataPoint>> plotDatas, List<AxisInfo> axesInfos, Theme theme = Theme.Light, bool smallPadding = false)
        {
            foreach (List<BulkDataPoint> data in plotDatas)
            {
                double[] xValues = data.Select(o => o.EventDate.ToOADate()).ToArray();
                // Cast throws if a point is not a TrendDataPoint; only trend data is routed here.
                IEnumerable<TrendDataPoint> trendData = data.Cast<TrendDataPoint>();
                double[] minValues = trendData.Select(o => o.Min).ToArray();
                double[] maxValues = trendData.Select(o => o.Max).ToArray();
                FillY f = plot.Add.FillY(xValues, minValues, maxValues);

                // This runs once per segment, so a series split into several lists looks up its
                // axis several times.
                AxisInfo info = GetOrAddMatchingAxisForSeries(plot, series, axesInfos, theme, smallPadding);

                f.Axes.YAxis = info.Axis;
                f.Axes.XAxis = plot.Axes.Bottom;

                StyleFill(f, series, theme);
            }
        }

        private void AddTrendSeries(Plot plot, DataPlotSeriesModel series, List<List<BulkDataPoint>> plotDatas, List<AxisInfo> axesInfos, Theme theme = Theme.Light, bool smallPadding = false)
        {
            foreach (List<BulkDataPoint> data in plotDatas)
            {
                double[] xValues = data.Select(o => o.EventDate.ToOADate()).ToArray();
                IEnumerable<TrendDataPoint> trendData = data.Cast<TrendDataPoint>();
                // MinMax draws the mean as its line because the band comes from
                // AddTrendSeriesMinMax; any other display type throws.
                IEnumerable<double> yValues = series.DisplayType switch
                {
                    TrendDisplayType.MinMax or TrendDisplayType.Mean => trendData.Select(o => o.Mean),
                    TrendDisplayType.Minimum => trendData.Select(o => o.Min),
                    TrendDisplayType.Maximum => trendData.Select(o => o.Max),
                    _ => throw new NotImplementedException($"Plotting for trend display type {series.DisplayType} not implemented")
                };

                Scatter s = plot.Add.Scatter(xValues, yValues.ToArray());
                s.LegendText = series.Name;

                AxisInfo info = GetOrAddMatchingAxisForSeries(plot, series, axesInfos, theme, smallPadding);

                s.Axes.YAxis = info.Axis;
                s.Axes.XAxis = plot.Axes.Bottom;

                s.LineStyle.Width = 1.5f; // bold lines for trends to distinguish better

                StyleScatter(s, series, theme);
            }
        }

        private void AddRealTimeSeries(Plot plot, DataPlotSeriesModel series, List<List<BulkDataPoint>> plotDatas, List<AxisInfo> axesInfos, Theme theme = Theme.Light, bool smallPadding = false)
        {
            foreach (List<BulkDataPoint> data in plotDatas)
            {
                // store values first to avoid multiple enumeration with ToArray calls
                double[] xValues = data.Select(o => o.EventDate.ToOADate()).ToArray();
                // Cast throws if a point is not a RealtimeDataPoint.
                double[] yValues = data.Cast<RealtimeDataPoint>().Select(v => v.Value).ToArray();
                Scatter s = plot.Add.Scatter(xValues, yValues);
                s.LegendText = series.Name;

                AxisInfo info = GetOrAddMatchingAxisForSeries(plot, series, axesInfos, theme, smallPadding);

                s.Axes.YAxis = info.Axis;
                s.Axes.XAxis = plot.Axes.Bottom;

                StyleScatter(s, series, theme);
            }
        }

        private AxisInfo GetOrAddMatchingAxisForSeries(Plot plot, DataPlotSeriesModel series, List<AxisInfo> existingAxes, Theme theme, bool smallPadding)
        {
            // remove sub/sup tags
            string unit = SupSubTag().Replace(series.Series.Units.Name, "");
            AxisInfo? info = existingAxes.FirstOrDefault(o => o.Matches(series));

            // create new axis if needed, with its style, min/max and label text
            if (info is null)
            {
                IYAxis axis;
                // The first axis the plot needs reuses the default left axis, and every later one
                // gets its own right axis.
                bool leftAxis = !existingAxes.Any();
                if (leftAxis)
                {
                    axis = plot.Axes.Left;
                    // Removes every right-edge axis, the default one included, so only axes added
                    // below appear on the right.
                    plot.Axes.Remove(Edge.Right);
                }
                else
                {
                    axis = plot.Axes.AddRightAxis();
                    axis.Label.Text = series.Name;
                }
                // A missing lower limit becomes 0, not NaN, while a missing upper limit stays NaN.
                axis.Min = series.MinPlotLimit ?? default;
                axis.Max = series.MaxPlotLimit ?? double.NaN;
                // Right axes are created after StyleAxes has run, so they are styled here; the
                // reused left axis is restyled too.
                StyleAxis(axis, theme, smallPadding);
                info = new AxisInfo(axis, unit, leftAxis);
                existingAxes.Add(info);
            }
            else
            {
                // For an existing axis, the series' unit is recorded on the shared entry.
                info.AddUnits(unit);
            }

            return info;
        }

        public void Scale(Plot plot, DateTime start, DateTime end, DateTimeZone labelTimeZone, DateTime? ImplantDate, DateTimeZone ImplantDateTimeZone, List<AxisInfo> axisInfos, bool autoScaleYAxis = false)
        {
            // The base call applies autoscale if asked and fixes the x range; the y limits are
            // then reapplied below.
            Scale(plot, start, end, labelTimeZone, ImplantDate, ImplantDateTimeZone, autoScaleYAxis);

            // override any limits we have explicitly set
            foreach (AxisInfo info in axisInfos)
            {
                // With autoscale on, only overridden axes get their stored limits; with autoscale
                // off, every axis gets its stored Min and Max.
                if (info.HasOverriddenRange || !autoScaleYAxis)
                {
                    info.Axis.Min = info.Min;
                    info.Axis.Max = info.Max;
                }
            }
        }

        protected override void StylePlot(Plot plot, bool smallPadding)
        {
            base.StylePlot(plot, smallPadding);

            // no vertical margin to keep it clean
            plot.Axes.Margins(0, 0.05);
        }


        private void StyleScatter(Scatter scatter, DataPlotSeriesModel series, Theme theme)
        {
            scatter.Color = GetColorFromSeries(series, theme);
            // Markers are hidden so each series draws as a plain line.
            scatter.MarkerStyle.IsVisible = false;
        }

        private void StyleFill(FillY fillY, DataPlotSeriesModel series, Theme theme)
        {
            // At 40% opacity the band stays lighter than its series line, which uses the same
            // color.
            fillY.FillColor = GetColorFromSeries(series, theme).WithAlpha(0.4);
            fillY.LineColor = PlotterBase.Transparent;
        }

        private Color GetColorFromSeries(DataPlotSeriesModel series, Theme theme = Theme.Light)
        {
            // Resolves the series color for the current theme and converts it to a ScottPlot
            // color.
            return Color.FromColor(series.Color.GetThemedColor(theme));
        }

        /// <summary>
        /// Matches opening and closing sup and sub tags, lowercase only.
        /// </summary>
        [GeneratedRegex("</?(sup|sub)>")]
        private static partial Regex SupSubTag();
    }
}
