namespace JalneRel
{
	// Registers all Unity converters with a DataMap
	public static class InstallUnityConvertersExtension
	{
		/// <summary>
		/// Returns the same map so further installers can be chained on it.
		/// </summary>
		public static IDataMap InstallUnityConverters(this IDataMap dataMap)
		{
			dataMap.AddConverter(new Vector3Converter ());
			dataMap.AddConverter(new InverseVector3Converter ());

			return dataMap;
		}
	}
}
