/// <summary>
/// Carries one queued download's path, bytes or error and retry count; UpdateNumber 123456 splits
/// into bundle version 1 and build version 234.
/// </summary>
public class DownloadElement
{
    public string filePath;     //下載路徑
    public byte[] bytes;        //下載內容
    public string error;        //下載失敗訊息

	public int UpdateNumber = 0;
    
    public int AssetBundleVersion
    {
        get { return UpdateNumber / 100000; }
    }
    public int AssetBuildVersion
    {
        get { return (UpdateNumber % 100000) / 100; }
    }

    public byte requestCount;   //第幾次下載
}
