// Stand-in for the Google Play Games plug-in's platform object (GooglePlayGames.PlayGamesPlatform, 0.9/0.10
// API). Sign-in itself is the Social stand-in's (stubs/UnityEngine/Social.cs): this object answers its local
// user's state, and SignOut signs that user out, as the plug-in does.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get {
				if (instance == null) {
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Console.WriteLine("[Play Games] Activate");
			return Instance;
		}

		public void SignOut()
		{
			LocalUser user = Social.localUser as LocalUser;
			if (user != null) {
				user.authenticated = false;
			}
			Console.WriteLine("[Play Games] SignOut");
		}

		public bool IsAuthenticated()
		{
			return Social.localUser.authenticated;
		}
	}
}
