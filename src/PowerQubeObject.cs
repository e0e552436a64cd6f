/*
 * Removes its own game object as soon as BasicGameLogic reports game over. It also spawns effect
 * prefabs on request: PowerEffect places one 50 units further along z from this object.
 * PowerModeScreenEffect spawns the other at the prefab's own position and returns it so the caller
 * can keep it.
 */
using UnityEngine;

public class PowerQubeObject : MonoBehaviour
{
    public GameObject m_powerEffect;
    public GameObject m_powerModeScreenEffect;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (BasicGameLogic.IsGameOver())
        {
            Destroy(gameObject);

            return;
        }
    }

    public void PowerEffect()
    {
        Instantiate(m_powerEffect, gameObject.transform.position + new Vector3(0, 0, 50), m_powerEffect.transform.rotation);
    }

    public GameObject PowerModeScreenEffect()
    {
        return Instantiate(m_powerModeScreenEffect, m_powerModeScreenEffect.transform.position, m_powerModeScreenEffect.transform.rotation) as GameObject;
    }

    public void PauseSFX()
    {
        // Pauses the AudioSource attached to this game object; it does not stop or rewind it.
        audio.Pause();
    }
}
