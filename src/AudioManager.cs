/*
 * Keeps one shared sound-effect player: the first copy to wake survives scene loads as the static
 * instance, and PlaySound plays a clip once through its AudioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip goalSound;
    public AudioClip whistleSound;
    public AudioClip wallHitSound;
    public AudioClip pauseOnSound;
    public AudioClip pauseOffSound;
    public AudioClip[] kickSounds;
    public AudioClip[] postHit;

    AudioSource audioSource;

    void Awake()
    {
        // As with BGSound, the first instance survives scene loads and any later copy destroys itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);

                return;
            }
        }

        // Only the surviving copy reaches this line; a copy being destroyed returns before it.
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
