/*
 * Feeds lines of text to the two list processors and checks what they show; Lines splits each
 * result on either line ending and drops empty entries, so a trailing newline adds no empty line.
 */
namespace ImgTool.Tests;

using System;
using Xunit;

public class DataListTests
{
    static string[] Lines(string text)
    {
        return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void EachViewShowsItsResult()
    {
        // x comes three times and " y " and " z " carry spaces, so the views show trimmed lines in
        // first-seen order and repeats past the first, largest count first.
        DataListProcess.ProcessDataList("x\n y \nx\r\nx\nonlyA\n", "y\r\nz\r\n z\r\n");

        Assert.Equal(new[] { "x", "y", "onlyA" }, Lines(DataListProcess.ShowResult("列A去重复结果")));
        Assert.Equal(new[] { "x\t2", "y\t0", "onlyA\t0" }, Lines(DataListProcess.ShowResult("列A重复统计")));
        Assert.Equal(new[] { "y", "z" }, Lines(DataListProcess.ShowResult("列B去重复结果")));
        Assert.Equal(new[] { "z\t1", "y\t0" }, Lines(DataListProcess.ShowResult("列B重复统计")));
        Assert.Equal(new[] { "x", "onlyA" }, Lines(DataListProcess.ShowResult("列A中在列B不存在列表")));
        Assert.Equal(new[] { "z" }, Lines(DataListProcess.ShowResult("列B中在列A不存在列表")));
    }

    [Fact]
    public void ThreeToTwoMergesValuesAndReportsEachRejectedLine()
    {
        DataListProcess_3to2.ProcessDataList("1 甲\n2\t乙\n1 甲\nbad\n", "2 乙 5.5\n3　丙 7\n1 丁 2\n4 戊 abc\nshort line\n2 乙 6\n");

        string result = DataListProcess_3to2.ShowResult(out string error);

        // No. 2 shows 6 after B lines of 5.5 and 6. No. 1 keeps 0 because its B name differs. No.
        // 3, split by a full-width space, is kept although A lacks it.
        Assert.Equal(new[] { "1\t甲\t0", "2\t乙\t6", "3\t丙\t7" }, Lines(result));
        Assert.Equal(
            "A list No.'1' has been in previous A list.\n" +
            "this line 'bad' of A list has exception of format.\n" +
            "B list No.'1' company name '丁' is not equal to A list name'甲'.\n" +
            "B list 'abc' is not number.\n" +
            "this line 'short line' of B list has exception of format.\n", error);
    }
}
