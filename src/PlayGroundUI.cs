/*
 * Controls the playground screen. Create binds the prefab's UI_PlayGround, initializes its
 * currency display and wires the back button. Both OnBackPressed and that button play the cancel
 * sound and hide this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayGroundUI : UIController {
    public UI_PlayGround _UIPlayGround;

    protected override void Create() {
        _UIPlayGround = PrefabObject.GetComponent<UI_PlayGround>();
        _UIPlayGround._currencySystem.Init();
        _UIPlayGround.BackBtn.onClick.AddListener(UIBackBtnOnClick);
    }

    void ReloadStageBanner() {
        // One cell per stage, refilled from the top.
        this._UIPlayGround.stageBoardVScroll.totalCount = R_CardGameParser.Instance.stageNumbers;
        this._UIPlayGround.stageBoardVScroll.RefillCells(0);
    }

    protected override void OnBackPressed() {
        UIBackBtnOnClick();
    }

    public void UIBackBtnOnClick() {
        AudioClipManager.Instance.PlaySound(AudioClipList.Cancel);
        UIStation.Class<PlayGroundUI>().Hide();
    }
}
