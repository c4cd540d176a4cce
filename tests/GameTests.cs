using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job is driven the way a player drives it: through the example's scenes and typed actions.
public class GameTests
{
    // Starts the example with the given saved prefs ("key=value" lines; none by default).
    private static string Launch(string p_prefs = "")
    {
        File.WriteAllText(PlayerPrefs.path, p_prefs);
        return Capture(Program.Launch);
    }

    private static string Do(params string[] p_lines)
    {
        return Capture(() => { foreach (string _line in p_lines) Program.Do(_line); });
    }

    private static string Capture(Action p_action)
    {
        StringWriter _output = new StringWriter();
        Console.SetOut(_output);
        p_action();
        return _output.ToString();
    }

    // Job 19: a component no scene uses, built as a scene would hold it.
    [Fact]
    public void GunnerTurnsToTargetReloadsAndDies()
    {
        Engine.Restart();
        GameObject _gunner = new GameObject("Gunner");
        _gunner.transform.rotation = Quaternion.Euler(new Vector3(0, 30, 0));
        Animation _animation = _gunner.AddComponent<Animation>();
        PlayerControl _control = _gunner.AddComponent<PlayerControl>();
        Engine.Frame();
        _control.ShootAt(new Vector3(10, 0, 0));
        Assert.Equal(90, _gunner.transform.eulerAngles.y, 1);
        Assert.True(_animation.IsPlaying("shoot"));
        _control.Reload();
        Assert.Equal(30, _gunner.transform.eulerAngles.y, 1);
        Assert.True(_animation.IsPlaying("reload"));
        _control.Die();
        Assert.True(_animation.IsPlaying("death"));
    }

    // Job 20: the same, for the score keeper and the menu it switches.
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
        Assert.Equal(2, _manager.Killed);
        _manager.GameOver();
        for (int i = 0; i < 114; i++) Engine.Frame();
        Assert.Equal(0, _menu.Mode);
        for (int i = 0; i < 12; i++) Engine.Frame();
        Assert.Equal(1, _menu.Mode);
    }
}
