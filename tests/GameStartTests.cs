using System;
using System.IO;
using System.Linq;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using JalneRel;
using UnityEngine;
using Xunit;

/// <summary>Drives the game's scene as the example builds it.</summary>
public static class Play
{
    /// <summary>The scene, once the city has settled and Space has started the game.</summary>
    public static GameScene Started()
    {
        var scene = Settled();
        Tap(KeyCode.Space);
        Assert.Equal(GameState.Playing, scene.State());
        return scene;
    }

    /// <summary>The scene, once the city has been built and its buildings have come to rest.</summary>
    public static GameScene Settled()
    {
        var scene = GameScene.Load();
        Engine.Frames(60);
        return scene;
    }

    /// <summary>Holds the key for the given frames, then lets it go for a frame.</summary>
    public static void Tap(KeyCode key, int frames = 1)
    {
        Input.Press(key);
        Engine.Frames(frames);
        Input.Release(key);
        Engine.Frame();
    }

    /// <summary>Runs frames until the condition holds; false when it never did.</summary>
    public static bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (var i = 0; i < maxFrames && !condition(); i++) Engine.Frame();
        return condition();
    }

    /// <summary>What Debug.Log printed while the action ran.</summary>
    public static string Logged(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static GameState State(this GameScene scene) => scene.Resolve<GameStateModel>().State.Value;
}

public class GameStartTests
{
    [Fact]
    public void TheCityIsBuiltThenSpaceStartsTheGameAndTheTimer()
    {
        var scene = GameScene.Load();
        Engine.Frames(3);

        var city = scene.Resolve<ICityModel>();
        var buildings = scene.Buildings().Cast<IEntity>().ToList();
        Assert.Equal(10, buildings.Count);
        Assert.Equal(Enumerable.Range(1, 10).Select(i => -8f + 2 * i), scene.Buildings().Select(b => (float)Math.Round(b.transform.position.x)));
        var chain = buildings.Prepend(city.LeftAnchor.Value).Append(city.RightAnchor.Value).ToList();
        Assert.Same(chain[1], chain[0].InjectFunc((IAnchorModel anchor) => anchor.Neighbor.Value).Execute());
        Assert.Same(chain[10], chain[11].InjectFunc((IAnchorModel anchor) => anchor.Neighbor.Value).Execute());
        for (var i = 1; i <= 10; i++)
        {
            var model = chain[i].InjectFunc((IBuildingModel building) => building).Execute();
            Assert.Same(chain[i - 1], model.LeftNeighbor.Value);
            Assert.Same(chain[i + 1], model.RightNeighbor.Value);
        }
        Assert.Equal(GameState.WaitingToPlay, scene.State());

        Play.Tap(KeyCode.Space);
        Assert.Equal(GameState.Playing, scene.State());
        Engine.Frames(60);
        Assert.InRange(scene.Resolve<ITimerModel>().TimeRemaining.Value, 58.9f, 59.1f);
    }

    [Fact]
    public void SpaceDuringTheIntroChangesNothing()
    {
        var scene = GameScene.Load();
        Play.Tap(KeyCode.Space);
        Assert.Equal(GameState.WaitingToPlay, scene.State());
        Engine.Frames(60);
        Assert.Equal(GameState.WaitingToPlay, scene.State());
        Assert.Equal(0, scene.Resolve<ITimerModel>().TimeRemaining.Value);
    }
}
