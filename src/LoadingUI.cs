/*
 * Loading-screen controller that stays loaded and, each time it is shown, turns its prefab off and
 * back on one frame later through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class LoadingUI : UIController
{
	#region Fields

	private Image _background;//背景
	private Text _Context;

	#endregion

	#region UIController 實作

	protected override void Create()
	{
		this.AutoUnload = false;//不自動卸載

		UIControl.GetObject<Image>(PrefabObject, out _background);
		UIControl.GetObject<Text>(PrefabObject, "Text", out _Context);

		//顯示時
		EventHandler.OnShowForm = () =>
		{
			//初始化透明
			InitTransparent();
		};
	}

	#endregion

	#region Methods

	/// <summary>
	/// 初始化透明
	/// </summary>
	public void InitTransparent()
	{
		PrefabObject.SetActive(false);
		StartCoroutine(DelayActive());
	}

	/// <summary>
	/// 延遲啟動
	/// </summary>
	private IEnumerator DelayActive()
	{
		// Waiting one frame keeps the prefab inactive for the frame in which the form is shown.
		yield return null;
		PrefabObject.SetActive(true);
	}

	#endregion
}
