namespace ImgTool.Tests;

using System;
using System.IO;

/// <summary>
/// A new folder under the temp folder, deleted with all it holds on Dispose.
/// </summary>
public sealed class TempFolder : IDisposable
{
    public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "imgtool-" + Guid.NewGuid().ToString("N"));

    public TempFolder()
    {
        Directory.CreateDirectory(Path);
    }

    /// <summary>
    /// Writes a file of length bytes at the relative path, making its folders.
    /// </summary>
    public string File(string relative, int length)
    {
        string path = System.IO.Path.Combine(Path, relative);
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
        System.IO.File.WriteAllBytes(path, new byte[length]);
        return path;
    }

    public void Dispose()
    {
        Directory.Delete(Path, true);
    }
}
