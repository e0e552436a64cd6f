using UnityEngine;

/// <summary>
/// Level 1, FrontEnd: the title camera with FrontEndLogic and CubeWarIntroLogic, the weekly rows, the seven
/// menu buttons (they slide up from below the screen to their rows) and the hidden quit Mask, whose
/// buttons lie above the menu so that a tap on them cannot reach a menu button enabled in the same frame.
/// </summary>
public static partial class Scenes
{
    public static exAtlas RowAtlas()
    {
        return Atlas("LeaderBoard", "LeaderBoard_on", "LeaderBoard2", "LeaderBoard2_on", "LeaderBoard3", "LeaderBoard3_on",
            "LeaderBoard4", "LeaderBoard4_on", "Taiwan");
    }

    /// <summary>A leaderboard row: background, flag, avatar, rank, name (two lines) and score (tex_ex is never used).</summary>
    public static LeaderBoardContents Row(string name, float x, float y, exAtlas atlas, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        LeaderBoardContents row = go.AddComponent<LeaderBoardContents>();
        row.m_Data = new LeaderBoardContents.LeaderBoardData();
        row.FlagAtlas = atlas;
        row.Main = Sprite(name + "_Main", x, y, go).GetComponent<exSprite>();
        row.flag_ex = Sprite(name + "_Flag", x - 200, y, go).GetComponent<exSprite>();
        row.avatarPlane = Obj(name + "_Avatar", x - 140, y, go);
        row.avatarPlane.AddComponent<Renderer>();
        row.rank_ex = Font(name + "_Rank", x - 250, y, "", go).GetComponent<exSpriteFont>();
        row.name_ex = Font(name + "_Name", x - 60, y + 15, "", go).GetComponent<exSpriteFont>();
        row.nameT_ex = Font(name + "_NameT", x - 60, y - 15, "", go).GetComponent<exSpriteFont>();
        row.score_ex = Font(name + "_Score", x + 200, y, "", go).GetComponent<exSpriteFont>();
        return row;
    }

    static void RegisterFrontEnd()
    {
        Engine.AddScene(1, "FrontEnd", BuildFrontEnd);
    }

    static GameObject MenuButton(string name, string off, string on)
    {
        GameObject go = Obj(name, 0, -700);
        go.AddComponent<BoxCollider>().size = new Vector3(300, 80, 1);
        Sprite(off, 0, -700, go);
        Sprite(on, 0, -700, go);
        return go;
    }

    static void BuildFrontEnd()
    {
        Camera uiCamera = UiCamera();
        GameObject cam = Obj("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        FrontEndLogic logic = cam.AddComponent<FrontEndLogic>();
        logic.uiCamera = uiCamera;
        CubeWarIntroLogic intro = cam.AddComponent<CubeWarIntroLogic>();

        exAtlas rows = RowAtlas();
        intro.m_TopThree = new[] { Row("TopThree1", 0, 480, rows), Row("TopThree2", 0, 410, rows), Row("TopThree3", 0, 340, rows) };
        intro.m_LastWeekChamp = Row("LastWeekChamp", 0, 260, rows);

        MenuButton("infinityBtn_Dummy", "infinityOff_ex2D", "infinityOn_ex2D").AddComponent<InfinityModeBtn>().uiCamera = uiCamera;
        MenuButton("1MinBtn_Dummy", "1MinOff_ex2D", "1MinOn_ex2D").AddComponent<OneMinModeBtn>().uiCamera = uiCamera;
        MenuButton("cubeWarBtn_Dummy", "cubeWarOff_ex2D", "cubeWarOn_ex2D").AddComponent<CubeWarModeBtn>().uiCamera = uiCamera;
        MenuButton("ShopBtn_Dummy", "shopOff_ex2D", "shopOn_ex2D").AddComponent<LinkCubeBtn>().uiCamera = uiCamera;
        MenuButton("tutorialBtn_Dummy", "tutorialOff_ex2D", "tutorialOn_ex2D").AddComponent<TutorialBtn>().uiCamera = uiCamera;
        MenuButton("freeBtn_Dummy", "freeOff_ex2D", "freeOn_ex2D").AddComponent<FreeCubeBtn>().uiCamera = uiCamera;
        MenuButton("puzzleBtn_Dummy", "puzzleOff_ex2D", "puzzleOn_ex2D").AddComponent<PuzzleBtn>().uiCamera = uiCamera;

        GameObject mask = Sprite("Mask", 0, 300);
        Font("QuitText", 0, 360, "Quit the game?", mask);
        Button("Btn_Yes", -120, 260, 180, 100, mask);
        Button("Btn_No", 120, 260, 180, 100, mask);
        mask.SetActive(false);
        logic.Mask = mask;
    }
}
