/*
 * Wraps a Unity AudioSource that it adds to its own GameObject at Start. Play is gated by the sfx
 * or music setting from the parent's Preferences. m_playing records whether the sound should be
 * running, so a looping sound can be stopped when the app is paused and restarted when it resumes.
 * Pitch changes also set volume.
 */
using UnityEngine;

namespace ElvaVo
{
    public class BypassAudioSource : MonoBehaviour
    {

        private BypassAudioManager m_bypassAudioManager;
        private AudioSource audioSource;
		public AudioClip audioClip;
        public string m_audioFile;
         Preferences prefs;
        public soundType currSoundType;
        public enum soundType
        {
            sfx,
            music
        }
        #region Public Properties
        [Range(0, 1)]
        public int m_priority = 1;
        [Range(0f, 1f)]
        public float m_volume = 1.0f;
        [Range(0.5f, 2f)]
        public float m_rate = 1f;
        public bool m_playOnAwake = false;
        public bool m_loop;

        #endregion

        #region Private Fields

        private bool m_playing;
        private int m_soundId = 0;
        private int m_streamId = 0;

        #endregion

        #region Private Methods

        public void Start()
        {
            RegisterAudio();
        }

		/// <summary>
		/// Only looping sounds are handled. On pause, Stop clears m_playing, so the earlier value
		/// is saved and written back. On resume, Play restarts the clip only if it was playing
		/// before and its setting still allows it.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if(m_loop)
			{
				if(pauseStatus)
				{
					bool b=m_playing;
					Stop();
					m_playing=b;
				}
				else {
					if(m_playing)
						Play();
				}
			}
		}

        #endregion

        #region Public Mehtods

        /// <summary>
        /// Needs a non-empty m_audioFile, an assigned audioClip and a Preferences component on the
        /// parent transform. Stop, Pause and the other calls use audioSource, so they depend on
        /// this having run first.
        /// </summary>
        public void RegisterAudio()
        {
            if (string.IsNullOrEmpty(m_audioFile))
            {
                Debug.LogError("Audio file not specified in " + gameObject.name);
                return;
            }
            prefs = transform.parent.gameObject.GetComponent<Preferences>();
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = audioClip;
            audioSource.loop = m_loop;
            audioSource.playOnAwake = m_playOnAwake;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            m_audioFile=audioClip.name+".mp3";
        }
        /// <summary>
        /// True only when this source's type matches a setting stored as 1: sfx checks GetSfxState
        /// and music checks GetMusicState.
        /// </summary>
        bool CheckAudioState()
        {
            if(prefs.GetSfxState()==1&&currSoundType==soundType.sfx)
                return true;
            if(prefs.GetMusicState()==1&&currSoundType==soundType.music)
                return true;
            return false;
        }
        public void UnRegisterAudio()
        {
            audioSource.Stop();
        }

        /// <summary>
        /// Only Play checks the settings. Stop, Pause and Resume always act on the AudioSource.
        /// </summary>
        public void Play()
        {
            if(!CheckAudioState())
                return;
            audioSource.Play();
            m_playing = true;
        }

        public void Stop()
        {
            audioSource.Stop();
            m_playing = false;
        }

        public void Pause()
        {
            audioSource.Pause();
            m_playing = false;
        }

        public void Resume()
        {
            audioSource.UnPause();
            m_playing = true;
        }

        /// <summary>
        /// Volume follows pitch at half its value. For example, a rate of 1.2 gives volume 0.6,
        /// which replaces any value set earlier by Volume.
        /// </summary>
        public void Pitch(float rate)
        {
            audioSource.pitch = rate;
            Volume(rate*.5f);
        }

        public void Volume(float volume)
        {
            audioSource.volume = volume;
        }

        /// <summary>
        /// m_rate accumulates, so two calls with 0.1 from 1 leave pitch at 1.2 and volume at 0.6.
        /// </summary>
        public void IncreasePitch(float f)
        {
            m_rate += f;
            Pitch(m_rate);
        }
        public void decreasePitch(float f)
        {
            m_rate -= f;
            Pitch(m_rate);
        }

        #endregion
    }
}
