/*
 * Maps alarm priorities to fill colours for the light and dark theme, and to a stacking order for
 * the alarm bar chart.
 */
using System.Drawing;
using SyriTec.DataViewer.Common.Enums;

namespace SyriTec.DataViewer.Common;

public static class AlarmPriorityExtensions
{
    /// <summary>
    /// The discard arm covers Low in the light theme and any value outside the enum, so such a
    /// value draws in Low's light colour.
    /// </summary>
    public static Color GetThemedColor(this AlarmPriority priority, Theme theme = Theme.Light) => (priority, theme) switch
    {
        (AlarmPriority.High, Theme.Dark) => Color.FromArgb(255, 90, 90),
        (AlarmPriority.High, _) => Color.FromArgb(210, 30, 30),
        (AlarmPriority.Medium, Theme.Dark) => Color.FromArgb(255, 225, 80),
        (AlarmPriority.Medium, _) => Color.FromArgb(230, 180, 0),
        (AlarmPriority.Low, Theme.Dark) => Color.FromArgb(110, 230, 240),
        _ => Color.FromArgb(0, 170, 190),
    };

    /// <summary>
    /// Stacking order of the alarm bars: High lowest, so it is drawn at the bottom
    /// </summary>
    public static int GetPriorityOrder(this AlarmPriority priority) => priority switch
    {
        AlarmPriority.High => 0,
        AlarmPriority.Medium => 1,
        _ => 2,
    };
}
