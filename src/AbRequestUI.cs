/*
 * Wraps ADAsk as a UIController: Create takes it from the prefab and initialises it, and the
 * setters and sendAgree pass callbacks and the agree action through to it.
 */
using System;

public class AbRequestUI : UIController {
    public ADAsk _askAD;

    protected override void Create() {
        _askAD = PrefabObject.GetComponent<ADAsk>();
        _askAD.Init();
    }

    public void SetAgree(Action evt) {
        _askAD.AgreeEvent = evt;
    }

    public void SetRefuse(Action evt) {
        _askAD.RefuseEvent = evt;
    }

    public void SetEnding(Action evt) {
        _askAD.EndingEvent = evt;
    }

    public void sendAgree() {
        _askAD.Agree();
    }

    protected override void OnBackPressed() {
        // The button sound plays before the base back handling runs.
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        base.OnBackPressed();
    }
}
