/*
 * Persists the master and music volumes as two newline-separated numbers in "settings.sav", master
 * first. Load does nothing when storage returns null.
 */
using ChalkboardParkour.Managers;

namespace ChalkboardParkour {
  public static class ChalkboardParkourSettings {
    public static void Save() {
      StorageManager.Save("settings.sav", GetSerializedSettings());
    }


    public static void Load() {
      string settings = StorageManager.Load("settings.sav");

      if (settings != null)
        DeserializeSettings(settings);
    }


    public static string GetSerializedSettings() {
      float masterVolume = SoundManager.Instance.MasterVolume;
      float musicVolume = MusicManager.Instance.MusicVolume;
      return masterVolume + "\n" + musicVolume;
    }


    public static void DeserializeSettings(string settings) {
      string[] settingsArray = settings.Split('\n');
      // float.Parse follows the current culture. Text with no second line throws when index 1 is
      // read.
      float masterVolume = float.Parse(settingsArray[0]);
      float musicVolume = float.Parse(settingsArray[1]);

      SoundManager.Instance.MasterVolume = masterVolume;
      MusicManager.Instance.MusicVolume = musicVolume;
    }
  }
}
