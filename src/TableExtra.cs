/// <summary>
/// Static class whose ReadData method has an empty body.
/// </summary>
public static class TableExtra {
    public static void ReadData() {
    }
}
