/// <summary>
/// Lets callers pass ClientObserver values, each cast to int before it reaches the matching
/// GameListener method.
/// </summary>
public class ClientListener : GameListener
{
	public void AddListener(object listener, ClientObserver observer)
	{
		base.AddListener(listener, (int)observer);
	}

	public void RemoveListener(object listener, ClientObserver observer)
	{
		base.RemoveListener(listener, (int)observer);
	}

	public void Send(ClientObserver observer)
	{
		base.Send((int)observer);
	}
}
