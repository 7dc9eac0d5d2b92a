using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh install or as a relaunch of the same install:
/// the game's static state goes back to how a new process has it, the engine stand-in is reset
/// and the host loads the first scene.
/// </summary>
public static class Launch
{
	public static string dataDir;

	public static void Fresh(bool online = true)
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		com.shephertz.app42.paas.sdk.csharp.game.ScoreBoardService.ClearAll();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Relaunch(online);
	}

	public static void Relaunch(bool online = true)
	{
		Engine.Reset();
		ResetStatics(typeof(Global).Assembly.GetTypes());
		// The SDK stand-ins' process state (sign-in, billing, analytics) goes with the process; the
		// engine resets its own, and the App42 boards are the back end's, kept until a fresh install.
		ResetStatics(typeof(Engine).Assembly.GetTypes().Where(t => t.Namespace != null && !t.Namespace.StartsWith("UnityEngine") && !t.Namespace.StartsWith("com.shephertz")));
		Social.Reset();
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Host.Start();
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		return string.Join("\n", commands.Select(Host.Execute).Where(s => !string.IsNullOrEmpty(s)));
	}

	/// <summary>Runs host commands and returns what the game logged meanwhile.</summary>
	public static string Logged(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Do(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

	/// <summary>
	/// Puts every static field of the given types back to the value it had when the type was first
	/// initialised in this process; arrays and collections are copied so runs don't share them.
	/// </summary>
	static void ResetStatics(IEnumerable<Type> types)
	{
		foreach (Type type in types.Where(t => !t.IsGenericTypeDefinition))
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral || field.IsInitOnly)
				{
					continue;
				}
				if (!initialStatics.TryGetValue(field, out object initial))
				{
					initialStatics[field] = initial = Copy(field.GetValue(null));
				}
				field.SetValue(null, Copy(initial));
			}
		}
	}

	static object Copy(object value)
	{
		if (value is Array array)
		{
			return array.Clone();
		}
		if (value is ICollection && value.GetType().IsGenericType)
		{
			return Activator.CreateInstance(value.GetType(), value);
		}
		return value;
	}
}
