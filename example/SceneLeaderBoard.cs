using UnityEngine;

/// <summary>
/// Level 5, LeaderBoard: the camera with LeaderBoardLogic, the row prefab it copies for each entry, and the back
/// button (a QuitBtn, back to the title).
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
        prefab.transform.position = new Vector3(0, 400, 0);
        logic.m_rowPrefab = Row("Row", 0, 400, RowAtlas(), prefab).gameObject;

        GameObject back = Obj("quitBtn_Dummy", 0, -500);
        back.AddComponent<BoxCollider>().size = new Vector3(200, 80, 1);
        back.AddComponent<QuitBtn>().uiCamera = uiCamera;
        Sprite("quitOff_ex2D", 0, -500, back);
        Sprite("quitOn_ex2D", 0, -500, back);
    }
}
