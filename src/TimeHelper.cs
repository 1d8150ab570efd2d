/*
 * Formats the time between a timestamp and Util.Now as localized text. It walks from the largest
 * allowed unit down to minutes, subtracting each unit's whole count from the span.
 */
using System;

using Epic.DataCommon.Helpers;

public static class TimeHelper
{
	/// <summary>
	/// Indexed by (int)interval, so each TimeIntervals value must match this order.
	/// </summary>
	private static string[] IntervalLanguageKeys = new string[]
	{
		"Time.Min",
		"Time.Hours",
		"Time.Days",
		"Time.Weeks",
	};
	private static string GetIntervalsString(TimeSpan timeSpan, TimeIntervals interval, out int seconds)
	{
		int time = 0;
		seconds = 0;

		switch (interval)
		{
			case TimeIntervals.Minute:
			{
				time = (int)timeSpan.TotalMinutes;
				seconds = time * 60;
				break;
			}
			case TimeIntervals.Hour:
			{
				time = (int)timeSpan.TotalHours;
				seconds = time * 60 * 60;
				break;
			}
			case TimeIntervals.Day:
			{
				time = (int)timeSpan.TotalDays;
				seconds = time * 60 * 60 * 24;
				break;
			}	
			case TimeIntervals.Week:
			{
				// The cast applies before the division, so 20.5 days becomes 20 / 7 = 2 weeks, or
				// 1209600 seconds.
				time = (int)timeSpan.TotalDays / 7;
				seconds = time * 60 * 60 * 24 * 7;
				break;
			}
		}

		return (time > 0 ? time.ToString() + " " + Language.Get(IntervalLanguageKeys[(int)interval]) : string.Empty);
	}
	public static string GetTimeFormatted(int timestamp, TimeIntervals maxParseInterval, bool isFutureTime = true, string intervalSeparator = null)
	{
		// A positive difference means the timestamp lies in the past. The span uses the absolute
		// value, and the sign picks the wording at the end.
		int time  = Util.Now - timestamp;
		TimeSpan span = new TimeSpan(0, 0, Math.Abs(time));
		
		string result = string.Empty;

		for (int i = (int)maxParseInterval; i >= 0; i--)
		{
			// With no separator, only the largest nonzero unit is kept. With a separator, the loop
			// runs on down to minutes.
			if (result.Length > 0 && intervalSeparator == null) break;
			
			int seconds;
			result += (result.Length > 0 ? intervalSeparator : string.Empty) + GetIntervalsString(span, (TimeIntervals)i, out seconds);
			
			span = span.Subtract(new TimeSpan(0, 0, seconds));
		}

		// Spans under one minute, including zero, are shown as 1 minute.
		if (result.Length < 1) 
		{
			result = "1 " + Language.Get(IntervalLanguageKeys[(int)TimeIntervals.Minute]);
		}
		
		
		// A zero difference counts as past. A future time is wrapped in Time.Future only when
		// isFutureTime is true; otherwise it is returned bare.
		return time >= 0 ? Language.GetFormatted("Time.Ago", result) :  isFutureTime ? Language.GetFormatted("Time.Future", result) : result;
	}
}
