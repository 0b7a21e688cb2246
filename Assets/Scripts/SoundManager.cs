using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
	public AudioClip[] sounds = new AudioClip[0];

	private AudioSource musicSource;
	private AudioSource loopedSource;

	void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		loopedSource = gameObject.AddComponent<AudioSource>();
	}

	AudioClip GetSound(string soundName)
	{
		foreach (AudioClip clip in sounds)
		{
			if (clip.name == soundName)
			{
				return clip;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays the clip once from the object; a name with no clip plays nothing.
	/// </summary>
	public void PlaySound(string soundName, GameObject target)
	{
		AudioClip clip = GetSound(soundName);
		if (clip != null)
		{
			AudioSource source = target.GetComponent<AudioSource>();
			if (source == null)
			{
				source = target.AddComponent<AudioSource>();
			}
			source.PlayOneShot(clip);
		}
	}

	public void PlayMusic(string soundName, float volume)
	{
		musicSource.clip = GetSound(soundName);
		musicSource.volume = volume;
		musicSource.Play();
	}

	public bool GetMusicState()
	{
		return musicSource.isPlaying;
	}

	public void StopMusic()
	{
		musicSource.Stop();
	}

	public void UpdateMusicPitch(float pitch)
	{
		musicSource.pitch = pitch;
	}

	public void StopLoopedSound()
	{
		loopedSource.Stop();
	}
}
