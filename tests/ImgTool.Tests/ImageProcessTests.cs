/*
 * Drives ImageProcess on pictures saved into temporary folders, then reads the written files back
 * to check sizes, formats, placement and pixel colours. Process saves a picture as p.png, runs
 * ProcessFile in place and loads the result. Load and FormatOf read the whole file into memory
 * first, so a returned bitmap outlives its folder and FormatOf checks the decoded format rather
 * than the extension.
 */
namespace ImgTool.Tests;

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

public class ImageProcessTests
{
    static Bitmap Picture(int width, int height, Color color)
    {
        Bitmap picture = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(picture))
        {
            g.Clear(color);
        }
        return picture;
    }

    static Bitmap Load(string file)
    {
        using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
        {
            return new Bitmap(image);
        }
    }

    static ImageFormat FormatOf(string file)
    {
        using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
        {
            return image.RawFormat;
        }
    }

    /// <summary>
    /// Runs the picture through ProcessFile in place, as a png of its own folder, and reads back
    /// what was written.
    /// </summary>
    static Bitmap Process(Bitmap picture, ImageProcessObject imgpo)
    {
        using TempFolder folder = new TempFolder();
        string file = Path.Combine(folder.Path, "p.png");
        picture.Save(file, ImageFormat.Png);
        imgpo.ImgSrc = folder.Path;
        Assert.True(new ImageProcess().ProcessFile(file, imgpo));
        return Load(file);
    }

    [Fact]
    public void BatchWritesEachPictureIntoTheNewFolderInTheFormatAsked()
    {
        using TempFolder source = new TempFolder();
        using TempFolder destination = new TempFolder();
        Picture(40, 30, Color.Red).Save(Path.Combine(source.Path, "a.png"), ImageFormat.Png);
        Directory.CreateDirectory(Path.Combine(source.Path, "sub"));
        Picture(20, 20, Color.Blue).Save(Path.Combine(source.Path, "sub", "b.bmp"), ImageFormat.Bmp);
        source.File("note.txt", 3000);
        ImageProcessObject imgpo = new ImageProcessObject
        {
            ImgSrc = source.Path, IsSrcSubDir = true, IsBackNew = true, ImgDestDir = destination.Path, IsFormatJpg = true,
            IsChangeSize = true, ChangeWidth = 10, ChangeHeight = 8, ChangeScaleMust = "0",
        };

        List<string> progress = new List<string>();
        new ImageProcess().ProcessFiles(imgpo, (total, done, images) => progress.Add(total + "/" + done + "/" + images));

        Assert.Equal(3, progress.Count);
        // note.txt counts among the three files, but its extension is not a picture's, so it
        // writes nothing and only two pictures are counted.
        Assert.Equal("3/3/2", progress[2]);
        Assert.Equal(new[] { Path.Combine(destination.Path, "a.jpg"), Path.Combine(destination.Path, "sub", "b.jpg") },
            Directory.GetFiles(destination.Path, "*", SearchOption.AllDirectories).OrderBy(path => path));
        using Bitmap a = Load(Path.Combine(destination.Path, "a.jpg"));
        Assert.Equal(ImageFormat.Jpeg, FormatOf(Path.Combine(destination.Path, "a.jpg")));
        // "0" is neither "w" nor "h" while ImageScaleMust holds no such key, and 10 is no Auto
        // marker, so the picture is drawn at exactly 10 × 8. With IsBackNew the source a.png stays
        // in place.
        Assert.Equal(new Size(10, 8), a.Size);
        Assert.True(File.Exists(Path.Combine(source.Path, "a.png")));
    }

    [Fact]
    public void ResizeByWidthKeepsTheRatioAndTheAutoMarkerKeepsTheWidth()
    {
        using Bitmap picture = Picture(40, 20, Color.Red);

        using Bitmap byWidth = Process(picture, new ImageProcessObject { IsChangeSize = true, ChangeScaleMust = "w", ChangeWidth = 20, ChangeHeight = 400 });
        using Bitmap auto = Process(picture, new ImageProcessObject { IsChangeSize = true, ChangeScaleMust = "0", ChangeWidth = -1, ChangeHeight = -1 });

        // By width, 20 of 40 halves the picture, so the height becomes 10 and ChangeHeight 400
        // plays no part.
        Assert.Equal(new Size(20, 10), byWidth.Size);
        // -1 is the 4/3 Auto marker: the width stays 40 and the height is (int)(40 × 0.75) = 30.
        Assert.Equal(new Size(40, 30), auto.Size);

        MemoryStream png = new MemoryStream();
        picture.Save(png, ImageFormat.Png);
        byte[] bmp = ImageChangeSizeHelper.PicSized(png.ToArray(), 20, 0, "w", ImageFormat.Bmp, out _, out _);
        // A BMP file starts with BM, and its bytes 2 to 5 hold the whole file's length.
        Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(bmp, 0, 2));
        Assert.Equal(bmp.Length, System.BitConverter.ToInt32(bmp, 2));
    }

    [Fact]
    public void CanvasCentresThePictureAndTheAutoMarkerFitsIt()
    {
        using Bitmap picture = Picture(10, 10, Color.Red);

        using Bitmap centred = Process(picture, new ImageProcessObject { IsCanvas = true, CanvasWidth = 30, CanvasHeight = 20, CanvasX = -1, CanvasY = -1, CanvasColor = "0000FF" });
        using Bitmap auto = Process(Picture(40, 10, Color.Red), new ImageProcessObject { IsCanvas = true, CanvasWidth = -2, CanvasHeight = -2, CanvasX = -1, CanvasY = -1, CanvasColor = "0000FF" });

        Assert.Equal(new Size(30, 20), centred.Size);
        // Centring gives ((30 − 10) / 2, (20 − 10) / 2) = (10, 5), so red spans x 10–19 and y
        // 5–14. ToArgb is compared because a named Color and a read pixel differ as Color values
        // even when their ARGB is equal.
        Assert.Equal(Color.Blue.ToArgb(), centred.GetPixel(9, 5).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), centred.GetPixel(10, 5).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), centred.GetPixel(19, 14).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), centred.GetPixel(20, 15).ToArgb());
        // -2 gives ratio 0.5625: width = max(40, ceil(10 / 0.5625) = 18) = 40 and height = max(10,
        // ceil(22.5)) = 23.
        Assert.Equal(new Size(40, 23), auto.Size);
    }

    [Fact]
    public void NegativeWatermarkPositionCountsFromTheEdge()
    {
        using TempFolder folder = new TempFolder();
        string wate = Path.Combine(folder.Path, "wate.png");
        Picture(5, 5, Color.Black).Save(wate, ImageFormat.Png);

        using Bitmap result = Process(Picture(40, 40, Color.White), new ImageProcessObject { IsAddWate = true, WateImg = wate, WateX = -10, WateY = -10, WateOpacity = 1 });

        // -10 from an edge of 40 gives 30, so the 5 × 5 mark covers 30–34 both ways, and
        // WateOpacity 1 keeps it fully black.
        Assert.Equal(Color.White.ToArgb(), result.GetPixel(29, 29).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), result.GetPixel(30, 30).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), result.GetPixel(34, 34).ToArgb());
        Assert.Equal(Color.White.ToArgb(), result.GetPixel(35, 35).ToArgb());
    }

    [Fact]
    public void GreyBlurMosaicAndRoundedCornersChangeThePixels()
    {
        using Bitmap dot = Picture(11, 11, Color.Black);
        // Process works on a saved copy, so the same dot serves both the blur and the mosaic
        // unchanged.
        dot.SetPixel(5, 5, Color.White);
        dot.SetPixel(0, 0, Color.White);

        using Bitmap grey = Process(Picture(4, 4, Color.Red), new ImageProcessObject { IsGray = true });
        using Bitmap blurred = Process(dot, new ImageProcessObject { IsBlurGaussian = true });
        using Bitmap blurredRed = Process(Picture(8, 8, Color.Red), new ImageProcessObject { IsBlurGaussian = true });
        using Bitmap mosaic = Process(dot, new ImageProcessObject { BlurMosaicValue = 4 });
        using Bitmap rounded = Process(Picture(40, 40, Color.White), new ImageProcessObject { IsRoundedCorner = true, RoundedCornerWidthInt = 10, RoundedCornerColor = "FF0000" });

        Color g = grey.GetPixel(1, 1);
        // Every channel becomes 0.299 R + 0.587 G + 0.114 B, about 76 for pure red.
        Assert.True(g.R == g.G && g.G == g.B && g.R > 0 && g.R < 255, g.ToString());
        Assert.InRange((int)blurred.GetPixel(4, 5).R, 1, 254);
        // The centre white spreads into its neighbours evenly, so the left and right neighbours
        // are equal and dimmer than the centre.
        Assert.True(blurred.GetPixel(5, 5).R > blurred.GetPixel(4, 5).R);
        Assert.Equal(blurred.GetPixel(4, 5), blurred.GetPixel(6, 5));
        // Uniform opaque red stays red through the 24-bit copy and the blur, and the byte-array
        // overload is expected to do the same.
        Assert.Equal(Color.Red.ToArgb(), blurredRed.GetPixel(4, 4).ToArgb());
        MemoryStream red = new MemoryStream();
        Picture(8, 8, Color.Red).Save(red, ImageFormat.Png);
        using Bitmap blurredBytes = new Bitmap(new MemoryStream(new ImageBlurGaussian().GaussianBlur(red.ToArray())));
        Assert.Equal(Color.Red.ToArgb(), blurredBytes.GetPixel(4, 4).ToArgb());
        // With blocks of 4, (3, 3) is expected white beside the white corner, while (4, 4) and
        // even the white (5, 5) come out black.
        Assert.Equal(Color.White.ToArgb(), mosaic.GetPixel(3, 3).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), mosaic.GetPixel(4, 4).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), mosaic.GetPixel(5, 5).ToArgb());
        // Width 10 gives arcs of diameter 20. The corners outside them turn red, while the middle
        // of the top edge and the centre stay white.
        Assert.Equal(Color.Red.ToArgb(), rounded.GetPixel(0, 0).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), rounded.GetPixel(39, 39).ToArgb());
        Assert.Equal(Color.White.ToArgb(), rounded.GetPixel(20, 0).ToArgb());
        Assert.Equal(Color.White.ToArgb(), rounded.GetPixel(20, 20).ToArgb());
    }

    [Fact]
    public void TextIsDrawnAcrossThePictureAsManyTimesAsAsked()
    {
        // <br> becomes a line break. Copies start at x = (0 + i × 200 / 2) % 200, that is 0 and
        // 100, one in each half.
        ImageProcessObject imgpo = new ImageProcessObject
        {
            IsAddInfo = true, InfoContent = "AB<br>CD", InfoFont = "黑体", InfoSize = 12, InfoColor = "000000", InfoOpacity = 1,
            InfoX = 0, InfoY = 0, InfoXTimes = 2, InfoYTimes = 1,
        };

        using Bitmap result = Process(Picture(200, 60, Color.White), imgpo);

        Assert.True(HasDark(result, 0, 100), "left half");
        Assert.True(HasDark(result, 100, 200), "right half");
        // The text's second line is expected to reach rows 30 to 59.
        Assert.True(HasDark(result, 0, 100, 30, 60), "second line");
    }

    /// <summary>
    /// Ranges are half-open, with rows 0–29 by default; on white, a red channel below 128 marks
    /// drawn text.
    /// </summary>
    static bool HasDark(Bitmap bmp, int fromX, int toX, int fromY = 0, int toY = 30)
    {
        for (int x = fromX; x < toX; x++)
        {
            for (int y = fromY; y < toY; y++)
            {
                if (bmp.GetPixel(x, y).R < 128)
                {
                    return true;
                }
            }
        }
        return false;
    }

    [Fact]
    public void FileSizeLeavesASmallerPictureOut()
    {
        using TempFolder folder = new TempFolder();
        string file = Path.Combine(folder.Path, "small.png");
        Picture(4, 4, Color.Red).Save(file, ImageFormat.Png);
        byte[] before = File.ReadAllBytes(file);

        // FileSize 1 means 1024 bytes, more than this tiny PNG is expected to hold, so the file is
        // skipped despite IsGray.
        bool written = new ImageProcess().ProcessFile(file, new ImageProcessObject { ImgSrc = folder.Path, FileSize = 1, IsGray = true });

        Assert.False(written);
        Assert.Equal(before, File.ReadAllBytes(file));
    }

    [Fact]
    public void WithoutANewFolderTheResultReplacesTheFileUnderTheNewExtension()
    {
        using TempFolder folder = new TempFolder();
        string bmp = Path.Combine(folder.Path, "a.bmp");
        string png = Path.Combine(folder.Path, "b.png");
        Picture(20, 10, Color.Red).Save(bmp, ImageFormat.Bmp);
        Picture(300, 100, Color.Red).Save(png, ImageFormat.Png);

        // Without IsBackNew the result is saved as a.png beside the original, and since the name
        // changed, a.bmp is deleted.
        new ImageProcess().ProcessFile(bmp, new ImageProcessObject { ImgSrc = folder.Path, IsFormatPng = true });
        // The picture is fitted within 256: 300 × 100 scaled by 256 / 300 becomes 256 × 85.
        new ImageProcess().ProcessFile(png, new ImageProcessObject { ImgSrc = folder.Path, IsFormatIco = true });

        Assert.Equal(new[] { "a.png", "b.ico" }, Directory.GetFiles(folder.Path).Select(Path.GetFileName).OrderBy(name => name));
        Assert.Equal(ImageFormat.Png, FormatOf(Path.Combine(folder.Path, "a.png")));
        byte[] icon = File.ReadAllBytes(Path.Combine(folder.Path, "b.ico"));
        // Icon header, one image, 256 (written as 0) by 85.
        Assert.Equal(new byte[] { 0, 0, 1, 0, 1, 0, 0, 85 }, icon.Take(8));
    }
}
