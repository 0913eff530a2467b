/*
 * Give the seconds or milliseconds from the Unix epoch to a DateTime as a double. Subtract ignores
 * Kind, so a local time is not converted to UTC.
 */
using System;

namespace DraveLio
{
	public static class Extensions
	{
		public static Double SecondsSinceUnixEpoch_UTC(this DateTime datetime)
		{


			return datetime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		public static Double MilliSecondsSinceUnixEpoch_UTC(this DateTime datetime)
		{
			return datetime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
		}
	}
}
