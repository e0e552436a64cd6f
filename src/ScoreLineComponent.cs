using UnityEngine;

/// <summary>
/// Its Start and Update methods are empty, so it does nothing at run time.
/// </summary>
public class ScoreLineComponent : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
    }

}
