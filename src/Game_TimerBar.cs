using UnityEngine;

/// <summary>
/// Colors the timer bar in endless mode only, pulsing faster as rocket energy builds.
/// </summary>
public class Game_TimerBar : MonoBehaviour {
	public exSprite Bar;
	public Color Normal;
	public Color Flash;
    public Color RocketHighColor;
    public Color RocketHighColor2;


    public float Switch;
    public float period = 1.0f; //Ping Pong parameters, length of time to go from one color to the next/end color
    public float Speed = 3.0f; //the speed of the flash
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if((GlobalConfigObject.GetGameMode()			== GlobalConfigObject.GameMode.INFINITY))
		 {
            if (BasicGameLogic.inRocketHigh)
            {
                // During rocket high the pulse runs at a fixed speed between the two rocket
                // colors.
                Speed = 5f;
                Switch = Mathf.PingPong(Time.time * Speed, 1f);
                Bar.color = Color.Lerp(RocketHighColor2, RocketHighColor, Switch);
            }
            else
            {
                // Pulse speed scales with the energy fraction: e.g. energy 50 of gap 10 times
                // level 10 gives 3 times 0.5, so 1.5; zero energy holds the Normal color.
                Speed = 3f * (BasicGameLogic.rocketHighEnergy / (BasicGameLogic.infiniteLevelGap * BasicGameLogic.rocketHighLevel));
                Switch = Mathf.PingPong(Time.time * Speed, 1f);
                Bar.color = Color.Lerp(Normal, Flash, Switch);
            }

		}
	}
}
