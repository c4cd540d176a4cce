/*
 * Drives the game's example scenes as a player would and checks what each action prints. Each test
 * writes the saved prefs file, starts the program with Program.Launch, sends typed actions through
 * Program.Do, and captures the console output as text. Assertions look for lines of the printed
 * scene tree or for audio, analytics and ad messages. The console writer, the prefs file and the
 * engine are shared by every test, so tests run one at a time and each starts again from Launch or
 * Engine.Restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game is driven the way a player drives it: through the example's scenes and typed actions.
public class GameTests
{
    // Starts the example with the given saved prefs ("key=value" lines; none by default).
    private static string Launch(string p_prefs = "")
    {
        // The file is overwritten before every launch, so values saved by an earlier test never
        // leak into the next one.
        File.WriteAllText(PlayerPrefs.path, p_prefs);
        // Launch output is captured like any action, so tests can check what the menu prints at
        // start.
        return Capture(Program.Launch);
    }

    private static string Do(params string[] p_lines)
    {
        // All lines run inside one capture, so the returned text holds the output of the whole
        // sequence in order.
        return Capture(() => { foreach (string _line in p_lines) Program.Do(_line); });
    }

    private static string Capture(Action p_action)
    {
        // Each capture gets a fresh writer, so the text returned holds only what p_action printed
        // and nothing from earlier actions.
        StringWriter _output = new StringWriter();
        // Console.Out is not restored afterwards; the next Capture replaces it again.
        Console.SetOut(_output);
        p_action();
        return _output.ToString();
    }

    // What the last action left on screen.
    private static string View(string p_output) { return p_output.Substring(p_output.LastIndexOf("\n\n") + 1); }

    private static void Play(int p_level, string p_prefs = "")
    {
        Launch(p_prefs);
        // The short wait lets the loading screen finish, so callers start with the HUD shown and
        // the enemies in place.
        Do("MainUI Play", "click Level" + p_level, "MissionDescriptionUI PlayMission", "wait 0.1");
    }

    // Shoots down p_kills enemies with the missile and waits for the game over screen.
    private static string Win(int p_kills)
    {
        // One missile shot removes the enemy ahead (see the weapon test), so p_kills shots give
        // p_kills kills.
        Do("GameHUD SwitchWeapon");
        for (int i = 0; i < p_kills; i++) Do("GameHUD Fire");
        // The game over screen appears about a second after the last kill, so 1.1 s is enough to
        // print it.
        return Do("wait 1.1");
    }

    private static string Prefs() { return File.ReadAllText(PlayerPrefs.path); }

    [Fact]
    public void LaunchShowsOnlyTheMainMenuWithMusicSignInAndAnalytics()
    {
        string _out = Launch();
        Assert.EndsWith("\nUI\n  MainUI\n----\n", _out);
        Assert.Contains("audio: music plays", _out);
        Assert.Contains("Authentication failed.", _out);
        Assert.Contains("analytics: screen main", _out);
    }

    [Fact]
    public void SoundToggleIsSavedAndHoldsAfterARestart()
    {
        Launch();
        Assert.Contains("audio: music paused", Do("MainUI ToggleSound"));
        // Program.Launch is called directly, not Launch, so the prefs saved by the toggle survive
        // the restart.
        string _restart = Capture(Program.Launch);
        Assert.Contains("audio: music paused", _restart);
        Assert.False(SoundController.Instance.GetComponent<AudioSource>().isPlaying);
        // Toggling back must both resume the music and save mute=0.
        Assert.Contains("audio: music plays", Do("MainUI ToggleSound"));
        Assert.Contains("mute=0", Prefs());
    }

    [Fact]
    public void LevelSelectUnlocksTheFirstFiveAndSwitchesPages()
    {
        Launch();
        string _out = Do("MainUI Play");
        Assert.Contains("Level1 \"1\" [ ]\n        Unlocked\n          Selected\n        NextMissionMarker", _out);
        Assert.Contains("Level5 \"5\" [ ]\n        Unlocked", _out);
        // With no saved progress only levels 1 to 5 are open; level 6 prints grey and locked.
        Assert.Contains("Level6 \"6\" grey [ ] locked\n        Locked", _out);
        Assert.DoesNotContain("Level19", _out);
        _out = Do("click PageToggle2");
        // Level19 is absent from page one but shown on page two.
        Assert.Contains("Page2\n      Level19 \"19\" grey [ ] locked", _out);
        // The space after Level1 keeps Level10 to Level18 from matching.
        Assert.DoesNotContain("Level1 ", _out);
        Assert.EndsWith("\nUI\n  MainUI\n----\n", Do("LevelProgressionUI ReturnToMain"));
    }

    [Fact]
    public void LevelsUpToTheProgressAreUnlockedWithTheMarkerOnIt()
    {
        // A saved progress of 7 moves the marker to level 7 and unlocks every level up to it.
        Launch("LevelProgress=7");
        string _out = Do("MainUI Play");
        Assert.Contains("Level7 \"7\" [ ]\n        Unlocked\n          Selected\n        NextMissionMarker", _out);
        Assert.Contains("Level8 \"8\" grey [ ] locked", _out);
    }

    [Fact]
    public void ChoosingALevelShowsItsMission()
    {
        Launch("LevelProgress=7");
        Assert.Contains("Choose a level!", Do("MainUI Play", "LevelProgressionUI ChooseLevel"));
        // Level8 is locked, so clicking it opens no mission screen.
        Assert.DoesNotContain("MissionDescriptionUI", Do("click Level8"));
        string _out = Do("click Level1");
        Assert.Contains("  MissionDescriptionUI\n    Image image LevelsImage/sky\n    Title \"Mission 1\"\n    Description \"Shoot down the raiders.\"\n    Goal \"Reach 5 kills.\"", _out);
        Assert.Contains("LevelProgressionUI", Do("MissionDescriptionUI Back"));
        _out = Do("click Level2");
        // Level 2 has no image and a star goal, unlike level 1.
        Assert.Contains("Image (no image)", _out);
        Assert.Contains("Goal \"Collect 3 stars.\"", _out);
        Assert.Contains("Image (no image)\n    Title \"Mission 7\"", Do("MissionDescriptionUI Back", "click Level7"));
    }

    [Theory]
    [InlineData(3, "Survive for 0 minute and 20 seconds.")]
    [InlineData(4, "Survive for 2 minutes and 5 seconds.")]
    [InlineData(5, "Survive for 1 minute and 1 second.")]
    public void SurvivalGoalTextIsPluralOnlyAboveOne(int p_level, string p_goal)
    {
        Launch();
        Assert.Contains("Goal \"" + p_goal + "\"", Do("MainUI Play", "click Level" + p_level));
    }

    [Fact]
    public void PlayingAMissionLoadsItsSceneAndSetsUpTheHud()
    {
        Launch();
        string _out = Do("MainUI Play", "click Level1", "MissionDescriptionUI PlayMission");
        // The player is set up while the loading screen is still shown; the HUD only appears after
        // the next wait.
        Assert.Contains("\n  Loading\nPlayer HP 100", _out);
        _out = View(Do("wait 0.1"));
        Assert.Contains("GameHUD\n    Weapons\n      Gun\n", _out);
        Assert.Contains("Score \"0\"\n    KillsIcon\n    Kills \"0/5\"\n    Ammo", _out);
        Assert.DoesNotContain("Loading", _out);
        Assert.Contains("audio: hit", Do("GameHUD Fire"));
    }

    [Fact]
    public void PlaneFliesForwardTurnsOutsideTheDeadZoneAndSpeedsUpToAMaximum()
    {
        Play(1);
        Transform _plane = GameObject.Find("Player").transform;
        Do("tilt 0.1 -0.5");
        float _z = _plane.position.z;
        Do("wait 1");
        // At the base speed the plane moves 50 units along z in one second; an x tilt of 0.1 lies
        // in the dead zone, so the roll stays 0.
        Assert.Equal(50, _plane.position.z - _z, 0);
        Assert.Equal(0, _plane.eulerAngles.z, 1);
        Do("tilt 0.5 -0.5", "wait 1");
        // A tilt of 0.5 rolls the plane to -30 degrees, which eulerAngles reports as 330 because
        // it gives values in [0, 360).
        Assert.Equal(330, _plane.eulerAngles.z, 0);
        PlayerController _control = _plane.GetComponent<PlayerController>();
        _control.Active = false;
        Do("wait 1");
        // With Active off the tilt is ignored, so the roll stays where it was.
        Assert.Equal(330, _plane.eulerAngles.z, 0);
        _control.Active = true;
        Do("tilt 0 -0.5", "hold W", "wait 3");
        _z = _plane.position.z;
        Do("wait 1");
        // The three seconds of holding W reach top speed first, so the next second measures 150
        // units, three times the base speed.
        Assert.Equal(150, _plane.position.z - _z, 0);
    }

    [Fact]
    public void FiringDamagesTheEnemyAheadAndOnlyThePlayersKillsScore()
    {
        Play(1);
        string _out = Do("GameHUD Fire");
        Assert.Contains("audio: hit", _out);
        // One gun hit takes 25 of the enemy's 100 HP, so the fourth hit kills it.
        Assert.Contains("Enemy1 HP 75", _out);
        _out = View(Do("GameHUD Fire", "GameHUD Fire", "GameHUD Fire"));
        Assert.DoesNotContain("Enemy1", _out);
        Assert.Equal(10, GameObject.Find("Explosion(Clone)").GetComponent<Rigidbody>().velocity.z);
        // A kill by the player adds 250 to the score and one to the kill count.
        Assert.Contains("Score \"250\"", _out);
        Assert.Contains("Kills \"1/5\"", _out);
        Assert.True(GameObject.Find("Enemy2").GetComponent<Rigidbody>().velocity.z > 10);
        // Damage with no attacker kills Enemy2 but leaves the score at 250.
        _out = View(Do("Enemy2 ApplyDamage 100"));
        Assert.DoesNotContain("Enemy2", _out);
        Assert.Contains("Score \"250\"", _out);
        GameObject _player = GameObject.Find("Player");
        DamageManager _enemy = GameObject.Find("Enemy3").GetComponent<DamageManager>();
        _enemy.ApplyDamage(100, _player);
        // The second hit lands on an enemy that is already dead, so the kill count rises by one
        // only, to 2/5.
        _enemy.ApplyDamage(100, _player);
        Assert.Contains("Kills \"2/5\"", Do("wait 0.1"));
    }

    [Fact]
    public void SwitchingWeaponFiresTheNextOneWithItsIconAndOnlyWhilePlaying()
    {
        Play(1);
        Assert.Contains("Weapons\n      Missile\n", Do("GameHUD SwitchWeapon"));
        // A single missile removes Enemy1, which took four gun hits.
        Assert.DoesNotContain("Enemy1", View(Do("GameHUD Fire")));
        // While paused the switch is ignored and the Missile stays.
        Assert.Contains("Weapons\n      Missile\n", Do("GameHUD PauseGame", "GameHUD SwitchWeapon"));
        Assert.Contains("Weapons\n      Gun\n", Do("GameHUD ResumeGame", "GameHUD SwitchWeapon"));
    }

    [Fact]
    public void SwitchingCameraShowsTheCockpitOnlyOnViewOne()
    {
        Play(1);
        string _out = Do("GameHUD SwitchCamera");
        // The first switch changes to the cockpit view and adds the Cockpit object.
        Assert.Contains("FlightView\n  CockpitCamera\n", _out);
        Assert.Contains("    Cockpit\n", _out);
        _out = View(Do("GameHUD SwitchCamera"));
        Assert.Contains("FlightView\n  ChaseCamera\n", _out);
        // "Cockpit\n" does not match "CockpitCamera\n", so this checks that the Cockpit object
        // itself is gone.
        Assert.DoesNotContain("Cockpit\n", _out);
    }

    [Fact]
    public void FlyingThroughAStarCollectsItButOtherCollidersDoNot()
    {
        Play(2);
        // No star exists 4.6 s into level 2; one is there by 5.1 s.
        Assert.DoesNotContain("Star(Clone)", Do("wait 4.5"));
        Do("wait 0.5");
        GameObject _star = GameObject.Find("Star(Clone)");
        // Putting an enemy on the star shows that only the player's plane collects it.
        GameObject.Find("Enemy1").transform.position = _star.transform.position;
        Assert.Contains("Score \"0\"", Do("wait 0.1"));
        // Assert.True on a GameObject uses its bool conversion, which is false once the object is
        // destroyed.
        Assert.True(_star);
        string _out = Do("wait 6");
        Assert.False(_star);
        Assert.Contains("Score \"100\"", _out);
        Assert.Contains("Stars \"1/3\"", _out);
    }

    [Fact]
    public void SurvivalTimerCountsMinutesAndSecondsUntilTheGoalIsMet()
    {
        Play(4);
        // The HUD timer counts 65 seconds as "01:05", minutes then seconds.
        Assert.Contains("SurvivalTime \"01:05\"", Do("wait 65"));
        // Level 4 needs 125 s; at 125.9 s the result is not shown yet, but at 127.1 s it is.
        Assert.DoesNotContain("Success", Do("wait 60.8"));
        string _out = Do("wait 1.2");
        Assert.Contains("Success \"MISSION ACCOMPLISHED\"", _out);
        // The time shown stops at the goal, 02:05, and does not run on to 127 s.
        Assert.Contains("Time \"02:05\"", _out);
        Assert.Contains("LevelProgress=2", Prefs());
    }

    [Fact]
    public void AccomplishedMissionAdvancesProgressAndShowsTheGameOverScreen()
    {
        Play(1);
        // Five kills at 250 each give the score of 1250.
        string _out = Win(5);
        Assert.Contains("audio: mission complete", _out);
        Assert.Contains("ad: shown", _out);
        // View keeps the newline in front of the last screen, so StartsWith can check the tree
        // from its first line.
        _out = View(_out);
        Assert.StartsWith("\nGameController\nSoundController\nUI\n  GameOverUI\n    Kills \"5/5\"\n    Stars \"0/0\"\n    Time \"00:00\"\n", _out);
        Assert.Contains("HighScore \"1250\"\n    Success \"MISSION ACCOMPLISHED\"\n----", _out);
        Assert.Contains("LevelProgress=2", Prefs());
        bool _scoreShown = View(Do("wait 0.25")).Contains(" Score \"1250\"");
        // The score line is checked at 0.25 s and again at 0.75 s; the two results differ, so the
        // score blinks.
        Assert.NotEqual(_scoreShown, View(Do("wait 0.5")).Contains(" Score \"1250\""));
        Assert.DoesNotContain("Button", Do("wait 1"));
        // Counting from the last kill, no buttons are shown at 2.85 s and both are shown at 3.05
        // s.
        Assert.EndsWith("NextMissionButton\n    LevelSelectButton\n----\n", Do("wait 0.2"));
    }

    [Theory]
    [InlineData("HighScore=2000", "2000")]
    [InlineData("HighScore=1250", "1250")]
    [InlineData("HighScore=1000", "1250")]
    public void HighScoreIsReplacedOnlyWhenBeaten(string p_prefs, string p_shown)
    {
        Play(1, p_prefs);
        Assert.Contains("Score \"1250\"\n    HighScore \"" + p_shown + "\"", Win(5));
    }

    [Fact]
    public void WinningAnEarlierLevelLeavesTheProgress()
    {
        Play(1, "LevelProgress=3");
        Win(5);
        // Winning level 1 when progress is already 3 does not lower the progress.
        Assert.Contains("LevelProgress=3", Prefs());
    }

    [Fact]
    public void FailedMissionShowsTheGameOverScreenAndRetryStartsAgain()
    {
        Play(1);
        string _out = View(Do("GameHUD SwitchCamera", "GameHUD Fire", "Player ApplyDamage 100"));
        // Death switches the view back from the cockpit to the chase camera.
        Assert.Contains("FlightView\n  ChaseCamera\n", _out);
        // PauseButton is removed from the text first, so only buttons on the game over screen are
        // checked.
        Assert.DoesNotContain("Button", _out.Replace("PauseButton", ""));
        _out = Do("wait 3.1");
        Assert.Contains("audio: game over", _out);
        Assert.Contains("Failed \"MISSION FAILED\"", _out);
        // The failure screen shows no buttons after 7.9 s and both buttons after 8.1 s.
        Assert.DoesNotContain("Button", Do("wait 4.8"));
        Assert.EndsWith("RetryButton\n    LevelSelectButton\n----\n", Do("wait 0.2"));
        _out = View(Do("GameOverUI Retry", "wait 0.1"));
        Assert.Contains("Score \"0\"\n    KillsIcon\n    Kills \"0/5\"", _out);
        // Retry starts the level from scratch: the score and kills are reset and Enemy1 is back to
        // 100 HP after it was hit before dying.
        Assert.Contains("Enemy1 HP 100", _out);
    }

    [Fact]
    public void NextMissionOpensTheNextLevelAcrossThePageAndLevelSelectReturns()
    {
        // With progress 18, winning level 18 opens level 19, which is on the second page.
        Play(18, "LevelProgress=18");
        Win(1);
        string _out = Do("wait 2", "GameOverUI NextMission", "wait 0.7");
        Assert.Contains("Title \"Mission 19\"", View(_out));
        // Losing level 19 after 8.1 s brings up the buttons; LevelSelect then shows Level20 still
        // locked.
        _out = View(Do("MissionDescriptionUI PlayMission", "wait 0.1", "Player ApplyDamage 100", "wait 8.1", "GameOverUI LevelSelect"));
        Assert.Contains("UI\n  LevelProgressionUI\n", _out);
        Assert.Contains("Level20 \"20\" grey [ ] locked", _out);
    }

    [Fact]
    public void PauseStopsTimeAndReturnToMainLoadsTheMenu()
    {
        Play(3);
        Do("wait 2");
        string _out = Do("GameHUD PauseGame");
        Assert.Contains("audio: all paused", _out);
        Assert.Contains("analytics: screen paused", _out);
        Assert.Contains("PlayButton", View(_out));
        Assert.DoesNotContain("PauseButton", View(_out));
        // While paused, five seconds of waiting leave the survival timer at 00:02.
        Assert.Contains("SurvivalTime \"00:02\"", Do("wait 5"));
        // Paused time also spawns no star.
        Assert.DoesNotContain("Star(Clone)", Do("wait 5"));
        _out = Do("GameHUD ResumeGame");
        Assert.Contains("analytics: screen play3", _out);
        Assert.Contains("PauseButton", _out);
        _out = Do("GameHUD PauseGame", "GameHUD ReturnToMain", "wait 0.1");
        Assert.EndsWith("\nUI\n  MainUI\n----\n", _out);
        // Returning to the menu must unpause audio as well as load the scene.
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void ReloadShowsItsProgressForAboutASecond()
    {
        Play(1);
        string _out = View(Do("GameHUD ReloadWeapon", "wait 0.5"));
        // Half a second into a reload the text shows 40 to 59 percent, and the ammo count is
        // hidden.
        Assert.Matches("Reloading \"Reloading [45][0-9]%\"", _out);
        Assert.DoesNotContain("Ammo", _out);
        _out = View(Do("wait 0.6"));
        // After 1.1 s the reload is done and the ammo is back at 100.
        Assert.Contains("Ammo \"100\"", _out);
        Assert.DoesNotContain("Reloading", _out);
    }

    [Fact]
    public void NoFlyZoneWarningShowsWithin2600OfTheWallAhead()
    {
        Play(1);
        // At 50 units a second the plane has moved 380 units at 7.6 s and 455 units at 9.1 s, so
        // the warning starts in between.
        Assert.DoesNotContain("NO FLY ZONE AHEAD", Do("wait 7.5"));
        Assert.Contains("label: NO FLY ZONE AHEAD", Do("wait 1.5"));
    }

    [Fact]
    public void NoFlyZoneWarningShowsWithin500OfTheOtherWalls()
    {
        Play(1);
        Transform _plane = GameObject.Find("Player").transform;
        for (int i = 1; i <= 4; i++)
        {
            Vector3 _wall = GameObject.Find("Wall" + i).transform.position;
            // At 0.6 of the wall's position the wall is 0.4 of its distance from the origin away;
            // at 0.4 it is 0.6 away, so the walls lie where these two points fall on either side
            // of 500.
            _plane.position = _wall * 0.6f;
            Assert.Contains("NO FLY ZONE AHEAD", Do("tilt 0 -0.5"));
            _plane.position = _wall * 0.4f;
            Assert.DoesNotContain("NO FLY ZONE AHEAD", Do("tilt 0 -0.5"));
        }
    }

    [Fact]
    public void ObjectsTurnAtTheirRateAndTheMarkerBlinks()
    {
        Launch();
        Do("MainUI Play");
        // The marker is on at one check and off at the other, so it blinks.
        Assert.NotEqual(Do("wait 0.25").Contains("NextMissionMarker (off)"), Do("wait 0.5").Contains("NextMissionMarker (off)"));
        Play(2);
        Do("wait 5");
        Transform _radar = GameObject.Find("Radar").transform, _star = GameObject.Find("Star(Clone)").transform;
        float _turn = _radar.eulerAngles.y;
        Vector3 _starUp = _star.rotation * Vector3.up;
        Do("wait 1");
        // The radar turns 90 degrees in one second; the modulo matches eulerAngles' [0, 360)
        // range.
        Assert.Equal((_turn + 90) % 360, _radar.eulerAngles.y, 0);
        // A dot product of -1 means the star's up now points the other way after one second.
        Assert.Equal(-1, Vector3.Dot(_starUp, _star.rotation * Vector3.up), 1);
    }

    // A component no scene uses, built as a scene would hold it.
    [Fact]
    public void GunnerTurnsToTargetReloadsAndDies()
    {
        // Engine.Restart clears the scenes, so only the objects made here exist.
        Engine.Restart();
        GameObject _gunner = new GameObject("Gunner");
        _gunner.transform.rotation = Quaternion.Euler(new Vector3(0, 30, 0));
        Animation _animation = _gunner.AddComponent<Animation>();
        PlayerControl _control = _gunner.AddComponent<PlayerControl>();
        Engine.Frame();
        _control.ShootAt(new Vector3(10, 0, 0));
        // The target along +x makes the gunner face 90 degrees, away from its 30.
        Assert.Equal(90, _gunner.transform.eulerAngles.y, 1);
        Assert.True(_animation.IsPlaying("shoot"));
        _control.Reload();
        // Reload turns it back to the 30 degrees it had before it aimed.
        Assert.Equal(30, _gunner.transform.eulerAngles.y, 1);
        Assert.True(_animation.IsPlaying("reload"));
        _control.Die();
        Assert.True(_animation.IsPlaying("death"));
    }

    // The same, for the score keeper and the menu it switches.
    [Fact]
    public void ScoreKeeperCountsAndSwitchesMenuTwoSecondsAfterGameOver()
    {
        Engine.Restart();
        GameManager _manager = new GameObject("Game").AddComponent<GameManager>();
        GameUI _menu = new GameObject("Menu").AddComponent<GameUI>();
        Engine.Frame();
        _manager.AddScore(250);
        _manager.AddScore(100);
        Assert.Equal(350, _manager.Score);
        // Each AddScore call counts as one kill, whatever the points.
        Assert.Equal(2, _manager.Killed);
        _manager.GameOver();
        for (int i = 0; i < 114; i++) Engine.Frame();
        // After 114 frames the menu still shows mode 0; 12 frames later it has switched to mode 1.
        Assert.Equal(0, _menu.Mode);
        for (int i = 0; i < 12; i++) Engine.Frame();
        Assert.Equal(1, _menu.Mode);
    }
}
