/*
 * Static fields shared across scenes. GameManager.Awake reads PlayLevel, TakeToSs and takeToMm to
 * pick the screen to show, and the others carry the level, the robot, rewards, the warning state
 * and the per-level logic in GamePlayManager.
 */
using UnityEngine;
using System;

public class GameConstants {
	/// <summary>
	/// GamePlayManager.EnemyKilled treats levels up to this count as objective levels and any
	/// higher number as a robot fight.
	/// </summary>
	public static int TotalLevels = 16;
	public static int currentLevel;
	public static bool PlayLevel 	 = false;
	public static bool TakeToSs  	 = false;
	public static bool isFirstTime = true;
	public static bool isWatchVideoLevel;
	public static bool takeToMm		 = false;
	public static bool gameJustStarted;
	public static bool levelComplete;
	public static bool levelFailed;
	public static int  currentRobot;
	public static bool addCoins;
	public static int  reasonOfFailure;
	public static bool isShowingWarning;
	public static long gameStartTime;
	public static TimeSpan difference;
	public static bool adjustTimer;
	public static bool unlockNextLevel;
	public static bool playWatchVideoLevel;

	public static int levelFailCount;

	public static bool shield_check;
	public static bool flying_check;

}
