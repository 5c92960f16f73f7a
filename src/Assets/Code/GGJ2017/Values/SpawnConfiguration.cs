using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// Every Interval seconds an airplane (or, with CloudChance, a cloud) starts Margin beyond the
    /// left or right side of the camera's view, at a world height from MinHeight to MaxHeight, and
    /// crosses the view at Speed.
    /// </summary>
    [Serializable]
    public class SpawnConfiguration
    {
        public float Interval;
        public float Speed;
        public float CloudChance;
        public float Margin;
        public float MinHeight;
        public float MaxHeight;
    }
}
