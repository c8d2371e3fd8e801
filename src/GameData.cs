/*
 * Holds game-wide static state, namely pause, over and win flags, sound and music settings, the
 * time limit, trophy counts and level numbers, plus helpers that load scenes by name
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class GameData : MonoBehaviour {
	public static bool isStop;//游戏停止
	public static bool isGameOver;//游戏结束
	public static bool isWin;//游戏胜利
	public static bool isDebugVersioin;
	
	public static GameObject loadingPlayerPrefs;
	
    public static bool isOnSound = true;//音效
    public static bool isOnBgm = true;
    public static float soundValue = 1.0f;
    public static float bgmValue = 0.4f;
    public static bool isPC = true;
	public static float gameTime = 30;//游戏时间
	public static int winGold = 20;//胜利获得的奖杯数
	public static int winGilver = 10;
	public static int winCopper = 5;
	
	public static int currentLevel = 1;//当前关卡
	public static int totalLevel = 20;//总共关卡
	/// <summary>
	/// Clears only the three state flags; gameTime and currentLevel keep their values.
	/// </summary>
	public static void Reset()
	{

		isGameOver = false;
		isStop = false;
		isWin = false;

	}
	public static void SetSound(bool isOn)
    {
        isOnSound = isOn;
    }
	
	/// <summary>
	/// Must run as a coroutine started by a MonoBehaviour; the Airport scene load begins after
	/// waitTime seconds.
	/// </summary>
	public static IEnumerator WaitAndLoadLevel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevelAsync("Airport"); // load airport scene asynchronously
	}

	public static IEnumerator Wait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
	
	public static void InstantiateLoading()
	{
		// Needs loadingPlayerPrefs set first, which the level-select screen does in its Start.
		Object.Instantiate(loadingPlayerPrefs);
	}
	
	public static void MoreGames()
	{
		Debug.Log("MoreGame");
	}
	
	public static void Rate()
	{
		Debug.Log("Rate");
	}
	
	public static void LoadChooseLevel()
    {
        Application.LoadLevelAsync("ChooseLevel");
    }
	public static void LoadHelp()
    {
        Application.LoadLevelAsync("Help");
    }
	public static void LoadStartSurface()
    {
        Application.LoadLevelAsync("StartSurface");
    }
}
