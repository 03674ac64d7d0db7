// Stand-in for Unity's engine (UnityEngine): animation, sound and particles, kept as state only, with no
// picture and no sound. Each one plays from the game time it started at, so it ends by itself.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once,
		Loop,
	}

	/// <summary>
	/// A blank clip: the stand-in has no curves, so its length is set rather than read from them.
	/// </summary>
	public class AnimationClip
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		private string playingClip;
		private float startTime;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		/// <summary>
		/// Starts the clip and stops the others; a clip that already plays goes on without rewinding.
		/// </summary>
		public bool Play(string animation)
		{
			if (!clips.ContainsKey(animation))
			{
				return false;
			}
			if (!IsPlaying(animation))
			{
				playingClip = animation;
				startTime = Time.time;
			}
			return true;
		}

		public bool IsPlaying(string name)
		{
			if (name == null || name != playingClip)
			{
				return false;
			}
			AnimationClip clip = clips[name];
			return clip.wrapMode == WrapMode.Loop || Time.time - startTime < clip.length;
		}

		public bool isPlaying { get { return IsPlaying(playingClip); } }

		public void Stop(string name)
		{
			if (name == playingClip)
			{
				playingClip = null;
			}
		}
	}

	public class AudioClip
	{
		public string name;
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		private bool played;
		private float startTime;

		private void Awake()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		public void Play()
		{
			played = clip != null;
			startTime = Time.time;
		}

		public void Stop()
		{
			played = false;
		}

		public bool isPlaying
		{
			get { return played && (loop || Time.time - startTime < clip.length); }
		}
	}

	public class ParticleSystem : Behaviour
	{
		public float duration = 5f;
		private bool played;
		private float startTime;

		public void Play()
		{
			played = true;
			startTime = Time.time;
		}

		public bool isStopped { get { return !played || Time.time - startTime >= duration; } }
	}
}
