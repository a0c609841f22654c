/*
 * Pixelates an image with square blocks of side val. The byte[] overload decodes the image, runs
 * the Bitmap overload and returns PNG bytes. The Bitmap overload edits the given bitmap in place
 * through a 24-bit lock and returns that same object.
 */
namespace ImgTool;

using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;

public class ImageBlurMosaic
{
    /// <summary>
    /// 图片马赛克
    /// </summary>
    /// <param name="sourceImg"></param>
    /// <param name="val"></param>
    public static byte[] Mosaic(byte[] sourceImg,int val)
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
            tempBitmap = new Bitmap(stream);

            //调用马赛克处理
            distBitmap = Mosaic(tempBitmap, val);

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
    /// 图片马赛克
    /// </summary>
    /// <param name="b">原始图片</param>
    /// <param name="val">马赛克大小0-50</param>
    public static unsafe Bitmap Mosaic(Bitmap b, int val)
    {
        // A null bitmap returns null. val must be at least 1, because zero makes the modulo below
        // throw DivideByZeroException. val 1 leaves every pixel unchanged.
        if (b == null)
        {
            return null;
        }
        int width = b.Width;
        int height = b.Height;
        int mr = 0, mg = 0, mb = 0;
        BitmapData bmData = b.LockBits(new Rectangle(0, 0, width, height),
            ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
        byte* scan0 = (byte*)bmData.Scan0.ToPointer();
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // On rows that are multiples of val, the pixel at each multiple of val is the
                // sample, and the next val - 1 pixels take its B, G, R. Other rows copy the
                // already processed pixel directly above. With val 3, row 0 sets columns 0 to 2
                // from column 0, and rows 1 and 2 repeat row 0.
                if (y % val == 0)
                {
                    if (x % val == 0)
                    {
                        mr = scan0[2];
                        mg = scan0[1];
                        mb = scan0[0];
                    }
                    else
                    {
                        scan0[0] = (byte)mb;
                        scan0[1] = (byte)mg;
                        scan0[2] = (byte)mr;
                    }
                }
                else
                {
                    byte* pixel = scan0 - bmData.Stride;
                    scan0[0] = pixel[0];
                    scan0[1] = pixel[1];
                    scan0[2] = pixel[2];                    
                }
                scan0 += 3;
            }
            // Skips the row padding, so scan0 starts the next row at Scan0 + y x Stride.
            scan0 += bmData.Stride - width * 3;
        }
        b.UnlockBits(bmData);
        return b;
    }



}
