/*
 * Spawns the explosion effect at this object's position and the trigger effect 50 units further
 * along world Z, both using this object's rotation.
 */
using UnityEngine;

public class BlackHoleQubeObject : MonoBehaviour {

    public GameObject m_explosionEff;
    public GameObject m_triggerFX;

	void Start () {
	
	}

    public void Explosion()
    {
        Vector3 pos = this.gameObject.transform.position;

        GameObject.Instantiate(m_explosionEff, pos, this.gameObject.transform.rotation);

        GameObject.Instantiate(m_triggerFX, pos + new Vector3(0.0f, 0.0f, 50f), this.gameObject.transform.rotation);
    }
}
