// Stand-in for the Arcalet game-account and score SDK. Not the real SDK: accounts and
// leaderboards live in memory; callbacks and events are queued and fire from EventDispatcher().
using System;
using System.Collections;
using System.Collections.Generic;

public delegate void OnCallCompletion(int code, object token);
public delegate void OnCallCompletionWithData(int code, object data, object token);

/// <summary>
/// A session with the service. Code 0 is success; a failed sign-in also reports state 901
/// (disconnected).
/// </summary>
public class ArcaletGame : IDisposable
{
    internal const int Refused = 1;
    internal readonly string UserId;
    internal bool SignedIn;
    readonly string m_passwd;
    List<Action> m_events = new List<Action>();
    bool m_disposed;

    public event Action<int, ArcaletGame> onCompletion;
    public event Action<int, int, ArcaletGame> onStateChanged;

    /// <summary>
    /// A session without an account: it can only apply for a new user.
    /// </summary>
    public ArcaletGame()
    {
    }

    public ArcaletGame(string userid, string passwd, string gguid, string sguid, byte[] certificate)
    {
        UserId = userid;
        m_passwd = passwd;
    }

    public bool EventDispatcherRequired { get { return !m_disposed; } }

    /// <summary>
    /// Signs in; any non-empty user id and password are accepted, since accounts outlive this memory.
    /// </summary>
    public void STALaunch()
    {
        int code = string.IsNullOrEmpty(UserId) || string.IsNullOrEmpty(m_passwd) ? Refused : 0;
        Queue(() =>
        {
            SignedIn = code == 0;
            if (onCompletion != null) onCompletion(code, this);
            if (code != 0 && onStateChanged != null) onStateChanged(901, code, this);
        });
    }

    internal void Queue(Action a)
    {
        if (!m_disposed) m_events.Add(a);
    }

    public void EventDispatcher()
    {
        List<Action> due = m_events;
        m_events = new List<Action>();
        foreach (Action a in due)
        {
            if (!m_disposed) a();
        }
    }

    public void Dispose()
    {
        m_disposed = true;
        SignedIn = false;
        m_events.Clear();
    }
}

public static class ArcaletSystem
{
    /// <summary>
    /// Makes a new account; the callback gets a Hashtable with "userid" and "passwd".
    /// </summary>
    public static void ApplyNewUser(ArcaletGame game, string gguid, byte[] gamecode, OnCallCompletionWithData cb, object token, bool usePSTA)
    {
        Hashtable account = new Hashtable { { "userid", NewKey() }, { "passwd", NewKey() } };
        game.Queue(() => cb(0, account, token));
    }

    static string NewKey()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 16);
    }
}

/// <summary>
/// Leaderboards: every committed score is kept, per leaderboard, best first.
/// </summary>
public static class ArcaletScore
{
    static readonly Dictionary<string, List<Hashtable>> s_boards = new Dictionary<string, List<Hashtable>>();

    public static void CommitLeaderBoard(ArcaletGame game, string lguid, int tag, string score, OnCallCompletion cb, object token)
    {
        game.Queue(() =>
        {
            if (!game.SignedIn)
            {
                cb(ArcaletGame.Refused, token);
                return;
            }
            long s = long.Parse(score);
            List<Hashtable> board = Board(lguid);
            int i = board.FindIndex(e => (long)e["score"] < s);
            board.Insert(i < 0 ? board.Count : i, new Hashtable { { "userid", game.UserId }, { "score", s } });
            cb(0, token);
        });
    }

    /// <summary>
    /// Answers a List of Hashtable rows ("userid", "score"), best first. All kept scores are of
    /// this run, so every period (type, ex) gives the same rows.
    /// </summary>
    public static void GetLeaderBoard(ArcaletGame game, string lguid, int type, int ex, OnCallCompletionWithData cb, object token)
    {
        game.Queue(() =>
        {
            if (game.SignedIn) cb(0, Board(lguid).ConvertAll(e => (Hashtable)e.Clone()), token);
            else cb(ArcaletGame.Refused, null, token);
        });
    }

    static List<Hashtable> Board(string lguid)
    {
        if (!s_boards.ContainsKey(lguid)) s_boards[lguid] = new List<Hashtable>();
        return s_boards[lguid];
    }

    public static void Reset()
    {
        s_boards.Clear();
    }
}
