/// <summary>
/// A dialog view that shows a MessageDialog.
/// </summary>
public interface IMessageDialog
{
    void SetDialog(MessageDialog dialog);
}
