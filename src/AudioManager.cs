using UnityEngine;

/// <summary>
/// Persistent singleton holding one music source and one effects source for all scenes.
/// </summary>
public class AudioManager : MonoBehaviour {

	public static AudioManager instance = null;						//Allows other scripts to call functions from AudioManager.             
	public AudioSource musicSource;					//Drag a reference to the audio source component here in the inspector
	public AudioSource sfxSource;
	
	void Awake ()
	{
		//Check if there is already an instance of AudioManager
		if (instance == null) {
			//if not, set it to this.
			instance = this;
		} else if (instance != this) {
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a AudioManager.
			Destroy (gameObject);
		}
		
		//Set AudioManager to DontDestroyOnLoad so that it won't be destroyed when reloading our scene.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The start offset is applied after the clip is assigned, because setting the clip resets the
	/// playback time.
	/// </summary>
	public void PlayMusic (AudioClip clip, float startTime, bool loop)
	{
		musicSource.clip = clip;
		musicSource.loop = loop;
		musicSource.time = startTime;
        musicSource.Play();
	}

	public void StopMusic()
	{
		musicSource.Stop();
		// The clip is cleared so that IsPlayingMusic reports false after a stop.
		musicSource.clip = null;
	}

	public void PauseMusic()
	{
        musicSource.Pause();
	}

	public void ResumeMusic()
	{
        musicSource.Play();
	}

	public void SetMusicVolume(float volume)
	{
		musicSource.volume = volume;
	}

	public float GetMusicVolume()
	{
		return musicSource.volume;
	}

	/// <summary>
	/// Matches by clip name only, so two clips with the same name count as the same music.
	/// </summary>
	public bool IsPlayingMusic (string audioName)
	{
        if (musicSource.clip != null && musicSource.clip.name == audioName)
            return true;
		
		return false;
	}

	/// <summary>
	/// Replaces whatever clip the effects source holds, cutting off the current effect.
	/// </summary>
	public void PlaySingle(AudioClip clip)
	{
		sfxSource.clip = clip;
		sfxSource.Play ();
	}

	/// <summary>
	/// One-shots overlap on the effects source without changing its assigned clip.
	/// </summary>
	public void PlayOneShot (AudioClip clip)
	{
		sfxSource.PlayOneShot (clip);
	}

	public void PausePlayOneShot ()
	{
		sfxSource.Pause ();
	}

	public void StopPlayOneShot ()
	{
		sfxSource.Stop();
	}

	public void ResumePlayOneShot ()
	{
		sfxSource.UnPause ();
	}	
	
	public void PlayRandomSfx(AudioClip[] clips)
	{
		// The integer Random.Range excludes its upper bound, so every index is valid; an empty
		// array throws.
		int randomIndex = Random.Range(0, clips.Length);
		sfxSource.PlayOneShot(clips[randomIndex]);

	}
}
