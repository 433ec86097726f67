/*
 * Holds the shared counters (round, lives, score and timer) as properties whose setters also
 * update the UI for the current mode. Update drives them from the global state. While running it
 * shows the game UI and counts the Survival timer down. In menu, next-round and game-over states
 * it resets timer, score and lives every frame. The Timer setter ends a Survival game at zero, and
 * StopScore and StopRounds keep records in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class UIManager : MonoBehaviour
{
    public Text scoreText;
    /// <summary>
    /// Round index that Update resets to in the start menu and game over; zero-based like Round.
    /// </summary>
    public int startingRoundNo;


    public Text countdownTimer;
    public Text gameUiRoundText;
    public Text nextRoundText;
    public RawImage goalLineCamera;
    public Animator goalBonusAnim;
    public Animator scoreAnim;
    public Animator newHighScoreAnim;



    public GameObject startMenu;

    /// <summary>
    /// The Lives setter uses indices 0 to 2 directly, so at least three icons are needed.
    /// </summary>
    public GameObject[] ballLives;

    ChallengeMode challengeMode;

    public GameObject gameOverMenu;

    public GameObject GameUI;

    public Text finalScoreText;

   

    /// <summary>
    /// Score copied when the Survival timer reaches zero, then compared by StopScore.
    /// </summary>
    int finalScore;

    public Text highScoreText;
    public InstanciateBall instanciateBall;

    public Text highestRoundText;

    /// <summary>
    /// One-based round reached, set by GameOver just before StopRounds saves it.
    /// </summary>
    public int bestRound;


    private int _round;
    private int _lives;
    private int _score;
    private float _time;

    public Animator countdownTimerAnim;

    public int Round
    {
        get
        {
            return _round;
        }

        set
        {
            _round = value;
            if (GameManager.currentMode == GameMode.Challenge)
            {
                // Stored zero-based and shown one-based, so Round 0 shows 1.
                gameUiRoundText.text = (value + 1).ToString();
            }



        }
    }

    public int Lives
    {
        get
        {
            return _lives;
        }

        set
        {
            _lives = value;

            if (GameManager.currentMode == GameMode.Challenge)
            {
                // Only values 0 to 3 change the icons; any other value leaves them as they were.
                if (value == 3)
                {
                    for (int i = 0; i < ballLives.Length; i++)
                    {
                        ballLives[i].SetActive(true);
                    }
                }
                else if (value == 2)
                {
                    ballLives[0].SetActive(true);
                    ballLives[1].SetActive(true);
                    ballLives[2].SetActive(false);
                }
                else if (value == 1)
                {
                    ballLives[0].SetActive(true);
                    ballLives[1].SetActive(false);
                    ballLives[2].SetActive(false);
                }
                else if (value == 0)
                {
                    for (int i = 0; i < ballLives.Length; i++)
                    {
                        ballLives[i].SetActive(false);
                    }
                }
            }
        }
    }

    public int Score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
            if (GameManager.currentMode == GameMode.Survival)
            {
                scoreText.text = _score.ToString();

                // Effects fire only while running, so Update's reset of Score to 0 in menus stays
                // silent.
                if (GameManager.currentState == GameState.GameRunning)
                {
                    AudioManager.instance.PlaySound(AudioManager.instance.goalSound);
                    goalBonusAnim.SetTrigger("goalBonusTrigger");
                    scoreAnim.SetTrigger("scoreTrigger");
                    // Started by name, so the string must match the coroutine's method name.
                    StartCoroutine("TopDownFlash");
                }
            }

        }
    }



    public float Timer
    {
        get
        {
            return _time;

        }

        set
        {
            _time = value;

            if(GameManager.currentMode == GameMode.Survival)
            {
                // N0 rounds to a whole number, so 14.6 shows 15.
                countdownTimer.text = _time.ToString("N0");

                // Colour and pulse speed by seconds left: 30 and above blue, 15 up to 30 green,
                // above 10 and under 15 yellow, 10 and below red.
                if (value >= 30)
                {
                    countdownTimer.color = Color.blue;
                    countdownTimerAnim.speed = 0.7f;
                }

                else if (value >= 15 && value < 30)
                {
                    countdownTimer.color = Color.green;
                    countdownTimerAnim.speed = 1;
                }
                else if (value < 15 && value > 10)
                {
                    countdownTimer.color = Color.yellow;
                    countdownTimerAnim.speed = 1.5f;
                }
                else if (value <= 10)
                {
                    countdownTimer.color = Color.red;
                    countdownTimerAnim.speed = 2;
                }


                // The Survival game ends inside the setter, on any set to 0 or less, reached
                // through Update's countdown.
                if (value <= 0)
                {
                    AudioManager.instance.PlaySound(AudioManager.instance.whistleSound);

                    Handheld.Vibrate();
                    // final score:
                    finalScore = Score;
                    finalScoreText.text = "You Scored:\n" + finalScore.ToString();

                    gameOverMenu.SetActive(true);

                    // Must run after finalScore is set, because it compares that value with the
                    // saved HighScore.
                    StopScore();

                    // Balls still flying are removed so that none can score after time runs out.
                    GameObject[] gameObjectsWithBallTag = GameObject.FindGameObjectsWithTag("ball");

                    for (int i = 0; i < gameObjectsWithBallTag.Length; i++)
                    {
                        Destroy(gameObjectsWithBallTag[i]);
                    }

                }
            }

          
        }

    }



    void Start()
    {
        if (GameManager.currentMode == GameMode.Challenge)
        {
            // Looked up only in Challenge; in Survival instanciateBall keeps its Inspector value.
            challengeMode = FindObjectOfType<ChallengeMode>();
            instanciateBall = FindObjectOfType<InstanciateBall>();
        }



    }

    void Update()
    {
        if (GameManager.currentState == GameState.GameRunning)
        {
            GameUI.SetActive(true);

            if (GameManager.currentMode == GameMode.Survival)
            {
                Timer -= 1 * Time.deltaTime;
            }
        }

        else if (GameManager.currentState == GameState.GameOver || GameManager.currentState == GameState.StartMenu || GameManager.currentState == GameState.NextRound)
        {
            // These resets run every frame in these states, which also keeps the life icons full
            // and the timer text at 30.
            GameUI.SetActive(false);

            Timer = 30;
            Score = 0;
            Lives = 3;

        }

        if(GameManager.currentState == GameState.GameOver || GameManager.currentState == GameState.StartMenu)
        {
            // NextRound is left out so that the round advanced by ChallengeMode.GoalScored
            // survives the between-rounds menu.
            Round = startingRoundNo;
        }




    }

    /// <summary>
    /// Flashes the goal-line camera image green twice, 0.1 s apart, for about 0.3 s in all, in
    /// scaled time.
    /// </summary>
    IEnumerator TopDownFlash()
    {
        goalLineCamera.color = Color.green;
        yield return new WaitForSeconds(0.1f);
        goalLineCamera.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        goalLineCamera.color = Color.green;
        yield return new WaitForSeconds(0.1f);
        goalLineCamera.color = Color.white;
    }

    /// <summary>
    /// Saves finalScore as HighScore when it beats the stored value or none is stored, so the first
    /// game ever always counts as a record, even with 0.
    /// </summary>
    public void StopScore()
    {
        if (PlayerPrefs.HasKey("HighScore"))
        {
            if (finalScore > PlayerPrefs.GetInt("HighScore"))
            {
                PlayerPrefs.SetInt("HighScore", finalScore);

                newHighScoreAnim.SetTrigger("newHighscore");

            }
        }

        else
        {
            newHighScoreAnim.SetTrigger("newHighscore");
            PlayerPrefs.SetInt("HighScore", finalScore);
        }

        highScoreText.text = "Highscore:\n" + PlayerPrefs.GetInt("HighScore");
    }

    public void GameOver()
    {
        // Round is zero-based, so losing in index 4 records round 5.
        bestRound = Round + 1;
        StopRounds();
        instanciateBall.ballInPlay = false;

        gameOverMenu.SetActive(true);

        AudioManager.instance.PlaySound(AudioManager.instance.whistleSound);
        Handheld.Vibrate();

        // Removes the current round's objects; RoundPositions builds a round again when play
        // restarts.
        Destroy(challengeMode.currentObjects);
    }

    /// <summary>
    /// Works like StopScore, with bestRound against HighestRound.
    /// </summary>
    public void StopRounds()
    {
        if (PlayerPrefs.HasKey("HighestRound"))
        {
            if (bestRound > PlayerPrefs.GetInt("HighestRound"))
            {
                PlayerPrefs.SetInt("HighestRound", bestRound);

                newHighScoreAnim.SetTrigger("newHighscore");

            }
        }

        else
        {
            newHighScoreAnim.SetTrigger("newHighscore");
            PlayerPrefs.SetInt("HighestRound", bestRound);
        }

        highestRoundText.text = "Your Highest Round is " + PlayerPrefs.GetInt("HighestRound");
    }

}
