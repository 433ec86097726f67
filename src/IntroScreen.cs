/*
 * Switches to the scene named StartScreen when LoadStartScreen is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScreen : MonoBehaviour
{
    public void LoadStartScreen()
    {
        SceneManager.LoadScene("StartScreen");
    }
}
