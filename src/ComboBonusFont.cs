/*
 * Plays the end-of-game combo bonus display. StartShow activates the object and opens the timeout
 * menu. Update then steps through timed phases: it shows the combo bonus, adds it to the game
 * score and shows the total, then closes with the end menu. When AddingScore is set, a separate
 * mode drains the bonus into the score over addScoreTime.
 */
using UnityEngine;

public class ComboBonusFont : MonoBehaviour
{
    public exSpriteFont Line1;
    public exSpriteFont Line2;
    public exSpriteFont score;
    public exSpriteFont scoreN;
    public GameObject ScoreDummy;
    public bool AddingScore = false;
    public float addScoreTime = 1f;
    public float addScorePassTime = 0f;
    public AudioClip bonus;
    public AudioClip scoreSFX;
    public int ComboScore = 0;
    private bool startPhase = false;
    bool phase1 = false;
    bool phase2 = false;
    bool phase3 = false;
    bool phase4 = false;
    bool phase5 = false;
    bool phase6 = false;
    float phaseProgress = 0.0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (startPhase)
        {
            // Advances by fixedDeltaTime once per frame, so the phase thresholds count frames;
            // with a 0.02 step, 0.75 is reached on the 38th frame.
            phaseProgress += Time.fixedDeltaTime;
            if (!phase1)
            {
                Line1.enabled = true;
                // The bonus is 25 points per combo, so 4 combos give 100.
                ComboScore = BasicGameLogic.GetComboTimes() * 25;
                Line2.text = ComboScore.ToString();
                Line2.enabled = true;
                SoundSystem.PlaySFX(bonus);
                phase1 = true;
            }
            if (!phase2 && phaseProgress >= 0.75f)
            {
                ComboScore = BasicGameLogic.GetComboTimes() * 25;
                BasicGameLogic.IncreaseGameScore(ComboScore);
                BasicGameLogic.UpdateGameScore();
                scoreN.text = GlobalConfigObject.GetCurScore().ToString();
                score.enabled = true;
                scoreN.enabled = true;
                SoundSystem.PlaySFX(bonus);
                phase2 = true;
            }
            if (!phase3 && phaseProgress >= 1.5f)
            {
                scoreN.text = GlobalConfigObject.GetCurScore().ToString();
                SoundSystem.PlaySFX(bonus);
                phase3 = true;
                BasicGameLogic.ShowGameTimeoutMenuEnd();
                phase5 = true;
                BasicGameLogic.UpdateGameScore(true);
            }
            ScoreDummy.transform.position = new Vector3(0, -130, 100.0f);
        }
        if (AddingScore)
        {
            addScorePassTime += Time.fixedDeltaTime;
            // Lerp clamps its fraction to 0..1 and ComboScore shrinks each frame, so each step
            // takes a growing share of what is left. For example, 100 at fraction 0.1 adds 10 and
            // leaves 90, then fraction 0.2 adds 18 and leaves 72.
            int point = (int)Mathf.Lerp(0, ComboScore, addScorePassTime / addScoreTime);
            Debug.Log("AddScore : " + point);
            ComboScore -= point;
            scoreN.text = ComboScore.ToString();
            if (scoreN.text == "1")
            {
                scoreN.text = "0";
            }
            BasicGameLogic.IncreaseGameScore(point);
            // Finishes only after the fraction passes 1, then copies the running score into
            // GlobalConfigObject and shows the end menu.
            if (addScorePassTime / addScoreTime > 1.0f)
            {
                GlobalConfigObject.SetCurScore(BasicGameLogic.GetCurScore());
                AddingScore = false;
                SoundSystem.PlaySFX(bonus);
                BasicGameLogic.ShowGameTimeoutMenuEnd();
                phase5 = true;
                BasicGameLogic.UpdateGameScore();

            }
        }
    }        

    public void StartShow()
    {
        gameObject.SetActive(true);
        BasicGameLogic.ShowGameTimeoutMenu();
        startPhase = true;
    }
}
