/// <summary>
/// Background kinds held in a ushort; no named values are declared.
/// </summary>
public enum BackGroundType : ushort
{
}
