using System;
using System.Linq;
using JalneRel;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>The data part's caller: a model saved to JSON in its disk format (Version1), then loaded
/// into a fresh scene's model (its Model version).</summary>
public static class DataExample
{
    public class PlayerModel : Model
    {
        public PlayerModel()
        {
            Name = AddProperty(new ReactiveProperty<string>("nobody"));
            Health = AddProperty(new ReactiveProperty<float>(1));
            Title = AddProperty(new ReactiveProperty<string>());
            Frames = AddProperty(new ReactiveProperty<int>());
        }

        public IReactiveProperty<string> Name { get; private set; }
        public IReactiveProperty<float> Health { get; private set; }
        public int Points { get; set; }
        public IReactiveProperty<string> Title { get; private set; }
        public IReactiveProperty<int> Frames { get; private set; }

        public override string ToString() => $"{Name.Value}, health {Health.Value}, {Points} points, title {Title.Value}, frames {Frames.Value}";
    }

    /// <summary>The disk format, and the values a new save starts with.</summary>
    public class PlayerDiskConfiguration : IModelDataAdapterConfiguration<PlayerModel>
    {
        public DataSchemaVersion SourceVersion => DataSchemaVersion.Base;
        public DataSchemaVersion TargetVersion => DataSchemaVersion.Version1;

        public void Configure(IDataAdapterConfigurator config)
        {
            config.SetModelIdentifier("Player");
            config.NewProperty<string>("PlayerName").WithDefaultValue("nobody");
            config.NewProperty<int>("HealthPercent").WithDefaultValue(100);
            config.NewProperty<int>("Points").WithDefaultValue(0);
            config.NewProperty<int>("Lives").WithDefaultValue(3);
        }
    }

    /// <summary>The model's properties, from and to the disk format.</summary>
    public class PlayerModelConfiguration : IModelDataAdapterConfiguration<PlayerModel>
    {
        public DataSchemaVersion SourceVersion => DataSchemaVersion.Version1;
        public DataSchemaVersion TargetVersion => DataSchemaVersion.Model;

        public void Configure(IDataAdapterConfigurator config)
        {
            config.DeprecateModelIdentifier("Player");
            // Constructed values may come before what they are made from: Title (not saved) from the
            // renamed Name, and Lives (no longer used) from the HealthPercent saved.
            config.NewProperty<string>("Title").WithConstructedValue(config.GetTargetProperty<string>("Name"),
                config.GetSourceProperty<int>("Points"), (name, points) => points >= 100 ? name + " the Great" : name);
            config.Property<int>("Lives").DeprecateWithConstructedValue(config.GetSourceProperty<int>("HealthPercent"), p => p > 0 ? 1 : 0);
            config.Property<string>("PlayerName").RenameTo("Name");
            config.Property<int>("HealthPercent").ConvertToNewType(p => p / 100f, h => (int)Math.Round(h * 100)).RenameTo("Health");
            config.IgnoreProperty<int>("Frames");
        }
    }

    /// <summary>What the program binds beside the library's installers.</summary>
    public class DataExampleInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindModel<PlayerModel>();
            Container.BindAllInterfaces<PlayerDiskConfiguration>().To<PlayerDiskConfiguration>().AsSingle();
            Container.BindAllInterfaces<PlayerModelConfiguration>().To<PlayerModelConfiguration>().AsSingle();
            Container.Bind<ModelDataAdapter<PlayerModel>>().AsSingle();
            Container.Bind<IGenericTypeFactory>().To<GenericTypeFactory>().AsSingle();
            Container.Bind<IEntityRegistryService>().To<EntityRegistryService>().AsSingle();
            Container.Bind<IDataMap>().FromMethod(context => new DataMap()
                .InstallBaseConverters().InstallUniRxConverters().InstallUnityConverters()
                .InstallEntitiesConverters(context.Container.Resolve<IEntityRegistryService>(),
                    context.Container.Resolve<IModelIdentifierMap>(), context.Container.Resolve<IModelAdapterFactory>())).AsSingle();
            Container.Bind<IGameDataService>().To<GameDataService>().AsSingle();
        }
    }

    public static void Run()
    {
        var container = LoadScene();
        var schemas = container.Resolve<IModelDataSchemaProvider>();
        foreach (var version in new[] { DataSchemaVersion.Version1, DataSchemaVersion.Model })
            Console.WriteLine(version + ": " + Keys(schemas.GetModelSchema(typeof(PlayerModel), version)));

        var player = container.Resolve<PlayerModel>();
        player.Name.Value = "Ada";
        player.Health.Value = 0.75f;
        player.Points = 120;
        player.Frames.Value = 42;
        Console.WriteLine("playing:  " + player);
        var json = JsonConvert.SerializeObject(container.Resolve<IGameDataService>().State, Formatting.Indented, container.Resolve<JsonConverter>());
        Console.WriteLine(json);

        container = LoadScene();
        player = container.Resolve<PlayerModel>();
        Console.WriteLine("fresh:    " + player);
        container.Resolve<IGameDataService>().State = JsonConvert.DeserializeObject<GameStateData>(json, container.Resolve<JsonConverter>());
        Console.WriteLine("loaded:   " + player);
    }

    /// <summary>A fresh scene with the library's installers and the example's; extend adds to its root before it runs.</summary>
    public static DiContainer LoadScene(Action<GameObject> extend = null)
    {
        Engine.LoadScene();
        var root = new GameObject("Data");
        var context = root.AddComponent<SceneContext>();
        root.AddComponent<DataAdapterInstaller>();
        root.AddComponent<JsonConverterInstaller>();
        root.AddComponent<DataExampleInstaller>();
        extend?.Invoke(root);
        context.Run();
        return context.Container;
    }

    private static string Keys(IDataSchema schema) => string.Join(", ", schema.Select(p => p.Key + ":" + p.Type.Name));
}
