/*
 * Recursive directory walks that compare a source tree with a target tree, rename files by suffix,
 * and list large files. Results go as FileCompareResult rows into a SortedDictionary the caller
 * owns. Each walk cuts the source root off full paths to get a relative path, then appends that
 * path to the target root to find the counterpart. Subdirectories are visited before the files of
 * the current directory. The ref deep counter lets only the outermost call add the header row, and
 * the preStr in each key lets passes with different prefixes share one dictionary.
 */
namespace ImgTool;

using System.Collections.Generic;
using System.IO;

/// <summary>
/// One display row: a relative directory or file, a count, a result text and a tag. The header row
/// the walks add puts title texts into these same fields.
/// </summary>
public class FileCompareResult
{
    public string Dir = "";     //目录
    public int Count;        //数量
    public string Result = "";  //结果
    public string Type = "";    //类型
    public FileCompareResult(string dir, int count, string result, string type)
    {
        this.Dir = dir;
        this.Count = count;
        this.Result = result;
        this.Type = type;
    }
}

public class FileCompare
{
    /// <summary>
    /// [M-]src目录存在，tar目录没有
    /// </summary>
    /// <param name="preStr">结果前缀，如[M-] </param>
    /// <param name="src"> A目录</param>
    /// <param name="dest"> B目录</param>
    /// <param name="deepDir">A目录下面的相对目录</param>
    /// <param name="ritem">结果输出</param>
    /// <param name="deep">函数调用控制</param>
    public static void ToCompareGetDirectory(string preStr, string src, string dest, string deepDir, ref SortedDictionary<string, FileCompareResult> ritem, ref int deep)
    {
        //如果目录不存在，则返回
        if (!Directory.Exists(src + deepDir))
        {
            return;
        }

        FileCompareResult item = null;
        // An empty deepDir means the root. It becomes "/", so src + deepDir names the root folder
        // and the root's row key starts with "/".
        if (deepDir == "")
        {
            deepDir = @"/";
        }

        // deep is passed by ref and only ever grows, so it is 0 only on the first call of a walk
        // and the header row under key "" is added once. The caller must start at 0 on a
        // dictionary without that key, because SortedDictionary.Add throws on a duplicate key.
        if (deep == 0)
        {
            item = new FileCompareResult("目录", 0, "差异文件数量", "");
            ritem.Add("", item);
        }

        deep = deep + 1;

        //遍历子目录
        var directorys = Directory.GetDirectories(src + deepDir);
        if (directorys != null && directorys.Length >= 1)
        {
            foreach (var childDir in directorys)
            {
                // Cutting src.Length characters from the child's full path leaves its path
                // relative to src. The recursion appends that path to both roots.
                string childDeepDir = childDir.Substring(src.Length);
                ToCompareGetDirectory(preStr, src, dest, childDeepDir, ref ritem, ref deep);
            }
        }

        //如果目标目录不存存在
        if (!System.IO.Directory.Exists(dest + deepDir))
        {
            item = new FileCompareResult(deepDir, 0, "目录不存在", preStr);
            ritem.Add(deepDir + preStr, item);
            return;
        }

        //如果目标目录存在
        var files = Directory.GetFiles(src + deepDir);
        item = null;
        // Gives one row per directory. The row is created at the first file missing in dest and
        // counted up from there. A directory with 3 missing files gives Count 3, and one with none
        // gives no row.
        foreach (var filename in files)
        {
            string fileDeepDir = filename.Substring(src.Length);
            if (!System.IO.File.Exists(dest + fileDeepDir))
            {
                if (item == null)
                {
                    item = new FileCompareResult(deepDir, 0, "文件不存在", preStr);
                }
                item.Count++;
            }
        }

        if (item != null)
        {
            ritem.Add(deepDir + preStr, item);
        }
    }

    /// <param name="preStr">结果前缀，如[M-]</param>
    /// <param name="src">源目录</param>
    /// <param name="dest">目标目录</param>
    /// <param name="deepDir">文件目录相对源目录</param>
    /// <param name="ritem">比较结果</param>
    /// <param name="deep">函数调用控制</param>
    public static void ToCompareFile_Size(string preStr, string src, string dest, string deepDir, ref SortedDictionary<string, FileCompareResult> ritem, ref int deep)
    {
        //如果目录不存在，则返回
        if (!Directory.Exists(src + deepDir))
        {
            return;
        }

        FileCompareResult item = null;
        if (deepDir == "")
        {
            deepDir = @"/";
        }

        if (deep == 0)
        {
            item = new FileCompareResult("目录", 0, "差异文件数量", "");
            ritem.Add("", item);
        }

        deep = deep + 1;

        //遍历子目录
        var directorys = Directory.GetDirectories(src + deepDir);
        if (directorys != null && directorys.Length >= 1)
        {
            foreach (var childDir in directorys)
            {
                string childDeepDir = childDir.Substring(src.Length);
                ToCompareFile_Size(preStr, src, dest, childDeepDir, ref ritem, ref deep);
            }
        }

        var files = Directory.GetFiles(src + deepDir);
        item = null;
        foreach (var filename in files)
        {
            string fileDeepDir = filename.Substring(src.Length);
            //如果文件存在，则进行大小比较
            if (System.IO.File.Exists(dest + fileDeepDir))
            {
                System.IO.FileInfo srcFileInfo = new System.IO.FileInfo(filename);

                System.IO.FileInfo destFileInfo = new System.IO.FileInfo(dest + fileDeepDir);

                if (preStr == "[M-]" && srcFileInfo.Length > destFileInfo.Length)
                {
                    item = new FileCompareResult(fileDeepDir, 0, "文件大小不一致", preStr);
                    ritem.Add(fileDeepDir + preStr, item);
                }

                if (preStr == "[M+]" && srcFileInfo.Length < destFileInfo.Length)
                {
                    item = new FileCompareResult(fileDeepDir, 0, "文件大小不一致", preStr);
                    ritem.Add(fileDeepDir + preStr, item);
                }
            }
        }
    }


    /// <summary>
    /// 重命名目录下的文件
    /// </summary>
    /// <param name="deepDir">文件目录相对源目录</param>
    /// <param name="deep">函数调用控制</param>
    public static void ToFileRename(string src, string renameInfo, string deepDir , ref int deep)
    {
        // renameInfo is a sign plus a suffix: "+.bak" appends ".bak" to every file name, and
        // "-.bak" removes it where a name ends with it. Any other first character renames nothing.
        // Subdirectories are walked first, and only files are renamed.
        if (string.IsNullOrEmpty(renameInfo)||renameInfo.Length<1)
        {
            return;
        }

        //如果目录不存在，则返回
        if (!Directory.Exists(src + deepDir))
        {
            return;
        }

        if (deepDir == "")
        {
            deepDir = @"/";
        }

        deep = deep + 1;

        //遍历子目录
        var directorys = Directory.GetDirectories(src + deepDir);
        if (directorys != null && directorys.Length >= 1)
        {
            foreach (var childDir in directorys)
            {
                string childDeepDir = childDir.Substring(src.Length);
                ToFileRename(src, renameInfo, childDeepDir, ref deep);
            }
        }

        var files = Directory.GetFiles(src + deepDir);
        foreach (var filename in files)
        {
            string newFilename = filename;
            //加后缀
            if (renameInfo.Substring(0, 1) == "+")
            {
                newFilename = newFilename + renameInfo.Substring(1);
            }

            //删除后缀
            if (renameInfo.Substring(0, 1) == "-" && newFilename.EndsWith(renameInfo.Substring(1)))
            {
                // Cuts the suffix length, which is renameInfo.Length - 1 because of the sign.
                // "a.txt.bak" (9 chars) with "-.bak" (5) keeps 9 - 5 + 1 = 5 chars, giving
                // "a.txt".
                newFilename = newFilename.Substring(0, ((newFilename.Length - renameInfo.Length) + 1));
            }

            // Names left unchanged are skipped. File.Move throws an IOException if a file with the
            // new name already exists.
            if (filename != newFilename)
            {
                //重命名文件
                System.IO.File.Move(filename, newFilename);
            }
        }
    }


    /// <summary>
    /// Lists every file at least length bytes long under src, keyed by its full path, with Count 1,
    /// its size in G and a "[&gt;limit]" tag. deep is passed by value, so after the increment it is
    /// 1 only in the call that started at 0. That call adds the "=== OK ===" row after every
    /// subdirectory and file has been listed. The root relative path here is "\".
    /// </summary>
    public static void ToFileLength(string src,  long length, string deepDir, ref SortedDictionary<string, FileCompareResult> ritem,int deep)
    {
        
        //如果目录不存在，则返回
        if (!Directory.Exists(src + deepDir))
        {
            return;
        }

        if (deepDir == "")
        {
            deepDir = @"\";
        }

        deep++;

        //遍历子目录
        var directorys = Directory.GetDirectories(src + deepDir);
        if (directorys != null && directorys.Length >= 1)
        {
            foreach (var childDir in directorys)
            {
                string childDeepDir = childDir.Substring(src.Length);
                ToFileLength( src, length,childDeepDir, ref ritem,deep);
            }
        }

        var files = Directory.GetFiles(src + deepDir);
        foreach (var filename in files)
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(filename);
            if (fileInfo.Length >= length)
            {
                FileCompareResult item = new FileCompareResult(deepDir, 1, ShowFileLength(fileInfo.Length), "[>"+ShowFileLength(length)+"]");
                ritem.Add(filename, item);
            }               
        }

        if (deep == 1)
        {
            FileCompareResult item = new FileCompareResult(deepDir, 1, "", "[>" + ShowFileLength(length) + "]");
            ritem.Add("=== OK ===", item);
        }
    }

    static public string ShowFileLength(long len)
    {
        // Divides by 1024^3 and formats with at least one integer digit and two rounded decimals
        // in the current culture. 536,870,912 gives "0.50G" and 1,610,612,736 gives "1.50G".
        string result = ((double)len / Config.FILE_1G_LENGTH).ToString("#0.00");
        result += "G";
        return result;
    }
}
