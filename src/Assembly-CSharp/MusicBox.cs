/*
 * Plays background music from two pools, meta-game and gameplay, each loading clips from Resources
 * by path in a shuffled order without repeats. Start runs only if both pools have tracks. It hooks
 * GamePlayManager events, plays a first meta-game clip and preloads the next clip of each pool. On
 * each switch between meta-game and gameplay, the handler stops this component's coroutines,
 * unloads the pool being left, plays the clip already preloaded for the pool being entered, and
 * starts preloading the next clip of the pool that was left. Static helpers play click and sell
 * sounds through the instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class MusicBox : MonoBehaviour
{
	public static MusicBox instance;

	[Serializable]
	public class GroupsTracks
	{
		/// <summary>
		/// Indices into tracks not yet picked in the current round; when it empties,
		/// LoadNextTrackAsync refills it with 0 to Length-1, so every track plays once before any
		/// repeats.
		/// </summary>
		public List<int> listNotPlayedTracks;
		public AudioObject[] tracks;
		AudioObject nextTrack;
		public void Init()
		{
			ResetListPlayedTracks();
		}

		void ResetListPlayedTracks()
		{
			listNotPlayedTracks = Enumerable.Range(0, tracks.Length).ToList();
		}

		public AudioClip GetLoadedTrack()
		{
			// Valid only after LoadNextTrackAsync has assigned nextTrack; the clip stays null
			// until that load completes.
			return nextTrack.Clip;
		}

		public IEnumerator LoadNextTrackAsync(MonoBehaviour mainScript)
		{
			if (listNotPlayedTracks.Count == 0)
			{
				ResetListPlayedTracks();
			}
			// Example: with four tracks and [0,2,3] left, randomIndex 1 picks track 2 and the list
			// becomes [0,3].
			int randomIndex = UnityEngine.Random.Range(0, listNotPlayedTracks.Count);
			int indexTargetTrack = listNotPlayedTracks[randomIndex];

			listNotPlayedTracks.Remove(indexTargetTrack);
			nextTrack = tracks[indexTargetTrack];
			yield return mainScript.StartCoroutine(nextTrack.LoadAsync());
		}

		public void UnloadAsset()
		{
			nextTrack.UnloadAsset();
		}
	}
	[Serializable]
	public class AudioObject
	{
		public string pathToFile;
		public AudioClip clip;

		public AudioClip Clip
		{
			get
			{
				return clip;
			}
		}
		public IEnumerator LoadAsync()
		{
			ResourceRequest request = Resources.LoadAsync<AudioClip>(pathToFile);
			yield return request;
			clip = request.asset as AudioClip;
		}

		public void UnloadAsset()
		{
			Resources.UnloadAsset(clip);
		}
	}

	public GroupsTracks gamePlayMusic;
	public GroupsTracks metaGameMusic;

	public AudioSource audioPlayer;

	[SerializeField] private AudioSource audioClick;
	[SerializeField] public AudioSource audioSell;

	private void Awake()
	{
		instance = this;
	}

	IEnumerator Start()
	{
		if (gamePlayMusic.tracks.Length > 0 && metaGameMusic.tracks.Length > 0)
		{
			audioPlayer = GetComponent<AudioSource>();

			gamePlayMusic.Init();
			metaGameMusic.Init();

			GamePlayManager.instance.OnEnterToMetaGame += OnEnterToMetaGame;
			GamePlayManager.instance.OnGameEnded += OnGameEnded;
			GamePlayManager.instance.OnGameStarting += OnGameStarted;

			yield return StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
			PlayClip(metaGameMusic.GetLoadedTrack());
			StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
			StartCoroutine(gamePlayMusic.LoadNextTrackAsync(this));
		}
	}

	void OnEnterToMetaGame()
	{
		instance.audioPlayer.UnPause();
		// Cancels any preload still running on this component before the pools are changed.
		StopAllCoroutines();
		gamePlayMusic.UnloadAsset();
		PlayNextMetaGameTrack();
		StartCoroutine(gamePlayMusic.LoadNextTrackAsync(this));
		instance.audioPlayer.UnPause();
	}
	void OnGameEnded()
	{

	}

	void OnGameStarted()
	{
		StopAllCoroutines();
		metaGameMusic.UnloadAsset();
		PlayNextGamePlayTrack();
		StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
	}

	void PlayClip(AudioClip clip)
	{
		// Skips restarting when the same clip is already assigned, so the current clip keeps
		// playing instead of starting over.
		if (clip == audioPlayer.clip)
		{
			return;
		}

		audioPlayer.clip = clip;
		audioPlayer.Play();
	}

	void PlayNextGamePlayTrack()
	{
		PlayClip(gamePlayMusic.GetLoadedTrack());
	}

	void PlayNextMetaGameTrack()
	{
		PlayClip(metaGameMusic.GetLoadedTrack());
	}

	IEnumerator OnTrackEnded()
	{
		if (GamePlayManager.instance.IsMetaGame)
		{
			metaGameMusic.UnloadAsset();
			yield return StartCoroutine(metaGameMusic.LoadNextTrackAsync(this));
			PlayNextMetaGameTrack();
		}
		else
		{
			gamePlayMusic.UnloadAsset();
			yield return StartCoroutine(gamePlayMusic.LoadNextTrackAsync(this));
			PlayNextGamePlayTrack();
		}
	}

	IEnumerator ProgramWaitEndTrack(float time)
	{
		yield return new WaitForSeconds(time);
		StartCoroutine(OnTrackEnded());
	}

    public static void PlaySoundClick()
    {
        instance.audioClick.Play();
    }

    public static void PlaySoundSell()
    {
        instance.audioSell.Play();
    }
}
