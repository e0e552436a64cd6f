// Stand-in for the game's gateway server (players, cube counts, friends and weekly leaderboards, spoken as XML
// over HTTP POST). It is a stand-in: everything lives in memory, and in a JSON file of its players when one is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;

public class GameServer : IDisposable
{
    /// <summary>The country new players are put in; a stand-in has no place to look a player up.</summary>
    public static string Country = "Taiwan";

    /// <summary>The server's clock (UTC); it decides the week a score belongs to.</summary>
    public Func<DateTime> Clock = () => DateTime.UtcNow;

    public string Url { get; private set; }

    class Record
    {
        public int Best;
        public Dictionary<string, int> Weekly = new Dictionary<string, int>();
    }

    class Player
    {
        public string ID;
        public string Country;
        public long Key;
        public int Cubes;
        public string Info = "";
        public Dictionary<string, Record> Records = new Dictionary<string, Record>();
        public List<string> Friends = new List<string>();
    }

    class Row
    {
        public string Name, Username, Country, Info;
        public int Score;
        public bool Mine;
    }

    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

    readonly HttpListener m_listener = new HttpListener();
    readonly Dictionary<string, Player> m_players = new Dictionary<string, Player>();
    readonly Random m_random = new Random();
    readonly string m_file;

    /// <summary>With a file, the players are loaded from it when it exists and written to it after each request.</summary>
    public GameServer(string file = null)
    {
        m_file = file;
        if (file != null && File.Exists(file))
        {
            m_players = JsonSerializer.Deserialize<Dictionary<string, Player>>(File.ReadAllText(file), Json);
        }
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        m_listener.Prefixes.Add(Url);
        m_listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        m_listener.Close();
    }

    /// <summary>One request at a time, in the order they arrive.</summary>
    void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = m_listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            string reply;
            int status = 200;
            lock (m_players)
            {
                try
                {
                    reply = Answer(form.GetValueOrDefault("xml", ""), form.GetValueOrDefault("psc", ""));
                    if (m_file != null)
                    {
                        File.WriteAllText(m_file, JsonSerializer.Serialize(m_players, Json));
                    }
                }
                catch (Exception e)
                {
                    status = 400;
                    reply = e.Message;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static string Md5(string s)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    static string WeekCode(DateTime day)
    {
        return System.Globalization.ISOWeek.GetYear(day).ToString("0000") + System.Globalization.ISOWeek.GetWeekOfYear(day).ToString("00");
    }

    /// <summary>
    /// Checks the signature and the security key, then carries out the command. A wrong psc, or a key not above
    /// the last one issued or accepted for the player, is answered with a fresh key only.
    /// </summary>
    string Answer(string xml, string psc)
    {
        XElement req = XDocument.Parse(xml).Root.Element("Player");
        Func<string, string> v = name => (string)req.Element(name) ?? "";
        string id = v("ID");
        Player p;
        if (!m_players.TryGetValue(id, out p))
        {
            p = new Player { ID = id, Country = Country };
            m_players[id] = p;
        }

        long key;
        if (psc != Md5("RocketCube:" + xml) || !long.TryParse(v("SK"), out key) || key <= p.Key || v("Command") == "Login")
        {
            p.Key += m_random.Next(1, 1000);
            return Reply("<SK>" + p.Key + "</SK>");
        }
        p.Key = key;

        switch (v("Command"))
        {
            case "UpdateCubes":
                p.Cubes = int.Parse(v("Cubes"));
                return Reply("<Cubes>" + p.Cubes + "</Cubes>");
            case "GetCubes":
                return Reply("<Cubes>" + p.Cubes + "</Cubes>");
            case "UpdateRecord":
            {
                string board = v("Mode") == "Friend" ? "Friend" : "Main";
                Record rec = GetRecord(p, board);
                int score = int.Parse(v("Score"));
                string week = WeekCode(Clock());
                rec.Best = Math.Max(rec.Best, score);
                rec.Weekly[week] = Math.Max(rec.Weekly.GetValueOrDefault(week), score);
                if (board == "Main")
                {
                    p.Info = v("Info");
                }
                return Reply(Tag("Rank", MyRank(Board(p, v("Mode"), week))));
            }
            case "GetRecord":
            {
                Record rec = GetRecord(p, v("Type") == "Friend" ? "Friend" : "Main");
                return Reply("<Score>" + rec.Best + "</Score>" + Tag("Info", p.Info));
            }
            case "GetRank":
                return Rank(p, req, v);
            case "AddFriends":
            case "RemoveFriends":
                foreach (XElement f in req.Elements("Friend"))
                {
                    string name = (string)f.Element("Username");
                    p.Friends.Remove(name);
                    if (v("Command") == "AddFriends")
                    {
                        p.Friends.Add(name);
                    }
                }
                return Reply("<Friends>" + p.Friends.Count + "</Friends>");
        }
        throw new InvalidDataException("unknown command " + v("Command"));
    }

    static Record GetRecord(Player p, string board)
    {
        Record rec;
        if (!p.Records.TryGetValue(board, out rec))
        {
            rec = new Record();
            p.Records[board] = rec;
        }
        return rec;
    }

    /// <summary>
    /// Rows of a board, best first: countries by the sum of their players' weekly bests, players by their best
    /// overall, or the player and friends by their friends-board best.
    /// </summary>
    List<Row> Board(Player me, string mode, string week)
    {
        IEnumerable<Row> rows;
        if (mode == "Country")
        {
            rows = m_players.Values.Where(q => q.Records.ContainsKey("Main") && q.Records["Main"].Weekly.ContainsKey(week))
                .GroupBy(q => q.Country)
                .Select(g => new Row { Name = g.Key, Username = "", Country = g.Key, Info = "", Score = g.Sum(q => q.Records["Main"].Weekly[week]), Mine = g.Key == me.Country });
        }
        else if (mode == "Global")
        {
            rows = m_players.Values.Where(q => q.Records.ContainsKey("Main"))
                .Select(q => new Row { Name = q.ID, Username = q.ID + ":" + q.ID, Country = q.Country, Info = q.Info, Score = q.Records["Main"].Best, Mine = q == me });
        }
        else
        {
            // A friend's username is "name:id"; its score is that of the player with that id, if there is one.
            rows = me.Friends.Select(f =>
            {
                string[] t = f.Split(':');
                Player q;
                m_players.TryGetValue(t.Length > 1 ? t[1] : f, out q);
                return new Row { Name = t[0], Username = f, Country = q != null ? q.Country : "", Info = "", Score = q != null && q.Records.ContainsKey("Friend") ? q.Records["Friend"].Best : 0 };
            }).Append(new Row { Name = me.ID, Username = me.ID + ":" + me.ID, Country = me.Country, Info = "", Score = GetRecord(me, "Friend").Best, Mine = true });
        }
        return rows.OrderByDescending(r => r.Score).ThenBy(r => r.Name, StringComparer.Ordinal).ToList();
    }

    static string MyRank(List<Row> rows)
    {
        int i = rows.FindIndex(r => r.Mine);
        return i < 0 ? "" : (i + 1).ToString();
    }

    /// <summary>
    /// GetRank: Count rows from the top, or Backward/Forward rows around the player's own row.
    /// </summary>
    string Rank(Player p, XElement req, Func<string, string> v)
    {
        string week = v("Datecode") == "" || v("Datecode") == "Weekly" ? WeekCode(Clock()) : v("Datecode");
        List<Row> rows = Board(p, v("Mode"), week);
        int from = 0, to = rows.Count;
        if (v("Backward") != "" || v("Forward") != "")
        {
            int mine = rows.FindIndex(r => r.Mine);
            from = mine < 0 ? 0 : Math.Max(0, mine - int.Parse("0" + v("Backward")));
            to = mine < 0 ? 0 : Math.Min(rows.Count, mine + 1 + int.Parse("0" + v("Forward")));
        }
        else if (v("Count") != "")
        {
            to = Math.Min(rows.Count, int.Parse(v("Count")));
        }
        StringBuilder sb = new StringBuilder(Tag("Rank", MyRank(rows)) + "<Weekly><Datecode>" + week + "</Datecode></Weekly>");
        for (int i = from; i < to; i++)
        {
            Row r = rows[i];
            sb.Append("<Item>" + Tag("Rank", (i + 1).ToString()) + Tag("Name", r.Name) + Tag("Score", r.Score.ToString()) + Tag("Username", r.Username) + Tag("Country", r.Country) + Tag("Info", r.Info) + "</Item>");
        }
        return Reply(sb.ToString());
    }

    /// <summary>An element, written self-closed when empty.</summary>
    static string Tag(string name, string value)
    {
        return string.IsNullOrEmpty(value) ? "<" + name + "/>" : "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
    }

    static string Reply(string content)
    {
        return "<Root><Player>" + content + "</Player></Root>";
    }
}
