/*
 * Rescales an encoded image and returns it re-encoded in the caller's format, along with its new
 * size. A width flag fixes the width and derives the height from the same ratio, and a height flag
 * does the reverse. Any other flag keeps the original size.
 */
namespace ImgTool;

using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

public class ImageChangeSizeHelper
{
    /// <summary>
    /// 图片拉伸
    /// </summary>
    /// <param name="sourceImg">图片Byte数组</param>
    /// <param name="iSizeWidth">按照宽度拉伸缩放</param>
    /// <param name="iSizeHeight">按照高度拉伸缩放</param>
    /// <returns>处理后的图片Byte数组</returns>
    public static byte[] PicSized(byte[] sourceImg, int iSizeWidth, int iSizeHeight, string iSizeFlag, ImageFormat format, out int outImgWidth, out int outImgHeight)
    {
        //将byte[]数组转换为Bitmap
        MemoryStream stream = null;
        Bitmap fbitmap = null;
        Bitmap newfbitmap = null;

        MemoryStream stream1 = null;

        byte[] imgByte = null;
        try
        {
            //将byte[]转换为Bitmap
            stream = new MemoryStream(sourceImg);
            fbitmap = new Bitmap(stream);


            	//获取宽计算缩放比例及缩放后高度         
            int dwidth=fbitmap.Width; 
            int dheight=fbitmap.Height;  
            double ratio=0;
            // Each mode accepts a short code or the display text of its option. An unmatched flag
            // skips both branches, and the picture is redrawn at its own size.
            if (iSizeFlag == "w" || iSizeFlag == "按照“宽度”拉伸缩放")
            {
                dwidth = iSizeWidth;
                ratio = (double)iSizeWidth / (double)fbitmap.Width;
                // The cast truncates: 1000×333 at width 500 gives height 166. A side never falls
                // below 1, so 1000×1 at width 100 gives height 1.
                dheight = Math.Max(1, (int)(fbitmap.Height * ratio));                     
            }
            else if (iSizeFlag == "h" || iSizeFlag == "按照“高度”拉伸缩放")
            {
                // 1000×600 at height 300 gives ratio 0.3 and width 300.
                dheight = iSizeHeight;
                ratio = (double)iSizeHeight / (double)fbitmap.Height; 
                dwidth=Math.Max(1, (int)(fbitmap.Width*ratio));
            }

            //新建一个图像，大小为按照原大小缩放的缩略图   
            newfbitmap = new Bitmap(dwidth, dheight);
            using Graphics g = Graphics.FromImage(newfbitmap);

            //设置缩放图像的质量               
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;  //带锯齿方式
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;  //带混合方式（画出的图形更柔和）
            // SmoothingMode is set twice, and the later AntiAlias value is the one in effect when
            // drawing.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;   //带抗锯齿方式
            // Maps the whole source rectangle onto the whole target rectangle, so the picture is
            // stretched to dwidth by dheight rather than cropped.
            g.DrawImage(fbitmap, new Rectangle(0, 0, dwidth, dheight), new Rectangle(0, 0, fbitmap.Width, fbitmap.Height), GraphicsUnit.Pixel); //原始画图像的那一块区域        

            // The out sizes are set only on success. An exception leaves the method through the
            // rethrow before they are assigned.
            outImgWidth = dwidth;
            outImgHeight = dheight;

            //将Bitmap保存为byte[]
            stream1 = new MemoryStream();

            // format decides the encoding regardless of the source's own format. The Graphics from
            // the using declaration is still alive here and is disposed when the try block ends.
            newfbitmap.Save(stream1, format);
            imgByte = stream1.ToArray();
            return imgByte;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (stream1 != null)
            {
                stream1.Dispose();
            }

            if (fbitmap != null)
            {
                fbitmap.Dispose();
            }

            if (newfbitmap != null)
            {
                newfbitmap.Dispose();
            }

            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }
}
