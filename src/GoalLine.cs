/*
 * Reacts to a ball entering the goal trigger. In Survival it adds a point and time and turns the
 * ball into a trigger. In Challenge it passes to ChallengeMode, which ends either the round or the
 * whole game.
 */
using UnityEngine;

public class GoalLine : MonoBehaviour
{
    ChallengeMode challengeMode;
    UIManager ui;

    void Awake()
    {
        challengeMode = FindObjectOfType<ChallengeMode>();
        ui = FindObjectOfType<UIManager>();
    }
    void OnTriggerEnter(Collider other)
    {
       if (other.gameObject.tag == "ball")
        {
            if(GameManager.currentMode == GameMode.Survival)
            {
                ui.Score++;
                // Each Survival goal adds half a second to UIManager's countdown.
                ui.Timer += 0.5f;
                other.GetComponent<SphereCollider>().isTrigger = true;
            }

            else if (GameManager.currentMode == GameMode.Challenge)
            {
                // Round is zero-based, so a goal in index 19 (shown as round 20) wins, and any
                // earlier goal advances.
                if(ui.Round >= 19)
                {
                    challengeMode.GameWon();
                }
                else
                {
                    challengeMode.GoalScored();
                }
                 
            }
     
       }
            
        
    }
}
