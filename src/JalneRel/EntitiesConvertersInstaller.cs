/*
 * Registers on one DataMap the conversions that entities need: entity members to EntityData, Guid
 * to and from string, an entity to its id as a Guid or string, copiers that bind a reactive entity
 * property to an id, and the model-to-package converter. The map is returned for chaining.
 */
using UniRx;
using Zenject;

namespace JalneRel
{
	// Converters for translating IEntity into Data, and for setting the values of IReactive<IEntity>
	// including <Guid, string> converters
	public static class EntitiesConvertersInstaller
	{
		public static IDataMap InstallEntitiesConverters(this IDataMap dataMap, IEntityRegistryService entityRegistry, IModelIdentifierMap modelIdentifierMap, IModelAdapterFactory modelAdapterFactory)
		{
			dataMap.AddMemberConverter<IEntity, EntityData>(true);

			dataMap.AddConverter<System.Guid, string> (
				from: (guid) => guid.ToString(), 
				to:   (str) => new System.Guid(str));

			// A null entity yields the empty Guid; no reverse direction is given.
			dataMap.AddConverter<IEntity, string> (
				from: (entity) => (entity == null ? System.Guid.Empty : entity.Id).ToString(), 
				to: null);
			
			dataMap.AddConverter<IEntity, System.Guid> (
				from: (entity) => entity == null ? System.Guid.Empty : entity.Id, 
				to: null);
			
			// Each copy subscribes to the registry entry for the id and sets the property on every
			// value that entry emits.
			dataMap.AddCopier<System.Guid, IReactiveProperty<IEntity>>((entityId, property) => 
				entityRegistry[entityId].Subscribe((entity) => property.Value = entity));
			dataMap.AddCopier<string, IReactiveProperty<IEntity>>((entityId, property) =>
				entityRegistry[new System.Guid(entityId)].Subscribe((entity) => property.Value = entity));

			dataMap.AddConverter(new ModelToDataPackageConverter (modelIdentifierMap, modelAdapterFactory, dataMap));

			return dataMap;
		}
	}
}
