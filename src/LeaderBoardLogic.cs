using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The leaderboard screen. Start submits the last game; the server's replies come back through
/// LeaderBoardCS into the List methods, which make one row per Item, and each first part asks for
/// the player's neighbours. A one-minute game goes to the friends board, any other to the country
/// board and then the global board.
/// </summary>
public class LeaderBoardLogic : MonoBehaviour
{
    public List<string> FriendsData = new List<string>();
    public XMLNode CurNode;
    public string CurNodeString;
    public float StandardY;

    public GameObject m_rowPrefab;
    public float m_rowGap = 150f;
    public float m_fadeTime = 1.0f;

    private KtServer m_ktServer;
    private LeaderBoardCS m_leaderBoardCS;
    private float m_nextY;
    private float m_lastMouseY;

    /// <summary>
    /// Rows by the part of the board they show; a part that comes again starts the board anew.
    /// </summary>
    private Dictionary<string, List<GameObject>> m_rows = new Dictionary<string, List<GameObject>>();

    void Start()
    {
        FadeInOut.FadeOut(new Color(0.0f, 0.0f, 0.0f, 1.0f), m_fadeTime, false);

        GameObject server = GameObject.Find("ktServerMgr_Dummy");
        m_ktServer = server.GetComponent<KtServer>();
        m_leaderBoardCS = server.GetComponent<LeaderBoardCS>();
        m_nextY = m_rowPrefab.transform.position.y;

        // The friends board is reached through AddFriend, whose reply writes the best score.
        if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
        {
            GetFriendsPlaying();
        }
        else
        {
            m_ktServer.WriteLeaderBoard(GlobalConfigObject.GetCurScore());
        }
    }

    void Update()
    {
        // A drag scrolls the rows.
        if (Input.GetMouseButtonDown(0))
        {
            m_lastMouseY = Input.mousePosition.y;
        }
        else if (Input.GetMouseButton(0))
        {
            StandardY += m_lastMouseY - Input.mousePosition.y;
            m_lastMouseY = Input.mousePosition.y;
        }
    }

    /// <summary>
    /// Asks the Facebook plug-in for the friends and sends them to the server.
    /// </summary>
    public void GetFriendsPlaying()
    {
        Facebook.instance.getFriends(delegate(List<string> friends)
        {
            FriendsData = friends;
            StartCoroutine(m_leaderBoardCS.AddFriend(m_ktServer.ID, FriendsData));
        });
    }

    public void ListRankingReady()
    {
        ListRows("Friend");
        m_ktServer.LoadSecondPartFBLeaderBoard();
    }

    public void ListSecondPart()
    {
        ListRows("FriendSecond");
    }

    public void StartListCountryRanking()
    {
        ListRows("Country");
        StartCoroutine(m_leaderBoardCS.GetSecondPartCountryRankings(m_ktServer.ID, "155"));
    }

    public void ListSecondPartCountryRanking()
    {
        ListRows("CountrySecond");
        m_ktServer.LoadGlobalLeaderBoardFull();
    }

    public void StartListGlobalRanking()
    {
        ListRows("Global");
        StartCoroutine(m_leaderBoardCS.GetSecondPartGlobalRankings(m_ktServer.ID));
    }

    public void ListSecondPartGlobalRanking()
    {
        ListRows("GlobalSecond");
    }

    /// <summary>
    /// One row per Item of CurNode, below the rows already shown; rank 1 is gold and the
    /// player's own rank is highlighted.
    /// </summary>
    void ListRows(string part)
    {
        if (m_rows.ContainsKey(part))
        {
            foreach (List<GameObject> rows in m_rows.Values)
            {
                foreach (GameObject old in rows)
                {
                    Destroy(old);
                }
            }
            m_rows.Clear();
            m_nextY = m_rowPrefab.transform.position.y;
        }
        m_rows[part] = new List<GameObject>();

        XMLNodeList items = CurNode.GetNodeList("Item");
        if (items == null)
        {
            return;
        }
        string myRank = CurNode.GetValue("Rank>0>_text");
        foreach (XMLNode item in items)
        {
            GameObject go = (GameObject)Instantiate(m_rowPrefab);
            go.transform.position = new Vector3(m_rowPrefab.transform.position.x, m_nextY - StandardY, m_rowPrefab.transform.position.z);
            m_rows[part].Add(go);

            LeaderBoardContents row = go.GetComponent<LeaderBoardContents>();
            string rank = item.GetValue("Rank>0>_text");
            string name = item.GetValue("Name>0>_text");
            string score = item.GetValue("Score>0>_text");
            if (part.StartsWith("Friend"))
            {
                row.SetData(rank, name, score, item.GetValue("Username>0>_text"));
            }
            else if (part.StartsWith("Country"))
            {
                row.SetCountryData(rank, name, score, item.GetValue("Country>0>_text"));
            }
            else
            {
                row.SetGlobalData(rank, name, score, item.GetValue("Country>0>_text"));
            }
            row.startY = m_nextY;
            m_nextY -= m_rowGap;

            if (rank == "1")
            {
                row.SetGold();
            }
            if (rank == myRank)
            {
                row.SetHighLight();
            }
        }
    }
}
