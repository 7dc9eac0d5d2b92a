// Stand-in for the Unity engine's scene manager: scenes are loaders (Action) that the host registers by name;
// the build index is the order of registration. Loading itself is done by Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		internal static readonly List<KeyValuePair<string, Action>> loaders = new List<KeyValuePair<string, Action>> ();
		internal static int current = -1;

		/// <summary>Registers (or replaces) the loader of a scene; a new name gets the next build index.</summary>
		public static void Register (string name, Action loader)
		{
			int i = IndexOf (name);
			if (i >= 0)
				loaders [i] = new KeyValuePair<string, Action> (name, loader);
			else
				loaders.Add (new KeyValuePair<string, Action> (name, loader));
		}

		internal static int IndexOf (string name)
		{
			return loaders.FindIndex (kv => kv.Key == name);
		}

		/// <summary>Deferred to the end of the frame when called inside one, immediate otherwise.</summary>
		public static void LoadScene (string sceneName)
		{
			Engine.LoadScene (sceneName);
		}

		public static void LoadScene (int sceneBuildIndex)
		{
			if (sceneBuildIndex >= 0 && sceneBuildIndex < loaders.Count)
				Engine.LoadScene (loaders [sceneBuildIndex].Key);
			else
				Debug.LogError ("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = current >= 0 ? loaders [current].Key : "", buildIndex = current };
		}
	}
}

namespace UnityEngine.Networking
{
	// The scripts only import this namespace; nothing in it is used.
	internal static class NetworkingPlaceholder
	{
	}
}
