/*
 * Fills a level-up popup from LevelMainUI's LVData: a title, a line formatted with the previous
 * and current level, and the EXP still needed. OK hides the popup and clears LevelMainUI's
 * level-up flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUp : MonoBehaviour
{
	public Text LevelUpText;
	public Text Context;
	public Button OKBtn;
	public Button ShareBtn;
	public Text GetMoreMoneyText;

	public void SetUI()
	{
		LVData GetLvData = UIStation.Class<LevelMainUI>().GetLVData;

		//標題
		LevelUpText.text = R_String.Get(1620);

		//內容
		string TempStr = string.Empty;

		// 恭喜您提升 N 個階級囉
		TempStr += string.Format(R_String.Get(1611) + "\n", GetLvData.HistoryLV, GetLvData.NowLV);

		Debug.Log("Finish_EXP : " + (GetLvData.NowLV + 1) + " / " + TableData.GetData<R_Level>(GetLvData.NowLV + 1).Finish_EXP);
		// Needed EXP is the next level's Finish_EXP minus NowExp: with 500 and 320 the line shows
		// 180.
		TempStr += string.Format(R_String.Get(1616), TableData.GetData<R_Level>(GetLvData.NowLV + 1).Finish_EXP - GetLvData.NowExp);

		Context.text = TempStr;

		OKBtn.onClick.AddListener(() =>
		{
			this.gameObject.SetActive(false);
			UIStation.Class<LevelMainUI>().GetLevelUpBool = false;
		});

		ShareBtn.onClick.AddListener(ShareBtnPress);

		GetMoreMoneyText.text = string.Empty;
	}

	private void ShareBtnPress()
	{
	}
}
