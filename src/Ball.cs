/*
 * Drives a ball's flight each physics step with a sideways curve force and an extra downward push,
 * and changes how the ball behaves once it moves back towards the kicker.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    Rigidbody rb;
    SphereCollider sphereCollider;
    public float ballCurve;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        sphereCollider = GetComponent<SphereCollider>();   
    }

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // ballCurve is written each physics step by InstanciateBall while the ball moves forward;
        // the constant -5 on y adds to gravity, so the ball drops faster.
        rb.AddForce(ballCurve, -5f, 0f, ForceMode.Force);
    }

    void Update()
    {
        if (GameManager.currentMode == GameMode.Survival)
        {
            if (rb.velocity.z < 0)
            {
                // In Survival a rebounding ball becomes a trigger, so it passes through colliders
                // instead of bouncing again.
                sphereCollider.isTrigger = true;
            }
        }
        else if (GameManager.currentMode == GameMode.Challenge)
        {
            if (rb.velocity.z < 0)
            {
                // In Challenge the curve stops on a rebound, and InstanciateBall stops rewriting
                // it while z velocity is negative.
                ballCurve = 0;
            }
        }
    }
}
