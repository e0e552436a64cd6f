using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's settings and records, one PlayerPrefs key per value. The game mode and the chosen
/// special cubes live in static fields for the run only.
/// </summary>
public static class GlobalConfigObject
{
    public enum GameMode
    {
        INFINITY,
        ONEMIN,
        CUBEWAR,
        PUZZLE,
        CASHPLAY
    }

    public static int AdCountDown = 4;
    public static bool BoughtSomthing;
    public static bool DebugMode;
    public static int CashplayGameScore;

    private static GameMode m_gameMode;
    private static List<int> m_purchasedCubeID = new List<int>();

    public static GameMode GetGameMode()
    {
        return m_gameMode;
    }

    public static void SetGameMode(GameMode mode)
    {
        m_gameMode = mode;
    }

    public static string GetSysLanguage()
    {
        return Application.systemLanguage.ToString();
    }

    public static string GetSysAcc()
    {
        return PlayerPrefs.GetString("SysAcc");
    }

    public static void SetSysAcc(string acc)
    {
        PlayerPrefs.SetString("SysAcc", acc);
    }

    public static string GetSysPw()
    {
        return PlayerPrefs.GetString("SysPw");
    }

    public static void SetSysPw(string pw)
    {
        PlayerPrefs.SetString("SysPw", pw);
    }

    /// <summary>
    /// "Null" while the player has not signed in with Facebook.
    /// </summary>
    public static string GetFBID()
    {
        return PlayerPrefs.GetString("FBID", "Null");
    }

    public static void SetFBID(string id)
    {
        PlayerPrefs.SetString("FBID", id);
    }

    public static int GetNumCubes()
    {
        return PlayerPrefs.GetInt("NumCubes");
    }

    public static void SetNumCubes(int num)
    {
        PlayerPrefs.SetInt("NumCubes", num);
    }

    /// <summary>
    /// Stores the count and uploads it through the kept server object.
    /// </summary>
    public static void SetNumCubesToServer(int num)
    {
        SetNumCubes(num);
        GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>().UpdateCubeNum(num);
    }

    /// <summary>
    /// Offline cube changes add up here until the server is reached again.
    /// </summary>
    public static void SetAccumulateCubeNum(int delta)
    {
        PlayerPrefs.SetInt("AccumulateCubes", GetAccumulateCubeNum() + delta);
    }

    public static int GetAccumulateCubeNum()
    {
        return PlayerPrefs.GetInt("AccumulateCubes");
    }

    public static void ClearAccumulateCubeNum()
    {
        PlayerPrefs.SetInt("AccumulateCubes", 0);
    }

    public static List<int> GetPurchasedCubeID()
    {
        return m_purchasedCubeID;
    }

    /// <summary>
    /// -1 clears the list; any other id is added, or removed when already chosen.
    /// </summary>
    public static void SetPurchasedCubeID(int id)
    {
        if (id == -1)
            m_purchasedCubeID.Clear();
        else if (m_purchasedCubeID.Contains(id))
            m_purchasedCubeID.Remove(id);
        else
            m_purchasedCubeID.Add(id);
    }

    /// <summary>
    /// Moves the first id to the end, so the next special differs.
    /// </summary>
    public static void turnPurchasedCubeIDIndex()
    {
        int id = m_purchasedCubeID[0];
        m_purchasedCubeID.RemoveAt(0);
        m_purchasedCubeID.Add(id);
    }

    /// <summary>
    /// UTC end of the daily pass, stored under "DailyPassEXP".
    /// </summary>
    public static DateTime GetDailyPassEndTime()
    {
        return DateTime.Parse(PlayerPrefs.GetString("DailyPassEXP"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    }

    public static int GetCubeDouble()
    {
        return PlayerPrefs.GetInt("CubeDouble");
    }

    public static void UpdateCubeDouble(int on)
    {
        PlayerPrefs.SetInt("CubeDouble", on);
    }

    public static void UpdateVIP(int on)
    {
        PlayerPrefs.SetInt("VIP", on);
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt("BestScore");
    }

    public static void SetBestScore(int score)
    {
        PlayerPrefs.SetInt("BestScore", score);
    }

    public static int GetCurScore()
    {
        return PlayerPrefs.GetInt("CurScore");
    }

    public static void SetCurScore(int score)
    {
        PlayerPrefs.SetInt("CurScore", score);
    }

    public static void setCombo(int combo)
    {
        PlayerPrefs.SetInt("Combo", combo);
    }

    public static int GetCombo()
    {
        return PlayerPrefs.GetInt("Combo");
    }

    public static void setWave(int wave)
    {
        PlayerPrefs.SetInt("Wave", wave);
    }

    public static int GetWave()
    {
        return PlayerPrefs.GetInt("Wave");
    }

    public static void AddGameTimes()
    {
        PlayerPrefs.SetInt("GameTimes", PlayerPrefs.GetInt("GameTimes") + 1);
    }

    public static string GameTimesString()
    {
        return PlayerPrefs.GetInt("GameTimes").ToString();
    }

    public static void AddCubeUsed(int num)
    {
        PlayerPrefs.SetInt("CubesUsed", GetCubesGot() + num);
    }

    public static int GetCubesGot()
    {
        return PlayerPrefs.GetInt("CubesUsed");
    }

    public static void AddUsedSpecialCube()
    {
        PlayerPrefs.SetInt("UsedSpecialCube", GetUsedSpecialCubeTimes() + 1);
    }

    public static int GetUsedSpecialCubeTimes()
    {
        return PlayerPrefs.GetInt("UsedSpecialCube");
    }

    public static void AddGreatScoreTimes()
    {
        PlayerPrefs.SetInt("GreatScoreTimes", GetGreatScoreTimes() + 1);
    }

    public static int GetGreatScoreTimes()
    {
        return PlayerPrefs.GetInt("GreatScoreTimes");
    }

    /// <summary>
    /// The endless game to resume; a score above 0 means a continue is pending.
    /// </summary>
    public static void SetInfinityContinueStatus(int score, int wave, int cubes, int combo)
    {
        PlayerPrefs.SetInt("ContinueScore", score);
        PlayerPrefs.SetInt("ContinueWave", wave);
        PlayerPrefs.SetInt("ContinueCubes", cubes);
        PlayerPrefs.SetInt("ContinueCombo", combo);
    }

    public static int GetInfinityContinueStatusScore()
    {
        return PlayerPrefs.GetInt("ContinueScore");
    }

    public static int GetInfinityContinueStatusWave()
    {
        return PlayerPrefs.GetInt("ContinueWave");
    }

    public static int GetInfinityContinueStatusCubes()
    {
        return PlayerPrefs.GetInt("ContinueCubes");
    }

    public static int GetInfinityContinueStatusCombo()
    {
        return PlayerPrefs.GetInt("ContinueCombo");
    }

    public static void ClearInfinityContinueStatus()
    {
        SetInfinityContinueStatus(0, 0, 0, 0);
    }

    /// <summary>
    /// Each request uses up one key: the stored key plus one.
    /// </summary>
    public static string GetNextKey()
    {
        string key = (long.Parse(PlayerPrefs.GetString("SecurityKey", "0")) + 1).ToString();
        SetSecurityKey(key);
        return key;
    }

    public static void SetSecurityKey(string key)
    {
        PlayerPrefs.SetString("SecurityKey", key);
    }

    public static int GetVibration()
    {
        return PlayerPrefs.GetInt("Vibration");
    }
}
