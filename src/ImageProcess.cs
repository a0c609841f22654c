namespace ImgTool;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// The 图片处理 batch: every picture under ImgSrc goes through the steps that ImageProcessObject
/// asks for, in a fixed order, and is written in the chosen format.
/// </summary>
public class ImageProcess
{
    /// <summary>
    /// Filled by MainWindow.InitScale: height divided by width, or the markers -1 (4/3 Auto) and
    /// -2 (16/9 Auto).
    /// </summary>
    public static Dictionary<string, double> ImageScale = new Dictionary<string, double>();
    /// <summary>
    /// Filled by MainWindow.InitScale: the combo's text to the code "0", "w" or "h".
    /// </summary>
    public static Dictionary<string, string> ImageScaleMust = new Dictionary<string, string>();

    /// <summary>
    /// The picture extensions, each with the format that keeps it.
    /// </summary>
    static Dictionary<string, ImageFormat> _formats = new Dictionary<string, ImageFormat>(StringComparer.OrdinalIgnoreCase)
    {
        { ".jpg", ImageFormat.Jpeg },
        { ".jpeg", ImageFormat.Jpeg },
        { ".png", ImageFormat.Png },
        { ".gif", ImageFormat.Gif },
        { ".bmp", ImageFormat.Bmp },
    };

    /// <summary>
    /// Runs on a pool thread and reports after each file through the window's Dispatcher.
    /// </summary>
    public void ProcessImg(MainWindow mainwin, ImageProcessObject imgpo)
    {
        IniRule.SaveIniPorImg(imgpo);

        DateTime startTime = DateTime.Now;
        ProcessFiles(imgpo, (totalStep, currentStep, imageStep) =>
            mainwin.Dispatcher.Invoke(new MainWindow.ShowProgressDelegate(mainwin.ShowProgress), totalStep, currentStep, imageStep, startTime));
    }

    /// <summary>
    /// Processes the files of ImgSrc, and of its subfolders when IsSrcSubDir, and after each one
    /// calls progress with the files in all, the files done and the pictures written.
    /// </summary>
    public void ProcessFiles(ImageProcessObject imgpo, Action<int, int, int> progress)
    {
        string[] files = Directory.GetFiles(imgpo.ImgSrc, "*", imgpo.IsSrcSubDir ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        int imageStep = 0;
        for (int i = 0; i < files.Length; i++)
        {
            if (ProcessFile(files[i], imgpo))
            {
                imageStep++;
            }
            progress(files.Length, i + 1, imageStep);
        }
    }

    /// <summary>
    /// Processes one file and writes the result. Gives false, and writes nothing, for a file that
    /// is not a picture or is smaller than FileSize KB.
    /// </summary>
    public bool ProcessFile(string file, ImageProcessObject imgpo)
    {
        if (!_formats.ContainsKey(Path.GetExtension(file)))
        {
            return false;
        }
        if (imgpo.FileSize > 0 && new FileInfo(file).Length < imgpo.FileSize * 1024)
        {
            return false;
        }

        Bitmap bmp = FromBytes(File.ReadAllBytes(file));
        if (imgpo.IsChangeSize)
        {
            bmp = Next(bmp, ChangeSize(bmp, imgpo));
        }
        if (imgpo.IsCanvas)
        {
            bmp = Next(bmp, Canvas(bmp, imgpo));
        }
        if (imgpo.IsGray)
        {
            bmp = Next(bmp, Gray(bmp));
        }
        if (imgpo.IsBlurGaussian)
        {
            // The blur gets a 24-bit copy, in which transparent parts lie over black.
            using (Bitmap bmp24 = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp24))
                {
                    g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
                }
                bmp = Next(bmp, ImageBlurGaussian.GaussianBlur(bmp24));
            }
        }
        if (imgpo.BlurMosaicValue > 0)
        {
            ImageBlurMosaic.Mosaic(bmp, imgpo.BlurMosaicValue);
        }
        if (imgpo.IsRoundedCorner && imgpo.RoundedCornerWidthInt > 0)
        {
            RoundedCorner(bmp, imgpo.RoundedCornerWidthInt * 2, ToColor(imgpo.RoundedCornerColor));
        }
        if (imgpo.IsAddWate)
        {
            AddWate(bmp, imgpo);
        }
        if (imgpo.IsAddInfo)
        {
            AddInfo(bmp, imgpo);
        }

        using (bmp)
        {
            Save(bmp, file, imgpo);
        }
        return true;
    }

    /// <summary>
    /// "w" or "h" goes through PicSized; otherwise the picture is drawn at ChangeWidth ×
    /// ChangeHeight, or at its own width and the height of the Auto marker's ratio.
    /// </summary>
    static Bitmap ChangeSize(Bitmap bmp, ImageProcessObject imgpo)
    {
        string must = ImageScaleMust.ContainsKey(imgpo.ChangeScaleMust) ? ImageScaleMust[imgpo.ChangeScaleMust] : imgpo.ChangeScaleMust;
        if (must == "w" || must == "h")
        {
            return FromBytes(ImageChangeSizeHelper.PicSized(ToBytes(bmp), imgpo.ChangeWidth, imgpo.ChangeHeight, must, ImageFormat.Png, out _, out _));
        }

        double ratio = AutoRatio(imgpo.ChangeWidth);
        if (ratio > 0)
        {
            return Resize(bmp, bmp.Width, (int)(bmp.Width * ratio));
        }
        return Resize(bmp, imgpo.ChangeWidth, imgpo.ChangeHeight);
    }

    /// <summary>
    /// The picture on a canvas of CanvasColor, at CanvasX, CanvasY, where -1 centres it. The Auto
    /// markers make the canvas the smallest rectangle of their ratio that holds the picture.
    /// </summary>
    static Bitmap Canvas(Bitmap bmp, ImageProcessObject imgpo)
    {
        int width = imgpo.CanvasWidth;
        int height = imgpo.CanvasHeight;
        double ratio = AutoRatio(imgpo.CanvasWidth);
        if (ratio > 0)
        {
            width = Math.Max(bmp.Width, (int)Math.Ceiling(bmp.Height / ratio));
            height = Math.Max(bmp.Height, (int)Math.Ceiling(width * ratio));
        }

        int x = imgpo.CanvasX == -1 ? (width - bmp.Width) / 2 : imgpo.CanvasX;
        int y = imgpo.CanvasY == -1 ? (height - bmp.Height) / 2 : imgpo.CanvasY;
        Bitmap canvas = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(canvas))
        {
            g.Clear(ToColor(imgpo.CanvasColor));
            g.DrawImage(bmp, x, y, bmp.Width, bmp.Height);
        }
        return canvas;
    }

    static Bitmap Gray(Bitmap bmp)
    {
        Bitmap gray = new Bitmap(bmp.Width, bmp.Height);
        using (Graphics g = Graphics.FromImage(gray))
        {
            DrawImage(g, bmp, 0, 0, new ColorMatrix(new float[][] {
                new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 0, 0, 0, 0, 1 } }));
        }
        return gray;
    }

    /// <summary>
    /// Paints the corners outside arcs of the given diameter in color.
    /// </summary>
    static void RoundedCorner(Bitmap bmp, int diameter, Color color)
    {
        using (GraphicsPath path = new GraphicsPath())
        using (Region outside = new Region(new Rectangle(0, 0, bmp.Width, bmp.Height)))
        using (Brush brush = new SolidBrush(color))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            path.AddArc(0, 0, diameter, diameter, 180, 90);
            path.AddArc(bmp.Width - diameter, 0, diameter, diameter, 270, 90);
            path.AddArc(bmp.Width - diameter, bmp.Height - diameter, diameter, diameter, 0, 90);
            path.AddArc(0, bmp.Height - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            outside.Exclude(path);
            g.FillRegion(brush, outside);
        }
    }

    static void AddWate(Bitmap bmp, ImageProcessObject imgpo)
    {
        using (Bitmap wate = FromBytes(File.ReadAllBytes(imgpo.WateImg)))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            DrawImage(g, wate, FromEdge(imgpo.WateX, bmp.Width), FromEdge(imgpo.WateY, bmp.Height), new ColorMatrix { Matrix33 = (float)imgpo.WateOpacity });
        }
    }

    /// <summary>
    /// Draws InfoContent InfoXTimes across and InfoYTimes down, spread evenly over the picture
    /// from InfoX, InfoY and wrapping at its edges.
    /// </summary>
    static void AddInfo(Bitmap bmp, ImageProcessObject imgpo)
    {
        string text = imgpo.InfoContent.Replace("<br>", "\n");
        int x = FromEdge(imgpo.InfoX, bmp.Width);
        int y = FromEdge(imgpo.InfoY, bmp.Height);
        using (Font font = new Font(imgpo.InfoFont, imgpo.InfoSize))
        using (Brush brush = new SolidBrush(Color.FromArgb((int)(imgpo.InfoOpacity * 255), ToColor(imgpo.InfoColor))))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            for (int i = 0; i < imgpo.InfoXTimes; i++)
            {
                for (int j = 0; j < imgpo.InfoYTimes; j++)
                {
                    g.ResetTransform();
                    g.TranslateTransform((x + i * bmp.Width / imgpo.InfoXTimes) % bmp.Width, (y + j * bmp.Height / imgpo.InfoYTimes) % bmp.Height);
                    if (imgpo.IsInfoRotateTransform)
                    {
                        g.RotateTransform(imgpo.InfoRotateTransform);
                    }
                    g.DrawString(text, font, brush, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Writes into ImgDestDir under the file's subfolder when IsBackNew, else in place of the
    /// file, with the extension of the chosen format.
    /// </summary>
    static void Save(Bitmap bmp, string file, ImageProcessObject imgpo)
    {
        string extension = Path.GetExtension(file);
        ImageFormat format = _formats[extension];
        if (imgpo.IsFormatJpg)
        {
            format = ImageFormat.Jpeg;
            extension = ".jpg";
        }
        if (imgpo.IsFormatPng)
        {
            format = ImageFormat.Png;
            extension = ".png";
        }
        if (imgpo.IsFormatGif)
        {
            format = ImageFormat.Gif;
            extension = ".gif";
        }
        if (imgpo.IsFormatIco)
        {
            extension = ".ico";
        }

        string target = file;
        if (imgpo.IsBackNew)
        {
            target = Path.Combine(imgpo.ImgDestDir, file.Substring(imgpo.ImgSrc.Length).TrimStart('\\', '/'));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
        }
        target = Path.ChangeExtension(target, extension);

        if (imgpo.IsFormatIco)
        {
            File.WriteAllBytes(target, ToIcon(bmp));
        }
        else
        {
            bmp.Save(target, format);
        }

        if (!imgpo.IsBackNew && target != file)
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// An icon file holding the picture, fitted within 256 × 256, as one PNG image.
    /// </summary>
    static byte[] ToIcon(Bitmap bmp)
    {
        double scale = Math.Min(1, 256.0 / Math.Max(bmp.Width, bmp.Height));
        using (Bitmap icon = Resize(bmp, Math.Max(1, (int)(bmp.Width * scale)), Math.Max(1, (int)(bmp.Height * scale))))
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            byte[] png = ToBytes(icon);
            // Header: reserved, type 1 (icon), one image.
            writer.Write((short)0);
            writer.Write((short)1);
            writer.Write((short)1);
            // Directory entry: width and height (256 is written as 0), no palette, reserved,
            // 1 plane, 32 bits a pixel, the image's length and its offset after these 22 bytes.
            writer.Write((byte)(icon.Width % 256));
            writer.Write((byte)(icon.Height % 256));
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(png.Length);
            writer.Write(22);
            writer.Write(png);
            writer.Flush();
            return stream.ToArray();
        }
    }

    /// <summary>
    /// The ratio of the Auto markers -1 (4/3) and -2 (16/9), or 0 for any other value.
    /// </summary>
    static double AutoRatio(int marker)
    {
        return marker == -1 ? 0.75 : marker == -2 ? 0.5625 : 0;
    }

    /// <summary>
    /// A negative position counts back from the right or bottom edge.
    /// </summary>
    static int FromEdge(int position, int size)
    {
        return position < 0 ? size + position : position;
    }

    /// <summary>
    /// A colour written as hex RRGGBB.
    /// </summary>
    static Color ToColor(string hex)
    {
        return ColorTranslator.FromHtml("#" + hex);
    }

    static void DrawImage(Graphics g, Image image, int x, int y, ColorMatrix matrix)
    {
        using (ImageAttributes attributes = new ImageAttributes())
        {
            attributes.SetColorMatrix(matrix);
            g.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
        }
    }

    static Bitmap Resize(Bitmap bmp, int width, int height)
    {
        Bitmap result = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(result))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(bmp, 0, 0, width, height);
        }
        return result;
    }

    /// <summary>
    /// Gives next, disposing the picture it follows.
    /// </summary>
    static Bitmap Next(Bitmap previous, Bitmap next)
    {
        previous.Dispose();
        return next;
    }

    /// <summary>
    /// A 32-bit copy of the picture, free of the bytes it was read from.
    /// </summary>
    static Bitmap FromBytes(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        using (Image image = Image.FromStream(stream))
        {
            return new Bitmap(image);
        }
    }

    static byte[] ToBytes(Bitmap bmp)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            bmp.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }
}
