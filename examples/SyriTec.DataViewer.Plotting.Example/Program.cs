// Draws a series chart and an alarm chart of made-up device data and writes them as SVG.
// Usage: dotnet run -- <output folder> [Tzdb zone id]
using NodaTime;
using SkiaSharp;
using SyriTec.DataViewer.Common.BulkDataResultModels;
using SyriTec.DataViewer.Common.Enums;
using SyriTec.DataViewer.Common.Models;
using SyriTec.DataViewer.Common.Utilities;
using SyriTec.DataViewer.Plotting;
using Color = System.Drawing.Color;

// Defaults to the working folder; CreateDirectory does nothing when the folder exists, so reruns
// overwrite the two SVG files.
string outputFolder = args.Length > 0 ? args[0] : ".";
Directory.CreateDirectory(outputFolder);
// The Tzdb indexer throws for an unknown zone id. The same zone serves both the tick labels and
// the count of days since the implant.
DateTimeZone zone = DateTimeZoneProviders.Tzdb[args.Length > 1 ? args[1] : "Europe/Berlin"];
DateTime start = new(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc);
DateTime end = start.AddDays(1);
// With the default zone the implant falls 19 local days before the start, so ticks read Day 19,
// and Day 20 after local midnight.
DateTime implant = new(2026, 2, 10, 9, 30, 0, DateTimeKind.Utc);

// Fonts are loaded once, before either chart is built.
await new FontManager { _fontLoader = new FileFontLoader() }.LoadFonts();

// a realtime flow every 5 minutes and an hourly pressure trend, both with a gap in the afternoon
bool InGap(DateTime t) => t.Hour is >= 13 and < 16;
// 288 five-minute slots, less the 36 between 13:00 and 15:55 UTC, leave 252 flow times; the hourly
// pressure points are the 21 of them that fall on the full hour.
var times = Enumerable.Range(0, 24 * 12).Select(i => start.AddMinutes(5 * i)).Where(t => !InGap(t)).ToList();
var flow = new DataPlotSeriesModel
{
    Name = "Flow",
    Series = new() { Units = new() { Name = "l/min" } },
    MinPlotLimit = 0,
    MaxPlotLimit = 10,
    Color = new ThemedColor(Color.RoyalBlue, Color.LightSkyBlue),
};
var pressure = new DataPlotSeriesModel
{
    Name = "Pressure",
    Series = new() { Units = new() { Name = "mmHg" } },
    DisplayType = TrendDisplayType.MinMax,
    MinPlotLimit = 40,
    MaxPlotLimit = 120,
    Color = new ThemedColor(Color.SeaGreen, Color.LightGreen),
};
// Flow jumps from 12:55 to 16:00 and pressure from 12:00 to 16:00, both beyond their cutoffs, so
// neither pair is joined by a line.
var seriesData = new Dictionary<DataPlotSeriesModel, BulkDataResult>
{
    [flow] = new()
    {
        DataType = DataSeriesType.Realtime,
        BreakCutoffDelta = TimeSpan.FromMinutes(10),
        Values = times.Select(t => (BulkDataPoint)new RealtimeDataPoint { EventDate = t, Value = 5 + 2 * Math.Sin(t.TimeOfDay.TotalHours / 3) }).ToList(),
    },
    [pressure] = new()
    {
        DataType = DataSeriesType.Trend,
        BreakCutoffDelta = TimeSpan.FromHours(1),
        Values = times.Where(t => t.Minute == 0).Select(t => (BulkDataPoint)new TrendDataPoint
        {
            EventDate = t,
            Mean = 80 + 10 * Math.Cos(t.TimeOfDay.TotalHours / 4),
            Min = 70 + 10 * Math.Cos(t.TimeOfDay.TotalHours / 4),
            Max = 95 + 10 * Math.Cos(t.TimeOfDay.TotalHours / 4),
        }).ToList(),
    },
};

// alarm counts of every priority in each bucket of the day
TimeSpan bucket = (end - start) / DataPointUtilities.NoAlarmDataPoints;
// Each of the 100 buckets of 14.4 minutes gets one point per priority, 300 in all. The count
// cycles through 0 to 4; for example, bucket 1 with Medium gives (7 + 3) % 5 = 0.
var alarms = Enumerable.Range(0, DataPointUtilities.NoAlarmDataPoints)
    .SelectMany(i => Enum.GetValues<AlarmPriority>().Select(priority => new AlarmPriorityPlotDataPoint
    {
        StartDate = start + i * bucket,
        EndDate = start + (i + 1) * bucket,
        AlarmPriority = priority,
        Count = (i * 7 + (int)priority * 3) % 5,
    }))
    .ToList();

// Both charts get the same time range, label zone and implant zone, so their x axes cover the same
// span.
var series = new SeriesPlotter().CreatePrintableScatterPlot(seriesData, start, end, zone, implant, zone);
File.WriteAllText(Path.Combine(outputFolder, "series.svg"), series.ToSvg(1000, 400));
var events = new EventsPlotter().CreatePrintableScatterPlot(alarms, start, end, zone, implant, zone);
File.WriteAllText(Path.Combine(outputFolder, "events.svg"), events.ToSvg(1000, 300));
Console.WriteLine($"Wrote series.svg and events.svg to {Path.GetFullPath(outputFolder)}");

/// <summary>
/// Reads a font file relative to the working folder
/// </summary>
class FileFontLoader : IFontLoader
{
    public Task<SKTypeface?> LoadTypeface(string fontPath) => Task.FromResult<SKTypeface?>(SKTypeface.FromFile(fontPath));
}
