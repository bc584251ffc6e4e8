/*
 * Shows the player's gold and diamond counts in text fields and forwards two button clicks to
 * assignable actions. OnEnable subscribes to ClientListener only for the observers whose text
 * field is assigned, then hooks up the buttons. OnDisable removes the same pairs. Init sends the
 * gold, diamond and point observers through the listener. OnMessage reads the matching value from
 * PlayerControl.CurrentControl.PlayerData when its observer arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CurrencySystem : MonoBehaviour, IGameListener
{
    public Text MoneyTxt;
    public Text DiamondTxt;
    public Text PointTxt;
    public Button MoneyBtn;
    public Button DiamondBtn;
    /// <summary>
    /// Run by MoneyBtn clicks through ActMoney; left null, clicks do nothing.
    /// </summary>
    public Action MoneyAct;
    public Action DiamondAct;


    private void OnEnable()
    {
        // These null checks match the ones in OnDisable, so each listener added here is removed
        // there.
        if (MoneyTxt != null)
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);

        if (DiamondTxt != null)
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);

        if (PointTxt != null)
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerPoint);

        if (MoneyBtn != null)
            MoneyBtn.onClick.AddListener(ActMoney);

        if (DiamondBtn != null)
            DiamondBtn.onClick.AddListener(ActDiamond);

    }

    public void Init()
    {
        CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerGold);
        CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerPoint);

        
    }

    void ActMoney() {
        if (MoneyAct != null)
            MoneyAct();
    }

    void ActDiamond()
    {
        if (DiamondAct != null)
            DiamondAct();
    }

    void OnDisable()
    {
        if (MoneyTxt != null)
            CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);

        if (DiamondTxt != null)
            CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);

        if (PointTxt != null)
            CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerPoint);

        if (MoneyBtn != null)
            MoneyBtn.onClick.RemoveListener(ActMoney);

        if (DiamondBtn != null)
            DiamondBtn.onClick.RemoveListener(ActDiamond);
    }

    void IGameListener.OnMessage(int observer)
    {

        // Observers arrive as int and are compared with the enum value cast to int.
        if (observer == (int)(ClientObserver.PlayerDiamond)) {
            if (DiamondTxt != null)
                DiamondTxt.text = PlayerControl.CurrentControl.PlayerData.Diamond.ToString();
        }

        if (observer == (int)(ClientObserver.PlayerGold))
        {
            if(MoneyTxt != null)
                MoneyTxt.text = PlayerControl.CurrentControl.PlayerData.Gold.ToString();
        }
    }
}
