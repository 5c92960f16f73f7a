/*
 * Checks the monster's walk, the edge and timer endings and the points count by stepping the game
 * one frame at a time. Each test gets a scene from Play, then taps keys and runs until a condition
 * holds, or uses HoldMonster to pin the monster to chosen positions. Endings are read from
 * scene.State() and from the lines Play.Logged captures while its action runs.
 */
using System;
using System.Linq;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using JalneRel;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    /// <summary>Runs frames with the monster put back in place before each one.</summary>
    private static void HoldMonster(GameScene scene, int frames, Func<int, Vector3> position)
    {
        for (var i = 0; i < frames; i++)
        {
            scene.Monster.transform.position = position(i);
            // Clearing the velocity as well as the position makes each frame start from rest at
            // the given spot, so earlier motion can't carry the monster away from it.
            scene.Monster.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Engine.Frame();
        }
    }

    [Fact]
    public void LeftAloneTheMonsterWalksLeftAndTheGameIsLostAtTheLeftEdge()
    {
        var scene = Play.Settled();
        // The camera's target is the monster's own Entity, which the camera check near the end of
        // this test relies on.
        Assert.Same(scene.Monster.GetComponent<Entity>(), scene.Resolve<CameraTargetModel>().Target.Value);
        var godzilla = scene.Resolve<IGodzillaStateModel>();
        Assert.Equal(GodzillaState.Grounded, godzilla.State.Value);
        var start = scene.Monster.transform.position;
        Play.Tap(KeyCode.Space);
        Assert.True(Play.RunUntil(() => godzilla.State.Value == GodzillaState.InAir, 60));

        var grounded = "";
        var log = Play.Logged(() => Assert.True(Play.RunUntil(() =>
        {
            // One character per frame, G while grounded and a dot otherwise, so each run of G is
            // how many frames the monster stayed down between hops.
            grounded += godzilla.State.Value == GodzillaState.Grounded ? "G" : ".";
            return scene.State() != GameState.Playing;
        }, 1800)));

        Assert.Equal(GameState.GameLost, scene.State());
        Assert.True(scene.Monster.transform.position.x < -8);
        // Exactly one logged line, so the left edge fires once even though the run stops on the
        // first frame the state changes.
        Assert.Equal("Left" + Environment.NewLine, log);
        Assert.True(scene.Resolve<ITimerModel>().TimeRemaining.Value > 0);
        // The camera x is compared to one decimal place, so it must follow the monster closely.
        Assert.Equal(scene.Monster.transform.position.x, scene.Camera.transform.position.x, 1);
        Assert.True(start.x > scene.Monster.transform.position.x);
        // Hops come 0.6 to 1.5 s apart, not on every grounded frame.
        Assert.InRange(grounded.Split('.', StringSplitOptions.RemoveEmptyEntries).Max(g => g.Length), 2, 90);
    }

    [Fact]
    public void PastTheRightEdgeTheGameIsWonAndEachEdgeFiresOnce()
    {
        var scene = Play.Started();
        var log = Play.Logged(() =>
        {
            // Out past the edge, back inside at 13, then out again; the single Right line below
            // shows that crossing a second time fires nothing new.
            HoldMonster(scene, 5, _ => new Vector3(15, 6, 0));
            HoldMonster(scene, 5, _ => new Vector3(13, 6, 0));
            HoldMonster(scene, 5, _ => new Vector3(15, 6, 0));
        });

        Assert.Equal(GameState.GameWon, scene.State());
        Assert.Equal("Right" + Environment.NewLine, log);
    }

    [Fact]
    public void WithTheMonsterHeldTheTimerLosesTheGameAfterTotalTimeAndNotBefore()
    {
        var scene = Play.Started();
        var timer = scene.Resolve<ITimerModel>();
        var still = scene.Monster.transform.position;

        // After 3590 held frames the game is still on, with between 0.01 and 0.2 left; 20 more
        // frames end it with exactly zero, so the loss comes when the time runs out and not
        // before.
        HoldMonster(scene, 3590, _ => still);
        Assert.Equal(GameState.Playing, scene.State());
        Assert.InRange(timer.TimeRemaining.Value, 0.01f, 0.2f);
        HoldMonster(scene, 20, _ => still);

        Assert.Equal(GameState.GameLost, scene.State());
        Assert.Equal(0, timer.TimeRemaining.Value);
    }

    [Fact]
    public void PointsComeWhileTheMonsterMovesRightDuringPlayOnly()
    {
        var scene = Play.Settled();
        var points = scene.Resolve<IPointsModel>().Points;
        var from = new Vector3(0, 5, 0);

        // 60 frames at 0.06 per frame moves the monster about 3.5 units right, yet before the
        // Space tap this earns nothing.
        HoldMonster(scene, 60, i => from + new Vector3(i * 0.06f, 0, 0));
        Assert.Equal(0, points.Value);
        Play.Tap(KeyCode.Space);
        // After the tap, standing still earns nothing either.
        HoldMonster(scene, 60, _ => from);
        Assert.Equal(0, points.Value);
        // The same rightward move as before now gives 20 points.
        HoldMonster(scene, 60, i => from + new Vector3(i * 0.06f, 0, 0));
        Assert.Equal(20, points.Value);
        // Moving left leaves the total at 20.
        HoldMonster(scene, 60, i => from - new Vector3(i * 0.06f, 0, 0));

        Assert.Equal(20, points.Value);
    }
}
