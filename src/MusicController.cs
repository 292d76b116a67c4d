/*
 * On Start, plays this scene's clip unless none is set or a clip with the same name is already
 * playing, so a running track is not restarted.
 */
using UnityEngine;

public class MusicController : MonoBehaviour 
{
	public AudioClip sceneMusicClip;
	public bool loopMusic;
	public float hackPlayMusicSeconds;
	// Use this for initialization
	void Start () 
	{
		if(sceneMusicClip == null || AudioManager.instance.IsPlayingMusic(sceneMusicClip.name))
        {
            return;
        }

        PlaySceneMusic();
	}
	
	void PlaySceneMusic()
	{
        if(hackPlayMusicSeconds == 0)
        {
            AudioManager.instance.PlayMusic(sceneMusicClip, 0, loopMusic);
        }
        else
        {
            // Passes PlayMusic the distance from the stage start delay as its second argument; for
            // example, 5 with timeToStartStage 3 gives 2.
            AudioManager.instance.PlayMusic(sceneMusicClip, Mathf.Abs(hackPlayMusicSeconds - MatchController.instance.timeToStartStage), loopMusic);
        }
	}
}
