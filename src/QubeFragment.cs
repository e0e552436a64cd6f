using UnityEngine;

public class QubeFragment : MonoBehaviour
{
	public exSprite ex;
	float process;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		process += Time.deltaTime;
		// Fades from white to clear over one second. Lerp clamps, so the sprite stays clear after
		// that.
		ex.color = Color.Lerp(Color.white,Color.clear,process);
	}
}
