/// <summary>
/// Quit prompt (dialog kind 7, slot Message_07 of UI_Message): the two-button dialog, whose first
/// button confirms.
/// </summary>
public class Message_07 : Message_02
{
}
