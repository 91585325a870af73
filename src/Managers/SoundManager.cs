/*
 * Two singletons, each created on first access, load and play sounds through the content loader.
 * SoundManager gives each loaded effect one reusable instance and sets its volume to the call's
 * multiplier × master volume × the sound's base volume. MusicManager keeps one current looped
 * track and uses its music volume in place of the multiplier. Setting MasterVolume recomputes the
 * current track's volume, but sounds already playing through SoundManager keep their volume until
 * they are played or changed again.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace ChalkboardParkour.Managers
{
    public class SoundManager
    {
        private static SoundManager _instance;
        /// <summary>
        /// Scales every volume computed here; with base 1 and multiplier 1 a sound plays at 0.5.
        /// </summary>
        private float _masterVolume = 0.5f;
        public float MasterVolume
        {
            get { return _masterVolume; }
            set
            {
                _masterVolume = value;
                MusicManager.Instance.NotifyVolumeChanged();
            }
        }

        public static SoundManager Instance
        {
            get { return _instance ?? (_instance = new SoundManager()); }
        }

        public Sound CreateSound(string contentName)
        {
            return CreateSound(contentName, 1f);
        }

        public Sound CreateSound(string contentName, float baseVolume)
        {
            SoundEffect effect = Singleton<ContentLoader>.Instance.Load<SoundEffect>(contentName);
            // The instance starts at base volume only; Play and PlayMusic recompute it with the
            // master volume before playing.
            SoundEffectInstance instance = CreateEffectInstance(effect, baseVolume);
            return new Sound(effect, instance, baseVolume);
        }

        public Sound CreateLoopedSound(string contentName)
        {
            return CreateLoopedSound(contentName, 1f);
        }

        public Sound CreateLoopedSound(string contentName, float baseVolume)
        {
            Sound sound = CreateSound(contentName, baseVolume);
            sound.Instance.IsLooped = true;
            return sound;
        }

        private static SoundEffectInstance CreateEffectInstance(SoundEffect effect, float volume)
        {
            SoundEffectInstance instance = effect.CreateInstance();
            instance.Volume = volume;
            return instance;
        }

        public void Play(Sound sound)
        {
            Play(sound, 1f);
        }

        public void Play(Sound sound, float volumeMultiplier)
        {
            // Stopping first makes a replay restart from the beginning rather than carry on.
            if (sound.Instance.State == SoundState.Playing)
            {
                sound.Instance.Stop();
            }

            // For example, multiplier 0.8, master 0.5 and base 0.5 give 0.8 × 0.5 × 0.5 = 0.2.
            sound.Instance.Volume = volumeMultiplier * _masterVolume * sound.BaseVolume;
            sound.Instance.Play();
        }

        public void PlayNewInstance(Sound sound)
        {
            PlayNewInstance(sound, 1f);
        }
        public void PlayNewInstance(Sound sound, float volumeMultiplier)
        {
            // The effect plays as fire and forget, so Pause and Stop cannot reach it; it plays
            // alongside Sound.Instance.
            sound.Effect.Play(volumeMultiplier * _masterVolume * sound.BaseVolume, 0f, 0f);
        }

        public void ChangePlayingVolumeMultiplier(Sound sound, float newVolumeMultiplier)
        {
            // Only the shared instance changes, not copies started by PlayNewInstance.
            sound.Instance.Volume = newVolumeMultiplier*_masterVolume*sound.BaseVolume;
        }

        public void Pause(Sound sound)
        {
            sound.Instance.Pause();
        }

        public void Stop(Sound sound)
        {
            sound.Instance.Stop();
        }

    }

    public class MusicManager
    {
        /// <summary>
        /// With the defaults, a base volume of 1 gives 0.125 × 0.5 × 1 = 0.0625.
        /// </summary>
        private float _musicVolume = 0.125f;
        public float MusicVolume
        {
            get { return _musicVolume; }
            set
            {
                _musicVolume = value;
                NotifyVolumeChanged();
            }
        }

        private Sound _currentMusic;

        public void NotifyVolumeChanged()
        {
            // With no current track, nothing changes now; the next PlayMusic applies the new
            // volumes.
            if (_currentMusic != null)
            {
                _currentMusic.Instance.Volume = _musicVolume * SoundManager.Instance.MasterVolume * _currentMusic.BaseVolume;
            }
        }

        private static MusicManager _instance;
        public static MusicManager Instance
        {
            get { return _instance ?? (_instance = new MusicManager()); }
        }

        public Sound CreateMusic(string contentName)
        {
            return CreateMusic(contentName, 1f);
        }

        public Sound CreateMusic(string contentName, float volume)
        {
            // Music is a looped SoundManager sound whose base volume is kept for later
            // recomputation.
            return SoundManager.Instance.CreateLoopedSound(contentName, volume);
        }

        public void PlayMusic(Sound music)
        {
            // Stopping the previous track keeps a single tracked track playing; passing the same
            // Sound restarts it.
            Stop();
            _currentMusic = music;
            music.Instance.Volume = _musicVolume * SoundManager.Instance.MasterVolume * music.BaseVolume;
            music.Instance.Play();
        }

        internal void Stop()
        {
            if (_currentMusic != null)
            {
                _currentMusic.Instance.Stop();
            }

            // Clearing the reference makes later volume changes skip the stopped track.
            _currentMusic = null;
        }
    }
}
