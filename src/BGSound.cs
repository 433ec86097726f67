/*
 * Keeps one background-sound object alive across scene loads: the first copy registers and
 * survives, and any later copy destroys itself.
 */
using UnityEngine;

public class BGSound : MonoBehaviour
{
    public static BGSound instance;

    void Awake()
    {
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
        
    }
}
