/*
 * Plays all game audio through one instance that Awake creates and registers. That instance gets
 * three AudioSources of its own: looping music, looping nitrogen and a source for one-shot
 * effects. Every static method does nothing until Awake has run, and sounds start only while
 * Config.isPlaySound is on. SlowStop puts a playing source on a fade list that Update turns down
 * over one second, then stops it and restores full volume. Play takes a source off that list, so
 * starting a sound again cancels its fade.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏声音，只在Config.isPlaySound打开时播放
/// </summary>
public class GameSounds : MonoBehaviour
{
	public AudioClip backgroundMusic;
	public AudioClip nitrogen;
	public AudioClip selectBtn;
	public AudioClip backBtn;
	public AudioClip selectRoad;

	/// <summary>
	/// 渐停所用的秒数
	/// </summary>
	const float slowStopTime = 1f;
	/// <summary>
	/// Set by Awake, so the static methods drive whichever GameSounds woke last.
	/// </summary>
	static GameSounds instance;
	AudioSource musicSource;
	AudioSource nitrogenSource;
	AudioSource effectSource;
	List<AudioSource> stoppingSources = new List<AudioSource>();

	void Awake()
	{
		instance = this;
		musicSource = AddSource(backgroundMusic, true);
		nitrogenSource = AddSource(nitrogen, true);
		effectSource = AddSource(null, false);
	}

	AudioSource AddSource(AudioClip clip, bool loop)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		return source;
	}

	void Update()
	{
		// A copy is iterated because finished sources are removed from the list inside the loop.
		foreach (AudioSource source in stoppingSources.ToArray())
		{
			// Volume drops by deltaTime / 1 s each frame; at 60 frames a second that is about
			// 0.0167 a frame, reaching 0 after about 60 frames.
			source.volume -= Time.deltaTime / slowStopTime;
			if (source.volume <= 0f)
			{
				source.Stop();
				// Full volume is restored after stopping so the next Play starts loud.
				source.volume = 1f;
				stoppingSources.Remove(source);
			}
		}
	}

	static void Play(AudioSource source)
	{
		if (instance == null || !Config.isPlaySound)
			return;
		instance.stoppingSources.Remove(source);
		source.volume = 1f;
		// A source that is already playing is not restarted; cancelling a fade only restores its
		// volume.
		if (!source.isPlaying)
			source.Play();
	}

	static void PlayOneShot(AudioClip clip)
	{
		if (instance != null && Config.isPlaySound)
			instance.effectSource.PlayOneShot(clip);
	}

	static void SlowStop(AudioSource source)
	{
		if (instance != null && source != null && source.isPlaying && !instance.stoppingSources.Contains(source))
			instance.stoppingSources.Add(source);
	}

	public static void PlayBackgroundMusic()
	{
		if (instance != null)
			Play(instance.musicSource);
	}

	public static void PlaySelectBtn()
	{
		if (instance != null)
			PlayOneShot(instance.selectBtn);
	}

	public static void PlayBackBtn()
	{
		if (instance != null)
			PlayOneShot(instance.backBtn);
	}

	public static void PlaySelectRoad()
	{
		if (instance != null)
			PlayOneShot(instance.selectRoad);
	}

	public static void PlayNitrogen()
	{
		if (instance != null)
			Play(instance.nitrogenSource);
	}

	public static void StopNitrogen()
	{
		if (instance != null)
			instance.nitrogenSource.Stop();
	}

	public static void SlowStopBackMusic()
	{
		if (instance != null)
			SlowStop(instance.musicSource);
	}

	/// <summary>
	/// 比赛中的音乐与背景音乐同一个音源
	/// </summary>
	public static void SlowStopGameMusic()
	{
		SlowStopBackMusic();
	}

	/// <summary>
	/// 引擎声在玩家摩托车上
	/// </summary>
	public static void SlowStopEngine()
	{
		// The engine sound sits on the player's bike, not on this object, yet Update still fades
		// it once SlowStop lists it; a missing AudioSource is ignored by SlowStop.
		if (GameDeployment.playerMoto != null)
			SlowStop(GameDeployment.playerMoto.GetComponent<AudioSource>());
	}

	public static void StopAllSounds()
	{
		if (instance == null)
			return;
		// Clearing the list leaves a fading source at its lowered volume until Play sets it back
		// to 1.
		instance.stoppingSources.Clear();
		instance.musicSource.Stop();
		instance.nitrogenSource.Stop();
	}
}
