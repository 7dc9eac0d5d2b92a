// Stand-in for Prime31's Flurry analytics plug-in (Prime31.FlurryAnalytics): nothing is sent anywhere. Each
// session start, user id and event (with a copy of its parameters) is recorded in the public static lists
// below and written to standard output.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public class LoggedEvent
		{
			public string name;
			public Dictionary<string, string> parameters;
		}

		public static List<string> sessions = new List<string>();
		public static List<string> userIds = new List<string>();
		public static List<LoggedEvent> events = new List<LoggedEvent>();

		public static void startSession(string apiKey, bool enableCrashReporting)
		{
			sessions.Add(apiKey);
			Console.WriteLine("[Flurry] session " + apiKey);
		}

		public static void setUserID(string userId)
		{
			userIds.Add(userId);
			Console.WriteLine("[Flurry] user " + userId);
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters)
		{
			Dictionary<string, string> copy = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters);
			events.Add(new LoggedEvent { name = eventName, parameters = copy });
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in copy) {
				pairs.Add(p.Key + "=" + p.Value);
			}
			Console.WriteLine("[Flurry] event " + eventName + " {" + string.Join(", ", pairs) + "}");
		}
	}
}
