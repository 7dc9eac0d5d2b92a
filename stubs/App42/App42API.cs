// Replacement of the App42 cloud back end's C# SDK (com.shephertz.app42.paas.sdk.csharp): the entry points,
// callback interface, exception and log. No network: every service answers from local data, and callbacks
// run before the request returns.
using System;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception exception);
	}

	public class App42Exception : Exception
	{
		int httpErrorCode;
		int appErrorCode;

		public App42Exception(string message, int httpErrorCode, int appErrorCode) : base(message)
		{
			this.httpErrorCode = httpErrorCode;
			this.appErrorCode = appErrorCode;
		}
	}

	public static class App42API
	{
		static string apiKey;
		static string secretKey;

		public static void Initialize(string apiKey, string secretKey)
		{
			App42API.apiKey = apiKey;
			App42API.secretKey = secretKey;
		}

		public static game.ScoreBoardService BuildScoreBoardService()
		{
			return new game.ScoreBoardService();
		}
	}

	public class ServiceAPI
	{
		string apiKey;
		string secretKey;

		public ServiceAPI(string apiKey, string secretKey)
		{
			this.apiKey = apiKey;
			this.secretKey = secretKey;
		}

		public storage.StorageService BuildStorageService()
		{
			return new storage.StorageService();
		}
	}

	public static class App42Log
	{
		public static void Console(string message)
		{
			System.Console.WriteLine("[App42] " + message);
		}
	}
}
