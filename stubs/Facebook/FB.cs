// Stand-in for the Facebook SDK for Unity (Facebook.Unity, 7.x API): no network. Init calls back at once,
// login always succeeds as a stand-in user whose id, name, friends and token are settable statics, the
// Graph call "/me" answers that user's id and name as JSON, and an app invite answers success.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<in T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public class AccessToken
	{
		public string TokenString { get; private set; }
		public string UserId { get; private set; }

		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}
	}

	class Result : ILoginResult, IGraphResult, IAppInviteResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public static class FB
	{
		public static string standInUserId = "100000000000001";
		public static string standInUserName = "Stand-in Player";
		public static List<string> standInFriends = new List<string>();
		public static string standInToken = "standin-fb-token";

		static bool loggedIn;

		public static bool IsLoggedIn { get { return loggedIn; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Console.WriteLine("[Facebook stand-in] Init");
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Console.WriteLine("[Facebook stand-in] ActivateApp");
		}

		/// <summary>
		/// The permissions are ignored and no dialog is shown, so the result is never cancelled and
		/// carries no error; the real SDK asks the player, who may cancel or refuse.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			loggedIn = true;
			Console.WriteLine("[Facebook stand-in] logged in as " + standInUserId + " (" + standInUserName + ")");
			Result result = new Result();
			result.AccessToken = new AccessToken(standInToken, standInUserId);
			result.RawResult = global::MiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "access_token", standInToken }, { "user_id", standInUserId } });
			if (callback != null) {
				callback(result);
			}
		}

		public static void LogOut()
		{
			loggedIn = false;
			Console.WriteLine("[Facebook stand-in] logged out");
		}

		/// <summary>
		/// The method is ignored, and any query not starting with /me gets an error, where the real
		/// Graph API would answer it.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Result result = new Result();
			if (!loggedIn) {
				result.Error = "not logged in";
			} else if (query.StartsWith("/me")) {
				result.RawResult = global::MiniJSON.Json.Serialize(new Dictionary<string, object> {
					{ "name", standInUserName }, { "id", standInUserId } });
			} else {
				result.Error = "unsupported query: " + query;
			}
			if (callback != null) {
				callback(result);
			}
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Console.WriteLine("[Facebook stand-in] AppInvite " + appLinkUrl);
				Result result = new Result();
				result.RawResult = global::MiniJSON.Json.Serialize(new Dictionary<string, object> { { "didComplete", true } });
				if (callback != null) {
					callback(result);
				}
			}
		}

		/// <summary>Name of a known Facebook id (the stand-in user), else null.</summary>
		internal static string NameOf(string id)
		{
			return id == standInUserId ? standInUserName : null;
		}
	}
}
