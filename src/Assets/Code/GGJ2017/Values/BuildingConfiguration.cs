using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// PropagationDelay is in seconds; impulses at or below MinMagnitude are not passed on.
    /// </summary>
    [Serializable]
    public class BuildingConfiguration
    {
        public float PropagationDelay;
        public float MinMagnitude;
    }
}
