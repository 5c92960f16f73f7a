/*
 * Base installer for a scene. It binds the core services, then every entity and effect prefab
 * listed in the inspector. It then calls the subclass hooks for services, models, commands and
 * controls, in that order. Each prefab carries its type as data, so the generic BindEntity or
 * BindEffect extension is closed over that type by reflection. It is invoked with the container,
 * the prefab and its group.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UniRx;
using Zenject;

namespace JalneRel
{
    public abstract class SceneInstaller<TEntityPrefab, TEffectsPrefab> : MonoInstaller
        where TEntityPrefab : TypeOfPrefab
        where TEffectsPrefab : TypeOfPrefab
    {
        [SerializeField]
        private LayerMask EntityLayer;

        [SerializeField]
        private List<TEntityPrefab> EntityPrefabs;

        [SerializeField]
        private List<TEffectsPrefab> EffectsPrefabs;

        /// <summary>
        /// Found by name; GetMethod returns null for a missing name and throws for an overloaded
        /// one, so each name must match exactly one public static method.
        /// </summary>
        private MethodInfo _bindEntityMethod = typeof( DiContainerExtensions ).GetMethod( "BindEntity", BindingFlags.Public | BindingFlags.Static );
        private MethodInfo _bindEffectMethod = typeof( DiContainerExtensions ).GetMethod( "BindEffect", BindingFlags.Public | BindingFlags.Static );

        public override void InstallBindings()
        {
            InstallBaseServices();
            InstallEntities();

            InstallServices();
            InstallModels();
            InstallCommands();
            InstallControls();
        }

        private void InstallEntities()
        {
            // Each injection of a Guid into an Entity produces a new random value.
            Container.Bind<Guid>().FromMethod( _ => Guid.NewGuid() ).WhenInjectedInto<Entity>();
            EntityPrefabs.Apply( entityPrefab =>
            {
                InstallWithBindMethod( entityPrefab, _bindEntityMethod );
            } );
            EffectsPrefabs.Apply( effectPrefab =>
            {
                InstallWithBindMethod( effectPrefab, _bindEffectMethod );
            } );
        }

        private void InstallWithBindMethod( TypeOfPrefab prefab, MethodInfo bindMethod )
        {
            var args = new object[ ] { Container, prefab.Prefab, prefab.Group };
            // For a static method the invoke target is ignored; the container reaches the
            // extension through the first argument, its this parameter.
            bindMethod.MakeGenericMethod( prefab.TypeOf ).Invoke( Container, args );
        }

        protected abstract void InstallServices();

        protected abstract void InstallModels();

        protected abstract void InstallControls();

        protected abstract void InstallCommands();

        private void InstallBaseServices()
        {
            Container.BindService<EntityRegistryService>();
            Container.BindService<UnityInputWrapper>();
            // The input service is given the per-frame update stream as a constructor argument.
            Container.BindService<InputService>( Observable.EveryUpdate() );
            Container.BindService<EntityLocaterService>( EntityLayer );
            Container.Bind<IGenericTypeFactory>().To<GenericTypeFactory>().AsSingle();
        }
    }
}
