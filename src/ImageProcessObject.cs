namespace ImgTool
{
    /// <summary>
    /// Holds one batch's image settings. It is filled from the window and saved by
    /// IniRule.SaveIniPorImg, so each property needs a matching settings key to persist.
    /// </summary>
    public class ImageProcessObject
    {
        /// <summary>
        /// 原始图片目录
        /// </summary>
        public string ImgSrc { get; set; }
        /// <summary>
        /// 是否包含子目录
        /// </summary>
        public bool IsSrcSubDir { get; set; }

        /// <summary>
        /// 输出图片格式默认
        /// </summary>
        public bool IsFormatDefault { get; set; }
        /// <summary>
        /// 输出图片格式JPG
        /// </summary>
        public bool IsFormatJpg { get; set; }
        /// <summary>
        /// 输出图片格式PNG
        /// </summary>
        public bool IsFormatPng { get; set; }
        /// <summary>
        /// 输出图片格式GIF
        /// </summary>
        public bool IsFormatGif { get; set; }
        /// <summary>
        /// 输出图片格式ICO
        /// </summary>
        public bool IsFormatIco { get; set; }

        /// <summary>
        /// 是否生产图布
        /// </summary>
        public bool IsCanvas { get; set; }
        /// <summary>
        /// 图布宽度
        /// </summary>
        public int CanvasWidth { get; set; }
        /// <summary>
        /// 图布高度
        /// </summary>
        public int CanvasHeight { get; set; }
        /// <summary>
        /// 位于图布绘制图片的X坐标
        /// </summary>
        public int CanvasX { get; set; }
        /// <summary>
        /// 位于图布绘制图片的Y坐标
        /// </summary>
        public int CanvasY { get; set; }
        /// <summary>
        /// 图布颜色
        /// </summary>
        public string CanvasColor { get; set; }
        /// <summary>
        /// 图布是否拉伸图片
        /// </summary>
        public string CanvasScale { get; set; }

        /// <summary>
        /// 是否缩放图片
        /// </summary>
        public bool IsChangeSize { get; set; }
        /// <summary>
        /// 缩放尺寸，400,400
        /// </summary>
        public int ChangeWidth { get; set; }
        /// <summary>
        /// 缩放尺寸，400,400
        /// </summary>
        public int ChangeHeight { get; set; }
        /// <summary>
        /// 拉伸
        /// </summary>
        public string ChangeScale { get; set; }
        /// <summary>
        /// 拉伸时，强制横向/纵向拉伸
        /// </summary>
        public string ChangeScaleMust { get; set; }

        /// <summary>
        /// 是否添加水印
        /// </summary>
        public bool IsAddWate { get; set; }
        /// <summary>
        /// 水印图片
        /// </summary>
        public string WateImg { get; set; }
        /// <summary>
        /// 水印图片X坐标
        /// </summary>
        public int WateX { get; set; }
        /// <summary>
        /// 水印图片Y坐标
        /// </summary>
        public int WateY { get; set; }
        /// <summary>
        /// 水印图片不透明度
        /// </summary>
        public double WateOpacity { get; set; }

        /// <summary>
        /// 是否添加文字
        /// </summary>
        public bool IsAddInfo { get; set; }
        /// <summary>
        /// 文字内容
        /// </summary>
        public string InfoContent { get; set; }
        /// <summary>
        /// 文字颜色
        /// </summary>
        public string InfoColor { get; set; }
        /// <summary>
        /// 文字字体
        /// </summary>
        public string InfoFont { get; set; }
        /// <summary>
        /// 文字尺寸
        /// </summary>
        public float InfoSize { get; set; }
        /// <summary>
        /// 文字X坐标
        /// </summary>
        public int InfoX { get; set; }
        /// <summary>
        /// 文字Y坐标
        /// </summary>
        public int InfoY { get; set; }
        /// <summary>
        /// 文字连续输出X多少次
        /// </summary>
        public int InfoXTimes { get; set; }
        /// <summary>
        /// 文字连续输出Y多少次
        /// </summary>
        public int InfoYTimes { get; set; }
        /// <summary>
        /// 文字不透明度
        /// </summary>
        public double InfoOpacity { get; set; }
        /// <summary>
        /// 文字是否旋转
        /// </summary>
        public bool IsInfoRotateTransform { get; set; }
        /// <summary>
        /// 文字旋转度
        /// </summary>
        public float InfoRotateTransform{ get; set; }

        /// <summary>
        /// 是否转换灰度图
        /// </summary>
        public bool IsGray { get; set; }
        /// <summary>
        /// 是否添加高斯模糊
        /// </summary>
        public bool IsBlurGaussian { get; set; }
        /// <summary>
        /// 马赛克模糊值
        /// </summary>
        public int BlurMosaicValue { get; set; }

        /// <summary>
        /// 是否添加圆角
        /// </summary>
        public bool IsRoundedCorner { get; set; }
        /// <summary>
        /// 圆角宽度
        /// </summary>
        public string RoundedCornerWidthStr { get; set; }
        /// <summary>
        /// 圆角宽度
        /// </summary>
        public int RoundedCornerWidthInt { get; set; }
        /// <summary>
        /// 圆角颜色
        /// </summary>
        public string RoundedCornerColor { get; set; }

        /// <summary>
        /// 文件长度限制
        /// </summary>
        public double FileSize { get; set; }

        /// <summary>
        /// 是否放入新目录
        /// </summary>
        public bool IsBackNew { get; set; }
        /// <summary>
        /// 放入新目录
        /// </summary>
        public string ImgDestDir { get; set; }
    }
}
