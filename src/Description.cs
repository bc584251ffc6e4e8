/*
 * Lazily created singleton that tracks the description step and shows the DescriptionUI it fetches
 * from UIStation on first open. Closing resets the step to zero and asks MainUI to recheck its
 * mask.
 */
using UnityEngine;

public class Description
{
    DescriptionUI _UI;
	public byte _Step;

    static Description _instance;
    public static Description Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Description();
            }
            return Description._instance;
        }
    }

    public void OpenUI()
    {
        if (!_UI) { _UI = UIStation.Class<DescriptionUI>(); }
        _UI.Show();
    }
	public void CloseUI(){
		_Step = 0;
		if (_UI) { _UI.Hide(); }
		UIStation.Class<MainUI>().CheckMask();
	}	
}
