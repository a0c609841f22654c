/*
 * Two static tools compare two pasted text lists. DataListProcess_3to2 reads list A as number-name
 * lines and list B as number-name-value lines, merges them by number and logs lines it rejects.
 * DataListProcess counts each trimmed line of two lists and finds the lines present in only one of
 * them. Each class keeps its results in static fields shared by every caller, so ProcessDataList
 * must run before ShowResult, and each new ProcessDataList clears the previous results.
 */
namespace ImgTool;

using System.Collections.Generic;
using System.Text;
using Data4Net;

public class DataListProcess_3to2
{
    /// <summary>
    /// Value per number. SortedDictionary keeps the keys in default string comparer order, so
    /// ShowResult prints rows sorted by number. A rows hold 0 until a B row sets them.
    /// </summary>
    static SortedDictionary<string, double> _dicA = new SortedDictionary<string, double>();
    /// <summary>
    /// Name per number, filled together with _dicA so both always hold the same keys.
    /// </summary>
    static Dictionary<string, string> _dicAName = new Dictionary<string, string>();
    static List<string> _error = new List<string>();

    public static void ProcessDataList(string strA, string strB)
    {
        // Splitting on \n and \r with RemoveEmptyEntries accepts Windows, Unix and old Mac line
        // ends, and blank lines disappear.
        string[] listA = strA.Split(new string[] { "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] listB = strB.Split(new string[] { "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);

        _dicA.Clear();
        _dicAName.Clear();
        _error.Clear();

        foreach (var item in listA)
        {
            // Fields split on tab, space or the full-width space U+3000, and a run of separators
            // counts as one, so "101  Foo" gives two fields. A name containing a space gives three
            // fields and the line is rejected.
            string[] info = item.Split(new string[] { "\t", " ", "　" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (info.Length != 2)
            {
                _error.Add("this line '"+item+"' of A list has exception of format.");
                continue;
            }

            // The first A line for a number wins, and later repeats are logged and skipped.
            if (_dicA.ContainsKey(info[0]))
            {
                _error.Add("A list No.'" + info[0] + "' has been in previous A list.");
                continue;
            }

            _dicA.Add(info[0], 0f);
            _dicAName.Add(info[0], info[1]);
        }

        foreach (var item in listB)
        {
            string[] info = item.Split(new string[] { "\t", " ", "　" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (info.Length != 3)
            {
                _error.Add("this line '" + item + "' of B list has exception of format.");
                continue;
            }

            // A B line is checked in this order: field count, numeric value, then name match
            // against A. The first check that fails logs one error and skips the line.
            if (!DataHelper.IsDouble(info[2]))
            {
                _error.Add("B list '"+ info[2] + "' is not number.");
                continue;
            }

            if (_dicA.ContainsKey(info[0]) && _dicAName[info[0]] != info[1])
            {
                _error.Add("B list No.'" + info[0] + "' company name '" + info[1] + "' is not equal to A list name'"+_dicAName[info[0]]+"'.");
                continue;
            }

            // A known number takes the B value, so if B lists it twice the later line wins. An
            // unknown number is added with its B name. For example, A "101 Foo" with B "101 Foo
            // 2.5" gives 101 Foo 2.5, and B "102 Bar 7" alone adds 102 Bar 7.
            if (_dicA.ContainsKey(info[0]))
            {
                _dicA[info[0]] = DataHelper.GetDouble(info[2]);
                continue;
            }

            _dicA.Add(info[0], DataHelper.GetDouble(info[2]));
            _dicAName.Add(info[0], info[1]);
        }
    }
    /// <summary>
    /// Returns one tab-separated "number, name, value" line per number. Through error it returns
    /// every logged message, each ended by \n, in the order found. Both are empty if
    /// ProcessDataList has never run.
    /// </summary>
    public static string ShowResult(out string error)
    {
        error = "";
        foreach (var item in _error)
		{
            error+=item + "\n";
		}

        StringBuilder builder = new StringBuilder();
        foreach (var item in _dicA.Keys)
        {
            builder.AppendLine(item + "\t" + _dicAName[item] + "\t" + _dicA[item]);
        }

        return builder.ToString();
    }
}

public class DataListProcess
{
    static List<KeyValuePair<string, int>> _listA = new List<KeyValuePair<string, int>>();
    static List<KeyValuePair<string, int>> _listB = new List<KeyValuePair<string, int>>();
    /// <summary>
    /// Each key is a trimmed line and its value is how many times the line repeated after its first
    /// occurrence. Three copies of "x" store 2, and a single copy stores 0.
    /// </summary>
    static Dictionary<string, int> _dicA = new Dictionary<string, int>();
    static Dictionary<string, int> _dicB = new Dictionary<string, int>();
    static Dictionary<string, int> _onlyA = new Dictionary<string, int>();
    static Dictionary<string, int> _onlyB = new Dictionary<string, int>();

    public static void ProcessDataList(string strA,string strB)
    {
        string[] listA = strA.Split(new string[]{"\n","\r"},System.StringSplitOptions.RemoveEmptyEntries);
        string[] listB = strB.Split(new string[]{"\n","\r"},System.StringSplitOptions.RemoveEmptyEntries);

        _listA.Clear();
        _listB.Clear();
        _dicA.Clear();
        _dicB.Clear();
        _onlyA.Clear();
        _onlyB.Clear();


        foreach (var item in listA)
        {
            // Trim makes " x" and "x " the same key, and a line of only spaces becomes the
            // empty-string key.
            string k = item.Trim();
            _listA.Add(new KeyValuePair<string, int>(k, 0));
            if (_dicA.ContainsKey(k))
            {
                _dicA[k]=_dicA[k]+1;
            }
            else
            {
                _dicA.Add(k,0);
            }
        }

        foreach (var item in listB)
        {
            string k = item.Trim();
            _listB.Add(new KeyValuePair<string, int>(k, 0));
            if (_dicB.ContainsKey(k))
            {
                _dicB[k]=_dicB[k]+1;
            }
            else
            {
                _dicB.Add(k,0);
            }
        }

        // _onlyA collects the lines of A that never occur in B, and _onlyB the reverse. Counts are
        // dropped and each entry gets 0.
        foreach (var item in _dicA.Keys)
        {
            if (!_dicB.ContainsKey(item))
            {
                if (!_onlyA.ContainsKey(item))
                {
                    _onlyA.Add(item,0);
                }
            }
        }

        foreach (var item in _dicB.Keys)
        {
            if (!_dicA.ContainsKey(item))
            {
                if (!_onlyB.ContainsKey(item))
                {
                    _onlyB.Add(item, 0);
                }
            }
        }

    }
    /// <summary>
    /// showType picks the report by its display text. It can be the deduplicated A or B lines, the
    /// repeat counts of A or B, or the lines found in only one list. Repeat counts print as "line
    /// tab repeats" in the order MonitorUtility.GetSortInt32 returns for ByValDesc. Any other text
    /// returns an empty string.
    /// </summary>
    public static string ShowResult(string showType)
    {
        StringBuilder builder = new StringBuilder();
        switch (showType)
        {
            case "列A去重复结果":
                foreach (var item in _dicA.Keys)
                {
                    builder.AppendLine(item);                
                }
                break;
            case "列A重复统计":
                List<KeyValuePair<string, int>> listA = MonitorUtility.GetSortInt32(_dicA, SortTypeEnum.ByValDesc);
                foreach (var item in listA)
                {
                    builder.AppendLine(item.Key + "\t" + item.Value);
                }
                break;
            case "列B去重复结果":
                foreach (var item in _dicB.Keys)
                {
                    builder.AppendLine(item);
                }
                break;
            case "列B重复统计":
                List<KeyValuePair<string, int>> listB = MonitorUtility.GetSortInt32(_dicB, SortTypeEnum.ByValDesc);
                foreach (var item in listB)
                {
                    builder.AppendLine(item.Key + "\t" + item.Value);
                }
                break; 
            case "列A中在列B不存在列表":
                foreach (var item in _onlyA.Keys)
                {
                    builder.AppendLine(item);
                }
                break;
            case "列B中在列A不存在列表":
                foreach (var item in _onlyB.Keys)
                {
                    builder.AppendLine(item);
                }
                break;
            default:
                break;
        }    

        return builder.ToString();
    }
}
