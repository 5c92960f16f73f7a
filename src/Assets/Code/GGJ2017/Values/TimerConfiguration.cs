using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// The length of a round in seconds.
    /// </summary>
    [Serializable]
    public class TimerConfiguration
    {
        public float TotalTime;
    }
}
