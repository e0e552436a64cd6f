/*
 * Keeps one Arcalet game session alive across scene loads. Login launches the session with stored
 * system credentials, or first applies for a new system account and saves it. Update pumps the
 * service's event dispatcher whenever the service requires it. WriteLeaderBoard and
 * LoadLeaderBoard start asynchronous requests whose callbacks set done flags and rank strings,
 * which callers poll through the public getters. The ag field also serves as a busy marker: while
 * it is non-null, Login does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class arcaletLogin : MonoBehaviour
{
    const string gguid = "YOUR_GAME_GUID";
    const string sguid = "YOUR_SECRET_GUID";
    const string lguid = "YOUR_LEADERBOARD_GUID";

    int ScoreLB_Tag = 0;

    bool b_ScoreLB_WriteDone = false;
    bool b_ScoreLB_LoadDone = false;
    int m_curScore = 0;
    /// <summary>
    /// Both rank strings read "-" until a load callback fills them.
    /// </summary>
    string m_bestRank = "-";
    string m_globalRank = "-";

    ArcaletGame ag;

    bool onLogin = false;

    // Placeholder: game service certificate bytes
    byte[] certificate = {
		0x00
		};

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
        system_acc = GlobalConfigObject.GetSysAcc();
        system_pw = GlobalConfigObject.GetSysPw();

        b_ScoreLB_WriteDone = false;
        b_ScoreLB_LoadDone = false;
        m_bestRank = "-";
        m_globalRank = "-";
        m_curScore = 0;

    }

    // Update is called once per frame
    void Update()
    {
        if (ag != null && ag.EventDispatcherRequired)
        {
            ag.EventDispatcher();
        }
    }

    void OnApplicationQuit()
    {
        if (ag != null)
        {
            ag.Dispose();
        }
    }

    public void Login()
    {
        // Also blocks Login during account creation, because GetSysAccount keeps a bare game
        // object in ag.
        if (ag != null) return;

        if (String.IsNullOrEmpty(system_acc) || String.IsNullOrEmpty(system_pw))
        {
            GetSysAccount();
        }
        else
        {
            ArcaletLaunch(system_acc, system_pw);
        }
    }

    public void Logout()
    {
        if (ag != null)
        {
            ag.Dispose();
            // Clearing ag lets a later Login launch again.
            ag = null;
        }
    }

    void ArcaletLaunch(string username, string password)
    {
        ag = new ArcaletGame(username, password, gguid, sguid, certificate);
        // Handlers are attached before STALaunch so the completion and state events reach this
        // object.
        ag.onStateChanged += OnArcaletStateChanged;
        ag.onCompletion += CB_ArcaletLaunch;
        ag.STALaunch();
    }

    void CB_ArcaletLaunch(int code, ArcaletGame game)
    {
        if (code == 0)
        {
            Debug.Log("Login Successed");
            onLogin = true;
        }
        else
        {
            // ag stays set after a failed launch, so Login will not retry until Logout or a
            // disconnect clears it.
            Debug.LogWarning("Login Failed - Code:" + code);
        }
    }

    void OnArcaletStateChanged(int state, int code, ArcaletGame game)
    {
        Debug.Log("Arcalet State Changed - State:" + state + " Code:" + code);

        // States of 900 or above are treated as a disconnection; ag is disposed and cleared so
        // Login can start over.
        if (state >= 900)
        {
            Debug.LogWarning("Arcalet game disconnect");
            ag.Dispose();
            ag = null;
        }
    }

    void GetSysAccount()
    {
        ag = new ArcaletGame();
        ArcaletSystem.ApplyNewUser(ag, gguid, certificate, CB_GetSysAccount, null, true);
    }

    /// <summary>
    /// Static, so the credentials outlive this instance and are shared by every instance.
    /// </summary>
    static string system_acc = string.Empty;
    static string system_pw = string.Empty;

    void CB_GetSysAccount(int code, object data, object token)
    {
        // Drops the temporary object used for the account request before the real session is
        // launched.
        ag = null;

        if (code == 0)
        {
            Hashtable account = data as Hashtable;
            system_acc = account["userid"].ToString();
            system_pw = account["passwd"].ToString();
            Debug.Log("Get Account Successed - Account:" +  system_acc);

            // Saved so that the next Start reads them and Login skips account creation.
            GlobalConfigObject.SetSysAcc(system_acc);
            GlobalConfigObject.SetSysPw(system_pw);
            
        
            ArcaletLaunch(system_acc, system_pw);
        }
        else
        {
            Debug.LogWarning("Get Account Failed - Error:" + code);
        }
    }
    
    // Ranking System

    public string GetBestRankStr()
    {
        return m_bestRank;
    }

    public string GetGlobalRankStr()
    {
        return m_globalRank;
    }

    public bool IsLeaderBoardWrited()
    {
        return b_ScoreLB_WriteDone;
    }

    public void WriteLeaderBoard(int val)
    {
        // Kept for CB_LoadLeaderBoard, which finds the global rank by matching this score.
        m_curScore = val;
        b_ScoreLB_WriteDone = false;
        ArcaletScore.CommitLeaderBoard(ag, lguid, ScoreLB_Tag, val.ToString(), CB_WriteLeaderBoard, "Token-Score");
    }

    void CB_WriteLeaderBoard(int code, object token)
    {
        if (code == 0)
        {
            string token_str = token.ToString();
            Debug.Log("WriteLeaderBoard : " + token_str + " Successed");
            b_ScoreLB_WriteDone = true;
        }
        else
        {
            Debug.LogWarning("WriteLeaderBoard Failed - Error:" + code);
        }
    }

    public bool IsLeaderBoardLoaded()
    {
        return b_ScoreLB_LoadDone;
    }

    public void LoadLeaderBoard()
    {
        m_bestRank = "-";
        m_globalRank = "-";
        b_ScoreLB_LoadDone = false;
        ArcaletScore.GetLeaderBoard(ag, lguid, 2, 0, CB_LoadLeaderBoard, null);
    }

    void CB_LoadLeaderBoard(int code, object data, object token)
    {
        if (code == 0)
        {
            List<Hashtable> Leaders = data as List<Hashtable>;
            Debug.Log("LoadLeaderBoard Successed - LeaderBoard Count : " + Leaders.Count);

            int count = Leaders.Count;
            // If this account is absent, the best rank stays "-" and the global rank is one past
            // the list, for example "6" for five entries.
            int rank_best = count + 1;
            int rank_global = count + 1;

            m_globalRank = rank_global.ToString();

            for (int i = 0; i < count; i++)
            {
                if (Leaders[i]["userid"].ToString() == system_acc)
                {
                    // Only the first entry for this account passes this test, because later
                    // indexes are never below the rank already set.
                    if (i < rank_best)
                    {
                        rank_best = i + 1;
                        m_bestRank = rank_best.ToString();
                    }

                    // Scores are compared as strings. For example, five entries with this account
                    // at indexes 1 and 3 and the current score at index 3 give a best rank of "2"
                    // and a global rank of "4".
                    if (Leaders[i]["score"].ToString() == m_curScore.ToString())
                    {
                        rank_global = i + 1;
                        m_globalRank = rank_global.ToString();
                        break;
                    }
                }
            }

            b_ScoreLB_LoadDone = true;
        }
        else
        {
            Debug.LogWarning("LoadLeaderBoard Failed - Error:" + code);
        }
    }
}
