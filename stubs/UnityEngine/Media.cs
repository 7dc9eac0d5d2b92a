// Stand-in for the Unity engine's media and physics components (Animator, Animation, AudioSource, AudioClip,
// AudioListener, ParticleSystem, Renderer, SpriteRenderer, Material, Sprite, Texture, Camera, colliders,
// Rigidbody2D, Collision2D): plain state holders; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The Animator records what the scripts ask of it. stateName is set by the host (the state the engine's
	// animation would have reached); GetCurrentAnimatorStateInfo(layer).IsName(n) answers n == stateName.
	public class Animator : Behaviour
	{
		public string stateName = "";
		public List<string> triggers = new List<string>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public float speed = 1f;

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetFloat(string name, float value) { floats[name] = value; }

		// Back to the default state with default parameters; the recorded triggers are kept.
		public void Rebind()
		{
			stateName = "";
			floats.Clear();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(stateName); }
	}

	public struct AnimatorStateInfo
	{
		readonly string stateName;

		public AnimatorStateInfo(string stateName) { this.stateName = stateName; }

		public bool IsName(string name) { return name == stateName; }
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	// Legacy Animation: Play records the clip and mode and marks it playing until the host clears isPlaying.
	public class Animation : Behaviour
	{
		public bool isPlaying { get; set; }
		public string lastClip { get; private set; }
		public PlayMode lastMode { get; private set; }

		public bool Play(string animation, PlayMode mode)
		{
			lastClip = animation;
			lastMode = mode;
			isPlaying = true;
			return true;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public float pitch { get; set; } = 1f;
		public AudioClip lastOneShot { get; private set; }
		public double scheduledTime { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
		public void PlayScheduled(double time) { scheduledTime = time; isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause()
		{
			if (isPlaying) {
				isPlaying = false;
				isPaused = true;
			}
		}
		public void UnPause()
		{
			if (isPaused) {
				isPlaying = true;
				isPaused = false;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;

		// Each renderer has its own material, made on first use.
		public Material material
		{
			get {
				if ((object)mat == null)
					mat = new Material();
				return mat;
			}
			set { mat = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor { get; set; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class Rigidbody2D : Component
	{
	}

	// Contact data handed to OnCollisionEnter2D/OnCollisionExit2D: the other object.
	public class Collision2D
	{
		public GameObject gameObject { get; set; }

		public Collision2D(GameObject gameObject = null) { this.gameObject = gameObject; }
	}
}
