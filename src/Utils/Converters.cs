/*
 * Formatting helpers that turn numbers into short strings: amounts with K/M/B/T suffixes,
 * durations in their largest units, and clock-style timers.
 */
using System.Collections.Generic;

public static class Converters
{
    private static readonly string[] NumberUnits = { "", "K", "M", "B", "T" };

    // 1234 -> "1.23K"
    public static string ShortenNumberText(this long value)
    {
        double shown = value;
        int unit = 0;
        while (System.Math.Abs(shown) >= 1000 && unit < NumberUnits.Length - 1)
        {
            shown /= 1000;
            unit++;
        }

        // Floor truncates to two decimals instead of rounding: 1999 gives 1.999, floored to 1.99,
        // so the result is "1.99K", not "2K".
        return unit == 0 ? value.ToString() : string.Format("{0:0.##}{1}", System.Math.Floor(shown * 100) / 100, NumberUnits[unit]);
    }

    // 3725 -> "1h 2m" with two units
    public static string ShortTimeText(int seconds, int digitCount = 2)
    {
        int[] values = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
        string[] units = { "d", "h", "m", "s" };
        List<string> parts = new List<string>();
        for (int i = 0; i < values.Length && parts.Count < digitCount; i++)
        {
            // Output begins at the first non-zero unit and keeps later units even when they are
            // zero, so 3600 gives "1h 0m". An input of 0 falls through to "0s".
            if (values[i] > 0 || parts.Count > 0 || i == values.Length - 1)
            {
                parts.Add(values[i] + units[i]);
            }
        }

        return string.Join(" ", parts);
    }

    // 3725 -> "01:02:05", 125 -> "02:05"
    public static string TimerText(this int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        return seconds >= 3600
            ? string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60)
            : string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
