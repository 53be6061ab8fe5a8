/*
 * Wraps a ScottPlot Y axis so several series can share it. The axis range present at construction
 * is kept as the configured range, and Min and Max overrides sit on top of it until cleared. Each
 * distinct unit string is merged into the axis label, and Matches tells a caller whether a series
 * with given plot limits can reuse this axis.
 */
using SyriTec.DataViewer.Common.Models;
using ScottPlot;

namespace SyriTec.DataViewer.Plotting;

public class AxisInfo
{
    public AxisInfo(IYAxis axis, string units, bool isLeft)
    {
        // Captured before any override so that ClearSelectedRange can put the axis back to this
        // range.
        _seriesConfiguredMin = axis.Min;
        _seriesConfiguredMax = axis.Max;
        Axis = axis;
        AddUnits(units);
        IsLeft = isLeft;
    }

    public IYAxis Axis { get; private init; }

    private readonly double _seriesConfiguredMin;
    private readonly double _seriesConfiguredMax;
    
    private double? _overriddenMin;
    private double? _overriddenMax;

    private HashSet<string> Units { get; init; } = new();

    public string Name
    {
        get => Axis.Label.Text;
        private set => Axis.Label.Text = value;
    }

    public double Min {
        get => _overriddenMin ?? _seriesConfiguredMin; 
        set
        {
            _overriddenMin = value;
            Axis.Min = value;
        }
    }
    
    public double Max {
        get => _overriddenMax ?? _seriesConfiguredMax; 
        set
        {
            _overriddenMax = value;
            Axis.Max = value;
        }
    }

    public bool HasOverriddenRange => _overriddenMax.HasValue || _overriddenMin.HasValue;

    public void ClearSelectedRange()
    {
        _overriddenMin = null;
        _overriddenMax = null;
        Axis.Min = _seriesConfiguredMin;
        Axis.Max = _seriesConfiguredMax;
    }

    public bool IsLeft { get; set; }

    public void AddUnits(string newUnits)
    {
        // The set drops duplicates, so adding V, then A, then V again leaves a label that lists V
        // and A once each.
        Units.Add(newUnits);
        Name = string.Join(", ", Units);
    }

    public bool Matches(DataPlotSeriesModel series)
    {
        // A limit the series leaves unset matches anything, while a limit it sets must equal the
        // configured value exactly.
        return (!series.MinPlotLimit.HasValue || _seriesConfiguredMin == series.MinPlotLimit.Value)
               && (!series.MaxPlotLimit.HasValue || _seriesConfiguredMax == series.MaxPlotLimit.Value);
    }
}
