/// <summary>
/// Table row mapping a background ID to its picture name, read by BackGround.
/// </summary>
public class BackGroundData
{
    public ushort ID;
    public string PicName;
}
