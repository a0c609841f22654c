// Stand-in for the Data4Net component library (no registry serves it): the conversions that ImgTool calls.
namespace Data4Net;

/// <summary>
/// Reads numbers and flags out of text; text that does not parse gives the fallback.
/// </summary>
public static class DataHelper
{
    public static bool GetBoolean(string value, bool fallback)
    {
        return bool.TryParse(value, out bool result) ? result : fallback;
    }

    public static bool IsDouble(string value)
    {
        return double.TryParse(value, out _);
    }

    public static double GetDouble(string value)
    {
        return value.GetDouble(0);
    }
}

public static class DataExtension
{
    public static double GetDouble(this string value, double fallback)
    {
        return double.TryParse(value, out double result) ? result : fallback;
    }

    public static float GetSingle(this string value, float fallback)
    {
        return float.TryParse(value, out float result) ? result : fallback;
    }

    public static int GetInt32(this string value, int fallback)
    {
        return int.TryParse(value, out int result) ? result : fallback;
    }

    /// <summary>
    /// The value, or the fallback, kept between min and max.
    /// </summary>
    public static int GetInt32(this string value, int fallback, int min, int max)
    {
        return System.Math.Max(min, System.Math.Min(max, value.GetInt32(fallback)));
    }

    public static long GetInt64(this string value, long fallback)
    {
        return long.TryParse(value, out long result) ? result : fallback;
    }

    public static bool GetBoolean(this bool? value, bool fallback)
    {
        return value ?? fallback;
    }

    public static string GetString(this object value, string fallback)
    {
        return value == null ? fallback : value.ToString();
    }

    /// <summary>
    /// Pads the text on the right with the first character of fill up to width characters.
    /// </summary>
    public static string FillString(this string value, string fill, int width)
    {
        return value.PadRight(width, fill[0]);
    }
}
