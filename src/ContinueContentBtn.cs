using UnityEngine;

/// <summary>
/// Button of the continue panel. Confirm saves the endless game's score, wave, cubes and combo and
/// starts a new game from them; the other one closes the panel and brings the game-over menu back.
/// </summary>
public class ContinueContentBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;
    public BasicGameLogic BCL;
    public bool Confirm;

    void Update()
    {
        if (FadeInOut.IsFade())
            return; // Input locked

        if (Input.GetMouseButtonDown(0))
        {
            Ray touchRay = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;

            if (Physics.Raycast(touchRay, out hitInfo))
            {
                if (hitInfo.collider.gameObject == gameObject)
                {
                    Touched();
                }
            }
        }
    }

    public void Touched()
    {
        SoundSystem.PlaySFX(pressSFX);
        if (Confirm)
        {
            BCL.SetContinueStatus();
            Application.LoadLevel(3);
        }
        else
        {
            BCL.hideContinueContent();
        }
    }
}
