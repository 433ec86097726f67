/*
 * Turns a mouse or touch swipe into a kicked ball. In Survival a press spawns a kinematic ball,
 * and a release within the allowed time kicks it with an impulse scaled by the swipe. In Challenge
 * InstantiateBall places a ball at the round's spot; a valid swipe kicks it, costs a life and
 * starts a three-second in-play countdown. While the ball moves forward, FixedUpdate feeds the
 * sideways curve into Ball. BallInPlay respawns the ball, or ends the game, once the countdown
 * runs out without a goal.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstanciateBall : MonoBehaviour
{
    public Transform ballStartPos;     // Ball right in front of person at FIXED position
    public GameObject ballPrefab;   // Prefab Ball with Rigid Body
    public float heightDiff;        // how high the ball will fly

    public float directionDiff;     // this adjusts left or right of the swipe

    /// <summary>
    /// Distance from the camera at which screen points are projected into the world; swipe lengths
    /// are measured in world units at this depth.
    /// </summary>
    float zDepth = 25;
    public float torque = 10;   // how much spin 
    /// <summary>
    /// Only the most recently spawned ball; kicks and curve updates apply to it alone.
    /// </summary>
    GameObject ballInstance;
    public float ballCurve;
    /// <summary>
    /// Sideways swipe length from the last kick-length release; kept as a field because FixedUpdate
    /// reads it every step to pick the curve direction.
    /// </summary>
    float launchSpeedX;

    public float ballForce;
    /// <summary>
    /// True from a Challenge spawn until that ball is kicked, so one ball can be kicked only once.
    /// </summary>
    public bool ballReady;

    public Transform[] challengeBallPos;

    /// <summary>
    /// A press-to-release time outside the open range between minTouchTime and maxTouchTime is
    /// ignored, and in Survival it also discards the ball.
    /// </summary>
    public float maxTouchTime;
    public float minTouchTime;
    /// <summary>
    /// Holds the press time, then is overwritten with the press duration on release.
    /// </summary>
    float touchTime;

    Vector3 touchPos;
    Vector3 endTouchPos;

    float endTouchTime;

    UIManager ui;

    public bool ballInPlay;
    /// <summary>
    /// Seconds left before an unscored Challenge shot counts as a miss.
    /// </summary>
    float inPlayTime;

    ChallengeMode challengeMode;

    public Transform ballLookAtPos;

    void Awake()
    {
        challengeMode = FindObjectOfType<ChallengeMode>();
        inPlayTime = 3;

    }

    
    void Start()
    {   
        if (GameManager.currentMode == GameMode.Challenge)
        {
            // ui is read from this same GameObject and only in Challenge; no Survival path here
            // uses it.
            ui = GetComponent<UIManager>();
        }
     
    }


    void Update()
    {
        // Input and the in-play countdown run only at normal time scale; pausing sets it to 0, so
        // both stop.
        if(Time.timeScale == 1)
        {
            BallInPlay();

            SwipeBall();
        }
        
    }

    void FixedUpdate()
    {
        if (GameManager.currentState == GameState.GameRunning)
        {

            // Only while the ball moves forward, so the curve that Ball stops on a rebound stays stopped.
            if (ballInstance != null && ballInstance.GetComponent<Rigidbody>().velocity.z >= 0)
            {
                // A swipe left of -0.5 gives +ballCurve and one right of 0.5 gives -ballCurve, so
                // the curve force acts against the swipe's sideways direction; for example
                // launchSpeedX -2 gives +ballCurve, and 0.3 gives no curve.
                Ball ball = ballInstance.GetComponent<Ball>();
                if (launchSpeedX < -0.5f)
                {
                    ball.ballCurve = ballCurve;
                }
                else if (launchSpeedX > 0.5f)
                {
                    ball.ballCurve = -ballCurve;
                }
                else
                {
                    ball.ballCurve = 0;
                }

            }

        }

    }

    /// <summary>
    /// Spawns the ball kinematic so it stays put until a kick: at the fixed start spot in Survival,
    /// or at the current round's spot in Challenge.
    /// </summary>
    public void InstantiateBall()
    {
        if (GameManager.currentMode == GameMode.Survival)
        {
            ballInstance = Instantiate(ballPrefab, ballStartPos.position, Quaternion.identity); // instanciate GameObject
            ballInstance.GetComponent<Rigidbody>().isKinematic = true;  // We don't want the instantiated ball to be affected by physics
        }
        else if (GameManager.currentMode == GameMode.Challenge)
        {
            // challengeBallPos needs an entry for every round index ui.Round can reach.
            ballInstance = Instantiate(ballPrefab, challengeBallPos[ui.Round].position, Quaternion.identity);
            ballInstance.GetComponent<Rigidbody>().isKinematic = true;
            // The facing matters because Challenge kicks use AddRelativeForce, so the launch's
            // forward z points along this direction.
            ballInstance.transform.LookAt(ballLookAtPos.transform);
            // Only a ball spawned here arms a Challenge kick; it is cleared again when the ball is
            // kicked.
            ballReady = true;
        }



    }

    /// <summary>
    /// On press it records the time and world position, and Survival also spawns a new ball. On
    /// release, the press duration and the swipe vector decide whether and how the ball is kicked.
    /// </summary>
    public void SwipeBall()  // Swipe scripting
    {
        if (GameManager.currentState == GameState.GameRunning)
        {
            if (Input.GetMouseButtonDown(0))
            {   //input from mouse left button press (0) or equivalent
                if (GameManager.currentMode == GameMode.Survival)
                {
                    InstantiateBall();
                    touchTime = Time.time;
                    touchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, zDepth));
                }

                else if (GameManager.currentMode == GameMode.Challenge && ballReady == true)
                {
                    // In Challenge a press is recorded only while a ball is waiting to be kicked.
                    touchTime = Time.time;
                    touchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, zDepth));
                }
            }

            if (Input.GetMouseButtonUp(0))
            {//some kind of input release mouse left button release (0) or equivalent
                endTouchTime = Time.time;   // time when finger lifted up from smartphone
                // Example: a press at 2.0 s and a release at 2.3 s give 0.3, which must lie
                // strictly between minTouchTime and maxTouchTime.
                touchTime = endTouchTime - touchTime;   // calculation of time between when pressed and released = touch time

                if (touchTime > minTouchTime && touchTime < maxTouchTime)
                {
                    endTouchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, zDepth));   //position where touch was released

                    // swipe distance:
                    launchSpeedX = endTouchPos.x - touchPos.x;
                    // Swipe lengths in world units; a swipe from (0, -2) to (1.5, 3) gives x 1.5
                    // and y 5.
                    float launchSpeedY = endTouchPos.y - touchPos.y;

                    // Only an upward swipe of more than 1 unit kicks.
                    if (launchSpeedY > 1)
                    {

                        // Apply Force to instantiated ball:


                        if (ballInstance != null)
                        {
                            Rigidbody rb = ballInstance.GetComponent<Rigidbody>();
                            var partSystem = ballInstance.transform.GetComponentInChildren<ParticleSystem>();

                            if (GameManager.currentMode == GameMode.Survival)
                            {


                                rb.isKinematic = false;      // so it is back to normal

                                // Sideways is scaled by directionDiff, upward by heightDiff, and
                                // forward is always ballForce; x 1.5 and y 5 with directionDiff 2
                                // and heightDiff 1 give (3, 5, ballForce).
                                Vector3 launchVelocity = new Vector3(launchSpeedX * directionDiff, launchSpeedY * heightDiff, ballForce);
                                rb.AddForce(launchVelocity, ForceMode.Impulse);

                                // Spin is added only for sideways swipes beyond ±0.5, the same
                                // cut-off FixedUpdate uses for the curve; the torque axes come
                                // from this object's transform, not the ball's.
                                if (launchSpeedX < -0.5f)
                                {
                                    rb.AddTorque(transform.up * torque, ForceMode.Impulse);
                                    rb.AddTorque(transform.right * torque, ForceMode.Impulse);
                                }

                                if (launchSpeedX > 0.5f)
                                {
                                    rb.AddTorque(transform.up * -torque, ForceMode.Impulse);
                                    rb.AddTorque(transform.right * torque, ForceMode.Impulse);
                                }

                                partSystem.Play();
                                // Random.Range with int bounds excludes the upper bound, so the
                                // index stays inside kickSounds, which must not be empty.
                                int kickNumber = UnityEngine.Random.Range(0, AudioManager.instance.kickSounds.Length);
                                AudioManager.instance.PlaySound(AudioManager.instance.kickSounds[kickNumber]);   // kick sound effect


                                // The ball is removed 3 seconds after the kick, whether or not it
                                // scores.
                                Destroy(ballInstance, 3f);
                            }

                            else if (GameManager.currentMode == GameMode.Challenge && ballReady == true)
                            {

                                rb.isKinematic = false;      // so it is back to normal

                                Vector3 launchVelocity = new Vector3(launchSpeedX * directionDiff, launchSpeedY * heightDiff, ballForce);
                                // Relative force: the launch vector is in the ball's own axes, as
                                // set by LookAt at spawn.
                                rb.AddRelativeForce(launchVelocity, ForceMode.Impulse);

                                if (launchSpeedX < -0.5f)
                                {
                                    rb.AddTorque(transform.up * torque, ForceMode.Impulse);
                                    rb.AddTorque(transform.right * torque, ForceMode.Impulse);
                                }

                                if (launchSpeedX > 0.5f)
                                {
                                    rb.AddTorque(transform.up * -torque, ForceMode.Impulse);
                                    rb.AddTorque(transform.right * torque, ForceMode.Impulse);
                                }

                                // A life is spent on every kick, before it is known whether the
                                // kick scores.
                                ballReady = false;
                                ui.Lives--;



                                partSystem.Play();
                                int kickNumber = UnityEngine.Random.Range(0, AudioManager.instance.kickSounds.Length);
                                AudioManager.instance.PlaySound(AudioManager.instance.kickSounds[kickNumber]);   // kick sound effect


                                Destroy(ballInstance, 3f);
                                // Starts BallInPlay's countdown; a goal clears this flag through
                                // ChallengeMode and sets goalScored.
                                ballInPlay = true;

                            }

                        }
                    }

                    else if (GameManager.currentMode == GameMode.Survival && ballInstance != null)
                    {
                        // A Survival press always spawns a ball, so a swipe that does not kick
                        // discards it; in Challenge the ball stays for another try.
                        Destroy(ballInstance);
                    }
                }

                else if (GameManager.currentMode == GameMode.Survival && ballInstance != null)
                {
                    // The same happens when the press was held too short or too long.
                    Destroy(ballInstance);
                }



            }
        }


    }

    /// <summary>
    /// While a Challenge ball is in play, counts inPlayTime down each frame. When it expires
    /// without a goal, it spawns the next ball, or ends the game if no lives are left.
    /// </summary>
    void BallInPlay()
    {
        if(GameManager.currentMode == GameMode.Challenge && GameManager.currentState == GameState.GameRunning)
        {
            if (ballInPlay)
            {
                // Example: 3 s after a kick with no goal and Lives at 2, a new ball spawns at the
                // same round's spot.
                inPlayTime -= 1 * Time.deltaTime;

                if(inPlayTime < 0)
                {
                    ballInPlay = false;

                    // goalScored is set by ChallengeMode on a goal and cleared when play starts,
                    // so a scored shot never spawns a replacement here.
                    if (!challengeMode.goalScored)
                    {
                        if (ui.Lives > 0)
                        {
                            InstantiateBall();
                        }
                        else
                        {
                            ui.GameOver();
                        }
                    }
                       
                }

            }

            else
            {
                
                // Holding the timer at 3 while no ball is in play gives each kick the full 3
                // seconds.
                inPlayTime = 3;
            }
        }

       
    }

      
}
