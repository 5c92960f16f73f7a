using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// Seconds between two choices of the impulse target.
    /// </summary>
    [Serializable]
    public class ImpulseTargetConfiguration
    {
        public float RefreshRate;
    }
}
