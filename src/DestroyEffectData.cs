/// <summary>
/// Holds a destroy tag and a notify frame. ShallowCopy duplicates the pair, and Clear resets them
/// to empty and zero.
/// </summary>
public class DestroyEffectData
{
	public float NotifyFrame;

	public string DestroyTag = string.Empty;

	public DestroyEffectData ShallowCopy()
	{
		return (DestroyEffectData)MemberwiseClone();
	}

	public void Clear()
	{
		DestroyTag = string.Empty;
		NotifyFrame = 0f;
	}
}
