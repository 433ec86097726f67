/*
 * Runs the round flow of Challenge mode. On load it sets the global mode and state and shows the
 * start menu. RoundPositions builds one round's objects and moves the camera and background.
 * GoalLine calls GoalScored or GameWon when the ball crosses. Both end the round by destroying its
 * objects, clearing InstanciateBall.ballInPlay and setting goalScored, which keeps InstanciateBall
 * from treating that shot as a miss.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ChallengeMode : MonoBehaviour
{
    InstanciateBall instanciateBall;
    public GameObject[] roundPos;
    public Transform[] cameraRoundPos;
    public Transform[] bgRoundPos;
    public GameObject bg;
    public GameObject challengeStartMenu;
   

    public GameObject currentObjects;

    public GameObject challengeRoundMenu;
    public GameObject gameWonMenu;

    UIManager ui;

    public bool goalScored;

    void Awake()
    {
        instanciateBall = FindObjectOfType<InstanciateBall>();
        ui = FindObjectOfType<UIManager>();

        GameManager.currentMode = GameMode.Challenge;

        GameManager.currentState = GameState.StartMenu;

        challengeStartMenu.SetActive(true);
    }

    void Start()
    {   
        
    }


    void Update()
    {
       
    }

    public void RoundPositions(int round)
    {
        // round indexes all three arrays, so each needs an entry per round; the spawned copy is
        // kept in currentObjects so the round can be torn down.
        currentObjects = Instantiate(roundPos[round]);
        Camera.main.transform.position = cameraRoundPos[round].position;
        Camera.main.transform.rotation = cameraRoundPos[round].rotation;
        bg.transform.position = bgRoundPos[round].position;

    }


    public void GoalScored()
    {
        AudioManager.instance.PlaySound(AudioManager.instance.goalSound);
        // Round is zero-based and shown one-based; scoring in index 0 (shown as 1) sets Round to
        // 1, and the message reads Round 2.
        ui.Round++;
        ui.Lives = 3;
        Destroy(currentObjects);
        

        instanciateBall.ballInPlay = false;

        challengeRoundMenu.SetActive(true);

        goalScored = true;
        ui.nextRoundText.text = "You're through to Round " + (ui.Round +1);
    }

    

    public void GameWon()
    {
        AudioManager.instance.PlaySound(AudioManager.instance.goalSound);
        // Winning resets to the first round index, with a full set of lives.
        ui.Round = 0;
        ui.Lives = 3;
        Destroy(currentObjects);
      

        instanciateBall.ballInPlay = false;

        gameWonMenu.SetActive(true);

        goalScored = true;
    }
}
