// Stand-in for the Data4Net component library (no registry serves it): the timing and sorting that ImgTool calls.
namespace Data4Net;

using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

public static class LogLevel
{
    public static Stopwatch GetRunTimeStart()
    {
        return Stopwatch.StartNew();
    }

    /// <summary>
    /// Stops the watch and gives the elapsed milliseconds.
    /// </summary>
    public static double GetRunTimeStop(Stopwatch sw)
    {
        sw.Stop();
        return sw.Elapsed.TotalMilliseconds;
    }
}

public enum SortTypeEnum
{
    ByValDesc
}

public static class MonitorUtility
{
    /// <summary>
    /// The pairs sorted by value, largest first; equal values keep the dictionary's order.
    /// </summary>
    public static List<KeyValuePair<string, int>> GetSortInt32(Dictionary<string, int> dic, SortTypeEnum sortType)
    {
        return dic.OrderByDescending(pair => pair.Value).ToList();
    }
}
