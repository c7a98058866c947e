/*
 * Shared game constants and static state; the two properties persist through PlayerPrefs.
 */
using UnityEngine;
using Pi;

public static class Variables
{
    public const int ScorePerConnect = 10;
    public const float DelayOnConnect = 0.4f;
    public const float DefaultTimeLimit = 360;
    public const int InitHintCount = 9;
    public const int InitShuffleCount = 5;
    public const int MaxUniqueCount = 35;

    public static Level CurrentLevel;
    public static LevelLoadDescriptor LevelLoadDescriptor;
    /// <summary>
    /// Normalized screen rectangle; UnitTable sizes cells from its full width and 0.92 height.
    /// </summary>
    public static readonly Rect PlayCanvas = new Rect(0, 0.08f, 1f, 0.92f);
    public static bool CollectUnitSetRandom = true;

    public static DifficultyMode DifficultyLevel = DifficultyMode.Normal;

    public static bool SavedGameAvailable
    {
        get
        {
            // Stored as 1 or 0; a missing key reads as 0, so false.
            return PlayerPrefs.GetInt("SaGaAva") > 0;
        }
        set
        {
            int intVal = value ? 1 : 0;
            PlayerPrefs.SetInt("SaGaAva", intVal);
        }
    }

    public static string SpriteCollectionName
    {
        get { return PlayerPrefs.GetString("theme"); }
        // Only this setter calls PlayerPrefs.Save at once.
        set { PlayerPrefs.SetString("theme", value); PlayerPrefs.Save(); }
    }
}
