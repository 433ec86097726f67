/*
 * Public methods set the global GameManager state, load scenes by name, show records saved in
 * PlayerPrefs and start play, while animator triggers slide the menus in and out. GameStart is the
 * entry into play. In Survival it only switches state and hides the menu. In Challenge it also
 * clears goalScored, spawns the ball, builds the current round and hides every menu.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class StartMenu : MonoBehaviour
{
    Animator anim;
    public GameObject startMenu;
    public GameObject gameOverMenu;
    public GameObject nextRoundMenu;
    public Text highScoreText;

    public ChallengeMode challengeMode;
    public Text bestRoundText;

    public InstanciateBall instanciateBall;
    UIManager ui;

    void Awake()
    {
        ui = FindObjectOfType<UIManager>();
        anim = GetComponent<Animator>();

    }

    public void HighScoreText()
    {
        if (PlayerPrefs.HasKey("HighScore"))
        {
            // HighScore is written by UIManager.StopScore after a Survival game; with no saved
            // value the text is left empty.
            highScoreText.text = "Survival Highscore:\n" + PlayerPrefs.GetInt("HighScore");
        }

        else
        {
            highScoreText.text = string.Empty;
        }
    }

    public void BestRoundText()
    {
        if (PlayerPrefs.HasKey("HighestRound"))
        {
            // HighestRound is saved by UIManager.StopRounds and is already one-based.
            bestRoundText.text = "Highest Round Ever:\n " + PlayerPrefs.GetInt("HighestRound");
        }

        else
        {
            bestRoundText.text = string.Empty;
        }
    }

  

    public void GameStart()
    {
        if (GameManager.currentMode == GameMode.Survival)
        {
            GameManager.currentState = GameState.GameRunning;

            AudioManager.instance.PlaySound(AudioManager.instance.whistleSound);

            startMenu.SetActive(false);  // hide the start menu
        }
        else if (GameManager.currentMode == GameMode.Challenge)
        {
            // Cleared before play so that InstanciateBall treats unscored shots as misses again.
            challengeMode.goalScored = false;
           
            GameManager.currentState = GameState.GameRunning;
            // The ball's spot and the round built next both come from ui.Round, so they always
            // match.
            instanciateBall.InstantiateBall();
            challengeMode.RoundPositions(ui.Round);
            startMenu.SetActive(false);
            gameOverMenu.SetActive(false);
            nextRoundMenu.SetActive(false);

            AudioManager.instance.PlaySound(AudioManager.instance.whistleSound);


        }
    }

    public void StartMenuState()
    {
        // Also forces the mode back to Survival, since the global mode outlives scene loads.
        GameManager.currentState = GameState.StartMenu;
        GameManager.currentMode = GameMode.Survival;

    }

    public void StartGame()
    {
        anim.SetTrigger("startSlideUp");


    }

    public void StartMenuOn()
    {
        anim.SetTrigger("startSlideDown");
    }

    public void GameOverMenuOn()
    {
        anim.SetTrigger("gameOverSlideDown");
    }

    public void GameOverMenuState()
    {
        GameManager.currentState = GameState.GameOver;
    }

    public void MainMenu()
    {
        GameManager.currentState = GameState.MainMenu;
    }

    public void LoadSurvivalLevel()
    {
        SceneManager.LoadScene("SurvivalMode");
    }    
    
    public void SurvivalButton()
    {
        anim.SetTrigger("survivalTrigger");
    }
    
    public void MainMenuButton()
    {
        anim.SetTrigger("mainMenuSlideUp");
    }

    public void LoadMainMenu()
    {
        GameManager.currentState = GameState.MainMenu;
        // Time scale is a global value kept across scene loads, so it is restored here in case the
        // pause menu had frozen it.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    public void NextRoundState()
    {
        // In NextRound UIManager hides the game UI and resets lives but leaves Round as it is.
        GameManager.currentState = GameState.NextRound;
    }
    
    public void ChallengeButton()
    {
        anim.SetTrigger("challengeTrigger");
    }

    public void LoadChallengeLevel()
    {
        SceneManager.LoadScene("ChallengeMode");
    }


}
