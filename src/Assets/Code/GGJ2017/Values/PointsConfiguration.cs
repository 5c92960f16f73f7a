using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// AirPoints are given every AirPointsRate seconds the monster moves right; AirplaneExplodePoints
    /// for each airplane destroyed.
    /// </summary>
    [Serializable]
    public class PointsConfiguration
    {
        public float AirPointsRate;
        public int AirPoints;
        public int AirplaneExplodePoints;
    }
}
