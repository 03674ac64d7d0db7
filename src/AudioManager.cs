using UnityEngine;

/// <summary>
/// Makes the game's sound sources.
/// </summary>
public class AudioManager
{
	public static readonly AudioManager Instance = new AudioManager();
	
	/// <summary>
	/// Puts a new AudioSource on the parent's child named "Audio", made when there is none.
	/// </summary>
	public AudioSource CreateSoundSource(Transform parent, AudioClip clip, float volume, float pitch, bool loop, bool playOnAwake)
	{
		Transform audio = parent.Find("Audio");
		if (audio == null)
		{
			audio = new GameObject("Audio").transform;
			audio.parent = parent;
		}
		AudioSource source = audio.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		return source;
	}
}
