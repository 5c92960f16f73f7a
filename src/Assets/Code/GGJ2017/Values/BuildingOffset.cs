using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// How far a building may be moved up (Max) or down (Min) from its place in the row.
    /// </summary>
    [Serializable]
    public class BuildingOffset
    {
        public float Min;
        public float Max;
    }
}
