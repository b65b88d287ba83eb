using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Audio
{
    /// <summary>
    /// Plays the music and the sound effects of every scene.
    /// </summary>
    public class AudioPlayer : Singleton<AudioPlayer>
    {
        public AudioSource musicSource;
        public AudioSource sfxSource;
        public AudioClip clickClip;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Plays the button click at the given pitch.
        /// </summary>
        public void PlaySFX(float pitch)
        {
            PlaySFX(clickClip, 1f, pitch);
        }

        public void PlaySFX(AudioClip clip, float volume = 1f, float pitch = 1f)
        {
            sfxSource.clip = clip;
            sfxSource.volume = volume;
            sfxSource.pitch = pitch;
            sfxSource.Play();
        }

        public void PlayMusic()
        {
            // Both the splash and its skip ask for the music.
            if (!musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
    }
}
