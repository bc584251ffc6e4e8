/*
 * Holds a localized string id and the Text label it applies to. The component disables itself and
 * only caches its sibling Text, which LocalizedStringGroup then fills.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedString : MonoBehaviour 
{
	[SerializeField]
	[HideInInspector]
	private Text _label;

	[SerializeField]
	private ushort _id;

	public Text label
	{
		get
		{
			return _label;
		}
	}

	public ushort id
	{
		get
		{
			return _id;
		}
	}

	void Awake()
	{
		this.enabled = false;
		Reset();
	}
	
	public void Reset()
	{
		if(_label == null)
		{
			_label = this.GetComponent<Text>();
		}
	}
}
