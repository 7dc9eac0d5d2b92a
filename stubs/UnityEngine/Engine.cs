// Stand-in for the Unity engine's player loop: a deterministic frame loop on a simulated clock that sends
// the script messages (Awake, OnEnable, Start, FixedUpdate, Update, ...), runs Invoke and coroutines,
// destroys objects at the end of the frame, loads scenes through loaders the host registers and fills
// unwired inspector fields with blank placeholders. Not an engine: nothing is drawn or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal bool done;
		internal int waitKind; // 0 next frame, 1 seconds, 2 end of frame, 3 another coroutine
		internal int waitFrame;
		internal double waitUntil;
		internal Coroutine waitFor;
	}

	public static class Engine
	{
		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly stubsAssembly = typeof (Engine).Assembly;

		static readonly List<GameObject> objects = new List<GameObject> ();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static List<InvokeEntry> invokes = new List<InvokeEntry> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<Object> pendingDestroy = new List<Object> ();
		static List<Component> pendingAwake = new List<Component> ();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]> ();
		static bool inFrame, inLoader, loadingScene;
		static string pendingScene;
		static List<Action> nextFrame = new List<Action> ();
		static int placeholderDepth;

		/// <summary>Set by Application.Quit, after OnApplicationQuit was sent and PlayerPrefs saved.</summary>
		public static bool quit;

		/// <summary>Every live object, in creation order.</summary>
		public static IEnumerable<GameObject> Objects {
			get { return objects.ToArray (); }
		}

		public static GameObject NewObject (string name, Transform parent = null)
		{
			GameObject go = new GameObject (name);
			go.transform.parent = parent;
			return go;
		}

		/// <summary>By name: active objects first, then inactive ones.</summary>
		public static GameObject Find (string name)
		{
			GameObject inactive = null;
			foreach (GameObject go in objects) {
				if (go.name != name || go.destroyed)
					continue;
				if (go.activeInHierarchy)
					return go;
				if (inactive == null)
					inactive = go;
			}
			return inactive;
		}

		/// <summary>Destroys every object at once and resets the clock, keys, quit flag, Android calls and PlayerPrefs.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear ();
			behaviours = new List<MonoBehaviour> ();
			invokes = new List<InvokeEntry> ();
			coroutines = new List<Coroutine> ();
			pendingDestroy = new List<Object> ();
			pendingAwake = new List<Component> ();
			nextFrame = new List<Action> ();
			inFrame = inLoader = loadingScene = false;
			pendingScene = null;
			quit = false;
			Time.ResetClock ();
			Application.targetFrameRate = -1;
			Input.Clear ();
			AndroidJavaObject.Calls.Clear ();
			AndroidJavaObject.Returns.Clear ();
			PlayerPrefs.Reload ();
		}

		/// <summary>Runs one frame of 1/Application.targetFrameRate seconds (30 fps when unset).</summary>
		public static void Step ()
		{
			int fps = Application.targetFrameRate <= 0 ? 30 : Application.targetFrameRate;
			inFrame = true;
			// Every frame advances simulated time by exactly 1/fps, 1/30 s when the rate is unset,
			// where Unity measures the real time each frame took.
			Time.Advance (1.0 / fps);
			Input.BeginFrame ();
			List<Action> due = nextFrame;
			nextFrame = new List<Action> ();
			foreach (Action a in due) {
				try {
					a ();
				} catch (Exception e) {
					LogException (e, "service answer");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray ()) {
				if (mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled) {
					mb.started = true;
					object r = Call (mb, "Start", null, false, out _);
					if (r is IEnumerator routine)
						StartCoroutine (mb, routine, null);
				}
			}
			// FixedUpdate is sent once per frame whenever time runs. Unity sends it in
			// Time.fixedDeltaTime steps, which can give several calls in one frame or none.
			if (Time.timeScale > 0f)
				SendToStarted ("FixedUpdate");
			SendToStarted ("Update");
			RunInvokes ();
			RunCoroutines (false);
			SendToStarted ("LateUpdate");
			RunCoroutines (true);
			FlushDestroy ();
			behaviours.RemoveAll (b => b.destroyed);
			Input.EndFrame ();
			inFrame = false;
			ProcessPendingScene ();
		}

		/// <summary>Runs frames until the given seconds of unscaled simulated time have passed (stops on quit).</summary>
		public static void Run (float seconds)
		{
			double end = Time.unscaledClock + seconds - 1e-6;
			while (Time.unscaledClock < end && !quit)
				Step ();
		}

		/// <summary>Runs an answer from an outside service at the start of the next frame, as a real back end answers later.</summary>
		public static void NextFrame (Action answer)
		{
			nextFrame.Add (answer);
		}

		/// <summary>The app loses focus: OnApplicationFocus(false), then OnApplicationPause(true).</summary>
		public static void Pause ()
		{
			SendToAll ("OnApplicationFocus", false);
			SendToAll ("OnApplicationPause", true);
		}

		/// <summary>The app regains focus: OnApplicationPause(false), then OnApplicationFocus(true).</summary>
		public static void Resume ()
		{
			SendToAll ("OnApplicationPause", false);
			SendToAll ("OnApplicationFocus", true);
		}

		internal static void SendToAll (string message, object arg)
		{
			foreach (GameObject go in objects.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray ())
					if (c is MonoBehaviour && !c.destroyed)
						Call (c, message, arg, true, out _);
			}
		}

		static void SendToStarted (string message)
		{
			// Those enabled during this pass get their first call on the next frame; those disabled meanwhile none.
			foreach (MonoBehaviour mb in behaviours.Where (b => b.started && !b.destroyed && b.isActiveAndEnabled).ToArray ())
				if (!mb.destroyed && mb.isActiveAndEnabled)
					Call (mb, message, null, false, out _);
		}

		// ---- objects and components ----

		internal static void Register (GameObject go)
		{
			objects.Add (go);
		}

		internal static Component AddComponent (GameObject go, Type type)
		{
			if (type == typeof (Transform) || (type == typeof (RectTransform) && go.tf is RectTransform))
				return go.tf;
			if (type == typeof (RectTransform))
				return ReplaceTransform (go);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = go;
			go.components.Add (c);
			if (c is MonoBehaviour mb)
				behaviours.Add (mb);
			if (inLoader) {
				pendingAwake.Add (c);
			} else {
				FillPlaceholders (c);
				if (c is MonoBehaviour b && go.activeInHierarchy && !c.destroyed)
					Awake (b);
			}
			return c;
		}

		static RectTransform ReplaceTransform (GameObject go)
		{
			Transform old = go.tf;
			RectTransform rt = new RectTransform ();
			rt.gameObject = go;
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			rt.children = old.children;
			foreach (Transform child in rt.children)
				child.parentTf = rt;
			if (old.parentTf != null) {
				int i = old.parentTf.children.IndexOf (old);
				old.parentTf.children [i] = rt;
				rt.parentTf = old.parentTf;
			}
			go.components [go.components.IndexOf (old)] = rt;
			go.tf = rt;
			old.destroyed = true;
			return rt;
		}

		static void Awake (MonoBehaviour mb)
		{
			if (mb.awoken)
				return;
			mb.awoken = true;
			Call (mb, "Awake", null, false, out _);
			if (!mb.destroyed && mb.isEnabled && !mb.onEnableSent && mb.owner.activeInHierarchy) {
				mb.onEnableSent = true;
				Call (mb, "OnEnable", null, false, out _);
			}
		}

		internal static void SetActive (GameObject go, bool value)
		{
			if (go.active == value)
				return;
			bool was = go.activeInHierarchy;
			go.active = value;
			bool now = go.activeInHierarchy;
			if (!was && now)
				Activate (go);
			else if (was && !now)
				Deactivate (go);
		}

		static void Activate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy)
					continue;
				if (!mb.awoken) {
					if (!pendingAwake.Contains (mb))
						Awake (mb);
				} else if (mb.isEnabled && !mb.onEnableSent) {
					mb.onEnableSent = true;
					Call (mb, "OnEnable", null, false, out _);
				}
			}
			foreach (Transform child in go.tf.children.ToArray ())
				if (child.gameObject.active)
					Activate (child.gameObject);
		}

		static void Deactivate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				if (!(c is MonoBehaviour mb))
					continue;
				StopCoroutines (mb, r => true);
				if (mb.onEnableSent) {
					mb.onEnableSent = false;
					Call (mb, "OnDisable", null, false, out _);
				}
			}
			foreach (Transform child in go.tf.children.ToArray ())
				if (child.gameObject.active)
					Deactivate (child.gameObject);
		}

		internal static void SetEnabled (Behaviour b, bool value)
		{
			if (b.isEnabled == value)
				return;
			b.isEnabled = value;
			if (!(b is MonoBehaviour mb) || !mb.awoken || mb.owner == null || !mb.owner.activeInHierarchy)
				return;
			if (value && !mb.onEnableSent) {
				mb.onEnableSent = true;
				Call (mb, "OnEnable", null, false, out _);
			} else if (!value && mb.onEnableSent) {
				mb.onEnableSent = false;
				Call (mb, "OnDisable", null, false, out _);
			}
		}

		internal static void DestroyLater (Object obj)
		{
			if (!ReferenceEquals (obj, null) && !obj.destroyed && !pendingDestroy.Contains (obj))
				pendingDestroy.Add (obj);
		}

		static void FlushDestroy ()
		{
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray ();
				pendingDestroy.Clear ();
				foreach (Object o in list)
					DestroyNow (o);
			}
		}

		static void DestroyNow (Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go) {
				foreach (Transform child in go.tf.children.ToArray ())
					DestroyNow (child.gameObject);
				foreach (Component c in go.components.ToArray ())
					DestroyComponent (c);
				go.destroyed = true;
				go.tf.destroyed = true;
				if (go.tf.parentTf != null)
					go.tf.parentTf.children.Remove (go.tf);
				objects.Remove (go);
			} else if (o is Transform) {
				Debug.LogError ("Destroying the transform component is not permitted; destroy the GameObject instead.");
			} else if (o is Component comp) {
				DestroyComponent (comp);
				comp.owner?.components.Remove (comp);
			} else {
				o.destroyed = true;
			}
		}

		static void DestroyComponent (Component c)
		{
			if (c is Transform || c.destroyed)
				return;
			if (c is MonoBehaviour mb) {
				StopCoroutines (mb, r => true);
				foreach (InvokeEntry e in invokes)
					if (e.target == mb)
						e.cancelled = true;
				if (mb.onEnableSent) {
					mb.onEnableSent = false;
					Call (mb, "OnDisable", null, false, out _);
				}
				if (mb.awoken)
					Call (mb, "OnDestroy", null, false, out _);
			}
			c.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone (Object original)
		{
			if (original is GameObject go)
				return CloneRoot (go, null);
			if (original is Component c && c.owner != null) {
				Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
				CloneRoot (c.owner, map);
				return map [c];
			}
			MethodInfo mc = typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return (Object)mc.Invoke (original, null);
		}

		static GameObject CloneRoot (GameObject src, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object> ();
			List<Component> added = new List<Component> ();
			GameObject go = CloneTree (src, map, added);
			go.name = src.name + "(Clone)";
			go.tf.localPosition = src.tf.position;
			foreach (Component c in added) {
				Component from = null;
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Value == (Object)c)
						from = (Component)kv.Key;
				CopyFields (from, c, map);
			}
			foreach (Component c in added) {
				if (!(c is MonoBehaviour mb))
					continue;
				behaviours.Add (mb);
				if (inLoader)
					pendingAwake.Add (mb);
				else if (mb.owner.activeInHierarchy)
					Awake (mb);
			}
			return go;
		}

		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map, List<Component> added)
		{
			GameObject go = new GameObject (src.name);
			go.tag = src.tag;
			go.active = src.active;
			if (src.tf is RectTransform srt)
				((RectTransform)ReplaceTransform (go)).sizeDelta = srt.sizeDelta;
			go.tf.localPosition = src.tf.localPosition;
			go.tf.localRotation = src.tf.localRotation;
			go.tf.localScale = src.tf.localScale;
			map [src] = go;
			map [src.tf] = go.tf;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.gameObject = go;
				if (c is Behaviour b)
					((Behaviour)copy).isEnabled = b.isEnabled;
				go.components.Add (copy);
				map [c] = copy;
				added.Add (copy);
			}
			foreach (Transform child in src.tf.children)
				CloneTree (child.gameObject, map, added).tf.SetParent (go.tf);
			return go;
		}

		/// <summary>
		/// Copies every instance field of the script's own classes, private and non-serialized ones
		/// too. Unity's Instantiate copies only serialized fields and leaves the rest at their
		/// initializers' values. In both, references into the copied tree are pointed at their
		/// copies, which here goes through map.
		/// </summary>
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (AnyInstance))
					f.SetValue (to, Remap (f.GetValue (from), map));
		}

		static object Remap (object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue (o, out Object m) ? m : o;
			if (v is Array a) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType ().IsGenericType && v.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				IList copy = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in list)
					copy.Add (Remap (e, map));
				return copy;
			}
			// Any other value is shared rather than copied: a Dictionary or a plain class instance
			// in a field is the same object in the original and the clone. Unity would give a
			// [Serializable] class a new instance, and leave a Dictionary at its initializer's
			// value or null.
			return v;
		}

		// ---- placeholders for unwired inspector fields ----

		static void FillPlaceholders (Component c)
		{
			if (c.owner == null || placeholderDepth > 4)
				return;
			placeholderDepth++;
			try {
				FillFields (c, c.owner.name);
			} finally {
				placeholderDepth--;
			}
		}

		static void FillFields (object target, string label)
		{
			foreach (FieldInfo f in target.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				if (f.IsInitOnly)
					continue;
				object v = f.GetValue (target);
				string name = label + "." + f.Name;
				if (v == null) {
					object p = Placeholder (f.FieldType, name);
					if (p != null)
						f.SetValue (target, p);
				} else if (v is Array a && IsEngineAsset (f.FieldType.GetElementType ())) {
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue (i) == null)
							a.SetValue (Placeholder (f.FieldType.GetElementType (), name + "[" + i + "]"), i);
				}
			}
		}

		static bool IsEngineAsset (Type t)
		{
			return t == typeof (GameObject) || (typeof (Object).IsAssignableFrom (t) && t.Assembly == stubsAssembly && !t.IsAbstract
				&& t != typeof (Object) && t != typeof (Component) && t != typeof (Behaviour) && t != typeof (MonoBehaviour));
		}

		static object Placeholder (Type t, string name)
		{
			if (t == typeof (string))
				return "";
			if (t.IsArray)
				return t.GetArrayRank () > 1 ? null : Array.CreateInstance (t.GetElementType (), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>))
				return Activator.CreateInstance (t);
			// Unity leaves an unwired GameObject field null. Here it gets a new inactive object
			// under a new parent, so code that uses the field does not hit a null reference.
			if (t == typeof (GameObject)) {
				GameObject go = NewObject (name, NewObject (name + ".parent").transform);
				go.active = false;
				return go;
			}
			// A component field gets a new active object carrying that component, which is awoken
			// at once unless a scene loader is running; in Unity the field would stay null.
			if (IsEngineAsset (t) && typeof (Component).IsAssignableFrom (t)) {
				GameObject go = NewObject (name, NewObject (name + ".parent").transform);
				return go.AddComponent (t);
			}
			if (IsEngineAsset (t) && t.GetConstructor (Type.EmptyTypes) != null) {
				Object asset = (Object)Activator.CreateInstance (t);
				asset.name = name;
				return asset;
			}
			if (t.IsClass && !t.IsAbstract && t.Assembly != stubsAssembly && t.IsDefined (typeof (SerializableAttribute), false) && !typeof (Object).IsAssignableFrom (t)
				&& !typeof (Delegate).IsAssignableFrom (t) && t.Namespace?.StartsWith ("System") != true && t.GetConstructor (Type.EmptyTypes) != null) {
				object o = Activator.CreateInstance (t);
				if (placeholderDepth <= 4) {
					placeholderDepth++;
					try {
						FillFields (o, name);
					} finally {
						placeholderDepth--;
					}
				}
				return o;
			}
			return null;
		}

		// ---- scenes ----

		internal static void LoadScene (string name)
		{
			// Called outside a frame, the scene loads before this returns. Called during a frame,
			// it loads once Step has finished. Unity never loads a scene at once: it loads in the
			// next frame.
			pendingScene = name;
			ProcessPendingScene ();
		}

		static void ProcessPendingScene ()
		{
			while (pendingScene != null && !inFrame && !loadingScene && !quit) {
				string name = pendingScene;
				pendingScene = null;
				DoLoad (name);
			}
		}

		static void DoLoad (string name)
		{
			int index = SceneManager.IndexOf (name);
			if (index < 0) {
				Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			loadingScene = true;
			try {
				foreach (GameObject go in objects.ToArray ())
					if (go.tf.parentTf == null && !go.keepOnLoad && !go.destroyed)
						DestroyNow (go);
				FlushDestroy ();
				behaviours.RemoveAll (b => b.destroyed);
				inLoader = true;
				try {
					SceneManager.loaders [index].Value ();
				} catch (Exception e) {
					LogException (e, "scene loader " + name);
				} finally {
					inLoader = false;
				}
				SceneManager.current = index;
				Time.LevelLoaded ();
				List<Component> list = pendingAwake;
				pendingAwake = new List<Component> ();
				foreach (Component c in list)
					if (!c.destroyed)
						FillPlaceholders (c);
				foreach (Component c in list)
					if (c is MonoBehaviour mb && !mb.destroyed && mb.owner.activeInHierarchy)
						Awake (mb);
				SendToAll ("OnLevelWasLoaded", index);
				FlushDestroy ();
			} finally {
				loadingScene = false;
			}
		}

		// ---- messages ----

		internal static void SendMessage (GameObject go, string method, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			bool any = false;
			foreach (Component c in go.components.ToArray ()) {
				if (c.destroyed)
					continue;
				Call (c, method, arg, true, out bool found);
				any |= found;
			}
			if (!any)
				Debug.LogError ("SendMessage " + method + " has no receiver! (object " + go.name + ")");
		}

		static MethodInfo[] Methods (Type type, string name)
		{
			if (methodCache.TryGetValue ((type, name), out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo> ();
			for (Type t = type; t != null && t != typeof (object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (AnyInstance))
					if (m.Name == name && m.GetParameters ().Length <= 1 && !m.ContainsGenericParameters)
						list.Add (m);
			return methodCache [(type, name)] = list.ToArray ();
		}

		/// <summary>Calls a parameterless or one-parameter method of any visibility; a thrown exception is logged.</summary>
		internal static object Call (object target, string name, object arg, bool withArg, out bool found)
		{
			MethodInfo[] ms = Methods (target.GetType (), name);
			found = ms.Length > 0;
			if (!found)
				return null;
			MethodInfo m = ms.FirstOrDefault (x => x.GetParameters ().Length == (withArg ? 1 : 0)) ?? ms [0];
			object[] args = new object[0];
			if (m.GetParameters ().Length == 1) {
				Type pt = m.GetParameters () [0].ParameterType;
				object a = arg;
				if (a != null && !pt.IsInstanceOfType (a)) {
					try {
						a = Convert.ChangeType (a, pt);
					} catch (Exception) {
						a = null;
					}
				}
				if (a == null && pt.IsValueType)
					a = Activator.CreateInstance (pt);
				args = new object[] { a };
			}
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				LogException (e.InnerException ?? e, target.GetType ().Name + "." + name);
				return null;
			}
		}

		internal static void LogException (Exception e, string where)
		{
			string[] lines = (e.StackTrace ?? "").Split ('\n');
			Console.Error.WriteLine (e.GetType ().Name + ": " + e.Message + " (in " + where + ")");
			foreach (string l in lines.Take (4))
				Console.Error.WriteLine ("  " + l.Trim ());
		}

		// ---- Invoke ----

		internal static void AddInvoke (MonoBehaviour mb, string method, float time, float repeat)
		{
			if (Methods (mb.GetType (), method).Length == 0) {
				Debug.LogError ("Trying to Invoke method: " + mb.GetType ().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add (new InvokeEntry { target = mb, method = method, due = Time.clock + time, repeat = repeat });
		}

		internal static void CancelInvoke (MonoBehaviour mb, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (e.target == mb && (method == null || e.method == method))
					e.cancelled = true;
		}

		internal static bool IsInvoking (MonoBehaviour mb, string method)
		{
			return invokes.Any (e => !e.cancelled && e.target == mb && e.method == method);
		}

		static void RunInvokes ()
		{
			foreach (InvokeEntry e in invokes.ToArray ()) {
				if (e.cancelled || e.target.destroyed) {
					e.cancelled = true;
					continue;
				}
				if (e.due > Time.clock + 1e-5)
					continue;
				if (e.repeat > 0f)
					e.due += e.repeat;
				else
					e.cancelled = true;
				Call (e.target, e.method, null, false, out _);
			}
			invokes.RemoveAll (e => e.cancelled);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) {
				Debug.LogError ("StartCoroutine: routine is null");
				return null;
			}
			if (mb.owner == null || mb.destroyed || !mb.owner.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive or missing!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, root = routine, methodName = methodName };
			c.stack.Push (routine);
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo[] ms = Methods (mb.GetType (), methodName);
			if (ms.Length == 0 || !typeof (IEnumerator).IsAssignableFrom (ms [0].ReturnType)) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r = Call (mb, methodName, value, value != null, out _);
			return r is IEnumerator routine ? StartCoroutine (mb, routine, methodName) : null;
		}

		internal static void StopCoroutines (MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == mb && !c.done && which (c))
					c.done = true;
		}

		static void Advance (Coroutine c)
		{
			while (!c.done) {
				IEnumerator top = c.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					LogException (e, "coroutine " + c.owner.GetType ().Name + "." + (c.methodName ?? top.GetType ().Name));
					c.done = true;
					return;
				}
				if (c.done)
					return;
				if (!more) {
					c.stack.Pop ();
					if (c.stack.Count == 0)
						c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					c.stack.Push (nested);
					continue;
				}
				c.waitFrame = Time.frameCount;
				c.waitFor = null;
				if (y is WaitForSeconds w) {
					c.waitKind = 1;
					c.waitUntil = Time.clock + w.seconds;
				} else if (y is WaitForEndOfFrame) {
					c.waitKind = 2;
					if (!inFrame)
						c.waitFrame++;
				} else if (y is Coroutine other && !other.done) {
					c.waitKind = 3;
					c.waitFor = other;
				} else {
					c.waitKind = 0;
				}
				return;
			}
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done)
					continue;
				if (c.owner.destroyed) {
					c.done = true;
					continue;
				}
				bool ready;
				if (endOfFrame)
					ready = c.waitKind == 2 && Time.frameCount >= c.waitFrame;
				else if (c.waitKind == 0)
					ready = Time.frameCount > c.waitFrame;
				else if (c.waitKind == 1)
					ready = Time.frameCount > c.waitFrame && Time.clock + 1e-5 >= c.waitUntil;
				else if (c.waitKind == 3)
					ready = c.waitFor.done;
				else
					ready = false;
				if (ready)
					Advance (c);
			}
			coroutines.RemoveAll (c => c.done);
		}
	}
}
