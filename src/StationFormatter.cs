using System.Globalization;

/// <summary>
/// Short numbers for the UI: thousands become K, millions M, billions B ("1.5K").
/// </summary>
public static class StationFormatter
{
    static readonly string[] suffixes = { "", "K", "M", "B", "T" };

    public static string FormatNumber(float number, string format = null)
    {
        int suffix = 0;
        while (System.Math.Abs(number) >= 1000 && suffix < suffixes.Length - 1)
        {
            number /= 1000;
            suffix++;
        }
        return number.ToString(format ?? "0.#", CultureInfo.InvariantCulture) + suffixes[suffix];
    }
}
