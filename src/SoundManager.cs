/*
 * Plays one-shot sound effects and a looping background track, instantiating audio prefabs that
 * ResourceManager.RetrieveObject loads from "Resources/Sounds/". Effect instances are kept by name
 * and reused. Starting a different track moves the current one to m_musicToDestroy; Update fades
 * that one out and destroys it while fading the new one in from silence. The on/off flags are
 * stored in PlayerPrefs under "BGM" and "SoundOnOff", where 0 means off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	const int _maxSound = 2;

	/// <summary>
	/// These weights track fade progress for the outgoing and incoming tracks. Each grows by
	/// Time.deltaTime * m_interpolationWeight, so at 0.5 a full fade takes two seconds.
	/// </summary>
	private float m_volumeWeight1 = 0f;
	private float m_volumeWeight2 = 0f;
	
	AudioSource m_musicToDestroy = null;
	float m_musicToDestroyVolume = 0.0f;
	
	AudioSource m_music = null;
	float m_musicVolume = 0.0f;
	
	private float m_interpolationWeight = 0.5f;
	
	/// <summary>
	/// 1 means on and 0 means off; Awake loads both from PlayerPrefs with on as the default.
	/// </summary>
	public int m_musicOnOff = 0;
	public int m_soundOnOff = 0;
	
	List<AudioSource> m_soundList = new List<AudioSource>();
	
	static SoundManager s_soundManager = null;
	
	/// <summary>
	/// The first access creates a persistent object named SoundManager, whose Awake reads the saved
	/// flags.
	/// </summary>
	public static SoundManager Instance 
	{
		get
		{
			if (null == s_soundManager)
			{
				GameObject soundManagerObject = new GameObject("SoundManager");
				DontDestroyOnLoad(soundManagerObject);
            	s_soundManager = soundManagerObject.AddComponent<SoundManager>();
			}
			
			return s_soundManager;
		}
	}
	
	List<AudioSource> _audioList = new List<AudioSource>();

	public void Awake()
	{
		m_musicOnOff = PlayerPrefs.GetInt("BGM",1);
		m_soundOnOff= PlayerPrefs.GetInt("SoundOnOff",1);
	}

	AudioSource GetAudioSource(string name)
	{
		// Effects are reused by name, so each effect prefab is instantiated only once.
		AudioSource finded = m_soundList.Find(rhs => rhs.name == name);
		
		if(finded != null)
		{
			return finded;
		}
		
		//효과음
		string filepath = name.Insert(0,"Resources/Sounds/");
		GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(filepath);

		// A missing prefab is not kept here, but ResourceManager has already cached the null
		// result.
		if (null == obj)
		{
			return null;
		}
		
		GameObject insGo = Instantiate(obj) as GameObject;
		insGo.name = name;
		insGo.transform.parent = this.transform;

		AudioSource insAudio = insGo.GetComponent<AudioSource>();
		
		m_soundList.Add(insAudio);
		
		return insAudio;
	}

	public void PlaySound(AudioSource audioSource) 
	{
		if(m_soundOnOff == 0)
		  return;
		
		if(audioSource == null)
		  return;
		
		if (audioSource.enabled == false)
			audioSource.enabled = true;
		// PlayOneShot lets repeated calls overlap instead of restarting the clip.
		audioSource.PlayOneShot(audioSource.clip);
	}

	public void PlaySound(string name)
	{
		//당장은 꺼질일이 없음 나중에 옵션 끄고 켰을때 다시 호출하면 됨
		if(m_soundOnOff == -1)
		{
			m_soundOnOff = PlayerPrefs.GetInt("SoundOnOff",1);
		}
		
		if(m_soundOnOff == 0)
		  return ;
		
		PlaySound(GetAudioSource(name));
	}
	
	public void PlaySound(string name, float volume) 
	{
		//당장은 꺼질일이 없음 나중에 옵션 끄고 켰을때 다시 호출하면 됨
		if(m_soundOnOff == -1)
		{
			m_soundOnOff = PlayerPrefs.GetInt("SoundOnOff",1);
		}
		
		if(m_soundOnOff == 0)
		  return ;
		
		AudioSource audioSource = GetAudioSource(name);
		
		if(audioSource == null)
		  return ;
		
		// The volume stays on the cached instance, so later PlaySound(name) calls keep it.
		audioSource.volume = volume;
		PlaySound(audioSource);
	}
	
	GameObject originalAudio;

	public void PlayMusic(string name) 
	{
		m_musicOnOff = PlayerPrefs.GetInt("BGM",1);
		
	    if (null != m_music)
		{
			// Each instance carries the requested name, so asking for the track already playing
			// does nothing.
			if (m_music.name == name)
			{
				return;
			}
			// A track still fading out is destroyed at once, and the current track becomes the one
			// that fades.
			if (null != m_musicToDestroy)
			{
				Destroy(m_musicToDestroy.gameObject);
			}
			m_musicToDestroyVolume = m_musicVolume;
			m_musicToDestroy = m_music;
			m_music = null;
		}
		
		string filepath = name.Insert(0, "Resources/Sounds/");
		
		originalAudio = ResourceManager.Instance.RetrieveObject<GameObject>(filepath);

		if (null == originalAudio)
		{
			return;
		}

		GameObject insGo = Instantiate(originalAudio) as GameObject;
		
		insGo.name = name;
		insGo.transform.parent = this.transform;

		m_music = insGo.GetComponent<AudioSource>();
		m_music.loop = true;

		m_musicVolume = m_music.volume;
		// The track starts silent, and Update raises it to the prefab's own volume.
		m_music.volume = 0f;

		// With music off, the track is still created and kept, so SetMusicOnOff(1) can play it
		// later.
		if (m_musicOnOff == 0)
		{
			MusicStop();
			return;
		}

		m_music.Play();
	}
	
	public void UpdateMusicOnOff() 
	{
		if (m_musicOnOff == PlayerPrefs.GetInt("BGM", 1))
		{
			return;
		}
		
		m_musicOnOff = PlayerPrefs.GetInt("BGM", 1);
		
		if (null != m_music && m_musicOnOff == 0)
		{
			m_music.Stop();
		}
		if (null != m_music && m_musicOnOff == 1)
		{
			m_music.Play();
		}
	}
	
	public void SetSoundOnOff(int i) 
	{
		if (m_soundOnOff == i)
		{
			return;
		}
		
		m_soundOnOff = i;
		PlayerPrefs.SetInt("SoundOnOff", m_soundOnOff);
		PlayerPrefs.Save();
	}
	
	public void SetMusicOnOff(int i) 
	{
		if (m_musicOnOff == i)
		{
			return;
		}
		
		m_musicOnOff = i;
		PlayerPrefs.SetInt("BGM", m_musicOnOff);
		PlayerPrefs.Save();
		
		// Values other than 0 and 1 are saved, but they neither stop nor start the track.
		if (null != m_music && m_musicOnOff == 0)
		{
			m_music.Stop(); 
		}
		if (null != m_music && m_musicOnOff == 1)
		{
			m_music.Play();
		}
	}

	public void MusicStop()
	{
		if (m_music != null)
		{
			m_music.Stop();
		}
	}
	
	public void UpdateSoundOnOff() 
	{
		if (m_soundOnOff == PlayerPrefs.GetInt("SoundOnOff", 1))
		{
			return;
		}
		
		m_soundOnOff = PlayerPrefs.GetInt("SoundOnOff", 1);
	}
	
	public void ClearSound() 
	{
		foreach (AudioSource audio in m_soundList)
		{
			Destroy(audio.gameObject);
		}
		
		m_soundList.Clear();
	}
	
	public void ClearMusic() 
	{
		if (null == m_music)
		{
			return;
		}
		
		Destroy(m_music.gameObject);
	}
	
	public void Update()
	{
		if (null != m_musicToDestroy)
		{
			// Lerp clamps its weight at 1, so the volume reaches exactly 0 and the block below
			// runs.
			m_volumeWeight1 += Time.deltaTime * m_interpolationWeight;
			m_musicToDestroy.volume = Mathf.Lerp(m_musicToDestroyVolume, 0.0f, m_volumeWeight1);
			
			if (0.0f == m_musicToDestroy.volume)
			{
				m_musicToDestroy.Stop();
				m_volumeWeight1 = 0f;
				
				AudioClip clip = m_musicToDestroy.clip;

				Destroy(m_musicToDestroy.gameObject);
				// The clip is unloaded after its object is destroyed, which frees its memory.
				Resources.UnloadAsset(clip);
				clip = null;
				
				m_musicToDestroy = null;
			}
		}
		
		// The new track fades in until its volume equals the prefab volume, then the weight resets
		// for the next track.
		if (null != m_music && m_music.volume != m_musicVolume)
		{
			m_volumeWeight2 += Time.deltaTime * m_interpolationWeight;
			m_music.volume = Mathf.Lerp(0.0f, m_musicVolume, m_volumeWeight2);
		}
		else
		{
			m_volumeWeight2 = 0f;
		}
	}
}
