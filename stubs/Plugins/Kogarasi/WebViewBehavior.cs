// Stand-in for the Kogarasi WebView plugin (Kogarasi.WebView): there is no browser here. The component prints what
// it was asked to show (pages, posted forms, back steps, visibility); no page loads, so no callback is raised.
using UnityEngine;

namespace Kogarasi.WebView
{
	public interface IWebViewCallback
	{
		void onLoadStart(string url);
		void onLoadFinish(string url);
		void onLoadFail(string url);
	}

	public class WebViewBehavior : MonoBehaviour
	{
		// The plugin starts its native view here; there is none to start.
		public void Awake()
		{
		}

		public void SetVisibility(bool state)
		{
			Debug.Log("[WebView] " + (state ? "shown" : "hidden"));
		}

		// No page ever loads, so the callback is never called.
		public void setCallback(IWebViewCallback callback)
		{
		}

		public void LoadURL(string url)
		{
			Debug.Log("[WebView] LoadURL " + url);
		}

		public void LoadPostURL(string url, byte[] postData)
		{
			Debug.Log("[WebView] LoadPostURL " + url + " (" + (postData == null ? 0 : postData.Length) + " bytes posted)");
		}

		public void GetBack(int steps)
		{
			Debug.Log("[WebView] GetBack " + steps);
		}
	}
}
