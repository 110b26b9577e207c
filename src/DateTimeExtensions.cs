/*
 * Converts DateTime values into zero-offset DateTimeOffset values, carrying DateTime's MinValue
 * and MaxValue across as DateTimeOffset's own sentinels. It also cuts timestamps down to whole
 * seconds.
 */
using System;

namespace Dalnonix.Cms.Forms.Core
{
  /// <summary>
  /// Extension for DateTime type.
  /// </summary>
  internal static class DateTimeExtensions
  {
    /// <summary>
    /// Convert to date time offset.
    /// </summary>
    /// <param name="dateTime">The date time.</param>
    /// <returns>The date time offset.</returns>
    public static DateTimeOffset ToTimeStamp(this DateTime? dateTime)
    {
      // A missing value becomes DateTimeOffset.MinValue here, whereas ToDateTimeOffset returns
      // null for it.
      if (!dateTime.HasValue)
        return DateTimeOffset.MinValue;
      return ToTimeStamp(dateTime.Value);
    }

    /// <summary>
    /// Convert to date time offset.
    /// </summary>
    /// <param name="dateTime">The date time.</param>
    /// <returns>The date time offset.</returns>
    public static DateTimeOffset ToTimeStamp(this DateTime dateTime)
    {
      // The sentinels are mapped directly, so they are never converted through ToUniversalTime.
      if (dateTime == DateTime.MinValue)
        return DateTimeOffset.MinValue;
      if (dateTime == DateTime.MaxValue)
        return DateTimeOffset.MaxValue;
      // ToUniversalTime treats Local and Unspecified kinds as local time, and the result is stored
      // with a zero offset.
      return new DateTimeOffset(dateTime.ToUniversalTime(), TimeSpan.Zero);
    }

    /// <summary>
    /// Convert to DateTimeOffset.
    /// </summary>
    /// <param name="dateTime">The date time.</param>
    /// <returns>The date time offset.</returns>
    public static DateTimeOffset? ToDateTimeOffset(this DateTime? dateTime)
    {
      if (!dateTime.HasValue)
        return null;

      // Unspecified values are taken as already UTC, so 10:00 Unspecified becomes 10:00+00:00
      // rather than being shifted by the local offset.
      if (dateTime.Value.Kind == DateTimeKind.Unspecified)
        dateTime = DateTime.SpecifyKind(dateTime.Value, DateTimeKind.Utc);

      return dateTime.ToTimeStamp();
    }

    /// <summary>
    /// Truncate mini seconds for the time stamp
    /// </summary>
    /// <param name="dateTime">The date time.</param>
    /// <returns>The date time offset without minisecond</returns>
    public static DateTimeOffset? TruncateMilliseconds(this DateTimeOffset? dateTime)
    {
      if (!dateTime.HasValue)
        return null;

      // The remainder is the sub-second part in ticks. For example, 12:00:05.750 loses 7,500,000
      // ticks and becomes 12:00:05.
      return dateTime.Value.AddTicks(-(dateTime.Value.Ticks % TimeSpan.TicksPerSecond));
    }

    /// <summary>
    /// Truncate mini seconds for the time stamp
    /// </summary>
    /// <param name="dateTime">The date time.</param>
    /// <returns>The date time offset without minisecond</returns>
    public static DateTimeOffset TruncateMilliseconds(this DateTimeOffset dateTime)
    {
      return dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerSecond));
    }
  }
}
