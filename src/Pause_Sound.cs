using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Pause_Sound : MonoBehaviour
{
    public Sprite soundOn;  // when MUTE is OFF for icon on button
    public Sprite soundOff; // when MUTE is ON for icon on button

    /// <summary>
    /// Set in Start from the global volume, which a mute keeps across scene loads.
    /// </summary>
    bool Sound = true;  // sound can either be false or true

    Image image;    // accessing the image
    public GameObject pauseMenu;

    SurvivalMode survivalMode;
    UIManager ui;
    ChallengeMode challengeMode;
    InstanciateBall instanciateBall;


    void Awake()
    {
        instanciateBall = FindObjectOfType<InstanciateBall>();
        ui = FindObjectOfType<UIManager>();
    }
    void Start()
    {
        if(GameManager.currentMode == GameMode.Survival)
        {
            survivalMode = FindObjectOfType<SurvivalMode>();
        }
        else if (GameManager.currentMode == GameMode.Challenge)
        {
            challengeMode = FindObjectOfType<ChallengeMode>();
        }
        
        image = GetComponent<Image>();

        Sound = AudioListener.volume > 0;
        // The pause button shares this script; only the sound button shows soundOn.
        if (!Sound && image.sprite == soundOn)
        {
            image.sprite = soundOff;
        }
    }

    public void Pause() // BUTTON pressed
    {
        AudioManager.instance.PlaySound(AudioManager.instance.pauseOnSound);

        // Hides the pause button while the pause menu is shown.
        image.color = Color.clear;   // invisible

        pauseMenu.SetActive(true);

        // Setting timeScale to 0 also stops InstanciateBall input and the shot timer, which check
        // for timeScale 1.
        Time.timeScale = 0;  // freeze frame
    }

    public void UnPause()   // BUTTON pressed
    {
        AudioManager.instance.PlaySound(AudioManager.instance.pauseOffSound);

        image.color = Color.white;   // opaque

        pauseMenu.SetActive(false);

        Time.timeScale = 1f;  // get time back


    }

    /// <summary>
    /// Muting uses the global AudioListener volume, so every sound goes silent, including the
    /// background sound.
    /// </summary>
    public void AudioOnOff()   // Swap sprites and mute or unmute sound
    {

        Sound = !Sound;

        if (Sound == true)
        {
            image.sprite = soundOn;
            AudioListener.volume = 1;
            
        }
        else
        {
            image.sprite = soundOff;
            AudioListener.volume = 0;
            
        }
    }

    /// <summary>
    /// Live balls are removed first so a late ball cannot score after the reset.
    /// </summary>
    public void Restart() // Reload the same level you are currently in:
    {
 
        GameObject[] gameObjectsWithBallTag = GameObject.FindGameObjectsWithTag("ball");

        for (int i = 0; i < gameObjectsWithBallTag.Length; i++)
        {
            Destroy(gameObjectsWithBallTag[i]);
        }

        pauseMenu.SetActive(false);

        // timeScale has to return to 1 or input and timers stay frozen after restarting from
        // pause.
        Time.timeScale = 1;  // get time back
        image.color = Color.white;   // opaque

        AudioManager.instance.PlaySound(AudioManager.instance.whistleSound);

        if (GameManager.currentMode == GameMode.Survival)
        {
            survivalMode.ObstacleReset();

            ui.Timer = 30;
            ui.Score = 0;
        }

        else if (GameManager.currentMode == GameMode.Challenge)
        {
            ui.Round = 0;
            ui.Lives = 3;
            // As in GameStart, so that a restart after a goal judges misses again.
            challengeMode.goalScored = false;

            // The current round's objects are destroyed before round 0 is rebuilt, so two layouts
            // never exist together.
            Destroy(challengeMode.currentObjects);
            instanciateBall.ballInPlay = false;
            instanciateBall.InstantiateBall();
            challengeMode.RoundPositions(0);
        }

    }

}
