// The host: registers the two scenes, loads the first one and turns the player's commands into what the
// engine would deliver (frames, key presses, messages, physics contacts, animator states, focus changes).
// Tests drive the game through these same methods.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public const string Commands = "wait SECONDS | key KEYCODE | send OBJECT [COMPONENT.]METHOD [ARG] | touch OBJECT OTHER | state OBJECT NAME | net on|off | os TEXT | pause | resume | quit | show";

	/// <summary>Registers ParserScene and LandscapeScene (build indexes 0 and 1) and loads ParserScene.</summary>
	public static void Start ()
	{
		SceneManager.Register ("ParserScene", Scenes.ParserScene);
		SceneManager.Register ("LandscapeScene", Scenes.LandscapeScene);
		SceneManager.LoadScene ("ParserScene");
	}

	/// <summary>Runs one command line; answers "" on success, what `show` prints, or a one-line error.</summary>
	public static string Execute (string line)
	{
		line = (line ?? "").Trim ();
		if (line.Length == 0 || line.StartsWith ("#"))
			return "";
		string[] w = line.Split ((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		string cmd = w [0].ToLowerInvariant ();
		try {
			switch (cmd) {
			case "wait":
				Need (w, 2);
				Engine.Run (float.Parse (w [1], CultureInfo.InvariantCulture));
				return "";
			case "key":
				Need (w, 2);
				Input.Press ((KeyCode)Enum.Parse (typeof (KeyCode), w [1], true));
				Engine.Step ();
				return "";
			case "send": {
				Need (w, 3);
				string[] m = w [2].Split ((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
				GameObject go = Get (w [1]);
				if (!go.activeInHierarchy)
					throw new ArgumentException ("object " + go.name + " is inactive");
				// COMPONENT.METHOD calls that one component only, as a button wired to it does.
				int dot = m [0].IndexOf ('.');
				Component one = dot < 0 ? null : go.GetComponents<Component> ().FirstOrDefault (c => c.GetType ().Name == m [0].Substring (0, dot));
				string method = m [0].Substring (dot + 1);
				if (dot < 0 ? !go.GetComponents<Component> ().Any (c => HasMethod (c, method)) : one == null || !HasMethod (one, method))
					throw new ArgumentException ("no method " + m [0] + " on " + go.name);
				if (one != null)
					CallOne (one, method, m.Length > 1 ? m [1] : null);
				else
					go.SendMessage (method, m.Length > 1 ? m [1] : null);
				Engine.Step ();
				return "";
			}
			case "touch": {
				Need (w, 3);
				GameObject go = Get (w [1]);
				GameObject other = Get (w [2].Trim ());
				Collider2D col = other.GetComponent<Collider2D> () ?? other.AddComponent<BoxCollider2D> ();
				go.SendMessage ("OnTriggerEnter2D", col);
				Engine.Step ();
				return "";
			}
			case "state": {
				Need (w, 3);
				GameObject go = Get (w [1]);
				Animator a = go.GetComponent<Animator> () ?? go.AddComponent<Animator> ();
				a.stateName = w [2];
				Engine.Step ();
				return "";
			}
			// The stand-in device: connection and OS version (SystemInfo.operatingSystem), as the tests set them.
			case "net":
				Need (w, 2);
				if (w [1] != "on" && w [1] != "off")
					throw new ArgumentException ("net takes on or off");
				Application.internetReachability = w [1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				return "";
			case "os":
				Need (w, 2);
				SystemInfo.operatingSystem = line.Substring (2).Trim ();
				return "";
			case "pause":
				Engine.Pause ();
				return "";
			case "resume":
				Engine.Resume ();
				return "";
			case "quit":
				Application.Quit ();
				return "";
			case "show":
				return Show ();
			default:
				return "error: unknown command '" + w [0] + "' (commands: " + Commands + ")";
			}
		} catch (Exception e) {
			return "error: " + line + ": " + e.Message;
		}
	}

	/// <summary>
	/// The screen: the scene and menu state, then each active object (itself and every parent active), one a
	/// line, indented under its parents; objects with a Text show it as name: "text", an Image less than full
	/// its fill. The holder parents of the engine's placeholders are left out.
	/// </summary>
	public static string Show ()
	{
		StringBuilder sb = new StringBuilder ();
		sb.Append ("scene: ").Append (SceneManager.GetActiveScene ().name);
		if (MenuSystem.instance != null)
			sb.Append ("  state: ").Append (MenuSystem.instance.CurrentStateID);
		foreach (GameObject go in Engine.Objects) {
			if (!go.activeInHierarchy || IsHolder (go))
				continue;
			int depth = 0;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				if (!IsHolder (t.gameObject))
					depth++;
			sb.Append ('\n').Append (' ', 2 * depth).Append (go.name);
			Text text = go.GetComponent<Text> ();
			if (text != null)
				sb.Append (": \"").Append (text.text.Replace ("\n", "\\n")).Append ('"');
			Image image = go.GetComponent<Image> ();
			if (image != null && image.fillAmount < 1f)
				sb.Append (" fill ").Append (image.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture));
		}
		return sb.ToString ();
	}

	static bool IsHolder (GameObject go)
	{
		return go.name.EndsWith (".parent");
	}

	static void Need (string[] w, int n)
	{
		if (w.Length < n)
			throw new ArgumentException ("missing argument (commands: " + Commands + ")");
	}

	static GameObject Get (string name)
	{
		GameObject go = Engine.Find (name);
		if (go == null)
			throw new ArgumentException ("no object named " + name);
		return go;
	}

	static void CallOne (Component c, string name, string arg)
	{
		MethodInfo m = c.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		ParameterInfo[] ps = m.GetParameters ();
		try {
			m.Invoke (c, ps.Length == 0 ? null : new object[] { Convert.ChangeType (arg, ps [0].ParameterType, CultureInfo.InvariantCulture) });
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + " (in " + c.GetType ().Name + "." + name + ")");
		}
	}

	static bool HasMethod (Component c, string name)
	{
		for (Type t = c.GetType (); t != null; t = t.BaseType)
			if (t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Any (m => m.Name == name && m.GetParameters ().Length <= 1))
				return true;
		return false;
	}
}
