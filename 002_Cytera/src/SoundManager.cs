/*
 * Plays sound effects and background music through AudioSources added to this object. Effects
 * borrow one of ten pooled sources, and a coroutine returns the source once the clip's length has
 * elapsed. Music uses one dedicated source plus a deque of pending tracks: muting, pausing or a
 * stinger push the current track to the front, and DequeueMusic later plays the front entry.
 * Volumes come from PlayerPrefs at Start and from volume and headphone events, and Awake registers
 * the instance in GameManager.SoundManager.
 */
using System.Collections;
using System.Collections.Generic;				// linkedlist
using Cytera.Core;
using UnityEngine;
using Nito.Collections;

public class SoundManager : MonoBehaviour
{
	private const int MAX_AUDIO_SOURCES = 10;
	
	private bool _paused = false;
	private bool _stinger = false;
	private int _musicPlayId = 0;
	private AudioSource _musicAudioSource = null;
	/// <summary>
	/// Idle effect sources; a source stays out of this list while its clip plays, so at most ten
	/// effects overlap.
	/// </summary>
	private readonly LinkedList<AudioSource> _sourcePool = new LinkedList<AudioSource>();

	private float _musicVolume = 0.5f;
	private float _sfxVolume = 0.5f;
	
	/// <summary>
	/// Tracks waiting to play: QueueMusic appends at the back, while interrupted or deferred tracks
	/// go to the front and so play next.
	/// </summary>
	private readonly Deque<MusicQueueEntry> _musicQueue = new Deque<MusicQueueEntry>();
	private readonly List<string> _worldMusic = new List<string>();
	
	public SoundManager() {}
	
	private void Awake()
	{
		GameManager.SoundManager = this;
	}
	
	private void Start()
	{
		_musicAudioSource = gameObject.AddComponent<AudioSource>();
		for (int i = 0; i < MAX_AUDIO_SOURCES; ++i)
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			_sourcePool.AddLast(source);
		}

		GameManager.EventManager.AddListener<PlayAudioClipMapEvent>(PlayAudioClipMap);
		GameManager.EventManager.AddListener<PlaySoundEvent>(PlaySound);
		GameManager.EventManager.AddListener<HeadphonesEvent>(HandleHeadphonesEvent);
		GameManager.EventManager.AddListener<SoundVolumeChangeEvent>(HandleSoundVolumeChangeEvent);
		GameManager.EventManager.AddListener<MusicVolumeChangeEvent>(HandleMusicVolumeChangeEvent);

		if (PlayerPrefs.HasKey("PLAYER_SETTINGS_SOUND_VOLUME"))
			SetSfxVolume(PlayerPrefs.GetFloat("PLAYER_SETTINGS_SOUND_VOLUME"));

		if (PlayerPrefs.HasKey("PLAYER_SETTINGS_MUSIC_VOLUME"))
			SetMusicVolume(PlayerPrefs.GetFloat("PLAYER_SETTINGS_MUSIC_VOLUME"));
	}
	
	private void OnDestroy()
	{
		if (GameManager.EventManager)
		{
			GameManager.DetachListener<PlayAudioClipMapEvent>(PlayAudioClipMap);
			GameManager.DetachListener<PlaySoundEvent>(PlaySound);
			GameManager.DetachListener<HeadphonesEvent>(HandleHeadphonesEvent);

			GameManager.DetachListener<SoundVolumeChangeEvent>(HandleSoundVolumeChangeEvent);
			GameManager.DetachListener<MusicVolumeChangeEvent>(HandleMusicVolumeChangeEvent);
		}
	}

	public bool HandleSoundVolumeChangeEvent(SoundVolumeChangeEvent evt)
	{
		GameLog.Log("HandleSoundVolumeChangeEvent:" + evt.sfxVolume, "SOUND");
		SetSfxVolume(evt.sfxVolume);
		return false;
	}

	public bool HandleMusicVolumeChangeEvent(MusicVolumeChangeEvent evt)
	{
		GameLog.Log("HandleMusicVolumeChangeEvent:" + evt.musicVolume, "SOUND");
		SetMusicVolume(evt.musicVolume);
		return false;
	}
	
	public bool HandleHeadphonesEvent(HeadphonesEvent evt)
	{
		GameLog.Log("HandleHeadphonesEvent:" + evt.connected, "SOUND");

		// Only a disconnect acts: both volumes drop to 0, which also queues the current track;
		// reconnecting restores nothing here.
		if (!evt.connected)
		{
			SetSfxVolume(0.0f);
			SetMusicVolume(0.0f);
		}

		return false;
    }

    public bool PlayAudioClipMap(PlayAudioClipMapEvent evt)
    {
    	if (evt.clipMap == null)
    	{
    		GameLog.Log("Received a null AudioClipMap", "SOUND");
    		return false;
    	}
		AudioClip clip = evt.clipMap.GetRandomClip();
		if (clip != null)
		{
	        PlayAudioClip(clip);
		}
        return false;
    }

	public bool PlaySound(PlaySoundEvent evt)
	{
		PlayAudioClip(evt.clip, evt.volume);
		return false;
	}
	
	private void PlayAudioClip(AudioClip clip, float volume = 1.0f)
	{
		if (_paused)
		{
			// pause all non-music sounds
			return;
		}
		
		if (clip != null)
        {
        	// When the pool is exhausted, the sound is logged and dropped rather than waiting.
        	if (_sourcePool.Count > 0)
	        {
				AudioSource source = _sourcePool.First.Value;
				// Final volume is the effects volume times the per-call factor, e.g. 0.5 × 0.8 =
				// 0.4.
				source.volume = _sfxVolume * volume;
				_sourcePool.RemoveFirst();
				ServiceLocator.GetService<ICoroutineService>().ProcessWork(SourcePlayClip(source, clip));
			}
        	else
        	{
        		GameLog.LogAlways("Attempted to play a sound, but there was no available AudioSource");
        	}
        }
        else
        {
        	GameLog.LogAlways("Tried to play a null AudioClip.");
        }
	}
	
	private void SetMusicVolume(float newVolume)
	{
		GameLog.Log("SetMusicVolume:" + newVolume, "SOUND");
		float oldVolume = _musicVolume;
		_musicVolume = newVolume;

		// Dropping to zero stops the track and keeps it at the queue front; rising from zero
		// dequeues it again, so 0.5 → 0 → 0.3 replays the same track from its start.
		if (oldVolume > 0 && newVolume <= 0) 
		{
			PauseMusic();
		} 
		else if (_musicAudioSource != null) 
		{
			_musicAudioSource.volume = newVolume;

			if (oldVolume <= 0) {
				DequeueMusic();
			}
		}
	}
	
	private void SetSfxVolume(float newVolume)
	{
		_sfxVolume = newVolume;
	}

	public float GetMusicVolume()
	{
		return _musicVolume;
	}

	public float GetSfxVolume()
	{
		return _sfxVolume;
	}

	private IEnumerator SourcePlayClip(AudioSource source, AudioClip clip)
	{
		source.clip = clip;
		source.Play();
		
		// WaitForSeconds follows scaled time, so a changed Time.timeScale shifts when the source
		// returns to the pool.
		yield return new WaitForSeconds(clip.length);
		
		source.clip = null;
		
		_sourcePool.AddLast(source);
	}
	
	public static AudioClip GetAudioClip(string clipName)
	{
		return (AudioClip) Resources.Load(clipName, typeof(AudioClip));
	}

	public void PlayMusic(string clipName, bool loop = true)
	{
		GameLog.Log("PlayMusic:" + clipName + " _paused:" + _paused + " loop:" + loop, "SOUND");
				
		if (_paused)
		{
			return;
		}
		
		// While muted, nothing plays: the queue is cleared and only this latest request is kept at
		// its front for when the volume returns.
		if (_musicVolume <= 0)
		{
			ClearMusicBackQueue();
			PushMusic(clipName, loop);
		}
		else if ((null == _musicAudioSource.clip) || (clipName != _musicAudioSource.clip.name))
		{
			_musicAudioSource.clip = GetAudioClip(clipName);
			_musicAudioSource.loop = loop;
			// Bumping the play id lets a pending one-shot coroutine tell that it has been
			// superseded.
			++_musicPlayId;
			
			if (loop)
			{
				_musicAudioSource.Play();
			}
			else
			{
				StartCoroutine(PlayMusicOneShot());
			}
		}
	}
	
	public bool IsMusicPlaying()
	{
		if(_musicAudioSource != null)
		{
			return _musicAudioSource.isPlaying;
		}
		return false;
	}
	
	private IEnumerator PlayMusicOneShot()
	{
		GameLog.Log("PlayMusicOneShot", "SOUND");
		int playId = _musicPlayId;
		// If the clip failed to load there is no wait, and the queue advances at once.
		if (null != _musicAudioSource.clip)
		{
			_musicAudioSource.Play();
			yield return new WaitForSeconds(_musicAudioSource.clip.length);
		}

		GameLog.Log("PlayMusicOneShot yield", "SOUND");
		// For example, a stinger starts with id 5, then another track raises the id to 6; the
		// stinger's coroutine wakes, sees 6 and exits without dequeuing.
		if (playId != _musicPlayId)
		{
			yield break;
		}
		DequeueMusic();
	}
	
	public void QueueMusic(string clipName_, bool loop_ = true)
	{
		GameLog.Log("QueueMusic:" + clipName_, "SOUND");
		MusicQueueEntry music = new MusicQueueEntry();
		music.clipName = clipName_;
		music.loop = loop_;
		_musicQueue.AddToBack(music);
	}

	public void ClearMusicBackQueue()
	{
		_musicQueue.Clear();
	}
	
	private void DequeueMusic()
	{
		GameLog.Log("DequeueMusic", "SOUND");
		_stinger = false;
		if (_musicQueue.Count > 0)
		{
			MusicQueueEntry music = _musicQueue.RemoveFromFront();
			PlayMusic(music.clipName, music.loop);
		}
	}
	
	private void PushMusic(string clipName_, bool loop_ = true)
	{
		GameLog.Log("PushMusic:" + clipName_, "SOUND");
		if (!_stinger)
		{
			MusicQueueEntry music = new MusicQueueEntry();
			music.clipName = clipName_;
			music.loop = loop_;
			_musicQueue.AddToFront(music);
		}
		_stinger = false;
	}
	
	private void PauseMusic()
	{
		GameLog.Log("PauseMusic:", "SOUND");
		if (null != _musicAudioSource.clip)
		{
			_musicAudioSource.Stop();
			PushMusic(_musicAudioSource.clip.name, _musicAudioSource.loop);
			_musicAudioSource.clip = null;
		}
	}
	
	public void StopMusic()
	{
		GameLog.Log("StopMusic:", "SOUND");
		if (null != _musicAudioSource.clip)
		{
			_musicAudioSource.clip = null;
			_musicAudioSource.Stop();
		}
	}
	
	public void PlayStinger(string stinger)
	{
		GameLog.Log("PlayStinger:" + stinger, "SOUND");
		if (_paused)
		{
			return;
		}
		
		// The interrupted track goes to the queue front and replays from its start when the
		// non-looping stinger ends.
		PauseMusic();
		PlayMusic(stinger, false);
	}
	
	public void Pause()
	{
		GameLog.Log("Pause sound", "SOUND");
		_paused = true;
		// While paused, effects and new music requests are dropped; Resume plays the track saved
		// here.
		PauseMusic();
	}
	
	public void Resume()
	{
		GameLog.Log("Resume sound", "SOUND");
		_paused = false;
		
		DequeueMusic();
	}
	
	public void AddWorldMusic(string clipName)
	{
		if (!_worldMusic.Contains(clipName))
		{
			_worldMusic.Add(clipName);
		}
	}
	
	public string GetRandomWorldMusic()
	{
		if(_worldMusic.Count == 0)
		{
			// Fallback clip name used when no world music has been added.
			return "StarDestroyerMusic";
		}
		int randomIndex = GameConstants.RANDOM.Next(_worldMusic.Count);
		return _worldMusic[randomIndex];
	}
}

/// <summary>
/// One pending music request held in the queue.
/// </summary>
public class MusicQueueEntry
{
	public string clipName;
	public bool loop;
}
