/*
 * Holds pixel paddings, zoom span limits and plot heights. The height helpers choose mobile over
 * compact over full, then subtract the action bar height.
 */
namespace SyriTec.DataViewer.Plotting;

public static class SyritecPlotterLayoutConstants
{
    // padding
    public const int LeftPadding = 100;

    public const int RightPadding = 100;

    public const int BottomPadding = 60;
    public const int TopPadding = 10;

    // --- small padding
    public const int SmallLeftPadding = 80;
    public const int SmallRightPadding = 60;
    public const int SmallBottomPadding = 60;
    public const int SmallTopPadding = 10;
    
    /// <summary>
    /// Zoom span limits, the lower one in milliseconds and the upper one in days.
    /// </summary>
    public const long MinZoomLimitMillis = 500;
    public const long MaxZoomLimitDays = 732;
    
    private const int FullHeight = 500;
    private const int CompactHeight = 320;
    private const int MobileHeight = 220;
    private const int PlotActionsHeight = 70;

    public static int GetTotalHeight(bool isMobile, bool isCompact)
    {
        return isMobile ? MobileHeight : isCompact ? CompactHeight : FullHeight;
    }
    
    public static int GetDrawingSurfaceHeight(bool isMobile, bool isCompact)
    {
        // Full gives 500 − 70 = 430, compact gives 250 and mobile gives 150.
        return GetTotalHeight(isMobile, isCompact) - PlotActionsHeight;
    }
}
