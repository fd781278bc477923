/*
 * Base for hand weapons. Subclasses look up a WeaponModel in ArmsData by uid. UpdateAudioData
 * caches that model, and its sound lists feed the two play methods.
 */
using System.Collections.Generic;
using Other;
using Survival.Weapon.Models;

namespace Survival.Activities
{
    /// <summary>
    /// A hand weapon: its stats and the sounds of the weapon last taken in hand.
    /// </summary>
    public abstract class Weapon
    {
        private readonly ArmsData _armsData;
        private readonly AudioPlayer _audioPlayer;
        private WeaponModel _sounds;

        protected Weapon(ArmsData armsData, AudioPlayer audioPlayer)
        {
            _armsData = armsData;
            _audioPlayer = audioPlayer;
        }

        protected void UpdateAudioData(string uid)
        {
            _sounds = _armsData.Get(uid);
        }

        protected WeaponModel GetWeapon(string uid)
        {
            return _armsData.Get(uid);
        }

        /// <summary>
        /// UpdateAudioData must run first, because _sounds starts unset.
        /// </summary>
        protected void PlayRandomActionAudio()
        {
            PlayRandom(_sounds.ActionSounds);
        }

        protected void PlayRandomInAudio()
        {
            PlayRandom(_sounds.InSounds);
        }

        private void PlayRandom(List<string> sounds)
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Count-1. Each list needs at least one clip.
            _audioPlayer.Play(sounds[UnityEngine.Random.Range(0, sounds.Count)]);
        }
    }
}
