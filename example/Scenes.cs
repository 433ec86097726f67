// Plays the part of Unity's scenes: builds each scene that the scripts load, in code and with the plainest
// objects, and fills every public field that a script reads, as Unity's inspector would. Art and sounds are
// blank placeholders with names.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name maps to a builder that Engine.Load runs. StartScreen and MainMenu build the
    /// same menu, and the two game modes share Game with a flag.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Intro"] = Intro;
        Engine.Scenes["StartScreen"] = Engine.Scenes["MainMenu"] = Menu;
        Engine.Scenes["SurvivalMode"] = () => Game(false);
        Engine.Scenes["ChallengeMode"] = () => Game(true);
    }

    /// <summary>
    /// Objects made while Engine.Load runs a builder are not woken here, because Wake returns while
    /// loading. Awake therefore runs only after the whole builder has finished and every field
    /// below is filled.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Makes a bare root object used only for its position; its rotation stays identity.
    /// </summary>
    static Transform At(string name, float x, float y, float z)
    {
        Transform t = Make(name).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    /// <summary>
    /// Clips and sprites carry only a name, which is what the log and report show, as in "heard
    /// goalSound".
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Sprite Art(string name) => new Sprite { name = name };

    static void Intro()
    {
        Add<IntroScreen>("Intro");
        Sound();
    }

    /// <summary>
    /// Every scene adds a fresh AudioManager. Its Awake keeps the copy from the first scene and
    /// destroys each later one, so only the Intro's clip fields are ever used. The AudioSource is
    /// added first so that Awake can find it.
    /// </summary>
    static void Sound()
    {
        AudioManager audio = Add<AudioSource>("AudioManager").gameObject.AddComponent<AudioManager>();
        audio.goalSound = Clip("goalSound");
        audio.whistleSound = Clip("whistleSound");
        audio.wallHitSound = Clip("wallHitSound");
        audio.pauseOnSound = Clip("pauseOnSound");
        audio.pauseOffSound = Clip("pauseOffSound");
        audio.kickSounds = new[] { Clip("kickSound1"), Clip("kickSound2") };
        audio.postHit = new[] { Clip("postHit1"), Clip("postHit2") };
        Add<AudioSource>("BGSound").gameObject.AddComponent<BGSound>();
    }

    static StartMenu Menus()
    {
        GameObject menus = Make("Menus");
        menus.AddComponent<Animator>();
        return menus.AddComponent<StartMenu>();
    }

    static void Menu()
    {
        StartMenu menu = Menus();
        menu.highScoreText = Add<Text>("HighScoreText", menu.gameObject);
        menu.bestRoundText = Add<Text>("BestRoundText", menu.gameObject);
        Add<IconPreview>("IconPreview").icons = new[] { Art("icon A"), Art("icon B"), Art("icon C") };
        Sound();
    }

    static void Game(bool challenge)
    {
        // The mode's script is made first: its Awake sets the mode that the other scripts read.
        SurvivalMode survival = challenge ? null : Add<SurvivalMode>("SurvivalMode");
        ChallengeMode rounds = challenge ? Add<ChallengeMode>("ChallengeMode") : null;
        StartMenu menu = Menus();
        GameObject menus = menu.gameObject;
        // Only StartMenu begins shown. The game over, game UI and pause menus begin hidden under
        // Menus, so GameObject.Find misses their children until they are shown.
        GameObject startMenu = Make("StartMenu", menus), gameOverMenu = Make("GameOverMenu", menus, false);
        GameObject gameUI = Make("GameUI", menus, false), pauseMenu = Make("PauseMenu", menus, false);
        GameObject nextRoundMenu = challenge ? Make("NextRoundMenu", menus, false) : null;

        GameObject game = Make("Game");
        UIManager ui = game.AddComponent<UIManager>();
        InstanciateBall kicker = game.AddComponent<InstanciateBall>();
        // The chained assignments give UIManager and StartMenu the very same menu objects and
        // kicker.
        ui.startMenu = menu.startMenu = startMenu;
        ui.gameOverMenu = menu.gameOverMenu = gameOverMenu;
        ui.GameUI = gameUI;
        ui.instanciateBall = menu.instanciateBall = kicker;
        menu.nextRoundMenu = nextRoundMenu;
        menu.challengeMode = rounds;
        ui.scoreText = Add<Text>("ScoreText", gameUI);
        ui.scoreAnim = ui.scoreText.gameObject.AddComponent<Animator>();
        ui.countdownTimer = Add<Text>("CountdownText", gameUI);
        ui.countdownTimerAnim = ui.countdownTimer.gameObject.AddComponent<Animator>();
        ui.gameUiRoundText = Add<Text>("RoundText", gameUI);
        ui.goalLineCamera = Add<RawImage>("GoalLineCamera", gameUI);
        ui.goalBonusAnim = Add<Animator>("GoalBonus", gameUI);
        ui.ballLives = new[] { Make("Life1", gameUI), Make("Life2", gameUI), Make("Life3", gameUI) };
        ui.finalScoreText = Add<Text>("FinalScoreText", gameOverMenu);
        ui.highScoreText = Add<Text>("HighScoreText", gameOverMenu);
        ui.highestRoundText = Add<Text>("HighestRoundText", gameOverMenu);
        ui.newHighScoreAnim = Add<Animator>("NewHighScore", gameOverMenu);
        // In survival mode nextRoundMenu is null, so NextRoundText is made as a shown root object.
        ui.nextRoundText = Add<Text>("NextRoundText", nextRoundMenu);

        // Plain numbers with which an ordinary swipe counts as a kick.
        kicker.ballStartPos = At("BallStartPos", 0, 0, 0);
        kicker.ballLookAtPos = At("BallLookAt", 0, 0, 20);
        // Prefab takes the ball out of Engine.Objects, so neither the ball nor the components
        // added below ever wake or can be found. Only clones from Instantiate go live, and they
        // copy the "ball" tag that Program.Contact searches for.
        kicker.ballPrefab = Engine.Prefab(Make("Ball"));
        kicker.ballPrefab.tag = "ball";
        kicker.ballPrefab.AddComponent<Rigidbody>();
        kicker.ballPrefab.AddComponent<SphereCollider>();
        kicker.ballPrefab.AddComponent<Ball>();
        kicker.ballPrefab.AddComponent<ParticleSystem>();
        kicker.ballForce = 20;
        kicker.heightDiff = 1.5f;
        kicker.directionDiff = 2;
        kicker.ballCurve = 5;
        kicker.minTouchTime = 0.05f;
        kicker.maxTouchTime = 1;

        if (challenge)
        {
            rounds.challengeStartMenu = startMenu;
            rounds.challengeRoundMenu = nextRoundMenu;
            rounds.gameWonMenu = Make("GameWonMenu", menus, false);
            rounds.bg = Make("Background");
            // There are twenty rounds, and index i holds round i + 1.
            rounds.roundPos = new GameObject[20];
            rounds.cameraRoundPos = new Transform[20];
            rounds.bgRoundPos = new Transform[20];
            kicker.challengeBallPos = new Transform[20];
            for (int i = 0; i < 20; i++)
            {
                rounds.roundPos[i] = Engine.Prefab(Make("Round" + (i + 1) + "Layout"));
                // The markers sit one unit apart along x, from -10 for round 1 to 9 for round 20.
                rounds.cameraRoundPos[i] = At("CameraRound" + (i + 1), i - 10, 2, -10);
                rounds.bgRoundPos[i] = At("BackgroundRound" + (i + 1), i - 10, 0, 40);
                kicker.challengeBallPos[i] = At("BallRound" + (i + 1), i - 10, 0, 0);
            }
        }
        else
        {
            survival.startMenu = startMenu;
            survival.gameOverMenu = gameOverMenu;
            survival.obstacles = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // The six obstacles are shown root objects.
                survival.obstacles[i] = Make("Obstacle" + (i + 1));
            }
        }

        Sprite soundOn = Art("soundOn"), soundOff = Art("soundOff");
        foreach (string name in new[] { "PauseButton", "SoundButton" })
        {
            // Both buttons get Pause_Sound and share the two sound sprites and the pause menu;
            // only the sound button starts on the soundOn sprite.
            Pause_Sound button = Add<Image>(name).gameObject.AddComponent<Pause_Sound>();
            button.GetComponent<Image>().sprite = name == "SoundButton" ? soundOn : Art("pause");
            button.soundOn = soundOn;
            button.soundOff = soundOff;
            button.pauseMenu = pauseMenu;
        }
        // These are the names that Program's goal, post and wall commands look up.
        Add<GoalLine>("GoalLine");
        Add<Post>("Post");
        Add<Wall>("Wall");
        GKAnim keeper = Add<GKAnim>("Goalkeeper");
        keeper.gkAnim = keeper.gameObject.AddComponent<Animator>();
        // Camera.main is the first active Camera, which is this one at (0, 1, -10).
        Add<Camera>("Camera").transform.position = new Vector3(0, 1, -10);
        Sound();
    }
}
