/// <summary>
/// Shared rendering state: set once the UI camera renders into a texture.
/// </summary>
public class RenderShare
{
    public static bool LogingUIisSet;
}
