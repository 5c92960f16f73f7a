/*
 * Saves and restores game state. Reading State converts every registered entity, and every model
 * the resolver can supply, into plain data through the data map. Setting State recreates each
 * saved entity by converting its type name and id string back. It then invokes a generic
 * CreateEntity for that type by reflection and fills the entity's models from its own saved
 * packages. After that, every resolved model is filled from the top-level packages by a
 * ModelCopier.
 */
using System.Linq;
using Zenject;

namespace JalneRel
{
    public class GameDataService : IGameDataService
    {
        private readonly IResolver _resolver;
        private readonly IDataMap _dataMap;
        private readonly IEntityRegistryService _entityRegistry;

        private readonly IModelIdentifierMap _modelIdentifierMap;
        private readonly IModelAdapterFactory _modelAdapterFactory;

        /// <summary>
        /// Open generic method found once by name; it is closed over each entity type at restore
        /// time, because that type is only known from data.
        /// </summary>
        private System.Reflection.MethodInfo _createEntityMethod;

        public GameDataService( IResolver resolver, IDataMap dataMap, IEntityRegistryService entityRegistry, IModelIdentifierMap modelIdentifierMap, IModelAdapterFactory modelAdapterFactory )
        {
            _resolver = resolver;
            _dataMap = dataMap;
            _entityRegistry = entityRegistry;
            _modelIdentifierMap = modelIdentifierMap;
            _modelAdapterFactory = modelAdapterFactory;
            _createEntityMethod = GetType().GetMethod( "CreateEntity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance );
        }

        public GameStateData State
        {
            get
            {
                return new GameStateData()
                {
                    Entities = _dataMap.Convert<System.Collections.Generic.List<IEntity>, System.Collections.Generic.List<EntityData>>( _entityRegistry.Entities.ToList() ),
                    Models = _dataMap.Convert<System.Collections.Generic.List<IModel>, System.Collections.Generic.List<IDataPackage>>( _resolver.ResolveAll<IModel>() ),
                };
            }

            set
            {
                if ( value == null )
                {
                    throw new System.ArgumentNullException( "value" );
                }

                // Only the state object is checked for null; its Entities and Models lists must
                // also be present.
                value.Entities.Apply( CreateEntityFromData );
                var modelCopier = new ModelCopier( _dataMap, _modelIdentifierMap, value.Models, _modelAdapterFactory );
                // Resolved models with no package for their exact type are left unchanged by the
                // copier.
                _resolver.ResolveAll<IModel>().Apply( modelCopier.Apply );
            }
        }

        private void CreateEntityFromData( EntityData entityData )
        {
            var entityType = _dataMap.Convert<string, System.Type>( entityData.Type );
            // Arguments follow CreateEntity's order: the converted Guid, then a ModelCopier over
            // this entity's own packages, acting as its model configuration.
            var args = new object[] { _dataMap.Convert<string, System.Guid>( entityData.Id ), new ModelCopier( _dataMap, _modelIdentifierMap, entityData.Models, _modelAdapterFactory ) };
            // This instance is the invoke target because CreateEntity is an instance method;
            // exceptions it throws come back wrapped in a TargetInvocationException.
            _createEntityMethod.MakeGenericMethod( entityType ).Invoke( this, args );
        }

        private TEntity CreateEntity<TEntity>( System.Guid entityId, IEntityModelConfiguration modelConfiguration ) where TEntity : Entity<TEntity>
        {
            // The factory receives the saved id, so the recreated entity keeps the identity it was
            // saved with before its models are filled.
            var entity = _resolver.Resolve<Entity<TEntity>.Factory>().Create( entityId );
            entity.Models.Apply( modelConfiguration.Apply );
            return entity;
        }

        public class ModelCopier : IEntityModelConfiguration
        {
            private System.Collections.Generic.Dictionary<System.Type, IDataPackage> _dataPackages;
            private IModelAdapterFactory _adapterFactory;
            private IDataMap _dataMap;

            public ModelCopier( IDataMap dataMap, IModelIdentifierMap modelIdentifierMap, System.Collections.Generic.IEnumerable<IDataPackage> dataPackages, IModelAdapterFactory adapterFactory )
            {
                _dataMap = dataMap;
                // Packages are keyed by the model type their identifier and version map to; two
                // packages mapping to one type make ToDictionary throw.
                _dataPackages = dataPackages.ToDictionary( p => modelIdentifierMap.GetModelTypeFromIdentifier( p.Get<string>( SchemaPropertyInfo.ModelSchemaProperty ), p.Schema.Version ) );
                _adapterFactory = adapterFactory;
            }

            public void Apply( IModel model )
            {
                IDataPackage dataPackage;
                var modelType = model.GetType();
                // Lookup uses the exact runtime type, so a package keyed by a base type does not
                // match a derived model.
                if ( _dataPackages.TryGetValue( modelType, out dataPackage ) )
                {
                    // The adapter turns the package to the DataSchemaVersion.Model schema before
                    // copying, so the loop below walks that schema rather than the saved one.
                    dataPackage = _adapterFactory.GetModelAdapter( modelType ).ProcessData( dataPackage, DataSchemaVersion.Model );
                    // Tags are flags, so any property carrying Ignore is skipped, even alongside
                    // other tags.
                    foreach ( var property in dataPackage.Schema.Where( p => ( p.Tags & SchemaPropertyTags.Ignore ) == 0 ) )
                    {
                        // Each schema key must name a public property on the model, or
                        // modelProperty is null and the next lines throw.
                        var modelProperty = modelType.GetProperty( property.Key );
                        var value = dataPackage.Get<object>( property );
                        // A read-only property is filled in place, with the data map copying into
                        // the object its getter returns; a settable one gets a value converted
                        // from the schema type to the property type.
                        if ( modelProperty.GetSetMethod( nonPublic: false ) == null )
                        {
                            _dataMap.CopyInto( value, property.Type, modelProperty.GetValue( model, null ) );
                        }
                        else
                        {
                            modelProperty.SetValue( model, _dataMap.Convert( value, property.Type, modelProperty.PropertyType ), null );
                        }
                    }
                }
            }
        }
    }
}
