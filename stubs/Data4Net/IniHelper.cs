// Stand-in for the Data4Net component library (no registry serves it): the settings file that ImgTool calls.
namespace Data4Net;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// An INI file of "[section]" lines followed by "key=value" lines, kept in UTF-8. Section and key
/// names match without regard to case.
/// </summary>
public static class IniHelper
{
    /// <summary>
    /// A missing file, section or key gives noText.
    /// </summary>
    public static string ReadIniData(string section, string key, string noText, string iniFilePath)
    {
        if (!File.Exists(iniFilePath))
        {
            return noText;
        }
        List<string> lines = new List<string>(File.ReadAllLines(iniFilePath, Encoding.UTF8));
        int index = FindKey(lines, section, key, out _);
        return index < 0 ? noText : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
    }

    /// <summary>
    /// Replaces the key's line, or adds it at the end of its section, adding the section at the
    /// end of the file when it is missing.
    /// </summary>
    public static void WriteIniData(string section, string key, string value, string iniFilePath)
    {
        List<string> lines = new List<string>();
        if (File.Exists(iniFilePath))
        {
            lines.AddRange(File.ReadAllLines(iniFilePath, Encoding.UTF8));
        }

        string line = key + "=" + value;
        int index = FindKey(lines, section, key, out int sectionEnd);
        if (index >= 0)
        {
            lines[index] = line;
        }
        else if (sectionEnd >= 0)
        {
            lines.Insert(sectionEnd, line);
        }
        else
        {
            lines.Add("[" + section + "]");
            lines.Add(line);
        }
        File.WriteAllLines(iniFilePath, lines, new UTF8Encoding(false));
    }

    /// <summary>
    /// Gives the index of the key's line in the section, or -1; sectionEnd is the index after the
    /// section's last line that is not blank, or -1 when there is no such section.
    /// </summary>
    private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
    {
        sectionEnd = -1;
        bool inSection = false;
        for (int i = 0; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            if (text.StartsWith("[") && text.EndsWith("]"))
            {
                inSection = string.Equals(text.Substring(1, text.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                if (inSection)
                {
                    sectionEnd = i + 1;
                }
                continue;
            }

            if (!inSection || text == "")
            {
                continue;
            }

            sectionEnd = i + 1;
            int equals = text.IndexOf('=');
            if (equals > 0 && string.Equals(text.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }
        return -1;
    }
}
