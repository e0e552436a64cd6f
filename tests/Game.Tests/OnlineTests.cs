/*
 * Tests that drive the game frame by frame against a local GameServer and also send requests
 * straight to the server as other players. Each request is a form with the XML body, a DebugFlags
 * field and a psc signature. The XML carries the player ID and a security key (SK): a login sent
 * with key 0 returns a fresh SK, and the next command must carry that key plus one. Game state
 * lives in static classes such as GlobalConfigObject, Facebook and GameServer.Country, so each
 * test sets them before or during LogIn and reads the results after Engine.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Login, cube sync, leaderboards, Facebook login and the title's weekly board against the GameServer stand-in.</summary>
[Collection("game")]
public class OnlineTests
{
    /// <summary>
    /// Shared by every direct request, which goes out at once and does not queue behind the game's
    /// own WWW requests.
    /// </summary>
    static readonly HttpClient Http = new HttpClient();

    /// <summary>
    /// Blocks on .Result until the reply has been parsed. Passing psc replaces the computed
    /// signature, which lets ServerRules send a wrong one.
    /// </summary>
    static XMLNode Post(GameServer server, string xml, string psc = null)
    {
        var form = new Dictionary<string, string> { { "xml", xml }, { "DebugFlags", "0" }, { "psc", psc ?? Md5("RocketCube:" + xml) } };
        return new XMLParser().Parse(Http.PostAsync(server.Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
    }

    /// <summary>
    /// Convert.ToHexString gives upper-case hex, so the signature is lowered to lower-case hex.
    /// </summary>
    static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

    /// <summary>
    /// The command content comes first inside Player, then ID and SK; with key 0 this is the shape
    /// of a login.
    /// </summary>
    static string Body(string id, string content, long key) => "<Root><Player>" + content + "<ID>" + id + "</ID><SK>" + key + "</SK></Player></Root>";

    /// <summary>
    /// Paths alternate element names with list indices and end in _text for the element's text; the
    /// stale-key check expects null when the element is absent.
    /// </summary>
    static string Value(XMLNode reply, string path) => reply.GetValue("Root>0>Player>0>" + path + ">0>_text");

    /// <summary>Another client: logs in as id for a fresh key, then sends one command signed with the next key.</summary>
    static XMLNode Ask(GameServer server, string id, string content)
    {
        // If the login replies SK 41, the command is sent with 42. Each call logs in again, so it
        // works after any earlier request for the same id.
        long key = long.Parse(Value(Post(server, Body(id, "<Command>Login</Command>", 0)), "SK"));
        return Post(server, Body(id, content, key + 1));
    }

    /// <summary>
    /// Records a score for another player in the given board mode, under whatever
    /// GameServer.Country is set at the time.
    /// </summary>
    static void Score(GameServer server, string id, string mode, int score) =>
        Ask(server, id, "<Command>UpdateRecord</Command><Mode>" + mode + "</Mode><Score>" + score + "</Score>");

    /// <summary>Play on level 0, then on to the title (by way of the Ads scene); a returning player's account is stored first.</summary>
    static KtServer LogIn(GameServer server, string account = null)
    {
        // The stored account and password have to be set before the tap, so the game logs in with
        // them instead of creating a new account.
        Play.Start(server.Url);
        if (account != null)
        {
            GlobalConfigObject.SetSysAcc(account);
            GlobalConfigObject.SetSysPw("pw");
        }
        Play.Tap("LoginPlayBtn_Dummy");
        // Six seconds of frames lets the login finish and the title appear before the KtServer is
        // read.
        Engine.Run(6);
        return Play.Get<KtServer>("ktServerMgr_Dummy");
    }

    /// <summary>The game scene's score button, pressed at the end of a game that banked 15 cubes.</summary>
    static void PressScore()
    {
        // Level 3 is loaded and given 0.1 s to start before the cube count is set. The button's
        // delayed touch and the two seconds after it cover the submission and the next scene's
        // load.
        Application.LoadLevel(3);
        Engine.Run(0.1f);
        BasicGameLogic.SetGameCubes(15);
        Play.Get<ScoreBtn>("scoreBtn_Dummy").TouchedDelay(1f);
        Engine.Run(2);
    }

    /// <summary>
    /// Gathers rows from every scene object, so rows from all boards on screen are in one list.
    /// </summary>
    static List<LeaderBoardContents> Rows() =>
        Engine.Objects.Select(o => o.GetComponent<LeaderBoardContents>()).Where(r => r != null).ToList();

    /// <summary>
    /// Throws if no row has that name, which fails the test.
    /// </summary>
    static LeaderBoardContents Row(string name) => Rows().First(r => r.m_Data.Name == name);

    static bool Gold(LeaderBoardContents r) => r.CurTextureName == "LeaderBoard3";

    /// <summary>
    /// A row is lit when its sprite shows the "_on" element of its current texture name.
    /// </summary>
    static bool Lit(LeaderBoardContents r) => r.Main.index == r.FlagAtlas.GetIndexByName(r.CurTextureName + "_on");

    /// <summary>
    /// The first session creates an account. Engine.Reset clears the game's state, so the account
    /// and password are stored again before the second start, which must log in with the same ID.
    /// </summary>
    [Fact]
    public void PlayLogsInWithANewSystemAccountAndReusesIt()
    {
        using (var server = new GameServer())
        {
            KtServer kt = LogIn(server);
            string account = GlobalConfigObject.GetSysAcc();
            string password = GlobalConfigObject.GetSysPw();
            Assert.NotEqual("", account);
            Assert.Equal(account, kt.ID);

            Engine.Reset();
            GlobalConfigObject.SetSysAcc(account);
            GlobalConfigObject.SetSysPw(password);
            Scenes.Start(server.Url);
            Play.Tap("LoginPlayBtn_Dummy");
            Engine.Run(1);
            Assert.Equal(account, Play.Get<KtServer>("ktServerMgr_Dummy").ID);
        }
    }

    [Fact]
    public void ShopShowsServerCubesPlusOfflineChangesAndUploadsThem()
    {
        using (var server = new GameServer())
        {
            KtServer kt = LogIn(server);
            GlobalConfigObject.SetNumCubesToServer(500);
            GlobalConfigObject.SetAccumulateCubeNum(20);
            Play.Tap("infinityBtn_Dummy");
            Engine.Run(2);

            Assert.Equal("RCBuyCubeMenu", Application.loadedLevelName);
            Assert.Equal("520", Play.Get<exSpriteFont>("uCubesNum_ex2D").text);
            Assert.Equal(0, GlobalConfigObject.GetAccumulateCubeNum());
            Assert.Equal("520", Value(Ask(server, kt.ID, "<Command>GetCubes</Command>"), "Cubes"));
        }
    }

    /// <summary>
    /// The country is set before each Score, so rival counts for Japan and mate for Taiwan. The
    /// player logs in while Taiwan is still set and scores 700. Taiwan's row then holds 800 (100 +
    /// 700) and ranks second behind Japan's 9000. The global board ranks rival 9000, the player 700
    /// and mate 100.
    /// </summary>
    [Fact]
    public void ScoreButtonSubmitsTheGameAndListsCountryAndGlobalBoards()
    {
        using (var server = new GameServer())
        {
            GameServer.Country = "Japan";
            Score(server, "rival", "Country", 9000);
            GameServer.Country = "Taiwan";
            Score(server, "mate", "Country", 100);
            KtServer kt = LogIn(server);
            GlobalConfigObject.SetCurScore(700);
            PressScore();

            Assert.Equal("LeaderBoard", Application.loadedLevelName);
            Assert.Equal("15", Value(Ask(server, kt.ID, "<Command>GetCubes</Command>"), "Cubes"));
            Assert.True(Gold(Row("Japan")) && !Lit(Row("Japan")));
            Assert.Equal(new[] { "2", "800" }, new[] { Row("Taiwan").m_Data.Rank, Row("Taiwan").m_Data.Score });
            Assert.True(Lit(Row("Taiwan")));
            Assert.Equal(new[] { "1", "2", "3" }, new[] { Row("rival").m_Data.Rank, Row(kt.ID).m_Data.Rank, Row("mate").m_Data.Rank });
            Assert.True(Lit(Row(kt.ID)));
            Assert.Equal(2, Rows().Count(r => r.m_Data.Name == kt.ID));

            // A refreshed key asks for the global board again, not the country board.
            GlobalConfigObject.SetSecurityKey("0");
            // With its key reset, the game's next request is stale. After the retry, only the
            // global board may be listed, so no country row is expected.
            kt.LoadGlobalLeaderBoardFull();
            Engine.Run(1);
            Assert.DoesNotContain(Rows(), r => r.m_Data.Name == "Japan");
            Assert.Equal("1", Row("rival").m_Data.Rank);
        }
    }

    [Fact]
    public void OneMinuteScoreWithoutFacebookLogsInSendsFriendsAndShowsFriendsBoard()
    {
        using (var server = new GameServer())
        {
            // Player 42 has 300 on the friends board. The friend entry maps a name to that ID, and
            // the player's best score of 450 puts them first.
            Score(server, "42", "Friend", 300);
            KtServer kt = LogIn(server);
            Facebook.Friends = new List<string> { "Ann:42" };
            GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.ONEMIN);
            GlobalConfigObject.SetBestScore(450);
            PressScore();
            Assert.Equal("FacebookLogin", Application.loadedLevelName);

            // After the Facebook login the stored Facebook ID is "1" and the score flow goes on to
            // the LeaderBoard scene.
            Play.Tap("LoginFBBtn_Dummy");
            Engine.Run(3);
            Assert.Equal("1", GlobalConfigObject.GetFBID());
            Assert.Equal("LeaderBoard", Application.loadedLevelName);
            Assert.True(Gold(Row(kt.ID)) && Lit(Row(kt.ID)));
            Assert.Equal(new[] { "2", "300" }, new[] { Row("Ann").m_Data.Rank, Row("Ann").m_Data.Score });
        }
    }

    [Fact]
    public void TitleShowsWeeklyTopThreeAndLastWeeksChampion()
    {
        using (var server = new GameServer())
        {
            // now is taken once so that both clocks share it. Player a's 50 falls a week back,
            // which makes Japan last week's champion. This week Japan has only 10, Korea 30 and
            // Taiwan 20, which orders the top three Korea, Taiwan, Japan.
            DateTime now = DateTime.UtcNow;
            server.Clock = () => now.AddDays(-7);
            GameServer.Country = "Japan";
            Score(server, "a", "Country", 50);
            server.Clock = () => now;
            Score(server, "b", "Country", 10);
            GameServer.Country = "Korea";
            Score(server, "c", "Country", 30);
            GameServer.Country = "Taiwan";
            Score(server, "d", "Country", 20);
            LogIn(server);
            Engine.Run(1);

            var intro = Play.Get<CubeWarIntroLogic>("Main Camera");
            Assert.Equal(new[] { "Korea", "Taiwan", "Japan" }, intro.m_TopThree.Select(r => r.name_ex.text));
            Assert.True(Gold(intro.m_TopThree[0]));
            Assert.Equal("Japan", intro.m_LastWeekChamp.name_ex.text);
            Assert.Equal("50", intro.m_LastWeekChamp.score_ex.text);

            // A refreshed key on the date code's request asks for it again.
            intro.m_LastWeekChamp.score_ex.text = "";
            // The text is cleared first, so 50 showing again proves the reply to the repeated
            // request arrived.
            GlobalConfigObject.SetSecurityKey("0");
            intro.GetLastWeekDateCode();
            Engine.Run(1);
            Assert.Equal("50", intro.m_LastWeekChamp.score_ex.text);
        }
    }

    [Fact]
    public void ServerRules()
    {
        using (var server = new GameServer())
        {
            // A wrong psc is refused with a fresh key and nothing is done.
            long key = long.Parse(Value(Post(server, Body("p", "<Command>Login</Command>", 0)), "SK"));
            // The key is correct here (key + 1), so only the wrong psc causes the refusal. The
            // later GetCubes still reads 0.
            XMLNode refused = Post(server, Body("p", "<Command>UpdateCubes</Command><Cubes>9</Cubes>", key + 1), "bad");
            Assert.NotNull(Value(refused, "SK"));
            Assert.Equal("0", Value(Ask(server, "p", "<Command>GetCubes</Command>"), "Cubes"));

            // A stale key gets a fresh SK and nothing is done; the game's retry with the next key then is.
            KtServer kt = LogIn(server);
            // By now the game's logins have moved this ID's key past 1, so key 1 is stale and no
            // Cubes element comes back.
            XMLNode stale = Post(server, Body(kt.ID, "<Command>UpdateCubes</Command><Cubes>9</Cubes>", 1));
            Assert.NotNull(Value(stale, "SK"));
            Assert.Null(Value(stale, "Cubes"));
            // Resetting the key makes the game's UpdateCubeNum go out stale first. Only its retry
            // with the fresh key stores 77, which the last assert reads.
            GlobalConfigObject.SetSecurityKey("0");
            kt.UpdateCubeNum(77);
            Engine.Run(0.2f);

            // The last self-closing tag is opened up; the parser gives lists of nodes with "_text" and "@attr".
            LeaderBoardCS cs = Play.Get<LeaderBoardCS>("ktServerMgr_Dummy");
            Assert.Equal("<A>1</A><Info></Info>", cs.CheckXmlAbbreviationError("<A>1</A><Info/>"));
            // The empty Item still counts as a node, and the &amp; entity is decoded in the text.
            XMLNode doc = kt.xmlParser.Parse("<Root><Player><Item n=\"x\">a &amp; b</Item><Item/><SK>5</SK></Player></Root>");
            Assert.Equal(2, doc.GetNodeList("Root>0>Player>0>Item").Count);
            Assert.Equal("a & b", doc.GetValue("Root>0>Player>0>Item>0>_text"));
            Assert.Equal("x", doc.GetValue("Root>0>Player>0>Item>0>@n"));
            Assert.Equal("5", doc.GetValue("Root>0>Player>0>SK>0>_text"));

            // AddFriends / RemoveFriends change the friends board; GetRecord reads the best score (the game's own requests).
            GlobalConfigObject.SetBestScore(450);
            // Each request gets a short run of frames so they go out in order. The removal gets
            // 1.5 s before GetRecord, whose reply text is then read back from DLString.
            kt.StartCoroutine(cs.AddFriend(kt.ID, "Bo:9"));
            Engine.Run(0.1f);
            kt.StartCoroutine(cs.AddFriend(kt.ID, "Cy:8"));
            Engine.Run(0.1f);
            kt.StartCoroutine(cs.RemoveFriend(kt.ID, "Bo:9"));
            Engine.Run(1.5f);
            kt.StartCoroutine(cs.GetRecord(kt.ID, "Friend", "0"));
            Engine.Run(0.1f);
            Assert.Equal("450", Value(kt.xmlParser.Parse(kt.DLString), "Score"));
            // Only the player and the second added friend remain on the friends board after the
            // first was removed.
            XMLNodeList friends = Ask(server, kt.ID, "<Command>GetRank</Command><Mode>Friend</Mode>").GetNodeList("Root>0>Player>0>Item");
            Assert.Equal(new[] { kt.ID, "Cy" }, friends.Cast<XMLNode>().Select(i => i.GetValue("Name>0>_text")));
            Assert.Equal("77", Value(Ask(server, kt.ID, "<Command>GetCubes</Command>"), "Cubes"));
        }
    }

    [Fact]
    public void ArcaletLoginWritesAndLoadsItsOwnBoard()
    {
        using (var server = new GameServer())
        {
            LogIn(server, "me");
            Assert.Equal("me", GlobalConfigObject.GetSysAcc());
            var rival = new ArcaletGame("rival", "pw", "", "", null);
            rival.STALaunch();
            rival.EventDispatcher();
            ArcaletScore.CommitLeaderBoard(rival, "YOUR_LEADERBOARD_GUID", 0, "900", (c, t) => { }, "t");
            rival.EventDispatcher();
            arcaletLogin arcalet = Play.Get<arcaletLogin>("ktServerMgr_Dummy");
            arcalet.WriteLeaderBoard(1000);
            Engine.Run(0.1f);
            arcalet.WriteLeaderBoard(500);
            Engine.Run(0.1f);
            arcalet.LoadLeaderBoard();
            Engine.Run(0.1f);
            Assert.True(arcalet.IsLeaderBoardWrited() && arcalet.IsLeaderBoardLoaded());
            Assert.Equal("1", arcalet.GetBestRankStr());
            Assert.Equal("3", arcalet.GetGlobalRankStr());
        }
    }

    [Fact]
    public void RefusedFacebookLoginKeepsNoIdAndBackReturnsToTitle()
    {
        using (var server = new GameServer())
        {
            LogIn(server);
            // An empty user ID makes the Facebook login fail. The stored Facebook ID stays the
            // text "Null", the scene stays on FacebookLogin, and its no button returns to the
            // title.
            Facebook.UserId = "";
            GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.ONEMIN);
            PressScore();
            Play.Tap("LoginFBBtn_Dummy");
            Engine.Run(1);
            Assert.Equal("Null", GlobalConfigObject.GetFBID());
            Assert.Equal("FacebookLogin", Application.loadedLevelName);
            Play.Tap("noBtn_Dummy");
            Engine.Run(2);
            Assert.Equal("FrontEnd", Application.loadedLevelName);
        }
    }
}
