// Stand-in for the phone's Java side (AndroidJavaObject/AndroidJavaClass): each call is recorded in Calls,
// printed on one line and answered by a plug-in stand-in's handler, else by a value the host set, else by the
// type's default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public class JavaCall
		{
			public string className;
			public string method;
			public object[] args;

			public override string ToString ()
			{
				return className + "." + method + "(" + string.Join (", ", args) + ")";
			}
		}

		/// <summary>Every Call/CallStatic/GetStatic, in order.</summary>
		public static readonly List<JavaCall> Calls = new List<JavaCall> ();
		/// <summary>Plug-in stand-ins, keyed "className.method"; asked first.</summary>
		public static readonly Dictionary<string, Func<object[], object>> Handlers = new Dictionary<string, Func<object[], object>> ();
		/// <summary>Answers set by the host or tests, keyed "className.method".</summary>
		public static readonly Dictionary<string, object> Returns = new Dictionary<string, object> ();

		public readonly string className;

		public AndroidJavaObject (string className, params object[] args)
		{
			this.className = className;
		}

		object Answer (string method, object[] args)
		{
			args = args ?? new object[0];
			JavaCall call = new JavaCall { className = className, method = method, args = args };
			Calls.Add (call);
			Console.WriteLine ("[Java] " + call);
			string key = className + "." + method;
			if (Handlers.TryGetValue (key, out Func<object[], object> handler))
				return handler (args);
			return Returns.TryGetValue (key, out object value) ? value : null;
		}

		static T As<T> (object value)
		{
			if (value is T t)
				return t;
			if (value == null)
				return default (T);
			try {
				return (T)Convert.ChangeType (value, typeof (T));
			} catch (Exception) {
				return default (T);
			}
		}

		public void Call (string methodName, params object[] args)
		{
			Answer (methodName, args);
		}

		public T Call<T> (string methodName, params object[] args)
		{
			return As<T> (Answer (methodName, args));
		}

		public void CallStatic (string methodName, params object[] args)
		{
			Answer (methodName, args);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			return As<T> (Answer (methodName, args));
		}

		public T GetStatic<T> (string fieldName)
		{
			object value = Answer (fieldName, null);
			if (value == null && typeof (T) == typeof (AndroidJavaObject))
				return (T)(object)new AndroidJavaObject (fieldName);
			return As<T> (value);
		}

		public void Dispose ()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className)
		{
		}
	}
}
