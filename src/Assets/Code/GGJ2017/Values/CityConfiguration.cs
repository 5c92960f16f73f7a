using System;
using UnityEngine;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// The left anchor sits at StartPosition, then Count buildings and the right anchor, one
    /// Spacing apart; each building is moved up or down by a random BuildingOffset.
    /// </summary>
    [Serializable]
    public class CityConfiguration
    {
        public Vector3 StartPosition;
        public Vector3 Spacing;
        public int Count;
        public BuildingOffset BuildingOffset = new BuildingOffset();
    }
}
