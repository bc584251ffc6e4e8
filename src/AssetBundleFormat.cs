/// <summary>
/// How packed files are kept: Compression keeps them LZMA-packed and unpacks on read, Uncompressed unpacks them when written.
/// </summary>
public enum AssetBundleFormat
{
    Compression,
    Uncompressed,
}
