/*
 * Extension computing current local wall-clock time from UTC.
 */
using System;

namespace TV_Films_NL
{
	static class DateTimeExtensions
	{
		public static DateTime GetCorrectDateTime (this DateTime dateTime)
		{
			var now = DateTime.UtcNow;
			var nowAsTimeZoneUtc = TimeZoneInfo.ConvertTime (now, TimeZoneInfo.Utc);
			// Adds the local offset valid at this instant, so daylight saving applies; the
			// receiver's value is never read.
			return nowAsTimeZoneUtc.Add (TimeZoneInfo.Local.GetUtcOffset (nowAsTimeZoneUtc));
		}
	}
}
