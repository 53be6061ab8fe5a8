/*
 * Places date ticks on round times of a chosen zone while the plot keeps UTC coordinates.
 * Regenerate shifts the range into local clock numbers and lets the inner generator pick ticks
 * there. It then maps each tick back to UTC and, when an implant date is given, appends the day
 * count. The label zone may change between calls, but the implant date is fixed at construction.
 */
using NodaTime;
using ScottPlot;
using ScottPlot.TickGenerators;

namespace SyriTec.DataViewer.Plotting;

/// <summary>
/// Ticks for an x axis of UTC dates, placed and labelled on the local clock of <see cref="LabelTimeZone"/>,
/// with the days since the implant on a second line
/// </summary>
public class TimeZoneSensitiveDateTimeTickGenerator : IDateTimeTickGenerator
{
    // picks steps and label formats on the range shifted into local time
    private readonly DateTimeAutomatic _localTickGenerator = new();
    private readonly LocalDate? _implantDate;
    private readonly DateTimeZone _implantDateTimeZone;

    public TimeZoneSensitiveDateTimeTickGenerator(DateTimeZone labelTimeZone, DateTime? implantDate, DateTimeZone implantDateTimeZone)
    {
        LabelTimeZone = labelTimeZone;
        _implantDateTimeZone = implantDateTimeZone;
        // The implant is reduced to its date in the implant zone; 23:30 UTC already falls on the
        // next day in Berlin.
        _implantDate = implantDate.HasValue ? ToInstant(implantDate.Value).InZone(implantDateTimeZone).Date : null;
    }

    public DateTimeZone LabelTimeZone { get; set; }

    public Tick[] Ticks { get; private set; } = [];

    public int MaxTickCount
    {
        get => _localTickGenerator.MaxTickCount;
        set => _localTickGenerator.MaxTickCount = value;
    }

    public void Regenerate(CoordinateRange range, Edge edge, PixelLength size, Paint paint, LabelStyle labelStyle)
    {
        CoordinateRange localRange = new(ToLocal(range.Min), ToLocal(range.Max));
        _localTickGenerator.Regenerate(localRange, edge, size, paint, labelStyle);
        Ticks = _localTickGenerator.Ticks.Select(ToUtcTick).ToArray();
    }

    public IEnumerable<double> ConvertToCoordinateSpace(IEnumerable<DateTime> dates)
    {
        return _localTickGenerator.ConvertToCoordinateSpace(dates);
    }

    private double ToLocal(double utc)
    {
        LocalDateTime local = ToInstant(NumericConversion.ToDateTime(utc)).InZone(LabelTimeZone).LocalDateTime;
        return NumericConversion.ToNumber(local.ToDateTimeUnspecified());
    }

    private Tick ToUtcTick(Tick localTick)
    {
        LocalDateTime local = LocalDateTime.FromDateTime(NumericConversion.ToDateTime(localTick.Position));
        // Lenient mapping moves local times that a DST jump skips forward, and takes the earlier
        // of two repeated ones.
        Instant instant = local.InZoneLeniently(LabelTimeZone).ToInstant();
        string label = localTick.Label;
        if (_implantDate.HasValue)
        {
            // Days are counted in the implant zone, not the label zone, and are negative before
            // the implant date.
            int days = Period.DaysBetween(_implantDate.Value, instant.InZone(_implantDateTimeZone).Date);
            label += $"\nDay {days}";
        }
        return new Tick(NumericConversion.ToNumber(instant.ToDateTimeUtc()), label, localTick.IsMajor);
    }

    /// <summary>
    /// FromDateTimeUtc rejects any Kind but Utc, so the Kind is forced and the value is read as
    /// UTC.
    /// </summary>
    private static Instant ToInstant(DateTime utc) => Instant.FromDateTimeUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc));
}
