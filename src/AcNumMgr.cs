using System;
using System.Globalization;

/// <summary>
/// Short number texts: 999, 1.23K, 4.56M, 7.89B, 1.00T, then 1.00aa, 1.00ab ... 1.00az, 1.00ba ...
/// </summary>
public static class AcNumMgr
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Whole below 1000, else two decimals and a unit; digits past those shown are cut, not rounded up.
    /// </summary>
    public static string ACNum(double num)
    {
        if (double.IsNaN(num) || double.IsInfinity(num)) return num.ToString(CultureInfo.InvariantCulture);
        int index = Scale(ref num);
        if (index == 0)
        {
            return Math.Floor(num).ToString("0", CultureInfo.InvariantCulture);
        }
        // The small epsilon keeps values such as 1.23 (stored as 1.2299999...) at 1.23.
        double cut = Math.Floor(num * 100 + 1e-6) / 100;
        // 999.9999... (a division's rounding error) becomes 1.00 of the next unit.
        if (cut >= 1000)
        {
            cut = 1;
            index++;
        }
        return cut.ToString("0.00", CultureInfo.InvariantCulture) + GetUnit(index);
    }

    /// <summary>
    /// As ACNum, rounded to a whole number: 10, 1K, 10K, 1M.
    /// </summary>
    public static string ACNumToRound(double num)
    {
        if (double.IsNaN(num) || double.IsInfinity(num)) return num.ToString(CultureInfo.InvariantCulture);
        int index = Scale(ref num);
        double round = Math.Round(num, MidpointRounding.AwayFromZero);
        // 999.6K rounds up into the next unit.
        if (round >= 1000)
        {
            round = 1;
            index++;
        }
        return round.ToString("0", CultureInfo.InvariantCulture) + GetUnit(index);
    }

    /// <summary>
    /// Divides num by 1000 until it is below 1000 and returns how many times it did.
    /// </summary>
    private static int Scale(ref double num)
    {
        int index = 0;
        while (num >= 1000)
        {
            num /= 1000;
            index++;
        }
        return index;
    }

    private static string GetUnit(int index)
    {
        if (index < units.Length) return units[index];
        // Two letters after T: aa, ab, ... az, ba, ...
        int n = index - units.Length;
        return ((char)('a' + n / 26)).ToString() + (char)('a' + n % 26);
    }
}
