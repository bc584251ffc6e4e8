// Stand-in for the Facebook SDK for Unity (Facebook.Unity): prints what it was asked and never signs in by itself.
// Init succeeds at once; login, dialogs and app requests answer "cancelled", Graph API calls answer "not logged in".
// Callbacks run at once, on the caller's thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IGraphResult : IResult { }

	public interface IShareResult : IResult { }

	public interface IAppRequestResult : IResult { }

	public class AccessToken
	{
		// Nobody is signed in here, so there is never a current token.
		public static AccessToken CurrentAccessToken { get; private set; }

		public string UserId { get; private set; }

		public string TokenString { get; private set; }
	}

	internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; private set; }
		public string RawResult { get; private set; }

		public static Result Cancelled()
		{
			return new Result { RawResult = "{\"cancelled\":true}" };
		}

		public static Result Failed(string error)
		{
			return new Result { Error = error, RawResult = "{\"error\":\"" + error + "\"}" };
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Debug.Log("[Facebook] Init");
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Debug.Log("[Facebook] LogInWithReadPermissions " + (permissions == null ? "" : string.Join(",", permissions)) + ": cancelled (no sign-in here)");
			if (callback != null)
			{
				callback(Result.Cancelled());
			}
		}

		public static void LogOut()
		{
			Debug.Log("[Facebook] LogOut");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Debug.Log("[Facebook] API " + method + " " + query + ": not logged in");
			if (callback != null)
			{
				callback(Result.Failed("not logged in"));
			}
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("[Facebook] ShareLink " + contentURL + " title=\"" + contentTitle + "\" description=\"" + contentDescription + "\" photo=" + photoURL + ": cancelled");
			if (callback != null)
			{
				callback(Result.Cancelled());
			}
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Debug.Log("[Facebook] AppRequest \"" + message + "\" to=" + (to == null ? "(pick)" : string.Join(",", to)) + ": cancelled");
			if (callback != null)
			{
				callback(Result.Cancelled());
			}
		}
	}
}
