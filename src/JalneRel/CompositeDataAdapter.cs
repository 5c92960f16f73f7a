using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace JalneRel
{
  /// <summary>
  /// Composite <see cref="IDataAdapter"/> performs schema and data transformations via a set of adapters.
  /// </summary>
  /// <remarks>
  /// Adapters are composed such that output targets from a previous adapter can be mapped as inputs to the
  /// next adapter.
  /// </remarks>
  public class CompositeDataAdapter : IDataAdapter
  {
    DataAdapter[] _sourceToTargetAdapters;
    DataAdapter[] _targetToSourceAdapters;

    /// <summary>
    /// Create a composite adapter.
    /// </summary>
    /// <param name="adapters">The list of adapter components to include.</param>
    public CompositeDataAdapter( [NotNull] params DataAdapter[] adapters )
    {
      // The later OrderBy is the primary key and OrderByDescending only breaks ties, so this sorts
      // by ascending source version, then descending target version.
      _sourceToTargetAdapters =
        adapters.OrderByDescending( a => a.TargetVersion ).OrderBy( a => a.SourceVersion ).ToArray();

      // Sorts by descending target version, ties broken by ascending source version, so the list
      // walks downward for reverse migration.
      _targetToSourceAdapters =
        adapters.OrderBy( a => a.SourceVersion ).OrderByDescending( a => a.TargetVersion ).ToArray();
    }

    /// <summary>
    /// Processes the source <see cref="IDataSchema"/> against the provided version.
    /// </summary>
    /// <returns>A new schema containing data mapped to the target version.</returns>
    public IDataSchema ProcessSchema( [NotNull] IDataSchema schema, DataSchemaVersion targetVersion )
    {
      // A null direction means both versions compare equal.
      var processDirection = GetProcessDirection( schema.Version, targetVersion );

      // Source and target versions are equal; no adapters between them.
      if( !processDirection.HasValue )
        return schema;

      foreach( var adapter in GetAdapterSet( schema.Version, targetVersion ) )
      {
        // Each step's input is relabelled with the version the adapter expects, because the
        // previous adapter's output may carry a different version label.
        schema = adapter.ProcessSchema( new DataSchemaWrapper( schema,
          processDirection == ProcessDirection.SourceToTarget
            ? adapter.SourceVersion
            : adapter.TargetVersion ),
          processDirection == ProcessDirection.SourceToTarget
            ? adapter.TargetVersion
            : adapter.SourceVersion );
      }

      // Ensure version update.
      return new DataSchemaWrapper( schema, targetVersion );
    }

    /// <summary>
    /// Processes the source <see cref="IDataPackage"/> against the provided version.
    /// </summary>
    /// <returns>A new package containing data mapped to the target version.</returns>
    public IDataPackage ProcessData( [NotNull] IDataPackage package, DataSchemaVersion targetVersion )
    {
      // Same stepping as ProcessSchema, applied to values instead of schema.
      var processDirection = GetProcessDirection( package.Schema.Version, targetVersion );

      // Source and target versions are equal; no adapters between them.
      if( !processDirection.HasValue )
        return package;

      foreach( var adapter in GetAdapterSet( package.Schema.Version, targetVersion ) )
      {
        package = adapter.ProcessData( new DataPackageWrapper( package,
          processDirection == ProcessDirection.SourceToTarget
            ? adapter.SourceVersion
            : adapter.TargetVersion ),
          processDirection == ProcessDirection.SourceToTarget
            ? adapter.TargetVersion
            : adapter.SourceVersion );
      }

      // Ensure version update.
      return new DataPackageWrapper( package, targetVersion );
    }

    /// <summary>
    /// Yields the adapters that lie wholly within the version range, in walk order. For example,
    /// adapters 1→2, 2→3 and 3→4 with a request from 1 to 3 yield 1→2 and 2→3, then stop.
    /// </summary>
    IEnumerable<DataAdapter> GetAdapterSet( DataSchemaVersion sourceVersion, DataSchemaVersion targetVersion )
    {
      var direction = GetProcessDirection( sourceVersion, targetVersion );

      if( direction == ProcessDirection.SourceToTarget && direction != null )
      {
        for( int i = 0; i < _sourceToTargetAdapters.Length; i++ )
        {
          var adapter = _sourceToTargetAdapters[ i ];

          // Only adapters starting at or after the current version and ending at or before the
          // target are used; any others are passed over.
          if( adapter.SourceVersion.CompareTo( sourceVersion ) >= 0 )
          {
            if( adapter.TargetVersion.CompareTo( targetVersion ) <= 0 )
            {
              yield return adapter;

              // The cursor moves to the target of each adapter that is used.
              sourceVersion = adapter.TargetVersion;
            }
          }

          // Stops once the target is reached so that later adapters are not walked.
          if( Equals( sourceVersion, targetVersion ) )
            break;
        }
      }
      else if( direction == ProcessDirection.TargetToSource && direction != null )
      {
        for( int i = 0; i < _targetToSourceAdapters.Length; i++ )
        {
          var adapter = _targetToSourceAdapters[ i ];

          // Mirror of the upward walk: adapters must end at or below the current version and start
          // at or above the target.
          if( adapter.TargetVersion.CompareTo( sourceVersion ) <= 0 )
          {
            if( adapter.SourceVersion.CompareTo( targetVersion ) >= 0 )
            {
              yield return adapter;
              sourceVersion = adapter.SourceVersion;
            }
          }

          if( Equals( sourceVersion, targetVersion ) )
            break;
        }
      }
    }

    /// <summary>
    /// Returns null when the versions are equal, upward when the source is older and downward when
    /// it is newer.
    /// </summary>
    ProcessDirection? GetProcessDirection( DataSchemaVersion sourceVersion, DataSchemaVersion targetVersion )
    {
      var result = sourceVersion.CompareTo( targetVersion );

      if( result < 0 )
        return ProcessDirection.SourceToTarget;

      if( result > 0 )
        return ProcessDirection.TargetToSource;

      return null;
    }

    /// <summary>
    /// Presents an existing schema under a different version label without copying its properties.
    /// </summary>
    class DataSchemaWrapper : IDataSchema
    {
      IDataSchema _schema;

      public DataSchemaWrapper( IDataSchema schema, DataSchemaVersion version )
      {
        Version = version;
        _schema = schema;
      }

      public DataSchemaVersion Version { get; private set; }

      public int Count
      {
        get { return _schema.Count; }
      }

      public SchemaPropertyInfo this[ string key ]
      {
        get { return _schema[ key ]; }
      }

      public bool Equals( IDataSchema other )
      {
        // The inner comparison wraps the other schema with the inner schema's version, so only the
        // properties are compared there.
        return Equals( Version, other.Version ) && Count == other.Count &&
          _schema.Equals( new DataSchemaWrapper( other, _schema.Version ) );
      }

      public IEnumerator<SchemaPropertyInfo> GetEnumerator()
      {
        return _schema.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return _schema.GetEnumerator();
      }
    }

    class DataPackageWrapper : IDataPackage
    {
      IDataPackage _package;

      public DataPackageWrapper( IDataPackage package, DataSchemaVersion version )
      {
        Schema = new DataSchemaWrapper( package.Schema, version );

        // Unwraps nested wrappers so repeated relabelling does not build a chain of indirections.
        if( package is DataPackageWrapper )
          _package = ( (DataPackageWrapper)package )._package;
        else
          _package = package;
      }

      public IDataSchema Schema { get; private set; }

      public T Get<T>( SchemaPropertyInfo key )
      {
        return _package.Get<T>( key );
      }

      public bool TryGet<T>( SchemaPropertyInfo key, out T value )
      {
        return _package.TryGet( key, out value );
      }
    }
  }
}
