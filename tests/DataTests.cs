/*
 * Tests of the data layer: a DataMap of converters and copiers, model data adapters that move
 * packages between schema versions, JSON of packages and game state, and the game data service
 * that captures and restores entities and models. Each scene-based test starts from Scene(), which
 * sets the scheduler, loads the example scene and adds an installer for the anchor entity, its
 * command and its two adapter configurations. Expected strings are built with Keys (schema order)
 * and Show (keys sorted), so their order follows those helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Entities;
using Assets.Code.GGJ2017.Models;
using JalneRel;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;
using static DataExample;
using V = DataSchemaVersion;

/// <summary>The framework's data part, with the example's PlayerModel and its configurations.</summary>
public class DataTests
{
    /// <summary>
    /// Dog adds nothing to Animal; it checks routes found through a base type rather than the exact
    /// type.
    /// </summary>
    class Animal { public string Name; }
    class Dog : Animal { }

    /// <summary>The game's anchor entity: its AnchorModel is saved as its neighbor's id.</summary>
    public class AnchorDiskConfiguration : IModelDataAdapterConfiguration<AnchorModel>
    {
        public V SourceVersion => V.Base;
        public V TargetVersion => V.Version1;
        /// <summary>
        /// From the base schema this step declares the identifier "Anchor" and a new Neighbor
        /// string whose default is the empty guid's text, the same text the map gives for a null
        /// entity.
        /// </summary>
        public void Configure(IDataAdapterConfigurator config)
        {
            config.SetModelIdentifier("Anchor");
            config.NewProperty<string>("Neighbor").WithDefaultValue(Guid.Empty.ToString());
        }
    }

    public class AnchorModelConfiguration : IModelDataAdapterConfiguration<AnchorModel>
    {
        public V SourceVersion => V.Version1;
        public V TargetVersion => V.Model;
        /// <summary>
        /// The second step of the chain Base, Version1, Model: the identifier declared by the disk
        /// configuration is deprecated on the way to the model version.
        /// </summary>
        public void Configure(IDataAdapterConfigurator config) => config.DeprecateModelIdentifier("Anchor");
    }

    public class AnchorsInstaller : MonoInstaller
    {
        public GameObject Prefab;
        /// <summary>
        /// The prefab is the one Scene() assigns, and its copies go under an object named
        /// "Anchors". Each configuration is bound under all its interfaces as one instance.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindEntity<AnchorEntity>(Prefab, "Anchors");
            Container.BindCommand<InitializeCityCommand>();
            Container.BindAllInterfaces<AnchorDiskConfiguration>().To<AnchorDiskConfiguration>().AsSingle();
            Container.BindAllInterfaces<AnchorModelConfiguration>().To<AnchorModelConfiguration>().AsSingle();
            Container.Bind<ModelDataAdapter<AnchorModel>>().AsSingle();
        }
    }

    /// <summary>The example's data scene, with the game's anchor prefab.</summary>
    static DiContainer Scene()
    {
        // Set before the scene loads, so time-based UniRx operations run on EngineClock from the
        // start.
        Scheduler.DefaultSchedulers.TimeBasedOperations = new EngineClock();
        // LoadScene hands the callback the scene root. The installer added there gets a boxed
        // anchor prefab of unit size, and the container is returned for resolving.
        return LoadScene(root => root.AddComponent<AnchorsInstaller>().Prefab =
            GameScene.Box<AnchorEntity>(Engine.CreatePrefab("Anchor"), Vector3.one, false));
    }

    static IDataPackage Package(V version, params (string Key, object Value)[] values)
    {
        // Each value's runtime type becomes the property type, so 75 gives Int32 and "Ada" gives
        // String. A null value would throw at GetType.
        var properties = values.ToDictionary(v => new SchemaPropertyInfo(v.Key, v.Value.GetType()), v => v.Value);
        return new DataPackage(new DataSchema(version, properties.Keys), properties);
    }

    /// <summary>
    /// Properties in schema order as Key:Type, e.g. "PlayerName:String HealthPercent:Int32".
    /// </summary>
    static string Keys(IDataSchema schema) => string.Join(" ", schema.Select(p => p.Key + ":" + p.Type.Name));

    /// <summary>
    /// Gives the message of the InvalidOperationException the action must throw; any other outcome
    /// fails the assertion.
    /// </summary>
    static string Fails(Action action) => Assert.Throws<InvalidOperationException>(action).Message;

    /// <summary>
    /// Sorted by key so the text does not depend on schema order: Name Ada and Health 0.75 give
    /// "Health=0.75 Name=Ada".
    /// </summary>
    static string Show(IDataPackage package) =>
        string.Join(" ", package.Schema.OrderBy(p => p.Key).Select(p => p.Key + "=" + package.Get<object>(p)));

    [Fact]
    public void DataMapConvertsAndCopiesByExactPairBaseTypeAndGenericDefinition()
    {
        var map = new DataMap();
        map.AddConverter<int, string>(i => "#" + i);
        map.AddConverter<Animal, string>(a => "animal " + a.Name);
        // The list converter gets the map itself, so each element goes through the int to string
        // converter, giving "#1" and "#2".
        map.AddConverter(new GenericListConverter(map));
        map.AddCopier<string, Animal>((s, a) => a.Name = s);
        // This copier also goes back to the map: 7 is converted to "#7" and set into the string
        // property.
        map.AddCopier(new ReactivePropertyCopier(map));

        Assert.Equal("#5", map.Convert<int, string>(5));
        // There is no Dog to string converter; the Animal one is found through the base type.
        Assert.Equal("animal Rex", map.Convert<Animal, string>(new Dog { Name = "Rex" }));
        Assert.Equal(new[] { "#1", "#2" }, map.Convert<List<int>, List<string>>(new List<int> { 1, 2 }));
        var dog = new Dog();
        map.CopyInto("Rex", typeof(string), dog);
        Assert.Equal("Rex", dog.Name);
        var text = new ReactiveProperty<string>();
        map.CopyInto(new ReactiveProperty<int>(7), typeof(ReactiveProperty<int>), text);
        Assert.Equal("#7", text.Value);
    }

    [Fact]
    public void DataMapRefusesAnAmbiguousOrMissingRouteWithItsMessage()
    {
        var map = new DataMap();
        map.AddConverter<Animal, string>(a => "animal");
        map.AddConverter<object, string>(o => "object");
        map.AddCopier<string, Animal>((s, a) => { });
        map.AddCopier<object, Animal>((s, a) => { });

        // Dog matches both the Animal and the object converter. The map refuses to choose, and the
        // message names both.
        Assert.Equal("Multiple Converters (Animal, Object) found from Type Dog", Fails(() => map.Convert(new Dog(), typeof(Dog), typeof(string))));
        // Copier ambiguity is decided by source type: string matches both the string and the
        // object copier.
        Assert.Equal("Multiple Copiers (String, Object) found from Type String", Fails(() => map.CopyInto("Rex", typeof(string), new Dog())));
        Assert.Equal("Can't convert Double to Int32", Fails(() => map.Convert(1.5, typeof(double), typeof(int))));
        Assert.Equal("Could not find Converter from Type List`1", Fails(() => map.Convert(new HashSet<int>(), typeof(HashSet<int>), typeof(List<int>))));
        // The given source type, not the null value, picks the route, and there is no int copier
        // into a string.
        Assert.Equal("Can't copy from Int32 into String", Fails(() => map.CopyInto(null, typeof(int), "text")));
        Assert.Equal("Can't copy from String into a null object", Fails(() => map.CopyInto("Rex", typeof(string), null)));
    }

    [Fact]
    public void AGenericInputTakesTheRouteByTargetTypeAndACopierGetsOnlyItsOwnType()
    {
        var map = new DataMap();
        map.AddConverter(new GenericListConverter(map));
        map.AddConverter<IEnumerable<int>, Animal>(numbers => new Dog { Name = string.Join(",", numbers) });
        map.AddCopier(new ValueToReactivePropertyCopier(map));
        map.AddCopier<string, Dog>((s, d) => d.Name = s);
        var numbers = new ReactiveProperty<List<int>>();

        // The list converter gives no route to a plain string target.
        Assert.False(map.CanConvert(typeof(List<int>), typeof(string)));
        // Asked for a Dog, the map uses the IEnumerable<int> to Animal converter, and the test
        // expects its Dog result.
        Assert.Equal("1,2", map.Convert<List<int>, Dog>(new List<int> { 1, 2 }).Name);
        map.CopyInto(new List<int> { 3 }, typeof(List<int>), numbers);
        Assert.Equal(new[] { 3 }, numbers.Value);
        // The string to Dog copier is not used for a target of the base type Animal.
        Assert.Equal("Can't copy from String into Animal", Fails(() => map.CopyInto("Rex", typeof(string), new Animal())));
        Assert.Null(typeof(IEntity).GetDefaultValue());
    }

    [Fact]
    public void CanConvertAndCanCopyIntoAnswerWithoutConverting()
    {
        var calls = 0;
        var map = new DataMap();
        map.AddConverter<int, string>(i => { calls++; return ""; });
        map.AddConverter<Animal, string>(a => { calls++; return ""; });
        map.AddConverter<object, string>(o => { calls++; return ""; });
        map.AddCopier<int, Animal>((i, a) => calls++);

        Assert.True(map.CanConvert(typeof(int), typeof(string)));
        // Dog to Animal is true with no converter registered, since the value already is of the
        // target type.
        Assert.True(map.CanConvert(typeof(Dog), typeof(Animal)));
        Assert.False(map.CanConvert(typeof(string), typeof(int)));
        // Two matching converters make this false, where Convert would throw.
        Assert.False(map.CanConvert(typeof(Dog), typeof(string)));
        Assert.True(map.CanCopyInto(typeof(int), typeof(Dog)));
        Assert.False(map.CanCopyInto(typeof(string), typeof(Dog)));
        // Both checks only find a route and run no converter or copier, so calls stays 0.
        Assert.Equal(0, calls);
    }

    [Fact]
    public void InstallersRegisterTheBaseUniRxUnityAndEntityConverters()
    {
        var container = Scene();
        var map = container.Resolve<IDataMap>();
        var anchor = container.Resolve<AnchorEntity.Factory>().Create(false);

        Assert.Equal(typeof(Dog), map.Convert<string, Type>(map.Convert<Type, string>(typeof(Dog))));
        Assert.Equal(4, map.Convert(new ReactiveProperty<int>(4), typeof(ReactiveProperty<int>), typeof(int)));
        Assert.Equal(4, ((ReactiveProperty<int>)map.Convert(4, typeof(int), typeof(ReactiveProperty<int>))).Value);
        var number = new ReactiveProperty<int>();
        map.CopyInto(5, typeof(int), number);
        // Copying from another reactive property takes its value: 5 + 1 gives 6.
        map.CopyInto(new ReactiveProperty<int>(number.Value + 1), typeof(ReactiveProperty<int>), number);
        Assert.Equal(6, number.Value);
        Assert.Equal(new[] { 1f, 2f, 3f }, map.Convert<Vector3, float[]>(new Vector3(1, 2, 3)));
        Assert.Equal(new Vector3(1, 2, 3), map.Convert<float[], Vector3>(new[] { 1f, 2f, 3f }));
        // An entity converts to the text of its id, and that text back to the same Guid.
        Assert.Equal(anchor.Id, map.Convert<string, Guid>(map.Convert<IEntity, string>(anchor)));
        Assert.Equal(Guid.Empty.ToString(), map.Convert<IEntity, string>(null));
        IReactiveProperty<IEntity> neighbor = new ReactiveProperty<IEntity>();
        // Copying an id string into an entity property finds the live anchor with that id.
        map.CopyInto(anchor.Id.ToString(), typeof(string), neighbor);
        Assert.Same(anchor, neighbor.Value);
    }

    [Fact]
    public void ModelAdapterConfigurationsGiveTheSchemaAndMoveDataBothWays()
    {
        var container = Scene();
        var schemas = container.Resolve<IModelDataSchemaProvider>();
        var adapter = container.Resolve<IModelAdapterFactory>().GetModelAdapter(typeof(PlayerModel));

        // The disk schema lists five properties in the configuration's order. Lives has no
        // counterpart in the model schema below.
        Assert.Equal("ModelIdentifier:String PlayerName:String HealthPercent:Int32 Points:Int32 Lives:Int32", Keys(schemas.GetModelSchema(typeof(PlayerModel), V.Version1)));
        var model = schemas.GetModelSchema(typeof(PlayerModel), V.Model);
        Assert.Equal("Name:String Title:String Health:Single Frames:Int32 Points:Int32", Keys(model));
        // Frames is tagged Ignore, so it is never saved.
        Assert.Equal(SchemaPropertyTags.Ignore, model["Frames"].Tags);

        var saved = Package(V.Version1, ("ModelIdentifier", "Player"), ("PlayerName", "Ada"), ("HealthPercent", 75), ("Points", 120), ("Lives", 2));
        var loaded = adapter.ProcessData(saved, V.Model);
        // HealthPercent 75 becomes Health 0.75, PlayerName becomes Name, Title comes from the
        // name, and the ignored Frames takes 0.
        Assert.Equal("Frames=0 Health=0.75 Name=Ada Points=120 Title=Ada the Great", Show(loaded));
        var back = adapter.ProcessData(loaded, V.Version1);
        // Health 0.75 gives HealthPercent 75 again, but Lives comes back as 1, not the saved 2,
        // because the model schema has no Lives to carry it.
        Assert.Equal("Version1 HealthPercent=75 Lives=1 ModelIdentifier=Player PlayerName=Ada Points=120", back.Schema.Version + " " + Show(back));
        // From the base package every property takes its default: Health 1, Name "nobody", Points
        // 0.
        Assert.Equal("Frames=0 Health=1 Name=nobody Points=0 Title=nobody", Show(adapter.ProcessData(DataPackage.BasePackage, V.Model)));
        // Asking for the version the package already has returns the same object.
        Assert.Same(saved, adapter.ProcessData(saved, V.Version1));
    }

    [Fact]
    public void AModelBecomesADataPackageAndJsonAndBackAndJsonRefusesAPackageWithoutModelId()
    {
        var container = Scene();
        var player = container.Resolve<PlayerModel>();
        player.Name.Value = "Ada";
        player.Health.Value = 0.5f;
        player.Frames.Value = 9;

        var package = container.Resolve<IDataMap>().Convert<IModel, IDataPackage>(player);
        // Health 0.5 becomes HealthPercent 50, Frames 9 is left out as ignored, and Lives takes
        // its default 1.
        Assert.Equal("HealthPercent=50 Lives=1 ModelIdentifier=Player PlayerName=Ada Points=0", Show(package));
        var converter = container.Resolve<JsonConverter>();
        var json = JsonConvert.SerializeObject(package, converter);
        // ModelIdentifier and DataPackageVersion come first, then the other properties in key
        // order.
        Assert.Equal("{\"ModelIdentifier\":\"Player\",\"DataPackageVersion\":1,\"HealthPercent\":50,\"Lives\":1,\"PlayerName\":\"Ada\",\"Points\":0}", json);
        Assert.Equal("Player", container.Resolve<IModelIdentifierMap>().GetIdentifierFromModelType(typeof(PlayerModel), V.Version1));
        // The identifier and version in the JSON are enough to rebuild a Version1 package with the
        // same values.
        var read = JsonConvert.DeserializeObject<IDataPackage>(json, converter);
        Assert.Equal("Version1 " + Show(package), read.Schema.Version + " " + Show(read));
        // Writing a package that has no ModelIdentifier property throws ArgumentException.
        Assert.Equal("Data package does not contain a data model id.", Assert.Throws<ArgumentException>(
            () => JsonConvert.SerializeObject(Package(V.Version1, ("Points", 1)), converter)).Message);
    }

    [Fact]
    public void GameDataServiceCapturesEntitiesAndModelsAndRestoresThem()
    {
        var container = Scene();
        var factory = container.Resolve<AnchorEntity.Factory>();
        var first = factory.Create(false);
        var second = factory.Create(false);
        ((AnchorModel)first.Models.Single()).Neighbor.Value = second;
        var player = container.Resolve<PlayerModel>();
        player.Name.Value = "Ada";
        player.Points = 120;
        var converter = container.Resolve<JsonConverter>();
        var state = container.Resolve<IGameDataService>().State;
        var type = typeof(AnchorEntity).AssemblyQualifiedName + " ";
        // Entities are captured in creation order, each with its assembly-qualified type and its
        // id.
        Assert.Equal(new[] { type + first.Id, type + second.Id }, state.Entities.Select(e => e.Type + " " + e.Id));
        Assert.Equal("ModelIdentifier=Anchor Neighbor=" + second.Id, Show(state.Entities[0].Models.Single()));
        Assert.Contains("PlayerName=Ada", Show(state.Models.Single()));
        var json = JsonConvert.SerializeObject(state, converter);

        // A fresh scene, in which Frames is set before loading to show that restoring leaves an
        // ignored property alone.
        container = Scene();
        player = container.Resolve<PlayerModel>();
        player.Frames.Value = 7;
        // Setting State recreates both anchors with their saved ids and reconnects the neighbor.
        container.Resolve<IGameDataService>().State = JsonConvert.DeserializeObject<GameStateData>(json, converter);
        var anchors = UnityEngine.Object.FindObjectsOfType<AnchorEntity>();
        // Sorting on id != first.Id puts first's id ahead (false sorts before true), whatever
        // order the objects are found in.
        Assert.Equal(new[] { first.Id, second.Id }, anchors.Select(a => a.Id).OrderBy(id => id != first.Id));
        var restored = anchors.Single(a => a.Id == first.Id);
        Assert.Same(anchors.Single(a => a.Id == second.Id), ((AnchorModel)restored.Models.Single()).Neighbor.Value);
        // Name, points and title come from the save; frames keeps the 7 set before loading.
        Assert.Equal("Ada, health 1, 120 points, title Ada the Great, frames 7", player.ToString());
    }

    [Fact]
    public void DataMapRoutesByTargetBaseTypeOnlyToTheRequestedTypeAndALaterConverterReplacesTheFirst()
    {
        var map = new DataMap();
        map.AddConverter<string, Animal>(s => new Dog { Name = s });
        Assert.Equal("Rex", map.Convert<string, Dog>("Rex").Name);
        map.AddConverter<string, Animal>(s => new Animal { Name = s });
        // The second converter replaced the first. Its Animal result is not a Dog, so the map
        // refuses it.
        Assert.Equal("Invalid output type Animal for input type Dog", Fails(() => map.Convert<string, Dog>("Rex")));
        var dog = new Dog();
        // A Dog already is an Animal, so it comes back unchanged with no converter.
        Assert.Same(dog, map.Convert<Dog, Animal>(dog));
    }

    [Fact]
    public void NullValuesGoThroughAdaptersJsonAndRestoring()
    {
        var container = Scene();
        container.Resolve<PlayerModel>().Name.Value = null;
        var converter = container.Resolve<JsonConverter>();
        var json = JsonConvert.SerializeObject(container.Resolve<IGameDataService>().State, converter);
        // A null name is written as JSON null rather than dropped or defaulted.
        Assert.Contains("\"PlayerName\":null", json);

        container = Scene();
        container.Resolve<IGameDataService>().State = JsonConvert.DeserializeObject<GameStateData>(json, converter);
        Assert.Null(container.Resolve<PlayerModel>().Name.Value);
        // Title, which comes from the name, is null too.
        Assert.Null(container.Resolve<PlayerModel>().Title.Value);
        var note = new SchemaPropertyInfo("Note", typeof(string));
        var package = new DataPackage(new DataSchema(V.Version1, new[] { note }), new Dictionary<SchemaPropertyInfo, object> { [note] = null });
        // An adapter with no configured properties still passes a null value through to the model
        // version.
        Assert.Null(new DataAdapter(new Configuration { Configured = c => { } }).ProcessData(package, V.Model).Get<string>(note));
    }

    [Fact]
    public void ACompositeAdapterPassesOverAWideAdapterThatStartsBelowTheSource()
    {
        var wide = new DataAdapter(new Configuration { SourceVersion = V.Base, Configured = c => c.NewProperty<int>("Wide").WithDefaultValue(1) });
        var step = new DataAdapter(new Configuration { Configured = c => c.NewProperty<int>("Step").WithDefaultValue(2) });

        // The composite is asked to go from Version1 to Model. The wide adapter starts at Base,
        // below the source, so it is passed over and only Step is added.
        var schema = new CompositeDataAdapter(wide, step).ProcessSchema(new DataSchema(V.Version1, new SchemaPropertyInfo[0]), V.Model);

        Assert.Equal("Model Step:Int32", schema.Version + " " + Keys(schema));
    }

    class Configuration : IDataAdapterConfiguration
    {
        /// <summary>
        /// Called on every Configure, so each test gives its own steps.
        /// </summary>
        public Action<IDataAdapterConfigurator> Configured;
        /// <summary>
        /// The defaults make the adapter go from Version1 to Model.
        /// </summary>
        public V SourceVersion { get; set; } = V.Version1;
        public V TargetVersion { get; set; } = V.Model;
        public void Configure(IDataAdapterConfigurator config) => Configured(config);
    }

    /// <summary>
    /// The DataAdapter constructor runs the configuration, so a bad configuration throws there.
    /// </summary>
    static string Refused(Action<IDataAdapterConfigurator> configure) =>
        Assert.Throws<DataSchemaException>(() => new DataAdapter(new Configuration { Configured = configure })).Message;

    [Fact]
    public void AdapterConfigurationsRefuseUnfinishedOrClashingPropertiesAndOtherVersions()
    {
        // A property with no rename or default is not fully defined; NewProperty without a default
        // is refused the same way.
        Assert.Equal("Property \"A\" not fully defined.", Refused(c => c.Property<int>("A")));
        Assert.Equal("New property \"A\" not fully defined.", Refused(c => c.NewProperty<int>("A")));
        // The same source property may not be referenced with two types.
        Assert.Equal("The source schema property \"A\" was previously referenced as a \"String\".",
            Refused(c => { c.GetSourceProperty<int>("A"); c.GetSourceProperty<string>("A"); }));
        // B is taken as an int target and also as the rename of the string A.
        Assert.Equal("The target schema property \"B\" was referenced both as a \"String\" and a \"Int32\".",
            Refused(c => { c.GetTargetProperty<int>("B"); c.Property<string>("A").RenameTo("B"); }));
        // This adapter covers only Version1 to Model, so a Base package is refused.
        var adapter = new DataAdapter(new Configuration { Configured = c => c.Property<int>("A").RenameTo("B") });
        Assert.Equal("Schema transform version delta not supported by this adapter.",
            Assert.Throws<DataSchemaException>(() => adapter.ProcessData(DataPackage.BasePackage, V.Model)).Message);
    }
}
