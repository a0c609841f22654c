namespace ImgTool;

using Data4Net;

/// <summary>
/// ShowFileLength divides by FILE_4G_LENGTH, which holds 1024*1024*1024 = 1,073,741,824 bytes.
/// </summary>
public class Config {
    /// <summary>
    /// 1G
    /// </summary>
    public const long FILE_4G_LENGTH = (long)1024 * (long)1024 * (long)1024;

}
