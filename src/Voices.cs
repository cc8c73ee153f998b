/*
 * Plays a random clip from one of several clip arrays through this object's AudioSource, at
 * SoundManger's effect volume, or at full volume when there is no SoundManger. PlayKills waits
 * until the previous kill clip's length has passed, so kill voices don't overlap each other.
 */
using UnityEngine;

public class Voices : MonoBehaviour
{
	public static Voices instance;
	
	public AudioClip[] killbigman;
	public AudioClip[] killenemy;
	public AudioClip[] levelComplete;
	public AudioClip[] waveinc;
	public AudioClip[] zDie;
	public AudioClip[] zDieBig;
	public AudioClip[] zFight;
	public AudioClip[] zWalk;
	
	private AudioSource source;
	private float killsEndTime;
	
	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
	}
	
	public static void PlayRandom(AudioClip[] clips)
	{
		if(instance == null)
			return;
		instance.Play(clips);
	}
	
	/// <summary>
	/// A kill voice is skipped while the previous one is still speaking.
	/// </summary>
	public static void PlayKills(AudioClip[] clips)
	{
		if(instance == null || Time.time < instance.killsEndTime)
			return;
		AudioClip clip = instance.Play(clips);
		if(clip != null)
		{
			// A 1.5 s clip started at time 10 blocks kill voices until 11.5; a skipped or null
			// clip leaves the end time unchanged.
			instance.killsEndTime = Time.time + clip.length;
		}
	}
	
	AudioClip Play(AudioClip[] clips)
	{
		if(clips == null || clips.Length == 0 || source == null)
			return null;
		AudioClip clip = clips[Random.Range(0, clips.Length)];
		if(clip == null)
			return null;
		float volume = SoundManger.instance != null ? SoundManger.instance.fxVolume : 1f;
		source.PlayOneShot(clip, volume);
		return clip;
	}
}
