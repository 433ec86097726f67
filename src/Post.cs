/*
 * Plays a randomly chosen post-hit sound whenever an object tagged ball collides with this post.
 */
using UnityEngine;

public class Post : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ball")
        {
            int postHitNumber = UnityEngine.Random.Range(0, AudioManager.instance.postHit.Length);
            AudioManager.instance.PlaySound(AudioManager.instance.postHit[postHitNumber]);
        }
        
    }
   
}
