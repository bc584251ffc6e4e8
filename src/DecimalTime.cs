/// <summary>
/// A date and time as the server sends it.
/// </summary>
public struct DecimalTime
{
    public ushort Year;
    public byte Month;
    public byte Day;
    public byte Hour;
    public byte Minute;
    public byte Second;
}
