using System;

namespace WelreNex.EET
{
  public static class DateTimeExtensions
  {
    /// <summary>
    /// The same clock time, marked DateTimeKind.Local.
    /// </summary>
    public static DateTime ToDateTimeWithLocalKind(this DateTime value)
    {
      return DateTime.SpecifyKind(value, DateTimeKind.Local);
    }
  }
}
