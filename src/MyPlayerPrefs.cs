/*
 * Holds the key names used with PlayerPrefs, so every reader and writer of a setting uses the same
 * string. LevelsUnlocked is the key shared by the level selection, main menu and end-of-level
 * code. The fields are public static and not readonly, so a key changed at run time would no
 * longer find values saved under the old name.
 */
using UnityEngine;

public class MyPlayerPrefs : MonoBehaviour
{
    #region PlayerPrefsStrings

    public static string musicValue = "musicValue";
    public static string fxValue = "fxValue";
    public static string LevelsUnlocked = "LevelsUnlocked";
    public static string isRocketLauncherPurchased = "isRocketLauncherPurchased";
    public static string removeAds = "removeAds";
    public static string showTutorial = "showTutorial";
    public static string coins = "coins";
    public static string totalCoinsEarned = "totalCoinsEarned";
    public static string doubleTime = "doubleTime";
    public static string doubleStamina = "doubleStamina";
    public static string doubleHealth = "doubleHealth";
    public static string RobotSelectionFirstTime = "RobotSelectionFirstTime";
    public static string playingForTheFirstTime = "playingForTheFirstTime";
    public static string robot1 = "robot1";
    public static string robot2 = "robot2";
    public static string robot3 = "robot3";
    public static string robot4 = "robot4";
    /// <summary>
    /// The stored key is "robot", which differs from the field name, so saved data must be looked
    /// up by that string.
    /// </summary>
    public static string prev_robot = "robot";
    #endregion
}
