using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's link to its gateway server, kept for the whole run on ktServerMgr_Dummy. It logs in,
/// keeps the cube count in step and starts the leaderboard requests of the LeaderBoardCS beside it.
/// </summary>
public class KtServer : MonoBehaviour
{
    public string DLString;
    public string ID;
    public bool ShowLog;
    public string ServerDebugFlag = "0";
    public XMLParser xmlParser = new XMLParser();
    public string UserRank;

    /// <summary>
    /// Set in the scene; no address is written in the code.
    /// </summary>
    public string GatewayURL;

    private LeaderBoardCS m_leaderBoardCS;

    void Awake()
    {
        m_leaderBoardCS = GetComponent<LeaderBoardCS>();
        m_leaderBoardCS.SetServer(this);
    }

    public string GetGatewayURL()
    {
        return GatewayURL;
    }

    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 text, the psc the server checks.
    /// </summary>
    public string Hash(string s)
    {
        byte[] digest = MD5.HashData(Encoding.UTF8.GetBytes(s));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in digest)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    public void Login()
    {
        StartCoroutine(DoLogin());
    }

    /// <summary>
    /// arcaletLogin launches its session, first getting a system account from the account service
    /// when none is stored.
    /// </summary>
    IEnumerator DoLogin()
    {
        GetComponent<arcaletLogin>().Login();
        while (string.IsNullOrEmpty(GlobalConfigObject.GetSysAcc()))
        {
            yield return new WaitForSeconds(0.1f);
        }

        string account = GlobalConfigObject.GetSysAcc();
        WWW www = Post("<Command>Login</Command><ID>" + SecurityElement.Escape(account) + "</ID>");
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }

        DLString = www.text;
        GlobalConfigObject.SetSecurityKey(xmlParser.Parse(www.text).GetValue("Root>0>Player>0>SK>0>_text"));
        ID = account;
    }

    public void WriteLeaderBoard(int score)
    {
        StartCoroutine(m_leaderBoardCS.UpdateRecord(ID, "Country", score.ToString()));
    }

    public void WriteLeaderBoardDown(string rank)
    {
        UserRank = rank;
    }

    public void WriteFBLeaderBoard(int score)
    {
        StartCoroutine(m_leaderBoardCS.UpdateFBRecord(ID, score.ToString()));
    }

    public void LoadCountryLeaderBoardFull()
    {
        StartCoroutine(m_leaderBoardCS.GetCountryRankings(ID, "155"));
    }

    public void LoadGlobalLeaderBoardFull()
    {
        StartCoroutine(m_leaderBoardCS.GetGlobalRankings(ID, "6"));
    }

    public void LoadFBLeaderBoard()
    {
        StartCoroutine(m_leaderBoardCS.GetFBRanking(ID, "6"));
    }

    public void LoadSecondPartFBLeaderBoard()
    {
        StartCoroutine(m_leaderBoardCS.GetSecondPartFBRanking(ID));
    }

    public void LoadLeaderboardDown(string rank)
    {
        UserRank = rank;
    }

    public void UpdateCubeNum(int num)
    {
        StartCoroutine(DoUpdateCubeNum(num));
    }

    IEnumerator DoUpdateCubeNum(int num)
    {
        WWW www = Post("<Command>UpdateCubes</Command><ID>" + SecurityElement.Escape(ID) + "</ID><Cubes>" + num + "</Cubes>");
        yield return www;
        if (Refreshed(www))
        {
            UpdateCubeNum(num);
        }
    }

    /// <summary>
    /// Hands the server's count, plus what changed while offline, to the shop on Main Camera; the
    /// offline part is then cleared and the sum uploaded.
    /// </summary>
    public void GetLatsetCubeNum()
    {
        StartCoroutine(DoGetLatestCubeNum());
    }

    IEnumerator DoGetLatestCubeNum()
    {
        WWW www = Post("<Command>GetCubes</Command><ID>" + SecurityElement.Escape(ID) + "</ID>");
        yield return www;
        if (Refreshed(www))
        {
            GetLatsetCubeNum();
        }
        else if (string.IsNullOrEmpty(www.error))
        {
            int offline = GlobalConfigObject.GetAccumulateCubeNum();
            int cubes = int.Parse(xmlParser.Parse(www.text).GetValue("Root>0>Player>0>Cubes>0>_text")) + offline;
            GlobalConfigObject.ClearAccumulateCubeNum();
            GlobalConfigObject.SetNumCubes(cubes);
            GameObject.Find("Main Camera").GetComponent<BuyCubesLogic>().SetLatestCubeNum(cubes);
            if (offline != 0)
            {
                UpdateCubeNum(cubes);
            }
        }
    }

    /// <summary>
    /// Signs and posts one request body, as LeaderBoardCS does, with the next security key.
    /// </summary>
    WWW Post(string content)
    {
        string body = "<Root><Player>" + content + "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
        if (ShowLog) Debug.Log(body);
        WWWForm form = new WWWForm();
        form.AddField("xml", WWW.UnEscapeURL(body));
        form.AddField("DebugFlags", ServerDebugFlag);
        form.AddField("psc", Hash("RocketCube:" + body));
        return new WWW(GatewayURL, form);
    }

    /// <summary>
    /// True when the reply carried a new key instead of an answer; the key is stored.
    /// </summary>
    bool Refreshed(WWW www)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            return false;
        }
        DLString = www.text;
        string key = xmlParser.Parse(www.text).GetValue("Root>0>Player>0>SK>0>_text");
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        GlobalConfigObject.SetSecurityKey(key);
        return true;
    }
}
