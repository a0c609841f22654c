/*
 * Checks that IniRule creates its settings file, and that values saved for image processing and
 * file comparison can be read back under the expected sections and keys, with a later save
 * replacing earlier values.
 */
namespace ImgTool.Tests;

using System.IO;
using Data4Net;
using Xunit;

public class IniRuleTests
{
    static string Read(string section, string key)
    {
        return IniHelper.ReadIniData(section, key, "missing", IniRule._iniFile);
    }

    [Fact]
    public void SavedSettingsReadBackUnderTheKeysTheLoadMethodsRead()
    {
        // Deleting the ini file first means CheckIniFile has to create it, so values left from
        // earlier runs can't satisfy the checks.
        File.Delete(System.AppDomain.CurrentDomain.BaseDirectory + "ImgTool.ini");
        IniRule.CheckIniFile();
        Assert.True(File.Exists(IniRule._iniFile));

        ImageProcessObject imgpo = new ImageProcessObject { ImgSrc = "pictures", IsCanvas = true, CanvasWidth = 800, InfoContent = "水印文字<br>水印文字", RoundedCornerWidthStr = "12" };
        IniRule.SaveIniPorImg(imgpo);
        // Saving again with CanvasWidth 1024 checks that the second save overwrites the earlier
        // 800.
        imgpo.CanvasWidth = 1024;
        IniRule.SaveIniPorImg(imgpo);
        IniRule.SaveIniFileCompare("a", "b", "+.bak", "2");

        Assert.Equal("pictures", Read(IniRule._iniKey_ChangeWate, "ImgSrc"));
        Assert.True(DataHelper.GetBoolean(Read(IniRule._iniKey_ChangeWate, "IsCanvas"), false));
        // IsGray is never set and the fallback passed here is true, so this expects the save to
        // have written a false value for it.
        Assert.False(DataHelper.GetBoolean(Read(IniRule._iniKey_ChangeWate, "IsGray"), true));
        Assert.Equal("1024", Read(IniRule._iniKey_ChangeWate, "CanvasWidth"));
        Assert.Equal("水印文字<br>水印文字", Read(IniRule._iniKey_ChangeWate, "InfoContent"));
        // The value set through RoundedCornerWidthStr is read back under the key
        // RoundedCornerWidth.
        Assert.Equal("12", Read(IniRule._iniKey_ChangeWate, "RoundedCornerWidth"));
        Assert.Equal("a", Read(IniRule._iniKey_FileCompare, "FileSource"));
        Assert.Equal("b", Read(IniRule._iniKey_FileCompare, "FileDestination"));
        Assert.Equal("+.bak", Read(IniRule._iniKey_FileCompare, "FileRename"));
        Assert.Equal("2", Read(IniRule._iniKey_FileCompare, "FileLength"));
    }
}
