/*
 * Shows a bonus-mode banner and its ending sequence, driven by coroutines that set targets, flags
 * and texts while Update does the per-frame work. StartRocketHigh fades the Main and Additivity
 * sprite fonts in. EndRocketHigh runs a timed sequence that reveals the bonus, moves the mode's
 * score into the game score and flashes the wave number. Update interpolates Main from
 * curColor/curScale toward targetColor/targetScale while inActive is set, grows and tints s_wave
 * while it is enabled, and transfers score while AddingScore is set. ShowWave and ShowEndingText
 * both end by deactivating the object.
 */
using UnityEngine;
using System.Collections;

public class RocketHighHint : MonoBehaviour {

	public exSpriteFont Additivity;
	public exSpriteFont Main;
	public exSpriteFont s_RH;
	public exSpriteFont s_x;
	public exSpriteFont s_wave;
	public string waveString;
	public float waveProgress;
	public Color waveColor;
	public Color waveTargetColor;
	public exSpriteFont s_score;
	public exSpriteFont s_num;
	public float bonusX = 2f;
	public float addScoreTime = 1f;
	public bool inActive;
	public float transitionTime;
	public float transitionPassTime;

	public Color curColor;
	public Color targetColor;

	public float curScale;
	public float targetScale;

	public AudioClip starting;
	public AudioClip active;
	public AudioClip ending;
	public AudioClip bonus;
	public AudioClip score;
	public AudioClip gameStartSFX;

	public bool AddingScore;
	public float addScorePassTime;

	public ParticleSystem BGParticle;
	public ParticleSystem BGParticleSlow;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Fades Main from transparent to opaque white while shrinking it from scale 4 to 2 over 0.5
	/// seconds; StartTrasnistion turns it black one second later. SetTarget reads its start from
	/// Main.topColor and Main.scale.x, so the values assigned to Main just above become the start
	/// of the interpolation.
	/// </summary>
	public void StartRocketHigh(float bonus)
	{
		SoundSystem.PlaySFX (starting);
		inActive = true;
		Main.botColor = new Color (0f, 0f, 0f, 0f);
		Main.topColor = new Color (0f, 0f, 0f, 0f);
		Main.scale = new Vector2 (4f, 4f);
		SetTarget (new Color (0f, 0f, 0f, 0f));
		SetTarget (4f);
		Additivity.enabled = true;
		Main.enabled = true;
		SetTarget(new Color(1f,1f,1f,1f));
		SetTarget (2f);
		SetTransitionTime (0.5f);
		// The object has to be active before StartCoroutine, since Unity cannot start a coroutine
		// on an inactive object.
		gameObject.SetActive (true);
		// Started by name, so renaming StartTrasnistion breaks this call without a compile error.
		StartCoroutine ("StartTrasnistion");
		transitionPassTime = 0f;

		bonusX = bonus;
		Additivity.text = "bonus " + bonusX.ToString () + "X";
	}

	IEnumerator StartTrasnistion()
	{
		Debug.Log (Time.timeSinceLevelLoad);
		yield return new WaitForSeconds (1f);
		Debug.Log (Time.timeSinceLevelLoad);
		// Main goes from white to opaque black at a constant scale of 2 over 0.5 seconds, starting
		// from whatever color Main has reached.
		SetTarget (new Color (0f, 0f, 0f, 1f));
		SetTarget (2f);
		SetTransitionTime (0.5f);
	}

	public IEnumerator ShowWave()
	{
		yield return new WaitForSeconds(0.2f);
		// The base text is saved here and restored at the end, so each call appends the level once
		// instead of stacking it onto earlier results.
		waveString = s_wave.text;
		Debug.Log ("SSS");
		s_wave.enabled = true;
		s_wave.text = waveString + BasicGameLogic.getRocketHighLevel ().ToString ();
		yield return new WaitForSeconds (2f);
		s_wave.enabled = false;
		s_wave.text = waveString;
		
		gameObject.SetActive (false);
	}

	public void EndRocketHigh()
	{
		Main.enabled = false;
		Main.botColor = new Color (0f, 0f, 0f, 0f);
		Main.topColor = new Color (0f, 0f, 0f, 0f);
		Additivity.botColor = new Color (0f, 0f, 0f, 0f);
		Additivity.topColor = new Color (0f, 0f, 0f, 0f);
		StartCoroutine ("ShowEndingText");

	}

	IEnumerator ShowEndingText()
	{
		BGParticleSlow.enableEmission = true;
		BGParticle.enableEmission = false;
		yield return new WaitForSeconds (0.1f);
		SoundSystem.PlaySFX (ending);
		yield return new WaitForSeconds (1.9f);
		Additivity.enabled = false;
		s_x.text = bonusX.ToString() + "X bonus";
		waveString = s_wave.text;
		s_wave.text = waveString + BasicGameLogic.getRocketHighLevel ().ToString ();
		s_num.text = BasicGameLogic.rocketHighScore.ToString ();
		s_RH.enabled = true;
		SoundSystem.PlaySFX (bonus);
		yield return new WaitForSeconds (0.5f);
		s_x.enabled = true;
		SoundSystem.PlaySFX (bonus);
		yield return new WaitForSeconds (0.5f);
		s_score.enabled = true;
		s_num.enabled = true;
		SoundSystem.PlaySFX (bonus);
		yield return new WaitForSeconds (2f);
		s_RH.enabled = false;
		// From here Update drains the bonus score into the game score; the two-second wait that
		// follows is longer than the default addScoreTime of 1, so the transfer finishes first.
		AddingScore = true;
		audio.Play ();
		yield return new WaitForSeconds (2f);
		s_x.enabled = false;
		s_wave.enabled = true;
		SoundSystem.PlaySFX (gameStartSFX);
		waveProgress = 0f;
		addScorePassTime = 0f;
		s_score.enabled = false;
		s_num.enabled = false;
		// Clearing these flags stops Update's fading and score transfer. waveProgress was reset
		// above, so the wave text grows again from scale 1.
		inActive = false;
		AddingScore = false;
		BGParticleSlow.enableEmission = false;
		BGParticle.enableEmission = true;
		yield return new WaitForSeconds(2f);
		s_wave.enabled = false;
		s_wave.text = waveString;
		
		gameObject.SetActive (false);
	}
	void SetTarget(Color tColor)
	{
		curColor = Main.topColor;
		targetColor = tColor;
	}

	void SetTarget(float tScale)
	{
		curScale = Main.scale.x;
		targetScale = tScale;
	}

	void SetTransitionTime(float time)
	{
		transitionPassTime = 0f;
		transitionTime = time;	
	}
	// Update is called once per frame
	void Update () {
		if(s_wave.enabled)
		{
			waveProgress += Time.deltaTime;
			// Mathf.Lerp clamps its factor, so c is waveProgress limited to 0..1. At 0.5 seconds c
			// is 0.5 and the scale is 2.5, and after one second the scale rests at 4.
			float c = Mathf.Lerp(0f, 1f, waveProgress);
			float s = Mathf.Lerp(1f, 4f, c);
			s_wave.scale = new Vector2(s,s);
			s_wave.topColor = Color.Lerp(waveColor, waveTargetColor, c);
			s_wave.botColor = s_wave.topColor;
		}
		else
			s_wave.botColor = waveTargetColor;
		if(inActive)
		{
			transitionPassTime += Time.deltaTime;
			// The factor passes 1 once transitionTime has elapsed, and Lerp clamps it, so Main
			// then holds the target. SetTransitionTime restarts the elapsed time for each new
			// target.
			Main.botColor =  Color.Lerp(curColor, targetColor, transitionPassTime / transitionTime);
			Main.topColor =  Color.Lerp(curColor, targetColor, transitionPassTime / transitionTime);
			float scale = Mathf.Lerp(curScale, targetScale, transitionPassTime / transitionTime);
			Main.scale = new Vector2(scale, scale);
			Additivity.botColor = Main.botColor;
			Additivity.topColor = Main.botColor;
			Additivity.scale = Main.scale;

			if (AddingScore) 
			{
				addScorePassTime += Time.deltaTime;
				// Each frame moves a growing fraction of what remains. With 1000 left and 0.1 of 1
				// second elapsed, 100 move and 900 remain; at 0.2 seconds, 180 of the 900 move.
				// Once the fraction reaches 1 the rest moves at once, and whatever is subtracted
				// is added below, so the total is kept.
				int point = (int)Mathf.Lerp(0f, BasicGameLogic.rocketHighScore, addScorePassTime / addScoreTime);
				BasicGameLogic.rocketHighScore -= point;
				s_num.text = BasicGameLogic.rocketHighScore.ToString ();
				// Because the cast truncates, a last 1 can stay while the fraction is below 1; the
				// display shows 0 in that case.
				if(s_num.text == "1")
				{
					s_num.text = "0";
				}
				BasicGameLogic.IncreaseGameScore(point);
			}
		}
	
	}


}
