/*
 * Holds a static delegate that receives the asset paths being saved.
 */
#region Imported Types
#endregion

public class CAssetModificationListener
{
    public delegate void WillSaveAssetsListener(string[] arPaths);
    public static WillSaveAssetsListener OnWillSaveAssetsListener;
}
