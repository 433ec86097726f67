/*
 * Runs each game scene under the test engine as a player would, by issuing the example's text
 * commands (clicks, swipes, waits, goals, wall and post hits) and then checking scene names,
 * component fields, UI text and colours, saved records and the engine log. The constructor resets
 * shared globals before each test. Load then starts a scene and feeds it commands, and Do feeds
 * more commands into the scene already running. Named and Balls look objects up afresh after each
 * step, because scene loads and kicks create and destroy objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads its scene by name with the example's scene builders and drives it with the example's own
// commands. The scripts keep static state, so the tests run one at a time, each with no saved records.
public class GameTests
{
    /// <summary>
    /// Clicks GameStart on the Menus object, which sets play running in both modes.
    /// </summary>
    const string Play = "click Menus GameStart";
    /// <summary>
    /// A straight upward swipe of 600 screen pixels over 0.3 s, which the survival tests use as a
    /// valid kick.
    /// </summary>
    const string Kick = "swipe 540 300 540 900 0.3";

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one and resets
    /// process-wide state: records saved by one test, or a time scale or listener volume it
    /// changed, would otherwise carry into the next.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
    }

    static void Load(string scene, params string[] commands)
    {
        // Calls Engine.Frame once after the load and before any command is run.
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Do(commands);
    }

    // Runs the commands; the log then holds what they made heard, felt and triggered.
    static void Do(params string[] commands)
    {
        // The log is cleared before the commands, not after, so assertions see only what this
        // batch produced; Do() with no commands serves purely to clear it.
        Engine.Log.Clear();
        foreach (string command in commands)
        {
            Program.Do(command);
        }
    }

    /// <summary>
    /// Takes the last match in Engine.Objects; Last throws if no object has that name.
    /// </summary>
    static GameObject Named(string name) => Engine.Objects.Last(g => g.name == name);

    static T Named<T>(string name) where T : Component => Named(name).GetComponent<T>();

    /// <summary>
    /// Queried again on each access, so it reflects kicks and destroyed balls up to that point.
    /// </summary>
    static GameObject[] Balls => GameObject.FindGameObjectsWithTag("ball");

    [Fact]
    public void SoundObjectsLiveOnAcrossSceneLoadsAndPlayTheClipGiven()
    {
        Load("Intro");
        AudioManager audio = AudioManager.instance;
        BGSound music = BGSound.instance;
        Load("StartScreen");
        // The objects kept from Intro must be the current instances after the next load, with no
        // second copy added.
        Assert.Same(audio, AudioManager.instance);
        Assert.Same(music, BGSound.instance);
        Assert.Single(Engine.Objects, g => g.GetComponent<AudioManager>() != null);
        Assert.Single(Engine.Objects, g => g.GetComponent<BGSound>() != null);
        audio.PlaySound(audio.wallHitSound);
        Assert.Equal(new[] { "heard wallHitSound" }, Engine.Log);
    }

    [Fact]
    public void IntroOpensTheMenu()
    {
        Load("Intro", "click Intro LoadStartScreen");
        Assert.Equal("StartScreen", Engine.Scene);
        Assert.NotNull(Named<StartMenu>("Menus"));
    }

    [Fact]
    public void MenuShowsTheRecordsAndLoadsTheModes()
    {
        Load("MainMenu", "click Menus HighScoreText", "click Menus BestRoundText");
        // With no records saved, both clicks leave the texts empty.
        Assert.Equal("", Named<Text>("HighScoreText").text);
        Assert.Equal("", Named<Text>("BestRoundText").text);
        PlayerPrefs.SetInt("HighScore", 7);
        PlayerPrefs.SetInt("HighestRound", 4);
        Do("click Menus HighScoreText", "click Menus BestRoundText");
        Assert.Equal("Survival Highscore:\n7", Named<Text>("HighScoreText").text);
        // The round text keeps a space before the number.
        Assert.Equal("Highest Round Ever:\n 4", Named<Text>("BestRoundText").text);
        Do("click Menus LoadSurvivalLevel");
        Assert.Equal(("SurvivalMode", GameMode.Survival), (Engine.Scene, GameManager.currentMode));
        Do(Play, "click PauseButton Pause", "click Menus LoadMainMenu");
        // Leaving a paused game through the menu must set the time scale back to 1.
        Assert.Equal(("MainMenu", 1f), (Engine.Scene, Time.timeScale));
        Do("click Menus LoadChallengeLevel");
        Assert.Equal(("ChallengeMode", GameMode.Challenge), (Engine.Scene, GameManager.currentMode));
    }

    [Fact]
    public void SurvivalStartsAndCountsDownInColour()
    {
        Load("SurvivalMode");
        Text countdown = Named<Text>("CountdownText");
        // Before start the countdown shows 30 in blue; starting turns it green.
        Assert.Equal(("30", Color.blue), (countdown.text, countdown.color));
        Do("click Menus StartGame", Play);
        Assert.Equal(GameState.GameRunning, GameManager.currentState);
        Assert.False(Named("StartMenu").activeSelf);
        Assert.True(Named("GameUI").activeSelf);
        Assert.Contains("heard whistleSound", Engine.Log);
        Assert.Equal(("30", Color.green), (countdown.text, countdown.color));
        // 15.4 s into play about 14.6 s remain and the text reads 15 in yellow; 4.6 s later 10
        // remain and it turns red.
        Do("wait 15.4");
        Assert.Equal(("15", Color.yellow), (countdown.text, countdown.color));
        Do("wait 4.6");
        Assert.Equal(("10", Color.red), (countdown.text, countdown.color));
    }

    [Fact]
    public void SurvivalSwipeKicksABallThatCurvesAndGoes()
    {
        Load("SurvivalMode", Play, "swipe 540 300 640 900 0.3");
        GameObject ball = Balls.Single();
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Assert.Equal(Named<InstanciateBall>("Game").ballStartPos.position, ball.transform.position);
        Assert.False(body.isKinematic);
        // The swipe is 1.50 world units right and 9.02 up; directionDiff is 2, heightDiff 1.5, ballForce 20.
        Assert.Equal((3.01, 13.53, 20), (System.Math.Round(body.velocity.x, 2), System.Math.Round(body.velocity.y, 2), body.velocity.z));
        Assert.Contains("particles on Ball(Clone)", Engine.Log);
        Assert.Contains(Engine.Log, s => s.StartsWith("heard kickSound"));
        Do("wait 1");
        // One second of curve takes 5 off x, from 3.01 to -1.99.
        Assert.Equal(3.01 - 5, body.velocity.x, 2);
        Do("swipe 540 300 440 900 0.3", "wait 1");
        // A leftward swipe curves the other way, from -3.01 up to 1.99.
        Assert.Equal(-3.01 + 5, Balls.Last().GetComponent<Rigidbody>().velocity.x, 2);
        Do("wait 3");
        // After 3 more seconds the kicked balls are gone.
        Assert.Empty(Balls);
    }

    [Theory]
    [InlineData("swipe 540 300 540 900 0.02")]
    [InlineData("swipe 540 300 540 900 1.2")]
    [InlineData("swipe 540 900 540 300 0.3")]
    public void SurvivalSwipeTooShortTooLongOrNotUpDestroysItsBall(string swipe)
    {
        Load("SurvivalMode", Play, swipe);
        Assert.Empty(Balls);
        Assert.DoesNotContain(Engine.Log, s => s.StartsWith("heard kickSound"));
    }

    [Fact]
    public void SurvivalGoalScoresAndAddsHalfASecond()
    {
        Load("SurvivalMode", Play, Kick);
        UIManager ui = Named<UIManager>("Game");
        float left = ui.Timer;
        Do("goal");
        Assert.Equal(("1", 1), (Named<Text>("ScoreText").text, ui.Score));
        // The half second is added, less the one engine step the goal frame uses.
        Assert.Equal(left + 0.5f - Engine.Step, ui.Timer, 3);
        // The scored ball turns into a trigger.
        Assert.True(Balls.Single().GetComponent<SphereCollider>().isTrigger);
        // Exact order: the sound first, then the bonus trigger, then the score trigger.
        Assert.Equal(new[] { "heard goalSound", "trigger goalBonusTrigger on GoalBonus", "trigger scoreTrigger on ScoreText" }, Engine.Log);
        // The goal-line view flashes green and is white again within 0.4 s.
        Assert.Equal(Color.green, Named<RawImage>("GoalLineCamera").color);
        Do("wait 0.4");
        Assert.Equal(Color.white, Named<RawImage>("GoalLineCamera").color);
    }

    [Fact]
    public void SurvivalObstaclesAppearWithPlayTime()
    {
        Load("SurvivalMode", Play, Kick);
        SurvivalMode survival = Named<SurvivalMode>("SurvivalMode");
        // 32 goals put 16 s more on the countdown, so that play goes on past 45 s.
        Do(Enumerable.Repeat("goal", 32).ToArray());
        // Obstacle i must switch on once play time passes marks[i], in this order.
        int[] marks = { 10, 20, 25, 30, 40, 45 };
        for (int i = 0; i < marks.Length; i++)
        {
            // Runs to 0.6 s before the mark, where only the earlier obstacles are on, then 0.7 s
            // past it.
            Engine.Run(marks[i] - 0.6f - survival.Timer);
            Assert.Equal(i, survival.obstacles.Count(o => o.activeSelf));
            Engine.Run(0.7f);
            Assert.True(survival.obstacles[i].activeSelf);
        }
    }

    [Fact]
    public void SurvivalGameOverShowsTheScoreAndSavesOnlyAHigherOne()
    {
        Load("SurvivalMode");
        // Each row is (goals this game, record expected after it); the third game's 1 stays below
        // the saved 2.
        foreach ((int goals, int saved) in new[] { (0, 0), (2, 2), (1, 2) })
        {
            Do("click Menus GameOverMenuState", Play, Kick);
            Do(Enumerable.Repeat("goal", goals).ToArray());
            // Two kicks, 29.5 s and 1 s come to about 31.1 s of play, beyond the 30 s countdown
            // plus 0.5 s for each goal (31 s at most here).
            Do("wait 29.5", Kick, "wait 1");
            Assert.True(Named("GameOverMenu").activeSelf);
            Assert.Equal("You Scored:\n" + goals, Named<Text>("FinalScoreText").text);
            Assert.Equal(saved, PlayerPrefs.GetInt("HighScore"));
            Assert.Equal("Highscore:\n" + saved, Named<Text>("HighScoreText").text);
            // The trigger is expected whenever the score equals the record, including the first
            // game with 0 goals.
            Assert.Equal(goals == saved, Engine.Log.Contains("trigger newHighscore on NewHighScore"));
            Assert.Contains("heard whistleSound", Engine.Log);
            Assert.Contains("felt vibration", Engine.Log);
            Assert.Empty(Balls);
        }
    }

    [Fact]
    public void ChallengeStartPlacesRoundOne()
    {
        Load("ChallengeMode", "click Menus StartGame", Play);
        ChallengeMode rounds = Named<ChallengeMode>("ChallengeMode");
        InstanciateBall kicker = Named<InstanciateBall>("Game");
        Transform ball = Balls.Single().transform;
        Assert.Equal("Round1Layout(Clone)", rounds.currentObjects.name);
        Assert.Equal(rounds.cameraRoundPos[0].position, Camera.main.transform.position);
        Assert.Equal(rounds.bgRoundPos[0].position, rounds.bg.transform.position);
        Assert.Equal(kicker.challengeBallPos[0].position, ball.position);
        // The ball must face ballLookAtPos.
        Assert.Equal((kicker.ballLookAtPos.position - ball.position).normalized, ball.rotation * Vector3.forward);
        Assert.True(kicker.ballReady);
        Assert.All(new[] { "StartMenu", "GameOverMenu", "NextRoundMenu" }, menu => Assert.False(Named(menu).activeSelf));
    }

    [Fact]
    public void ChallengeKicksCostLivesUntilTheGameIsOver()
    {
        Load("ChallengeMode", Play);
        UIManager ui = Named<UIManager>("Game");
        // Three misses take the lives from 3 down to 2, 1 and 0.
        for (int lives = 2; lives >= 0; lives--)
        {
            Do("swipe 540 300 600 900 0.3");
            Assert.Equal(lives, ui.Lives);
            Assert.Equal(lives, ui.ballLives.Count(icon => icon.activeSelf));
            // The ball bounces back toward the kicker, as the physics engine would report it: past that
            // step's curve it curves no more.
            Rigidbody body = Balls.Single().GetComponent<Rigidbody>();
            body.velocity = new Vector3(0, 0, -1);
            Do("wait 3.1");
            Assert.Equal(0, body.velocity.x, 0.2);
            // A new ball appears while lives remain and none after the last.
            Assert.Equal(lives > 0 ? 1 : 0, Balls.Length);
        }
        Assert.True(Named("GameOverMenu").activeSelf);
        // Losing in round 1 saves 1 as the highest round.
        Assert.Equal(1, PlayerPrefs.GetInt("HighestRound"));
        Assert.Equal("Your Highest Round is 1", Named<Text>("HighestRoundText").text);
        Assert.Contains("heard whistleSound", Engine.Log);
        Assert.Contains("felt vibration", Engine.Log);
    }

    [Fact]
    public void ChallengeGoalsLeadThroughTwentyRoundsAndStartOver()
    {
        Load("ChallengeMode", Play, "swipe 540 300 600 900 0.3", "goal");
        ChallengeMode rounds = Named<ChallengeMode>("ChallengeMode");
        UIManager ui = Named<UIManager>("Game");
        Assert.True(Named("NextRoundMenu").activeSelf);
        Assert.Equal("You're through to Round 2", Named<Text>("NextRoundText").text);
        // A goal refills all three lives and their icons.
        Assert.Equal((3, 3), (ui.Lives, ui.ballLives.Count(icon => icon.activeSelf)));
        Do("click Menus NextRoundState", Play);
        Assert.Equal("Round2Layout(Clone)", rounds.currentObjects.name);
        Assert.Equal(Named<InstanciateBall>("Game").challengeBallPos[1].position, Balls.Last().transform.position);
        // Goals for rounds 2 to 19 here; the goal after the loop completes round 20.
        for (int round = 2; round < 20; round++)
        {
            Do("goal", "click Menus NextRoundState", Play);
        }
        Do("goal");
        Assert.True(Named("GameWonMenu").activeSelf);
        // Play after the win starts again from round 1.
        Do(Play);
        Assert.Equal("Round1Layout(Clone)", rounds.currentObjects.name);
    }

    [Fact]
    public void GoalkeeperMovesInPlayAndInChallengeRoundsTenAndSixteen()
    {
        Load("SurvivalMode");
        // The keeper's animator is stopped before play, runs during it and stops at game over.
        Assert.Equal(0, Named<Animator>("Goalkeeper").speed);
        Do(Play);
        Assert.Equal(1, Named<Animator>("Goalkeeper").speed);
        Do("click Menus GameOverMenuState");
        Assert.Equal(0, Named<Animator>("Goalkeeper").speed);
        Load("ChallengeMode", Play);
        var moving = new List<int>();
        for (int round = 1; round <= 20; round++)
        {
            if (Named<Animator>("Goalkeeper").speed == 1)
            {
                moving.Add(round);
            }
            Do("goal", "click Menus NextRoundState", Play);
        }
        // Over the 20 challenge rounds the keeper moves only in rounds 10 and 16.
        Assert.Equal(new[] { 10, 16 }, moving);
    }

    [Fact]
    public void PauseFreezesPlayAndTheSoundButtonMutes()
    {
        Load("SurvivalMode", Play, "click PauseButton Pause");
        UIManager ui = Named<UIManager>("Game");
        float left = ui.Timer;
        Assert.True(Named("PauseMenu").activeSelf);
        // While paused the pause button is shown clear.
        Assert.Equal(Color.clear, Named<Image>("PauseButton").color);
        Assert.Equal("heard pauseOnSound", Engine.Log.Last());
        Do("wait 1", Kick);
        // A paused timer stays put and a kick makes no ball.
        Assert.Equal(left, ui.Timer);
        Assert.Empty(Balls);
        Do("click PauseButton UnPause", Kick);
        Assert.True(ui.Timer < left);
        Assert.Single(Balls);
        Assert.False(Named("PauseMenu").activeSelf);
        // Muted, the wall hit logs no sound.
        Do("click SoundButton AudioOnOff", "wall");
        Assert.Equal("soundOff", Named<Image>("SoundButton").sprite.name);
        Assert.Empty(Engine.Log);
        Do("click SoundButton AudioOnOff", "wall");
        Assert.Equal("soundOn", Named<Image>("SoundButton").sprite.name);
        Assert.Equal(new[] { "heard wallHitSound" }, Engine.Log);
        // A mute outlasts a scene load: the new sound button shows it, and its first press unmutes.
        Do("click SoundButton AudioOnOff");
        Load("ChallengeMode", Play);
        // After the load the pause button shows its pause sprite again.
        Assert.Equal(("soundOff", "pause"), (Named<Image>("SoundButton").sprite.name, Named<Image>("PauseButton").sprite.name));
        Do("click SoundButton AudioOnOff", "wall");
        Assert.Equal(new[] { "heard wallHitSound" }, Engine.Log);
    }

    [Fact]
    public void RestartClearsTheBallsAndStartsAgain()
    {
        Load("SurvivalMode", Play, Kick, "goal", "wait 10", "click PauseButton Pause", "click PauseButton Restart");
        UIManager ui = Named<UIManager>("Game");
        // 29.98, not 30, because the engine ran after the restart and the countdown moved on.
        Assert.Equal((29.98, 0, 1f), (System.Math.Round(ui.Timer, 2), ui.Score, Time.timeScale));
        Assert.Empty(Balls);
        Assert.All(Named<SurvivalMode>("SurvivalMode").obstacles, o => Assert.False(o.activeSelf));
        Load("ChallengeMode", Play, "swipe 540 300 600 900 0.3", "goal", "click Menus NextRoundState", Play,
            "swipe 540 300 600 900 0.3", "click PauseButton Restart");
        ui = Named<UIManager>("Game");
        Assert.Equal((0, 3), (ui.Round, ui.Lives));
        Assert.Equal("Round1Layout(Clone)", Named<ChallengeMode>("ChallengeMode").currentObjects.name);
        // The old round's layout is removed, not just hidden.
        Assert.DoesNotContain(Engine.Objects, g => g.name == "Round2Layout(Clone)");
        Assert.Equal(Named<InstanciateBall>("Game").challengeBallPos[0].position, Balls.Single().transform.position);
        // A restart right after a goal judges a miss again: a new ball comes.
        Do("swipe 540 300 600 900 0.3", "goal", "click PauseButton Restart", "swipe 540 300 600 900 0.3", "wait 3.1");
        Assert.Single(Balls);
    }

    [Fact]
    public void PostAndWallSoundOnlyForABall()
    {
        Load("SurvivalMode", Play, Kick);
        Do("post", "wall");
        // Either of the two post sounds may play.
        Assert.Matches("heard postHit[12]", Engine.Log[0]);
        Assert.Equal("heard wallHitSound", Engine.Log[1]);
        Do();
        // Post and wall touching each other, with no ball involved, must make no sound.
        Named("Post").SendMessage("OnCollisionEnter", new Collision(Named("Wall")));
        Named("Wall").SendMessage("OnCollisionEnter", new Collision(Named("Post")));
        Assert.Empty(Engine.Log);
    }

    [Fact]
    public void IconPreviewMakesAnImagePerSprite()
    {
        Load("MainMenu");
        IconPreview preview = Named<IconPreview>("IconPreview");
        for (int i = 0; i < preview.icons.Length; i++)
        {
            // Icon i holds sprite i and sits under the preview object.
            Assert.Same(preview.icons[i], Named<Image>("icon" + i).sprite);
            Assert.Same(preview.transform, Named("icon" + i).transform.parent);
        }
    }
}
