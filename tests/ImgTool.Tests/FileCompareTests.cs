/*
 * Builds folders of files with set byte lengths and checks three things: the directory comparison,
 * the suffix rename and the large-file search. Each is judged by the keys and fields it leaves in
 * a SortedDictionary, or by the files left on disk.
 */
namespace ImgTool.Tests;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class FileCompareTests
{
    [Fact]
    public void CompareDirectoryReportsMissingFoldersMissingFilesAndSizes()
    {
        using TempFolder source = new TempFolder();
        using TempFolder destination = new TempFolder();
        source.File("same.txt", 5);
        destination.File("same.txt", 5);
        source.File("onlySource.txt", 1);
        destination.File("onlyDestination.txt", 1);
        source.File("sourceFolder/x.txt", 1);
        source.File("smaller.txt", 3);
        destination.File("smaller.txt", 10);
        source.File("sub/larger.txt", 10);
        destination.File("sub/larger.txt", 3);

        // The four passes as btnCompareDirectory_Click runs them, into one dictionary.
        SortedDictionary<string, FileCompareResult> files = new SortedDictionary<string, FileCompareResult>();
        int depth = 0;
        FileCompare.ToCompareGetDirectory("[A]", source.Path, destination.Path, "", ref files, ref depth);
        FileCompare.ToCompareGetDirectory("[D]", destination.Path, source.Path, "", ref files, ref depth);
        // Both size passes take destination then source. The tag alone decides which way they
        // look: smaller.txt, smaller in source, lands under [M-], and sub/larger.txt, larger in
        // source, under [M+].
        FileCompare.ToCompareFile_Size("[M-]", destination.Path, source.Path, "", ref files, ref depth);
        FileCompare.ToCompareFile_Size("[M+]", destination.Path, source.Path, "", ref files, ref depth);

        // Keys are put in ordinal order here because the dictionary's default string order follows
        // the culture. The empty key holds the summary, files on one side only are grouped under
        // the root key with their tag, and same.txt, equal in size, leaves no key.
        Assert.Equal(new[] { "", "/[A]", "/[D]", "/smaller.txt[M-]", "/sourceFolder[A]", "/sub/larger.txt[M+]" }, files.Keys.OrderBy(key => key, System.StringComparer.Ordinal));
        Assert.Equal("差异文件数量", files[""].Result);
        Assert.Equal(1, files["/[A]"].Count);
        Assert.Equal("文件不存在", files["/[D]"].Result);
        Assert.Equal("目录不存在", files["/sourceFolder[A]"].Result);
        Assert.Equal("/smaller.txt", files["/smaller.txt[M-]"].Dir);
        Assert.Equal("/sub/larger.txt", files["/sub/larger.txt[M+]"].Dir);
    }

    [Fact]
    public void RenameAddsThenRemovesTheSuffixThroughSubfolders()
    {
        using TempFolder folder = new TempFolder();
        folder.File("a.txt", 1);
        folder.File("sub/b.txt", 1);

        int depth = 0;
        FileCompare.ToFileRename(folder.Path, "+.bak", "", ref depth);
        Assert.True(File.Exists(Path.Combine(folder.Path, "a.txt.bak")));
        Assert.True(File.Exists(Path.Combine(folder.Path, "sub", "b.txt.bak")));
        Assert.Equal(2, depth);

        // depth is taken by ref and the first run left it at 2, so it is set back to 0 first.
        depth = 0;
        FileCompare.ToFileRename(folder.Path, "-.bak", "", ref depth);
        Assert.True(File.Exists(Path.Combine(folder.Path, "a.txt")));
        Assert.True(File.Exists(Path.Combine(folder.Path, "sub", "b.txt")));
        Assert.False(File.Exists(Path.Combine(folder.Path, "sub", "b.txt.bak")));
    }

    [Fact]
    public void FindBigFilesListsFilesOfAtLeastTheLength()
    {
        using TempFolder folder = new TempFolder();
        folder.File("small.bin", 99);
        folder.File("sub/exact.bin", 100);

        SortedDictionary<string, FileCompareResult> files = new SortedDictionary<string, FileCompareResult>();
        // The length is inclusive: the 99-byte file is left out and the 100-byte one in sub is
        // listed, beside an entry keyed === OK ===.
        FileCompare.ToFileLength(folder.Path, 100, "", ref files, 0);

        // Backslashes become slashes first so that GetFileName finds the name on any platform.
        Assert.Equal(new[] { "=== OK ===", "exact.bin" }, files.Keys.Select(key => Path.GetFileName(key.Replace('\\', '/'))).OrderBy(key => key, System.StringComparer.Ordinal));
    }
}
