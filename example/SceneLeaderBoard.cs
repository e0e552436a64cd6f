using UnityEngine;

/// <summary>
/// Level 5, LeaderBoard: the camera with LeaderBoardLogic, the row prefab it copies for each entry, the back
/// button (a QuitBtn, back to the title) and the LoginFBBtn_Dummy that LeaderBoardCS.AddFriend finds.
/// </summary>
public static partial class Scenes
{
    static void RegisterLeaderBoard()
    {
        Engine.AddScene(5, "LeaderBoard", BuildLeaderBoard);
    }

    static void BuildLeaderBoard()
    {
        Camera uiCamera = UiCamera();
        GameObject cam = Obj("Main Camera", 0, 0);
        cam.AddComponent<Camera>();
        LeaderBoardLogic logic = cam.AddComponent<LeaderBoardLogic>();

        GameObject prefab = Engine.CreatePrefab("LeaderBoardRow");
        logic.m_rowPrefab = Row("Row", 0, 400, RowAtlas(), prefab).gameObject;

        // LeaderBoardCS.AddFriend marks this button's Ready2 in whichever scene it finishes; here nothing waits on it.
        Obj("LoginFBBtn_Dummy", 0, 0).AddComponent<LoginFBBtn>();

        GameObject back = Obj("quitBtn_Dummy", 0, -500);
        back.AddComponent<BoxCollider>().size = new Vector3(200, 80, 1);
        back.AddComponent<QuitBtn>().uiCamera = uiCamera;
        Sprite("quitOff_ex2D", 0, -500, back);
        Sprite("quitOn_ex2D", 0, -500, back);
    }
}
