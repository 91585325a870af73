/*
 * Holds a single shared map from level name to best score and stores it in "HighScores.sav" as
 * "name|score>" records. Load and DeserializeFromString clear the map and rebuild it, skipping
 * malformed records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ChalkboardParkour.Managers;

namespace ChalkboardParkour.Framework {
  public class HighScores {
    public static HighScores Instance {
      get { return _instance; }
    }


    public Dictionary<string, int> TopScores {
      get { return _topScores; }
      set { _topScores = value; }
    }


    public int GetTopScoreForLevel(string levelName) {
      // A level with no stored score reads as 0.
      if (_topScores.ContainsKey(levelName)) {
        return _topScores[levelName];
      }

      return 0;
    }


    #region File IO

    public string SerializeToString() {
      var builder = new StringBuilder();
      // {"Vertigo": 120} becomes "Vertigo|120>". A level name containing '|' or '>' will not read
      // back as the same key.
      foreach (KeyValuePair<string, int> keyPair in _topScores) {
        builder.Append(keyPair.Key);
        builder.Append("|");
        builder.Append(keyPair.Value.ToString());
        builder.Append(">");
      }

      return builder.ToString();
    }


    public void DeserializeFromString(string input) {
      string[] kvPairs = input.Split('>');
      _topScores.Clear();
      // Empty pieces, such as the one after the final '>', are skipped. A record with no '|' or a
      // non-numeric score throws and is dropped by the empty catch. For a repeated name, the last
      // record wins.
      foreach (string pair in kvPairs.Where((e) => !String.IsNullOrEmpty(e))) {
        try {
          string[] keyValue = pair.Split('|');
          _topScores[keyValue[0]] = Int32.Parse(keyValue[1]);
        } catch (Exception) {
          
        }
      }
    }

  
    public override string ToString() {
      return ToString(_topScores.Count);
    }


    public string ToString(int numEntries) {
      var builder = new StringBuilder();
      // Take follows the dictionary's enumeration order, not score order.
      foreach (var keyValue in _topScores.Take(numEntries)) {
        builder.Append(keyValue.Key);
        builder.Append(": ");
        builder.AppendLine(keyValue.Value.ToString());
      }

      return builder.ToString();
    }


    public void Save() {
      // Serializes the shared Instance, not necessarily this object.
      StorageManager.Save("HighScores.sav", Instance.SerializeToString());
    }

  
    public void Load() {
      string raw = StorageManager.Load("HighScores.sav");

      if (raw != null)
        DeserializeFromString(raw);
    }

    #endregion File IO

    private Dictionary<string, int> _topScores = new Dictionary<string, int>();


    private static HighScores _instance = new HighScores();
  }
}
