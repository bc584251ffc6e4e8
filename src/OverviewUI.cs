/*
 * Wires the stage review screen. Either exit button plays a click sound, clears ClearanceUI's
 * review flag and hides this screen, while the replay button restarts the level flow. LoadData
 * sizes the scroll list to the number of recorded topics and rebuilds its cells.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverviewUI : MonoBehaviour {

    UI_Overview _over = null;

	// Use this for initialization
	void Awake () {
        Input.multiTouchEnabled = false;

        _over = gameObject.GetComponent<UI_Overview>();

        _over.RightUpExitButton.onClick.AddListener(() =>
         {
             AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
             UIStation.Class<ClearanceUI>().GetReViewBool = false;
             gameObject.SetActive(false);
         });

        _over.ExitButton.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
            UIStation.Class<ClearanceUI>().GetReViewBool = false;
            gameObject.SetActive(false);
        });

        this._over.PlayAgainButton.onClick.AddListener(()=>
        {
            RePlayBtnPress();
        });
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void LoadData()
    {
        // Fetches the view again so LoadData still works when it is called on an inactive object
        // before Awake has run.
        this._over = gameObject.GetComponent<UI_Overview>();
        this._over.OverViewScroll.totalCount = OverViewData.Instance.overviewLength;

        this._over.OverViewScroll.RefillCells();
    }

    void RePlayBtnPress()
    {
        // Acts only while the level main UI exists. It shows the data-loading overlay, swaps the
        // practice UI for the level info UI and hides whichever result screen is open.
        if (UIStation.Exist<LevelMainUI>())
        {
            AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
            UIStation.Class<ParticeUI>().Hide();
            UIStation.Class<AboutLevelUI>().Show();
            if (UIStation.Exist<ClearanceUI>())
            {
                UIStation.Class<ClearanceUI>().Hide();
            }
            if (UIStation.Exist<LoseUI>())
            {
                UIStation.Class<LoseUI>().Hide();
            }
        }
    }

}
