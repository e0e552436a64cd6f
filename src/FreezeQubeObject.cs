using UnityEngine;

/// <summary>
/// Effect of the freeze and bullet-time cubes, which stop or slow the spawning when tapped.
/// </summary>
public class FreezeQubeObject : MonoBehaviour
{
    public GameObject m_freezeEffect;

    void Update()
    {
        // Removes itself as soon as the game is over.
        if (BasicGameLogic.IsGameOver())
        {
            Destroy(gameObject);
            return;
        }
    }

    public void FreezeEffect()
    {
        // The effect is placed 50 units further along z.
        Instantiate(m_freezeEffect, gameObject.transform.position + new Vector3(0, 0, 50), m_freezeEffect.transform.rotation);
    }
}
