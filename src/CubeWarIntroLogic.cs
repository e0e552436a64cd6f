/*
 * Finds the kept server object, polls every 0.1 seconds until its KtServer has an ID, then starts
 * two LeaderBoardCS requests: this week's top three and the date code. The remaining methods read
 * CurNode and CurWeekDatecode, which this class never sets, so those fields must hold the reply
 * before the methods are called.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The title's weekly board: this week's top three countries and last week's champion, asked
/// from the server through LeaderBoardCS once the player is logged in.
/// </summary>
public class CubeWarIntroLogic : MonoBehaviour
{
    public XMLNode CurNode;
    public string curNodeString;
    public string CurWeekDatecode;

    public LeaderBoardContents[] m_TopThree;
    public LeaderBoardContents m_LastWeekChamp;

    private KtServer m_ktServer;
    private LeaderBoardCS m_leaderBoardCS;

    void Start()
    {
        GameObject server = GameObject.Find("ktServerMgr_Dummy");
        m_ktServer = server.GetComponent<KtServer>();
        m_leaderBoardCS = server.GetComponent<LeaderBoardCS>();
        StartCoroutine(AskWhenLoggedIn());
    }

    IEnumerator AskWhenLoggedIn()
    {
        // A null or empty ID means the login has not finished; the requests send that ID.
        while (string.IsNullOrEmpty(m_ktServer.ID))
        {
            yield return new WaitForSeconds(0.1f);
        }
        ReGetCurTopThree();
        GetLastWeekDateCode();
    }

    public void ReGetCurTopThree()
    {
        StartCoroutine(m_leaderBoardCS.GetCurTopThree(m_ktServer.ID));
    }

    public void GetLastWeekDateCode()
    {
        StartCoroutine(m_leaderBoardCS.GetDateCode(m_ktServer.ID, "155"));
    }

    /// <summary>
    /// Asks for the week before CurWeekDatecode ("yyyyww", ISO weeks).
    /// </summary>
    public void GetLastWeekChamp()
    {
        // Week 1 steps back into the previous ISO year, so the year and week are read again from
        // the new date instead of subtracting one from the week.
        DateTime lastWeek = ISOWeek.ToDateTime(int.Parse(CurWeekDatecode.Substring(0, 4)), int.Parse(CurWeekDatecode.Substring(4)), DayOfWeek.Monday).AddDays(-7);
        // The "00" format keeps the week at two digits, so week 5 gives "05".
        string code = ISOWeek.GetYear(lastWeek).ToString("0000") + ISOWeek.GetWeekOfYear(lastWeek).ToString("00");
        StartCoroutine(m_leaderBoardCS.GetLastWeekChamp(m_ktServer.ID, code));
    }

    public void ListGlobalRanking()
    {
        XMLNodeList items = CurNode.GetNodeList("Item");
        // Stops at the fewer of the items and the rows; no list fills nothing.
        for (int i = 0; items != null && i < items.Count && i < m_TopThree.Length; i++)
        {
            SetRow(m_TopThree[i], (XMLNode)items[i]);
        }
    }

    public void ListLastWeekChamp()
    {
        XMLNodeList items = CurNode.GetNodeList("Item");
        if (items != null && items.Count > 0)
        {
            SetRow(m_LastWeekChamp, (XMLNode)items[0]);
        }
    }

    void SetRow(LeaderBoardContents row, XMLNode item)
    {
        row.SetCountryData(item.GetValue("Rank>0>_text"), item.GetValue("Name>0>_text"), item.GetValue("Score>0>_text"), item.GetValue("Country>0>_text"));
        // Compared as text, so only exactly "1" turns gold.
        if (item.GetValue("Rank>0>_text") == "1")
        {
            row.SetGold();
        }
    }
}
