/*
 * Checks the impulse waves that holding and releasing Space charges and sends along the row of
 * buildings. The tests resolve models and command streams from the scene, subscribe to commands to
 * count or record them, and step the engine frame by frame; FramesLifted notes for each building
 * the first frame it rises above where it rested. They cover the order the wave travels in, the
 * cap on the charge, the release that starts the game sending nothing, camera shake only for
 * visible buildings, and impulses after a rebuild or with the generator gone.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Entities;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Values;
using JalneRel;
using UniRx;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WaveTests
{
    /// <summary>The frame each building first stands above where it rested, or -1.</summary>
    private static int[] FramesLifted(GameScene scene, int frames)
    {
        // The list fixes one order, so entries of rest and lifted line up with the indexes the
        // caller gets from scene.Buildings().
        var buildings = scene.Buildings().ToList();
        var rest = buildings.Select(b => b.transform.position.y).ToList();
        var lifted = buildings.Select(_ => -1).ToArray();
        for (var frame = 0; frame < frames; frame++)
        {
            Engine.Frame();
            // A building counts as lifted only once it is more than 0.05 above its rest height,
            // and only its first such frame is kept.
            for (var i = 0; i < buildings.Count; i++)
                if (lifted[i] < 0 && buildings[i].transform.position.y > rest[i] + 0.05f) lifted[i] = frame;
        }
        return lifted;
    }

    [Fact]
    public void AChargedReleaseLiftsTheTargetThenEachBuildingToItsRightInTurn()
    {
        var scene = Play.Started();
        // Waits up to 30 frames for a target building to be chosen.
        Assert.True(Play.RunUntil(() => scene.Resolve<IImpulseTargetModel>().Target.Value != null, 30));
        var target = (Component)scene.Resolve<IImpulseTargetModel>().Target.Value;
        // Buildings before the target in the list must never lift; the target and those after it
        // form the wave.
        var index = scene.Buildings().ToList().IndexOf(target);
        var rest = scene.Buildings().Select(b => b.transform.position.y).ToList();

        Play.Tap(KeyCode.Space, 30);
        var lifted = FramesLifted(scene, 120);

        Assert.All(lifted.Take(index), frame => Assert.Equal(-1, frame));
        var wave = lifted.Skip(index).ToList();
        Assert.All(wave, frame => Assert.NotEqual(-1, frame));
        // Sorted equals unsorted and no frame repeats, so each building lifts on a later frame
        // than the one before it.
        Assert.Equal(wave.OrderBy(f => f), wave);
        Assert.Equal(wave.Count, wave.Distinct().Count());
        Engine.Frames(180);
        // 180 frames later every building is back at its rest height to three decimals.
        Assert.All(scene.Buildings().Zip(rest), pair => Assert.Equal(pair.Second, pair.First.transform.position.y, 3));
    }

    [Fact]
    public void HoldingLongerThanMaxOverRateGivesMax()
    {
        var scene = Play.Started();
        var emitted = new List<float>();
        // Subscribing before the press means no emitted command is missed.
        scene.Resolve<UniRx.IObservable<EmitImpulseCommand>>().Subscribe(c => emitted.Add(c.Magnitude));
        var pending = scene.Resolve<IImpulseSourceModel>().PendingImpulse;

        Input.Press(KeyCode.Space);
        Engine.Frames(30);
        // 30 frames of holding give about 100, so 120 frames would reach about 400 without the cap
        // at 300.
        Assert.InRange(pending.Value.Value.Magnitude, 95, 105);
        Engine.Frames(90);
        Assert.Equal(300, pending.Value.Value.Magnitude);
        Input.Release(KeyCode.Space);
        // The release is handled on the next frame, which sends one capped command and clears the
        // pending charge.
        Engine.Frame();

        Assert.Equal(new[] { 300f }, emitted);
        Assert.Null(pending.Value);
    }

    [Fact]
    public void TheReleaseThatStartsTheGameSendsNoWave()
    {
        var scene = Play.Settled();
        var emitted = 0;
        scene.Resolve<UniRx.IObservable<EmitImpulseCommand>>().Subscribe(_ => emitted++);
        var rest = scene.Buildings().Select(b => b.transform.position.y).ToList();

        // The game is not yet playing in this scene, so this tap is what starts it.
        Play.Tap(KeyCode.Space, 30);
        Engine.Frames(60);

        Assert.Equal(0, emitted);
        Assert.Null(scene.Resolve<IImpulseSourceModel>().PendingImpulse.Value);
        Assert.All(scene.Buildings().Zip(rest), pair => Assert.Equal(pair.Second, pair.First.transform.position.y, 3));
    }

    [Fact]
    public void AWaveShakesTheCameraOnlyForBuildingsInView()
    {
        var scene = Play.Settled();
        scene.Monster.transform.position = new Vector3(0, 4, 0);
        Play.Tap(KeyCode.Space);
        Assert.True(Play.RunUntil(() => scene.Resolve<IImpulseTargetModel>().Target.Value != null, 30));
        // The control that shakes for a moved building subscribed first, so its shake comes before
        // this test sees the move.
        var shakes = 0;
        var shaken = new List<bool>();
        var inView = new List<bool>();
        scene.Resolve<UniRx.IObservable<CameraShakeCommand>>().Subscribe(_ => shakes++);
        scene.Resolve<UniRx.IObservable<BuildingMovedCommand>>().Subscribe(c =>
        {
            shaken.Add(shakes > 0);
            // Resetting the count ties each recorded entry to the shakes since the previous move
            // only.
            shakes = 0;
            inView.Add(((Component)c.Source).GetComponent<Renderer>().isVisible);
        });

        Play.Tap(KeyCode.Space, 30);
        var cameraY = new List<float>();
        for (var i = 0; i < 120; i++) { Engine.Frame(); cameraY.Add(scene.Camera.transform.position.y); }

        Assert.Equal(inView, shaken);
        Assert.Contains(true, shaken);
        Assert.Contains(false, shaken);
        // The camera leaves its resting height of 1 by more than 0.05 at some point and is back at
        // 1 by the last frame.
        Assert.Contains(cameraY, y => System.Math.Abs(y - 1) > 0.05f);
        Assert.Equal(1, cameraY.Last(), 3);
    }

    [Fact]
    public void ARebuiltCitySendsOneImpulsePerReleaseAndAGoneGeneratorChargesNothing()
    {
        var scene = Play.Started();
        Assert.True(Play.RunUntil(() => scene.Resolve<IImpulseTargetModel>().Target.Value != null, 30));
        var sent = 0;
        // Resolves the target's right neighbour and counts the SendImpulseCommands that reach it.
        var next = scene.Resolve<IImpulseTargetModel>().Target.Value.InjectFunc((IBuildingModel building) => building.RightNeighbor.Value).Execute();
        next.InjectFunc((UniRx.IObservable<SendImpulseCommand> command) => command).Execute().Subscribe(_ => sent++);
        // Adds a second city of one building far to the right while the first one stays in place.
        scene.Resolve<UniRx.IObserver<BuildCityCommand>>().OnNext(new BuildCityCommand(new CityConfiguration { StartPosition = new Vector3(100, 0, 0), Count = 1 }));

        Play.Tap(KeyCode.Space, 10);
        Engine.Frames(30);
        // One release still reaches the neighbour once.
        Assert.Equal(1, sent);
        // With the generator destroyed, a new press builds up no pending impulse.
        Object.Destroy(Object.FindObjectOfType<ImpulseGeneratorEntity>().gameObject);
        Engine.Frame();
        Input.Press(KeyCode.Space);
        Engine.Frames(10);

        Assert.Null(scene.Resolve<IImpulseSourceModel>().PendingImpulse.Value);
    }
}
