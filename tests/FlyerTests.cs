/*
 * Flies airplanes and clouds through the game scene: an airplane crossing the view and returning
 * to its pool, an airplane hitting the monster during play, which scores and leaves a timed
 * explosion, and hits outside play, which score nothing. FlyAtMonster takes a flyer from its pool,
 * puts it 3 units right of the monster and points it left. Explosions finds the live explosion
 * effects, so counting them before and after frames checks how long each one lasts.
 */
using System;
using System.Linq;
using Assets.Code.GGJ2017.Effects;
using Assets.Code.GGJ2017.Entities;
using Assets.Code.GGJ2017.Installers;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Services;
using JalneRel;
using UnityEngine;
using Xunit;

public class FlyerTests
{
    /// <summary>Sends an airplane or a cloud from its pool at the monster, from its right.</summary>
    private static Component FlyAtMonster(GameScene scene, GGJ2017EntityTypes type)
    {
        var flyer = scene.Resolve<ISpawnEntityService<GGJ2017EntityTypes>>().SpawnFromPool(type);
        var at = (Vector2)scene.Monster.transform.position + new Vector2(3, 0);
        // The same chain serves airplanes and clouds, so it sets the direction on both kinds of
        // model; -6 on x sends the flyer left, toward the monster.
        flyer.InjectAction(new Action<ITransform2DComponent>(transform => transform.Position.Value = at))
            .AndThen(new Action<AirplaneModel>(model => model.MovementDirection.Value = new Vector2(-6, 0)))
            .AndThen(new Action<CloudModel>(model => model.MovementDirection.Value = new Vector2(-6, 0)))
            .Execute();
        return (Component)flyer;
    }

    private static ExplodingAirplaneEffect[] Explosions() => UnityEngine.Object.FindObjectsOfType<ExplodingAirplaneEffect>();

    [Fact]
    public void AnAirplaneCrossesTheViewFacingItsWayAndGoesBackToItsPoolOnceItHasLeft()
    {
        var scene = Play.Settled();
        // The game's spawner gets up to 600 frames to produce an airplane.
        Assert.True(Play.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AirplaneEntity>().Any(), 600));
        var airplane = UnityEngine.Object.FindObjectOfType<AirplaneEntity>();
        var body = airplane.GetComponent<Rigidbody2D>();
        var renderer = airplane.GetComponent<Renderer>();
        var direction = airplane.InjectFunc((AirplaneModel model) => model.MovementDirection.Value).Execute();
        var fromCamera = airplane.transform.position.x - scene.Camera.transform.position.x;
        // The spawn point lies beyond half the width of the orthographic view, which is
        // orthographicSize × aspect.
        Assert.True(Math.Abs(fromCamera) > scene.Camera.orthographicSize * scene.Camera.aspect);
        // The direction's sign points back toward the camera, so the plane crosses the view.
        Assert.Equal(-Math.Sign(fromCamera), Math.Sign(direction.x));
        airplane.transform.position = new Vector3(airplane.transform.position.x, 5.5f, 0);
        // The body has no velocity yet; it only picks up the direction after frames run.
        Assert.Equal(Vector2.zero, body.velocity);

        var seen = false;
        Engine.Frames(2);
        Assert.Equal(direction, body.velocity);
        // Runs until the plane deactivates, capped at frame 1000, recording whether it was ever
        // visible and checking that its x scale faces its direction.
        while (airplane.gameObject.activeSelf && Time.frameCount < 1000)
        {
            Engine.Frame();
            seen |= renderer.isVisible;
            Assert.Equal(Math.Sign(direction.x), airplane.transform.localScale.x);
        }

        Assert.True(seen);
        Assert.False(airplane.gameObject.activeSelf);
        // Unity's == is false against null here, so the object still exists; it is only inactive
        // and marked Destroyed, back in its pool.
        Assert.True(airplane != null);
        Assert.Equal(EntityState.Destroyed, airplane.EntityState.Value);
    }

    [Fact]
    public void AnAirplaneHittingTheMonsterDuringPlayScoresAndLeavesAnExplosionForFiveSeconds()
    {
        var scene = Play.Started();
        var airplane = FlyAtMonster(scene, GGJ2017EntityTypes.Airplane);
        var velocity = Vector2.zero;
        Assert.True(Play.RunUntil(() =>
        {
            // Keeps the last velocity from while the plane was active, since the comparison needs
            // the speed at the moment of impact.
            if (airplane.gameObject.activeSelf) velocity = airplane.GetComponent<Rigidbody2D>().velocity;
            return !airplane.gameObject.activeSelf;
        }, 60));

        Assert.Equal(100, scene.Resolve<IPointsModel>().Points.Value);
        var explosion = Assert.Single(Explosions());
        // The explosion moves at 1.5 times the airplane's last velocity and starts where the
        // airplane stopped.
        Assert.Equal(velocity * 1.5f, explosion.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal((Vector2)airplane.transform.position, (Vector2)explosion.transform.position);
        // It is still present after 295 frames and gone 10 frames later, bracketing the 300 frames
        // that the test's name calls five seconds.
        Engine.Frames(295);
        Assert.Single(Explosions());
        Engine.Frames(10);
        Assert.Empty(Explosions());
    }

    [Fact]
    public void OutsidePlayAHitScoresNothingAndACloudExplodesIntoNothing()
    {
        var scene = Play.Settled();
        var airplane = FlyAtMonster(scene, GGJ2017EntityTypes.Airplane);
        Assert.True(Play.RunUntil(() => !airplane.gameObject.activeSelf, 60));
        Assert.Equal(0, scene.Resolve<IPointsModel>().Points.Value);
        // Outside play the airplane still explodes but adds no points.
        Assert.Single(Explosions());

        Play.Tap(KeyCode.Space);
        var cloud = FlyAtMonster(scene, GGJ2017EntityTypes.Cloud);
        Assert.True(Play.RunUntil(() => !cloud.gameObject.activeSelf, 60));
        // The cloud adds no explosion of its own; the one still counted is the airplane's.
        Assert.Single(Explosions());
        Assert.Equal(0, scene.Resolve<IPointsModel>().Points.Value);
    }
}
