using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// A held charge grows by Rate per second up to Max.
    /// </summary>
    [Serializable]
    public class ImpulseGeneratorConfiguration
    {
        public float Rate;
        public float Max;
    }
}
