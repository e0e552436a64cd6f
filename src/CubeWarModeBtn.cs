using UnityEngine;

/// <summary>
/// Title button for cube war: after a press it sets CUBEWAR and loads the shop (index 2).
/// </summary>
public class CubeWarModeBtn : TitleMenuBtn
{
    public CubeWarModeBtn() : base("cubeWar", -90, 3.4f)
    {
    }

    protected override void Go()
    {
        GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
        Application.LoadLevel(2);
    }
}
