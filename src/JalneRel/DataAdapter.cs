/*
 * Converts schemas and data packages between two versions, forward or backward, using property
 * adapters taken from a configuration. The constructor resolves each direction's adapter list once
 * through their dependencies and records which input properties they consume. ProcessSchema and
 * ProcessData run the list matching the input and requested versions, pass unconsumed input
 * properties through, and throw for any other version pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace JalneRel
{
  /// <summary>
  /// Transforms data and schema between versions.
  /// </summary>
  public class DataAdapter : IDataAdapter
  {
    /// <summary>
    /// Resolved adapters per direction; Distinct keeps each adapter once, at its first position.
    /// </summary>
    IDataPropertyAdapter[] _sourceToTargetAdapters;
    IDataPropertyAdapter[] _targetToSourceAdapters;

    /// <summary>
    /// Used as sets of the inputs each direction's adapters consume; other inputs are passed
    /// through unchanged.
    /// </summary>
    Dictionary<SchemaPropertyInfo, SchemaPropertyInfo> _sourceProperties;
    Dictionary<SchemaPropertyInfo, SchemaPropertyInfo> _targetProperties;

    public DataAdapter( [NotNull] IDataAdapterConfiguration configuration )
    {
      SourceVersion = configuration.SourceVersion;
      TargetVersion = configuration.TargetVersion;

      var configurator = new DataAdapterConfigurator();
      configuration.Configure( configurator );

      // Perform dependency resolution so that adapters run in order.
      var adapters = configurator.GetAdapters();
      // ToDictionary throws if two adapters share a target property, so each output has one
      // producer; adapters without one are left out.
      var adaptersByTarget = adapters
        .Where( a => a.TargetProperty != null )
        .ToDictionary( a => a.TargetProperty, a => a );
      var adaptersBySource = adapters
        .Where( a => a.SourceProperty != null )
        .ToDictionary( a => a.SourceProperty, a => a );

      // Each source-to-target dependency is matched to the adapter producing that target property;
      // unmatched ones are dropped by OfType, and includeRoot keeps every configured adapter.
      _sourceToTargetAdapters = adapters
        .RecursiveSelectMany(
          a => a.GetDependencies( ProcessDirection.SourceToTarget )
            .Select( p => { IDataPropertyAdapter a2; return ( adaptersByTarget.TryGetValue( p, out a2 ) ) ? a2 : null; } )
            .OfType<IDataPropertyAdapter>(),
        includeRoot: true )
        .Distinct()
        .ToArray();

      // The backward direction matches dependencies by source property instead, since there
      // adapters produce source properties.
      _targetToSourceAdapters = adapters
        .RecursiveSelectMany(
          a => a.GetDependencies( ProcessDirection.TargetToSource )
            .Select( p => { IDataPropertyAdapter a2; return ( adaptersBySource.TryGetValue( p, out a2 ) ) ? a2 : null; } )
            .OfType<IDataPropertyAdapter>(),
        includeRoot: true )
        .Distinct()
        .ToArray();

      _sourceProperties = _sourceToTargetAdapters
        .Select( a => a.SourceProperty )
        .OfType<SchemaPropertyInfo>()
        .ToDictionary( p => p, p => p );

      _targetProperties = _targetToSourceAdapters
        .Select( a => a.TargetProperty )
        .OfType<SchemaPropertyInfo>()
        .ToDictionary( p => p, p => p );
    }

    public DataSchemaVersion SourceVersion { get; private set; }
    public DataSchemaVersion TargetVersion { get; private set; }

    /// <summary>
    /// Versions must match exactly: a schema at SourceVersion requested as TargetVersion goes
    /// forward, one at TargetVersion requested as SourceVersion goes backward, and anything else
    /// throws.
    /// </summary>
    public IDataSchema ProcessSchema( [NotNull] IDataSchema schema, DataSchemaVersion requestedVersion )
    {
      if( Equals( schema.Version, SourceVersion ) && Equals( requestedVersion, TargetVersion ) )
      {
        // Example: one adapter mapping x to y on input {x, z} consumes x and gives {y, z};
        // adapters without a target property yield null, which OfType drops.
        var transformedSchema = _sourceToTargetAdapters
          .Select( a => GetSchemaPropertyInfo( a.TargetProperty, a.SourceProperty, schema ) )
          .OfType<SchemaPropertyInfo>()
          .Concat( schema.Where( p => !_sourceProperties.ContainsKey( p ) ) )
          .ToArray();

        return new DataSchema( TargetVersion, transformedSchema );
      }
      else if( Equals( schema.Version, TargetVersion ) && Equals( requestedVersion, SourceVersion ) )
      {
        var transformedSchema = _targetToSourceAdapters
          .Select( a => GetSchemaPropertyInfo( a.SourceProperty, a.TargetProperty, schema ) )
          .OfType<SchemaPropertyInfo>()
          .Concat( schema.Where( p => !_targetProperties.ContainsKey( p ) ) )
          .ToArray();

        return new DataSchema( SourceVersion, transformedSchema );
      }

      throw new DataSchemaException( "Schema transform version delta not supported by this adapter." );
    }

    /// <summary>
    /// Copies the input property's tags onto target when the schema's property under source.Key
    /// equals source; otherwise target is returned as is, null included.
    /// </summary>
    SchemaPropertyInfo GetSchemaPropertyInfo( SchemaPropertyInfo target, SchemaPropertyInfo source, IDataSchema sourceSchema )
    {
      if( source != null && target != null )
      {
        var inputSource = sourceSchema[ source.Key ];

        if( source == inputSource )
          return target.WithTags( inputSource.Tags );
      }

      return target;
    }

    public IDataPackage ProcessData( [NotNull] IDataPackage package, DataSchemaVersion requestedVersion )
    {
      if( Equals( package.Schema.Version, SourceVersion ) && Equals( requestedVersion, TargetVersion ) )
      {
        // Adapters run in resolved order on the shared context before unconsumed inputs are
        // copied; the result is built from what the context collected.
        var context = new DataAdapterContext( package, ProcessDirection.SourceToTarget );

        foreach( var adapter in _sourceToTargetAdapters )
          adapter.Process( context, ProcessDirection.SourceToTarget );

        foreach( var input in package.Schema.Where( p => !_sourceProperties.ContainsKey( p ) ) )
          context.CopyValue( input );

        return new DataPackage( new DataSchema( TargetVersion, context.NewProperties ), context.NewValues );
      }
      else if( Equals( package.Schema.Version, TargetVersion ) && Equals( requestedVersion, SourceVersion ) )
      {
        var context = new DataAdapterContext( package, ProcessDirection.TargetToSource );

        foreach( var adapter in _targetToSourceAdapters )
          adapter.Process( context, ProcessDirection.TargetToSource );

        foreach( var input in package.Schema.Where( p => !_targetProperties.ContainsKey( p ) ) )
          context.CopyValue( input );

        return new DataPackage( new DataSchema( SourceVersion, context.NewProperties ), context.NewValues );
      }

      throw new DataSchemaException( "Schema transform version delta not supported by this adapter." );
    }
  }
}
