using UnityEngine;

public class RCBGFX : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Kept alive across scene loads, including every LoadLevel call made by the buttons.
        DontDestroyOnLoad(this);
    }
	
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
