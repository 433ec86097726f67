/*
 * Sets the goalkeeper animation speed from the global state: it plays whenever Survival is
 * running, is only switched on in Challenge rounds 9 and 15, and is stopped in every state other
 * than running.
 */
using UnityEngine;

public class GKAnim : MonoBehaviour
{
    public Animator gkAnim;
    UIManager ui;

    void Awake()
    {
        ui = FindObjectOfType<UIManager>();

        if (GameManager.currentMode == GameMode.Challenge)
        {
            // Looked up only in Challenge; in Survival the Inspector value of gkAnim is used.
            gkAnim = GetComponent<Animator>();
        }   
    }

    void Update()
    {
        if(GameManager.currentState == GameState.GameRunning && GameManager.currentMode == GameMode.Survival)
        {
            gkAnim.speed = 1;
        }
        else if(GameManager.currentState == GameState.GameRunning && GameManager.currentMode == GameMode.Challenge)
        {
            // In other running Challenge rounds the speed is left as it was.
            if(ui.Round == 9 || ui.Round == 15)
            {
                gkAnim.speed = 1;
            }
        }
        else
        {
            gkAnim.speed = 0;
        }
    }
}
