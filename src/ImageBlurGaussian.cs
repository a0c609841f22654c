/*
 * The byte[] overload decodes any image GDI+ can read and runs the Bitmap overload, disposing its
 * streams and bitmaps in every case. The Bitmap overload hands a fixed weighted kernel to
 * Convolve. Convolve reads the source through one 24-bit lock and writes a new bitmap through
 * another, leaving the source pixels as they were. EPoint is a small integer point, used here only
 * to hold the kernel's width and height.
 */
namespace ImgTool;

using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

/// <summary>
/// Applies a fixed 3x3 blur to images; the byte[] overload returns PNG bytes.
/// </summary>
public class ImageBlurGaussian
{
    /// <summary>
    /// 图片高斯模糊
    /// </summary>
    /// <param name="sourceImg">图片Byte数组</param>
    /// <returns>处理后的图片Byte数组</returns>
    public byte[] GaussianBlur(byte[] sourceImg)
    {
        //将byte[]数组转换为Bitmap
        MemoryStream stream = null;
        Bitmap tempBitmap = null;
        Bitmap distBitmap = null;

        MemoryStream stream1 = null;

        byte[] imgByte = null;
        try
        {
            //将byte[]转换为Bitmap
            stream = new MemoryStream(sourceImg);
            // A Bitmap built from a stream needs that stream open for the bitmap's lifetime. For
            // that reason the stream is disposed only in finally, after saving.
            tempBitmap = new Bitmap(stream);

            //调用高斯模糊处理
            distBitmap = GaussianBlur(tempBitmap);

            //将Bitmap保存为byte[]
            stream1 = new MemoryStream();

            distBitmap.Save(stream1, System.Drawing.Imaging.ImageFormat.Png);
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

            if (tempBitmap != null)
            {
                tempBitmap.Dispose();
            }

            if (distBitmap != null)
            {
                distBitmap.Dispose();
            }

            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }
    /// <summary>
    /// 图片高斯模糊
    /// </summary>
    /// <param name="bmpSrc">Bitmap原始图像</param>
    /// <returns>Bitmap效果图</returns>
    static public Bitmap GaussianBlur(Bitmap bmpSrc)
    {
        // The weights sum to 4 x 0.045 + 4 x 0.122 + 0.332 = 1.0, so a flat area keeps its
        // brightness. The centre gets the largest share and the corners the least.
        float[,] matrix = new float[,]{
                {0.045f, 0.122f, 0.045f}, 
                {0.122f, 0.332f, 0.122f}, 
                {0.045f, 0.122f, 0.045f}};
        return Convolve(bmpSrc, matrix);
    }

    /// <summary>
    /// 图片高斯模糊
    /// </summary>
    /// <param name="bmpSrc">原始图像</param>
    /// <param name="kernel">图像增益矩阵</param>
    /// <returns>效果图</returns>
    static public unsafe Bitmap Convolve(Bitmap bmpSrc, float[,] kernel)
    {
        // distBitmap copies the source pixel format. Both are locked as Format24bppRgb, which gives
        // the 3 bytes per pixel that the stepping below assumes, whatever their own format.
        Bitmap distBitmap = new Bitmap(bmpSrc.Width, bmpSrc.Height, bmpSrc.PixelFormat);
        System.Drawing.Imaging.BitmapData dstData = distBitmap.LockBits(new Rectangle(0, 0, distBitmap.Width, distBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        System.Drawing.Imaging.BitmapData bmpData = bmpSrc.LockBits(new Rectangle(0, 0, bmpSrc.Width, bmpSrc.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

        // For the 3x3 kernel the margin kernelSize / 2 is 1. The loops therefore skip the first
        // and last row and column, whose destination pixels are never written. Each inner pixel
        // reads its 3x3 neighbours without leaving the image.
        EPoint kernelSize = new EPoint(kernel.GetLength(0), kernel.GetLength(1));

        int bytesPerPixel = 3;

        //图像点采样
        for (int posY = kernelSize.Y / 2; posY < bmpSrc.Height - kernelSize.Y / 2; posY++)
        {
            // srcPtr stays at the image start, and every read adds row and column offsets. dstPtr
            // is placed at this row's first written pixel and then advances one byte per channel,
            // covering (width - 2) x 3 bytes.
            byte* srcPtr = (byte*)(void*)bmpData.Scan0;

            byte* dstPtr = (byte*)(void*)dstData.Scan0;
            dstPtr += dstData.Stride * posY + kernelSize.X / 2 * bytesPerPixel;
            for (int posX = kernelSize.X / 2; posX < bmpSrc.Width - kernelSize.X / 2; posX++)
            {
                //每个点BGR三个(x-1..x+1,y-1..x+1,BGR)
                for (int spectrum = 0; spectrum < bytesPerPixel; spectrum++)   //bgr
                {
                    //变量 累积
                    float result = 0;
                    //循环表格
                    for (int fy = 0; fy < kernelSize.Y; fy++)
                    {
                        for (int fx = 0; fx < kernelSize.X; fx++)
                        {
                            // The sum is per channel: offset spectrum 0, 1, 2 picks B, G, R. The
                            // neighbour is at column posX + fx - 1 and row posY + fy - 1, and each
                            // value is multiplied by its kernel weight.
                            result += (kernel[fx, fy]) * (*(srcPtr + spectrum + (posX + fx - kernelSize.X / 2) * bytesPerPixel + (posY + fy - kernelSize.Y / 2) * bmpData.Stride));
                        }
                    }
                    *dstPtr = (byte)(result);
                    // The sum above was stored truncated, so 127.9 becomes 127, and with weights
                    // adding to 1 it stays within the byte range. The pointer then moves to the
                    // next channel byte.
                    dstPtr++;
                }
            }
        }
        // Both locks must be released before either bitmap is used or saved. The caller owns the
        // returned bitmap.
        bmpSrc.UnlockBits(bmpData);
        distBitmap.UnlockBits(dstData);
        return distBitmap;
    }

    /// <summary>
    /// 坐标转换Class
    /// </summary>
    [Serializable]
    public class EPoint
    {
        public EPoint() { }

        /// <summary>
        /// Float coordinates are truncated toward zero, so (2.7f, -2.7f) becomes (2, -2).
        /// </summary>
        public EPoint(float X, float Y)
        {
            x = (int)X;
            y = (int)Y;
        }
        public EPoint(int X, int Y)
        {
            x = X;
            y = Y;
        }
        public EPoint(PointF pnt)
        {
            x = (int)pnt.X;
            y = (int)pnt.Y;
        }
        public EPoint(Point pnt)
        {
            x = pnt.X;
            y = pnt.Y;
        }

        private int x;
        private int y;
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public EPoint Copy()
        {
            return new EPoint(x, y);
        }

        /// <summary>
        /// Two points are equal when both coordinates match. The argument is cast to EPoint
        /// directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            EPoint p = (EPoint)obj;
            return p.X == this.x && p.Y == this.y;
        }

        public override string ToString()
        {
            return "x=" + x.ToString() + ";y=" + y.ToString();
        }

        public PointF ToPointF()
        {
            return new PointF(this.x, this.y);
        }

        public Point ToPoint()
        {
            return new Point(x, y);
        }

        public SizeF ToSizeF()
        {
            return new SizeF(this.x, this.y);
        }

        public Size ToSize()
        {
            return new Size(x, y);
        }

        public static EPoint operator -(EPoint p1, EPoint p2)
        {
            return new EPoint(p1.X - p2.X, p1.Y - p2.Y);
        }
        public static EPoint operator +(EPoint p1, EPoint p2)
        {
            return new EPoint(p1.X + p2.X, p1.Y + p2.Y);
        }
        public static EPoint operator *(EPoint p1, EPoint p2)
        {
            return new EPoint(p1.X * p2.X, p1.Y * p2.Y);
        }
        public static EPoint operator *(EPoint p1, int i)
        {
            return new EPoint(p1.X * i, p1.Y * i);
        }
        /// <summary>
        /// Integer division per axis truncates, so (7, 5) / 2 gives (3, 2).
        /// </summary>
        public static EPoint operator /(EPoint p1, EPoint p2)
        {
            return new EPoint(p1.X / p2.X, p1.Y / p2.Y);
        }
        public static EPoint operator /(EPoint p1, int i)
        {
            return new EPoint(p1.X / i, p1.Y / i);
        }
    }
}
