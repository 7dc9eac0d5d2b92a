// Stand-in for the Unity engine's Time: a simulated clock advanced only by Engine.Step (never the wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal static double clock, unscaledClock, levelLoadClock;
		static float dt, unscaledDt;
		static float scale = 1f;
		static int frames;

		public static float time { get { return (float)clock; } }
		public static float deltaTime { get { return dt; } }
		public static float unscaledTime { get { return (float)unscaledClock; } }
		public static float unscaledDeltaTime { get { return unscaledDt; } }
		/// <summary>
		/// Same value as unscaledTime here; Unity's reads real elapsed seconds, which also grow
		/// between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaledClock; } }
		public static float timeSinceLevelLoad { get { return (float)(clock - levelLoadClock); } }
		public static int frameCount { get { return frames; } }

		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance (double seconds)
		{
			frames++;
			unscaledDt = (float)seconds;
			unscaledClock += seconds;
			dt = (float)(seconds * scale);
			clock += seconds * scale;
		}

		internal static void LevelLoaded ()
		{
			levelLoadClock = clock;
		}

		internal static void ResetClock ()
		{
			clock = unscaledClock = levelLoadClock = 0;
			dt = unscaledDt = 0f;
			scale = 1f;
			frames = 0;
		}
	}
}
