/*
 * Checks the entity framework's services against a loaded game scene: pooled and factory spawning,
 * registry lookups by id, injected delegates with fallbacks, the enum factory, finding entities
 * under a screen point, camera conversions, transform sync, stream filters and a dispose logger.
 * Most tests resolve services from GameScene.Load. The probe tests instead start an empty scene
 * with Engine.LoadScene, create their objects, and only then run a SceneContext under
 * ProbeInstaller, so those objects are already in the scene when the context injects it. Spawner
 * and Plane are shortcuts to the spawn service and to one pooled airplane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.GGJ2017.Entities;
using Assets.Code.GGJ2017.Installers;
using Assets.Code.GGJ2017.Models;
using Assets.Code.GGJ2017.Services;
using JalneRel;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

// Framework entities and helpers, in the game's scene or a small one on SceneInstaller.
public class EntityTests
{
    /// <summary>
    /// Resolves the service again on each call, so every test works with its own scene's container.
    /// </summary>
    static ISpawnEntityService<GGJ2017EntityTypes> Spawner(GameScene scene) => scene.Resolve<ISpawnEntityService<GGJ2017EntityTypes>>();
    /// <summary>
    /// Loads a new scene on every call, so two calls give planes from two different scenes.
    /// </summary>
    static IEntity Plane() => Spawner(GameScene.Load()).SpawnFromPool(GGJ2017EntityTypes.Airplane);

    [Fact]
    public void APoolHandsBackAReturnedEntityWithANewIdAndRegistersItAgain()
    {
        var scene = GameScene.Load();
        var plane = Spawner(scene).SpawnFromPool(GGJ2017EntityTypes.Airplane);
        var firstId = plane.Id;

        // Destroying a pooled entity hands it back to its pool instead of removing the object,
        // which is why the next spawn can return the very same instance.
        plane.Destroy();
        var again = Spawner(scene).SpawnFromPool(GGJ2017EntityTypes.Airplane);

        Assert.Same(plane, again);
        Assert.NotEqual(firstId, again.Id);
        Assert.True(((Component)again).gameObject.activeSelf);
        // Single throws on zero or on several matches, so this also checks that the id is
        // registered exactly once after reuse.
        Assert.Same(again, scene.Resolve<IEntityRegistryService>().Entities.Single(e => e.Id == again.Id));
    }

    [Fact]
    public void TheRegistryAnswersEarlyLookupsRefusesATakenIdAndForgetsTheDestroyed()
    {
        var scene = GameScene.Load();
        var pool = scene.Resolve<AirplaneEntity.Pool>();
        var registry = scene.Resolve<IEntityRegistryService>();
        // A fresh id and a list that collects every entity the registry hands out for it.
        var (id, found) = (Guid.NewGuid(), new List<IEntity>());
        // Subscribes before any entity has this id; the test expects this early lookup to receive
        // the plane once the pool creates it.
        registry[id].Subscribe(found.Add);

        var plane = pool.Get(id);
        registry[id].Subscribe(found.Add);
        // Both the early and the later subscription received the plane, so it appears twice.
        Assert.Equal(new[] { plane, plane }, found);
        // A second Get with an id that is already in use must throw.
        Assert.Throws<ArgumentException>(() => pool.Get(id));
        Assert.Same(plane, registry.Entities.Single(e => e.Id == id));

        plane.Destroy();
        // After Destroy, a new lookup yields nothing, so the count stays at 2.
        registry[id].Subscribe(found.Add);
        Assert.Equal(2, found.Count);
        Assert.DoesNotContain(plane, registry.Entities);
    }

    [Fact]
    public void AnEntityFromTheFactoryIsDestroyedOutright()
    {
        var scene = GameScene.Load();
        var cloud = Spawner(scene).SpawnFromFactory(GGJ2017EntityTypes.Cloud);

        cloud.Destroy();
        // Unity carries out Object destruction at the end of a frame, so one frame has to pass
        // before the object reads as destroyed.
        Engine.Frame();

        // The cast is needed so that Unity's overloaded == applies; it reports a destroyed object
        // as equal to null.
        Assert.True((Component)cloud == null);
        Assert.DoesNotContain(cloud, scene.Resolve<IEntityRegistryService>().Entities);
        // A factory entity never goes back to a pool, so a pooled spawn of the same type gives a
        // different object.
        Assert.NotSame(cloud, Spawner(scene).SpawnFromPool(GGJ2017EntityTypes.Cloud));
    }

    [Fact]
    public void AnEntityWhoseObjectIsDestroyedLeavesTheRegistryAndCompletes()
    {
        var scene = GameScene.Load();
        var plane = Spawner(scene).SpawnFromPool(GGJ2017EntityTypes.Airplane);
        var completed = false;
        plane.Subscribe(_ => { }, () => completed = true);

        // Destroys the GameObject directly instead of calling IEntity.Destroy; the entity stream
        // is still expected to complete and the registry to drop it.
        UnityEngine.Object.Destroy(((Component)plane).gameObject);
        Engine.Frame();

        Assert.True(completed);
        Assert.DoesNotContain(plane, scene.Resolve<IEntityRegistryService>().Entities);
    }

    [Fact]
    public void InjectedDelegatesTakeTheirParametersFromTheEntity()
    {
        var plane = Plane();
        var seen = new List<object>();

        // Each lambda's parameter is resolved from the entity; AndThen chains a second step, and
        // Execute runs both in order, so seen[0] is the model and seen[1] the body.
        plane.InjectAction((AirplaneModel model) => seen.Add(model)).AndThen((IRigidbody2DComponent body) => seen.Add(body)).Execute();

        Assert.Same(((Component)plane).GetComponent<Rigidbody2DComponent>(), seen[1]);
        Assert.Same(seen[0], plane.InjectFunc((AirplaneModel model) => model).Execute());
    }

    [Fact]
    public void AnUnresolvedParameterTurnsToTheAlternative()
    {
        var plane = Plane();
        var log = new List<string>();

        // An airplane has no IBuildingModel, so this action cannot resolve its parameter.
        var building = plane.InjectAction((IBuildingModel model) => log.Add("building"));
        // Executing an unresolvable action does nothing and does not throw; "building" never
        // reaches the log.
        building.Execute();
        // OrElse runs the alternative only when the first delegate cannot resolve, which logs
        // "other".
        building.OrElse((AirplaneModel model) => log.Add("other")).Execute();
        // Here the first delegate resolves, so the alternative is skipped and only "first" is
        // logged.
        plane.InjectAction((AirplaneModel model) => log.Add("first")).OrElse((AirplaneModel model) => log.Add("second")).Execute();
        var func = plane.InjectFunc((IBuildingModel model) => model.LeftNeighbor.Value);

        Assert.Equal(new[] { "other", "first" }, log);
        Assert.False(building.CanExecute);
        Assert.False(func.CanExecute);
        // A function with no resolvable parameter has no value to return, so Execute throws
        // instead of doing nothing.
        Assert.Throws<InvalidOperationException>(() => func.Execute());
    }

    public interface IShape { }
    public class Circle : IShape { }
    public class Square : IShape { }
    /// <summary>
    /// Each value names its implementing type through TypeOf; Text names string, which is not an
    /// IShape, to exercise the failure case.
    /// </summary>
    public enum Shape { [TypeOf(typeof(Circle))] Round, [TypeOf(typeof(Square))] Boxy, [TypeOf(typeof(string))] Text }
    public class ProbeEntity : Entity<ProbeEntity> { }
    /// <summary>
    /// Reports no type; it fills both prefab slots of ProbeInstaller, whose prefab lists stay
    /// empty.
    /// </summary>
    public class NoPrefab : TypeOfPrefab { public override Type TypeOf => null; }

    public class ProbeInstaller : SceneInstaller<NoPrefab, NoPrefab>
    {
        protected override void InstallServices() => Container.BindEnumFactory<Shape, IShape>();
        protected override void InstallModels() { }
        protected override void InstallControls() { }
        protected override void InstallCommands() { }
    }

    /// <summary>
    /// Layer index for the probe colliders; ProbeScene turns it into the mask 1 &lt;&lt; 8 = 256.
    /// </summary>
    const int EntityLayer = 8;

    /// <summary>Runs what the test built, with a camera at (0, 0, -10), under a ProbeInstaller.</summary>
    static DiContainer ProbeScene()
    {
        // Time-based UniRx operators are scheduled on EngineClock from here on.
        Scheduler.DefaultSchedulers.TimeBasedOperations = new EngineClock();
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var root = new GameObject("Scene");
        var context = root.AddComponent<SceneContext>();
        var installer = root.AddComponent<ProbeInstaller>();
        // Sets the installer's fields by name before Run, because installing reads them; with the
        // mask 256, only colliders on layer 8 can be found.
        foreach (var (field, value) in new (string, object)[] { ("EntityLayer", (LayerMask)(1 << EntityLayer)), ("EntityPrefabs", new List<NoPrefab>()), ("EffectsPrefabs", new List<NoPrefab>()) })
            GameScene.Set(installer, field, value);
        // Run installs the bindings and injects the objects already present in the scene, which is
        // why callers create their objects before calling this.
        context.Run();
        return context.Container;
    }

    [Fact]
    public void TheEnumFactoryGivesTheImplementorEachValueNames()
    {
        Engine.LoadScene();
        var factory = ProbeScene().Resolve<IEnumFactory<Shape, IShape>>();

        Assert.IsType<Circle>(factory.Get(Shape.Round));
        Assert.IsType<Square>(factory.Get(Shape.Boxy));
        // Get creates the type that the value's attribute names; string cannot serve as an IShape,
        // so this throws.
        Assert.Throws<InvalidOperationException>(() => factory.Get(Shape.Text));
    }

    /// <summary>A scene entity set up as the game's monster is, with a box collider at (x, y) on it or on a child.</summary>
    static ProbeEntity Probe(float x, float y, int layer = EntityLayer, bool onChild = false)
    {
        var gameObject = GameScene.Box<ProbeEntity>(new GameObject("Probe"), Vector3.one, false);
        // With onChild, the collider goes on a child "Part" under the entity; otherwise it sits on
        // the entity's own object, which is left at the root.
        var part = onChild ? new GameObject("Part") : gameObject;
        part.transform.SetParent(onChild ? gameObject.transform : null);
        (part.layer, part.transform.position) = (layer, new Vector3(x, y, 0));
        part.AddComponent<BoxCollider>();
        return gameObject.GetComponent<ProbeEntity>();
    }

    [Fact]
    public void TheLocaterFindsTheEntityUnderAScreenPoint()
    {
        Engine.LoadScene();
        // Cases: a hit on the entity at (0, 0), a hit on a child collider at (3, 2), a collider on
        // layer 0 at (-3, 0), a collider with no entity at (0, 3), and empty space at (3, -3).
        var body = Probe(0, 0);
        var parent = Probe(3, 2, onChild: true);
        Probe(-3, 0, layer: 0);
        var loose = new GameObject("Loose") { layer = EntityLayer };
        loose.AddComponent<BoxCollider>().transform.position = new Vector3(0, 3, 0);
        var locater = ProbeScene().Resolve<IEntityLocaterService>();
        Func<float, float, IEntity> at = (x, y) => locater.GetEntityAtScreenPos(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));

        Assert.Same(body, at(0, 0));
        // A hit on the child's collider resolves to the entity on its parent.
        Assert.Same(parent, at(3, 2));
        Assert.Null(at(-3, 0));
        Assert.Null(at(0, 3));
        Assert.Null(at(3, -3));
    }

    [Fact]
    public void ScreenPointsBecomeWorldPointsThroughTheCamera()
    {
        Engine.LoadScene();
        var mouse = ProbeScene().Resolve<IInputService>().MousePosition;
        // Three streams: a world point at depth 10 from the camera, one at the default depth, and
        // a depth-10 point converted back to the screen.
        var points = new[] { mouse.ScreenToWorld(10), mouse.ScreenToWorld(), mouse.ScreenToWorld(10).WorldToScreen() }
            .Select(stream => stream.Select(p => p.ToString()).ToReactiveProperty()).ToList();
        // Lets the update-driven streams start before the mouse moves.
        Engine.Frame();

        // The camera sees 5 up and down, 16:9 on 1280 x 720 pixels.
        Input.SetMousePosition(new Vector3(960, 540, 0));
        Engine.Frame();

        // 960 of 1280 is three quarters of the width, so x = 0.5 × 5 × 16/9 ≈ 4.44, and 540 of 720
        // gives y = 0.5 × 5 = 2.5; depth 10 from z = -10 lands on z = 0, and the default depth
        // lands 0.3 in front of the camera.
        Assert.Equal(new[] { "(4.44, 2.50, 0.00)", "(4.44, 2.50, -9.70)", "(960.00, 540.00, 10.00)" }, points.Select(p => p.Value));
    }

    [Fact]
    public void TransformComponentsUnderARotatedParentKeepAndSetTheWorldRotation()
    {
        Engine.LoadScene();
        var (parent, child) = (new GameObject("Parent"), new GameObject("Child"));
        child.transform.SetParent(parent.transform);
        parent.transform.rotation = Quaternion.Euler(0, 0, 90);
        var (three, two) = (child.AddComponent<TransformComponent>(), child.AddComponent<Transform2DComponent>());
        // Runs the context only after both components exist, so that they get injected.
        ProbeScene();
        Engine.Frames(3);

        Assert.Equal(90, child.transform.rotation.eulerAngles.z, 3);
        // The 2D rotation reports the child's world angle of 90, not its local angle of 0.
        Assert.Equal(90, two.Rotation.Value, 3);
        two.Rotation.Value = 45;
        Engine.Frames(3);
        // Setting 45 sets the world rotation, and the 3D component's quaternion follows within the
        // three frames.
        Assert.Equal(45, child.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(45, three.Rotation.Value.eulerAngles.z, 3);
    }

    [Fact]
    public void ObservableFiltersPassWhatTheyName()
    {
        // A factory plane, so that Destroy removes its object outright.
        var plane = Spawner(GameScene.Load()).SpawnFromFactory(GGJ2017EntityTypes.Airplane);
        var (target, log) = (new Subject<IEntity>(), new List<string>());
        target.WhereNotNull().Subscribe(_ => log.Add("entity"));
        target.WhereNull().Subscribe(_ => log.Add("none"));
        target.WhereActive((MonoBehaviour)plane).Subscribe(_ => log.Add("active"));
        // These sequences emit synchronously during Subscribe, so "True" and "False" are logged
        // before anything else.
        new[] { true, false }.ToObservable().WhereTrue().Subscribe(b => log.Add(b + ""));
        new[] { true, false }.ToObservable().WhereFalse().Subscribe(b => log.Add(b + ""));

        target.OnNext(null);
        plane.Destroy();
        Engine.Frame();
        target.OnNext(plane);

        Assert.Equal(new[] { "True", "False", "none", "active", "entity" }, log);
    }

    [Fact]
    public void TheDebugWrapperLogsTheDisposeAndPassesItOn()
    {
        var disposed = 0;
        // Wraps the disposable with the label "plane"; the test expects the dispose to be logged
        // and passed on exactly once.
        var subscription = Disposable.Create(() => disposed++).Debug("plane");
        var log = Play.Logged(() => new CompositeDisposable(subscription).Dispose());

        Assert.Equal(1, disposed);
        Assert.Equal("Dispose() : plane" + Environment.NewLine, log);
    }
}
