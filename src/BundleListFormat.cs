/*
 * Holds an update list's number and its entries, both as an ordered list and as a dictionary keyed
 * by file path.
 */
using System.Collections.Generic;

public class BundleListFormat
{
	public int UpdateNumber = 0;

    //上、版、版、Bundle 編號、Bundle 小編號
    //1.00.000.00.00
    public int ShortUpdateNumber
    {
        // Example: UpdateNumber 123456 gives 1234 here and AssetBundleVersion 1.
        get { return UpdateNumber / 100; }
    }
    public int AssetBundleVersion
    {
        get { return UpdateNumber / 100000; }
    }
    
    public List<DownloadBundleInfo> bundles = new List<DownloadBundleInfo>();
    public Dictionary<string, DownloadBundleInfo> dict = new Dictionary<string, DownloadBundleInfo>();
}
