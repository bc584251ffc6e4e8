/*
 * Controller for the new-message banners: it hides both banners, wires the two buttons, and ties
 * the form's show and hide events to NewMessage.Open and Close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewMessageUI : UIController
{
    public UI_NewMessage _View;

    protected override void Create()
    {
        _View = PrefabObject.GetComponent<UI_NewMessage>();
        _View.BG1.SetActive(false);
        _View.BG2.SetActive(false);
        _View.Btn[0].onClick.AddListener(()=> { BtnCheck(0); });
        _View.Btn[1].onClick.AddListener(() => { BtnCheck(1); });
        // Assigns rather than adds the handlers, so any handler set earlier is replaced.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    private void OnShowForm()
    {
        NewMessage.Instance.Open();
    }

    private void OnHideForm()
    {
        NewMessage.Instance.Close();
    }

    private void BtnCheck(byte idx)
    { 
        
    }

}
