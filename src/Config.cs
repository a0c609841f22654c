namespace ImgTool;

/// <summary>
/// ShowFileLength divides by FILE_1G_LENGTH, which holds 1024*1024*1024 = 1,073,741,824 bytes.
/// </summary>
public class Config {
    /// <summary>
    /// 1G
    /// </summary>
    public const long FILE_1G_LENGTH = 1024L * 1024 * 1024;

}
