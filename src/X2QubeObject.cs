/*
 * Removes itself once the game is over; X2Effect spawns m_powerEffect 50 units further along z,
 * and PauseSFX pauses its AudioSource.
 */
using UnityEngine;

public class X2QubeObject : MonoBehaviour {

	public GameObject m_powerEffect;

	void Start()
	{
	}

	void Update()
	{
		
		if (BasicGameLogic.IsGameOver ()) {
			
			Destroy(this.gameObject);
			return;
			
		}
	}

	public void X2Effect()
	{
		Instantiate (m_powerEffect, this.gameObject.transform.position + new Vector3(0,0,50), m_powerEffect.transform.rotation);
	}
	
	public void PauseSFX()
	{
		this.audio.Pause ();
	}
}
