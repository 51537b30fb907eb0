/*
 * Creates one AudioSource per sound resource on this GameObject at Start, then plays, stops or
 * pauses those sources by resource name. Most calls first check the Effect or Music flag on
 * DataManager.Instance. Background play switches between the normal and fever tracks, and
 * ChangeBGM, PauseMusic and ContinueMusic each take a fever flag that picks which track they act
 * on. Instance is assigned in Start, so it stays null for any script that reads it before this
 * Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class SoundMgr : MonoBehaviour
	{
		private static SoundMgr m_instance;

		/// <summary>
		/// Each SoundMgr keeps its own map, keyed by resource name, so AddAudioSource skips a name
		/// it already holds.
		/// </summary>
		private Dictionary<string, AudioSource> m_audioMap = new Dictionary<string, AudioSource> ();
		public static SoundMgr Instance {
			get{ return m_instance;}
		}
		
		// Use this for initialization
		void Start () {
			m_instance = this;

			// Only the normal game track loops, so it is the one source that starts playing here,
			// and only when Music is on.
			AddAudioSource(name: GameDefine.BGM_GAME, loop: true);
			AddAudioSource(name: GameDefine.BGM_FEVER, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_1, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_2, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_3, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_4, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_5, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_6, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_7, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_8, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_9, loop: false);
			AddAudioSource(name: GameDefine.SOUND_SELECT_10, loop: false);
			AddAudioSource(name: GameDefine.SOUND_FEVER, loop: false);
			AddAudioSource(name: GameDefine.SOUND_COMBO_1, loop: false);
			AddAudioSource(name: GameDefine.SOUND_COMBO_2, loop: false);
			AddAudioSource(name: GameDefine.SOUND_COMBO_3, loop: false);
			AddAudioSource(name: GameDefine.SOUND_COMBO_4, loop: false);
			AddAudioSource(name: GameDefine.SOUND_COMBO_5, loop: false);
			AddAudioSource(name: GameDefine.SOUND_TIMEOVER, loop: false);
			AddAudioSource(name: GameDefine.SOUND_CLICK, loop: false);
			AddAudioSource(name: GameDefine.SOUND_TIMELACK, loop: false);
			AddAudioSource(name: GameDefine.SOUND_EXPLODE, loop: false);
			AddAudioSource(name: GameDefine.SOUND_ERROR, loop: false);
			AddAudioSource(name: GameDefine.SOUND_321, loop: false);
			AddAudioSource(name: GameDefine.SOUND_Ready, loop: false);
			
		}

		private void AddAudioSource(string name, bool loop)
		{
			
			if (!m_audioMap.ContainsKey(name)) {
				AudioSource audioSource = gameObject.AddComponent<AudioSource>();
				// The clip is loaded from Resources under the same name used as the map key. The
				// as-cast gives null when the resource is missing or is not an AudioClip.
				audioSource.clip = Resources.Load(name) as AudioClip;
				audioSource.loop = loop;
				audioSource.rolloffMode = AudioRolloffMode.Linear;
				m_audioMap.Add(name,audioSource);
				if(loop && DataManager.Instance.Music)
				{
					audioSource.Play();
				}
			}
		}

		public void PlaySound(string name)
		{
			// Sound effects are gated only by the Effect flag. An unknown name throws
			// KeyNotFoundException.
			if(!DataManager.Instance.Effect)
			{
				return;
			}
			m_audioMap [name].Play ();
		}

		public void SetLastFiveSound(bool b)
		{
			if(!DataManager.Instance.Effect)
			{
				return;
			}
			if(b)
			{
				m_audioMap [GameDefine.SOUND_TIMELACK].Play ();
			}else
			{
				m_audioMap [GameDefine.SOUND_TIMELACK].Stop ();
			}
		}

		public void ChangeBGM(bool fever)
		{
			if(!DataManager.Instance.Music)
			{
				return;
			}
			if(fever)
			{
				// The fever jingle goes through PlaySound, so it also needs Effect to be on, while
				// the track swap needs only Music.
				PlaySound(GameDefine.SOUND_FEVER);
				m_audioMap[GameDefine.BGM_GAME].Stop();
				m_audioMap[GameDefine.BGM_FEVER].Play();
			}else
			{
				m_audioMap[GameDefine.BGM_FEVER].Stop();
				// The normal track is started only when it is not already playing, so a running
				// track is not restarted from the beginning.
				if(!m_audioMap[GameDefine.BGM_GAME].isPlaying)
				{
					m_audioMap[GameDefine.BGM_GAME].Play();
				}
			}
		}

		public void PauseMusic(bool fever)
		{
			// Pausing ignores the Music flag, unlike ContinueMusic, which resumes nothing while
			// Music is off.
			if(fever)
			{
				m_audioMap[GameDefine.BGM_FEVER].Pause();
			}else
			{
				m_audioMap[GameDefine.BGM_GAME].Pause();
			}
		}

		public void ContinueMusic(bool fever)
		{
			if(!DataManager.Instance.Music)
			{
				return;
			}
			if(fever)
			{
				m_audioMap[GameDefine.BGM_FEVER].Play();
			}else
			{
				m_audioMap[GameDefine.BGM_GAME].Play();
			}
		}
		
		public void SetBgMusic(bool b)
		{
			
			// No flag is checked here: b alone turns the normal track on or off, and a track that
			// is already playing is left running.
			if(b)
			{
				if(!m_audioMap[GameDefine.BGM_GAME].isPlaying)
				{
					m_audioMap[GameDefine.BGM_GAME].Play();
				}

			}else
			{
				m_audioMap[GameDefine.BGM_GAME].Stop();
			}
		}
	}
	
}
