/*
 * Pairs a SoundEffect with a SoundEffectInstance and a base volume, all set in the constructor and
 * read-only afterwards.
 */
using Microsoft.Xna.Framework.Audio;

namespace ChalkboardParkour.Managers {
  public class Sound {
    public Sound(SoundEffect effect, SoundEffectInstance instance, float baseVolume) {
      Effect = effect;
      Instance = instance;
      BaseVolume = baseVolume;
    }


    public SoundEffect Effect { get; private set; }


    public SoundEffectInstance Instance { get; private set; }


    public float BaseVolume { get; private set; }
  }
}
