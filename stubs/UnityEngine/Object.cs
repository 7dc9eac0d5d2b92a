// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform. Plain objects; the frame loop and the messages live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static void Destroy (Object obj)
		{
			Engine.DestroyLater (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.keepOnLoad = true;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Clone (original);
		}

		static bool Alive (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			bool la = Alive (a), lb = Alive (b);
			if (!la || !lb)
				return la == lb;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public override bool Equals (object other)
		{
			return other is Object o ? this == o : (other == null && !Alive (this));
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().Name + ")";
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool keepOnLoad;
		internal Transform tf;

		public string tag = "Untagged";

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			tf = new Transform ();
			tf.gameObject = this;
			components.Add (tf);
			Engine.Register (this);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = tf; t != null; t = t.parent)
					if (!t.gameObject.active)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			Engine.SetActive (this, value);
		}

		public bool CompareTag (string t)
		{
			return tag == t;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default (T);
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					list.Add (t);
			return list.ToArray ();
		}

		/// <summary>
		/// Inactive objects are searched too, unlike Unity, which by default returns a component
		/// only from an active object.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			if (found != null)
				return found;
			foreach (Transform child in tf.children) {
				found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			return Engine.AddComponent (this, type);
		}

		public void SendMessage (string methodName, object value = null)
		{
			Engine.SendMessage (this, methodName, value);
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in Engine.Objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform { get { return owner?.transform; } }

		public string tag {
			get { return owner?.tag; }
			set { owner.tag = value; }
		}

		public override string name {
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public bool CompareTag (string t)
		{
			return owner != null && owner.tag == t;
		}

		public T GetComponent<T> ()
		{
			return owner != null ? owner.GetComponent<T> () : default (T);
		}

		public Component GetComponent (Type type)
		{
			return owner?.GetComponent (type);
		}

		public T[] GetComponents<T> ()
		{
			return owner != null ? owner.GetComponents<T> () : new T[0];
		}

		public T GetComponentInChildren<T> ()
		{
			return owner != null ? owner.GetComponentInChildren<T> () : default (T);
		}

		public void SendMessage (string methodName, object value = null)
		{
			if (owner != null)
				Engine.SendMessage (owner, methodName, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { Engine.SetEnabled (this, value); }
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && owner != null && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableSent;

		public static void print (object message)
		{
			Debug.Log (message);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.AddInvoke (this, methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke (this, methodName, time, repeatRate);
		}

		public void CancelInvoke ()
		{
			Engine.CancelInvoke (this, null);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.CancelInvoke (this, methodName);
		}

		public bool IsInvoking (string methodName)
		{
			return Engine.IsInvoking (this, methodName);
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			return Engine.StartCoroutine (this, methodName, value);
		}

		public void StopCoroutine (string methodName)
		{
			Engine.StopCoroutines (this, c => c.methodName == methodName);
		}

		public void StopCoroutine (IEnumerator routine)
		{
			Engine.StopCoroutines (this, c => c.root == routine);
		}

		public void StopCoroutine (Coroutine routine)
		{
			Engine.StopCoroutines (this, c => c == routine);
		}

		public void StopAllCoroutines ()
		{
			Engine.StopCoroutines (this, c => true);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		public Quaternion localRotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));

		public Transform parent {
			get { return parentTf; }
			set { SetParent (value); }
		}

		/// <summary>
		/// localPosition is kept, so the world position moves with the new parent; Unity's
		/// SetParent and its parent setter keep the world position by default.
		/// </summary>
		public void SetParent (Transform p)
		{
			if (parentTf != null)
				parentTf.children.Remove (this);
			parentTf = p;
			if (p != null)
				p.children.Add (this);
		}

		public Vector3 position {
			// World position here adds the parent's position to localPosition and ignores the
			// parent's rotation and scale, which Unity also applies.
			get { return parentTf == null ? localPosition : parentTf.position + localPosition; }
			set { localPosition = parentTf == null ? value : value - parentTf.position; }
		}

		public Quaternion rotation {
			// Parent and local rotations are combined by adding Euler angles here, whereas Unity
			// multiplies the quaternions, so results differ in general.
			get { return parentTf == null ? localRotation : Quaternion.Euler (parentTf.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentTf == null ? value : Quaternion.Euler (value.eulerAngles - parentTf.rotation.eulerAngles); }
		}

		public Vector3 up {
			get { return rotation * new Vector3 (0f, 1f, 0f); }
		}

		public void Translate (Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		/// <summary>
		/// Only direct children with an exactly matching name are found, unlike Unity, which also
		/// accepts slash-separated paths to deeper descendants.
		/// </summary>
		public Transform Find (string n)
		{
			foreach (Transform c in children)
				if (c.name == n)
					return c;
			return null;
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
