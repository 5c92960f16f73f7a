using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// The world x positions the monster must not pass to the left (lose) or right (win).
    /// </summary>
    [Serializable]
    public class EdgeTriggerConfiguration
    {
        public float LeftEdgeX;
        public float RightEdgeX;
    }
}
