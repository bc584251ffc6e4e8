/*
 * Walks the description screen through the step kept in Description.Instance. Create wires the
 * next button and makes SetData the form's show handler. Each press advances the step and
 * refreshes the text, the label and the A3 and A4 objects. The fifth press sends mask change 3 and
 * closes the screen.
 */
using UnityEngine;

public class DescriptionUI : UIController {
	
    DescriptionView _view;

	public DescriptionUI(){}
	protected override void Create() 
    {
        _view = PrefabObject.GetComponent<DescriptionView>();
        _view.BtnNext.onClick.AddListener(BtnNext);
		_view.NpcTalk.text = R_String.Get(58);
        EventHandler.OnShowForm = SetData;
    }
	
	public void SetData()
    {
		_view.A3.gameObject.SetActive(Description.Instance._Step == 2);
		_view.A4.gameObject.SetActive(Description.Instance._Step == 3);
		// Steps 0 to 4 pick string ids 53 to 57.
		_view.NpcTalk.text = R_String.Get(53+Description.Instance._Step);
		_view.BtnLib.text = Description.Instance._Step == 4?R_String.Get(52):R_String.Get(51);
	}
	public void BtnNext(){

		++Description.Instance._Step;
		// Steps run 0 to 4, so reaching 5 ends the sequence instead of refreshing.
		if(Description.Instance._Step==5){
			PlayerControl.CurrentControl.Send_ChangeMask(3);
			Description.Instance.CloseUI();
		}else{
			SetData();
		}
	}
}
