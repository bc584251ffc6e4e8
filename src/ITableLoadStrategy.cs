/// <summary>
/// A table that fills itself from its data file.
/// </summary>
public interface ITableLoadStrategy
{
    string FileName { get; }
    bool Load(byte[] bytes);
}
