/*
 * Holds game-wide state in static fields that scripts read and write directly, with no instance
 * needed.
 */
using UnityEngine;

[System.Serializable]
public class GlobalVars : MonoBehaviour {
  public static string pickedQar = string.Empty;
  public static string playerName = "Bili";
  public static string planetName = "Jungull";
  /// <summary>
  /// Both enemy counters are lowered by each enemy motor's OnDestroy.
  /// </summary>
  public static int enemies = 0;
  public static int enemiesInArea = 0;
  /// <summary>
  /// Either this flag or isPause being true makes the enemies stand idle or stop.
  /// </summary>
  public static bool inAction = false;
  public static bool action1 = false;
  public static bool action2 = false;
  public static bool action3 = false;
  public static bool action4 = false;
  public static bool action5 = false;
  public static bool teleport = false;
  public static bool finish = false;
  /// <summary>
  /// FlechaManager mirrors this flag onto its flecha object.
  /// </summary>
  public static bool banali1 = false;
  /// <summary>
  /// Read once when the class initialises; PlayerPrefs returns 0 for an absent key, and a value of
  /// 1 is what the music and enemy scripts treat as off.
  /// </summary>
  public static int isMusic = PlayerPrefs.GetInt("isMusic");
  public static int isSound = PlayerPrefs.GetInt("isSound");
  public static int coins = 0;
  public static bool isDoorOpen = false;
  
  public static string action;
  public static int qarCount;
  public static string loadingLevel = "Level112";
  public static Vector3 checkPoint;
  public static float health ;
  public static float shield;
  public static float hammerEnergy ;
  public static int hammerName;
  public static int shieldName;
  public static int kopeks;
  public static float whFactor = 1.0f;
  public static bool isPause = false;
  public static GameObject helpManager;
  public static GameObject fondMusic;
  public static int dragonsKilled = 0;
  public static bool gameMode = false;
}
