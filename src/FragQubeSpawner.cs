/*
 * Spawns fragment effect prefabs at its own position, each keeping the prefab's own rotation, and
 * destroys its own object once destoryTime seconds of fixed-step time have passed.
 */
using UnityEngine;

public class FragQubeSpawner : MonoBehaviour {
	public GameObject[] fragQubePerfab;
	public GameObject cdFragQubePerfab;

	public float destoryTime=3.0f;
	float m_Time=0;

	// Use this for initialization
	void Start () {
		m_Time=0;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		m_Time+=Time.fixedDeltaTime;
		if(m_Time>=destoryTime)
		{		
			Destroy(gameObject);
		}
	}
	public void SpawnerQubeFragEffect(int id)
	{ 		
		// The id indexes fragQubePerfab, so it must be within the array's bounds.
		Instantiate(fragQubePerfab[id],gameObject.transform.position,fragQubePerfab[id].transform.rotation);	
	}

	public void SpawnerCDQubeFragEffect()
	{ 		
		Instantiate(cdFragQubePerfab,gameObject.transform.position,cdFragQubePerfab.transform.rotation);	
	}
	
}
