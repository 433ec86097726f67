/*
 * Plays the wall-hit sound when an object tagged ball collides with this wall.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ball")
        {
            AudioManager.instance.PlaySound(AudioManager.instance.wallHitSound);
        }

    }
}
