using UnityEngine;

/// <summary>
/// Destroys its own GameObject DestoryTimer seconds after it starts.
/// </summary>
public class GameObjectDestoryer : MonoBehaviour {

    public float DestoryTimer = 5.0f;

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, DestoryTimer);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
