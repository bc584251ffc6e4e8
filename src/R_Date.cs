/// <summary>
/// 年月日資料
/// </summary>
public class R_Date
{
    public ushort Year;
    public byte Month;
    public byte Day;
}
