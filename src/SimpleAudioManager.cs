/*
 * Scene-wide audio helper with one source for music and one for sound effects, reached through
 * ShareManager. Each call loads its clip by path from Resources.
 */
using UnityEngine;

public class SimpleAudioManager : MonoBehaviour
{
	public AudioSource musicSource;
	public AudioSource soundSource;

	private static SimpleAudioManager _manager = null;
	public static SimpleAudioManager ShareManager
	{
		get { return _manager; }
	}
	
	void Awake()
	{
		_manager = this;
	}
	
	void OnDestroy()
	{
		_manager = null;
	}
		
	public void SetVolumeMusic(float volume)
	{
		musicSource.volume = volume;
	}

	/// <summary>
	/// AudioSource volume runs from 0 to 1.
	/// </summary>
	public void SetVolumeSound(float volume)

	{
		soundSource.volume = volume;
	}
	
	public void PlayMusic(string path, bool isLoop = false)
	{
		// Setting a new clip replaces whatever music was playing.
		AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		musicSource.clip = clip;
		musicSource.loop = isLoop;
		musicSource.Play ();
	}
	
	public void StopMusic()
	{
		musicSource.Stop ();
	}

	public void PauseMusic()
	{
		if (musicSource.isPlaying) {
			musicSource.Pause ();
		}
	}

	public void ResumeMusic()
	{
		if (!musicSource.isPlaying) {
			musicSource.Play ();
		}
	}
	
	/// <summary>
	/// PlayOneShot layers the clip over sounds already playing on soundSource instead of replacing
	/// them.
	/// </summary>
	public void PlayOneShotSound(string path)
	{
		AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		soundSource.PlayOneShot (clip);
	}

}
