using UnityEngine;

/// <summary>
/// Title button for the store: after a press it loads the "IAP" scene.
/// </summary>
public class LinkCubeBtn : TitleMenuBtn
{
    public LinkCubeBtn() : base("shop", -210, 3.6f)
    {
    }

    protected override void Go()
    {
        Application.LoadLevel("IAP");
    }
}
