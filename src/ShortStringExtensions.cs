using System.Globalization;

/// <summary>
/// Short numbers for labels: 950, 1.2K, 3.4M, 5B, 6T.
/// </summary>
public static class ShortStringExtensions
{
    private static readonly string[] suffixes = { "", "K", "M", "B", "T" };

    public static string ToShortString(this double value)
    {
        int i = 0;
        while (System.Math.Abs(value) >= 1000 && i < suffixes.Length - 1)
        {
            value /= 1000;
            i++;
        }
        return value.ToString("0.#", CultureInfo.InvariantCulture) + suffixes[i];
    }

    public static string ToShortString(this float value)
    {
        return ((double)value).ToShortString();
    }
}
