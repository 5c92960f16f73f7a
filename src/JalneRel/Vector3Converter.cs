/*
 * Flattens a Vector3 into a new three-element float array in x, y, z order under the (Vector3,
 * float[]) pair; any other input type throws InvalidOperationException.
 */
using System;
using UnityEngine;

namespace JalneRel
{
	public class Vector3Converter : IConverter
	{
		public Vector3Converter()
		{
			TypePair = new ConverterTypePair(typeof(Vector3), typeof(float[]));
		}
		
		public ConverterTypePair TypePair {get; private set;}
		
		public object Convert(object input, Type fromType, Type toType)
		{
			if (!(input is Vector3))
			{
				throw new InvalidOperationException(string.Format ("Input type {0} is not Vector3", input.GetType ()));
			}
			
			var vector = (Vector3)input;
			
			return new float[]{vector.x, vector.y, vector.z};
		}
	}
}
