/*
 * Sets up the Survival scene and switches on obstacles as play time passes. Awake puts the global
 * state into the Survival start menu, and Start hides every obstacle. Update counts up its own
 * Timer, separate from UIManager's countdown, and enables obstacles at fixed seconds. In the start
 * menu and game over the count and obstacles are reset each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SurvivalMode : MonoBehaviour
{
    public GameObject startMenu;
    public GameObject gameOverMenu;

    public GameObject[] obstacles;

    private float _time;

    void Awake()
    {
        GameManager.currentMode = GameMode.Survival;
        GameManager.currentState = GameState.StartMenu;

        startMenu.SetActive(true);
        gameOverMenu.SetActive(false);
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

        }

    }

    void Start()
    {
        foreach (GameObject obstacle in obstacles)
        {
            obstacle.SetActive(false);
        }
    }


    void Update()
    {
        
        if(GameManager.currentState == GameState.StartMenu || GameManager.currentState == GameState.GameOver)
        {
            // The reset is still advanced by one frame's time below, so the count starts near zero
            // when play begins.
            Timer = 0;

            foreach (GameObject obstacle in obstacles)
            {
                obstacle.SetActive(false);
            }
        }

        // Time.deltaTime is 0 while paused, so the count stops during a pause.
        if(GameManager.currentMode == GameMode.Survival)
        {
            Timer += 1 * Time.deltaTime;

            // The elapsed seconds are rounded, so each obstacle is activated within half a second
            // of its mark (e.g. 9.5 to 10.5 for the first); obstacles needs at least six entries.
            switch (Mathf.RoundToInt(Timer))
            {
                // Every frame that rounds to a mark repeats this call, and the obstacle just stays
                // active.
                case 10:
                    obstacles[0].SetActive(true);
                    break;

                case 20:
                    obstacles[1].SetActive(true);
                    break;

                case 25:
                    obstacles[2].SetActive(true);
                    break;

                case 30:
                    obstacles[3].SetActive(true);
                    break;

                case 40:
                    obstacles[4].SetActive(true);
                    break;

                case 45:
                    obstacles[5].SetActive(true);
                    break;
            }
        }
       

    }

    /// <summary>
    /// Called on restart: clearing the count and hiding every obstacle makes them reappear at the
    /// same marks.
    /// </summary>
    public void ObstacleReset()
    {
        Timer = 0;

        foreach (GameObject obstacle in obstacles)
        {
            obstacle.SetActive(false);
        }
    }


  
}
