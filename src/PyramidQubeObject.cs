/*
 * LaunchEffect spawns m_launchEffect twice, 50 units left of the object turned -90 degrees about Y
 * and 50 units right turned +90. It then spawns m_triggerFX at the right-hand point, shifted 50
 * along z.
 */
using UnityEngine;

public class PyramidQubeObject : MonoBehaviour
{
	public GameObject m_launchEffect;
	public GameObject m_triggerFX;
	
    // Use this for initialization
    void Start()
    {
    }
	

	public void LaunchEffect()
	{
		Vector3 vecPositioin = gameObject.transform.position;
		vecPositioin.x -= 50;
		Quaternion rotation = Quaternion.Euler(0, -90, 0);
		Instantiate(m_launchEffect, vecPositioin, rotation);
		vecPositioin = gameObject.transform.position;
		vecPositioin.x += 50;
		rotation = Quaternion.Euler(0, 90, 0);
		Instantiate(m_launchEffect, vecPositioin, rotation);
		Instantiate(m_triggerFX, vecPositioin + new Vector3(0,0,50), gameObject.transform.rotation);
	}
}
