using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Relaunch(online);
	}

	public static void Relaunch(bool online = true)
	{
		Engine.Reset();
		ResetStatics(typeof(Global).Assembly);
		Social.Reset();
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Host.Start();
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		return string.Join("\n", commands.Select(Host.Execute).Where(s => !string.IsNullOrEmpty(s)));
	}

	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			type.TypeInitializer?.Invoke(null, null);
		}
	}
}
