/*
 * Gives the axis colour for a theme: light grey on Dark, dim grey otherwise.
 */
using System.Drawing;
using SyriTec.DataViewer.Common.Enums;

namespace SyriTec.DataViewer.Common.Utilities;

public static class ThemeExtensions
{
    public static Color GetAxisColor(this Theme theme) => theme == Theme.Dark ? Color.LightGray : Color.DimGray;
}
