/// <summary>
/// Receives the observer ids sent through GameListener.
/// </summary>
public interface IGameListener
{
    void OnMessage(int observer);
}
