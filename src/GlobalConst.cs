/// <summary>
/// Shared constant tables. LoginResultIdx gives the R_Message id of each login result, 0 for the CStr.LoginResult text.
/// </summary>
public class GlobalConst
{
    public static readonly ushort[] LoginResultIdx = new ushort[13];

    public static readonly float[] LAYER_DISTANCE = new float[32];

    public static readonly byte[] Maskbits = new byte[] { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
    public static readonly byte[] UnMaskbits = new byte[] { 0xFE, 0xFD, 0xFB, 0xF7, 0xEF, 0xDF, 0xBF, 0x7F };

    public static readonly string[] DollStyleSprite = new string[0];
}
