using System.Collections.Generic;
using Game.Code.Utilities;
using UnityEngine;

namespace Game.Code.Sound
{
    /// <summary>
    /// Plays each SoundType's clip, listed in the order of the enum, through one AudioSource.
    /// </summary>
    public class SoundController : ProtectTheCarSingleton<SoundController>
    {
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private List<AudioClip> clips;

        public void PlaySound(SoundType type)
        {
            audioSource.PlayOneShot(clips[(int)type]);
        }
    }
}
