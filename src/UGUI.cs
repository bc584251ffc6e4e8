/*
 * Create instantiates the "UGUI" prefab and exposes the instance, its hierarchies and its
 * behaviour statically; Create must run before the getters or OnBackPressed return anything
 * useful. OnBackPressed lets MessageDialog handle back first. Next it tries the last flagged sort
 * order whose layer has children and a controller, and otherwise offers the quit dialog.
 */
using UnityEngine;

public class UGUI
{
	public static void Create()
	{
		_Go[0] = Resources.Load<GameObject>("UGUI");
		_Go[1] = GameObject.Instantiate(_Go[0]) as GameObject;
		// Copies the prefab's name so the instance lacks the "(Clone)" suffix that Instantiate
		// adds.
		_Go[1].name = _Go[0].name;

		UGUI_Hierarchy hierarchy = _Go[1].GetComponent<UGUI_Hierarchy>();
		_hierarchies = hierarchy.hierarchies;
		_behaviour = hierarchy;
		
		_canvasCameraTurns = new CanvasCameraTurn[hierarchy.hierarchies[0].layers.Length];
		for(int i = 0; i < _canvasCameraTurns.Length; i++)
		{
			_canvasCameraTurns[i] = hierarchy.hierarchies[0].layers[i].GetComponent<CanvasCameraTurn>();
		}
	}

	public static GameObject gameObject
	{
		get
		{
			return _Go[1];
		}
	}

	public static UGUI_Hierarchy.Hierarchy[] Hierarchies
	{
		get
		{
			return _hierarchies;
		}
	}

	public static MonoBehaviour Behaviour
	{
		get
		{
			return _behaviour;
		}
	}

	public static bool OnBackPressed()
	{
		if(_canvasCameraTurns == null)
		{
			return false;
		}

		bool isProcess = MessageDialog.OnBackPressed();
		
		if(!isProcess)
		{
			GameRegistry.SortOrder[] sortOrders = GameRegistry.UI_SortOrder;
			
			// Index i reads both UI_SortOrder and the layer array built in Create, so they need
			// matching order and at least as many layers as sort orders.
			for(int i = (sortOrders.Length - 1); i >= 0; i--)
			{
				if(sortOrders[i].IsOnBackPressed == false)
				{
					continue;
				}
				
				CanvasCameraTurn canvasCameraTurn = _canvasCameraTurns[i];
				
				if(!canvasCameraTurn)
				{
					continue;
				}
				
				Transform trans = canvasCameraTurn.transform;
				
				if(trans.childCount == 0)
				{
					continue;
				}
				
				UIController uiController = canvasCameraTurn.uiController;
				
				if(!uiController)
				{
					continue;
				}
				
				// RequireReceiver makes Unity log an error if the controller has no OnBackPressed
				// method.
				uiController.SendMessage("OnBackPressed", SendMessageOptions.RequireReceiver);
				return true;
			}
			
			if(UIStation.Exist<MessageUI>() && UIStation.Class<MessageUI>().IsReady)
			{
				MessageDialog.ShowApplicationQuit(Client.Instance.Quit);
			}
		}
		
		// Still false when the quit dialog was shown, because only MessageDialog's result is
		// returned.
		return isProcess;
	}

	private static GameObject[] _Go = new GameObject[2];
	
	private static UGUI_Hierarchy.Hierarchy[] _hierarchies;
	private static UGUI_Hierarchy _hierarchyScript;
	private static CanvasCameraTurn[] _canvasCameraTurns;
	private static MonoBehaviour _behaviour;
}
