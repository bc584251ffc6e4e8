/// <summary>
/// Dialog kind, the same number as R_Message.UIKind and the prefab slot in UI_Message.
/// </summary>
public enum MessageDialogKind : byte
{
    None = 0,
    FloatText = 3,
    Warning = 6,
    Quit = 7,
}
