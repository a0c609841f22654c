/*
 * Saves the tool's settings to an INI file next to the executable and loads them back, using
 * IniHelper from Data4Net. CheckIniFile stores the file path in the shared static _iniFile and
 * creates an empty file if none exists; every load and save method passes that path, so
 * CheckIniFile must run before them. The settings live in two sections: file-compare values for
 * four MainWindow text boxes, and image-processing options. The image-processing options are
 * loaded into MainWindow controls and saved from an ImageProcessObject. Loading writes values
 * straight into controls as text, selected values or checked states, and only booleans are
 * converted on the way.
 */
using System;
using System.IO;

using Data4Net;

namespace ImgTool
{
    public class IniRule
    {

        #region PropertyServer

        /// <summary>
        /// Full path of the INI file used by every read and write below; it stays an empty string
        /// until CheckIniFile sets it.
        /// </summary>
        public static string _iniFile = "";

        #endregion


        #region MethodServer

        /// <summary>
        /// 检查程序配置文件是否存在
        /// </summary>
        public static void CheckIniFile() 
        {
            // The base directory is joined to the file name by plain concatenation, so the result
            // depends on BaseDirectory ending in a directory separator.
            _iniFile = AppDomain.CurrentDomain.BaseDirectory + "ImgTool.ini";

            // An existing file is left as it is, so saved settings are kept across runs; only a
            // missing file is created, with zero length, so it starts with no sections or keys.
            if (!File.Exists(_iniFile))
            {
                StreamWriter sw = new StreamWriter(_iniFile);
                sw.Write("");
                sw.Flush();
                sw.Close();
            }
        }
        /// <summary>
        /// Section name under which every image-processing setting is read and written.
        /// </summary>
        public const string _iniKey_ChangeWate = "ImgToolChangeWate";
        /// <summary>
        /// Copies the four file-compare values into MainWindow text boxes; every one, FileRename
        /// and FileLength included, uses the application base directory as its default text.
        /// </summary>
        public static void LoadIniFileCompare(MainWindow mainwin)
        {
            mainwin.txtFileSource.Text = IniHelper.ReadIniData(_iniKey_FileCompare, "FileSource", AppDomain.CurrentDomain.BaseDirectory, IniRule._iniFile);
            mainwin.txtFileDestination.Text = IniHelper.ReadIniData(_iniKey_FileCompare, "FileDestination", AppDomain.CurrentDomain.BaseDirectory, IniRule._iniFile);
            mainwin.txtFileRename.Text = IniHelper.ReadIniData(_iniKey_FileCompare, "FileRename", AppDomain.CurrentDomain.BaseDirectory, IniRule._iniFile);
            mainwin.txtFileLength.Text = IniHelper.ReadIniData(_iniKey_FileCompare, "FileLength", AppDomain.CurrentDomain.BaseDirectory, IniRule._iniFile);
        }
        /// <summary>
        /// Section name for the four file-compare settings; it is declared after its first use,
        /// which is fine for a const.
        /// </summary>
        public const string _iniKey_FileCompare = "ImgToolFileCompare";
        /// <summary>
        /// Writes the four strings as given, with no checks; the key names must stay equal to those
        /// read by LoadIniFileCompare.
        /// </summary>
        public static void SaveIniFileCompare(string fileSource, string fileDestination, string fileRename, string fileLength)
        {
            IniHelper.WriteIniData(_iniKey_FileCompare, "FileSource", fileSource, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_FileCompare, "FileDestination", fileDestination, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_FileCompare, "FileRename", fileRename, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_FileCompare, "FileLength", fileLength, IniRule._iniFile);
        }

        /// <summary>
        /// Fills the image-processing controls from the INI file, one key per control. Text boxes
        /// receive the raw stored string, so a hand-edited value that is not a number reaches the
        /// UI unchanged. Defaults apply per key, so a file holding only some keys gives a mix of
        /// stored and default values.
        /// </summary>
        public static void LoadIniPorImg(MainWindow mainwin)
        {
            // The default source folder is an Img folder under the application base directory,
            // formed by plain concatenation.
            mainwin.txtImgSrc.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "ImgSrc", AppDomain.CurrentDomain.BaseDirectory + "Img", IniRule._iniFile);
            // Check boxes take their state from DataHelper.GetBoolean applied to the stored text;
            // the default string read here is "false", while SaveIniPorImg writes bool.ToString()
            // output such as "True".
            mainwin.cbSrcSubDir.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsSrcSubDir", "false", IniRule._iniFile), false);
            mainwin.cbFormatDefault.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsFormatDefault", "false", IniRule._iniFile), false);
            mainwin.cbFormatJpg.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsFormatJpg", "false", IniRule._iniFile), false);
            mainwin.cbFormatPng.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsFormatPng", "false", IniRule._iniFile), false);
            mainwin.cbFormatGif.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsFormatGif", "false", IniRule._iniFile), false);
            mainwin.cbFormatIco.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsFormatIco", "false", IniRule._iniFile), false);
            // Unlike the boxes above, this call passes true as the second GetBoolean argument, as
            // do the resize, watermark, text and rotation boxes; the default string stays "false"
            // for all of them.
            mainwin.cbCanvas.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsCanvas", "false", IniRule._iniFile), true);
            // The canvas defaults to 1024 by 768.
            mainwin.txtCanvasWidth.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "CanvasWidth", "1024", IniRule._iniFile);
            mainwin.txtCanvasHeight.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "CanvasHeight", "768", IniRule._iniFile);
            // Coordinates default to "-1" and are copied as text, sign included; the watermark and
            // text positions further down default to -250 and -100 in the same way.
            mainwin.txtCanvasX.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "CanvasX", "-1", IniRule._iniFile);
            mainwin.txtCanvasY.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "CanvasY", "-1", IniRule._iniFile);
            mainwin.txtCanvasColor.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "CanvasColor", "000000", IniRule._iniFile);
            // Combo boxes are set through SelectedValue with the stored string, so for a match an
            // item whose value equals that string (by default "false") must exist.
            mainwin.cbCanvasScale.SelectedValue = IniHelper.ReadIniData(_iniKey_ChangeWate, "CanvasScale", "false", IniRule._iniFile);
            mainwin.cbChangeSize.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsChangeSize", "false", IniRule._iniFile), true);
            mainwin.txtChangeWidth.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "ChangeWidth", "400", IniRule._iniFile);
            mainwin.txtChangeHeight.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "ChangeHeight", "400", IniRule._iniFile);
            mainwin.cbChangeScale.SelectedValue = IniHelper.ReadIniData(_iniKey_ChangeWate, "ChangeScale", "false", IniRule._iniFile);
            // The forced-direction choice defaults to "0"; like CanvasScale and ChangeScale it is
            // saved back as the string held in ImageProcessObject.
            mainwin.cbChangeScaleMust.SelectedValue = IniHelper.ReadIniData(_iniKey_ChangeWate, "ChangeScaleMust", "0", IniRule._iniFile);
            mainwin.cbAddWate.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsAddWate", "false", IniRule._iniFile), true);
            // The watermark image path defaults to watelogo.png in the application base directory;
            // the file's existence is not checked here.
            mainwin.txtWateImg.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "WateImg", AppDomain.CurrentDomain.BaseDirectory + "watelogo.png", IniRule._iniFile);
            mainwin.txtWateX.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "WateX", "-250", IniRule._iniFile);
            mainwin.txtWateY.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "WateY", "-100", IniRule._iniFile);
            mainwin.txtWateOpacity.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "WateOpacity", "0.85", IniRule._iniFile);
            mainwin.cbAddInfo.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsAddInfo", "false", IniRule._iniFile), true);
            // The default text has a literal <br> between two copies of the phrase; it is stored
            // and loaded without change.
            mainwin.txtInfoContent.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoContent", "水印文字<br>水印文字", IniRule._iniFile);
            mainwin.txtInfoColor.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoColor", "C0C0C0", IniRule._iniFile);
            mainwin.txtInfoFont.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoFont", "黑体", IniRule._iniFile);
            mainwin.txtInfoSize.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoSize", "20", IniRule._iniFile);
            mainwin.txtInfoX.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoX", "-250", IniRule._iniFile);
            mainwin.txtInfoY.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoY", "-100", IniRule._iniFile);
            mainwin.txtInfoXTimes.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoXTimes", "1", IniRule._iniFile);
            mainwin.txtInfoYTimes.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoYTimes", "1", IniRule._iniFile);
            mainwin.txtInfoOpacity.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoOpacity", "0.85", IniRule._iniFile);
            mainwin.cbInfoRotateTransform.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsInfoRotateTransform", "false", IniRule._iniFile), true);
            mainwin.txtInfoRotateTransform.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "InfoRotateTransform", "0", IniRule._iniFile);
            mainwin.cbGray.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsGray", "false", IniRule._iniFile), false);
            mainwin.cbBlurGaussian.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsBlurGaussian", "false", IniRule._iniFile), false);
            mainwin.txtBlurMosaicValue.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "BlurMosaicValue", "0", IniRule._iniFile);
            mainwin.cbImgBackNew.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsBackNew", "false", IniRule._iniFile), false);
            mainwin.txtImgDest.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "ImgDestDir", AppDomain.CurrentDomain.BaseDirectory + "ImgDest", IniRule._iniFile);
            mainwin.cbRoundedCorner.IsChecked = DataHelper.GetBoolean(IniHelper.ReadIniData(_iniKey_ChangeWate, "IsRoundedCorner", "false", IniRule._iniFile), false); 
            // The width is loaded into a text box and saved from RoundedCornerWidthStr, so
            // RoundedCornerWidthInt never goes through the INI file.
            mainwin.txtRoundedCornerWidth.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "RoundedCornerWidth", "10", IniRule._iniFile);
            mainwin.txtRoundedCornerColor.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "RoundedCornerColor", "FFFFFF", IniRule._iniFile);
            // FileSize defaults to "0" and, like the other numbers, is shown as the stored text.
            mainwin.txtFileSize.Text = IniHelper.ReadIniData(_iniKey_ChangeWate, "FileSize", "0", IniRule._iniFile);
        }
        /// <summary>
        /// Writes each ImageProcessObject field that LoadIniPorImg reads, under the same key names,
        /// so the two methods must change together. Each value is a separate IniHelper.WriteIniData
        /// call, so the file is updated key by key and not in one step.
        /// </summary>
        public static void SaveIniPorImg(ImageProcessObject imgpo)
        {
            IniHelper.WriteIniData(_iniKey_ChangeWate, "ImgSrc", imgpo.ImgSrc, IniRule._iniFile);
            // bool.ToString() writes "True" or "False" with a capital letter, unlike the
            // lower-case "false" defaults used when reading.
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsSrcSubDir", imgpo.IsSrcSubDir.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsFormatDefault", imgpo.IsFormatDefault.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsFormatJpg", imgpo.IsFormatJpg.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsFormatPng", imgpo.IsFormatPng.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsFormatGif", imgpo.IsFormatGif.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsFormatIco", imgpo.IsFormatIco.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsCanvas", imgpo.IsCanvas.ToString(), IniRule._iniFile);
            // Integers use ToString(), e.g. a CanvasWidth of 1024 is written as "1024".
            IniHelper.WriteIniData(_iniKey_ChangeWate, "CanvasWidth", imgpo.CanvasWidth.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "CanvasHeight", imgpo.CanvasHeight.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "CanvasX", imgpo.CanvasX.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "CanvasY", imgpo.CanvasY.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "CanvasColor", imgpo.CanvasColor, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "CanvasScale", imgpo.CanvasScale, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsChangeSize", imgpo.IsChangeSize.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "ChangeWidth", imgpo.ChangeWidth.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "ChangeHeight", imgpo.ChangeHeight.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "ChangeScale", imgpo.ChangeScale, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "ChangeScaleMust", imgpo.ChangeScaleMust, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsAddWate", imgpo.IsAddWate.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "WateImg", imgpo.WateImg, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "WateX", imgpo.WateX.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "WateY", imgpo.WateY.ToString(), IniRule._iniFile);
            // double and float values use ToString() under the current culture, so 0.85 is written
            // as "0,85" where the comma is the decimal separator; the loader copies that text back
            // unchanged.
            IniHelper.WriteIniData(_iniKey_ChangeWate, "WateOpacity", imgpo.WateOpacity.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsAddInfo", imgpo.IsAddInfo.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoContent", imgpo.InfoContent, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoColor", imgpo.InfoColor, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoFont", imgpo.InfoFont, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoSize", imgpo.InfoSize.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoX", imgpo.InfoX.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoY", imgpo.InfoY.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoXTimes", imgpo.InfoXTimes.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoYTimes", imgpo.InfoYTimes.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoOpacity", imgpo.InfoOpacity.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsInfoRotateTransform", imgpo.IsInfoRotateTransform.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "InfoRotateTransform", imgpo.InfoRotateTransform.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsGray", imgpo.IsGray.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsBlurGaussian", imgpo.IsBlurGaussian.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "BlurMosaicValue", imgpo.BlurMosaicValue.ToString(), IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsBackNew", imgpo.IsBackNew.ToString(), IniRule._iniFile);
            // The key is ImgDestDir, and LoadIniPorImg loads it into txtImgDest.
            IniHelper.WriteIniData(_iniKey_ChangeWate, "ImgDestDir", imgpo.ImgDestDir, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "IsRoundedCorner", imgpo.IsRoundedCorner.ToString(), IniRule._iniFile);
            // The key RoundedCornerWidth stores the string form of the width, not
            // RoundedCornerWidthInt.
            IniHelper.WriteIniData(_iniKey_ChangeWate, "RoundedCornerWidth", imgpo.RoundedCornerWidthStr, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "RoundedCornerColor", imgpo.RoundedCornerColor, IniRule._iniFile);
            IniHelper.WriteIniData(_iniKey_ChangeWate, "FileSize", imgpo.FileSize.ToString(), IniRule._iniFile);
        }
        #endregion
    }
}
