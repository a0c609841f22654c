/*
 * Hosts the window for several tools: batch image processing, directory comparison and renaming,
 * two-column list processing, and a system performance test. The constructor sets a title that
 * holds a "{v}" placeholder, applies the light theme and checks the ini file; InitForm then fills
 * the scale combos, restores saved settings, syncs field enablement to the restored checkboxes and
 * puts the Data4Net.dll file version in place of the placeholder. btnGo_Click copies every image
 * setting into an ImageProcessObject and starts ImageProcess.ProcessImg on a background thread,
 * passing this window so progress can reach ShowProgress. Checkbox and combo handlers keep the
 * five format boxes exclusive and keep width and height in ratio.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Data4Net;
using System.Reflection;
using System.Drawing;
using ImgTool;

namespace ImgTool
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One folder dialog is shared by every SelectPath caller, so it carries its last
        /// SelectedPath from one field to the next when the field is empty.
        /// </summary>
        System.Windows.Forms.FolderBrowserDialog _folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
        /// <summary>
        /// Used only by btnWateSelect_Click to pick the watermark image file.
        /// </summary>
        System.Windows.Forms.OpenFileDialog _openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

        public MainWindow()
        {
            InitializeComponent();

            // The "{v}" placeholder stays in the title until InitForm swaps in the Data4Net.dll
            // file version; the executing assembly's version is added at the end here.
            winMain.Title = "ImgTool  -  Power by Data4Net({v})  「正是江南好风景，落花时节又逢君」 v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            ChangeThemeLight();

            // Runs before InitForm, whose IniRule calls load the saved image and file-compare
            // settings.
            IniRule.CheckIniFile();
            InitForm();
        }

        /// <summary>
        /// Order matters: the scale combos are filled before the saved settings load, and the
        /// Init*Control calls run after the load, so each group of text boxes is enabled or
        /// disabled to match the restored checkbox.
        /// </summary>
        private void InitForm()
        {
            InitScale();

            IniRule.LoadIniPorImg(this);

            IniRule.LoadIniFileCompare(this);


            InitCanvasControl();
            InitChangeSizeControl();

            InitFormatControl();
            InitWateControl();

            InitDataListType();

            InitSystemTest();

            //显示组件版本
            string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.BaseDirectory + "Data4Net.dll").FileVersion;
            // The file version is read from Data4Net.dll in the application base directory, not
            // from the loaded assembly.
            this.Title = this.Title.Replace("{v}", version);
        }

        /// <summary>
        /// Enforces exactly one checked format. Zero or several checked boxes, as can come from
        /// restored settings, reset the group to Default alone; for example Jpg and Png both
        /// checked gives a count of 2, so only Default ends up checked.
        /// </summary>
        private void InitFormatControl()
        {
            int checkedCount = 0;
            if (this.cbFormatDefault.IsChecked == true) checkedCount++;
            if (this.cbFormatJpg.IsChecked == true) checkedCount++;
            if (this.cbFormatPng.IsChecked == true) checkedCount++;
            if (this.cbFormatGif.IsChecked == true) checkedCount++;
            if (this.cbFormatIco.IsChecked == true) checkedCount++;

            if (checkedCount != 1)
            {
                this.cbFormatDefault.IsChecked = true;
                this.cbFormatJpg.IsChecked = false;
                this.cbFormatPng.IsChecked = false;
                this.cbFormatGif.IsChecked = false;
                this.cbFormatIco.IsChecked = false;
            }
        }

        /// <summary>
        /// Makes the five format checkboxes act like radio buttons: all are cleared and then only
        /// the box at checkedIndex (0 Default, 1 Jpg, 2 Png, 3 Gif, 4 Ico) is checked. Clicking a
        /// box that is already checked toggles it off first, and this method checks it again, so
        /// one box stays checked. An index outside 0 to 4 leaves all of them unchecked.
        /// </summary>
        private void CloseFormatControl(int checkedIndex)
        {
            this.cbFormatDefault.IsChecked = false;
            this.cbFormatJpg.IsChecked = false;
            this.cbFormatPng.IsChecked = false;
            this.cbFormatGif.IsChecked = false;
            this.cbFormatIco.IsChecked = false;

            if (checkedIndex == 0) this.cbFormatDefault.IsChecked = true;
            if (checkedIndex == 1) this.cbFormatJpg.IsChecked = true;
            if (checkedIndex == 2) this.cbFormatPng.IsChecked = true;
            if (checkedIndex == 3) this.cbFormatGif.IsChecked = true;
            if (checkedIndex == 4) this.cbFormatIco.IsChecked = true;
        }

        /// <summary>
        /// Enables the five canvas fields only while cbCanvas is checked; called at startup and
        /// from the checkbox click.
        /// </summary>
        private void InitCanvasControl()
        {
            if (this.cbCanvas.IsChecked == true)
            {
                this.txtCanvasWidth.IsEnabled = true;
                this.txtCanvasHeight.IsEnabled = true;
                this.txtCanvasX.IsEnabled = true;
                this.txtCanvasY.IsEnabled = true;
                this.txtCanvasColor.IsEnabled = true;
            }
            else
            {
                this.txtCanvasWidth.IsEnabled = false;
                this.txtCanvasHeight.IsEnabled = false;
                this.txtCanvasX.IsEnabled = false;
                this.txtCanvasY.IsEnabled = false;
                this.txtCanvasColor.IsEnabled = false;
            }
        }

        /// <summary>
        /// Enables the resize width and height boxes only while cbChangeSize is checked.
        /// </summary>
        private void InitChangeSizeControl()
        {
            if (this.cbChangeSize.IsChecked == true)
            {
                this.txtChangeWidth.IsEnabled = true;
                this.txtChangeHeight.IsEnabled = true;
            }
            else
            {
                this.txtChangeWidth.IsEnabled = false;
                this.txtChangeHeight.IsEnabled = false;
            }
        }

        /// <summary>
        /// Enables the watermark image, position and opacity boxes only while cbAddWate is checked.
        /// </summary>
        private void InitWateControl()
        {
            if (this.cbAddWate.IsChecked == true)
            {
                this.txtWateImg.IsEnabled = true;
                this.txtWateX.IsEnabled = true;
                this.txtWateY.IsEnabled = true;
                this.txtWateOpacity.IsEnabled = true;
            }
            else
            {
                this.txtWateImg.IsEnabled = false;
                this.txtWateX.IsEnabled = false;
                this.txtWateY.IsEnabled = false;
                this.txtWateOpacity.IsEnabled = false;
            }
        }

        /// <summary>
        /// Fills the ratio table that DoCanvasScale and DoChangeScale read. A positive value is
        /// height divided by width: 4/3 gives 0.75 (1024 wide gives 768 high) and 16/9 gives 0.5625
        /// (1920 gives 1080). 0, under the empty key, means no ratio, and -1 and -2 are markers
        /// written straight into both boxes. Both combos receive the same keys.
        /// </summary>
        private void InitScale()
        {
            ImageProcess.ImageScale.Add("", 0);
            ImageProcess.ImageScale.Add("4/3", 0.75);
            ImageProcess.ImageScale.Add("16/9", 0.5625);

            ImageProcess.ImageScale.Add("4/3 Auto", -1);
            ImageProcess.ImageScale.Add("16/9 Auto", -2);


            foreach (string key in ImageProcess.ImageScale.Keys)
            {
                this.cbCanvasScale.Items.Add(key);
                this.cbChangeScale.Items.Add(key);
            }

            // The combo shows these labels. btnGo passes the selected label text as
            // ChangeScaleMust, with "0" only when nothing is selected; the "0", "w" and "h" codes
            // stay in ImageProcess.ImageScaleMust.
            ImageProcess.ImageScaleMust.Add("不拉伸缩放", "0");
            ImageProcess.ImageScaleMust.Add("按照“宽度”拉伸缩放", "w");
            ImageProcess.ImageScaleMust.Add("按照“高度”拉伸缩放", "h");
            foreach (string key in ImageProcess.ImageScaleMust.Keys)
            {
                this.cbChangeScaleMust.Items.Add(key);
            }
        }

        /// <summary>
        /// Keeps the canvas width and height boxes in the chosen ratio. type names the box the user
        /// edited. It returns without changes when no ratio is selected, the key is unknown or the
        /// ratio is 0, and writes the -1 or -2 marker into both boxes for the Auto entries.
        /// </summary>
        private void DoCanvasScale(string type)
        {
            if (this.cbCanvasScale.SelectedValue == null) return;

            string key = this.cbCanvasScale.SelectedValue.ToString();
            if (!ImageProcess.ImageScale.ContainsKey(key)) return;

            double scale = ImageProcess.ImageScale[key];
            if (scale == 0) return;

            if (scale == -1)
            {
                this.txtCanvasWidth.Text = "-1";
                this.txtCanvasHeight.Text = "-1";
                return;
            }
            if (scale == -2)
            {
                this.txtCanvasWidth.Text = "-2";
                this.txtCanvasHeight.Text = "-2";
                return;
            }

            switch (type)
            {
                case "width":
                    // Height is width times ratio, truncated by the int cast: width 1000 at 16/9
                    // gives 562.5, shown as 562. Text that does not parse goes through GetDouble
                    // with 0 as its default, which gives a height of 0.
                    this.txtCanvasHeight.Text = ((int)(this.txtCanvasWidth.Text.GetDouble(0) * scale)).ToString();
                    break;
                case "height":
                    // The reverse direction divides: height 600 at 4/3 gives 600 / 0.75 = 800
                    // wide. The ratio is never 0 here, because the 0 case returned earlier.
                    this.txtCanvasWidth.Text = ((int)(this.txtCanvasHeight.Text.GetDouble(0) / scale)).ToString();
                    break;
                // Used when the combo selection changes (type ""): width is kept and height
                // follows it.
                default:
                    this.txtCanvasHeight.Text = ((int)(this.txtCanvasWidth.Text.GetDouble(0) * scale)).ToString();
                    break;
            }

        }

        /// <summary>
        /// Same logic as DoCanvasScale for the resize boxes. For example, at 4/3, typing 400 into
        /// the width box sets the height to 300.
        /// </summary>
        private void DoChangeScale(string type)
        {
            if (this.cbChangeScale.SelectedValue == null) return;

            string key = this.cbChangeScale.SelectedValue.ToString();
            if (!ImageProcess.ImageScale.ContainsKey(key)) return;

            double scale = ImageProcess.ImageScale[key];
            if (scale == 0) return;

            if (scale == -1)
            {
                this.txtChangeWidth.Text = "-1";
                this.txtChangeHeight.Text = "-1";
                return;
            }
            if (scale == -2)
            {
                this.txtChangeWidth.Text = "-2";
                this.txtChangeHeight.Text = "-2";
                return;
            }

            switch (type)
            {
                case "width":
                    this.txtChangeHeight.Text = ((int)(this.txtChangeWidth.Text.GetDouble(0) * scale)).ToString();
                    break;
                case "height":
                    this.txtChangeWidth.Text = ((int)(this.txtChangeHeight.Text.GetDouble(0) / scale)).ToString();
                    break;
                default:
                    this.txtChangeHeight.Text = ((int)(this.txtChangeWidth.Text.GetDouble(0) * scale)).ToString();
                    break;
            }

        }

        /// <summary>
        /// Result views for the list tool. The text of the selected item is what gets passed to
        /// DataListProcess.ShowResult, so these strings and the ones ShowResult checks must agree.
        /// </summary>
        private void InitDataListType()
        {
            this.cbListResultType.Items.Clear();
            this.cbListResultType.Items.Add("列A去重复结果");
            this.cbListResultType.Items.Add("列A重复统计");
            this.cbListResultType.Items.Add("列B去重复结果");
            this.cbListResultType.Items.Add("列B重复统计");
            this.cbListResultType.Items.Add("列A中在列B不存在列表");
            this.cbListResultType.Items.Add("列B中在列A不存在列表");

            this.cbListResultType.SelectedIndex = 0;

            //两列数据列表测试

            this.txtListA.Text = "";
            // Sample rows are tab-separated, two columns each, and contain repeats (公司1 and 公司9
            // twice in A, 公司9 twice in B), so the de-duplication and count views show something.
            this.txtListA.Text += "公司1\t地址22\n";
            this.txtListA.Text += "公司2\t地址33\n";
            this.txtListA.Text += "公司3\t地址44\n";
            this.txtListA.Text += "公司9\t地址99\n";
            this.txtListA.Text += "公司9\t地址99\n";
            this.txtListA.Text += "公司1\t地址22\n";


            this.txtListB.Text = "";
            this.txtListB.Text += "公司4\t地址44\n";
            this.txtListB.Text += "公司5\t地址55\n";
            this.txtListB.Text += "公司9\t地址99\n";
            this.txtListB.Text += "公司1\t地址22\n";
            this.txtListB.Text += "公司9\t地址99\n";


            //三列数据转换为两列数据列表测试

            this.txtListA_Insert.Text = "";
            this.txtListA_Insert.Text += "公司1\t地址22\n";
            this.txtListA_Insert.Text += "公司2\t地址33\n";
            this.txtListA_Insert.Text += "公司3\t地址44\n";
            this.txtListA_Insert.Text += "公司9\t地址99\n";
            this.txtListA_Insert.Text += "公司9\t地址99\n";
            this.txtListA_Insert.Text += "公司1\t地址22\n";


            this.txtListB_Insert.Text = "";
            // Sample rows for the 3-to-2 tool carry a third tab-separated numeric column in list B
            // only.
            this.txtListB_Insert.Text += "公司4\t地址44\t44.1\n";
            this.txtListB_Insert.Text += "公司5\t地址55\t55.1\n";
            this.txtListB_Insert.Text += "公司9\t地址99\t99.1\n";
            this.txtListB_Insert.Text += "公司1\t地址22\t22.1\n";
            this.txtListB_Insert.Text += "公司9\t地址99\t99.1\n";
        }

        /// <summary>
        /// Fills the system test box with sample text showing the expected format.
        /// </summary>
        private void InitSystemTest()
        {
            this.txtSystemTest.Text = "";
            this.txtSystemTest.Text += "example:\n";
            this.txtSystemTest.Text += "\n";
            this.txtSystemTest.Text += "Int: 3495.38\n";
            this.txtSystemTest.Text += "Float: 3348.98\n";
        }

        //多线程通知描画进度条

        public delegate void ProcessImgDelegate(MainWindow mainwin, ImageProcessObject imgpo);
        /// <summary>
        /// Matches ShowProgress, so a worker thread can wrap that method and marshal the call back
        /// to the UI thread.
        /// </summary>
        public delegate void ShowProgressDelegate(int totalStep, int currentStep, int imageStep, DateTime startTime);

        /// <summary>
        /// Writes progress into WPF controls, so it has to run on the UI thread. Maximum is set
        /// before Value so the new value is coerced against the new maximum rather than the old
        /// one. For example, total 50, current 20 and a start 3.456 s ago show "20/50", and the
        /// elapsed time prints as 3.46 seconds.
        /// </summary>
        public void ShowProgress(int totalStep, int currentStep, int imageStep, DateTime startTime)
        {
            this.lblRet.Content = "处理：" + currentStep.ToString() + "/" + totalStep.ToString()
                + "  已处理图片文件：" + imageStep.ToString()
                + "  耗时：" + (DateTime.Now - startTime).TotalSeconds.ToString("0.00") + "秒";
            this.proRet.Maximum = totalStep;
            this.proRet.Value = currentStep;
        }

        /// <summary>
        /// Returns the path passed in when the dialog is cancelled, so the field keeps its value.
        /// An empty path does not reset the dialog, so it opens at the last folder chosen by any
        /// caller.
        /// </summary>
        private string SelectPath(string path)
        {
            string selectPath = path;
            if (path != "")
                this._folderBrowserDialog1.SelectedPath = path;
            System.Windows.Forms.DialogResult result = this._folderBrowserDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                selectPath = this._folderBrowserDialog1.SelectedPath;
            }
            return selectPath;
        }



        private void MenuItem_Click_Close(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }


        private void MenuItem_Click_Light(object sender, RoutedEventArgs e)
        {
            ChangeThemeLight();
        }

        private void MenuItem_Click_Dark(object sender, RoutedEventArgs e)
        {
            ChangeThemeDark();
        }

        private void MenuItem_Click_About(object sender, RoutedEventArgs e)
        {
            // Reads the executing assembly's version, the same value shown at the end of the
            // title.
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            MessageBox.Show($"ImgTool {version}\n\nPower by Data4Net\nCopyright © Kestrel Works 2006-2025");
        }

        /// <summary>
        /// Copies every image option from the UI into one ImageProcessObject. Each Get* call is
        /// given a default for text or checkbox values it cannot turn into a number or bool, for
        /// example 1024 by 768 for the canvas and 400 by 400 for resizing.
        /// </summary>
        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            ImageProcessObject imgpo = new ImageProcessObject();
            imgpo.ImgSrc = this.txtImgSrc.Text;
            // IsChecked is a nullable bool; GetBoolean is given the default used when it has no
            // plain value.
            imgpo.IsSrcSubDir = this.cbSrcSubDir.IsChecked.GetBoolean(false);

            imgpo.IsFormatDefault = this.cbFormatDefault.IsChecked.GetBoolean(false);
            imgpo.IsFormatJpg = this.cbFormatJpg.IsChecked.GetBoolean(false);
            imgpo.IsFormatPng = this.cbFormatPng.IsChecked.GetBoolean(false);
            imgpo.IsFormatGif = this.cbFormatGif.IsChecked.GetBoolean(false);
            imgpo.IsFormatIco = this.cbFormatIco.IsChecked.GetBoolean(false);

            imgpo.IsCanvas = this.cbCanvas.IsChecked.GetBoolean(true);
            imgpo.CanvasWidth = this.txtCanvasWidth.Text.GetInt32(1024);
            imgpo.CanvasHeight = this.txtCanvasHeight.Text.GetInt32(768);
            imgpo.CanvasX = this.txtCanvasX.Text.GetInt32(-1);
            imgpo.CanvasY = this.txtCanvasY.Text.GetInt32(-1);
            imgpo.CanvasColor = this.txtCanvasColor.Text;
            // SelectedValue is null when no ratio is selected, so it goes through GetString with
            // "" as its default instead of ToString.
            imgpo.CanvasScale = this.cbCanvasScale.SelectedValue.GetString("");


            imgpo.IsChangeSize = this.cbChangeSize.IsChecked.GetBoolean(true);
            imgpo.ChangeWidth = this.txtChangeWidth.Text.GetInt32(400);
            imgpo.ChangeHeight = this.txtChangeHeight.Text.GetInt32(400);
            imgpo.ChangeScale = this.cbChangeScale.SelectedValue.GetString("");
            imgpo.ChangeScaleMust = this.cbChangeScaleMust.SelectedValue.GetString("0");

            imgpo.IsAddWate = this.cbAddWate.IsChecked.GetBoolean(true);
            imgpo.WateImg = this.txtWateImg.Text;
            imgpo.WateX = this.txtWateX.Text.GetInt32(-250);
            imgpo.WateY = this.txtWateY.Text.GetInt32(-100);
            imgpo.WateOpacity = this.txtWateOpacity.Text.GetDouble(0.85);

            imgpo.IsAddInfo = this.cbAddInfo.IsChecked.GetBoolean(true);
            imgpo.InfoContent = this.txtInfoContent.Text;
            imgpo.InfoColor = this.txtInfoColor.Text;
            imgpo.InfoFont = this.txtInfoFont.Text;
            imgpo.InfoSize = this.txtInfoSize.Text.GetSingle(20f);
            imgpo.InfoX = this.txtInfoX.Text.GetInt32(-250);
            imgpo.InfoY = this.txtInfoY.Text.GetInt32(-100);
            // The repeat counts are given a default of 1 and the bounds 1 to Int32.MaxValue.
            imgpo.InfoXTimes = this.txtInfoXTimes.Text.GetInt32(1, 1, Int32.MaxValue);
            imgpo.InfoYTimes = this.txtInfoYTimes.Text.GetInt32(1, 1, Int32.MaxValue);
            imgpo.InfoOpacity = this.txtInfoOpacity.Text.GetDouble(0.85);

            imgpo.IsInfoRotateTransform = this.cbInfoRotateTransform.IsChecked.GetBoolean(true);
            // The rotation is parsed as a double and narrowed to float for the processing object.
            imgpo.InfoRotateTransform = (float)this.txtInfoRotateTransform.Text.GetDouble(0);

            imgpo.IsGray = this.cbGray.IsChecked.GetBoolean(false);
            imgpo.IsBlurGaussian = this.cbBlurGaussian.IsChecked.GetBoolean(false);
            imgpo.BlurMosaicValue = this.txtBlurMosaicValue.Text.GetInt32(0);
            imgpo.IsBackNew = this.cbImgBackNew.IsChecked.GetBoolean(false);
            
            imgpo.ImgDestDir = this.txtImgDest.Text;

            imgpo.IsRoundedCorner = this.cbRoundedCorner.IsChecked.GetBoolean(false);
            // The rounded-corner width is passed both as the raw text and as an int that defaults
            // to 10.
            imgpo.RoundedCornerWidthStr = this.txtRoundedCornerWidth.Text;
            imgpo.RoundedCornerWidthInt = this.txtRoundedCornerWidth.Text.GetInt32(10);
            imgpo.RoundedCornerColor = this.txtRoundedCornerColor.Text;

            imgpo.FileSize = this.txtFileSize.Text.GetDouble(0.0);


            ImageProcess ip = new ImageProcess();
            ProcessImgDelegate processImg = new ProcessImgDelegate(ip.ProcessImg);
            // BeginInvoke runs ProcessImg on a thread-pool thread and returns at once, so the
            // window stays responsive. No callback or state is passed and EndInvoke is not called,
            // so the result is not collected here; the window reference lets the processor report
            // progress.
            processImg.BeginInvoke(this, imgpo, null, null);
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            this.txtImgSrc.Text = SelectPath(this.txtImgSrc.Text);           
        }

        private void btnWateSelect_Click(object sender, RoutedEventArgs e)
        {
            // Starts the file dialog on the current watermark path when one is set; on cancel the
            // text box keeps its value.
            if (this.txtWateImg.Text != "")
                this._openFileDialog1.FileName = this.txtWateImg.Text;
            System.Windows.Forms.DialogResult result = this._openFileDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                txtWateImg.Text = this._openFileDialog1.FileName;
            }
        }

        private void btnDestSelect_Click(object sender, RoutedEventArgs e)
        {
            this.txtImgDest.Text = SelectPath(this.txtImgDest.Text);
        }

        /// <summary>
        /// The button is disabled and relabelled before the test starts. Re-enabling it is not done
        /// in this handler.
        /// </summary>
        private void btnSystemTest_Click(object sender, RoutedEventArgs e)
        {
            this.btnSystemTest.IsEnabled = false;
            this.btnSystemTest.Content = "测试进行中...";
            int TestTimes = this.txtTestTimes.Text.GetInt32(100);

            // The static test class reaches this window through _win, so the field has to be set
            // before the delegate starts. The delegate itself is passed as the async state object,
            // and no callback is given.
            SystemTestPerf._win = this;
            SystemTestPerf.TestSystemDelegate testSystem = new SystemTestPerf.TestSystemDelegate(SystemTestPerf.TestSystem);
            testSystem.BeginInvoke(TestTimes, null, testSystem);
        }

        private void cbCanvas_Click(object sender, RoutedEventArgs e)
        {
            InitCanvasControl();
        }

        private void cbChangeSize_Click(object sender, RoutedEventArgs e)
        {
            InitChangeSizeControl();
        }


        private void cbAddWate_Click(object sender, RoutedEventArgs e)
        {
            InitWateControl();
        }

        /// <summary>
        /// Each format handler passes its position in the CloseFormatControl order, from 0 for
        /// Default to 4 for Ico.
        /// </summary>
        private void cbFormatDefault_Click(object sender, RoutedEventArgs e)
        {
            CloseFormatControl(0);
        }

        private void cbFormatJpg_Click(object sender, RoutedEventArgs e)
        {
            CloseFormatControl(1);
        }

        private void cbFormatPng_Click(object sender, RoutedEventArgs e)
        {
            CloseFormatControl(2);
        }

        private void cbFormatGif_Click(object sender, RoutedEventArgs e)
        {
            CloseFormatControl(3);
        }

        private void cbFormatIco_Click(object sender, RoutedEventArgs e)
        {
            CloseFormatControl(4);
        }

        private void cbCanvasScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The empty type takes the default branch: height is recomputed from the current width
            // for the new ratio.
            DoCanvasScale("");
        }

        private void cbChangeScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DoChangeScale("");
        }

        /// <summary>
        /// KeyUp fires after the text changes, so the other box follows each keystroke: typing 8,
        /// 0, 0 at 4/3 sets the height to 6, then 60, then 600. Setting Text from code raises no
        /// KeyUp, so the two boxes do not update each other in a loop.
        /// </summary>
        private void txtCanvasWidth_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DoCanvasScale("width");
        }

        private void txtCanvasHeight_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DoCanvasScale("height");
        }

        private void txtChangeWidth_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DoChangeScale("width");
        }

        private void txtChangeHeight_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DoChangeScale("height");
        }

        private void cbInfoRotateTransform_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnFileSource_Click(object sender, RoutedEventArgs e)
        {
            this.txtFileSource.Text = SelectPath(this.txtFileSource.Text);
        }

        private void btnFileDestination_Click(object sender, RoutedEventArgs e)
        {
            this.txtFileDestination.Text = SelectPath(this.txtFileDestination.Text);
        }


        /// <summary>
        /// Lists files using a size threshold equal to the entered number times
        /// Config.FILE_1G_LENGTH; text that is not a number gives GetInt64's default of 0. The
        /// SortedDictionary keeps the output ordered by key, and each line is Type, then Result
        /// padded by FillString to 8, then the key padded to 80. The four text fields are saved to
        /// the ini after each run.
        /// </summary>
        private void btnFileLength_Click(object sender, RoutedEventArgs e)
        {
            string source = this.txtFileSource.Text;
            string destination = this.txtFileDestination.Text;
            string rename = this.txtFileRename.Text;
            string length = this.txtFileLength.Text;
            string message = "";
            SortedDictionary<string, FileCompareResult> files = new SortedDictionary<string, FileCompareResult>();
            int depth = 0;
            long newLength = length.GetInt64(0) * Config.FILE_1G_LENGTH;
            FileCompare.ToFileLength(source, newLength, "", ref files, depth);
            foreach (var key in files.Keys)
            {
                message += files[key].Type + " ";
                message += files[key].Result.FillString(" ", 8) + " ";
                message += key.FillString(" ", 80) + " ";
                message += "\n";
            }
            this.txtFileResult.Text = message;

            IniRule.SaveIniFileCompare(source, destination, rename, length);
        }

        private void btnCompareDirectory_Click(object sender, RoutedEventArgs e)
        {
            string source = this.txtFileSource.Text;
            string destination = this.txtFileDestination.Text;
            string rename = this.txtFileRename.Text;
            string length = this.txtFileLength.Text;
            string message = "";
            SortedDictionary<string, FileCompareResult> files = new SortedDictionary<string, FileCompareResult>();
            int depth = 0;

            // Four passes add to one shared sorted map and depth counter, and each pass labels its
            // entries with its tag: [A] walks source against destination, [D] the reverse, then
            // the two size passes [M-] and [M+].
            FileCompare.ToCompareGetDirectory("[A]", source, destination, "",ref files, ref depth);
            FileCompare.ToCompareGetDirectory("[D]", destination, source, "",ref files, ref depth);
            FileCompare.ToCompareFile_Size("[M-]", destination, source, "",ref files, ref depth);
            FileCompare.ToCompareFile_Size("[M+]", destination, source, "",ref files, ref depth);

            string result = "";
            foreach (var key in files.Keys)
            {
                // Shows the entry's Count, or its Result text when Count is 0.
                result = files[key].Count.ToString();
                if (files[key].Count == 0)
                    result = files[key].Result;

                message += (files[key].Type + " " + files[key].Dir).FillString(" ", 80) + result;
                message += "\n";
            }
            this.txtFileResult.Text = message;

            IniRule.SaveIniFileCompare(source, destination, rename, length);
        }

        /// <summary>
        /// Renames under the source folder using the rename text. An empty rename value stops with
        /// an error message before anything is touched; on success the depth reached by FileCompare
        /// is reported and the settings are saved.
        /// </summary>
        private void btnFileRename_Click(object sender, RoutedEventArgs e)
        {
            string source = this.txtFileSource.Text;
            string destination = this.txtFileDestination.Text;
            string rename = this.txtFileRename.Text;
            string length = this.txtFileLength.Text;
            int depth = 0;

            if (string.IsNullOrEmpty(rename) || rename.Length < 1)
            {
                this.txtFileResult.Text = DateTime.Now.ToString() + " 参数错误";
                return;
            }
            FileCompare.ToFileRename(source, rename, "", ref depth);

            this.txtFileResult.Text = DateTime.Now.ToString() + " 处理完成，深度：" + depth + "。";

            IniRule.SaveIniFileCompare(source, destination, rename, length);
        }

        private void btnListExcute_Click(object sender, RoutedEventArgs e)
        {
            // Processes both lists, then shows the view chosen in the combo.
            DataListProcess.ProcessDataList(this.txtListA.Text, this.txtListB.Text);
            this.txtListResult.Text = DataListProcess.ShowResult(this.cbListResultType.SelectedValue.ToString());
        }

        private void cbListResultType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Calls ShowResult without reprocessing, so switching views uses what DataListProcess
            // kept from the last ProcessDataList call.
            this.txtListResult.Text = DataListProcess.ShowResult(this.cbListResultType.SelectedValue.ToString());
        }

        private void btnListExcute_Insert_Click(object sender, RoutedEventArgs e)
        {
            string error = "";
            // Converts the three-column list B against list A; ShowResult returns the result text
            // and passes error messages out to their own box.
            DataListProcess_3to2.ProcessDataList(this.txtListA_Insert.Text, this.txtListB_Insert.Text);
            this.txtListResult_Insert.Text = DataListProcess_3to2.ShowResult(out error);
            this.txtListError_Insert.Text = error;
        }

        private void cbChangeScaleMust_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void ChangeThemeLight()
        {
            // Sets the window's own background, then switches the AdonisUI color scheme in the
            // application-wide resources so every window that uses them changes together.
            this.winMain.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(221, 221, 221));

            AdonisUI.ResourceLocator.SetColorScheme(Application.Current.Resources, AdonisUI.ResourceLocator.LightColorScheme);
        }

        private void ChangeThemeDark()
        {
            // Same as ChangeThemeLight with the dark background color and the dark AdonisUI
            // scheme.
            this.winMain.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(42, 43, 52));

            AdonisUI.ResourceLocator.SetColorScheme(Application.Current.Resources, AdonisUI.ResourceLocator.DarkColorScheme);
        }

    }
}
