using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoundFX
{
	public AudioClip clip;
	public float volume = 1;	
}

public class SoundManger : MonoBehaviour {
  public bool mute;
	// references
	public AudioClip music, menuMusic;
	public AudioSource musicSource, soundSource;
  private string musicName;
	public SoundFX 
     die1, 		//Enemy die
     die2, 		 //Enemy die
     die3, 		 //Enemy die
     dogDie,	 //Dog die
     alarm,		//Alaram
		
     menuClick,		 //Clikc menu
     wrongClick,		//Wrong click
     bagToBase,		//Bag return to base
     oneshot, 			//Enemy 2 shot
     levelup, 			//Levelup
     leveling,		 //Levelup
     extrashot, 		//Extrashot	
     enemy2Shot,
     enemyKnifeHit,		
     playerDie,
     playerDamage,
     boxCrash, 		//Box crash
     boxHit, 		//Box after door hit
     moneybag,		//Player get money
     explosion;
	
	private static SoundManger _instance;
	
	private bool stoped;
	public float fxVolume = 1.0f;
	public float musicVolume = 1.0f;
  float _musicVolume = 1.0f;
  float _fxVolume = 1.0f;

  // reference to the singleton Instance so we can call it's method        
	
	public static SoundManger instance
	{
		get{
			if(_instance!=null)
			return _instance;
			GameObject go = GameObject.Find("Game");
	if(go==null)
			return null;
			Game game = go.GetComponent<Game>();
			
			Instantiate(game.soundManager);
			return _instance;	
		}
	}
	
	/// <summary>
	/// The inspector volumes are saved as base levels for the later Set*Volume scaling, before any
	/// duplicate is destroyed.
	/// </summary>
	void Awake(){
    _musicVolume = musicVolume;
    _fxVolume = fxVolume;

		if(_instance!=null)
		{
			enabled = false;
			
			Destroy(this.gameObject);
			return;
		}

    _instance = this;
    DontDestroyOnLoad(this);	
	}

  /// <summary>
  /// Playing the clip that is already playing does nothing. Otherwise the new clip fades in from
  /// silence over 1.5 s.
  /// </summary>
  public void PlayMusic(AudioClip music)
  {
    if (music != null && musicName != music.name)
    {
      // Stops any running fade so two fades never fight over the volume.
      StopAllCoroutines();
      stoped = false;
			musicName = music.name;
			musicSource.clip = music;			
			musicSource.Stop();
			musicSource.volume = 0.0f;
			musicSource.Play();
			
			StartCoroutine(FadeAudio(1.5f, 0.0f, musicVolume));					
		}
  }
	
	public void StopMusic()
	{
    StopAllCoroutines();
		// If the music is already stopped, it returns without fading again.
		if (stoped) return;
		musicName = string.Empty;
		StartCoroutine(FadeAudio(1.5f,musicSource.volume, 0.0f, true));			
	}
  
  public void PauseMusic(bool pause)
  {
    if (pause) musicSource.Pause();
    else musicSource.Play();
  }
	
	public void PlayFX(AudioClip audioClip, float volumeScale = 1.0f)
	{		
		soundSource.PlayOneShot(audioClip, volumeScale * fxVolume);
	}

  public void PlayFX(SoundFX audioClip)
  {
    if (audioClip == null) return;
    soundSource.PlayOneShot(audioClip.clip, audioClip.volume * fxVolume);
  }
	
	public void StopFX()
	{
		soundSource.Stop();
	}
	
	//then anywhere in the script you can call this function to set sound volume
	public void SetSoundVolume(float vol)
	{
		// vol is a 0..1 factor applied to the starting inspector value; for example, 0.5 × 0.8
		// gives 0.4.
		fxVolume = vol * _fxVolume;
	}
	
	//then anywhere in the script you can call this function to set music volume
	public void SetMusicVolume(float vol)
	{
		musicVolume = vol * _musicVolume;
    musicSource.volume = musicVolume;
	}

	//Here is the special Coroutine that will adjust audio volume over a specified duration.
	IEnumerator FadeAudio(float timer, float start, float end, bool stop=false)
	{
		yield return new WaitForEndOfFrame();
		float t = 0.0f;
		var step = 1.0f/timer;
		
		while (t < 1.0f)
		{
			t += Time.deltaTime * step;		
			musicSource.volume = Mathf.Lerp(start, end, t);
			yield return new WaitForEndOfFrame();
		}
		
		musicSource.volume = end;
    if (stop) StopIt();
	}

  private void StopIt()
  {
    stoped = true;

    musicSource.Stop();
  }
}
