using UnityEngine;

/// <summary>
/// Title button for cash play: after a press it sets CASHPLAY and loads the game (index 3).
/// </summary>
public class FreeCubeBtn : TitleMenuBtn
{
    public FreeCubeBtn() : base("free", -450, 4.0f)
    {
    }

    protected override void Go()
    {
        GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CASHPLAY);
        Application.LoadLevel(3);
    }
}
