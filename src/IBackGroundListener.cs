/// <summary>
/// Told when the picture of a BackGround changes.
/// </summary>
public interface IBackGroundListener
{
    void PicID();
}
