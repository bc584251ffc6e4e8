/// <summary>
/// A screen told when its prefab is ready.
/// </summary>
public interface ICInterface
{
    void InitComplete();
}
