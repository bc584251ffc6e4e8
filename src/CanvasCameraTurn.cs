/*
 * Keeps the assigned camera at the local position of this transform's last child, or of this
 * transform when it has no children, and exposes that child's UIController.
 */
using UnityEngine;

public class CanvasCameraTurn : MonoBehaviour
{
	public Camera canvasCamera;

	public UIController uiController
	{
		get;
		private set;
	}

	void OnTransformChildrenChanged()
	{
		if(!this.canvasCamera)
			return;

		var childCount = this.transform.childCount;
		if(childCount <= 0)
		{
			this.canvasCamera.transform.localPosition = this.transform.localPosition;
			this.uiController = null;
		}
		else
		{
			var child = this.transform.GetChild(childCount - 1);
			this.canvasCamera.transform.localPosition = child.localPosition;
			this.uiController = child.GetComponent<UIController>();
		}
	}
}
