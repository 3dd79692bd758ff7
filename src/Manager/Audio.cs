/*
 * The AudioSource is added in Awake, so no Play method works before Awake has run. With only one
 * source, each new sound replaces the one playing, and ResetSound stops whatever is left. Every
 * call loads its clip by name again.
 */
using UnityEngine;

namespace Manager
{
    /// <summary>
    /// Plays the game's sounds from Resources/Sounds on its own AudioSource.
    /// </summary>
    public class Audio : MonoBehaviour
    {
        AudioSource _source;

        void Awake()
        {
            _source = gameObject.AddComponent<AudioSource>();
        }

        public void PlayAudio(string ten)
        {
            _source.clip = Resources.Load<AudioClip>("Sounds/" + ten);
            _source.Play();
        }

        public void PlaySoundClick()
        {
            PlayAudio("Click");
        }

        public void PlaySoundJoin()
        {
            PlayAudio("Join");
        }

        public void PlaySoundDiv()
        {
            PlayAudio("Div");
        }

        public void PlaySoundHitCard()
        {
            PlayAudio("HitCard");
        }

        public void ResetSound()
        {
            _source.Stop();
        }
    }
}
