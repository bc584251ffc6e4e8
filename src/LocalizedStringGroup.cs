/*
 * Sets the Text of each target LocalizedString to R_String.Get(id), once on Awake and in play mode
 * only. When no targets are assigned, it collects them from its children, inactive ones included.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedStringGroup : MonoBehaviour 
{
	public LocalizedString[] targets;

	void Awake()
	{
		this.enabled = false;
		Reset();
	}

	public void Reset()
	{	
		if(targets == null || targets.Length == 0)
		{
			targets = this.GetComponentsInChildren<LocalizedString>(true);
		}
		
		UpdateText();
	}

	private void UpdateText()
	{
		if(!Application.isPlaying)
		{
			return;
		}
		
		foreach(LocalizedString item in targets)
		{
			if(!item)
			{
				continue;
			}

			Text label = item.label;
			ushort id = item.id;
			
			// Id 0 means no string and is skipped; a null lookup result is logged with its id.
			if(id == 0)
			{
				continue;
			}

			if(!label)
			{
				continue;
			}
			
			string content = R_String.Get(item.id);
			
			if(content == null)
			{
				Debug.LogError("字串編號：" + id);
				continue;
			}
			
			label.text = content;
		}
	}
}
