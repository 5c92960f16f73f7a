/*
 * Keeps two registries, converters that build a new object of a target type and copiers that write
 * an input into an existing object, and resolves which one applies to a pair of types. Each
 * request walks three stages in order and stops at the first success: an exact or open-generic
 * pair lookup, then a search by source type, then a search by target type. The same walk serves
 * real work and the CanConvert/CanCopyInto probes. A strategy object decides whether a match runs
 * the converter or copier, and whether an ambiguity throws or only reports false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModestTree;

namespace JalneRel
{
	public class DataMap : IDataMap
	{
		/// <summary>
		/// Keyed by each converter's own TypePair. The generic branches of the lookups find a
		/// generic converter only if it was registered under open generic definitions.
		/// </summary>
		private readonly IDictionary<ConverterTypePair, IConverter> _converters = new Dictionary<ConverterTypePair, IConverter> ();
		private readonly IDictionary<ConverterTypePair, ICopier> _copiers = new Dictionary<ConverterTypePair, ICopier> ();

		public DataMap ()
		{
		}
		
		public void AddConverter(IConverter converter)
		{
			// A later registration for an equal type pair replaces the earlier one instead of
			// adding a second.
			_converters [converter.TypePair] = converter;
		}
		
		public void AddCopier(ICopier copier)
		{
			_copiers[copier.TypePair] = copier;
		}
		
		/// <summary>
		/// Runs the full lookup with a null input, so every stage works from fromType alone, and
		/// with a dry-run strategy that never invokes a converter. An ambiguity in one stage
		/// reports false instead of throwing, so the next stage still gets a chance.
		/// </summary>
		public bool CanConvert(Type fromType, Type toType)
		{
			object output;
			var strategy = new DryRunConvertStrategy ();
			return Convert(null, fromType, toType, out output, strategy);
		}
		
		public object Convert(object input, Type fromType, Type toType)
		{
			var strategy = new ConvertStrategy ();
			object result;
			if (!Convert(input, fromType, toType, out result, strategy))
			{
				// Reached only when no route is found; ambiguous matches, and missing generic matches
				// by target type, have already thrown through the strategy.
				throw new InvalidOperationException (string.Format ("Can't convert {0} to {1}", fromType.Name, toType.Name));
			}
			
			return result;
		}
		
		private bool Convert(object input, Type fromType, Type toType, out object output, IConvertStrategy convertStrategy)
		{
			// Short-circuits: a later stage runs only when the earlier ones return false, and the
			// output of the stage that succeeded is kept. For example, an instance of a concrete
			// model class bound for IDataPackage misses the exact pair lookup, because the key
			// holds the concrete class, and is caught by the source-type stage through the
			// (IModel, IDataPackage) converter.
			var result = ConvertByTypePair (input, fromType, out output, toType, convertStrategy) ||
				ConvertByFromType (input, fromType, out output, toType, convertStrategy) ||
				ConvertByToType (input, fromType, out output, toType, convertStrategy);

			// Guards against stages that pick a converter whose declared target is only a base of
			// toType. With the throwing strategy, a result of the wrong type becomes an exception
			// here.
			if (output != null && !toType.IsAssignableFrom (output.GetType ()))
			{
				convertStrategy.SetError(new InvalidOperationException (
					string.Format (
						"Invalid output type {0} for input type {1}", 
						output.GetType ().Name, toType.Name)));
			}

			return result;
		}
		
		public bool CanCopyInto(Type fromType, Type toType)
		{
			// Both objects are null, so the copy stages take their types from fromType and toType.
			// The dry-run strategy reports a found copier as true without copying anything.
			return CopyInto(null, fromType, null, toType, new DryRunCopyStrategy());
		}
		
		public void CopyInto(object input, Type fromType, object output)
		{
			// Checked up front because a null output, combined with the null target type passed
			// below, would leave the lookup with no target type at all.
			if (output == null)
			{
				throw new InvalidOperationException (string.Format ("Can't copy from {0} into a null object", fromType.Name));
			}
			
			// Passes no target type; the stages read it from output's runtime type instead.
			if (!CopyInto(input, fromType, output, null, new CopyStrategy()))
			{
				throw new InvalidOperationException (string.Format ("Can't copy from {0} into {1}", (input == null ? fromType : input.GetType()).Name, output.GetType().Name));
			}
		}
		
		private bool CopyInto(object input, Type fromType, object output, Type toType, ICopyStrategy strategy)
		{
			return CopyIntoByTypePair(input, fromType, output, toType, strategy) ||
				CopyIntoByFromType(input, fromType, output, toType, strategy)  ||
				CopyIntoByToType(input, fromType, output, toType, strategy);
		}
		
		private bool CopyIntoByTypePair(object input, Type fromType, object output, Type toType, ICopyStrategy copyStrategy)
		{
			// fromType and toType may not be the exact concrete types of input and output (since these should be null)
			var inputType = input == null ? fromType : input.GetType ();
			var outputType = output == null ? toType : output.GetType ();
			
			ICopier copier;
			var typePair = new ConverterTypePair (inputType, outputType);
			
			if (_copiers.TryGetValue (typePair, out copier))
			{
				return copyStrategy.Copy (copier, input, inputType, output);
			}
			
			// Support for generic converters
			if (inputType.IsGenericType && outputType.IsGenericType)
			{
				// Looks up a copier registered under both open definitions, e.g. (List<>, List<>)
				// for copying a List<int> into a List<string>. The copier still receives the
				// closed input type.
				var genericTypePair = new ConverterTypePair (inputType.GetGenericTypeDefinition (),
					outputType.GetGenericTypeDefinition ());
				
				if (_copiers.TryGetValue (genericTypePair, out copier))
				{
					return copyStrategy.Copy (copier, input, inputType, output);
				}
			}

			return false;
		}
		
		private bool CopyIntoByFromType(object input, Type fromType, object output, Type toType, ICopyStrategy copyStrategy)
		{
			var inputType = input == null ? fromType : input.GetType ();
			var outputType = output == null ? toType : output.GetType ();
			
			// Matches copiers whose source is a base of the input and whose target is a base of the
			// output type, so the copier gets an object of its own type.
			var copierMatches = _copiers.Values.Where(c => 
				c.TypePair.FromType.IsAssignableFrom(inputType) && 
				c.TypePair.ToType.IsAssignableFrom(outputType));
			// For the installed (string, IReactiveProperty<IEntity>) copier, a string copied into
			// a concrete class implementing that interface misses the exact pair lookup and
			// matches here.
			var matches = copierMatches.ToList();

			// Two or more candidates are an ambiguity: the real strategy throws, while the dry run
			// returns false and lets the target-type stage try.
			if (matches.Count > 1)
			{
				return copyStrategy.SetError (new InvalidOperationException(
					string.Format(
						"Multiple Copiers ({0}) found from Type {1}", 
						string.Join(", ", matches.Select( c => c.TypePair.FromType.Name).ToArray()), inputType.Name)));
			}
			
			var copier = matches.SingleOrDefault();
			if (copier != null)
			{
				return copyStrategy.Copy (copier, input, inputType, output);
			}

			// Support for generic converters
			if (inputType.IsGenericType)
			{
				// Only copiers whose source is an open generic definition closed by the input
				// qualify here, and their target must still be a base of the output type.
				var genericMatches = _copiers.Values.Where(c => 
					c.TypePair.FromType.IsGenericTypeDefinition && 
					inputType.IsGenericTypeOf(c.TypePair.FromType) && 
					c.TypePair.ToType.IsAssignableFrom(outputType));
				var genericList = genericMatches.ToList();
				
				if (genericList.Count > 1)
				{
					return copyStrategy.SetError (new InvalidOperationException(
						string.Format(
							"Multiple Copiers ({0}) found from Type {1}", 
							string.Join(", ", genericList.Select( c => c.TypePair.FromType.Name).ToArray()), inputType.Name)));
				}
				
				// With no generic copier from the input, the copiers by target type are tried next.
				if (!genericList.Any())
				{
					return false;
				}
				
				var genericCopier = genericList.Single();
				return copyStrategy.Copy (genericCopier, input, inputType, output);
			}
			
			return false;
		}

		private bool CopyIntoByToType(object input, Type fromType, object output, Type toType, ICopyStrategy copyStrategy)
		{
			var inputType = input == null ? fromType : input.GetType ();
			var outputType = output == null ? toType : output.GetType ();
			
			// Candidates need a target that is a base of the output type and a source that is a
			// base of the input type.
			var copierMatches = _copiers.Values.Where(c => 
				c.TypePair.ToType.IsAssignableFrom(outputType) && 
				c.TypePair.FromType.IsAssignableFrom(inputType));
			var matches = copierMatches.ToList();

			if (matches.Count > 1)
			{
				return copyStrategy.SetError (new InvalidOperationException(
					string.Format(
						"Multiple Copiers ({0}) found to Type {1}", 
						string.Join(", ", matches.Select( c => c.TypePair.ToType.Name).ToArray()), outputType.Name)));
			}
			
			var copier = matches.SingleOrDefault();
			if (copier != null)
			{
				return copyStrategy.Copy (copier, input, inputType, output);
			}
			
			// Support for generic converters
			if (outputType.IsGenericType)
			{
				var genericMatches = _copiers.Values.Where(c => 
					c.TypePair.ToType.IsGenericTypeDefinition && 
					outputType.IsGenericTypeOf(c.TypePair.ToType) && 
					c.TypePair.FromType.IsAssignableFrom(inputType));
				var genericList = genericMatches.ToList();

				if (genericList.Count > 1)
				{
					return copyStrategy.SetError (new InvalidOperationException(
						string.Format(
							"Multiple Copiers ({0}) found to Type {1}", 
							string.Join(", ", genericList.Select( c => c.TypePair.ToType.Name).ToArray()), outputType.Name)));
				}
				
				// Unlike the source stage, running out of generic copiers here ends the search:
				// the real strategy throws this error and the dry run reports false.
				if (!genericList.Any())
				{
					return copyStrategy.SetError (new InvalidOperationException (
						string.Format("Could not find Copier from Type {0}", outputType.Name)));
				}
				
				var genericCopier = genericList.Single();
				return copyStrategy.Copy (genericCopier, input, inputType, output);
			}

			// A non-generic output with no match returns false, which CopyInto turns into its
			// can't-copy exception.
			return false;
		}
		
		private bool ConvertByTypePair(object input, Type fromType, out object output, Type toType, IConvertStrategy convertStrategy)
		{
			// fromType and toType may not be the exact concrete types of input and output (since these should be null)
			var inputType = input == null ? fromType : input.GetType ();
			// A value already of a compatible type passes through unchanged before any registered
			// converter is consulted. This also makes CanConvert true from any type to one of its
			// bases.
			if (toType.IsAssignableFrom(inputType))
			{
				output = input;
				return true;
			}
			

			IConverter converter;

			var typePair = new ConverterTypePair (inputType, toType);
			if (_converters.TryGetValue (typePair, out converter))
			{
				output = convertStrategy.Convert (converter, input, inputType, toType);
				return true;
			}
			
			// Support for generic converters
			if (inputType.IsGenericType && toType.IsGenericType)
			{
				// Open-generic fallback keyed by both generic definitions; the converter still
				// receives the closed input and target types.
				var genericTypePair = new ConverterTypePair (inputType.GetGenericTypeDefinition (),
					toType.GetGenericTypeDefinition ());
				
				if (_converters.TryGetValue (genericTypePair, out converter))
				{
					output = convertStrategy.Convert (converter, input, inputType, toType);
					return true;
				}
			}

			output = null;
			return false;
		}
		
		private bool ConvertByFromType(object input, Type fromType, out object output, Type toType, IConvertStrategy convertStrategy)
		{
			output = null;

			var inputType = input == null ? fromType : input.GetType ();
			
			// Accepts converters from a base of the input type whose declared result is the
			// requested type or derives from it.
			var converterMatches = _converters.Values.Where(c => 
				c.TypePair.FromType.IsAssignableFrom(inputType) && 
				toType.IsAssignableFrom(c.TypePair.ToType));
			var matches = converterMatches.ToList();

			if (matches.Count > 1)
			{
				return convertStrategy.SetError (new InvalidOperationException(
					string.Format(
						"Multiple Converters ({0}) found from Type {1}", 
						string.Join(", ", matches.Select( c => c.TypePair.FromType.Name).ToArray()), inputType.Name)));
			}
			
			var converter = matches.SingleOrDefault();
			if (converter != null)
			{
				// The converter is asked for its own declared target type, which may be narrower
				// than toType.
				output = convertStrategy.Convert (converter, input, inputType, converter.TypePair.ToType);
				return true;
			}
			
			// Support for generic converters
			if (inputType.IsGenericType)
			{
				// On the generic path the source must be an open definition that the input closes,
				// and toType must match the converter's target definition as well.
				var genericMatches = _converters.Values.Where(c => 
					c.TypePair.FromType.IsGenericTypeDefinition && 
					inputType.IsGenericTypeOf(c.TypePair.FromType) && 
					toType.IsGenericTypeOf(c.TypePair.ToType));
				var genericList = genericMatches.ToList();
				
				if (genericList.Count > 1)
				{
					return convertStrategy.SetError(new InvalidOperationException(
						string.Format(
							"Multiple Converters ({0}) found from Type {1}", 
							string.Join(", ", genericList.Select( c => c.TypePair.FromType.Name).ToArray()), inputType.Name)));
				}
				
				// With no generic converter from the input, the converters by target type are tried
				// next.
				if (!genericList.Any())
				{
					return false;
				}
				
				var genericConverter = genericList.Single();
				output = convertStrategy.Convert (genericConverter, input, inputType, toType);
				return true;
			}
			
			return false;
		}

		private bool ConvertByToType(object input, Type fromType, out object output, Type toType, IConvertStrategy convertStrategy)
		{
			output = null;

			var inputType = input == null ? fromType : input.GetType ();
			
			// Looser than the source stage on the target side: the converter's declared target
			// need only be a base of toType, so Convert checks its result against toType
			// afterwards.
			var converterMatches = _converters.Values.Where(c => 
				c.TypePair.ToType.IsAssignableFrom(toType) && 
				c.TypePair.FromType.IsAssignableFrom(inputType));
			var matches = converterMatches.ToList();

			if (matches.Count > 1)
			{
				return convertStrategy.SetError (new InvalidOperationException(
					string.Format(
						"Multiple Converters ({0}) found to Type {1}", 
						string.Join(", ", matches.Select( c => c.TypePair.ToType.Name).ToArray()), toType.Name)));
			}
			
			var converter = matches.SingleOrDefault();
			if (converter != null)
			{
				output = convertStrategy.Convert (converter, input, inputType, toType);
				return true;
			}
			
			// Support for generic converters
			if (toType.IsGenericType)
			{
				// Only the target side is tested here; the converter's source type is not compared
				// with the input.
				var genericMatches = _converters.Values.Where(c => 
					c.TypePair.ToType.IsGenericTypeDefinition && 
					toType.IsGenericTypeOf(c.TypePair.ToType));
				var genericList = genericMatches.ToList();
				
				if (genericList.Count > 1)
				{
					return convertStrategy.SetError(new InvalidOperationException(
						string.Format(
							"Multiple Converters ({0}) found to Type {1}", 
							string.Join(", ", genericList.Select( c => c.TypePair.ToType.Name).ToArray()), toType.Name)));
				}
				
				if (!genericList.Any())
				{
					// With the throwing strategy, Convert ends with this message rather than the
					// general can't-convert one.
					return convertStrategy.SetError(new InvalidOperationException (
						string.Format("Could not find Converter from Type {0}", toType.Name)));
				}
				
				var genericConverter = genericList.Single();
				output = convertStrategy.Convert (genericConverter, input, inputType, toType);
				return true;
			}

			// Falls through to the can't-convert exception in the public Convert, or to false in
			// CanConvert.
			return false;
		}
		
		/// <summary>
		/// Lets one lookup routine serve both executing and probing: SetError's return value
		/// becomes the stage's result, and Convert supplies the output.
		/// </summary>
		private interface IConvertStrategy
		{
			bool SetError(Exception ex);
			object Convert(IConverter converter, object input, Type fromType, Type toType);
		}
		
		/// <summary>
		/// Probe mode: errors become false so the walk continues, and no converter is invoked,
		/// which leaves output null.
		/// </summary>
		private class DryRunConvertStrategy : IConvertStrategy
		{
			public DryRunConvertStrategy()
			{
			}

			public bool SetError(Exception ex)
			{
				return false;
			}

			public object Convert(IConverter converter, object input, Type fromType, Type toType)
			{
				return null;
			}
		}
		
		/// <summary>
		/// Execution mode: any error is thrown at once, so the first ambiguity or missing match
		/// aborts the whole conversion.
		/// </summary>
		private class ConvertStrategy : IConvertStrategy
		{
			public ConvertStrategy()
			{
			}

			public bool SetError(Exception ex)
			{
				throw ex;
			}

			public object Convert(IConverter converter, object input, Type fromType, Type toType)
			{
				return converter.Convert (input, fromType, toType);
			}
		}

		/// <summary>
		/// Copy counterpart of the convert strategy; the value Copy returns is what the stage
		/// reports.
		/// </summary>
		private interface ICopyStrategy
		{
			bool SetError(Exception ex);
			bool Copy(ICopier copier, object input, Type fromType, object output);
		}

		private class DryRunCopyStrategy : ICopyStrategy
		{
			public DryRunCopyStrategy()
			{
			}

			public bool SetError(Exception ex)
			{
				return false;
			}

			/// <summary>
			/// Reports success as soon as a copier is found, without touching either object; both
			/// may be null here.
			/// </summary>
			public bool Copy(ICopier copier, object input, Type fromType, object output)
			{
				return true;
			}
		}
		
		private class CopyStrategy : ICopyStrategy
		{
			public CopyStrategy()
			{
			}
			
			public bool SetError(Exception ex)
			{
				throw ex;
			}
			
			/// <summary>
			/// Reports success whenever the copier returns; anything the copier throws propagates
			/// to the caller.
			/// </summary>
			public bool Copy(ICopier copier, object input, Type fromType, object output)
			{
				copier.CopyInto (input, fromType, output);
				return true;
			}
		}
	}
}
