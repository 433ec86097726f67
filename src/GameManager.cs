using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Other scripts poll these static values each frame instead of receiving events.
/// </summary>
public enum GameState  { MainMenu, StartMenu, GameRunning, GameOver, NextRound};   // enum - states the game can be in
public enum GameMode { Survival, Challenge};    // enum - modes the game can be played in
public class GameManager : MonoBehaviour
{
    public static GameState currentState;
    public static GameMode currentMode;

    public GameObject startMenu;

}
