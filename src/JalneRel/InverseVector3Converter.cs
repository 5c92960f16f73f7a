/*
 * Turns a three-element float array into a Vector3, taking the elements in x, y, z order, under
 * the (float[], Vector3) pair. Any other input type or array length throws
 * InvalidOperationException.
 */
using System;
using UnityEngine;

namespace JalneRel
{
	public class InverseVector3Converter : IConverter
	{
		public InverseVector3Converter()
		{
			TypePair = new ConverterTypePair(typeof(float[]), typeof(Vector3));
		}
		
		public ConverterTypePair TypePair {get; private set;}
		
		public object Convert(object input, Type fromType, Type toType)
		{
			if (!(input is float[]))
			{
				throw new InvalidOperationException(string.Format ("Input type {0} isn't float[]", input == null ? "null" : input.GetType ().ToString ()));
			}
			
			var floatArray = input as float[];
			
			if (floatArray.Length != 3)
			{
				throw new InvalidOperationException(string.Format ("Wrong number of elements in float[] ({0})", floatArray.Length));
			}
			
			return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
		}
	}
}
