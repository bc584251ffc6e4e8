using UnityEngine;

/// <summary>
/// 關卡讀取 UI 管制
/// </summary>
public class Loading
{
	#region Fields

	/// <summary>
	/// Loading UI
	/// </summary>
	private LoadingUI _UI = null;

	/// <summary>
	/// 正在顯示的 Kind
	/// </summary>
	private LoadingKind _showKind = LoadingKind.None;

	#endregion

	#region Methods

	/// <summary>
	/// 開啟/關閉讀取畫面
	/// </summary>
	/// <param name="kind">顯示原因</param>
	/// <param name="active">開啟/關閉</param>
	public void Show(LoadingKind kind, bool active)
	{
		if (active)
		{
			// Kinds are bit flags, so several reasons can keep the screen up at once.
			_showKind |= kind; //增加顯示的原因
		}
		else
		{
			_showKind &= ~kind; //移除顯示的原因
		}

		//關閉
		if (_showKind == LoadingKind.None)
		{
			if (_UI && _UI.Visible)
			{
				_UI.Hide();
			}
		}
		else if (active)
		{

			if (!_UI)
			{
				_UI = UIStation.Class<LoadingUI>();
			}

			if (!_UI.Visible)
			{
				_UI.Show();
			}
		}
	}

	/// <summary>
	/// 載入關卡介面中是否包含指定類型
	/// </summary>
	/// <param name="kind">指定類型</param>
	public bool ContainsKind(LoadingKind kind)
	{
		return (_showKind & kind) == kind;
	}

	#endregion
}
