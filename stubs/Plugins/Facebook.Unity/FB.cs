// Stand-in for the Facebook SDK for Unity (Facebook.Unity): prints what it was asked. Init succeeds at once; login
// signs in this machine's user (an id from the device id, the OS user name, a new token each time) until LogOut.
// Graph API calls answer that user's profile ("me...") and an empty friend list ("me/friends"), or "not logged in";
// dialogs and app requests answer "cancelled" (no one to pick). Callbacks run at once, on the caller's thread.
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
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; internal set; }

		public string TokenString { get; internal set; }
	}

	internal class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; private set; }
		public string RawResult { get; private set; }

		public static Result Cancelled()
		{
			return new Result { RawResult = "{\"cancelled\":true}" };
		}

		public static Result Succeeded(string rawResult)
		{
			return new Result { RawResult = rawResult };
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

		/// <summary>
		/// onHideUnity and authResponse are ignored; this stub never calls onHideUnity, while the
		/// SDK calls it when its own interface covers the game.
		/// </summary>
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
			// The id is the first 12 characters of the device id read as hexadecimal and written
			// in decimal, so every login on one machine gets the same id.
			string id = Convert.ToUInt64(SystemInfo.deviceUniqueIdentifier.Substring(0, 12), 16).ToString();
			AccessToken.CurrentAccessToken = new AccessToken { UserId = id, TokenString = Guid.NewGuid().ToString("N") };
			Debug.Log("[Facebook] LogInWithReadPermissions " + (permissions == null ? "" : string.Join(",", permissions)) + ": signed in as " + id);
			if (callback != null)
			{
				callback(Result.Succeeded("{\"user_id\":\"" + id + "\",\"access_token\":\"" + AccessToken.CurrentAccessToken.TokenString + "\"}"));
			}
		}

		public static void LogOut()
		{
			Debug.Log("[Facebook] LogOut");
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			// The method and formData only reach the log, so a POST to "me/feed" answers the
			// profile just as a GET would.
			Result result = !IsLoggedIn ? Result.Failed("not logged in")
				: query.StartsWith("me/friends") ? Result.Succeeded("{\"data\":[]}")
				: query.StartsWith("me") ? Result.Succeeded("{\"id\":\"" + AccessToken.CurrentAccessToken.UserId + "\",\"name\":\"" + Environment.UserName + "\"}")
				: Result.Failed("unknown query");
			Debug.Log("[Facebook] API " + method + " " + query + ": " + (result.Error ?? result.RawResult));
			if (callback != null)
			{
				callback(result);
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
