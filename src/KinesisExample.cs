using System;

public static class KinesisExample {
	/// <summary>
	/// The time to the whole second, in UTC, as Firehose records carry it.
	/// </summary>
	public static DateTime GetInFormat (DateTime dt) {
		return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, DateTimeKind.Utc);
	}
}
