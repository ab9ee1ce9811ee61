/*
 * Plays background music, one-shot effects and looping effects through Unity AudioSources, loading
 * each clip by name from Resources under "Sound/". Two on/off switches are stored in PlayerPrefs
 * and read on each play call. Setting a switch saves it at once and starts or stops the music
 * source, or stops all effects. Looping effects draw from a fixed pool: a name already held by a
 * source is skipped, otherwise the first idle source takes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	private const string m_saveSoundBgm = "config_sound_bgm";
	private const string m_saveSoundEffect = "config_sound_effect";

	// BGM
	[SerializeField]
	private AudioSource m_bgmAudioSource	= null;

	// ShootOneSoundEffect
	[SerializeField]
	private AudioSource m_oneShotAudioSource = null;

	/// <summary>
	/// Pool for looping effects, filled in the inspector; its size caps how many loops sound at
	/// once, and an empty list makes loop calls do nothing.
	/// </summary>
	[SerializeField]
	private List<AudioSource> m_loopEffectAudioSourceList = new List<AudioSource>();

	// 이전 BGM Volume
	private float m_oldBgmVolume = 1.0f;
	/// <summary>
	/// Name from the latest PlayOneShot call, kept so IsPlayOneShot can compare against it.
	/// </summary>
	private string m_oldOneShotName = null;

	public void Awake()
	{
		// Created without its scene object (Instance), the manager has no sources; it then takes its own, still without clips.
		if (m_bgmAudioSource == null) m_bgmAudioSource = gameObject.AddComponent<AudioSource>();
		if (m_oneShotAudioSource == null) m_oneShotAudioSource = gameObject.AddComponent<AudioSource>();

		// Assigning each switch to itself re-saves the stored value and runs its side effects, so
		// the music is started or stopped at startup and, if effects are off, every effect source
		// is stopped.
		EnableBGM = EnableBGM;
		EnableEffect = EnableEffect;
	}

	public void PlayOneShot(string fileName = "button")
	{
		if(EnableEffect == false)
			return;

		m_oldOneShotName = fileName;
		AudioClip clip = Resources.Load("Sound/" + fileName) as AudioClip;
		m_oneShotAudioSource.PlayOneShot(clip);
	}

	public bool IsPlayOneShot(string fileName)
	{
		// True only if the source is playing and this name was the latest requested; once another
		// name is requested, an earlier clip still sounding no longer counts.
		if(	m_oneShotAudioSource.isPlaying == true && m_oldOneShotName == fileName)
		{
			return true;
		}
		return false;
	}

	public void PlayLoopEffect(string fileName)
	{
        if (EnableEffect == false)
            return;
        
        bool existActiveClip = false;
		// 이미 같은 사운드이면 스킵
		for (int i=0; i<m_loopEffectAudioSourceList.Count; ++i)
		{
			// A source keeps its clip after playback ends until StopLoopEffect or StopAllEffect
			// clears it, so a name counts as present until then.
			if(m_loopEffectAudioSourceList[i].clip != null && m_loopEffectAudioSourceList[i].clip.name == fileName)
			{
				existActiveClip = true;
				break;
			}
		}

		// 사용가능한 이펙트 플레이 오디오 소스에
		// 사용할 Clip 을 세팅하고
		// 재생
		if(existActiveClip == false)
		{
			for(int i=0; i<m_loopEffectAudioSourceList.Count; ++i)
			{
				// The first idle source wins, even one holding a different stopped clip, which is
				// replaced; when every source is playing the request is dropped.
				if(m_loopEffectAudioSourceList[i].isPlaying == false)
				{
					AudioClip clip = Resources.Load("Sound/" + fileName) as AudioClip;
					m_loopEffectAudioSourceList[i].clip = clip;
					m_loopEffectAudioSourceList[i].Play();
					break;
				}
			}
		}
	}

	public void StopLoopEffect(string fileName)
	{
		for (int i=0; i<m_loopEffectAudioSourceList.Count; ++i)
		{
			// Only the first source holding the name is stopped; clearing its clip lets a later
			// PlayLoopEffect use the name again.
			if(m_loopEffectAudioSourceList[i].clip != null && m_loopEffectAudioSourceList[i].clip.name == fileName)
			{
				m_loopEffectAudioSourceList[i].Stop();
				m_loopEffectAudioSourceList[i].clip = null;
				break;
			}
		}
	}

	/// <summary>
	/// Clears every loop source and stops the one-shot source; background music keeps playing.
	/// </summary>
	public void StopAllEffect()
	{
		for (int i=0; i<m_loopEffectAudioSourceList.Count; ++i)
		{
			m_loopEffectAudioSourceList[i].Stop();
			m_loopEffectAudioSourceList[i].clip = null;
		}
		m_oneShotAudioSource.Stop();
	}


	public void PlayBGM(string fileName)
	{
		// The clip is reloaded only when the name differs or none is set, so repeating the current
		// name keeps its clip and, with the check below, does not restart it.
		if( (m_bgmAudioSource.clip != null && m_bgmAudioSource.clip.name	!= fileName) ||
		    m_bgmAudioSource.clip == null
		)
		{
			AudioClip clip = Resources.Load("Sound/" + fileName) as AudioClip;
			m_bgmAudioSource.clip = clip;
		}

		if(EnableBGM && m_bgmAudioSource.isPlaying == false)
			m_bgmAudioSource.Play();
	}
	public void StopBGM()
	{
		m_bgmAudioSource.Stop();
	}

	public bool EnableBGM
	{
		get
		{
			// A missing key reads as 1, so both switches default to on; any stored value other
			// than 0 means on.
			int enableBgm = PlayerPrefs.GetInt(m_saveSoundBgm, 1);

			if(enableBgm == 0)
				return false;
			else
				return true;
		}
		set
		{
			if(value == false)
			{
				PlayerPrefs.SetInt(m_saveSoundBgm, 0);
				PlayerPrefs.Save();
			}
			else
			{
				PlayerPrefs.SetInt(m_saveSoundBgm, 1);
				PlayerPrefs.Save();
			}


			// Reads the saved value back and starts or stops the music right away, so turning BGM
			// on plays whatever clip is set.
			int enableBgm = PlayerPrefs.GetInt(m_saveSoundBgm, 1);
			if(enableBgm == 1)
			{
				m_bgmAudioSource.Play();
			}
			else
			{
				m_bgmAudioSource.Stop();
			}
		}
	}

	public bool EnableEffect
	{
		get
		{
			int enableSound = PlayerPrefs.GetInt(m_saveSoundEffect, 1);

			if(enableSound == 0)
				return false;
			else
				return true;
		}
		set
		{
			if(value == false)
			{
				// Turning effects off also stops and clears every effect; turning them on plays
				// nothing until effects are requested again.
				PlayerPrefs.SetInt(m_saveSoundEffect, 0);
				PlayerPrefs.Save();
				StopAllEffect();
			}
			else
			{
				PlayerPrefs.SetInt(m_saveSoundEffect, 1);
				PlayerPrefs.Save();
			}

		}
	}
	
	/// <summary>
	/// Calls should alternate: a second mute in a row saves the already-zero volume, so the next
	/// unmute restores 0.
	/// </summary>
	public void muteBgm(bool mute)
	{
		if(mute)
		{
			m_oldBgmVolume = m_bgmAudioSource.volume;
			m_bgmAudioSource.volume = 0;
		}
		else
		{
			m_bgmAudioSource.volume = m_oldBgmVolume;
		}
	}
}
